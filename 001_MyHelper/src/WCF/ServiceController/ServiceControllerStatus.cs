namespace MyHelper.WCF.ServiceController
{
    using System.CodeDom.Compiler;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name = "ServiceControllerStatus", Namespace = "http://schemas.datacontract.org/2004/07/System.ServiceProcess")]
    public enum ServiceControllerStatus : int
    {

        [EnumMemberAttribute()]
        ContinuePending = 5,

        [EnumMemberAttribute()]
        Paused = 7,

        [EnumMemberAttribute()]
        PausePending = 6,

        [EnumMemberAttribute()]
        Running = 4,

        [EnumMemberAttribute()]
        StartPending = 2,

        [EnumMemberAttribute()]
        Stopped = 1,

        [EnumMemberAttribute()]
        StopPending = 3,
    }
}

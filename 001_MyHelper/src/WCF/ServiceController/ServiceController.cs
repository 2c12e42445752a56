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

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(ConfigurationName = "MyHelper.WCF.ServiceController.IServiceController")]
    public interface IServiceController
    {

        [OperationContractAttribute(Action = "http://tempuri.org/IServiceController/GetToken", ReplyAction = "http://tempuri.org/IServiceController/GetTokenResponse")]
        string GetToken(string username, string sign);

        [OperationContractAttribute(Action = "http://tempuri.org/IServiceController/GetServiceList", ReplyAction = "http://tempuri.org/IServiceController/GetServiceListResponse")]
        WindowsServiceInfo[] GetServiceList(string strToken);

        [OperationContractAttribute(Action = "http://tempuri.org/IServiceController/GetService", ReplyAction = "http://tempuri.org/IServiceController/GetServiceResponse")]
        WindowsServiceInfo GetService(string strToken, string servicename);

        [OperationContractAttribute(Action = "http://tempuri.org/IServiceController/ServiceStart", ReplyAction = "http://tempuri.org/IServiceController/ServiceStartResponse")]
        bool ServiceStart(string strToken, string servicename);

        [OperationContractAttribute(Action = "http://tempuri.org/IServiceController/ServiceStop", ReplyAction = "http://tempuri.org/IServiceController/ServiceStopResponse")]
        bool ServiceStop(string strToken, string servicename);

        [OperationContractAttribute(Action = "http://tempuri.org/IServiceController/Reboot", ReplyAction = "http://tempuri.org/IServiceController/RebootResponse")]
        void Reboot();

        [OperationContractAttribute(Action = "http://tempuri.org/IServiceController/Shutdown", ReplyAction = "http://tempuri.org/IServiceController/ShutdownResponse")]
        void Shutdown();

        [OperationContractAttribute(Action = "http://tempuri.org/IServiceController/PowerOff", ReplyAction = "http://tempuri.org/IServiceController/PowerOffResponse")]
        void PowerOff();
    }
}

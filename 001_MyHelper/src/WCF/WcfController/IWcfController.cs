namespace MyHelper.WCF.WcfController
{
    using System.CodeDom.Compiler;
    using System.ServiceModel;
    
    
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(ConfigurationName="MyHelper.WCF.WcfController.IWcfController")]
    public interface IWcfController {
        
        [OperationContractAttribute(Action="http://tempuri.org/IWcfController/DoWork", ReplyAction="http://tempuri.org/IWcfController/DoWorkResponse")]
        void DoWork();
    }
}

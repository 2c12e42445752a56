using System.ServiceModel;
using System.Runtime.Serialization;

namespace MyHelper.WCF.ServiceController
{
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
[System.Runtime.Serialization.DataContractAttribute(Name="WindowsServiceInfo", Namespace="http://schemas.example/MyHelper")]
public partial class WindowsServiceInfo : object, System.Runtime.Serialization.IExtensibleDataObject {

    private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

    private string DisplayNameField;

    private string ServiceNameField;

    private MyHelper.WCF.ServiceController.ServiceControllerStatus StatusField;

    public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
        get {
            return this.extensionDataField;
        }
        set {
            this.extensionDataField = value;
        }
    }

    [System.Runtime.Serialization.DataMemberAttribute()]
    public string DisplayName {
        get {
            return this.DisplayNameField;
        }
        set {
            this.DisplayNameField = value;
        }
    }

    [System.Runtime.Serialization.DataMemberAttribute()]
    public string ServiceName {
        get {
            return this.ServiceNameField;
        }
        set {
            this.ServiceNameField = value;
        }
    }

    [System.Runtime.Serialization.DataMemberAttribute()]
    public MyHelper.WCF.ServiceController.ServiceControllerStatus Status {
        get {
            return this.StatusField;
        }
        set {
            this.StatusField = value;
        }
    }
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
public partial class ServiceControllerClient : System.ServiceModel.ClientBase<IServiceController>, IServiceController {
    
    public ServiceControllerClient() {
    }
    
    public ServiceControllerClient(string endpointConfigurationName) : 
            base(endpointConfigurationName) {
    }
    
    public ServiceControllerClient(string endpointConfigurationName, string remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public ServiceControllerClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public ServiceControllerClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress) {
    }
    
    /// <summary>
    /// suppose user , password correct , return token to be passed to other function
    /// </summary>
    /// <param name="username"></param>
    /// <param name="sign">md5 digest</param>
    /// <returns></returns>
    public string GetToken(string username, string sign) {
        return base.Channel.GetToken(username, sign);
    }
    
    /// <summary>
    /// Get Services Info
    /// </summary>
    /// <param name="strToken"></param>
    /// <returns></returns>
    public MyHelper.WCF.ServiceController.WindowsServiceInfo[] GetServiceList(string strToken) {
        return base.Channel.GetServiceList(strToken);
    }
    
    /// <summary>
    /// Get Service Info
    /// </summary>
    /// <param name="strToken"></param>
    /// <returns></returns>
    public MyHelper.WCF.ServiceController.WindowsServiceInfo GetService(string strToken, string servicename) {
        return base.Channel.GetService(strToken, servicename);
    }
    
    /// <summary>
    /// Service Start
    /// </summary>
    /// <param name="strToken"></param>
    /// <param name="servicename"></param>
    /// <returns></returns>
    public bool ServiceStart(string strToken, string servicename) {
        return base.Channel.ServiceStart(strToken, servicename);
    }
    
    /// <summary>
    /// Service Stop
    /// </summary>
    /// <param name="strToken"></param>
    /// <param name="servicename"></param>
    /// <returns></returns>
    public bool ServiceStop(string strToken, string servicename) {
        return base.Channel.ServiceStop(strToken, servicename);
    }
    
    /// <summary>
    /// Reset OS
    /// </summary>
    public void Reboot() {
        base.Channel.Reboot();
    }
    
    /// <summary>
    /// shut down system
    /// </summary>
    public void Shutdown() {
        base.Channel.Shutdown();
    }
    
    /// <summary>
    /// Power Off
    /// </summary>
    public void PowerOff() {
        base.Channel.PowerOff();
    }
}
}

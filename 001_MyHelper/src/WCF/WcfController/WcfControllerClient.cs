using System.ServiceModel;

namespace MyHelper.WCF.WcfController
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class WcfControllerClient : System.ServiceModel.ClientBase<IWcfController>, IWcfController
    {

    public WcfControllerClient()
    {
    }

    public WcfControllerClient(string endpointConfigurationName) :
            base(endpointConfigurationName)
    {
    }

    public WcfControllerClient(string endpointConfigurationName, string remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
    {
    }

    public WcfControllerClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
    {
    }

    public WcfControllerClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
    {
    }

    /// <summary>
    /// 关闭或重新启动wcf或service时候调用
    /// </summary>
    public void DoWork()
    {
        base.Channel.DoWork();
    }
}
}

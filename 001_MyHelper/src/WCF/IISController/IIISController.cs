namespace MyHelper.WCF.IISController {
    using System.CodeDom.Compiler;
    using System.ServiceModel;
    using MyHelper.Model;
    
    
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(ConfigurationName="MyHelper.WCF.IISController.IIISController")]
    public interface IIISController {
        
        [OperationContractAttribute(Action="http://tempuri.org/IIISController/GetWebSites", ReplyAction="http://tempuri.org/IIISController/GetWebSitesResponse")]
        WebSiteInfo[] GetWebSites();
        
        [OperationContractAttribute(Action="http://tempuri.org/IIISController/WebSiteStart", ReplyAction="http://tempuri.org/IIISController/WebSiteStartResponse")]
        void WebSiteStart(string strServerComment);
        
        [OperationContractAttribute(Action="http://tempuri.org/IIISController/WebSiteStop", ReplyAction="http://tempuri.org/IIISController/WebSiteStopResponse")]
        void WebSiteStop(string strServerComment);
        
        [OperationContractAttribute(Action="http://tempuri.org/IIISController/GetWebVirtualDirs", ReplyAction="http://tempuri.org/IIISController/GetWebVirtualDirsResponse")]
        VirtualDirInfo[] GetWebVirtualDirs();
        
        [OperationContractAttribute(Action="http://tempuri.org/IIISController/VirtualDirStartSite", ReplyAction="http://tempuri.org/IIISController/VirtualDirStartSiteResponse")]
        void VirtualDirStartSite(string strName);
        
        [OperationContractAttribute(Action="http://tempuri.org/IIISController/VirtualDirStopSite", ReplyAction="http://tempuri.org/IIISController/VirtualDirStopSiteResponse")]
        void VirtualDirStopSite(string strName);
    }
}

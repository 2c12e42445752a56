/*
 * Plain stand-ins of the two remote services whose clients MyHelper holds, and the collection that
 * hosts them. ServiceControllerStandIn keeps a small in-memory list of Windows services that
 * GetServiceList and GetService report and ServiceStart and ServiceStop change, for tokens that
 * GetToken handed out; Reboot, Shutdown and PowerOff, and WcfControllerStandIn's DoWork, only log
 * that they were asked. WcfStandInCollections hosts both with BasicHttpBinding under the base
 * address of the appSettings key WcfStandInAddress (http://127.0.0.1:8731/ where it is unset), at
 * <base>ServiceController and <base>WcfController. Name it in a WcfCollections configuration
 * section to have WcfHostCollections start it.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.ServiceModel;
using MyHelper;
using MyHelper.WCF;
using MyHelper.WCF.ServiceController;
using MyHelper.WCF.WcfController;

namespace WcfStandIn
{
    public class ServiceControllerStandIn : IServiceController
    {
        static readonly List<string> s_Tokens = new List<string>();
        static readonly List<WindowsServiceInfo> s_Services = new List<WindowsServiceInfo>
        {
            new WindowsServiceInfo { ServiceName = "W3SVC", DisplayName = "World Wide Web Publishing Service", Status = ServiceControllerStatus.Running },
            new WindowsServiceInfo { ServiceName = "MSSQLSERVER", DisplayName = "SQL Server (MSSQLSERVER)", Status = ServiceControllerStatus.Running },
            new WindowsServiceInfo { ServiceName = "Spooler", DisplayName = "Print Spooler", Status = ServiceControllerStatus.Stopped },
        };

        public string GetToken(string username, string sign)
        {
            string token = Guid.NewGuid().ToString("N");
            lock (s_Tokens) s_Tokens.Add(token);
            return token;
        }

        public WindowsServiceInfo[] GetServiceList(string strToken)
        {
            lock (s_Tokens)
                return s_Tokens.Contains(strToken) ? s_Services.ToArray() : null;
        }

        public WindowsServiceInfo GetService(string strToken, string servicename)
        {
            lock (s_Tokens)
                return s_Tokens.Contains(strToken) ? s_Services.Find(s => s.ServiceName == servicename) : null;
        }

        public bool ServiceStart(string strToken, string servicename)
        {
            return SetStatus(strToken, servicename, ServiceControllerStatus.Running);
        }

        public bool ServiceStop(string strToken, string servicename)
        {
            return SetStatus(strToken, servicename, ServiceControllerStatus.Stopped);
        }

        static bool SetStatus(string strToken, string servicename, ServiceControllerStatus status)
        {
            WindowsServiceInfo service = new ServiceControllerStandIn().GetService(strToken, servicename);
            if (service == null) return false;
            service.Status = status;
            return true;
        }

        public void Reboot()
        {
            LogHelper.Log("ServiceController stand-in: Reboot asked");
        }

        public void Shutdown()
        {
            LogHelper.Log("ServiceController stand-in: Shutdown asked");
        }

        public void PowerOff()
        {
            LogHelper.Log("ServiceController stand-in: PowerOff asked");
        }
    }

    public class WcfControllerStandIn : IWcfController
    {
        public void DoWork()
        {
            LogHelper.Log("WcfController stand-in: DoWork asked");
        }
    }

    public class WcfStandInCollections : WcfCollectionsBase
    {
        public static string BaseAddress
        {
            get { return ConfigurationManager.AppSettings["WcfStandInAddress"] ?? "http://127.0.0.1:8731/"; }
        }

        public override void Start()
        {
            Open(typeof(ServiceControllerStandIn), typeof(IServiceController), "ServiceController");
            Open(typeof(WcfControllerStandIn), typeof(IWcfController), "WcfController");
        }

        void Open(Type service, Type contract, string path)
        {
            // Each host listens under its own address: Mono's HttpListener takes a prefix once.
            ServiceHost host = new ServiceHost(service, new Uri(BaseAddress + path));
            host.AddServiceEndpoint(contract, new BasicHttpBinding(), "");
            host.Opened += host_Opened;
            host.Closed += host_Closed;
            host.Open();
            m_hosts.Add(host);
        }
    }
}

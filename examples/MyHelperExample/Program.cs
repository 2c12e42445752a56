/*
 * MyHelper in one run: logging, a SqlHelper and a StringHelper result, a mail through each
 * MailHelper overload, the IIS sites and virtual directories through WMIHelper, and the WCF hosts
 * of App.config's WcfCollections section answering ServiceControllerClient and
 * WcfControllerClient. Start an SMTP server on SmtpHost:SmtpPort first (see the README).
 */
using System;
using System.Configuration;
using System.ServiceModel;
using MyHelper;
using MyHelper.Model;
using MyHelper.WCF;
using MyHelper.WCF.ServiceController;
using MyHelper.WCF.WcfController;
using WcfStandIn;

namespace MyHelperExample
{
    class Program
    {
        /// <summary>
        /// Steps run strictly in order: the WCF hosts are started before either client is built and
        /// are stopped only after both clients are closed, and the log is closed last.
        /// </summary>
        static void Main()
        {
            LogHelper.Log("MyHelperExample start");
            Console.WriteLine("Log module: " + LogHelper.GetMuduleName());
            Console.WriteLine("SqlHelper.SQLComboWhereAnd: " + SqlHelper.SQLComboWhereAnd("select * from t", "a=1"));
            // 1572864 bytes is exactly 1.5 × 1024 × 1024, so the formatted length lands between
            // whole megabyte units.
            Console.WriteLine("StringHelper.GetFileLength(1572864): " + StringHelper.GetFileLength(1572864));

            string host = ConfigurationManager.AppSettings["SmtpHost"];
            // int.Parse throws if SmtpPort is missing (null) or is not a whole number, so neither
            // mail is tried.
            int port = int.Parse(ConfigurationManager.AppSettings["SmtpPort"]);
            Console.WriteLine("SendMailText with port: " + MailHelper.SendMailText("from@example.com", "to@example.com",
                "MyHelper mail 1", "Sent with a port.", host, port, true, "example", "example", "MyHelper"));
            // Same arguments as the call above except the port, so this reaches the overload that
            // takes no port.
            Console.WriteLine("SendMailText without port: " + MailHelper.SendMailText("from@example.com", "to@example.com",
                "MyHelper mail 2", "Sent with the configured port.", host, true, "example", "example", "MyHelper"));

            foreach (WebSiteInfo site in WMIHelper.GetWebSites())
                Console.WriteLine("Web site: " + site.Name + " '" + site.ServerComment + "' pool " + site.AppPoolId);
            foreach (VirtualDirInfo dir in WMIHelper.GetWebVirtualDirs())
                Console.WriteLine("Virtual dir: " + dir.Name + " '" + dir.AppFriendlyName + "' " + dir.Path);
            // The start follows the stop on the same site, W3SVC/1, so the site is brought back up
            // after being stopped.
            WMIHelper.WebSiteStop("W3SVC/1");
            Console.WriteLine("WebSiteStop W3SVC/1: done");
            WMIHelper.WebSiteStart("W3SVC/1");
            Console.WriteLine("WebSiteStart W3SVC/1: done");

            // The hosts must be listening before the clients below call them, because both client
            // addresses are built from WcfStandInCollections.BaseAddress plus an endpoint name.
            WcfHostCollections hosts = new WcfHostCollections();
            hosts.Start();
            Console.WriteLine("WcfHostCollections started at " + WcfStandInCollections.BaseAddress);

            // The client uses BasicHttpBinding, so the host's ServiceController endpoint must
            // expose a binding compatible with it.
            ServiceControllerClient services = new ServiceControllerClient(new BasicHttpBinding(),
                new EndpointAddress(WcfStandInCollections.BaseAddress + "ServiceController"));
            // The token returned here is passed to each later ServiceController call that takes
            // one.
            string token = services.GetToken("admin", "md5 digest");
            Console.WriteLine("GetToken: " + token);
            foreach (MyHelper.WCF.ServiceController.WindowsServiceInfo s in services.GetServiceList(token))
                Console.WriteLine("Service: " + s.ServiceName + " '" + s.DisplayName + "' " + s.Status);
            Console.WriteLine("ServiceStop W3SVC: " + services.ServiceStop(token, "W3SVC"));
            // GetService sits between the stop and the start, so it reads the status right after
            // the stop.
            Console.WriteLine("GetService W3SVC: " + services.GetService(token, "W3SVC").Status);
            Console.WriteLine("ServiceStart W3SVC: " + services.ServiceStart(token, "W3SVC"));
            services.Reboot();
            Console.WriteLine("Reboot: asked");
            // Closing each client before hosts.Stop lets its channel close while the service is
            // still up.
            services.Close();

            WcfControllerClient controller = new WcfControllerClient(new BasicHttpBinding(),
                new EndpointAddress(WcfStandInCollections.BaseAddress + "WcfController"));
            controller.DoWork();
            Console.WriteLine("DoWork: done");
            controller.Close();

            hosts.Stop();
            Console.WriteLine("WcfHostCollections stopped");
            LogHelper.Log("MyHelperExample end");
            // LogClose comes after the last Log call.
            LogHelper.LogClose();
        }
    }
}

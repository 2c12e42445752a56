/*
 * Starts the WCF hosts from configuration, calls the ServiceController and WcfController services
 * over BasicHttpBinding, stops the hosts, then checks the default log for open, call and close
 * entries. The log length is read before the hosts start, so WaitForLog only looks at entries
 * written after that point.
 */
using System.ServiceModel;
using MyHelper;
using MyHelper.WCF;
using MyHelper.WCF.ServiceController;
using MyHelper.WCF.WcfController;
using WcfStandIn;
using Xunit;

namespace Backend.Tests
{
    public class WcfTests
    {
        static EndpointAddress Address(string path)
        {
            return new EndpointAddress(WcfStandInCollections.BaseAddress + path);
        }

        [Fact]
        public void HostsFromConfiguration_AnswerTheClientsOverLoopback()
        {
            long from = LogHelperTests.LogLength(MyConst.LOG_NAME_DEFAULT);
            WcfHostCollections hosts = new WcfHostCollections();
            // Stop runs in finally so the hosts stop listening even when a call or assert fails.
            hosts.Start();
            try
            {
                ServiceControllerClient services = new ServiceControllerClient(new BasicHttpBinding(), Address("ServiceController"));
                // The token from GetToken authorizes the later calls, and an unknown token gets
                // null back rather than a fault.
                string token = services.GetToken("admin", "sign");
                Assert.Equal(3, services.GetServiceList(token).Length);
                Assert.Null(services.GetServiceList("not a token"));
                // Stop and start are each confirmed through the status that GetService reports,
                // and starting an unknown service returns false.
                Assert.True(services.ServiceStop(token, "W3SVC"));
                Assert.Equal(ServiceControllerStatus.Stopped, services.GetService(token, "W3SVC").Status);
                Assert.True(services.ServiceStart(token, "W3SVC"));
                Assert.Equal(ServiceControllerStatus.Running, services.GetService(token, "W3SVC").Status);
                Assert.False(services.ServiceStart(token, "NoSuchService"));
                services.Reboot();
                services.Close();

                WcfControllerClient controller = new WcfControllerClient(new BasicHttpBinding(), Address("WcfController"));
                controller.DoWork();
                controller.Close();
            }
            finally
            {
                hosts.Stop();
            }
            // The test waits for the last close entry because log writes can land after the calls
            // return.
            string log = LogHelperTests.WaitForLog(MyConst.LOG_NAME_DEFAULT, "WcfControllerStandIn Closed.", from);
            Assert.Contains("ServiceControllerStandIn Opened.", log);
            Assert.Contains("\tEndpoint : http://127.0.0.1:18731/ServiceController", log);
            Assert.Contains("ServiceController stand-in: Reboot asked", log);
            Assert.Contains("WcfController stand-in: DoWork asked", log);
            Assert.Contains("ServiceControllerStandIn Closed.", log);
        }
    }
}

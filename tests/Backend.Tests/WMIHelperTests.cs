/*
 * Tests the WMIHelper listing and start/stop calls made through System.Management. Their effects
 * are checked by reading site states back from MicrosoftIISv2.xml in the program folder. State
 * finds the IIsWebServerSetting element with the given Name and returns its ServerState attribute.
 */
using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Xml.Linq;
using MyHelper;
using MyHelper.Model;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// WMIHelper on the WMI stand-in, whose sites lie in MicrosoftIISv2.xml beside the program.
    /// </summary>
    public class WMIHelperTests
    {
        static string State(string site)
        {
            // The file is reloaded on every call, so each check sees it as written after the last
            // action. First throws if no site has that name.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MicrosoftIISv2.xml");
            return XDocument.Load(file).Root.Elements("IIsWebServerSetting")
                .First(e => (string)e.Attribute("Name") == site).Attribute("ServerState").Value;
        }

        [Fact]
        public void GetWebSitesAndVirtualDirs_ListWhatTheProviderHolds()
        {
            WebSiteInfo site = WMIHelper.GetWebSites().First(s => s.Name == "W3SVC/2");
            Assert.Equal("Sync Service", site.ServerComment);
            Assert.Equal("SyncPool", site.AppPoolId);
            VirtualDirInfo dir = WMIHelper.GetWebVirtualDirs().First(d => d.Name == "W3SVC/2/ROOT/sync");
            Assert.Equal("sync", dir.AppFriendlyName);
            Assert.Equal(@"C:\Inetpub\sync", dir.Path);
        }

        [Fact]
        public void VirtualDirStopAndStartSite_ActOnTheOwningSite()
        {
            // Stopping through the virtual dir path acts on W3SVC/2, the site the path sits under,
            // and leaves W3SVC/1 at 2. Starting puts W3SVC/2 back to 2.
            WMIHelper.VirtualDirStopSite("W3SVC/2/ROOT/sync");
            Assert.Equal("4", State("W3SVC/2"));
            Assert.Equal("2", State("W3SVC/1"));
            WMIHelper.VirtualDirStartSite("W3SVC/2/ROOT/sync");
            Assert.Equal("2", State("W3SVC/2"));
        }

        [Fact]
        public void WebSiteStart_WithAKeyThatNamesNoSiteThrows()
        {
            // A key that matches no site name gives ManagementException rather than a quiet no-op.
            Assert.Throws<ManagementException>(() => WMIHelper.WebSiteStart("Default Web Site"));
        }
    }
}

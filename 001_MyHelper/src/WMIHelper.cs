/*
 * Controls and lists IIS web sites through the local IIS 6 WMI provider in root\MicrosoftIISv2.
 * Start and stop calls build an object path keyed by the given name and invoke the provider's
 * Start or Stop method; the list methods query the setting classes and copy selected properties
 * into WebSiteInfo and VirtualDirInfo. Each call opens its own connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using MyHelper.Model;

namespace MyHelper
{
    /// <summary>
    /// WMI 帮助类
    /// </summary>
    public class WMIHelper
    {
        private static ManagementScope GetWebSiteManagementScope()
        {
            // "\\.\" is the local machine; Connect throws if the namespace is missing, for
            // instance when the IIS 6 WMI compatibility component is not installed.
            ManagementScope scope = new ManagementScope(@"\\.\root\MicrosoftIISv2");
            scope.Connect();
            return scope;
        }

        private static ManagementObject GetWebSiteManagementObject(string strServerComment)
        {
            ManagementObject oMgmtObj = null;
            ManagementScope scope = GetWebSiteManagementScope();
            // The string becomes the key of an IIsWebServer path; that class is keyed by its
            // metabase Name, such as "W3SVC/1", the value GetWebSites returns as Name.
            string strName = string.Format("IIsWebServer='{0}'", strServerComment);
            // The object binds lazily, so a key that matches no site shows up as a
            // ManagementException only when a method is invoked.
            oMgmtObj = new ManagementObject(scope, new ManagementPath(strName), null);
            return oMgmtObj;
        }

        private static ManagementObject GetVirtualDirManagementObject(string strName)
        {
            ManagementObject oMgmtObj = null;
            ManagementScope scope = GetWebSiteManagementScope();
            string s = string.Format("IIsWebVirtualDir='{0}'", strName);
            oMgmtObj = new ManagementObject(scope, new ManagementPath(s), null);
            return oMgmtObj;
        }

        /// <summary>
        /// 启动web站点
        /// </summary>
        /// <param name="strServerComment">站点名称 d 站点描述</param>
        public static void WebSiteStart(string strServerComment)
        {
            ManagementObject oMgmtObj = GetWebSiteManagementObject(strServerComment);
            if (oMgmtObj != null)
                oMgmtObj.InvokeMethod("Start", null);
        }

        /// <summary>
        /// 停止web站点
        /// </summary>
        /// <param name="strServerComment">站点名称 d 站点描述</param>
        public static void WebSiteStop(string strServerComment)
        {
            ManagementObject oMgmtObj = GetWebSiteManagementObject(strServerComment);
            if (oMgmtObj != null)
                oMgmtObj.InvokeMethod("Stop", null);
        }

        /// <summary>
        /// 取得web站点列表
        /// </summary>
        /// <returns></returns>
        public static WebSiteInfo[] GetWebSites()
        {
            WebSiteInfo[] arraySites = null;
            ManagementScope scope = GetWebSiteManagementScope();

            // IISWebServerSetting holds each site's configuration, including AppPoolId and
            // ServerComment.
            ObjectQuery q = new ObjectQuery("SELECT * FROM IISWebServerSetting");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, q);
            ManagementObjectCollection collection = searcher.Get();
            // When the query finds nothing the result is null rather than an empty array, so
            // callers must check.
            if (collection != null)
            {
                if (collection.Count > 0)
                {
                    List<WebSiteInfo> sites = new List<WebSiteInfo>();

                    foreach (ManagementObject site in searcher.Get())
                    {
                        // Arguments go in the order app pool id, server comment, metabase name.
                        WebSiteInfo s = new WebSiteInfo(site["AppPoolId"].ToString(),
                            site["ServerComment"].ToString(), site["Name"].ToString());
                        sites.Add(s);
                    }
                    arraySites = sites.ToArray();
                }
            }
            return arraySites;
        }

        /// <summary>
        /// 取得虚拟目录列表
        /// </summary>
        /// <returns></returns>
        public static VirtualDirInfo[] GetWebVirtualDirs()
        {
            VirtualDirInfo[] arraySites = null;
            ManagementScope scope = GetWebSiteManagementScope();

            // Same pattern for virtual directories; returns null when none exist.
            ObjectQuery q = new ObjectQuery("SELECT * FROM IIsWebVirtualDirSetting");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, q);
            ManagementObjectCollection coll = searcher.Get();
            if (coll != null)
            {
                if (coll.Count > 0)
                {
                    List<VirtualDirInfo> dirs = new List<VirtualDirInfo>();

                    foreach (ManagementObject vdir in searcher.Get())
                    {
                        // Copies the friendly application name, app pool id, metabase name and
                        // physical path, in that order.
                        VirtualDirInfo d = new VirtualDirInfo(vdir["AppFriendlyName"].ToString(),
                                vdir["AppPoolId"].ToString(),
                                vdir["Name"].ToString(),
                                vdir["Path"].ToString());

                        dirs.Add(d);
                    }
                    arraySites = dirs.ToArray();
                }
            }
            return arraySites;
        }

        private static string GetVirtualDirWebSite(string strName)
        {
            string s = strName;
            int n = 0;
            if (strName != null)
            {
                if (strName.Length > 6)
                {
                    // Skips the first six characters and cuts at the next slash: in
                    // "W3SVC/1/ROOT/app" the first slash at or after 6 is at position 7, giving
                    // "W3SVC/1". Names of six characters or fewer, or with no later slash, are
                    // returned unchanged.
                    n = strName.IndexOf('/', 6);
                    if (n > 0)
                        s = strName.Substring(0, n);
                }
            }
            return s;
        }

        /// <summary>
        /// 启动虚拟目录所属站点
        /// </summary>
        /// <param name="strName"></param>
        public static void VirtualDirStartSite(string strName)
        {
            // Reduces the virtual directory name to its site key, so the whole site starts, not
            // just the directory.
            string s = GetVirtualDirWebSite(strName);
            WebSiteStart(s);
        }

        /// <summary>
        /// 停止虚拟目录所属站点
        /// </summary>
        /// <param name="strName"></param>
        public static void VirtualDirStopSite(string strName)
        {
            string s = GetVirtualDirWebSite(strName);
            WebSiteStop(s);
        }
    }
}

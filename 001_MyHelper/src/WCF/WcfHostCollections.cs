/*
 * Starts every service collection listed in the "WcfCollections" configuration section and stops
 * them all together. Only the section's keys are read; each key is a full type name, and the part
 * before its last dot is taken as the assembly name.
 */
using System;
using System.Collections.Generic;

namespace MyHelper.WCF
{
    public class WcfHostCollections : IDisposable
    {
        #region IDisposable Members

        public void Dispose()
        {
            Stop();
        }

        #endregion

        public void Stop()
        {
            foreach (IWcfCollections c in m_hosts)
            {
                c.Stop();
            }
            m_hosts.Clear();
        }

        List<IWcfCollections> m_hosts = new List<IWcfCollections>();

        public void Start()
        {
            // Stops any collections from an earlier call so a restart does not run duplicates.
            Stop();
            System.Collections.Specialized.NameValueCollection n =
                (System.Collections.Specialized.NameValueCollection)System.Configuration.ConfigurationManager.GetSection(
                "WcfCollections");
            foreach (string key in n.AllKeys)
            {
                // GetFileNameWithoutExtension strips the last dot segment, so key
                // "MyHelper.WCF.Foo" loads assembly "MyHelper.WCF" and creates type
                // "MyHelper.WCF.Foo"; a type that is not found yields null and is skipped.
                string s = System.IO.Path.GetFileNameWithoutExtension(key);
                IWcfCollections o =
                    (IWcfCollections)System.Reflection.Assembly.Load(s).CreateInstance(key);
                if (o != null)
                {
                    m_hosts.Add(o);
                    o.Start();
                }
            }
        }



    }
}

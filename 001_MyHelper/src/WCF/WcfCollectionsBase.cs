/*
 * Manages a list of WCF ServiceHost objects that a subclass fills in its Start override; Stop and
 * Dispose close them. The protected handlers, when attached to a host's Opened and Closed events,
 * write the service name and each endpoint's listen address and contract type to the shared log.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace MyHelper.WCF
{
    /// <summary>
    /// implement of IWcfCollections
    /// </summary>
    public class WcfCollectionsBase : IWcfCollections
    {
        #region IDisposable Members

        public virtual void Dispose()
        {
            Stop();
        }

        #endregion

        #region IWcfCollections Members

        public virtual void Stop()
        {
            // Hosts that are Opened or Opening are closed and faulted ones aborted; hosts in any
            // other state are just dropped when the list is cleared below.
            foreach (ServiceHost h in m_hosts)
            {
                if (h.State == CommunicationState.Opened
                    || h.State == CommunicationState.Opening)
                    h.Close();
                else if (h.State == CommunicationState.Faulted)
                    h.Abort();
            }
            m_hosts.Clear();
        }

        protected virtual void host_Closed(object sender, EventArgs e)
        {
            ServiceHost h = (ServiceHost)sender;
            LogHelper.Log(h.Description.Name + " Closed.");
        }

        protected virtual void host_Opened(object sender, EventArgs e)
        {
            ServiceHost h = (ServiceHost)sender;
            LogHelper.Log(h.Description.Name + " Opened.");
            foreach (System.ServiceModel.Description.ServiceEndpoint s in h.Description.Endpoints)
            {
                LogHelper.Log("\tEndpoint : " + s.ListenUri.ToString());
                LogHelper.Log("\t    Type : " + s.Contract.ContractType.ToString());
            }
        }

        public virtual void Start()
        {
        }

        #endregion

        protected List<ServiceHost> m_hosts = new List<ServiceHost>();
    }
}

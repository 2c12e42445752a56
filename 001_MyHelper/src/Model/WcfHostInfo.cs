/*
 * Carries a WCF host's communication state, configuration name, service name, namespace and
 * service type as a data contract in the shown XML namespace, so it can be returned from service
 * operations.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace MyHelper.Model
{
    [DataContract(Namespace = "http://schemas.example/MyHelper")]
    public class WcfHostInfo
    {
        /// <summary>
        /// CommunicationState is a WCF enum and is serialized by its member name.
        /// </summary>
        CommunicationState m_State;

        [DataMember]
        public CommunicationState State
        {
            get { return m_State; }
            set { m_State = value; }
        }

        string m_ConfigurationName;

        [DataMember]
        public string ConfigurationName
        {
            get { return m_ConfigurationName; }
            set { m_ConfigurationName = value; }
        }

        string m_Name;

        [DataMember]
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        string m_Namespace;
        [DataMember]
        public string Namespace
        {
            get { return m_Namespace; }
            set { m_Namespace = value; }
        }

        string m_ServiceType;
        [DataMember]
        public string ServiceType
        {
            get { return m_ServiceType; }
            set { m_ServiceType = value; }
        }
        /// <summary>
        /// Sets every member through its property; DataContractSerializer does not need a
        /// parameterless constructor, so this is the only one.
        /// </summary>
        public WcfHostInfo(CommunicationState m_state, string m_configurationname, string m_name, string m_namespace, string m_servicetype)
        {
            State = m_state;
            ConfigurationName = m_configurationname;
            Name = m_name;
            Namespace = m_namespace;
            ServiceType = m_servicetype;
        }
    }
}

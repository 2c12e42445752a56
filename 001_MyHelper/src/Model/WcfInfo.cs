/*
 * Describes one WCF endpoint by its URI, contract type name and service name, as a data contract
 * sharing WcfHostInfo's XML namespace.
 */
using System.Runtime.Serialization;

namespace MyHelper.Model
{
    [DataContract(Namespace = "http://schemas.example/MyHelper")]
    public class WcfInfo
    {
        string m_EndpointUri;

        [DataMember]
        public string EndpointUri
        {
            get { return m_EndpointUri; }
            set { m_EndpointUri = value; }
        }

        string m_ContractType;

        [DataMember]
        public string ContractType
        {
            get { return m_ContractType; }
            set { m_ContractType = value; }
        }

        string m_Name;

        [DataMember]
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// Assigns all three members; deserialization does not call this constructor, so members
        /// missing from a message stay null.
        /// </summary>
        public WcfInfo(string m_endpointuri, string m_contracttype, string m_name)
        {
            EndpointUri = m_endpointuri;
            ContractType = m_contracttype;
            Name = m_name;
        }
    }
}

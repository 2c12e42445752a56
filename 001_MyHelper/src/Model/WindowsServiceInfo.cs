/*
 * Describes one Windows service by display name, service name and ServiceControllerStatus, as a
 * data contract in the same XML namespace as the other model types.
 */
using System.ServiceProcess;
using System.Runtime.Serialization;

namespace MyHelper.Model
{
    [DataContract(Namespace = "http://schemas.example/MyHelper")]
    public class WindowsServiceInfo
    {
        string m_DisplayName;
        [DataMember]
        public string DisplayName
        {
            get { return m_DisplayName; }
            set { m_DisplayName = value; }
        }

        string m_ServiceName;

        [DataMember]
        public string ServiceName
        {
            get { return m_ServiceName; }
            set { m_ServiceName = value; }
        }

        ServiceControllerStatus m_Status;
        [DataMember]
        public ServiceControllerStatus Status
        {
            get { return m_Status; }
            set { m_Status = value; }
        }
        /// <summary>
        /// Sets all three members; deserialization bypasses this constructor, so members missing
        /// from a message keep their defaults.
        /// </summary>
        public WindowsServiceInfo(string displayname, string servicename, ServiceControllerStatus status)
        {
            DisplayName = displayname;
            ServiceName = servicename;
            Status = status;
        }
    }
}

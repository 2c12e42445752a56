/*
 * Describes one IIS virtual directory by its application friendly name, application pool id,
 * metabase name such as "W3SVC/1/ROOT/app" and physical path, as a data contract sharing the
 * namespace of the other model types.
 */
using System.Runtime.Serialization;

namespace MyHelper.Model
{
    [DataContract(Namespace = "http://schemas.example/MyHelper")]
    public class VirtualDirInfo
    {
        string m_AppFriendlyName;

        [DataMember]
        public string AppFriendlyName
        {
            get { return m_AppFriendlyName; }
            set { m_AppFriendlyName = value; }
        }

        string m_AppPoolId;

        [DataMember]
        public string AppPoolId
        {
            get { return m_AppPoolId; }
            set { m_AppPoolId = value; }
        }

        string m_Name;

        [DataMember]
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        string m_Path;

        [DataMember]
        public string Path
        {
            get { return m_Path; }
            set { m_Path = value; }
        }

        public VirtualDirInfo(string m_appfriendlyname, string m_apppoolid, string m_name, string m_path)
        {
            AppFriendlyName = m_appfriendlyname;
            AppPoolId = m_apppoolid;
            Name = m_name;
            Path = m_path;
        }
    }
}

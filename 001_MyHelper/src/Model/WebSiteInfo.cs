/*
 * Describes one IIS web site by its application pool id, server comment (the description shown in
 * IIS Manager) and metabase name such as "W3SVC/1", as a data contract sharing the namespace of the
 * other model types.
 */
using System.Runtime.Serialization;

namespace MyHelper.Model
{
    [DataContract(Namespace = "http://schemas.example/MyHelper")]
    public class WebSiteInfo
    {
        string m_AppPoolId;

        [DataMember]
        public string AppPoolId
        {
            get { return m_AppPoolId; }
            set { m_AppPoolId = value; }
        }

        string m_ServerComment;

        [DataMember]
        public string ServerComment
        {
            get { return m_ServerComment; }
            set { m_ServerComment = value; }
        }

        string m_Name;

        [DataMember]
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public WebSiteInfo(string m_apppoolid, string m_servercomment, string m_name)
        {
            AppPoolId = m_apppoolid;
            ServerComment = m_servercomment;
            Name = m_name;
        }
    }
}

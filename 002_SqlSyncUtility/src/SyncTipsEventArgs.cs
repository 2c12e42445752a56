/*
 * Event argument that carries one text message, set by the constructor and readable or replaceable
 * through Message.
 */
using System;

namespace SqlSyncUtility
{
    public class SyncTipsEventArgs : EventArgs
    {
        string m_Message;
        public SyncTipsEventArgs(string message)
        {
            this.Message = message;
        }
        public string Message
        {
            get { return m_Message; }
            set { m_Message = value; }
        }
    }
}

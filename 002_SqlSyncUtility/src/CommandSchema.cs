/*
 * Wraps one stored-procedure catalog row, keeping PROCEDURE_NAME as Name and an owner-qualified
 * FullName. For example, owner dbo and name p give dbo.p.
 */
using System.Data;
using System.Data.SqlClient;
using DBHelper;

namespace SqlSyncUtility
{
    public class CommandSchema : SchemaObjectBase
    {
        private string m_FullName;

        public CommandSchema(DatabaseSchema db, DataRow row)
        {
            m_Database = db;
            m_Name = row["PROCEDURE_NAME"].ToString();
            m_FullName = row["PROCEDURE_OWNER"].ToString() + "." + m_Name;
        }

        public string FullName
        {
            get { return m_FullName; }
        }
    }
}

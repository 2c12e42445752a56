using System.Data;
using System.Collections.Generic;


namespace SqlSyncUtility
{
    /// <summary>
    /// represents a Database View.
    /// </summary>
    public class ViewSchema : SchemaObjectBase
    {

        private string m_FullName;
        List<ColumnSchema> m_Columns = new List<ColumnSchema>();



        public ViewSchema(DatabaseSchema db, DataRow row)
        {

            m_Database = db;
            m_Name = row["TABLE_NAME"].ToString();
            m_FullName = row["TABLE_OWNER"].ToString() + "." + m_Name;
            LoadColumns();
        }
        void LoadColumns()
        {
        }
        public List<ColumnSchema> Columns
        {
            get { return m_Columns; }
        }
        public string FullName
        {
            get { return m_FullName; }
        }

    }
}

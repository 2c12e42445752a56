/*
 * Represents a database table: its name, owner-qualified FullName and database, with its primary
 * key columns (sp_pkeys) and all of its columns (sp_columns) read once, on first use.
 */
using System.Collections.Generic;
using System.Data;

namespace SqlSyncUtility
{
    public class TableSchema : SchemaObjectBase
    {
        private string m_FullName;
        private List<ColumnSchema> m_PrimaryKeyColumns = null;
        private List<ColumnSchema> m_UpdateColumns = null;

        public TableSchema(string connStr, string tablename)
        {
            m_Database = new DatabaseSchema(connStr);
            m_Name = tablename;
            m_FullName = tablename;
        }

        public TableSchema(DatabaseSchema db, DataRow row)
        {
            m_Database = db;
            m_Name = row["TABLE_NAME"].ToString();
            m_FullName = row["TABLE_OWNER"].ToString() + "." + m_Name;
        }

        public string FullName
        {
            get { return m_FullName; }
        }

        /// <summary>
        /// The key columns, in the order sp_pkeys gives them (KEY_SEQ).
        /// </summary>
        public List<ColumnSchema> PrimaryKeyColumns
        {
            get
            {
                if (m_PrimaryKeyColumns == null) LoadColumns();
                return m_PrimaryKeyColumns;
            }
        }

        /// <summary>
        /// Every column of the table, the key columns among them, in table order.
        /// </summary>
        public List<ColumnSchema> UpdateColumns
        {
            get
            {
                if (m_UpdateColumns == null) LoadColumns();
                return m_UpdateColumns;
            }
        }

        private void LoadColumns()
        {
            string connStr = m_Database.ConnectinString;
            // Both queries answer before the lists are set, so a failed read is not kept.
            DataTable columns = SchemaHelper.sp_columns(connStr, m_Name).Tables[0];
            DataTable keys = SchemaHelper.sp_pkeys(connStr, m_Name).Tables[0];
            m_UpdateColumns = new List<ColumnSchema>();
            m_PrimaryKeyColumns = new List<ColumnSchema>();

            foreach (DataRow row in columns.Rows)
            {
                m_UpdateColumns.Add(new ColumnSchema(this, row));
            }
            foreach (DataRow key in keys.Rows)
            {
                foreach (ColumnSchema c in m_UpdateColumns)
                {
                    if (c.Name == key["COLUMN_NAME"].ToString())
                        m_PrimaryKeyColumns.Add(c);
                }
            }
        }
    }
}

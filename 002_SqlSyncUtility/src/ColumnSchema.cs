/*
 * Describes one column: its name, a copy with spaces changed to underscores, and SQL type strings
 * built by SchemaHelper from a catalog row. It can be built from a row already held by a
 * TableSchema, taking that table's database and connection string. It can also be built from a
 * connection string with table and column names, in which case it creates its own TableSchema and
 * queries sp_columns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DBHelper;

namespace SqlSyncUtility
{
    public class ColumnSchema : SchemaObjectBase
    {
        private string m_ConnectionString;
        private TableSchema m_Table;
        private string m_NameNoSpace;
        private string m_DataTypeName;
        private string m_SqlType;
        private string m_SqlTypeNoIdentity;

        public string ConnectionString
        {
            get { return m_ConnectionString; }
            set { m_ConnectionString = value; }
        }

        public ColumnSchema(string connStr, string tablename, string columnname)
        {
            ConnectionString = connStr;

            TableSchema oTableSchema = new TableSchema(connStr, tablename);
            this.m_Table = oTableSchema;
            this.m_Database = oTableSchema.Database;

            // Only the first returned row is used. If sp_columns returns no rows, the name and
            // type fields stay null.
            DataSet columnInfoSet = SchemaHelper.sp_columns(ConnectionString, tablename, null, null, columnname, 2);
            if (columnInfoSet.Tables[0].Rows.Count > 0)
            {
                DataRow dr = columnInfoSet.Tables[0].Rows[0];
                m_Name = dr["COLUMN_NAME"].ToString();
                // For example, "Order Date" becomes "Order_Date".
                m_NameNoSpace = m_Name.Replace(" ", "_");
                // Empty parentheses are stripped, so a type string such as "int()" becomes "int".
                // SqlTypeNoIdentity is derived from the stripped string.
                m_SqlType = SchemaHelper.GetColumnSqlType(dr).Replace("()", "");
                m_SqlTypeNoIdentity = SchemaHelper.GetColumnSqlTypeNoIdentity(m_SqlType);
                this.DataTypeName = dr["TYPE_NAME"].ToString().Replace("()", "");
            }
        }

        public ColumnSchema(TableSchema table, DataRow row)
        {
            this.m_Table = table;
            this.m_Database = table.Database;
            this.ConnectionString = m_Database.ConnectinString;

            m_Name = row["COLUMN_NAME"].ToString();
            m_NameNoSpace = m_Name.Replace(" ", "_");
            m_SqlType = SchemaHelper.GetColumnSqlType(row).Replace("()", "");
            m_SqlTypeNoIdentity = SchemaHelper.GetColumnSqlTypeNoIdentity(m_SqlType);
            this.DataTypeName = row["TYPE_NAME"].ToString().Replace("()", "");
        }

        public TableSchema Table
        {
            get { return m_Table; }
        }

        public string NameNoSpace
        {
            get { return m_NameNoSpace; }
            set { m_NameNoSpace = value; }
        }

        public string DataTypeName
        {
            get { return m_DataTypeName; }
            set { m_DataTypeName = value; }
        }

        public string SqlType
        {
            get { return m_SqlType; }
            set { m_SqlType = value; }
        }

        public string SqlTypeNoIdentity
        {
            get { return m_SqlTypeNoIdentity; }
            set { m_SqlTypeNoIdentity = value; }
        }
    }
}

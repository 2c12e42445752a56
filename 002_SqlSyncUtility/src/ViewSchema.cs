/*
 * Describes one database view. The constructor takes the name and owner from an sp_tables row,
 * builds FullName as owner.name, and loads the view's columns at once, so building one queries the
 * server.
 */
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
            // For example, owner dbo and name Orders give dbo.Orders.
            m_FullName = row["TABLE_OWNER"].ToString() + "." + m_Name;
            LoadColumns();
        }
        /// <summary>
        /// The view's columns from sp_columns, which reads views as it reads tables.
        /// </summary>
        void LoadColumns()
        {
            // A TableSchema built for the view's name is the owner object passed to each
            // ColumnSchema.
            TableSchema view = new TableSchema(m_Database.ConnectinString, m_Name);
            foreach (DataRow row in SchemaHelper.sp_columns(m_Database.ConnectinString, m_Name).Tables[0].Rows)
            {
                m_Columns.Add(new ColumnSchema(view, row));
            }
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

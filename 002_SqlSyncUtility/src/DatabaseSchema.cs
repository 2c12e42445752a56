/*
 * Holds one connection string and the SqlConnection built from it. It lazily loads the database's
 * tables, views and stored procedures through SchemaHelper the first time each list is read, then
 * caches each list once it is whole. Each loaded item receives this object as its database.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DBHelper;

namespace SqlSyncUtility
{
    public class DatabaseSchema : SchemaObjectBase
    {
        private string m_ConnectinString;
        private SqlConnection m_SqlConnection;
        private List<TableSchema> m_Tables = null;
        private List<ViewSchema> m_Views = null;
        private List<CommandSchema> m_Commands = null;

        public DatabaseSchema(string connStr)
        {
            ConnectinString = connStr;

        }

        public string ConnectinString
        {
            get
            {
                return m_ConnectinString;
            }
            // Every assignment builds a new SqlConnection. Lists already loaded stay cached and
            // are not reloaded.
            set
            {
                m_ConnectinString = value;

                m_SqlConnection = new SqlConnection(value);
            }
        }

        public SqlConnection SqlConnection
        {
            get { return m_SqlConnection; }
        }

        public List<TableSchema> Tables
        {
            get
            {
                // LoadTables sets the list only once it is whole, so a read that fails leaves it
                // unset and the next read loads again; the same holds for Views and Commands.
                if (m_Tables == null)
                {
                    LoadTables();
                }

                return m_Tables;
            }
        }

        public List<ViewSchema> Views
        {
            get
            {
                if (m_Views == null)
                {
                    LoadViews();
                }

                return m_Views;
            }
        }

        public List<CommandSchema> Commands
        {
            get
            {
                if (m_Commands == null)
                {
                    LoadCommands();
                }

                return m_Commands;
            }
        }

        private void LoadTables()
        {
            // Only the first table of the returned DataSet is read, and each row becomes one
            // TableSchema in row order.
            DataSet tableSet = SchemaHelper.GetTables(this.SqlConnection);
            List<TableSchema> tables = new List<TableSchema>();
            foreach (DataRow dr in tableSet.Tables[0].Rows)
            {
                TableSchema oTableSchema = new TableSchema(this, dr);
                tables.Add(oTableSchema);
            }
            m_Tables = tables;
        }

        private void LoadViews()
        {
            DataSet viewSet = SchemaHelper.GetViews(this.SqlConnection);
            List<ViewSchema> views = new List<ViewSchema>();
            foreach (DataRow dr in viewSet.Tables[0].Rows)
            {
                ViewSchema oViewSchema = new ViewSchema(this, dr);
                views.Add(oViewSchema);
            }
            m_Views = views;
        }

        private void LoadCommands()
        {
            DataSet commandSet = SchemaHelper.GetCommands(this.SqlConnection);
            List<CommandSchema> commands = new List<CommandSchema>();
            foreach (DataRow dr in commandSet.Tables[0].Rows)
            {
                CommandSchema oCommandSchema = new CommandSchema(this, dr);
                commands.Add(oCommandSchema);
            }
            m_Commands = commands;
        }
    }
}

/*
 * Registers one sync adapter per table listed for the provider's scope, then builds the shared
 * commands for scope information and timestamps. Each adapter maps Sync Framework operations onto
 * per-table stored procedures named sp_<table>_<operation>, with primary-key parameters for
 * row-level and metadata calls and all data columns for inserts and updates. CreateAdapters must
 * run first: it assigns the connection that both transaction overrides use to begin their
 * transactions. The table-maximum-timestamp query is assembled last, from the same list of scope
 * tables that produced the adapters.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

using Microsoft.Synchronization.Data;

namespace SqlSyncUtility
{
    /// <summary>
    /// Sync Framework provider whose commands are all built by CreateAdapters rather than in the
    /// constructor, so an instance is unusable for syncing until that method has run.
    /// </summary>
    public class Sql2000SyncProvider : DbSyncProvider
    {
        /// <summary>
        /// Exposed through SyncController; nothing in this class reads it, so it only carries a
        /// controller object alongside the provider.
        /// </summary>
        private SyncControllerBase m_SyncController = null;

        public Sql2000SyncProvider() : base()
        {
        }

        public SyncControllerBase SyncController
        {
            get
            {
                return m_SyncController;
            }
            set
            {
                m_SyncController = value;
            }
        }

        #region Transaction overrides

        /// <summary>
        /// Sync Framework calls this when it applies changes. The transaction is begun on
        /// this.Connection, so CreateAdapters must have set the connection and it must be open, or
        /// SqlConnection.BeginTransaction throws.
        /// </summary>
        protected override IDbTransaction CreateApplicationTransaction()
        {
            // Create transaction with read uncommitted isolation level 
            return this.Connection.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
        }

        /// <summary>
        /// Used while enumerating changes; like the application transaction it reads uncommitted
        /// data, so rows still in another open transaction can appear in the enumerated changes.
        /// </summary>
        protected override IDbTransaction CreateEnumerationTransaction()
        {
            // Create transaction with read uncommitted isolation level
            return this.Connection.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
        }

        #endregion
        
        /// <summary>
        /// Must be called before syncing, since the adapters and the scope and timestamp commands
        /// exist only after it. Calling it twice adds a second set of adapters for the same tables
        /// to SyncAdapters.
        /// </summary>
        public void CreateAdapters(SqlConnection conn)
        {
            // The tables of the sync scope are read from a configuration table
            // holding the columns table_name and scope_name.

            this.Connection = conn;
            // Reads the rows configured for ScopeName; only the first table of the returned
            // DataSet is used, and each of its rows must have a table_name column.
            DataSet tabledata = SyncHelper.GetScopeTables(conn.ConnectionString, this.ScopeName);
            foreach (DataRow row in tabledata.Tables[0].Rows)
            {
                // The name is taken as stored; it becomes the adapter name and the {0} part of
                // every stored-procedure name built for this table.
                string name = row["table_name"].ToString();
                // The schema object supplies the primary-key and update columns that become
                // stored-procedure parameters below.
                TableSchema schema = new TableSchema(conn.ConnectionString, name);
                DbSyncAdapter adapter = CreateTableAdapter(schema);
                SyncAdapters.Add(adapter);
            }

            // Builds the new-timestamp and scope-info commands, which do not depend on any single
            // table.
            CreateCommon();

            // A single text command returns one row per scope table, holding the highest tracking
            // timestamp of that table.
            SqlCommand cmd = new SqlCommand();
            cmd.CommandType = CommandType.Text;
            StringBuilder cmdtext = new StringBuilder();

            // The index loop, unlike a foreach, is needed to know which row is last so no trailing
            // union is written. With three tables, i = 0 and i = 1 append " union " and i = 2 does
            // not, giving three SELECTs joined by two unions. With no tables the command text
            // stays empty.
            for (int i = 0; i < tabledata.Tables[0].Rows.Count; i++)
            {
                DataRow row = tabledata.Tables[0].Rows[i];
                string name = row["table_name"].ToString();
                // Single quotes in the name are doubled because it sits inside a string literal:
                // O'Brien becomes 'O''Brien'. The FROM clause uses the GetNameNoSpace form
                // followed by _Tracking, so a tracking table must exist under that name for every
                // scope table.
                cmdtext.AppendFormat("SELECT '{0}' AS table_name,MAX(local_update_peer_timestamp) AS max_timestamp FROM {1}_Tracking", name.Replace("'", "''"), SyncHelper.GetNameNoSpace(name));
                if (i < tabledata.Tables[0].Rows.Count - 1)
                    cmdtext.Append(" union ");
            }
            // The text is set only after the loop, so the command is assigned once, with every
            // table's SELECT in it.
            cmd.CommandText = cmdtext.ToString();
            SelectTableMaxTimestampsCommand = cmd;
        }

        /// <summary>
        /// Builds the adapter for one table from a schema object. Names and types come from
        /// TableSchema and ColumnSchema, so this method opens no connection.
        /// </summary>
        private DbSyncAdapter CreateTableAdapter(TableSchema table)
        {
            // The adapter name must match the table name used when the scope tables were read,
            // because Sync Framework pairs changes with adapters by table name.
            DbSyncAdapter adapter = new DbSyncAdapter(table.Name);

            // Add the primary key columns to the sync adapter.
            foreach (ColumnSchema column in table.PrimaryKeyColumns)
            {
                // The row id columns identify a row between peers; every key column is listed, so
                // a composite key yields several entries.
                adapter.RowIdColumns.Add(column.Name);
            }

            // Enumerates changed rows; Sync Framework supplies the minimum timestamp, the
            // metadata-only flag, the local scope id and the initialize flag.
            SqlCommand cmdSelectChanges = new SqlCommand();
            cmdSelectChanges.CommandType = CommandType.StoredProcedure;
            // The procedure name uses table.Name as given, while parameter names use NameNoSpace,
            // so names with spaces are only rewritten in parameters.
            cmdSelectChanges.CommandText = string.Format("sp_{0}_SelectChanges", table.Name);
            cmdSelectChanges.Parameters.Add("@sync_min_timestamp", SqlDbType.BigInt);
            cmdSelectChanges.Parameters.Add("@sync_metadata_only", SqlDbType.Int);
            cmdSelectChanges.Parameters.Add("@sync_scope_local_id", SqlDbType.Int);
            cmdSelectChanges.Parameters.Add("@sync_initialize", SqlDbType.Int);
            // With CommandType.StoredProcedure SqlClient binds parameters by name, so each name
            // added here must match a parameter of the procedure, while the order of the Add calls
            // does not matter.
            adapter.SelectIncrementalChangesCommand = cmdSelectChanges;

            // Used for metadata cleanup; it takes the aging period in days and the local scope id,
            // with no key columns.
            SqlCommand cmdSelectMetadata = new SqlCommand();
            cmdSelectMetadata.CommandType = CommandType.StoredProcedure;
            cmdSelectMetadata.CommandText = string.Format("sp_{0}_SelectMetadata", table.Name);
            cmdSelectMetadata.Parameters.Add("@metadata_aging_in_days", SqlDbType.Int);
            cmdSelectMetadata.Parameters.Add("@sync_scope_local_id", SqlDbType.Int);
            adapter.SelectMetadataForCleanupCommand = cmdSelectMetadata;

            // Deletes a row identified by its key values; the other row columns are not passed.
            SqlCommand cmdDeleteChange = new SqlCommand();
            cmdDeleteChange.CommandType = CommandType.StoredProcedure;
            cmdDeleteChange.CommandText = string.Format("sp_{0}_ApplyDelete", table.Name);
            // Add the primary key columns to the sync adapter.
            foreach (ColumnSchema column in table.PrimaryKeyColumns)
            {
                // Parameter names are "@" plus the NameNoSpace form of each key column, and the
                // SqlDbType comes from the column schema, so a key column of type int yields an
                // Int parameter.
                cmdDeleteChange.Parameters.Add("@" + column.NameNoSpace, SchemaHelper.GetTableColumnSqlDbType(column));
            }
            // The minimum timestamp and force-write flag let the procedure decide whether the row
            // may be deleted or the delete must be forced.
            cmdDeleteChange.Parameters.Add("@sync_min_timestamp", SqlDbType.BigInt);
            cmdDeleteChange.Parameters.Add("@sync_force_write", SqlDbType.Int);
            // The procedure reports rows affected through this output; Sync Framework reads it to
            // tell whether the delete was applied or a conflict arose.
            cmdDeleteChange.Parameters.Add("@sync_row_count", SqlDbType.Int).Direction = ParameterDirection.Output;
            adapter.DeleteCommand = cmdDeleteChange;

            // Fetches the current row and its metadata for one key, used when Sync Framework needs
            // a single row such as in conflict handling.
            SqlCommand cmdSelectRow = new SqlCommand();
            cmdSelectRow.CommandType = CommandType.StoredProcedure;
            cmdSelectRow.CommandText = string.Format("sp_{0}_SelectRow", table.Name);
            // Add the primary key columns to the sync adapter.
            foreach (ColumnSchema column in table.PrimaryKeyColumns)
            {
                cmdSelectRow.Parameters.Add("@" + column.NameNoSpace, SchemaHelper.GetTableColumnSqlDbType(column));
            }
            // Key parameters are followed by the local scope id, which the procedure receives
            // along with the key.
            cmdSelectRow.Parameters.Add("@sync_scope_local_id", SqlDbType.Int);
            adapter.SelectRowCommand = cmdSelectRow;

            // Inserts tracking metadata for a key without touching the base table row.
            SqlCommand cmdInsertMetadata = new SqlCommand();
            cmdInsertMetadata.CommandType = CommandType.StoredProcedure;
            cmdInsertMetadata.CommandText = string.Format("sp_{0}_InsertMetadata", table.Name);
            // Add the primary key columns to the sync adapter.
            foreach (ColumnSchema column in table.PrimaryKeyColumns)
            {
                cmdInsertMetadata.Parameters.Add("@" + column.NameNoSpace, SchemaHelper.GetTableColumnSqlDbType(column));
            }
            // These values carry the tombstone flag and the creating and updating peer keys and
            // timestamps that Sync Framework records for the row version.
            cmdInsertMetadata.Parameters.Add("@sync_scope_local_id", SqlDbType.Int);
            cmdInsertMetadata.Parameters.Add("@sync_row_is_tombstone", SqlDbType.Int);
            cmdInsertMetadata.Parameters.Add("@sync_create_peer_key", SqlDbType.Int);
            cmdInsertMetadata.Parameters.Add("@sync_create_peer_timestamp", SqlDbType.BigInt);
            cmdInsertMetadata.Parameters.Add("@sync_update_peer_key", SqlDbType.Int);
            cmdInsertMetadata.Parameters.Add("@sync_update_peer_timestamp", SqlDbType.BigInt);
            cmdInsertMetadata.Parameters.Add("@sync_check_concurrency", SqlDbType.Int);
            cmdInsertMetadata.Parameters.Add("@sync_row_timestamp", SqlDbType.BigInt);
            // Every metadata and data-apply command ends with this output parameter so Sync
            // Framework can check how many rows the procedure changed.
            cmdInsertMetadata.Parameters.Add("@sync_row_count", SqlDbType.Int).Direction = ParameterDirection.Output;
            adapter.InsertMetadataCommand = cmdInsertMetadata;

            // Same parameters as the metadata insert; they are added in a different order, which
            // has no effect because stored-procedure parameters are bound by name.
            SqlCommand cmdUpdateMetadata = new SqlCommand();
            cmdUpdateMetadata.CommandType = CommandType.StoredProcedure;
            cmdUpdateMetadata.CommandText = string.Format("sp_{0}_UpdateMetadata", table.Name);
            // Add the primary key columns to the sync adapter.
            foreach (ColumnSchema column in table.PrimaryKeyColumns)
            {
                cmdUpdateMetadata.Parameters.Add("@" + column.NameNoSpace, SchemaHelper.GetTableColumnSqlDbType(column));
            }
            cmdUpdateMetadata.Parameters.Add("@sync_scope_local_id", SqlDbType.Int);
            cmdUpdateMetadata.Parameters.Add("@sync_row_is_tombstone", SqlDbType.Int);
            cmdUpdateMetadata.Parameters.Add("@sync_create_peer_key", SqlDbType.Int);
            cmdUpdateMetadata.Parameters.Add("@sync_create_peer_timestamp", SqlDbType.BigInt);
            cmdUpdateMetadata.Parameters.Add("@sync_update_peer_key", SqlDbType.Int);
            cmdUpdateMetadata.Parameters.Add("@sync_update_peer_timestamp", SqlDbType.BigInt);
            cmdUpdateMetadata.Parameters.Add("@sync_row_timestamp", SqlDbType.BigInt);
            // When the concurrency flag is set, the row timestamp gives the procedure the version
            // the caller expects to find.
            cmdUpdateMetadata.Parameters.Add("@sync_check_concurrency", SqlDbType.Int);
            cmdUpdateMetadata.Parameters.Add("@sync_row_count", SqlDbType.Int).Direction = ParameterDirection.Output;
            adapter.UpdateMetadataCommand = cmdUpdateMetadata;

            // Removes tracking metadata for a key; the row timestamp and concurrency flag take
            // part in the same version comparison as in the update.
            SqlCommand cmdDeleteMetadata = new SqlCommand();
            cmdDeleteMetadata.CommandType = CommandType.StoredProcedure;
            cmdDeleteMetadata.CommandText = string.Format("sp_{0}_DeleteMetadata", table.Name);
            // Add the primary key columns to the sync adapter.
            foreach (ColumnSchema column in table.PrimaryKeyColumns)
            {
                cmdDeleteMetadata.Parameters.Add("@" + column.NameNoSpace, SchemaHelper.GetTableColumnSqlDbType(column));
            }
            cmdDeleteMetadata.Parameters.Add("@sync_row_timestamp", SqlDbType.BigInt);
            cmdDeleteMetadata.Parameters.Add("@sync_check_concurrency", SqlDbType.Int);
            cmdDeleteMetadata.Parameters.Add("@sync_row_count", SqlDbType.Int).Direction = ParameterDirection.Output;
            adapter.DeleteMetadataCommand = cmdDeleteMetadata;

            // Inserts use UpdateColumns, not only the key, so the procedure receives the full row
            // values sent by the other peer.
            SqlCommand cmdInsertChange = new SqlCommand();
            cmdInsertChange.CommandType = CommandType.StoredProcedure;
            cmdInsertChange.CommandText = string.Format("sp_{0}_ApplyInsert", table.Name);
            // Add columns to the sync adapter.
            foreach (ColumnSchema column in table.UpdateColumns)
            {
                // Each column maps to "@" plus its NameNoSpace form, so the procedure's parameter
                // list must follow the same naming for every data column.
                cmdInsertChange.Parameters.Add("@" + column.NameNoSpace, SchemaHelper.GetTableColumnSqlDbType(column));
            }
            // An insert has no minimum timestamp or force-write input; only the affected-row count
            // is returned.
            cmdInsertChange.Parameters.Add("@sync_row_count", SqlDbType.Int).Direction = ParameterDirection.Output;
            adapter.InsertCommand = cmdInsertChange;

            // Updates send the same column set as inserts, plus the timestamp and force-write
            // inputs used to detect conflicting changes.
            SqlCommand cmdUpdateChange = new SqlCommand();
            cmdUpdateChange.CommandType = CommandType.StoredProcedure;
            cmdUpdateChange.CommandText = string.Format("sp_{0}_ApplyUpdate", table.Name);
            // Add columns to the sync adapter.
            foreach (ColumnSchema column in table.UpdateColumns)
            {
                cmdUpdateChange.Parameters.Add("@" + column.NameNoSpace, SchemaHelper.GetTableColumnSqlDbType(column));
            }
            // The minimum timestamp lets the procedure leave the row alone if it changed locally
            // after that point.
            cmdUpdateChange.Parameters.Add("@sync_min_timestamp", SqlDbType.BigInt);
            cmdUpdateChange.Parameters.Add("@sync_row_count", SqlDbType.Int).Direction = ParameterDirection.Output;
            cmdUpdateChange.Parameters.Add("@sync_force_write", SqlDbType.Int);
            adapter.UpdateCommand = cmdUpdateChange;

            return adapter;
        }

        /// <summary>
        /// Builds the same adapter as the schema-based overload, but reads the key and column lists
        /// from this.Connection, so Connection must be set before calling it. Parameter names here
        /// use the raw column name, not a space-free form.
        /// </summary>
        private DbSyncAdapter CreateTableAdapter(string tablename)
        {
            DbSyncAdapter adapter = new DbSyncAdapter(tablename);

            // Only the first table of the result is read, and each row needs a COLUMN_NAME value.
            DataSet pk = SchemaHelper.GetPKColumns(this.Connection.ConnectionString, tablename);

            // Add the primary key columns to the sync adapter.
            foreach (DataRow row in pk.Tables[0].Rows)
            {
                // Key order follows the rows returned, and the same order is reused for every
                // key-based command below.
                adapter.RowIdColumns.Add(row["COLUMN_NAME"].ToString());
            }

            SqlCommand cmdSelectChanges = new SqlCommand();
            cmdSelectChanges.CommandType = CommandType.StoredProcedure;
            cmdSelectChanges.CommandText = string.Format("sp_{0}_SelectChanges", tablename);
            cmdSelectChanges.Parameters.Add("@sync_min_timestamp", SqlDbType.BigInt);
            cmdSelectChanges.Parameters.Add("@sync_metadata_only", SqlDbType.Int);
            cmdSelectChanges.Parameters.Add("@sync_scope_local_id", SqlDbType.Int);
            cmdSelectChanges.Parameters.Add("@sync_initialize", SqlDbType.Int);
            adapter.SelectIncrementalChangesCommand = cmdSelectChanges;

            SqlCommand cmdSelectMetadata = new SqlCommand();
            cmdSelectMetadata.CommandType = CommandType.StoredProcedure;
            cmdSelectMetadata.CommandText = string.Format("sp_{0}_SelectMetadata", tablename);
            cmdSelectMetadata.Parameters.Add("@metadata_aging_in_days", SqlDbType.Int);
            cmdSelectMetadata.Parameters.Add("@sync_scope_local_id", SqlDbType.Int);
            adapter.SelectMetadataForCleanupCommand = cmdSelectMetadata;

            SqlCommand cmdDeleteChange = new SqlCommand();
            cmdDeleteChange.CommandType = CommandType.StoredProcedure;
            cmdDeleteChange.CommandText = string.Format("sp_{0}_ApplyDelete", tablename);
            // Add the primary key columns to the sync adapter.
            foreach (DataRow row in pk.Tables[0].Rows)
            {
                string name = row["COLUMN_NAME"].ToString();
                // The type lookup gets the connection string, table and column on every call, so
                // each key column is resolved once per command that uses it.
                cmdDeleteChange.Parameters.Add("@" + name, SchemaHelper.GetTableColumnSqlDbType(this.Connection.ConnectionString, tablename, name));
            }
            cmdDeleteChange.Parameters.Add("@sync_min_timestamp", SqlDbType.BigInt);
            cmdDeleteChange.Parameters.Add("@sync_force_write", SqlDbType.Int);
            cmdDeleteChange.Parameters.Add("@sync_row_count", SqlDbType.Int).Direction = ParameterDirection.Output;
            adapter.DeleteCommand = cmdDeleteChange;

            SqlCommand cmdSelectRow = new SqlCommand();
            cmdSelectRow.CommandType = CommandType.StoredProcedure;
            cmdSelectRow.CommandText = string.Format("sp_{0}_SelectRow", tablename);
            // Add the primary key columns to the sync adapter.
            foreach (DataRow row in pk.Tables[0].Rows)
            {
                string name = row["COLUMN_NAME"].ToString();
                cmdSelectRow.Parameters.Add("@" + name, SchemaHelper.GetTableColumnSqlDbType(this.Connection.ConnectionString, tablename, name));
            }
            cmdSelectRow.Parameters.Add("@sync_scope_local_id", SqlDbType.Int);
            adapter.SelectRowCommand = cmdSelectRow;

            SqlCommand cmdInsertMetadata = new SqlCommand();
            cmdInsertMetadata.CommandType = CommandType.StoredProcedure;
            cmdInsertMetadata.CommandText = string.Format("sp_{0}_InsertMetadata", tablename);
            // Add the primary key columns to the sync adapter.
            foreach (DataRow row in pk.Tables[0].Rows)
            {
                string name = row["COLUMN_NAME"].ToString();
                cmdInsertMetadata.Parameters.Add("@" + name, SchemaHelper.GetTableColumnSqlDbType(this.Connection.ConnectionString, tablename, name));
            }
            cmdInsertMetadata.Parameters.Add("@sync_scope_local_id", SqlDbType.Int);
            cmdInsertMetadata.Parameters.Add("@sync_row_is_tombstone", SqlDbType.Int);
            cmdInsertMetadata.Parameters.Add("@sync_create_peer_key", SqlDbType.Int);
            cmdInsertMetadata.Parameters.Add("@sync_create_peer_timestamp", SqlDbType.BigInt);
            cmdInsertMetadata.Parameters.Add("@sync_update_peer_key", SqlDbType.Int);
            cmdInsertMetadata.Parameters.Add("@sync_update_peer_timestamp", SqlDbType.BigInt);
            cmdInsertMetadata.Parameters.Add("@sync_check_concurrency", SqlDbType.Int);
            cmdInsertMetadata.Parameters.Add("@sync_row_timestamp", SqlDbType.BigInt);
            cmdInsertMetadata.Parameters.Add("@sync_row_count", SqlDbType.Int).Direction = ParameterDirection.Output;
            adapter.InsertMetadataCommand = cmdInsertMetadata;

            SqlCommand cmdUpdateMetadata = new SqlCommand();
            cmdUpdateMetadata.CommandType = CommandType.StoredProcedure;
            cmdUpdateMetadata.CommandText = string.Format("sp_{0}_UpdateMetadata", tablename);
            // Add the primary key columns to the sync adapter.
            foreach (DataRow row in pk.Tables[0].Rows)
            {
                string name = row["COLUMN_NAME"].ToString();
                cmdUpdateMetadata.Parameters.Add("@" + name, SchemaHelper.GetTableColumnSqlDbType(this.Connection.ConnectionString, tablename, name));
            }
            cmdUpdateMetadata.Parameters.Add("@sync_scope_local_id", SqlDbType.Int);
            cmdUpdateMetadata.Parameters.Add("@sync_row_is_tombstone", SqlDbType.Int);
            cmdUpdateMetadata.Parameters.Add("@sync_create_peer_key", SqlDbType.Int);
            cmdUpdateMetadata.Parameters.Add("@sync_create_peer_timestamp", SqlDbType.BigInt);
            cmdUpdateMetadata.Parameters.Add("@sync_update_peer_key", SqlDbType.Int);
            cmdUpdateMetadata.Parameters.Add("@sync_update_peer_timestamp", SqlDbType.BigInt);
            cmdUpdateMetadata.Parameters.Add("@sync_row_timestamp", SqlDbType.BigInt);
            cmdUpdateMetadata.Parameters.Add("@sync_check_concurrency", SqlDbType.Int);
            cmdUpdateMetadata.Parameters.Add("@sync_row_count", SqlDbType.Int).Direction = ParameterDirection.Output;
            adapter.UpdateMetadataCommand = cmdUpdateMetadata;

            SqlCommand cmdDeleteMetadata = new SqlCommand();
            cmdDeleteMetadata.CommandType = CommandType.StoredProcedure;
            cmdDeleteMetadata.CommandText = string.Format("sp_{0}_DeleteMetadata", tablename);
            // Add the primary key columns to the sync adapter.
            foreach (DataRow row in pk.Tables[0].Rows)
            {
                string name = row["COLUMN_NAME"].ToString();
                cmdDeleteMetadata.Parameters.Add("@" + name, SchemaHelper.GetTableColumnSqlDbType(this.Connection.ConnectionString, tablename, name));
            }
            cmdDeleteMetadata.Parameters.Add("@sync_row_timestamp", SqlDbType.BigInt);
            cmdDeleteMetadata.Parameters.Add("@sync_check_concurrency", SqlDbType.Int);
            cmdDeleteMetadata.Parameters.Add("@sync_row_count", SqlDbType.Int).Direction = ParameterDirection.Output;
            adapter.DeleteMetadataCommand = cmdDeleteMetadata;

            // All columns are read once and reused for both the insert and update commands built
            // after it.
            DataSet allcols = SchemaHelper.GetAllColumns(this.Connection.ConnectionString, tablename);

            SqlCommand cmdInsertChange = new SqlCommand();
            cmdInsertChange.CommandType = CommandType.StoredProcedure;
            cmdInsertChange.CommandText = string.Format("sp_{0}_ApplyInsert", tablename);
            // Add columns to the sync adapter.
            foreach (DataRow row in allcols.Tables[0].Rows)
            {
                string name = row["COLUMN_NAME"].ToString();
                // Every column returned becomes a parameter, so the procedure must declare a
                // parameter for each column of the table.
                cmdInsertChange.Parameters.Add("@" + name, SchemaHelper.GetTableColumnSqlDbType(this.Connection.ConnectionString, tablename, name));
            }
            cmdInsertChange.Parameters.Add("@sync_row_count", SqlDbType.Int).Direction = ParameterDirection.Output;
            adapter.InsertCommand = cmdInsertChange;

            SqlCommand cmdUpdateChange = new SqlCommand();
            cmdUpdateChange.CommandType = CommandType.StoredProcedure;
            cmdUpdateChange.CommandText = string.Format("sp_{0}_ApplyUpdate", tablename);
            // Add columns to the sync adapter.
            foreach (DataRow row in allcols.Tables[0].Rows)
            {
                string name = row["COLUMN_NAME"].ToString();
                cmdUpdateChange.Parameters.Add("@" + name, SchemaHelper.GetTableColumnSqlDbType(this.Connection.ConnectionString, tablename, name));
            }
            cmdUpdateChange.Parameters.Add("@sync_min_timestamp", SqlDbType.BigInt);
            cmdUpdateChange.Parameters.Add("@sync_row_count", SqlDbType.Int).Direction = ParameterDirection.Output;
            cmdUpdateChange.Parameters.Add("@sync_force_write", SqlDbType.Int);
            adapter.UpdateCommand = cmdUpdateChange;

            return adapter;
        }

        /// <summary>
        /// Builds the commands shared across tables; it is private and called from CreateAdapters
        /// after the adapters are added.
        /// </summary>
        private void CreateCommon()
        {
            // One constant keeps the name in the SQL text and the parameter name identical.
            const string ParameterName = "@sync_new_timestamp";

            SqlCommand cmdSelectNewTimestamp = new SqlCommand();
            // @@DBTS returns the database's current timestamp value, which the SELECT assigns to
            // the output parameter; CommandType stays at its default, Text.
            cmdSelectNewTimestamp.CommandText = @"SELECT " + ParameterName + " = @@DBTS";
            // The parameter is Output only, so the value returned is the one the SQL assigns, not
            // one sent in.
            cmdSelectNewTimestamp.Parameters.Add(ParameterName, SqlDbType.Timestamp);
            cmdSelectNewTimestamp.Parameters[ParameterName].Direction = ParameterDirection.Output;
            SelectNewTimestampCommand = cmdSelectNewTimestamp;

            // Loads a scope's id, local id, knowledge blobs and timestamp from ScopeInfo, by scope
            // name.
            SqlCommand cmdSelectScopeInfo = new SqlCommand();
            cmdSelectScopeInfo.CommandType = CommandType.Text;
            cmdSelectScopeInfo.CommandText = @"SELECT scope_id, scope_local_id, scope_sync_knowledge, scope_tombstone_cleanup_knowledge, scope_timestamp FROM ScopeInfo WHERE scope_name = @sync_scope_name";
            // Scope names are passed as NVarChar limited to 100 characters, matching the same
            // parameter in the update command.
            cmdSelectScopeInfo.Parameters.Add("@sync_scope_name", SqlDbType.NVarChar, 100);
            SelectScopeInfoCommand = cmdSelectScopeInfo;

            // Writes knowledge back to the scope row after a sync session and reports through
            // @sync_row_count whether a row matched.
            SqlCommand cmdUpdateScopeInfo = new SqlCommand();
            cmdUpdateScopeInfo.CommandType = CommandType.Text;
            // With @sync_check_concurrency = 0 the WHERE accepts the row whatever its timestamp;
            // otherwise scope_timestamp must equal @sync_scope_timestamp. If another session
            // changed the row, @@rowcount is 0 and that is returned in @sync_row_count.
            cmdUpdateScopeInfo.CommandText = @"UPDATE  ScopeInfo SET scope_sync_knowledge = @sync_scope_knowledge, scope_id = @sync_scope_id, scope_tombstone_cleanup_knowledge = @sync_scope_cleanup_knowledge WHERE scope_name = @sync_scope_name AND  ( @sync_check_concurrency = 0 OR scope_timestamp = @sync_scope_timestamp); SET @sync_row_count = @@rowcount";
            // The knowledge parameters are Image with a size of 10000, the same for both the sync
            // and the cleanup knowledge.
            cmdUpdateScopeInfo.Parameters.Add("@sync_scope_knowledge", SqlDbType.Image, 10000);
            cmdUpdateScopeInfo.Parameters.Add("@sync_scope_id", SqlDbType.UniqueIdentifier);
            cmdUpdateScopeInfo.Parameters.Add("@sync_scope_cleanup_knowledge", SqlDbType.Image, 10000);
            cmdUpdateScopeInfo.Parameters.Add("@sync_scope_name", SqlDbType.NVarChar, 100);
            cmdUpdateScopeInfo.Parameters.Add("@sync_check_concurrency", SqlDbType.Int);
            cmdUpdateScopeInfo.Parameters.Add("@sync_scope_timestamp", SqlDbType.BigInt);
            // The count is read after the UPDATE, so it reflects only the rows that statement
            // changed, normally 1 or 0 for one scope name.
            cmdUpdateScopeInfo.Parameters.Add("@sync_row_count", SqlDbType.Int).Direction = ParameterDirection.Output;
            UpdateScopeInfoCommand = cmdUpdateScopeInfo;
        }
    }
}

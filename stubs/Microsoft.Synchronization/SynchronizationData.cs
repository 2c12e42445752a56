/*
 * Plain stand-in of Sync Framework 2.1's Microsoft.Synchronization.Data namespace: only the members
 * that SqlSyncUtility calls. In place of Sync Framework's knowledge, a provider keeps in its scope
 * row (scope_sync_knowledge) the peer's timestamp up to which it has received changes. A pass reads
 * the peer's changes since then through each adapter's SelectIncrementalChangesCommand and applies
 * them through the matching adapter's insert, update and delete commands, in one transaction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;

namespace Microsoft.Synchronization.Data
{
    public class DbChangesAppliedEventArgs : EventArgs
    {
    }

    public class DbSyncAdapter
    {
        public DbSyncAdapter(string tableName)
        {
            TableName = tableName;
            RowIdColumns = new Collection<string>();
        }

        public string TableName { get; set; }
        public Collection<string> RowIdColumns { get; private set; }
        public IDbCommand SelectIncrementalChangesCommand { get; set; }
        public IDbCommand SelectMetadataForCleanupCommand { get; set; }
        public IDbCommand SelectRowCommand { get; set; }
        public IDbCommand InsertCommand { get; set; }
        public IDbCommand UpdateCommand { get; set; }
        public IDbCommand DeleteCommand { get; set; }
        public IDbCommand InsertMetadataCommand { get; set; }
        public IDbCommand UpdateMetadataCommand { get; set; }
        public IDbCommand DeleteMetadataCommand { get; set; }
    }

    public class DbSyncAdapterCollection : Collection<DbSyncAdapter>
    {
    }

    public class DbSyncProvider : SyncProvider
    {
        public DbSyncProvider()
        {
            SyncAdapters = new DbSyncAdapterCollection();
        }

        public string ScopeName { get; set; }
        public IDbConnection Connection { get; set; }
        public DbSyncAdapterCollection SyncAdapters { get; private set; }
        public IDbCommand SelectNewTimestampCommand { get; set; }
        public IDbCommand SelectScopeInfoCommand { get; set; }
        public IDbCommand UpdateScopeInfoCommand { get; set; }
        public IDbCommand SelectTableMaxTimestampsCommand { get; set; }

        /// <summary>
        /// The real DbChangesAppliedEventArgs carries the sync context of the applied changes; the
        /// one raised here carries nothing.
        /// </summary>
        public event EventHandler<DbChangesAppliedEventArgs> ChangesApplied;

        protected virtual IDbTransaction CreateApplicationTransaction()
        {
            return Connection.BeginTransaction();
        }

        protected virtual IDbTransaction CreateEnumerationTransaction()
        {
            return Connection.BeginTransaction();
        }

        /// <summary>
        /// Applies the changes that the source made since this side last received from it, and
        /// returns how many rows were applied.
        /// </summary>
        internal int ApplyChangesFrom(DbSyncProvider source)
        {
            if (Connection.State != ConnectionState.Open) Connection.Open();
            if (source.Connection.State != ConnectionState.Open) source.Connection.Open();

            int applied = 0;
            IDbTransaction read = source.CreateEnumerationTransaction();
            IDbTransaction write = CreateApplicationTransaction();
            try
            {
                DataRow scope = Query(SelectScopeInfoCommand, write, Values("sync_scope_name", ScopeName)).Rows[0];
                DataRow sourceScope = Query(source.SelectScopeInfoCommand, read, Values("sync_scope_name", ScopeName)).Rows[0];
                byte[] knowledge = scope["scope_sync_knowledge"] as byte[];
                long known = knowledge != null && knowledge.Length == 8 ? ToLong(knowledge) : 0;

                IDbCommand stamp = source.SelectNewTimestampCommand;
                Execute(stamp, read, new Dictionary<string, object>());
                long newTimestamp = ToLong((byte[])((IDataParameter)stamp.Parameters[0]).Value);

                foreach (DbSyncAdapter from in source.SyncAdapters)
                {
                    DbSyncAdapter to = null;
                    foreach (DbSyncAdapter a in SyncAdapters)
                        if (a.TableName == from.TableName) to = a;
                    if (to == null) continue;

                    Dictionary<string, object> select = Values("sync_min_timestamp", known);
                    select["sync_metadata_only"] = 0;
                    select["sync_scope_local_id"] = sourceScope["scope_local_id"];
                    select["sync_initialize"] = known == 0 ? 1 : 0;
                    foreach (DataRow change in Query(from.SelectIncrementalChangesCommand, read, select).Rows)
                    {
                        Dictionary<string, object> row = Values("sync_min_timestamp", known);
                        // sync_force_write is always 1 here, so rows are written over whatever the
                        // destination holds, with no conflict detection. The real provider detects
                        // conflicts and raises ApplyChangeFailed, forcing a write only when the
                        // chosen resolution asks for it.
                        row["sync_force_write"] = 1;
                        foreach (DataColumn c in change.Table.Columns)
                            row[c.ColumnName.Replace(" ", "_")] = change[c];
                        if (Convert.ToInt32(change["sync_row_is_tombstone"]) == 1)
                            applied += Execute(to.DeleteCommand, write, row);
                        else if (Execute(to.InsertCommand, write, row) > 0)
                            applied++;
                        else
                            applied += Execute(to.UpdateCommand, write, row);
                    }
                }

                Dictionary<string, object> info = Values("sync_scope_knowledge", ToBytes(newTimestamp));
                info["sync_scope_id"] = scope["scope_id"];
                info["sync_scope_name"] = ScopeName;
                info["sync_check_concurrency"] = 0;
                info["sync_scope_timestamp"] = 0L;
                Execute(UpdateScopeInfoCommand, write, info);
                write.Commit();
                read.Commit();
            }
            catch
            {
                write.Rollback();
                read.Rollback();
                throw;
            }
            if (ChangesApplied != null)
                ChangesApplied(this, new DbChangesAppliedEventArgs());
            return applied;
        }

        static Dictionary<string, object> Values(string name, object value)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            values[name] = value;
            return values;
        }

        /// <summary>
        /// Fills each input parameter from the value of its name without "@" (DBNull where there is
        /// none), runs the command and returns its @sync_row_count, or the rows it affected.
        /// </summary>
        static int Execute(IDbCommand command, IDbTransaction transaction, Dictionary<string, object> values)
        {
            Prepare(command, transaction, values);
            int affected = command.ExecuteNonQuery();
            if (command.Parameters.Contains("@sync_row_count"))
            {
                object count = ((IDataParameter)command.Parameters["@sync_row_count"]).Value;
                return count is int ? (int)count : 0;
            }
            return affected;
        }

        static DataTable Query(IDbCommand command, IDbTransaction transaction, Dictionary<string, object> values)
        {
            Prepare(command, transaction, values);
            DataTable table = new DataTable();
            using (IDataReader reader = command.ExecuteReader())
                table.Load(reader);
            return table;
        }

        static void Prepare(IDbCommand command, IDbTransaction transaction, Dictionary<string, object> values)
        {
            command.Connection = transaction.Connection;
            command.Transaction = transaction;
            foreach (IDataParameter p in command.Parameters)
            {
                if (p.Direction == ParameterDirection.Output) continue;
                object v;
                p.Value = values.TryGetValue(p.ParameterName.TrimStart('@'), out v) && v != null ? v : DBNull.Value;
            }
        }

        // SQL Server timestamps are eight bytes, most significant first.
        static long ToLong(byte[] bytes)
        {
            long value = 0;
            foreach (byte b in bytes) value = (value << 8) | b;
            return value;
        }

        static byte[] ToBytes(long value)
        {
            byte[] bytes = new byte[8];
            for (int i = 7; i >= 0; i--, value >>= 8) bytes[i] = (byte)value;
            return bytes;
        }
    }
}

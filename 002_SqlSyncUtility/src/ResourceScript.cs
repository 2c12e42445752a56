/*
 * The SQL scripts of SqlSyncUtility, in T-SQL that SQL Server 2000 accepts. SchemaHelper and
 * SyncHelper replace the bracketed {Tokens} of a script before they run it: {Table} and {Tracking}
 * stand for the quoted base and tracking table, {Proc} for the quoted procedure or trigger name, and
 * the other tokens for lists built from the table's key and data columns. Values go in as
 * parameters.
 */
namespace SqlSyncUtility
{
    /// <summary>
    /// Every member is a constant, and the private fragments RowMetadata, MetadataParams and
    /// Concurrency are joined into the procedure scripts at compile time, so editing one changes
    /// every script that embeds it. Objects already in a database keep their old text, because
    /// SyncHelper creates them only where absent.
    /// </summary>
    public static class ResourceScript
    {
        /// <summary>
        /// The type name of one column, as datatypename, of the table @table_name.
        /// </summary>
        public const string SqlGetColumnDataType =
@"SELECT t.name AS datatypename FROM syscolumns c JOIN systypes t ON c.xusertype = t.xusertype
WHERE c.id = OBJECT_ID(@table_name) AND c.name = @column_name";

        /// <summary>
        /// OBJECT_ID yields NULL where no object has that name, which SyncHelper.Exists compares
        /// with DBNull. The name must therefore be passed quoted, the way the scripts create it,
        /// for example "[ScopeInfo]".
        /// </summary>
        public const string ObjectExists = "SELECT OBJECT_ID(@name)";

        /// <summary>
        /// scope_name is the primary key, so a second AddScope of the same name fails.
        /// </summary>
        public const string CreateScopeInfo =
@"CREATE TABLE [ScopeInfo] (
    scope_local_id int IDENTITY(1,1) NOT NULL,
    scope_id uniqueidentifier NOT NULL DEFAULT NEWID(),
    scope_name nvarchar(100) NOT NULL PRIMARY KEY,
    scope_sync_knowledge image NULL,
    scope_tombstone_cleanup_knowledge image NULL,
    scope_timestamp timestamp)";

        /// <summary>
        /// The composite key lets one table sit in several scopes, but only once in each;
        /// table_sort orders the tables within a scope.
        /// </summary>
        public const string CreateScopeTableMap =
@"CREATE TABLE [ScopeTableMap] (
    scope_name nvarchar(100) NOT NULL,
    table_name nvarchar(100) NOT NULL,
    table_sort int NOT NULL DEFAULT 0,
    PRIMARY KEY (scope_name, table_name))";

        /// <summary>
        /// The table has no key; SetScopeVersion is what keeps it to a single row.
        /// </summary>
        public const string CreateScopeVersion = "CREATE TABLE [ScopeVersion] (version int NOT NULL)";

        public const string SetScopeVersion =
@"UPDATE [ScopeVersion] SET version = @version
IF @@ROWCOUNT = 0 INSERT INTO [ScopeVersion] (version) VALUES (@version)";

        /// <summary>
        /// MAX over an empty table gives NULL, which GetSyncProcedureVer turns into 0 because the
        /// value is not an int.
        /// </summary>
        public const string GetScopeVersion = "SELECT MAX(version) FROM [ScopeVersion]";

        /// <summary>
        /// Counts rather than fetches, so a missing scope gives 0 instead of no row.
        /// </summary>
        public const string CountScope = "SELECT COUNT(*) FROM [ScopeInfo] WHERE scope_name = @scope_name";

        public const string AddScope = "INSERT INTO [ScopeInfo] (scope_name) VALUES (@scope_name)";

        public const string GetScopes = "SELECT scope_local_id, scope_id, scope_name FROM [ScopeInfo] ORDER BY scope_local_id";

        /// <summary>
        /// Sorted by scope, then by table_sort, so each scope's tables come out in their set order.
        /// </summary>
        public const string GetScopeTables =
            "SELECT scope_name, table_name, table_sort FROM [ScopeTableMap] ORDER BY scope_name, table_sort";

        public const string GetScopeTablesOfScope =
            "SELECT scope_name, table_name, table_sort FROM [ScopeTableMap] WHERE scope_name = @scope_name ORDER BY table_sort";

        public const string CountScopeTable =
            "SELECT COUNT(*) FROM [ScopeTableMap] WHERE scope_name = @scope_name AND table_name = @table_name";

        public const string AddScopeTable =
            "INSERT INTO [ScopeTableMap] (scope_name, table_name, table_sort) VALUES (@scope_name, @table_name, @table_sort)";

        /// <summary>
        /// Matches on the table name alone, so the table leaves every scope at once, as
        /// RemoveScopeTable needs.
        /// </summary>
        public const string DeleteScopeTable = "DELETE FROM [ScopeTableMap] WHERE table_name = @table_name";

        /// <summary>
        /// Leaves ScopeTableMap untouched; ClearScope removes the mappings first through
        /// RemoveScopeTable.
        /// </summary>
        public const string DeleteScopes = "DELETE FROM [ScopeInfo]";

        /// <summary>
        /// The Sync Framework row metadata of each key of the base table.
        /// </summary>
        public const string CreateTracking =
@"CREATE TABLE {Tracking} (
    {KeyDecl},
    update_scope_local_id int NULL,
    scope_update_peer_key int NULL,
    scope_update_peer_timestamp bigint NULL,
    local_update_peer_key int NULL,
    local_update_peer_timestamp timestamp,
    create_scope_local_id int NULL,
    scope_create_peer_key int NULL,
    scope_create_peer_timestamp bigint NULL,
    local_create_peer_key int NULL,
    local_create_peer_timestamp bigint NULL,
    sync_row_is_tombstone int NULL,
    restore_timestamp bigint NULL,
    last_change_datetime datetime NULL,
    PRIMARY KEY ({KeyList}))";

        /// <summary>
        /// The LEFT JOIN with t.{FirstKey} IS NULL keeps only base rows that have no tracking row.
        /// Testing the first key is enough because every tracking key column is NOT NULL. Running
        /// the script again therefore adds nothing twice.
        /// </summary>
        public const string ImportData =
@"INSERT INTO {Tracking} ({KeyList}, create_scope_local_id, local_create_peer_key, local_create_peer_timestamp,
    update_scope_local_id, local_update_peer_key, sync_row_is_tombstone, last_change_datetime, restore_timestamp)
SELECT {KeysC}, NULL, 0, CAST(@@DBTS AS bigint) + 1, NULL, 0, 0, GETDATE(), NULL
FROM {Table} c LEFT JOIN {Tracking} t ON {JoinCT}
WHERE t.{FirstKey} IS NULL";

        /// <summary>
        /// The UPDATE first revives tracking rows whose key was deleted and is now inserted again.
        /// The INSERT then adds rows only for keys that still have none. Any write to a tracking
        /// row also advances its timestamp column, local_update_peer_timestamp.
        /// </summary>
        public const string InsertTrigger =
@"CREATE TRIGGER {Proc} ON {Table} FOR INSERT AS
UPDATE t SET sync_row_is_tombstone = 0, local_update_peer_key = 0, restore_timestamp = NULL,
    update_scope_local_id = NULL, last_change_datetime = GETDATE()
FROM {Tracking} t JOIN inserted c ON {JoinCT}
INSERT INTO {Tracking} ({KeyList}, create_scope_local_id, local_create_peer_key, local_create_peer_timestamp,
    update_scope_local_id, local_update_peer_key, sync_row_is_tombstone, last_change_datetime, restore_timestamp)
SELECT {KeysC}, NULL, 0, CAST(@@DBTS AS bigint) + 1, NULL, 0, 0, GETDATE(), NULL
FROM inserted c LEFT JOIN {Tracking} t ON {JoinCT}
WHERE t.{FirstKey} IS NULL";

        /// <summary>
        /// Setting update_scope_local_id to NULL marks the change as local, so RowMetadata reports
        /// the local version. The write itself raises the row's timestamp above the values
        /// SelectChanges has already passed.
        /// </summary>
        public const string UpdateTrigger =
@"CREATE TRIGGER {Proc} ON {Table} FOR UPDATE AS
UPDATE t SET update_scope_local_id = NULL, local_update_peer_key = 0, restore_timestamp = NULL,
    last_change_datetime = GETDATE()
FROM {Tracking} t JOIN inserted c ON {JoinCT}";

        /// <summary>
        /// The tracking row is kept as a tombstone rather than deleted, so the deletion can still
        /// be selected and sent.
        /// </summary>
        public const string DeleteTrigger =
@"CREATE TRIGGER {Proc} ON {Table} FOR DELETE AS
UPDATE t SET sync_row_is_tombstone = 1, update_scope_local_id = NULL, local_update_peer_key = 0,
    restore_timestamp = NULL, last_change_datetime = GETDATE()
FROM {Tracking} t JOIN deleted c ON {JoinCT}";

        /// <summary>
        /// The version columns of a tracking row as Sync Framework reads them: the local values,
        /// or the peer's where this scope made the change.
        /// </summary>
        private const string RowMetadata =
@"CAST(t.local_update_peer_timestamp AS bigint) AS sync_row_timestamp,
    CASE WHEN (t.update_scope_local_id IS NULL OR t.update_scope_local_id <> @sync_scope_local_id)
        THEN COALESCE(t.restore_timestamp, CAST(t.local_update_peer_timestamp AS bigint)) ELSE t.scope_update_peer_timestamp END AS sync_update_peer_timestamp,
    CASE WHEN (t.update_scope_local_id IS NULL OR t.update_scope_local_id <> @sync_scope_local_id)
        THEN t.local_update_peer_key ELSE t.scope_update_peer_key END AS sync_update_peer_key,
    CASE WHEN (t.create_scope_local_id IS NULL OR t.create_scope_local_id <> @sync_scope_local_id)
        THEN t.local_create_peer_timestamp ELSE t.scope_create_peer_timestamp END AS sync_create_peer_timestamp,
    CASE WHEN (t.create_scope_local_id IS NULL OR t.create_scope_local_id <> @sync_scope_local_id)
        THEN t.local_create_peer_key ELSE t.scope_create_peer_key END AS sync_create_peer_key";

        /// <summary>
        /// The RIGHT JOIN keeps tombstones whose base row is gone, with their c columns NULL.
        /// {ColumnsC} is empty or ends in ", ", which is why it sits directly before
        /// t.sync_row_is_tombstone.
        /// </summary>
        public const string SelectChanges =
@"CREATE PROCEDURE {Proc} @sync_min_timestamp bigint, @sync_metadata_only int, @sync_scope_local_id int, @sync_initialize int AS
SELECT {KeysT}, {ColumnsC}t.sync_row_is_tombstone, " + RowMetadata + @"
FROM {Table} c RIGHT JOIN {Tracking} t ON {JoinCT}
WHERE CAST(t.local_update_peer_timestamp AS bigint) > @sync_min_timestamp";

        /// <summary>
        /// KeyParams are named @ plus the key's name with underscores for spaces, as KeyWhere
        /// compares them.
        /// </summary>
        public const string SelectRow =
@"CREATE PROCEDURE {Proc} {KeyParams}, @sync_scope_local_id int AS
SELECT {KeysT}, {ColumnsC}t.sync_row_is_tombstone, " + RowMetadata + @"
FROM {Table} c RIGHT JOIN {Tracking} t ON {JoinCT}
WHERE {KeyWhere}";

        /// <summary>
        /// Returns tombstones only. With -1 all of them are returned; otherwise only those older
        /// than the given number of days. For example, with 7 a tombstone last changed 10 days ago
        /// passes, because 10 &gt; 7.
        /// </summary>
        public const string SelectMetadata =
@"CREATE PROCEDURE {Proc} @metadata_aging_in_days int, @sync_scope_local_id int AS
SELECT {KeysT}, " + RowMetadata + @"
FROM {Tracking} t
WHERE t.sync_row_is_tombstone = 1
    AND (@metadata_aging_in_days = -1 OR DATEDIFF(day, t.last_change_datetime, GETDATE()) > @metadata_aging_in_days)";

        public const string ApplyDelete =
@"CREATE PROCEDURE {Proc} {KeyParams}, @sync_min_timestamp bigint, @sync_force_write int, @sync_row_count int OUTPUT AS
DELETE c FROM {Table} c JOIN {Tracking} t ON {JoinCT}
WHERE (CAST(t.local_update_peer_timestamp AS bigint) <= @sync_min_timestamp OR @sync_force_write = 1) AND {KeyWhere}
SET @sync_row_count = @@ROWCOUNT";

        /// <summary>
        /// The check is against the tracking table, so a key that has any tracking row, tombstone
        /// included, is skipped with a count of 0. Timestamp columns are left out of the INSERT
        /// because SQL Server generates them. IdentityOn allows explicit identity values to be
        /// written.
        /// </summary>
        public const string ApplyInsert =
@"CREATE PROCEDURE {Proc} {ColumnParams}, @sync_row_count int OUTPUT AS
SET @sync_row_count = 0
IF NOT EXISTS (SELECT * FROM {Tracking} t WHERE {KeyWhere})
BEGIN
    {IdentityOn}
    INSERT INTO {Table} ({InsertColumns}) VALUES ({InsertValues})
    SET @sync_row_count = @@ROWCOUNT
    {IdentityOff}
END";

        public const string ApplyUpdate =
@"CREATE PROCEDURE {Proc} {ColumnParams}, @sync_min_timestamp bigint, @sync_row_count int OUTPUT, @sync_force_write int AS
UPDATE c SET {SetList}
FROM {Table} c JOIN {Tracking} t ON {JoinCT}
WHERE (CAST(t.local_update_peer_timestamp AS bigint) <= @sync_min_timestamp OR @sync_force_write = 1) AND {KeyWhere}
SET @sync_row_count = @@ROWCOUNT";

        /// <summary>
        /// Shared by InsertMetadata and UpdateMetadata; DeleteMetadata declares its own shorter
        /// list.
        /// </summary>
        private const string MetadataParams =
            "@sync_scope_local_id int, @sync_row_is_tombstone int, @sync_create_peer_key int, @sync_create_peer_timestamp bigint, " +
            "@sync_update_peer_key int, @sync_update_peer_timestamp bigint, @sync_check_concurrency int, @sync_row_timestamp bigint, @sync_row_count int OUTPUT";

        /// <summary>
        /// With checking on, a write applies only if the row's timestamp still equals the one the
        /// caller read. For example, if the caller read 500 and a trigger has since raised it to
        /// 512, no row matches and the count is 0.
        /// </summary>
        private const string Concurrency =
            "(@sync_check_concurrency = 0 OR CAST(t.local_update_peer_timestamp AS bigint) = @sync_row_timestamp)";

        public const string InsertMetadata =
@"CREATE PROCEDURE {Proc} {KeyParams}, " + MetadataParams + @" AS
UPDATE t SET create_scope_local_id = @sync_scope_local_id, scope_create_peer_key = @sync_create_peer_key,
    scope_create_peer_timestamp = @sync_create_peer_timestamp, local_create_peer_key = 0,
    local_create_peer_timestamp = CAST(@@DBTS AS bigint) + 1, update_scope_local_id = @sync_scope_local_id,
    scope_update_peer_key = @sync_update_peer_key, scope_update_peer_timestamp = @sync_update_peer_timestamp,
    local_update_peer_key = 0, restore_timestamp = NULL, sync_row_is_tombstone = @sync_row_is_tombstone
FROM {Tracking} t WHERE {KeyWhere} AND " + Concurrency + @"
SET @sync_row_count = @@ROWCOUNT
IF (@sync_row_count = 0)
BEGIN
    INSERT INTO {Tracking} ({KeyList}, create_scope_local_id, scope_create_peer_key, scope_create_peer_timestamp,
        local_create_peer_key, local_create_peer_timestamp, update_scope_local_id, scope_update_peer_key,
        scope_update_peer_timestamp, local_update_peer_key, restore_timestamp, sync_row_is_tombstone)
    VALUES ({KeyValues}, @sync_scope_local_id, @sync_create_peer_key, @sync_create_peer_timestamp,
        0, CAST(@@DBTS AS bigint) + 1, @sync_scope_local_id, @sync_update_peer_key,
        @sync_update_peer_timestamp, 0, NULL, @sync_row_is_tombstone)
    SET @sync_row_count = @@ROWCOUNT
END";

        /// <summary>
        /// A tombstone that comes back to life takes the peer's creation version as well.
        /// </summary>
        public const string UpdateMetadata =
@"CREATE PROCEDURE {Proc} {KeyParams}, " + MetadataParams + @" AS
DECLARE @was_tombstone int
SELECT @was_tombstone = t.sync_row_is_tombstone FROM {Tracking} t WHERE {KeyWhere}
IF (@was_tombstone = 1 AND @sync_row_is_tombstone = 0)
    UPDATE t SET update_scope_local_id = @sync_scope_local_id, scope_update_peer_key = @sync_update_peer_key,
        scope_update_peer_timestamp = @sync_update_peer_timestamp, local_update_peer_key = 0, restore_timestamp = NULL,
        create_scope_local_id = @sync_scope_local_id, scope_create_peer_key = @sync_create_peer_key,
        scope_create_peer_timestamp = @sync_create_peer_timestamp, sync_row_is_tombstone = @sync_row_is_tombstone
    FROM {Tracking} t WHERE {KeyWhere} AND " + Concurrency + @"
ELSE
    UPDATE t SET update_scope_local_id = @sync_scope_local_id, scope_update_peer_key = @sync_update_peer_key,
        scope_update_peer_timestamp = @sync_update_peer_timestamp, local_update_peer_key = 0, restore_timestamp = NULL,
        sync_row_is_tombstone = @sync_row_is_tombstone
    FROM {Tracking} t WHERE {KeyWhere} AND " + Concurrency + @"
SET @sync_row_count = @@ROWCOUNT";

        /// <summary>
        /// This removes the tracking row itself, tombstone or not, subject to the same concurrency
        /// check.
        /// </summary>
        public const string DeleteMetadata =
@"CREATE PROCEDURE {Proc} {KeyParams}, @sync_row_timestamp bigint, @sync_check_concurrency int, @sync_row_count int OUTPUT AS
DELETE t FROM {Tracking} t WHERE {KeyWhere} AND " + Concurrency + @"
SET @sync_row_count = @@ROWCOUNT";
    }
}

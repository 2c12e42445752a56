/*
 * Wraps ADO.NET calls against SQL Server for a schema-and-data sync tool: plain ExecuteDataset,
 * ExecuteNonQuery and ExecuteScalar overloads run text commands, and the schema methods build
 * catalog queries or system procedure calls on top of them. Overloads that take a connection
 * string create their own connection, while those that take a SqlConnection leave ownership with
 * the caller. The sp_* wrappers go instead through a lazily created AdoHelper with
 * CommandType.StoredProcedure. Type helpers turn sp_columns rows and type names into declaration
 * strings or SqlDbType values. The delete, constraint and bcp methods act on live tables during a
 * copy.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using MyHelper;

using GotDotNet.ApplicationBlocks.Data;

namespace SqlSyncUtility
{
    public class SchemaHelper
    {
        /// <summary>
        /// Shared by every sp_* wrapper below; it is created on the first read of AdoHelper and
        /// reused after that.
        /// </summary>
        private static AdoHelper m_Helper = null;
        public static AdoHelper AdoHelper
        {
            get
            {
                if (m_Helper == null) m_Helper = new SqlServer();
                return m_Helper;
            }
        }
        /// <summary>
        /// The connection is not opened here: SqlDataAdapter.Fill opens a closed connection for the
        /// call and closes it again afterwards.
        /// </summary>
        public static DataSet ExecuteDataset(string connString, string strSQL)
        {
            SqlConnection conn = new SqlConnection(connString);
            return ExecuteDataset(conn, strSQL);
        }
        /// <summary>
        /// Fills one DataTable per result set, so callers of a single-select query read Tables[0].
        /// </summary>
        public static DataSet ExecuteDataset(SqlConnection conn, string strSQL)
        {
            SqlDataAdapter da = new SqlDataAdapter(strSQL, conn);
            DataSet ds = new DataSet();
            da.Fill(ds);
            return ds;
        }

        public static DataSet ExecuteDataset(string connString, string strSQL, SqlParameter[] paras)
        {
            SqlConnection conn = new SqlConnection(connString);
            return ExecuteDataset(conn, strSQL, paras);
        }
        public static DataSet ExecuteDataset(SqlConnection conn, string strSQL, SqlParameter[] paras)
        {
            SqlCommand cmd = new SqlCommand(strSQL, conn);
            cmd.Parameters.AddRange(paras);

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            da.Fill(ds);
            return ds;
        }



        /// <summary>
        /// Opens conn if it is not already open and leaves it open on return, so closing it stays
        /// with the caller.
        /// </summary>
        public static int ExecuteNonQuery(SqlConnection conn, string strSQL)
        {
            SqlCommand cmd = new SqlCommand(strSQL, conn);
            if (conn.State != ConnectionState.Open) conn.Open();
            return cmd.ExecuteNonQuery();
        }
        /// <summary>
        /// The using block disposes the new connection once the command returns, so each call
        /// connects and closes once.
        /// </summary>
        public static int ExecuteNonQuery(string connString, string strSQL)
        {
            using (SqlConnection conn = new SqlConnection(connString))
                return ExecuteNonQuery(conn, strSQL);
        }
        /// <summary>
        /// Parameterised form of the overload above; it follows the same open-and-leave-open rule.
        /// </summary>
        public static int ExecuteNonQuery(SqlConnection conn, string strSQL, SqlParameter[] paras)
        {
            SqlCommand cmd = new SqlCommand(strSQL, conn);
            cmd.Parameters.AddRange(paras);
            if (conn.State != ConnectionState.Open) conn.Open();
            return cmd.ExecuteNonQuery();
        }
        public static int ExecuteNonQuery(string connString, string strSQL, SqlParameter[] paras)
        {
            using (SqlConnection conn = new SqlConnection(connString))
                return ExecuteNonQuery(conn, strSQL, paras);
        }

        /// <summary>
        /// Returns the first column of the first row, or null when the command yields no rows.
        /// </summary>
        public static object ExecuteScalar(SqlConnection conn, string strSQL)
        {
            SqlCommand cmd = new SqlCommand(strSQL, conn);
            if (conn.State != ConnectionState.Open) conn.Open();
            return cmd.ExecuteScalar();
        }
        public static object ExecuteScalar(string connString, string strSQL)
        {
            using (SqlConnection conn = new SqlConnection(connString))
                return ExecuteScalar(conn, strSQL);
        }
        public static object ExecuteScalar(SqlConnection conn, string strSQL, SqlParameter[] paras)
        {
            SqlCommand cmd = new SqlCommand(strSQL, conn);
            cmd.Parameters.AddRange(paras);
            if (conn.State != ConnectionState.Open) conn.Open();
            return cmd.ExecuteScalar();
        }
        public static object ExecuteScalar(string connString, string strSQL, SqlParameter[] paras)
        {
            using (SqlConnection conn = new SqlConnection(connString))
                return ExecuteScalar(conn, strSQL, paras);
        }

        /// <summary>
        /// Builds an unopened connection; the query path below lets SqlDataAdapter.Fill open and
        /// close it.
        /// </summary>
        public static bool ExistsTable(string connString, string tableName)
        {
            SqlConnection conn = new SqlConnection(connString);
            return ExistsTable(conn, tableName);
        }
        /// <summary>
        /// Rebuilds a column's declared type from an sp_columns row. It matches on the trimmed,
        /// lower-cased TYPE_NAME but prints the row's own value. For example, varchar with
        /// PRECISION 50 gives varchar(50), decimal with PRECISION 18 and SCALE 2 gives
        /// decimal(18,2), and int gives int.
        /// </summary>
        public static string GetColumnSqlType(DataRow row)
        {
            string strRet = "";
            string strType = row["TYPE_NAME"].ToString().Trim().ToLower();
            switch (strType)
            {
                // Types declared without a length are printed as the bare name.
                case "bigint":
                case "bit":
                case "datetime":
                case "image":
                case "int":
                case "money":
                case "smalldatetime":
                case "smallint":
                case "smallmoney":
                case "sql_variant":
                case "float":
                case "real":
                case "ntext":
                case "sysname":
                case "text":
                case "timestamp":
                case "tinyint":
                case "uniqueidentifier":
                    strRet = string.Format("{0}", row["TYPE_NAME"]);
                    break;
                // For these length-bearing types, PRECISION is used as the length in parentheses.
                case "binary":
                case "char":
                case "nchar":
                case "nvarchar":
                case "varbinary":
                case "varchar":
                    strRet = string.Format("{0}({1})", row["TYPE_NAME"], row["PRECISION"]);
                    break;
                // Here PRECISION and SCALE both go into the parentheses, in that order.
                case "decimal":
                case "numeric":
                    strRet = string.Format("{0}({1},{2})", row["TYPE_NAME"], row["PRECISION"], row["SCALE"]);
                    break;
                // Any other name, for example one with extra words after a space, is passed
                // through whole; GetColumnSqlTypeNoIdentity can trim such a trailing word.
                default:
                    strRet = string.Format("{0}", row["TYPE_NAME"]);
                    break;
            }

            return strRet;
        }
        /// <summary>
        /// type = 'U' limits the match to user tables, so a view or procedure with that name gives
        /// false. A null name is sent as DBNull; object_id(NULL) is NULL, so no row matches and the
        /// result is false.
        /// </summary>
        public static bool ExistsTable(SqlConnection conn, string tableName)
        {
            string sqlQuery = "select 1 from  sysobjects where id = object_id(@table_name) and type = 'U'";
            SqlParameter[] paras = new SqlParameter[] { new SqlParameter("@table_name", SqlDbType.NVarChar, 776) { Value = (object)tableName ?? DBNull.Value } };
            DataSet ds = ExecuteDataset(conn, sqlQuery, paras);
            return ds.Tables[0].Rows.Count > 0;
        }
        public static bool HasPrimaryKey(string connString, string tableName)
        {
            SqlConnection conn = new SqlConnection(connString);
            return HasPrimaryKey(conn, tableName);
        }
        /// <summary>
        /// True when sp_pkeys returns at least one key-column row for the table. A null name is
        /// sent as an empty string instead.
        /// </summary>
        public static bool HasPrimaryKey(SqlConnection conn, string tableName)
        {
            string sqlQuery = "exec sp_pkeys @table_name=@table_name";
            SqlParameter[] paras = new SqlParameter[] { new SqlParameter("@table_name", SqlDbType.NVarChar, 128) { Value = (object)tableName ?? string.Empty } };
            DataSet ds = ExecuteDataset(conn, sqlQuery, paras);
            return ds.Tables[0].Rows.Count > 0;
        }
        public static DataSet GetTables(SqlConnection conn)
        {
            // The single quotes are part of the value because sp_tables reads @table_type as a
            // list of quoted type names such as 'TABLE','VIEW'.
            string sqlQuery = "EXEC sp_tables @table_type=\"'TABLE'\"";
            DataSet ds = ExecuteDataset(conn, sqlQuery);

            return ds;
        }
        public static DataSet GetViews(SqlConnection conn)
        {
            string sqlQuery = "EXEC sp_tables @table_type=\"'VIEW'\"";
            DataSet ds = ExecuteDataset(conn, sqlQuery);

            return ds;
        }
        /// <summary>
        /// Lists stored procedures through sp_stored_procedures; the rows come back in Tables[0].
        /// </summary>
        public static DataSet GetCommands(SqlConnection conn)
        {
            string sqlQuery = "EXEC sp_stored_procedures";
            DataSet ds = ExecuteDataset(conn, sqlQuery);

            return ds;
        }

        #region System.Data.SqlClient.SqlHelper Methods



        #region SQLServer Special Methods



        /// <summary>
        /// Runs as a stored-procedure command through the shared AdoHelper, not through the local
        /// Execute* overloads.
        /// </summary>
        public static DataSet sp_databases(string connStr)
        {
            DataSet ds = AdoHelper.ExecuteDataset(connStr, CommandType.StoredProcedure, "sp_databases");
            return ds;
        }


        /// <summary>
        /// Fills the three parameters in sp_pkeys order, with i as the running index; owner and
        /// qualifier stay null unless given.
        /// </summary>
        public static DataSet sp_pkeys(string connStr, string table_name, string table_owner = null, string table_qualifier = null)
        {
            SqlParameter[] paras = new SqlParameter[3];
            int i = 0;
            paras[i] = new SqlParameter("@table_name", SqlDbType.NVarChar, 128); paras[i].Value = table_name; i++;
            paras[i] = new SqlParameter("@table_owner", SqlDbType.NVarChar, 128); paras[i].Value = table_owner; i++;
            paras[i] = new SqlParameter("@table_qualifier", SqlDbType.NVarChar, 128); paras[i].Value = table_qualifier;
            DataSet ds = AdoHelper.ExecuteDataset(connStr, CommandType.StoredProcedure, "sp_pkeys", paras);
            return ds;
        }

        /// <summary>
        /// A table_type, when given, needs the embedded quotes used by sp_tables_table and
        /// sp_tables_view.
        /// </summary>
        public static DataSet sp_tables(string connStr, string table_name = null, string table_owner = null, string table_qualifier = null, string table_type = null)
        {
            SqlParameter[] paras = new SqlParameter[4];
            int i = 0;
            paras[i] = new SqlParameter("@table_name", SqlDbType.NVarChar, 384); paras[i].Value = table_name; i++;
            paras[i] = new SqlParameter("@table_owner", SqlDbType.NVarChar, 384); paras[i].Value = table_owner; i++;
            paras[i] = new SqlParameter("@table_qualifier", SqlDbType.NVarChar, 128); paras[i].Value = table_qualifier; i++;
            paras[i] = new SqlParameter("@table_type", SqlDbType.NVarChar, 100); paras[i].Value = table_type;
            DataSet ds = AdoHelper.ExecuteDataset(connStr, CommandType.StoredProcedure, "sp_tables", paras);
            return ds;
        }
        public static DataSet sp_tables_table(string connStr, string table_name = null, string table_owner = null, string table_qualifier = null)
        {
            // Passes 'TABLE' with its quotes so only base tables are listed.
            return sp_tables(connStr, table_name, table_owner, table_qualifier, "'TABLE'");
        }
        public static DataSet sp_tables_view(string connStr, string table_name = null, string table_owner = null, string table_qualifier = null)
        {
            return sp_tables(connStr, table_name, table_owner, table_qualifier, "'VIEW'");
        }



        /// <summary>
        /// ODBCVer defaults to 2 and is the only non-string parameter of the five.
        /// </summary>
        public static DataSet sp_columns(string connStr, string table_name, string table_owner = null, string table_qualifier = null, string column_name = null, int ODBCVer = 2)
        {
            SqlParameter[] paras = new SqlParameter[5];
            int i = 0;
            paras[i] = new SqlParameter("@table_name", SqlDbType.NVarChar, 384); paras[i].Value = table_name; i++;
            paras[i] = new SqlParameter("@table_owner", SqlDbType.NVarChar, 384); paras[i].Value = table_owner; i++;
            paras[i] = new SqlParameter("@table_qualifier", SqlDbType.NVarChar, 128); paras[i].Value = table_qualifier; i++;
            paras[i] = new SqlParameter("@column_name", SqlDbType.NVarChar, 384); paras[i].Value = column_name; i++;
            paras[i] = new SqlParameter("@ODBCVer", SqlDbType.Int); paras[i].Value = ODBCVer;
            DataSet ds = AdoHelper.ExecuteDataset(connStr, CommandType.StoredProcedure, "sp_columns", paras);
            return ds;
        }
        /// <summary>
        /// Cuts off the text after the last space. "int identity" has its last space at index 3 and
        /// becomes "int"; "varchar(50)" has no space and is returned as is. A string whose only
        /// space is at index 0 is also kept whole, because the check needs index &gt; 0.
        /// </summary>
        public static string GetColumnSqlTypeNoIdentity(string sqlType)
        {
            string strret = sqlType;
            int index = sqlType.LastIndexOf(' ');
            if (index > 0) strret = sqlType.Substring(0, index);
            return strret;
        }
        /// <summary>
        /// Loads every key column of the table through sp_pkeys, then filters those rows in memory
        /// with DataTable.Select.
        /// </summary>
        public static bool IsPrimaryKeyColumn(string connStr, string tablename, string columnname)
        {
            DataSet ds = sp_pkeys(connStr, tablename);
            // Single quotes are doubled for the filter expression, and a null name becomes empty.
            // For example, O'Brien becomes COLUMN_NAME='O''Brien'.
            DataRow[] rows = ds.Tables[0].Select(string.Format("COLUMN_NAME='{0}'", (columnname ?? "").Replace("'", "''")));
            if (rows != null && rows.Length > 0) return true;
            return false;
        }
        /// <summary>
        /// Maps a column's type name, trimmed and lower-cased, to a SqlDbType. numeric shares
        /// Decimal, sysname maps to NChar, and any unlisted name falls back to NVarChar.
        /// </summary>
        public static SqlDbType GetTableColumnSqlDbType(ColumnSchema column)
        {
            switch (column.DataTypeName.Trim().ToLower())
            {
                case "bigint":
                    return SqlDbType.BigInt;
                case "binary":
                    return SqlDbType.Binary;
                case "bit":
                    return SqlDbType.Bit;
                case "char":
                    return SqlDbType.Char;
                case "datetime":
                    return SqlDbType.DateTime;
                case "decimal":
                    return SqlDbType.Decimal;
                case "float":
                    return SqlDbType.Float;
                case "image":
                    return SqlDbType.Image;
                case "int":
                    return SqlDbType.Int;
                case "money":
                    return SqlDbType.Money;
                case "nchar":
                    return SqlDbType.NChar;
                case "ntext":
                    return SqlDbType.NText;
                case "numeric":
                    return SqlDbType.Decimal;
                case "nvarchar":
                    return SqlDbType.NVarChar;
                case "real":
                    return SqlDbType.Real;
                case "smalldatetime":
                    return SqlDbType.SmallDateTime;
                case "smallint":
                    return SqlDbType.SmallInt;
                case "smallmoney":
                    return SqlDbType.SmallMoney;
                case "sql_variant":
                    return SqlDbType.Variant;
                case "sysname":
                    return SqlDbType.NChar;
                case "text":
                    return SqlDbType.Text;
                case "timestamp":
                    return SqlDbType.Timestamp;
                case "tinyint":
                    return SqlDbType.TinyInt;
                case "uniqueidentifier":
                    return SqlDbType.UniqueIdentifier;
                case "varbinary":
                    return SqlDbType.VarBinary;
                case "varchar":
                    return SqlDbType.VarChar;
                default:
                    return SqlDbType.NVarChar;
            }
        }
        public static SqlDbType GetTableColumnSqlDbType(string connString, string tabname, string colname)
        {
            string sqlQuery = ResourceScript.SqlGetColumnDataType;
            SqlParameter[] paras = new SqlParameter[] {
                new SqlParameter("@table_name", SqlDbType.NVarChar, 776) { Value = (object)tabname ?? DBNull.Value },
                new SqlParameter("@column_name", SqlDbType.NVarChar, 128) { Value = (object)colname ?? DBNull.Value } };

            DataSet ds = ExecuteDataset(connString, sqlQuery, paras);
            if (ds.Tables[0].Rows.Count > 0)
            {
                switch (ds.Tables[0].Rows[0]["datatypename"].ToString().Trim().ToLower())
                {
                    case "bigint":
                        return SqlDbType.BigInt;
                    case "binary":
                        return SqlDbType.Binary;
                    case "bit":
                        return SqlDbType.Bit;
                    case "char":
                        return SqlDbType.Char;
                    case "datetime":
                        return SqlDbType.DateTime;
                    case "decimal":
                        return SqlDbType.Decimal;
                    case "float":
                        return SqlDbType.Float;
                    case "image":
                        return SqlDbType.Image;
                    case "int":
                        return SqlDbType.Int;
                    case "money":
                        return SqlDbType.Money;
                    case "nchar":
                        return SqlDbType.NChar;
                    case "ntext":
                        return SqlDbType.NText;
                    case "numeric":
                        return SqlDbType.Decimal;
                    case "nvarchar":
                        return SqlDbType.NVarChar;
                    case "real":
                        return SqlDbType.Real;
                    case "smalldatetime":
                        return SqlDbType.SmallDateTime;
                    case "smallint":
                        return SqlDbType.SmallInt;
                    case "smallmoney":
                        return SqlDbType.SmallMoney;
                    case "sql_variant":
                        return SqlDbType.Variant;
                    case "sysname":
                        return SqlDbType.NChar;
                    case "text":
                        return SqlDbType.Text;
                    case "timestamp":
                        return SqlDbType.Timestamp;
                    case "tinyint":
                        return SqlDbType.TinyInt;
                    case "uniqueidentifier":
                        return SqlDbType.UniqueIdentifier;
                    case "varbinary":
                        return SqlDbType.VarBinary;
                    case "varchar":
                        return SqlDbType.VarChar;
                    default:
                        return SqlDbType.NVarChar;
                }
            }
            return SqlDbType.NVarChar;
        }
        #endregion
        #endregion
        public static DataSet GetPKColumns(string connString, string strTable)
        {
            // The name goes inside square brackets with each ] doubled, so it stays one
            // identifier: a]b becomes [a]]b]. A null name becomes [].
            string sqlQuery = string.Format("exec sp_pkeys [{0}];", (strTable ?? "").Replace("]", "]]"));

            return ExecuteDataset(connString, sqlQuery);
        }
        public static DataSet GetAllColumns(string connString, string strTable)
        {
            string sqlQuery = string.Format("exec sp_columns [{0}];", (strTable ?? "").Replace("]", "]]"));

            return ExecuteDataset(connString, sqlQuery);
        }
        public static int GetTableRowCount(string connString, string strTable)
        {
            // The name is bracketed as in GetPKColumns; count(*) comes back as a boxed int, which
            // the cast unboxes.
            string sqlQuery = string.Format("select count(*) from [{0}];", (strTable ?? "").Replace("]", "]]"));
            return (int)ExecuteScalar(connString, sqlQuery);
        }
        /// <summary>
        /// Returns one ftablename row per foreign-key constraint whose referenced table (rkeyid) is
        /// strTable, so the rows name the tables that point at it. A table with two such keys
        /// appears twice.
        /// </summary>
        public static DataSet GetTableRefKeys(string connString, string strTable)
        {
            string sqlQuery = "select object_name(fkeyid) as ftablename from dbo.sysreferences r join dbo.sysobjects o on (o.id = r.constid and o.type = 'F') where r.rkeyid = object_id(@table_name)";
            SqlParameter[] paras = new SqlParameter[] { new SqlParameter("@table_name", SqlDbType.NVarChar, 776) { Value = (object)strTable ?? DBNull.Value } };

            return ExecuteDataset(connString, sqlQuery, paras);
        }

        /// <summary>
        /// A plain delete of every row, so foreign keys from other tables still apply;
        /// DisableConstraint can be run first on the referencing tables.
        /// </summary>
        public static void ClearTableData(string connString, string strTable)
        {
            string sqlQuery = string.Format("delete from [{0}]", (strTable ?? "").Replace("]", "]]"));
            ExecuteNonQuery(connString, sqlQuery);
        }
        /// <summary>
        /// Turns off checking on the tables that reference strTable, not on strTable itself, so its
        /// rows can be deleted or reloaded without those foreign keys firing. Each statement opens
        /// its own connection, and a table listed twice is altered twice. ConstraintEnable reverses
        /// it.
        /// </summary>
        public static void DisableConstraint(string connString, string strTable)
        {
            DataSet ds = GetTableRefKeys(connString, strTable);
            string sqlQuery;
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // ALL covers every foreign-key and check constraint on the referencing table,
                // including ones that have nothing to do with strTable.
                sqlQuery = string.Format("ALTER TABLE [{0}] NOCHECK CONSTRAINT ALL", row[0].ToString().Replace("]", "]]"));
                ExecuteNonQuery(connString, sqlQuery);

            }
        }
        /// <summary>
        /// Mirror of DisableConstraint: the same referencing tables are switched back to CHECK.
        /// Without WITH CHECK, rows written while checking was off are not re-tested.
        /// </summary>
        public static void ConstraintEnable(string connString, string strTable)
        {
            DataSet ds = GetTableRefKeys(connString, strTable);
            string sqlQuery;
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                sqlQuery = string.Format("ALTER TABLE [{0}] CHECK CONSTRAINT ALL", row[0].ToString().Replace("]", "]]"));
                ExecuteNonQuery(connString, sqlQuery);

            }
        }
        /// <summary>
        /// Runs the bcp utility on database.dbo.table, with the database taken from InitialCatalog
        /// and -N for native format with Unicode character data. Server, user and password also
        /// come from the connection string. The return value is whatever
        /// PathHelper.CallShellCommand gives back.
        /// </summary>
        public static string BcpExport(string connString, string strTable, string bcpfile)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connString);
            // The table is always addressed in the dbo schema, and its name is not bracketed.
            return PathHelper.CallShellCommand("bcp", builder.InitialCatalog + ".dbo." + strTable, "out",
                      bcpfile, "-N", "-S", builder.DataSource, "-U", builder.UserID, "-P", builder.Password);
        }
        /// <summary>
        /// Same arguments as BcpExport but in the in direction, so it reads a file in the -N format
        /// that BcpExport writes.
        /// </summary>
        public static string BcpImport(string connString, string strTable, string bcpfile)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connString);
            return PathHelper.CallShellCommand("bcp", builder.InitialCatalog + ".dbo." + strTable, "in",
                      bcpfile, "-N", "-S", builder.DataSource, "-U", builder.UserID, "-P", builder.Password);
        }
        /// <summary>
        /// sp_MSForEachTable runs the quoted statement once per user table, putting that table's
        /// name in place of ?, so one call turns off constraint checks across the database.
        /// ConstraintEnableAll turns them back on.
        /// </summary>
        public static void ConstraintDisableAll(string connString)
        {
            string sqlQuery = "EXEC sp_MSForEachTable 'ALTER TABLE ? NOCHECK CONSTRAINT ALL'";
            ExecuteNonQuery(connString, sqlQuery);
        }
        public static void ConstraintEnableAll(string connString)
        {
            string sqlQuery = "EXEC sp_MSForEachTable 'ALTER TABLE ? CHECK CONSTRAINT ALL'";
            ExecuteNonQuery(connString, sqlQuery);
        }

    }
}

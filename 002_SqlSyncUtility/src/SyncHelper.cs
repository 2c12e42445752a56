/*
 * The database side of a sync scope, for SyncController and Sql2000SyncProvider. ScopeInfo holds
 * the scopes, ScopeTableMap the tables of each scope, and ScopeVersion the version of the sync
 * objects. Each mapped table gets a tracking table <name>_Tracking with Sync Framework's row
 * metadata, three triggers that keep it current, and the nine procedures sp_<name>_<operation>
 * that Sql2000SyncProvider calls. The scripts are in ResourceScript; values go in as parameters,
 * and names that the scripts need are quoted in [ ]. Only the methods that are handed the
 * controller report through it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Synchronization;
using MyHelper;

namespace SqlSyncUtility
{
    public static class SyncHelper
    {
        /// <summary>
        /// The version of the sync objects that this code creates.
        /// </summary>
        public const int SyncProcedureVer = 1810;

        private static readonly string[][] Procedures =
        {
            new[] { "SelectChanges", ResourceScript.SelectChanges },
            new[] { "SelectMetadata", ResourceScript.SelectMetadata },
            new[] { "ApplyDelete", ResourceScript.ApplyDelete },
            new[] { "SelectRow", ResourceScript.SelectRow },
            new[] { "InsertMetadata", ResourceScript.InsertMetadata },
            new[] { "UpdateMetadata", ResourceScript.UpdateMetadata },
            new[] { "DeleteMetadata", ResourceScript.DeleteMetadata },
            new[] { "ApplyInsert", ResourceScript.ApplyInsert },
            new[] { "ApplyUpdate", ResourceScript.ApplyUpdate },
        };

        private static readonly string[][] Triggers =
        {
            new[] { "_SyncInsert", ResourceScript.InsertTrigger },
            new[] { "_SyncUpdate", ResourceScript.UpdateTrigger },
            new[] { "_SyncDelete", ResourceScript.DeleteTrigger },
        };

        #region Scopes

        /// <summary>
        /// Creates ScopeInfo, ScopeTableMap and ScopeVersion where absent, and writes this code's
        /// version.
        /// </summary>
        public static void ScopeCheckAndCreate(string connStr)
        {
            using (SqlConnection conn = new SqlConnection(connStr))
            {
                CreateWhereAbsent(conn, "[ScopeInfo]", ResourceScript.CreateScopeInfo);
                CreateWhereAbsent(conn, "[ScopeTableMap]", ResourceScript.CreateScopeTableMap);
                CreateWhereAbsent(conn, "[ScopeVersion]", ResourceScript.CreateScopeVersion);
                SchemaHelper.ExecuteNonQuery(conn, ResourceScript.SetScopeVersion, Params("@version", SyncProcedureVer));
            }
        }

        /// <summary>
        /// The version that ScopeCheckAndCreate wrote in that database; 0 where it never ran.
        /// </summary>
        public static int GetSyncProcedureVer(string connStr)
        {
            using (SqlConnection conn = new SqlConnection(connStr))
            {
                if (!Exists(conn, "[ScopeVersion]")) return 0;
                object ver = SchemaHelper.ExecuteScalar(conn, ResourceScript.GetScopeVersion);
                return ver is int ? (int)ver : 0;
            }
        }

        public static int CountScope(string connStr, string scopename)
        {
            return (int)SchemaHelper.ExecuteScalar(connStr, ResourceScript.CountScope, Params("@scope_name", scopename));
        }

        public static int AddScope(string connStr, string scopename)
        {
            return SchemaHelper.ExecuteNonQuery(connStr, ResourceScript.AddScope, Params("@scope_name", scopename));
        }

        public static DataSet GetScopes(string connStr)
        {
            return SchemaHelper.ExecuteDataset(connStr, ResourceScript.GetScopes);
        }

        public static DataSet GetScopeTables(string connStr)
        {
            return SchemaHelper.ExecuteDataset(connStr, ResourceScript.GetScopeTables);
        }

        public static DataSet GetScopeTables(string connStr, string scopename)
        {
            return SchemaHelper.ExecuteDataset(connStr, ResourceScript.GetScopeTablesOfScope, Params("@scope_name", scopename));
        }

        public static int CountScopeTable(string connStr, string scopename, string tablename)
        {
            return (int)SchemaHelper.ExecuteScalar(connStr, ResourceScript.CountScopeTable,
                Params("@scope_name", scopename, "@table_name", tablename));
        }

        /// <summary>
        /// Removes the sync objects of every mapped table, then the scopes.
        /// </summary>
        public static void ClearScope(string connStr, SyncControllerBase controller)
        {
            foreach (DataRow row in GetScopeTables(connStr).Tables[0].Rows)
            {
                string tablename = row["table_name"].ToString();
                Tips(controller, "删除表映射及跟踪表、触发器、存储过程：" + tablename);
                RemoveScopeTable(connStr, tablename);
            }
            SchemaHelper.ExecuteNonQuery(connStr, ResourceScript.DeleteScopes);
            Tips(controller, "删除作用域记录");
        }

        #endregion

        #region Tables

        /// <summary>
        /// Creates, where absent, the table's tracking table, triggers and procedures, then maps
        /// it to the scope; returns the rows that the mapping added. A table without a primary
        /// key can't be tracked: nothing is created and 0 is returned.
        /// </summary>
        /// <param name="hide">scope.xml's ScopeTableHide, or null: the columns of this scope and
        /// table that the other side gets only as their protection value.</param>
        public static int AddScopeTable(string connStr, string scopename, string tablename, int tablesort, DataTable hide)
        {
            TableSchema table = new TableSchema(connStr, tablename);
            if (table.PrimaryKeyColumns.Count == 0)
                return 0;

            Dictionary<string, string> tokens = GetTableTokens(table, GetHiddenColumns(hide, scopename, tablename));
            using (SqlConnection conn = new SqlConnection(connStr))
            {
                CreateWhereAbsent(conn, tokens["Tracking"], Fill(ResourceScript.CreateTracking, tokens));
                foreach (string[] t in Triggers)
                {
                    tokens["Proc"] = Quote(GetNameNoSpace(tablename) + t[0]);
                    CreateWhereAbsent(conn, tokens["Proc"], Fill(t[1], tokens));
                }
                foreach (string[] p in Procedures)
                {
                    tokens["Proc"] = Quote("sp_" + tablename + "_" + p[0]);
                    CreateWhereAbsent(conn, tokens["Proc"], Fill(p[1], tokens));
                }
                return SchemaHelper.ExecuteNonQuery(conn, ResourceScript.AddScopeTable,
                    Params("@scope_name", scopename, "@table_name", tablename, "@table_sort", tablesort));
            }
        }

        /// <summary>
        /// Gives each base row that has no tracking row one, so that rows which were there before
        /// the table was mapped take part in the first sync.
        /// </summary>
        public static int ImportData(string connStr, string tablename)
        {
            TableSchema table = new TableSchema(connStr, tablename);
            Dictionary<string, string> tokens = GetTableTokens(table, new Dictionary<string, string>());
            return SchemaHelper.ExecuteNonQuery(connStr, Fill(ResourceScript.ImportData, tokens));
        }

        /// <summary>
        /// Drops the table's procedures, triggers and tracking table where present, and deletes its
        /// mapping from every scope.
        /// </summary>
        public static void RemoveScopeTable(string connStr, string tablename)
        {
            using (SqlConnection conn = new SqlConnection(connStr))
            {
                foreach (string[] p in Procedures)
                    DropWherePresent(conn, "PROCEDURE", Quote("sp_" + tablename + "_" + p[0]));
                foreach (string[] t in Triggers)
                    DropWherePresent(conn, "TRIGGER", Quote(GetNameNoSpace(tablename) + t[0]));
                DropWherePresent(conn, "TABLE", Quote(GetNameNoSpace(tablename) + "_Tracking"));
                SchemaHelper.ExecuteNonQuery(conn, ResourceScript.DeleteScopeTable, Params("@table_name", tablename));
            }
        }

        /// <summary>
        /// column_name → column_value of the ScopeTableHide rows of this scope and table.
        /// </summary>
        internal static Dictionary<string, string> GetHiddenColumns(DataTable hide, string scopename, string tablename)
        {
            Dictionary<string, string> hidden = new Dictionary<string, string>();
            if (hide != null)
            {
                foreach (DataRow row in hide.Rows)
                {
                    if (row["scope_name"].ToString() == scopename && row["table_name"].ToString() == tablename)
                        hidden[row["column_name"].ToString()] = row["column_value"].ToString();
                }
            }
            return hidden;
        }

        /// <summary>
        /// The values of the scripts' {tokens} for one table. A hidden column is selected as its
        /// protection value and left out of the update.
        /// </summary>
        internal static Dictionary<string, string> GetTableTokens(TableSchema table, Dictionary<string, string> hidden)
        {
            List<string> keyDecl = new List<string>(), keyList = new List<string>(), keysC = new List<string>(),
                keysT = new List<string>(), joinCT = new List<string>(), keyWhere = new List<string>(),
                keyParams = new List<string>(), keyValues = new List<string>(), columnParams = new List<string>(),
                insertColumns = new List<string>(), insertValues = new List<string>(), setList = new List<string>();
            StringBuilder columnsC = new StringBuilder();
            bool identity = false;

            foreach (ColumnSchema k in table.PrimaryKeyColumns)
            {
                string q = Quote(k.Name);
                keyDecl.Add(q + " " + k.SqlTypeNoIdentity + " NOT NULL");
                keyList.Add(q);
                keysC.Add("c." + q);
                keysT.Add("t." + q);
                joinCT.Add("c." + q + " = t." + q);
                keyWhere.Add("t." + q + " = @" + k.NameNoSpace);
                keyParams.Add("@" + k.NameNoSpace + " " + k.SqlTypeNoIdentity);
                keyValues.Add("@" + k.NameNoSpace);
            }
            foreach (ColumnSchema c in table.UpdateColumns)
            {
                string q = Quote(c.Name);
                bool isKey = table.PrimaryKeyColumns.Contains(c);
                bool isIdentity = c.SqlType != c.SqlTypeNoIdentity;
                bool isTimestamp = c.DataTypeName.ToLower() == "timestamp";
                identity |= isIdentity;
                columnParams.Add("@" + c.NameNoSpace + " " + c.SqlTypeNoIdentity);
                if (!isTimestamp)
                {
                    insertColumns.Add(q);
                    insertValues.Add("@" + c.NameNoSpace);
                }
                if (isKey) continue;
                if (hidden.ContainsKey(c.Name))
                {
                    columnsC.Append(Literal(hidden[c.Name]) + " AS " + q + ", ");
                    continue;
                }
                columnsC.Append("c." + q + ", ");
                if (!isTimestamp && !isIdentity)
                    setList.Add("c." + q + " = @" + c.NameNoSpace);
            }
            // With nothing else to set, the update writes the key back, so that it still reports
            // whether the row is there.
            if (setList.Count == 0)
                setList.Add(keysC[0] + " = " + keysC[0]);

            Dictionary<string, string> tokens = new Dictionary<string, string>();
            tokens["Table"] = Quote(table.Name);
            tokens["Tracking"] = Quote(GetNameNoSpace(table.Name) + "_Tracking");
            tokens["FirstKey"] = keyList[0];
            tokens["KeyDecl"] = string.Join(", ", keyDecl);
            tokens["KeyList"] = string.Join(", ", keyList);
            tokens["KeysC"] = string.Join(", ", keysC);
            tokens["KeysT"] = string.Join(", ", keysT);
            tokens["JoinCT"] = string.Join(" AND ", joinCT);
            tokens["KeyWhere"] = string.Join(" AND ", keyWhere);
            tokens["KeyParams"] = string.Join(", ", keyParams);
            tokens["KeyValues"] = string.Join(", ", keyValues);
            tokens["ColumnsC"] = columnsC.ToString();
            tokens["ColumnParams"] = string.Join(", ", columnParams);
            tokens["InsertColumns"] = string.Join(", ", insertColumns);
            tokens["InsertValues"] = string.Join(", ", insertValues);
            tokens["SetList"] = string.Join(", ", setList);
            tokens["IdentityOn"] = identity ? "SET IDENTITY_INSERT " + tokens["Table"] + " ON" : "";
            tokens["IdentityOff"] = identity ? "SET IDENTITY_INSERT " + tokens["Table"] + " OFF" : "";
            return tokens;
        }

        /// <summary>
        /// Replaces each {Token} of the script in one pass, so that a value is never read again as
        /// a token.
        /// </summary>
        internal static string Fill(string script, Dictionary<string, string> tokens)
        {
            return Regex.Replace(script, @"\{(\w+)\}", m => tokens[m.Groups[1].Value]);
        }

        #endregion

        #region Copy and sync

        /// <summary>
        /// Exports the server's rows into a bcp file in native format, then empties the client
        /// table and fills it from that file; an export that fails leaves the client's rows where
        /// they were. False, with what went wrong in the tips, where a step fails.
        /// </summary>
        public static bool BcpCopy(string connServer, string connClient, string tablename, SyncControllerBase controller)
        {
            string file = Path.GetTempFileName();
            try
            {
                string output = SchemaHelper.BcpExport(connServer, tablename, file);
                Tips(controller, "bcp out：" + output.Trim());
                if (!BcpSucceeded(output)) return false;

                SchemaHelper.ClearTableData(connClient, tablename);
                Tips(controller, "清空客户端表：" + tablename);

                output = SchemaHelper.BcpImport(connClient, tablename, file);
                Tips(controller, "bcp in：" + output.Trim());
                return BcpSucceeded(output);
            }
            catch (Exception ex)
            {
                Tips(controller, "BcpCopy " + tablename + " 出错：" + ex.Message);
                return false;
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// bcp reports each failure with an "SQLState = ..., Error = ..." line, whatever the
        /// language of its messages.
        /// </summary>
        private static bool BcpSucceeded(string output)
        {
            return output.IndexOf("SQLState", StringComparison.OrdinalIgnoreCase) < 0
                && output.IndexOf("Error", StringComparison.OrdinalIgnoreCase) < 0;
        }

        /// <summary>
        /// Synchronizes one scope between the client (local) and the server (remote) in that
        /// direction. Null, with the reason in the tips, where either side lacks this version of
        /// the sync objects or the scope.
        /// </summary>
        public static SyncOperationStatistics Sync(string connServer, string connClient, string scopename,
            SyncDirectionOrder direction, SyncControllerBase controller)
        {
            foreach (string connStr in new[] { connServer, connClient })
            {
                string side = connStr == connServer ? "服务端" : "客户端";
                int ver = GetSyncProcedureVer(connStr);
                if (ver != SyncProcedureVer)
                {
                    Tips(controller, side + "同步存储过程版本 " + ver + " 与 " + SyncProcedureVer + " 不同，请先初始化");
                    return null;
                }
                if (CountScope(connStr, scopename) < 1)
                {
                    Tips(controller, side + "没有作用域：" + scopename + "，请先初始化");
                    return null;
                }
            }

            Sql2000SyncProvider server = CreateProvider(connServer, scopename, controller);
            Sql2000SyncProvider client = CreateProvider(connClient, scopename, controller);
            try
            {
                SyncOrchestrator orchestrator = new SyncOrchestrator();
                orchestrator.LocalProvider = client;
                orchestrator.RemoteProvider = server;
                orchestrator.Direction = direction;
                return orchestrator.Synchronize();
            }
            finally
            {
                server.Connection.Close();
                client.Connection.Close();
            }
        }

        private static Sql2000SyncProvider CreateProvider(string connStr, string scopename, SyncControllerBase controller)
        {
            Sql2000SyncProvider provider = new Sql2000SyncProvider();
            provider.ScopeName = scopename;
            provider.SyncController = controller;
            provider.CreateAdapters(new SqlConnection(connStr));
            provider.ChangesApplied += controller.OnSyncChangesApplied;
            return provider;
        }

        #endregion

        #region Names and text

        /// <summary>
        /// The name with its spaces as underscores, as ColumnSchema.NameNoSpace.
        /// </summary>
        public static string GetNameNoSpace(string name)
        {
            return name.Replace(" ", "_");
        }

        /// <summary>
        /// PowerBuilder's database profile keeps a password as its characters in reverse order,
        /// each as two hex digits of its character code, ending in "00": "61626300" is "cba".
        /// </summary>
        public static string DecodePowerBuilderPassword(string text)
        {
            if (string.IsNullOrEmpty(text)) return "";
            string hex = text.EndsWith("00") ? text.Substring(0, text.Length - 2) : text;
            StringBuilder sb = new StringBuilder();
            for (int i = hex.Length - 2; i >= 0; i -= 2)
                sb.Append((char)Convert.ToInt32(hex.Substring(i, 2), 16));
            return sb.ToString();
        }

        private static string Quote(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }

        private static string Literal(string value)
        {
            return "N'" + value.Replace("'", "''") + "'";
        }

        #endregion

        #region Helpers

        private static SqlParameter[] Params(params object[] namesAndValues)
        {
            SqlParameter[] paras = new SqlParameter[namesAndValues.Length / 2];
            for (int i = 0; i < paras.Length; i++)
                paras[i] = new SqlParameter((string)namesAndValues[2 * i], namesAndValues[2 * i + 1] ?? DBNull.Value);
            return paras;
        }

        private static bool Exists(SqlConnection conn, string quotedName)
        {
            return SchemaHelper.ExecuteScalar(conn, ResourceScript.ObjectExists, Params("@name", quotedName)) != DBNull.Value;
        }

        private static void CreateWhereAbsent(SqlConnection conn, string quotedName, string script)
        {
            if (!Exists(conn, quotedName))
                SchemaHelper.ExecuteNonQuery(conn, script);
        }

        private static void DropWherePresent(SqlConnection conn, string kind, string quotedName)
        {
            if (Exists(conn, quotedName))
                SchemaHelper.ExecuteNonQuery(conn, "DROP " + kind + " " + quotedName);
        }

        private static void Tips(SyncControllerBase controller, string strMsg)
        {
            controller.OnSyncTips("\t" + strMsg);
            LogHelper.Log(strMsg);
        }

        #endregion
    }
}

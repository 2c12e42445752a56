/*
 * Drives synchronisation between the server and client connection strings held by the base class.
 * LoadConfig must succeed first: it reads scope.xml into ScopeDataSet, fills both connection
 * strings and sets Loaded, and every other public operation returns false while Loaded is false.
 * ServerInit and ClientInit then prepare the sync tables on each side, with the client checked
 * against the server's mappings. SyncDownload and SyncUpload walk the Scopes rows and call
 * SyncHelper.Sync once per scope, passing this controller so it can receive progress. Every step
 * reports through both OnSyncTips and LogHelper.Log.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Microsoft.Synchronization;
using Microsoft.Synchronization.Data;
using IniParser;
using IniParser.Model;
using MyHelper;
using DBHelper;

namespace SqlSyncUtility
{
    public class SyncController:SyncControllerBase
    {
        /// <summary>
        /// Tests reachability by opening a connection and closing it straight away. An exception
        /// raised by Open is caught and turned into false rather than propagated. The Loaded check
        /// applies even though the caller supplies the string.
        /// </summary>
        public override bool CheckConnect(string connStr)
        {
            if (!Loaded)
            {
                OnSyncTips("No LoadConfig");
                LogHelper.Log("No LoadConfig");
                return false;
            }

            SqlConnection conn = new SqlConnection(connStr);

            try
            {
                conn.Open();
                conn.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public override bool CheckServerConnect()
        {
            return CheckConnect(ServerConnectionString);
        }

        public override bool CheckClientConnect()
        {
            return CheckConnect(ClientConnectionString);
        }

        /// <summary>
        /// Clears Loaded, ScopeTables and ScopeDataSet before reading anything. A failed reload
        /// therefore leaves the controller unusable until a later call succeeds.
        /// </summary>
        public override bool LoadConfig()
        {
            Loaded = false;
            ScopeTables.Clear();

            string XmlFileName = PathHelper.GetBinFileName("scope.xml");

            string LogMsg = "LoadConfig from " + XmlFileName;
            OnSyncTips(LogMsg); // 用于界面提示
            LogHelper.Log(LogMsg);

            ScopeDataSet.Clear();

            try
            {
                // ReadXml infers the Config, Scopes, ScopeTables and optional ScopeTableHide
                // tables from the file's structure. A missing or unreadable file ends the method
                // here with false.
                ScopeDataSet.ReadXml(XmlFileName);

            }
            catch (Exception ex)
            {
                LogMsg = "装载 scope.xml 配置文件出错：" + ex.Message;
                OnSyncTips(LogMsg); // 用于界面提示
                LogHelper.Log(LogMsg);

                return false;
            }

            // When scope.xml has no Config table, both connection strings and Interval keep
            // whatever values they held before this call.
            DataTable dtConfig = ScopeDataSet.Tables["Config"];
            if (dtConfig != null)
            {
                try
                {
                    Interval = StringHelper.ConvertToInt(DataHelper.GetRowField(dtConfig, "Key", "Interval", "Value"));

                    // The mode is lowercased, so "Local" and "LOCAL" both select the scope.xml
                    // strings. Any other value takes the INI branch.
                    string vCSMode = DataHelper.GetRowField(dtConfig, "Key", "ConnectionStringMode", "Value").ToLower();
                    
                    LogMsg = "ConnectionStringMode=" + vCSMode;
                    OnSyncTips("\t" + LogMsg);// 用于界面提示
                    LogHelper.Log(LogMsg);

                    if (vCSMode == "local")
                    {
                        LogMsg = "Load scope.xml ConnectionString...";
                        OnSyncTips("\t" + LogMsg);// 用于界面提示
                        LogHelper.Log(LogMsg);

                        // Both strings stored in scope.xml are passed through DataHelper.DesDecode
                        // before they are kept.
                        ClientConnectionString = DataHelper.GetRowField(dtConfig, "Key", "ClientConnectionString", "Value");
                        ClientConnectionString = DataHelper.DesDecode(ClientConnectionString);
                        ServerConnectionString = DataHelper.GetRowField(dtConfig, "Key", "ServerConnectionString", "Value");
                        ServerConnectionString = DataHelper.DesDecode(ServerConnectionString);
                    }
                    else
                    {
                        LogMsg = "Load A7 INI ConnectionString...";
                        OnSyncTips("\t" + LogMsg);// 用于界面提示
                        LogHelper.Log(LogMsg);

                        // The INI path comes from GetIniFileFromReg and is parsed with ini-parser.
                        // A null server string ends LoadConfig with false and no tip, while the
                        // client string is kept as returned.
                        string vIniFile = GetIniFileFromReg();
                        FileIniDataParser oParser = new FileIniDataParser();
                        IniData oA7Data = oParser.LoadFile(vIniFile);
                        ServerConnectionString = GetINIServerConnection(oA7Data);
                        if (ServerConnectionString == null)
                        {
                            return false;
                        }

                        ClientConnectionString = GetINIClientConnection(oA7Data);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from either source, including loading the INI file, returns
                    // false with Loaded still false.
                    LogMsg = "LoadConfig 读取服务器和客户端连接串出错,程序终止：\r\n\t" + ex.Message;
                    OnSyncTips(LogMsg);// 用于界面提示
                    LogHelper.Log(LogMsg);

                    return false;
                }
            }

            LogMsg = "Server:" + SqlHelper.GetConnectStringWithoutPass(ServerConnectionString);
            OnSyncTips("\t" + LogMsg);// 用于界面提示
            LogHelper.Log(LogMsg);

            LogMsg = "Client:" + SqlHelper.GetConnectStringWithoutPass(ClientConnectionString);
            OnSyncTips("\t" + LogMsg);// 用于界面提示
            LogHelper.Log(LogMsg);

            LogMsg = "Scope Count:" + ScopeDataSet.Tables["Scopes"].Rows.Count;
            OnSyncTips(LogMsg); // 用于界面提示
            LogHelper.Log(LogMsg);

            // Each Scopes row names a scope, and the rows for that scope in ScopeTables and
            // ScopeTableHide are matched by scope_name.
            foreach (DataRow dr in ScopeDataSet.Tables["Scopes"].Rows)
            {
                string vScopeName = dr["scope_name"].ToString();
                // Single quotes are doubled for the DataTable.Select filter expression. For
                // example, a scope named a'b becomes scope_name='a''b'.
                string vScopeFilter = "scope_name='" + vScopeName.Replace("'", "''") + "'";

                LogMsg = "Scope:" + dr["scope_name"];
                OnSyncTips(LogMsg); // 用于界面提示
                LogHelper.Log(LogMsg);

                // Select returns an empty array rather than null when nothing matches, so an
                // unmatched scope logs "Tables:0".
                DataRow[] tables = ScopeDataSet.Tables["ScopeTables"].Select(vScopeFilter);
                if (tables == null)
                {
                    LogMsg = "Tables Is Null";
                    OnSyncTips("\t" + LogMsg);// 用于界面提示
                    LogHelper.Log(LogMsg);
                }
                else
                {
                    LogMsg = "Tables:" + tables.Length;
                    OnSyncTips("\t" + LogMsg);// 用于界面提示
                    LogHelper.Log(LogMsg);
                }
                foreach (DataRow table in tables)
                {
                    // Each matching table row goes to LoadScopeTableSchema in file order.
                    LoadScopeTableSchema(table);
                }
                DataRow[] hides;
                // ScopeTableHide is optional. Its matching rows are only counted and logged here,
                // not stored.
                if (ScopeDataSet.Tables["ScopeTableHide"] == null)
                {
                    LogMsg = "TableHide Fields Is Null";
                    OnSyncTips("\t" + LogMsg);// 用于界面提示
                    LogHelper.Log(LogMsg);
                }
                else
                {
                    hides = ScopeDataSet.Tables["ScopeTableHide"].Select(vScopeFilter);
                    if (tables == null)
                    {
                        LogMsg = "TableHide Fields Is Null";
                        OnSyncTips("\t" + LogMsg);// 用于界面提示
                        LogHelper.Log(LogMsg);
                    }
                    else
                    {
                        LogMsg = "TableHide Fields:" + hides.Length;
                        OnSyncTips("\t" + LogMsg);// 用于界面提示
                        LogHelper.Log(LogMsg);
                    }
                }
            }

            OnSyncTips("LoadConfig Finish.");
            LogHelper.Log("LoadConfig Finish.");
            // Loaded becomes true only after every scope has been processed without an exception.
            Loaded = true;

            return Loaded;
        }
        /// <summary>
        /// ScopeCheckAndCreate runs first so the base tables exist before the map check and
        /// clean-up use them. The two try blocks let the failure message name which phase stopped
        /// the init.
        /// </summary>
        public override bool ServerInit()
        {
            if (!Loaded)
            {
                OnSyncTips("No LoadConfig");
                LogHelper.Log("No LoadConfig");
                return false;
            }

            String LogMsg = "ServerInit start...";
            OnSyncTips(LogMsg);
            LogHelper.Log(LogMsg);

            try
            {
                LogMsg = "服务端 检查基础表 ScopeInfo 和 ScopeTableMap";
                OnSyncTips("\t" + LogMsg);
                LogHelper.Log(LogMsg);
                SyncHelper.ScopeCheckAndCreate(ServerConnectionString);
            }
            catch (Exception ex)
            {
                LogMsg = "服务端 检查基础表 ScopeInfo 和 ScopeTableMap出错,程序终止：\r\n\t" + ex.Message;
                OnSyncTips("\t" + LogMsg);
                LogHelper.Log(LogMsg);

                return false;
            }

            try
            {
                LogMsg = "服务端同步跟踪表、触发器、存储过程检查";
                OnSyncTips("\t" + LogMsg);
                LogHelper.Log(LogMsg);
                CheckScopeTableMap(ServerConnectionString); // 检查同步相关表

                LogMsg = "删除库中多余的表映射（和 scope.xml 中不同）";
                OnSyncTips("\t" + LogMsg);
                LogHelper.Log(LogMsg);
                ClearScopeTableMap(ServerConnectionString); // 删除库中多余的表映射（和 scope.xml 中不同）。
            }
            catch (Exception ex)
            {
                LogMsg = "服务端同步跟踪表、触发器、存储过程检查出错,程序终止：\r\n\t" + ex.Message;
                OnSyncTips("\t" + LogMsg);
                LogHelper.Log(LogMsg);

                return false;
            }

            LogMsg = "ServerInit finish";
            OnSyncTips(LogMsg);
            LogHelper.Log(LogMsg);

            return true;
        }

        /// <summary>
        /// Foreign key constraints on every client table are switched off for the whole init. Every
        /// return after the disable call re-enables them, so any new exit path must do the same or
        /// the client is left without constraint checks.
        /// </summary>
        public override bool ClientInit()
        {
            if (!Loaded)
            {
                OnSyncTips("No LoadConfig");
                LogHelper.Log("No LoadConfig");
                return false;
            }

            String LogMsg = "ClientInit start, 暂时禁止客户端所有表的外键约束...";
            LogHelper.Log(LogMsg);
            OnSyncTips(LogMsg);
            // This call sits outside the try blocks, so an exception here propagates and nothing
            // needs re-enabling.
            SchemaHelper.ConstraintDisableAll(ClientConnectionString);

            try
            {
                LogMsg = "客户端 检查基础表 ScopeInfo 和 ScopeTableMap";
                OnSyncTips("\t" + LogMsg);
                LogHelper.Log(LogMsg);
                SyncHelper.ScopeCheckAndCreate(ClientConnectionString);
            }
            catch (Exception ex)
            {
                LogMsg = "客户端 检查基础表 ScopeInfo 和 ScopeTableMap出错,程序终止：\r\n\t" + ex.Message;
                OnSyncTips("\t" + LogMsg);
                LogHelper.Log(LogMsg);

                LogMsg = "恢复所有表的外键约束。";
                LogHelper.Log(LogMsg);
                OnSyncTips(LogMsg);
                SchemaHelper.ConstraintEnableAll(ClientConnectionString);
                return false;
            }

            try
            {
                LogMsg = "客户端同步跟踪表、触发器、存储过程检查";
                OnSyncTips("\t" + LogMsg);
                LogHelper.Log(LogMsg);
                // Both calls read mappings from the server, which ServerInit prepares.
                CheckScopeTableMap(ServerConnectionString, ClientConnectionString);// 用服务器表映射信息同步检查客户端

                LogMsg = "删除库中多余的表映射（和服务器中不同）";
                OnSyncTips("\t" + LogMsg);
                LogHelper.Log(LogMsg);
                ClearScopeTableMap(ServerConnectionString, ClientConnectionString);// 删除库中多余的表映射（和服务器中不同）。
            }
            catch (Exception ex)
            {
                LogMsg = "客户端同步跟踪表、触发器、存储过程检查出错,程序终止：\r\n\t" + ex.Message;
                OnSyncTips("\t" + LogMsg);
                LogHelper.Log(LogMsg);

                LogMsg = "恢复所有表的外键约束。";
                LogHelper.Log(LogMsg);
                OnSyncTips(LogMsg);
                SchemaHelper.ConstraintEnableAll(ClientConnectionString);
                return false;
            }

            LogMsg = "ClientInit finish, 恢复所有表的外键约束。";
            LogHelper.Log(LogMsg);
            OnSyncTips(LogMsg);
            SchemaHelper.ConstraintEnableAll(ClientConnectionString);

            return true;
        }
        /// <summary>
        /// Client constraints are disabled around all scopes and re-enabled once at the end,
        /// whether the loop finished or threw. The try wraps the whole loop, so an exception in one
        /// scope skips all the scopes after it.
        /// </summary>
        public override bool SyncDownload()
        {
            if (!Loaded)
            {
                OnSyncTips("No LoadConfig");
                LogHelper.Log("No LoadConfig");
                return false;
            }

            String LogMsg = "执行同步过程 Download";
            OnSyncTips(LogMsg);
            LogHelper.Log(LogMsg);

            LogMsg = "暂时禁止客户端所有表的外键约束...";
            LogHelper.Log(LogMsg);
            OnSyncTips(LogMsg);
            SchemaHelper.ConstraintDisableAll(ClientConnectionString);

            bool ret = false;
            try
            {
                foreach (DataRow dr in ScopeDataSet.Tables["Scopes"].Rows)
                {
                    string vScopeName = dr["scope_name"].ToString();
                    LogMsg = "作用域：" + vScopeName;
                    OnSyncTips(LogMsg);
                    LogHelper.Log(LogMsg);
                    
                    //执行从服务器到客户端的同步操作
                    SyncOperationStatistics syncStats = SyncHelper.Sync(
                        ServerConnectionString, ClientConnectionString, vScopeName,
                        SyncDirectionOrder.Download, this);

                    // A null statistics result is only shown, not logged. It does not fail the
                    // run: the loop moves on to the next scope.
                    if (syncStats == null)
                    {
                        LogMsg = "\tSyncHelper.Sync 执行返回空，可能服务器存储过程版本不正确" +
                            "\r\n\t服务器版本：" + SyncHelper.GetSyncProcedureVer(ServerConnectionString) +
                            "\r\n\tSqlSyncUtility:" + SyncHelper.SyncProcedureVer;
                        OnSyncTips(LogMsg);
                        continue;
                    }

                    StringBuilder sb = new StringBuilder("Sync Statistics:\r\n");
                    sb.AppendFormat("\t同步作用域:{0}\r\n", vScopeName);
                    sb.AppendLine("\t开始时间: " + syncStats.SyncStartTime);
                    sb.AppendLine("\t上传更新记录数: " + syncStats.UploadChangesTotal);
                    sb.AppendLine("\t下载更新记录数: " + syncStats.DownloadChangesTotal);
                    sb.AppendLine("\t完成时间: " + syncStats.SyncEndTime);

                    OnSyncTips(sb.ToString());
                }

                // True means the loop completed without an exception, even if some scopes produced
                // no statistics.
                ret = true;
            }
            catch (Exception ex)
            {
                ret = false;
                LogMsg = "同步过程中发生错误：" + ex.Message;
                LogHelper.Log(LogMsg);
                OnSyncTips(LogMsg);
            }

            LogMsg = "同步过程结束，恢复所有表的外键约束。";
            LogHelper.Log(LogMsg);
            OnSyncTips(LogMsg);
            SchemaHelper.ConstraintEnableAll(ClientConnectionString);

            return ret;
        }

        /// <summary>
        /// Unlike SyncDownload, this method leaves client constraints alone and has no try block.
        /// An exception from SyncHelper.Sync leaves the method and skips the remaining scopes; a
        /// scope that it could not run is shown and passed over, as there. When the loop
        /// finishes, it returns true.
        /// </summary>
        public override bool SyncUpload()
        {
            if (!Loaded)
            {
                OnSyncTips("No LoadConfig");
                LogHelper.Log("No LoadConfig");
                return false;
            }

            String LogMsg = "执行同步过程 Upload";
            OnSyncTips(LogMsg);
            LogHelper.Log(LogMsg);

            foreach (DataRow dr in ScopeDataSet.Tables["Scopes"].Rows)
            {
                string vScopeName = dr["scope_name"].ToString();
                LogMsg = "作用域：" + vScopeName;
                OnSyncTips(LogMsg);
                LogHelper.Log(LogMsg);

                //执行从客户端到服务器的同步操作
                SyncOperationStatistics syncStats = SyncHelper.Sync(
                    ServerConnectionString, ClientConnectionString, vScopeName,
                    SyncDirectionOrder.Upload, this);

                if (syncStats == null)
                {
                    LogMsg = "\tSyncHelper.Sync 执行返回空，可能服务器存储过程版本不正确" +
                        "\r\n\t服务器版本：" + SyncHelper.GetSyncProcedureVer(ServerConnectionString) +
                        "\r\n\tSqlSyncUtility:" + SyncHelper.SyncProcedureVer;
                    OnSyncTips(LogMsg);
                    continue;
                }

                StringBuilder sb = new StringBuilder("Sync Statistics:\r\n");
                sb.AppendFormat("\t同步作用域:{0}\r\n", vScopeName);
                sb.AppendLine("\t开始时间: " + syncStats.SyncStartTime);
                sb.AppendLine("\t上传更新记录数: " + syncStats.UploadChangesTotal);
                sb.AppendLine("\t下载更新记录数: " + syncStats.DownloadChangesTotal);
                sb.AppendLine("\t完成时间: " + syncStats.SyncEndTime);

                OnSyncTips(sb.ToString());
            }

            return true;
        }

        /// <summary>
        /// Only SyncDirectionOrder.Upload runs an upload. Download, UploadAndDownload and
        /// DownloadAndUpload all run SyncDownload. The boolean results are discarded.
        /// </summary>
        public void Sync()
        {
            SyncDirectionOrder CurDirection = SyncDirection;
            if (CurDirection == SyncDirectionOrder.Upload)
            {
                this.SyncUpload();
            }
            else
            {
                this.SyncDownload();
            }
        }
        /// <summary>
        /// Delegates to SyncHelper.ClearScope with this controller passed in. It returns true
        /// whenever Loaded is set; exceptions from the clear propagate to the caller.
        /// </summary>
        public override bool ServerClear()
        {
            if (!Loaded)
            {
                OnSyncTips("No LoadConfig");
                LogHelper.Log("No LoadConfig");
                return false;
            }

            String LogMsg = "执行服务器作用域及表映射清除";
            OnSyncTips(LogMsg);
            LogHelper.Log(LogMsg);
            SyncHelper.ClearScope(ServerConnectionString, this);
            return true;
        }
        /// <summary>
        /// Same as ServerClear, but against the client connection string.
        /// </summary>
        public override bool ClientClear()
        {
            if (!Loaded)
            {
                OnSyncTips("No LoadConfig");
                LogHelper.Log("No LoadConfig");
                return false;
            }

            String LogMsg = "执行客户端器作用域及表映射清除";
            OnSyncTips(LogMsg);
            LogHelper.Log(LogMsg);
            SyncHelper.ClearScope(ClientConnectionString, this);
            return true;
        }
    }
}

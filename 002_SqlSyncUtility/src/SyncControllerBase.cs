/*
 * Holds the shared state and helper routines for a sync controller: connection strings, sync
 * direction, the scope definitions in ScopeDataSet and ScopeTables, and the SyncTips and
 * SyncChangesApplied events. Derived classes supply configuration loading, initialization, sync,
 * cleanup and connection checks through the abstract methods. The helpers build SQL Server
 * connection strings from parsed INI sections and find the INI path through a registry value. They
 * also reconcile sync scopes and table links in a database, either against the local definitions
 * or against the server database. Progress goes out through OnSyncTips and, for most steps, also
 * to MyHelper.LogHelper.
 */
using System;
using System.IO;
using System.Data;
using System.Collections.Generic;
using Microsoft.Win32;
using Microsoft.Synchronization;
using Microsoft.Synchronization.Data;
using IniParser;

namespace SqlSyncUtility
{
    /// <summary>
    /// The scope-map helpers read ScopeDataSet tables named Scopes, ScopeTables and ScopeTableHide,
    /// and the ScopeTables list. Those must be filled before the helpers run, because nothing in
    /// this class fills them.
    /// </summary>
    public abstract class SyncControllerBase
    {
        #region Property

        private int m_Interval = 0;

        public int Interval
        {
            get
            {
                return m_Interval;
            }
            set
            {
                m_Interval = value;
            }
        }

        private bool m_Loaded = false;

        public bool Loaded
        {
            get
            {
                return m_Loaded;
            }
            set
            {
                m_Loaded = value;
            }
        }

        /// <summary>
        /// Created empty once and exposed without a setter, so callers add tables to this same
        /// instance rather than replacing it.
        /// </summary>
        private DataSet m_ScopeDataSet = new DataSet();

        public DataSet ScopeDataSet
        {
            get
            {
                return m_ScopeDataSet;
            }
        }

        private string m_ServerConnectionString;

        public string ServerConnectionString
        {
            get
            {
                return m_ServerConnectionString;
            }
            set
            {
                m_ServerConnectionString = value;
            }
        }

        private string m_ClientConnectionString;

        public string ClientConnectionString
        {
            get
            {
                return m_ClientConnectionString;
            }
            set
            {
                m_ClientConnectionString = value;
            }
        }

        /// <summary>
        /// Getter-only, like ScopeDataSet, so callers change the list in place.
        /// </summary>
        private List<string> m_Scopes = new List<string>();

        public List<string> Scopes
        {
            get
            {
                return m_Scopes;
            }
        }

        /// <summary>
        /// Defaults to two-way sync: changes are downloaded first, then uploaded.
        /// </summary>
        private SyncDirectionOrder m_SyncDirection = SyncDirectionOrder.DownloadAndUpload;

        /// <summary>
        /// 同步类型
        /// </summary>
        public SyncDirectionOrder SyncDirection
        {
            get
            {
                return m_SyncDirection;
            }
            set
            {
                m_SyncDirection = value;
            }
        }

        /// <summary>
        /// Entries are appended by LoadScopeTableSchema. CheckScopeTableMap(string) sets IsNew on
        /// entries it links, and ImportExistsData(string) clears it again.
        /// </summary>
        private List<ScopeTableSchema> m_ScopeTables = new List<ScopeTableSchema>();

        public List<ScopeTableSchema> ScopeTables 
        {
            get
            {
                return m_ScopeTables;
            }
        }

        public virtual string GetVersion()
        {
            // Returns the full assembly display name (name, version, culture, public key token),
            // not just a version number. It names the assembly holding this base class, even when
            // a subclass from another assembly calls it.
            string strVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().ToString();
            return strVersion;
        }
        #endregion

        #region Event Hadler

        #region CollectionEvent
        /// <summary>
        /// Delegate definition for SyncTips event.
        /// </summary>
        public event SyncTipsEventHandler SyncTips;
        /// <summary>
        /// Raises the SyncTips event.
        /// </summary>
        /// <param name="strMessage">Specifies the event values.</param>
        public virtual void OnSyncTips(string strMessage)
        {
            // With no subscriber, the message is dropped and nothing is raised, so progress text
            // is only visible through handlers.
            if (SyncTips != null)
            {
                SyncTipsEventArgs e = new SyncTipsEventArgs(strMessage);
                SyncTips(this, e);
            }
        }


        public event SyncChangesAppliedEventHandler SyncChangesApplied;

        /// <summary>
        /// The DbChangesAppliedEventArgs is not forwarded. Subscribers get the original sender with
        /// an empty SyncTipsEventArgs, so they only learn that changes were applied.
        /// </summary>
        public virtual void OnSyncChangesApplied(object sender, DbChangesAppliedEventArgs e)
        {
            if (SyncChangesApplied != null)
            {
                SyncTipsEventArgs ev = new SyncTipsEventArgs("");
                SyncChangesApplied(sender, ev);
            }
        }

        #endregion

        #endregion

        #region Abstract Function

        /// <summary>
        /// 装载配置
        /// </summary>
        public abstract bool LoadConfig();

        /// <summary>
        /// 服务端库初始化
        /// </summary>
        public abstract bool ServerInit();

        /// <summary>
        /// 客户端库初始化
        /// </summary>
        public abstract bool ClientInit();

         /// <summary>
        /// 下载同步
        /// </summary>
        public abstract bool SyncDownload();

        /// <summary>
        /// 上传同步
        /// </summary>
        public abstract bool SyncUpload();


        /// <summary>
        /// 服务端数据库清理
        /// </summary>
        public abstract bool ServerClear();


        /// <summary>
        /// 客户端数据库清理
        /// </summary>
        public abstract bool ClientClear();

        #endregion

        #region Abstract Function - Check Connet

        /// <summary>
        /// 检查连接服务端数据库
        /// </summary>
        public abstract bool CheckConnect(string connStr);

        /// <summary>
        /// 检查连接服务端数据库
        /// </summary>
        public abstract bool CheckServerConnect();


        /// <summary>
        /// 检查连接客户端数据库
        /// </summary>
        public abstract bool CheckClientConnect();

        #endregion

        #region Help Function

        /// <summary>
        /// Builds the server connection string in two steps. First it connects to the Database
        /// named in the FarDatabase section and looks up the dbname of that section's account in
        /// Accdetail; then it rebuilds the string for the returned dbname. It returns null if the
        /// lookup throws or yields null, so callers must check for null. Example: if account A maps
        /// to dbname D, the result has Initial Catalog=D, while the server, login and password stay
        /// as read from the INI.
        /// </summary>
        protected string GetINIServerConnection(IniParser.Model.IniData data)
        {
            string strMsg; 
            string ServerName = data["FarDatabase"]["ServerName"];
            string Database = data["FarDatabase"]["Database"];
            string account = data["FarDatabase"]["account"];
            string LogId = data["FarDatabase"]["LogId"];
            string LogPass = data["FarDatabase"]["LogPass"];

            OnSyncTips("\tserver ServerName:" + ServerName);
            OnSyncTips("\tserver Database:" + Database);
            OnSyncTips("\tserver account:" + account);

            OnSyncTips("\tserver LogId:" + LogId);
            // Only a mask goes into the progress output; the decoded password is used solely
            // inside the connection string.
            OnSyncTips("\tserver LogPass:" + "******");

            string PB_Password = SyncHelper.DecodePowerBuilderPassword(LogPass);

            // This first string targets the INI Database only to run the Accdetail lookup. Quotes
            // in the account are doubled for the SQL literal, so ab'c is queried as ab''c.
            string connStr = String.Format("Data Source={0};Initial Catalog={1};Integrated Security=False;User ID={2};Password={3}", ServerName, Database, LogId, PB_Password);
            //查询 accountname 的 dbname
            string sql = String.Format("select dbname from Accdetail where accountname='{0}'", (account ?? "").Replace("'", "''"));
            // val stays null when the query throws, so after an exception the null branch below
            // also runs and adds a second message, this time to the log file as well.
            object val = null;
            try
            {
                val = SchemaHelper.ExecuteScalar(connStr, sql);
            }
            catch (Exception exp)
            {
                connStr = null;
                strMsg = "查询 Accdetail 错误:" + exp.Message;
                OnSyncTips("\t" + strMsg);
            }
            // Covers both a failed query and a null result; either way the method returns null.
            if (val == null)
            {
                connStr = null;
                strMsg = "严重错误！无法查询 Accdetail 获得数据库名！";
                OnSyncTips("\t" + strMsg);
                MyHelper.LogHelper.Log(strMsg);
            }
            else
            {
                Database = val.ToString();    //获得props数据库名

                strMsg = "查询 Accdetail 获得数据库名:" + Database;
                OnSyncTips("\t" + strMsg);
                MyHelper.LogHelper.Log(strMsg);

                // Rebuilt with the looked-up database name in Initial Catalog; every other part is
                // the same as the first string.
                connStr = String.Format("Data Source={0};Initial Catalog={1};Integrated Security=False;User ID={2};Password={3}", ServerName, Database, LogId, PB_Password);
            }
            return connStr;
        }

        /// <summary>
        /// Builds the client string straight from the Database section with SQL Server
        /// authentication. Unlike the server version, it does no lookup and always returns a
        /// formatted string, even if the INI keys are empty.
        /// </summary>
        protected string GetINIClientConnection(IniParser.Model.IniData data)
        {
            string ServerName = data["Database"]["ServerName"];
            string Database = data["Database"]["Database"];

            string LogId = data["Database"]["LogId"];
            string LogPass = data["Database"]["LogPass"];

            OnSyncTips("\tclient ServerName:" + ServerName);
            OnSyncTips("\tclient Database:" + Database);

            OnSyncTips("\tclient LogId:" + LogId);
            OnSyncTips("\tclient LogPass:" + "******");

            string PB_Password = SyncHelper.DecodePowerBuilderPassword(LogPass);
            string connStr = String.Format("Data Source={0};Initial Catalog={1};Integrated Security=False;User ID={2};Password={3}", ServerName, Database, LogId, PB_Password);
            return connStr;
        }

        protected string GetIniFileFromReg()
        {
            // With a null default, Registry.GetValue yields null both when the key is absent and
            // when the value is absent, and either case triggers the fallback.
            object val = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Evnetec\A7Serversoft\Server\sysversion", "softpath", null); 
            
            if (val == null)
            {
                string strMsg = @"HKEY_LOCAL_MACHINE\SOFTWARE\Evnetec\A7Serversoft\Server\sysversion 读取 softpath 错误！";
                OnSyncTips("\t" + strMsg);
                MyHelper.LogHelper.Log(strMsg);
                // The fallback is a bare file name, so it resolves against the process's current
                // directory, not against an install folder.
                return "evnetec.ini";
            }
            else
            {
                // Example: a softpath of C:\App gives C:\App\trans\ followed by the INI file name;
                // Path.Combine adds the separator if softpath lacks one.
                return Path.Combine(val.ToString(), @"trans\evnetec.ini");
            }

        }

        /// <summary>
        /// Turns one configuration row into a ScopeTableSchema and appends it to ScopeTables.
        /// table_sort must hold an integer string: a DBNull becomes an empty string, and that, like
        /// any non-number, makes int.Parse throw. Duplicate rows are appended again, since nothing
        /// checks for them.
        /// </summary>
        protected void LoadScopeTableSchema(DataRow row)
        {
            ScopeTableSchema scopetable = new ScopeTableSchema();
            scopetable.Scope_name = row["scope_name"].ToString();
            scopetable.Table_name = row["table_name"].ToString();
            scopetable.Table_sort = int.Parse(row["table_sort"].ToString());
            ScopeTables.Add(scopetable);
        }

        #region 如果库表作用域映射出现问题，那么进行同步大概率失败
        /// <summary>
        /// 检查库里面的作用域和表映射
        /// </summary>
        protected void CheckScopeTableMap(string connStr)
        {
            // Reconciles one database against the local definitions. It first makes sure every
            // scope in the Scopes table exists, then, for each ScopeTables entry, adds the missing
            // table link and imports the table's existing rows. All scopes are created before any
            // link, so a link's scope has already been added when AddScopeTable runs for it.
            string strMsg;

            int cnt = 0;
            string scopename;
            foreach (DataRow row in ScopeDataSet.Tables["Scopes"].Rows)
            {
                scopename = row["scope_name"].ToString();
               
                strMsg = "检查作用域:" + scopename;
                OnSyncTips("\t" + strMsg);
                MyHelper.LogHelper.Log(strMsg);

                // A count below 1 means the scope is absent; scopes that already exist are left
                // unchanged.
                cnt = SyncHelper.CountScope(connStr, scopename);

                if (cnt < 1)
                {
                    SyncHelper.AddScope(connStr, scopename);
                    strMsg = "库中没有作用域，增加作用域：" + scopename;
                    OnSyncTips("\t" + strMsg);
                    MyHelper.LogHelper.Log(strMsg);
                }
            }

            strMsg = "检查表映射";
            OnSyncTips("\t" + strMsg);
            MyHelper.LogHelper.Log(strMsg);

            foreach (ScopeTableSchema scopetable in ScopeTables)
            {
                // The row count is only for the progress message, but it queries every mapped
                // table on each run, even when nothing needs changing.
                strMsg = "表" + scopetable.Table_name + "(记录：" + SchemaHelper.GetTableRowCount(connStr, scopetable.Table_name) + ")";
                OnSyncTips("\t" + strMsg);
                MyHelper.LogHelper.Log(strMsg);
                cnt = SyncHelper.CountScopeTable(connStr, scopetable.Scope_name, scopetable.Table_name);

                if (cnt < 1)
                {
                    strMsg = "库中没有映射，增加映射：" + scopetable.Table_name;
                    OnSyncTips("\t" + strMsg);
                    MyHelper.LogHelper.Log(strMsg);
                    // Only a result above zero counts as success. Otherwise the import is skipped,
                    // IsNew is left unchanged and no message is written.
                    if (SyncHelper.AddScopeTable(connStr, scopetable.Scope_name, scopetable.Table_name, scopetable.Table_sort, ScopeDataSet.Tables["ScopeTableHide"]) > 0)
                    {
                        strMsg = "增加映射：" + scopetable.Table_name + " 成功";
                        OnSyncTips("\t" + strMsg);
                        MyHelper.LogHelper.Log(strMsg);
                        //加载单表已有数据
                        SyncHelper.ImportData(connStr, scopetable.Table_name);
                        strMsg = "导入 " + scopetable.Table_name + " 现有数据";
                        OnSyncTips("\t" + strMsg);
                        MyHelper.LogHelper.Log(strMsg);

                        // Marks the entry as linked in this pass. A later ImportExistsData(string)
                        // call runs ImportData for it again and clears the flag, so using both
                        // imports the table twice.
                        scopetable.IsNew = true;
                    }
                }
            }
        }

        /// <summary>
        /// Removes, scope by scope, the table links that exist in the database but have no row in
        /// ScopeDataSet's ScopeTables DataTable (not the ScopeTables list). Scopes themselves are
        /// never removed here.
        /// </summary>
        protected void ClearScopeTableMap(string connStr)
        {
            string strMsg;
            string scopename;
            string filter;
            foreach (DataRow row in ScopeDataSet.Tables["Scopes"].Rows)
            {
                scopename = row["scope_name"].ToString();
                strMsg = "清除作用域:" + scopename + " 中多余的表映射";
                OnSyncTips("\t" + strMsg);
                MyHelper.LogHelper.Log(strMsg);

                DataSet ds = SyncHelper.GetScopeTables(connStr, scopename);

                foreach (DataRow table in ds.Tables[0].Rows)
                {
                    string tablename = table["table_name"].ToString();
                    // Both names must match exactly for the link to be kept. Example: a database
                    // link Orders in scope S survives only if the DataTable has a row with
                    // scope_name S and table_name Orders.
                    filter = String.Format("scope_name='{0}' and table_name='{1}'", scopename, tablename);

                    DataRow[] datarows = ScopeDataSet.Tables["ScopeTables"].Select(filter);
                    if (datarows != null && datarows.Length > 0)
                    {
                        continue;
                    }

                    strMsg = "删除库中存在 scope.xml 中没有的表映射：" + tablename;
                    OnSyncTips("\t" + strMsg);
                    MyHelper.LogHelper.Log(strMsg);
                    // Removal takes only the table name, not the scope it was found under.
                    SyncHelper.RemoveScopeTable(connStr, tablename);
                }
            }
        }

        /// <summary>
        /// Imports data only for entries still flagged IsNew and then clears the flag, so a second
        /// call does nothing for the same entries.
        /// </summary>
        protected void ImportExistsData(string connStr)
        {
            string strMsg = "";
            foreach (ScopeTableSchema scopetable in ScopeTables)
            {
                if (scopetable.IsNew)
                {
                    SyncHelper.ImportData(connStr, scopetable.Table_name);
                    strMsg = "新增加的表映射，导入 " + scopetable.Table_name + " 现有数据";
                    OnSyncTips("\t" + strMsg);
                    MyHelper.LogHelper.Log(strMsg);
                    scopetable.IsNew = false;
                }
            }
        }

        /// <summary>
        /// Imports existing rows for every table the database lists under the scope, whether the
        /// link is new or not; IsNew is neither read nor changed.
        /// </summary>
        protected void ImportExistsData(string connStr, string scopename)
        {
            string strMsg = "";
            DataSet ds = SyncHelper.GetScopeTables(connStr, scopename);
            string tablename;
            foreach (DataRow table in ds.Tables[0].Rows)
            {
                tablename = table["table_name"].ToString();
                SyncHelper.ImportData(connStr, tablename);
                strMsg = "导入 " + tablename + " 现有数据";
                OnSyncTips("\t" + strMsg);
                MyHelper.LogHelper.Log(strMsg);
            }
        }
        #endregion

        #region 如果服务端数据库中表作用域映射出现问题，那么进行同步大概率失败
        /// <summary>
        /// 检查服务端数据库中表作用域映射出现问题
        /// </summary>
        protected bool CheckScopeTableMap(string connServer, String connClient)
        {
            // Reconciles the client against the server: scopes and table links present on the
            // server are added on the client, and each missing table is first bulk-copied from
            // server to client. Returns false as soon as one copy fails, leaving the tables
            // handled before it already linked; returns true otherwise.
            string strMsg = "检查作用域记录";
            OnSyncTips("\t" + strMsg);
            MyHelper.LogHelper.Log(strMsg);

            int cnt = 0;

            DataSet ds = SyncHelper.GetScopes(connServer);

            string scopename;

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                scopename = row["scope_name"].ToString();

                // Scope names come from the server, but the count and any add are done on the
                // client.
                cnt = SyncHelper.CountScope(connClient, scopename);

                if (cnt < 1)
                {
                    SyncHelper.AddScope(connClient, scopename);
                    strMsg = "库中没有作用域，增加作用域：" + scopename;
                    OnSyncTips("\t" + strMsg);
                    MyHelper.LogHelper.Log(strMsg);
                }
            }

            strMsg = "检查作用域表映射";
            OnSyncTips("\t" + strMsg);
            MyHelper.LogHelper.Log(strMsg);

            DataSet tableds = SyncHelper.GetScopeTables(connServer);

            foreach (DataRow row in tableds.Tables[0].Rows)
            {
                scopename = row["scope_name"].ToString();
                string tablename = row["table_name"].ToString();
                // The count is taken on the client before any copy, so for a new table it shows
                // the client's rows before the bulk copy.
                strMsg = "表" + tablename + "(记录：" + SchemaHelper.GetTableRowCount(connClient, tablename) + ")";
                OnSyncTips("\t" + strMsg);
                MyHelper.LogHelper.Log(strMsg);

                cnt = SyncHelper.CountScopeTable(connClient, scopename, tablename);

                if (cnt < 1)
                {
                    // The bulk copy runs before the link is added, so a failed copy leaves the
                    // client without the link, and a later run tries that table again.
                    strMsg = "库中没有映射，增加映射：" + tablename + "，使用 BcpCopy 进行初始化下载...";
                    OnSyncTips("\t" + strMsg);
                    MyHelper.LogHelper.Log(strMsg);

                    //** bcp copy 
                    if (!SyncHelper.BcpCopy(connServer, connClient, tablename, this))
                    {
                        strMsg = "BcpCopy 出错，无法通过 BcpCopy 初始化数据表：" + tablename;
                        OnSyncTips("\t" + strMsg);
                        MyHelper.LogHelper.Log(strMsg);
                        return false;
                    }

                    // table_sort is cast directly with (int), so the server value must come back
                    // as a boxed Int32; another numeric type or DBNull throws
                    // InvalidCastException. Link definitions come from the local ScopeTableHide
                    // table, even though the scope and table names come from the server.
                    if (SyncHelper.AddScopeTable(connClient, scopename, tablename, (int)row["table_sort"], ScopeDataSet.Tables["ScopeTableHide"]) > 0)
                    {
                        SyncHelper.ImportData(connClient, tablename);

                        strMsg = "导入 " + tablename + " 现有数据";
                        OnSyncTips("\t" + strMsg);
                        MyHelper.LogHelper.Log(strMsg);
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// Single-scope form of the server check: adds the scope on the client if it is absent,
        /// then links every table the server lists for that scope and imports existing rows after
        /// each successful link. Unlike the all-scopes form, it does no bulk copy and returns
        /// nothing, so a failed link shows only as a missing success message.
        /// </summary>
        protected void CheckScopeTableMap(string connServer, String connClient, string scopename)
        {
            string strMsg = "检查作用域记录";
            OnSyncTips("\t" + strMsg);
            MyHelper.LogHelper.Log(strMsg);

            int cnt = 0;
            cnt = SyncHelper.CountScope(connClient, scopename);
            if (cnt < 1)
            {
                SyncHelper.AddScope(connClient, scopename);
                strMsg = "库中没有作用域，增加作用域：" + scopename;
                OnSyncTips("\t" + strMsg);
                MyHelper.LogHelper.Log(strMsg);
            }

            strMsg = "检查表映射";
            OnSyncTips("\t" + strMsg);
            MyHelper.LogHelper.Log(strMsg);

            DataSet ds = SyncHelper.GetScopeTables(connServer, scopename);

            string tablename;

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                tablename = row["table_name"].ToString();
                strMsg = "表" + tablename;
                OnSyncTips("\t" + strMsg);
                MyHelper.LogHelper.Log(strMsg);

                cnt = SyncHelper.CountScopeTable(connClient, scopename, tablename);

                if (cnt < 1)
                {
                    strMsg = "库中没有映射，增加映射：" + tablename;
                    OnSyncTips("\t" + strMsg);
                    MyHelper.LogHelper.Log(strMsg);
                    // Same direct int cast as in the all-scopes form, with the same need for an
                    // Int32 table_sort on the server.
                    if (SyncHelper.AddScopeTable(connClient, scopename, tablename, (int)row["table_sort"], ScopeDataSet.Tables["ScopeTableHide"]) > 0)
                    {
                        strMsg = "增加映射：" + tablename + " 成功";
                        OnSyncTips("\t" + strMsg);
                        MyHelper.LogHelper.Log(strMsg);
                        SyncHelper.ImportData(connClient, tablename);

                        strMsg = "导入 " + tablename + " 现有数据";
                        OnSyncTips("\t" + strMsg);
                        MyHelper.LogHelper.Log(strMsg);
                    }

                    
                }
            }
        }

        /// <summary>
        /// Deletes client links, across all scopes, whose scope and table pair the server does not
        /// have; the server is only read.
        /// </summary>
        protected void ClearScopeTableMap(string connServer, string connClient)
        {
            DataSet ds = SyncHelper.GetScopeTables(connClient);

            string scopename, tablename, strMsg;
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                scopename = row["scope_name"].ToString();
                tablename = row["table_name"].ToString();
              
                // Sends one CountScopeTable query to the server per client link, so the cost grows
                // with the number of links on the client.
                if (SyncHelper.CountScopeTable(connServer, scopename, tablename) > 0)
                    continue;
                else
                {
                    strMsg = "删除库中存在服务端没有的表映射：" + tablename;
                    OnSyncTips("\t" + strMsg);
                    MyHelper.LogHelper.Log(strMsg);
                    SyncHelper.RemoveScopeTable(connClient, tablename);
                }
            }
        }

        /// <summary>
        /// Same as the two-argument form, but limited to the client's links in one scope.
        /// </summary>
        protected void ClearScopeTableMap(string connServer, string connClient, string scopename)
        {
            DataSet ds = SyncHelper.GetScopeTables(connClient, scopename);

            string tablename, strMsg;
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                tablename = row["table_name"].ToString();

                if (SyncHelper.CountScopeTable(connServer, scopename, tablename) > 0)
                    continue;
                else
                {
                    strMsg = "删除库中存在服务端没有的表映射：" + tablename;
                    OnSyncTips("\t" + strMsg);
                    MyHelper.LogHelper.Log(strMsg);
                    // As in the other clearing helpers, removal is by table name alone.
                    SyncHelper.RemoveScopeTable(connClient, tablename);
                }
            }
        }
        #endregion

        #endregion

    }
}

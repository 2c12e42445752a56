/*
 * Drives SyncController through LoadConfig and the operations that depend on it, and reads the
 * outcomes from the SyncTips messages it raises. m_Tips collects those messages, and Tips joins
 * them so tests can check substrings. Every operation needs LoadConfig first. Against the
 * unreachable server from ScopeFile the connection checks return false and ClientInit throws. Two
 * tests also run bcp copying and exporting through SyncHelper and SchemaHelper.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SqlSyncUtility;
using Xunit;

namespace Backend.Tests
{
    public class SyncControllerTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test starts with an empty
        /// list.
        /// </summary>
        readonly List<string> m_Tips = new List<string>();

        SyncController NewController()
        {
            SyncController c = new SyncController();
            c.SyncTips += (s, e) => m_Tips.Add(e.Message);
            return c;
        }

        string Tips
        {
            get { return string.Join("\n", m_Tips); }
        }

        [Fact]
        public void LoadConfig_LocalModeDecodesTheStringsAndReadsTheScopes()
        {
            // The mode is Local here and local in a later test, and both load, so either casing is
            // accepted.
            using (new ScopeFile(ScopeFile.Local("Local")))
            {
                SyncController c = NewController();
                Assert.True(c.LoadConfig());
                Assert.True(c.Loaded);
                Assert.Equal(ScopeFile.Absent, c.ServerConnectionString);
                Assert.Equal(ScopeFile.Absent.Replace("db", "client"), c.ClientConnectionString);
                Assert.Equal(30, c.Interval);
                // Only the Sales scope has tables, which gives two rows, with Order Line second at
                // sort 2. The Tables:0 tip comes from the Empty scope.
                Assert.Equal(2, c.ScopeTables.Count);
                Assert.Equal("Order Line", c.ScopeTables[1].Table_name);
                Assert.Equal(2, c.ScopeTables[1].Table_sort);
                Assert.Contains("Scope Count:2", Tips);
                Assert.Contains("\tTables:0", Tips);
                Assert.Contains("\tTableHide Fields:1", Tips);
                // The server string is logged in builder syntax with the password masked as *.
                Assert.Contains("\tServer:Data Source=127.0.0.1,1;Initial Catalog=db;Integrated Security=False;User ID=sa;Password=*", Tips);

                // A reload starts again rather than adding the tables twice.
                Assert.True(c.LoadConfig());
                Assert.Equal(2, c.ScopeTables.Count);
            }
        }

        [Fact]
        public void LoadConfig_WithoutScopeXmlFails()
        {
            using (new ScopeFile(null))
            {
                SyncController c = NewController();
                Assert.False(c.LoadConfig());
                Assert.False(c.Loaded);
                Assert.Contains("装载 scope.xml 配置文件出错", Tips);
            }
        }

        [Fact]
        public void LoadConfig_IniModeAsksTheServerForTheDatabaseAndFailsWithoutIt()
        {
            // The ini file goes in the working directory, and finally deletes it even when an
            // assert fails.
            string ini = Path.Combine(Directory.GetCurrentDirectory(), "evnetec.ini");
            File.WriteAllText(ini, "[FarDatabase]\nServerName=127.0.0.1,1;Connect Timeout=2\nDatabase=far\naccount=A01\nLogId=sa\nLogPass=77700\n"
                + "[Database]\nServerName=127.0.0.1,1\nDatabase=near\nLogId=sa\nLogPass=77700\n");
            try
            {
                using (new ScopeFile(ScopeFile.Local("ini")))
                {
                    SyncController c = NewController();
                    // ini mode must ask the far server for the database name. With nothing
                    // listening the query fails and LoadConfig returns false, after the account
                    // and a masked password have been logged.
                    Assert.False(c.LoadConfig());
                    Assert.False(c.Loaded);
                    Assert.Contains("\tserver account:A01", Tips);
                    Assert.Contains("\tserver LogPass:******", Tips);
                    Assert.Contains("查询 Accdetail 错误", Tips);
                    Assert.Contains("严重错误！无法查询 Accdetail 获得数据库名！", Tips);
                }
            }
            finally
            {
                File.Delete(ini);
            }
        }

        [Fact]
        public void EveryOperationNeedsLoadConfigFirst()
        {
            SyncController c = NewController();
            // CheckConnect takes an argument, so it is wrapped in a lambda; the other entries are
            // method groups.
            Func<bool>[] operations =
            {
                () => c.CheckConnect(ScopeFile.Absent), c.CheckServerConnect, c.CheckClientConnect,
                c.ServerInit, c.ClientInit, c.SyncDownload, c.SyncUpload, c.ServerClear, c.ClientClear
            };
            foreach (Func<bool> operation in operations)
                Assert.False(operation());
            // The total number of No LoadConfig tips must equal the number of operations.
            Assert.Equal(operations.Length, m_Tips.FindAll(t => t == "No LoadConfig").Count);
        }

        [Fact]
        public void AgainstAnAbsentServer_ChecksFailAndClientInitLetsTheErrorThrough()
        {
            using (new ScopeFile(ScopeFile.Local()))
            {
                SyncController c = NewController();
                Assert.True(c.LoadConfig());
                Assert.False(c.CheckServerConnect());
                Assert.False(c.CheckClientConnect());
                // A SqlException; on a pool thread where Mono's WCF left a completed
                // TransactionScope, Open throws InvalidOperationException instead.
                Assert.ThrowsAny<Exception>(() => c.ClientInit());
                // EndsWith checks that the foreign key tip was the last one raised before the
                // exception.
                Assert.EndsWith("暂时禁止客户端所有表的外键约束...", Tips);
            }
        }

        [Fact]
        public void BcpCopy_FailsWithATipWhenAStepFails()
        {
            SyncController c = NewController();
            // Both ends point at the unreachable server, so a step fails and BcpCopy returns false
            // with a tip that names the table. The controller is never loaded here and only
            // receives the tips.
            Assert.False(SyncHelper.BcpCopy(ScopeFile.Absent, ScopeFile.Absent, "Customer", c));
            Assert.Contains("\tBcpCopy Customer 出错", Tips);
        }

        [Fact]
        public void BcpExport_PassesATableNameWithASpaceAsOneArgument()
        {
            // A bcp of this test's on the PATH that prints each argument on a line of its own.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The script prints each argument on its own line, so a table name split at its space
            // would show up as two lines.
            File.WriteAllText(Path.Combine(dir, "bcp"), "#!/bin/sh\nprintf '%s\\n' \"$@\"\n");
            // chmod and the colon separator in PATH make this test depend on a Unix-like system.
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(dir, "bcp")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // Putting the folder first makes this bcp win over any other on the PATH; finally
            // restores PATH and removes the folder.
            Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
            try
            {
                // The expected arguments show the connection string split into server, user and
                // password options, and the table qualified as database.dbo.table.
                Assert.Equal(new[] { "db.dbo.Order Line", "out", "/tmp/a b.bcp", "-N", "-S", "127.0.0.1,1", "-U", "sa", "-P", "pw" },
                    SchemaHelper.BcpExport(ScopeFile.Absent, "Order Line", "/tmp/a b.bcp").TrimEnd('\n').Split('\n'));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(dir, true);
            }
        }
    }
}

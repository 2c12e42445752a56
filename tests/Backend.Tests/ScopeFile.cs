/*
 * Writes a chosen scope.xml for the length of a using block. Dispose then rewrites the earlier
 * content, or deletes the file if none existed before. Local builds the XML that the sync
 * controller loads: Config key/value rows with DES-encoded connection strings, two scopes, two
 * Sales tables and one hidden column.
 */
using System;
using System.IO;
using DBHelper;
using MyHelper;

namespace Backend.Tests
{
    /// <summary>
    /// Puts a scope.xml beside the program for one test and puts back what was there.
    /// </summary>
    public sealed class ScopeFile : IDisposable
    {
        /// <summary>
        /// A server on this machine where nothing listens, given up on after two seconds.
        /// </summary>
        public const string Absent = "Data Source=127.0.0.1,1;Initial Catalog=db;User ID=sa;Password=pw;Connect Timeout=2";

        /// <summary>
        /// This is resolved once per process, and every instance reads and writes the same path, so
        /// tests that use it must not run at the same time.
        /// </summary>
        public static readonly string Path = PathHelper.GetBinFileName("scope.xml");
        readonly string m_Saved;

        public ScopeFile(string content)
        {
            // null records that no file existed, which tells Dispose to delete the file instead of
            // rewriting it.
            m_Saved = File.Exists(Path) ? File.ReadAllText(Path) : null;
            // null content removes any existing file, for tests of the missing-file case.
            if (content == null) File.Delete(Path);
            else File.WriteAllText(Path, content);
        }

        public static string Local(string mode = "local")
        {
            // The client string differs from the server string only by swapping db for client. The
            // Empty scope has no tables, and the two Sales tables are sorted 1 and 2.
            return "<?xml version=\"1.0\" standalone=\"yes\"?>\n<ScopeDataSet>\n"
                + Config("ConnectionStringMode", mode)
                + Config("ServerConnectionString", DataHelper.DesEncode(Absent))
                + Config("ClientConnectionString", DataHelper.DesEncode(Absent.Replace("db", "client")))
                + Config("Interval", "30")
                + "  <Scopes><scope_name>Sales</scope_name></Scopes>\n"
                + "  <Scopes><scope_name>Empty</scope_name></Scopes>\n"
                + "  <ScopeTables><scope_name>Sales</scope_name><table_name>Customer</table_name><table_sort>1</table_sort></ScopeTables>\n"
                + "  <ScopeTables><scope_name>Sales</scope_name><table_name>Order Line</table_name><table_sort>2</table_sort></ScopeTables>\n"
                + "  <ScopeTableHide><scope_name>Sales</scope_name><table_name>Customer</table_name><column_name>Phone</column_name><column_value>***</column_value></ScopeTableHide>\n"
                + "</ScopeDataSet>\n";
        }

        static string Config(string key, string value)
        {
            // Values are concatenated without XML escaping, so they must not hold markup
            // characters.
            return "  <Config><Key>" + key + "</Key><Value>" + value + "</Value></Config>\n";
        }

        public void Dispose()
        {
            if (m_Saved == null) File.Delete(Path);
            else File.WriteAllText(Path, m_Saved);
        }
    }
}

/*
 * Tests the schema and sync helpers: column type strings and their SqlDbType mapping, schema lists
 * that fail against a server that does not answer, password decoding, keyed row lookup, DES round
 * trips, and the SQL scripts filled from table tokens. Column builds a one-row DataTable with the
 * columns that ColumnSchema reads, so schema objects can be made without a server.
 * ScopeFile.Absent is the connection string throughout, so any call that reaches the database
 * throws within its two-second timeout.
 */
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using DBHelper;
using SqlSyncUtility;
using Xunit;

namespace Backend.Tests
{
    public class SchemaTests
    {
        /// <summary>
        /// Each call builds a new table, so each returned DataRow belongs to its own DataTable.
        /// PRECISION and SCALE are typed int so the helpers read numbers, and both default to 0 for
        /// types that take no size.
        /// </summary>
        static DataRow Column(string name, string type, int precision = 0, int scale = 0)
        {
            DataTable t = new DataTable();
            t.Columns.Add("COLUMN_NAME");
            t.Columns.Add("TYPE_NAME");
            t.Columns.Add("PRECISION", typeof(int));
            t.Columns.Add("SCALE", typeof(int));
            return t.Rows.Add(name, type, precision, scale);
        }

        [Fact]
        public void ColumnTypes_AreWrittenWithTheirSizesAndMappedToSqlDbTypes()
        {
            // Sizes come from PRECISION and SCALE: nvarchar with 50 gives nvarchar(50), decimal
            // with 18 and 2 gives decimal(18,2), and a type that carries identity keeps its text.
            Assert.Equal("nvarchar(50)", SchemaHelper.GetColumnSqlType(Column("a", "nvarchar", 50)));
            Assert.Equal("decimal(18,2)", SchemaHelper.GetColumnSqlType(Column("a", "decimal", 18, 2)));
            Assert.Equal("int identity", SchemaHelper.GetColumnSqlType(Column("a", "int identity")));
            // The NoIdentity form removes the identity suffix, and a type that is already sized
            // passes through unchanged.
            Assert.Equal("int", SchemaHelper.GetColumnSqlTypeNoIdentity("int identity"));
            Assert.Equal("varchar(10)", SchemaHelper.GetColumnSqlTypeNoIdentity("varchar(10)"));

            TableSchema table = new TableSchema(ScopeFile.Absent, "Order Line");
            // The space in the name becomes an underscore in NameNoSpace, and the empty
            // parentheses in "int() identity" are dropped from SqlType.
            ColumnSchema key = new ColumnSchema(table, Column("Line Id", "int() identity"));
            Assert.Equal("Line_Id", key.NameNoSpace);
            Assert.Equal("int identity", key.SqlType);
            Assert.Equal("int", key.SqlTypeNoIdentity);
            ColumnSchema price = new ColumnSchema(table, Column("Price", "numeric", 18, 2));
            Assert.Equal("numeric(18,2)", price.SqlTypeNoIdentity);
            // By these asserts numeric maps to Decimal, sysname to NChar and xml to NVarChar.
            Assert.Equal(SqlDbType.Decimal, SchemaHelper.GetTableColumnSqlDbType(price));
            Assert.Equal(SqlDbType.NChar, SchemaHelper.GetTableColumnSqlDbType(new ColumnSchema(table, Column("n", "sysname"))));
            Assert.Equal(SqlDbType.NVarChar, SchemaHelper.GetTableColumnSqlDbType(new ColumnSchema(table, Column("x", "xml"))));
        }

        [Fact]
        public void SchemaLists_ThatFailedToLoadAreReadAgain()
        {
            // The second read must ask the server again rather than give an empty list.
            DatabaseSchema db = new DatabaseSchema(ScopeFile.Absent);
            // Both reads must throw. A list cached empty after the first failure would make the
            // second read return quietly.
            Assert.ThrowsAny<System.Exception>(() => db.Tables);
            Assert.ThrowsAny<System.Exception>(() => db.Tables);
            TableSchema table = new TableSchema(ScopeFile.Absent, "Order Line");
            // The key and update column lists of TableSchema follow the same rule and reach the
            // server when first read.
            Assert.ThrowsAny<System.Exception>(() => table.PrimaryKeyColumns);
            Assert.ThrowsAny<System.Exception>(() => table.UpdateColumns);
        }

        [Fact]
        public void PowerBuilderPasswords_AreReversedHexEndingInZeros()
        {
            // Each case asserts the decoded text, and null gives an empty string rather than an
            // exception.
            Assert.Equal("cba", SyncHelper.DecodePowerBuilderPassword("61626300"));
            Assert.Equal("Pw1", SyncHelper.DecodePowerBuilderPassword("31775000"));
            Assert.Equal("", SyncHelper.DecodePowerBuilderPassword(null));
            // A lone space becomes an underscore, which matches the Line_Id result above.
            Assert.Equal("_", SyncHelper.GetNameNoSpace(" "));
        }

        [Fact]
        public void DataHelper_ReadsKeyedRowsAndRoundTripsDes()
        {
            DataTable config = new DataTable();
            config.Columns.Add("Key");
            config.Columns.Add("Value");
            config.Rows.Add("Interval", "30");
            // GetRowField finds the row whose Key column holds the given value and returns its
            // Value column. With no match it returns an empty string, not null.
            Assert.Equal("30", DataHelper.GetRowField(config, "Key", "Interval", "Value"));
            Assert.Equal("", DataHelper.GetRowField(config, "Key", "Missing", "Value"));

            // Encoding must change the text and decoding must give it back. Input that is not
            // base64 fails with FormatException.
            string encoded = DataHelper.DesEncode(ScopeFile.Absent);
            Assert.NotEqual(ScopeFile.Absent, encoded);
            Assert.Equal(ScopeFile.Absent, DataHelper.DesDecode(encoded));
            Assert.Throws<System.FormatException>(() => DataHelper.DesDecode("not base64!"));
        }
    
        [Fact]
        public void TableScripts_SelectHiddenColumnsAsTheirValueAndQuoteNames()
        {
            // The ] in the table name checks bracket quoting: scripts must double it, as in
            // [Cust]]omer].
            TableSchema table = new TableSchema(ScopeFile.Absent, "Cust]omer");
            ColumnSchema id = new ColumnSchema(table, Column("Id", "int identity"));
            List<ColumnSchema> columns = new List<ColumnSchema>
            {
                id, new ColumnSchema(table, Column("Phone", "nvarchar", 20)), new ColumnSchema(table, Column("Full Name", "nvarchar", 50))
            };
            BindingFlags field = BindingFlags.NonPublic | BindingFlags.Instance;
            // The private fields are set directly so the scripts can be filled without a server.
            // The field names must match those in TableSchema, or GetField returns null and the
            // test throws.
            typeof(TableSchema).GetField("m_PrimaryKeyColumns", field).SetValue(table, new List<ColumnSchema> { id });
            typeof(TableSchema).GetField("m_UpdateColumns", field).SetValue(table, columns);

            DataTable hide = new DataTable();
            foreach (string c in new[] { "scope_name", "table_name", "column_name", "column_value" })
                hide.Columns.Add(c);
            // Only this row matches both the Sales scope and this table, so only Phone is hidden.
            // Its value it's checks that quotes are doubled in the N'' literal.
            hide.Rows.Add("Sales", "Cust]omer", "Phone", "it's");
            hide.Rows.Add("Other", "Cust]omer", "Full Name", "x");
            hide.Rows.Add("Sales", "Orders", "Full Name", "x");
            Dictionary<string, string> tokens = SyncHelper.GetTableTokens(table, SyncHelper.GetHiddenColumns(hide, "Sales", "Cust]omer"));
            // Proc is set by hand so the CREATE PROCEDURE line has a known name.
            tokens["Proc"] = "[p]";

            string select = SyncHelper.Fill(ResourceScript.SelectChanges, tokens);
            // A hidden column is selected as its literal value under its own name. Other columns
            // come from c, while the key and the tombstone flag come from the tracking table t.
            Assert.Contains("SELECT t.[Id], N'it''s' AS [Phone], c.[Full Name], t.sync_row_is_tombstone,", select);
            Assert.Contains("FROM [Cust]]omer] c RIGHT JOIN [Cust]]omer_Tracking] t ON c.[Id] = t.[Id]", select);

            string update = SyncHelper.Fill(ResourceScript.ApplyUpdate, tokens);
            // Parameters use the underscore form. The hidden Phone column is still a parameter but
            // is never assigned in the UPDATE.
            Assert.Contains("CREATE PROCEDURE [p] @Id int, @Phone nvarchar(20), @Full_Name nvarchar(50), @sync_min_timestamp bigint", update);
            Assert.Contains("UPDATE c SET c.[Full Name] = @Full_Name", update);
            Assert.DoesNotContain("[Phone] =", update);

            string insert = SyncHelper.Fill(ResourceScript.ApplyInsert, tokens);
            // The identity key column makes the insert script turn IDENTITY_INSERT on.
            Assert.Contains("SET IDENTITY_INSERT [Cust]]omer] ON", insert);
            Assert.Contains("INSERT INTO [Cust]]omer] ([Id], [Phone], [Full Name]) VALUES (@Id, @Phone, @Full_Name)", insert);
            // Carriage returns are removed so the check holds whatever line endings the script
            // resource has.
            Assert.Contains("CREATE TABLE [Cust]]omer_Tracking] (\n    [Id] int NOT NULL,", SyncHelper.Fill(ResourceScript.CreateTracking, tokens).Replace("\r", ""));
        }
    }
}

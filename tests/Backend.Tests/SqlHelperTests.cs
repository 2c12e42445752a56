/*
 * Checks SqlHelper string building: adding a WHERE prefix, splicing conditions into a query after
 * from, joining conditions, and building connection strings and showing them with the password
 * masked.
 */
using System.Data.SqlClient;
using MyHelper;
using Xunit;

namespace Backend.Tests
{
    public class SqlHelperTests
    {
        [Fact]
        public void SQLGetWhere_PrefixesWhereOnlyWhereItIsMissing()
        {
            // Null or blank input gives an empty string. Other input is trimmed; an existing WHERE
            // is kept as written, and otherwise a lowercase where is put in front.
            Assert.Equal("", SqlHelper.SQLGetWhere(null));
            Assert.Equal("", SqlHelper.SQLGetWhere("   "));
            Assert.Equal("WHERE a=1", SqlHelper.SQLGetWhere(" WHERE a=1 "));
            Assert.Equal("where a=1 and b=2", SqlHelper.SQLGetWhere("  a=1 and b=2 "));
            Assert.Equal("where id=1", SqlHelper.SQLGetWhere("id=1"));
        }

        [Fact]
        public void SQLComboWhere_SplicesAfterFromWithAndOrOr()
        {
            // The first condition adds where after the table. Once where is present, later
            // conditions join with and or or, and an empty condition leaves the query unchanged.
            string sql = SqlHelper.SQLComboWhereAnd("select * from t", "a=1");
            Assert.Equal("select * from t where a=1", sql);
            Assert.Equal("select * from t where a=1 and b=2", SqlHelper.SQLComboWhereAnd(sql, "b=2"));
            Assert.Equal("select * from t where a=1 or b=2", SqlHelper.SQLComboWhereOr(sql, "b=2"));
            Assert.Equal("select * from t", SqlHelper.SQLComboWhereOr("select * from t", ""));
            // The search for "from" is case-sensitive.
            Assert.Equal("SELECT * FROM t", SqlHelper.SQLComboWhereAnd("SELECT * FROM t", "a=1"));
        }

        [Fact]
        public void SQLAppendWhere_JoinsNonEmptyConditions()
        {
            Assert.Equal("a=1 and b=2", SqlHelper.SQLAppendWhere("a=1", "b=2"));
            Assert.Equal("a=1", SqlHelper.SQLAppendWhere("a=1", null));
            Assert.Null(SqlHelper.SQLAppendWhere("", null));
        }

        [Fact]
        public void ConnectionStrings_AreBuiltAndShownWithoutThePassword()
        {
            // Integrated security ignores the user and password. Otherwise the short
            // server/database/uid/pwd form is written.
            Assert.Equal("Data Source=srv;Initial Catalog=db;Integrated Security=True",
                SqlHelper.BuildConnectionString(true, "srv", "db", "u", "p"));
            string sql = SqlHelper.BuildConnectionString(false, "srv", "db", "u", "secret");
            Assert.Equal("server=srv;database=db;uid=u;pwd=secret;", sql);
            // A password that contains a semicolon must parse back as one value, so the built
            // string has to quote it.
            SqlConnectionStringBuilder built = new SqlConnectionStringBuilder(SqlHelper.BuildConnectionString(false, "srv", "db", "u", "pa;ss"));
            Assert.Equal("pa;ss", built.Password);

            // The shown form is rebuilt in builder syntax with Password=*. With integrated
            // security the password is left out, even when one was given.
            string shown = SqlHelper.GetConnectStringWithoutPass(sql);
            Assert.Equal("Data Source=srv;Initial Catalog=db;Integrated Security=False;User ID=u;Password=*", shown);
            Assert.Equal("Data Source=srv;Initial Catalog=db;Integrated Security=True",
                SqlHelper.GetConnectStringWithoutPass(new SqlConnectionStringBuilder("Data Source=srv;Initial Catalog=db;Integrated Security=True;Password=x")));
        }
    }
}

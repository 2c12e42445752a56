/*
 * Static, stateless helpers for hand-built SQL and SQL Server connection strings. SQLGetWhere and
 * SQLAppendWhere work on bare condition text, SQLComboWhereAnd and SQLComboWhereOr splice a
 * condition onto a full statement, and the remaining methods build a connection string or rebuild
 * one for display with the password hidden.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;

namespace MyHelper
{
    public class SqlHelper
    {
        /// <summary>
        /// 返回SQL语句的查询条件
        /// </summary>
        /// <param name="strWehre">查询条件的代码</param>
        /// <returns>查询条件</returns>
        public static string SQLGetWhere(string strWhere)
        {
            // Null or whitespace-only input falls through to this empty string, so callers can
            // append the result unconditionally.
            string strReturn = "";
            if (strWhere != null)
            {
                strReturn = strWhere.Trim();
                if (strReturn  .Length  >0)
                {
                    if (strReturn.Length > 5)
                    {
                        // Only the first five characters are lowercased and compared, so "WHERE
                        // a=1" is returned unchanged, while "  a=1 and b=2 " becomes "where a=1
                        // and b=2" and a short "id=1" takes the else branch below.
                        if (strReturn.Substring(0, 5).ToLower() == "where")
                        { 
                    
                        }
                        else
                        {
                            strReturn = "where " + strReturn;
                        }
                    }
                    else
                    {
                        strReturn = "where " + strReturn;
                    }
                }
            }
            return strReturn;
        }

        /// <summary>
        /// 在SQL语句中组合查询条件
        /// </summary>
        /// <param name="strSQL">执行查询的SQL语句(查询条件之前的部分)</param>
        /// <param name="strWehre">组合查询条件的表达式(前面不含Where)</param>
        ///<returns>组合过的SQL语句</returns>
        public static string SQLComboWhereAnd(string strSQL, string strWhere)
        {
            //---初始化---
            StringBuilder strbDealSQL = new StringBuilder(strSQL);
            //---如果传递来的查询条件不是空则组合进去---
            if (strWhere != null && strWhere.Length > 0 && strSQL.IndexOf("from") > 0)
            {
                // Reached only for a non-empty condition and a statement containing lowercase
                // "from" anywhere but position 0; the search is case-sensitive, so "SELECT * FROM
                // t" returns unchanged. Example: "select * from t" with "a=1" gives "select * from
                // t where a=1", and that result with "b=2" gives "... where a=1 and b=2".
                if (strSQL.IndexOf("where") > 0)
                {
                    strbDealSQL.Append(" and "); 
                }
                else
                {
                    strbDealSQL.Append(" where ");
                }
                
                strbDealSQL.Append(strWhere);
            }

            return strbDealSQL.ToString();
        }

        /// <summary>
        /// 数据库查询条件组合
        /// </summary>
        public static string SQLAppendWhere(string strWhere1, string strWhere2)
        {
            // Two non-empty conditions give "a=1 and b=2". A lone first condition comes back by
            // itself, and an empty or null first argument returns the second exactly as passed,
            // null included.
            string strReturn = "";

            if ((strWhere1!=null) && strWhere1.Length>0)
            {
                //如果第一好条件不为空
                //就查看第二个条件是否为空
                if ( (strWhere2!=null) && strWhere2.Length>0)
                {
                    //如果第二个条件和第一个条件都不为空
                    strReturn = strWhere1 + " and " + strWhere2;
                }
                else
                {
                    //如果只是第一个条件
                    strReturn = strWhere1;
                }
            }
            else
            {
                //如果第一个条件为空
                strReturn = strWhere2;
            }//end of if(strWhere1.Length>0)
            return strReturn;
        }

        /// <summary>
        /// 在SQL语句中组合查询条件
        /// </summary>
        /// <param name="strSQL">执行查询的SQL语句(查询条件之前的部分)</param>
        /// <param name="strWehre">组合查询条件的表达式(前面不含Where)</param>
        ///<returns>组合过的SQL语句</returns>
        public static string SQLComboWhereOr(string strSQL, string strWhere)
        {
            //---初始化---
            StringBuilder strbDealSQL = new StringBuilder(strSQL);
            //---如果传递来的查询条件不是空则组合进去---
            if (strWhere != null && strWhere.Length > 0 && strSQL.IndexOf("from") > 0)
            {
                // Same gating and search as SQLComboWhereAnd, but an existing "where" gets " or ",
                // so "select * from t where a=1" with "b=2" becomes "select * from t where a=1 or
                // b=2".
                if (strSQL.IndexOf("where") > 0)
                {
                    strbDealSQL.Append(" or ");
                }
                else
                {
                    strbDealSQL.Append(" where ");
                }
                
                strbDealSQL.Append(strWhere);
            }

            return strbDealSQL.ToString();
        }

	    /// <summary>
	    /// Builds a SQL Server connection string.
	    /// </summary>
	    /// <param name="bIntegrated">Use windows integrated security</param>
	    /// <param name="strIP">Server IP</param>
	    /// <param name="strDB">Database name</param>
	    /// <param name="strUser">User ID</param>
	    /// <param name="strPass">Password</param>
	    /// <returns>constring</returns>
	    public static string BuildConnectionString(bool bIntegrated,string strIP,string strDB,string strUser , string strPass) 
	    {
            // Integrated security ignores strUser and strPass. Otherwise the
            // server/database/uid/pwd keywords are used, which SqlConnectionStringBuilder also
            // accepts; there a value holding a separator or quote is quoted, as the builder does.
            if (bIntegrated == true )
            {
                return string.Format("Data Source={0};Initial Catalog={1};Integrated Security=True", strIP, strDB);
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                DbConnectionStringBuilder.AppendKeyValuePair(sb, "server", strIP);
                DbConnectionStringBuilder.AppendKeyValuePair(sb, "database", strDB);
                DbConnectionStringBuilder.AppendKeyValuePair(sb, "uid", strUser);
                DbConnectionStringBuilder.AppendKeyValuePair(sb, "pwd", strPass);
                return sb.Append(";").ToString();
            }
	    }



        /// <summary>
        /// 只返回不带什么密码的连接(用于显示在界面上) 
        /// </summary>
        /// <param name="sb">连接字符串生成器</param>
        /// <returns>连接字符串</returns>
        public static string GetConnectStringWithoutPass(SqlConnectionStringBuilder sb)
        {
            //思考了半天，VS字串操作不方便，不朴素，还不如用ADONET2的新的ConnectString类
            if (sb.IntegratedSecurity == true )
            {
                // Only server, database and user ID are copied, so every other setting in sb is
                // dropped from the display string.
                return string.Format("Data Source={0};Initial Catalog={1};Integrated Security=True", sb.DataSource, sb.InitialCatalog);
            }
            else
            {
                // The password is always shown as a single "*", whatever its length.
                return string.Format("Data Source={0};Initial Catalog={1};Integrated Security=False;User ID={2};Password=*", sb.DataSource, sb.InitialCatalog, sb.UserID);
            }
        }
        /// <summary>
        /// Parses connStr with SqlConnectionStringBuilder, which throws on malformed text, then
        /// masks it as the overload above does.
        /// </summary>
        public static string GetConnectStringWithoutPass(string connStr)
        {
            //思考了半天，VS字串操作不方便，不朴素，还不如用ADONET2的新的ConnectString类
            SqlConnectionStringBuilder sb =new SqlConnectionStringBuilder(connStr);

            if (sb.IntegratedSecurity == true)
            {
                return string.Format("Data Source={0};Initial Catalog={1};Integrated Security=True", sb.DataSource, sb.InitialCatalog);
            }
            else
            {
                return string.Format("Data Source={0};Initial Catalog={1};Integrated Security=False;User ID={2};Password=*", sb.DataSource, sb.InitialCatalog, sb.UserID);
            }
        }
    }
}

/*
 * Shared string constants: the default log file name, type and source used by LogHelper, and key
 * names for SQL connection and login settings.
 */
namespace MyHelper
{
    public class MyConst
    {
        /// <summary>
        /// Log 文件名称
        /// </summary>
        public const string LOG_NAME_DEFAULT = "log";
        /// <summary>
        /// Empty defaults make MyLogFile omit the type and source columns.
        /// </summary>
        public const string LOG_TYPE_DEFAULT = "";
        public const string LOG_SOURCE_DEFAULT = "";

        /// <summary>
        /// sql config section , connectiong params
        /// </summary>
        public const string KEY_SQL_IP = "SqlIp";
        public const string KEY_SQL_USER = "SqlUser";
        public const string KEY_SQL_PASS = "SqlPass";
        public const string KEY_SQL_DB = "SqlDB";
        public const string KEY_SQL_INTEGRATED = "Integrated";  //datatype bool
        /// <summary>
        /// Key for a full connection string, separate from the individual parameter keys above.
        /// </summary>
        public const string KEY_SQL_CONNECTION_STRING = "SqlConnectionString";

        #region  注册信息
        /// <summary>
        /// 登录信息
        /// </summary>
        public const string KEY_LOGIN_SAVE = "loginsave";
        public const string KEY_LOGIN_USER = "loginuser";
        public const string KEY_LOGIN_PASS = "loginpass";
        #endregion
    }
}

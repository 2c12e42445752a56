/*
 * Gives static shortcuts to one lazily created MyLog instance. Each Log overload fills an omitted
 * name, type or source with the MyConst default and hands the entry to that instance, which writes
 * it on its background thread.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Threading;

namespace MyHelper
{
    public class LogHelper
    {
        public static MyLog LogInstance
        {
            get
            {
                if (m_log == null)
                {
                    // The root is the application base directory combined with the app domain
                    // friendly name plus ".log", for example "Tool.exe.log"; MyLogFile uses it as
                    // a directory and creates monthly subfolders inside it.
                    string s = AppDomain.CurrentDomain.BaseDirectory;
                    string m = AppDomain.CurrentDomain.FriendlyName;
                    string strLogRoot = Path.Combine(s, m + ".log");

                    // Only the first of callers that get here at once sets the instance.
                    Interlocked.CompareExchange(ref m_log, new MyLog(strLogRoot), null);
                }
                return m_log;
            }
        }

        /// <summary>
        /// 模块名称
        /// </summary>
        /// <returns></returns>
        public static string GetMuduleName()
        {
            // Same friendly name that LogInstance uses to build the log root.
            return AppDomain.CurrentDomain.FriendlyName;
        }

        /// <summary>
        /// 关闭记录
        /// </summary>
        static public void LogClose()
        {
            // Closing stops the background writer and closes every open file; before the first Log
            // call no instance exists and nothing happens.
            if (m_log != null)
            {
                m_log.Close();
            }
        }

        /// <summary>
        /// 在日志文件中添加一条记录
        /// 信息字符串
        /// </summary>
        static public void Log(string strLog)
        {
            // The default type and source are empty, so MyLogFile writes only the time and the
            // message.
            LogInstance.Log(MyConst.LOG_NAME_DEFAULT, MyConst.LOG_TYPE_DEFAULT, MyConst.LOG_SOURCE_DEFAULT, strLog);
        }

        /// <summary>
        /// 记录日志
        /// 信息类型字符串
        /// 信息字符串
        /// </summary>
        static public void Log(string strType, string strLog)
        {
            LogInstance.Log(MyConst.LOG_NAME_DEFAULT, strType, MyConst.LOG_SOURCE_DEFAULT, strLog);
        }

        /// <summary>
        /// 记录日志
        /// 日志文件前缀名字
        /// 信息类型字符串
        /// 信息字符串
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="strType"></param>
        /// <param name="strLog"></param>
        static public void Log(string strName, string strType, string strLog)
        {
            LogInstance.Log(strName, strType, MyConst.LOG_SOURCE_DEFAULT, strLog);
        }

        static public void Log(string strName, string strType, string strSource, string strLog)
        {
            LogInstance.Log(strName, strType, strSource, strLog);
        }

        /// <summary>
        /// log 字符串集合
        /// </summary>
        /// <param name="strLog">主字符串</param>
        /// <param name="listLog">字符串集合</param>
        static public void Log(string strLog,string[] listLog)
        {
            // Example: "Head" with {"a","b"} becomes "Head\r\n\ta\r\n\tb\r\n", each item on its
            // own tab-indented line; a null list logs just the header.
            StringBuilder sb = new StringBuilder(strLog);
            if (listLog != null)
            {
                sb.Append("\r\n");
                foreach (string s in listLog)
                {
                    sb.Append("\t");
                    sb.Append(s);
                    sb.Append("\r\n");
                }
            }
            LogInstance.Log(MyConst.LOG_NAME_DEFAULT, MyConst.LOG_TYPE_DEFAULT, MyConst.LOG_SOURCE_DEFAULT, sb.ToString());
        }

        static private MyLog m_log = null;
    }
}

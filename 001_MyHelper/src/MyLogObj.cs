/*
 * Holds one queued log entry: the creation time taken from the local clock, plus the log name that
 * selects the file, and the type, source and message text.
 */
using System;

namespace MyHelper
{
    public class MyLogObj
    {
        public MyLogObj(string strName, string strType, string strSource, string strLog)
        {
            LogTime = DateTime.Now;
            LogName = strName;
            LogType = strType;
            LogSource = strSource;
            Log = strLog;
        }

        public DateTime LogTime;
        public string LogName;
        public string LogType;
        public string LogSource;
        public string Log;
    }
}

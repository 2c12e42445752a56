/*
 * Writes entries for one log name to a daily file "<name><yyyyMMdd>.log" in a "<yyyyMM>" folder
 * under the root, appending with the system ANSI encoding. Each write checks the date and reopens
 * the file when the day changes; each line is the time, the optional type and source, and the
 * message, flushed at once.
 */
using System;
using System.Text;
using System.IO;

namespace MyHelper
{
    public class MyLogFile : IDisposable
    {
        string m_Name;
        string m_Root;
        string m_Date;    //yyyyMMdd

        public MyLogFile(string strName, string strRoot)
        {
            m_Name = strName;
            m_Root = strRoot;
            OpenLogFile();
        }

        void OpenLogFile()
        {
            // Directory creation errors are ignored; if the folders are missing, opening the
            // writer below fails and the file stays closed.
            if (!Directory.Exists(m_Root))
            {
                try
                {
                    Directory.CreateDirectory(m_Root);
                }
                catch { }
            }
            string s = DateTime.Now.ToString("yyyyMM");
            s = Path.Combine(m_Root, s);
            if (!Directory.Exists(s))
            {
                try
                {
                    Directory.CreateDirectory(s);
                }
                catch { }
            }

            m_Date = DateTime.Now.ToString("yyyyMMdd");
            string f = m_Name + m_Date + ".log";
            f = Path.Combine(s, f);
            try
            {
                m_sw = new StreamWriter(f, true, Encoding.Default);
            }
            catch
            {
                // With no writer, WriteLog drops entries until the next day change tries to open a
                // file again.
                m_sw = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        public void Close()
        {
            if (m_sw != null)
            {
                // Marks the end of the session with a time-stamped "Log Close" line before
                // releasing the file.
                m_sw.Write(DateTime.Now.ToString("HH:mm:ss"));
                m_sw.Write("\t----");
                m_sw.Write("\t");
                m_sw.WriteLine("Log Close");
                m_sw.Close();
                m_sw = null;
            }
        }

        public void WriteLog(MyLogObj obj)
        {
            string d = DateTime.Now.ToString("yyyyMMdd");
            // Compares against the day the file was opened, so the first entry after midnight
            // closes the old file and starts a new one, and a new month also gets a new folder.
            if (d != m_Date)
            {
                Close();
                OpenLogFile();
            }
            if (m_sw != null)
            {
                m_sw.Write(DateTime.Now.ToString("HH:mm:ss"));
                m_sw.Write("\t");
                if (obj.LogType != null && obj.LogType.Length > 0)
                {
                    m_sw.Write(obj.LogType);
                    m_sw.Write("\t");
                }
                if (obj.LogSource != null && obj.LogSource.Length>0)
                {
                    m_sw.Write(obj.LogSource);
                    m_sw.Write("\t");
                }
                m_sw.WriteLine(obj.Log);
                m_sw.Flush();
            }
        }

        StreamWriter m_sw = null;
    }
}

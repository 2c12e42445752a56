/*
 * Queues log entries from any thread and writes them on one background thread. Log enqueues under
 * the queue lock, starts the thread on first use (and again after Close) and signals an
 * AutoResetEvent; the thread wakes, drains the queue and passes each entry to a MyLogFile kept per
 * log name. Close lets the thread write what is queued and stop, then closes the files and
 * discards entries queued after that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Threading;
using System.Diagnostics;

namespace MyHelper
{
    #region MyLog class
    /// <summary>
    /// 记录日志信息
    /// </summary>
    public class MyLog : IDisposable
    {
        public MyLog(string strLogRoot)
        {
            m_LogRoot = strLogRoot;

            m_queue = new Queue();
            m_files = new Hashtable();
            m_event = new AutoResetEvent(false);
        }

        private void StartThread()
        {
            // Under the queue's lock, so that callers logging at once start one thread; a log
            // that was closed runs again.
            lock (m_queue.SyncRoot)
            {
                if (m_thread == null)
                {
                    m_running = true;
                    m_thread = new Thread(ThreadLog);
                    // Background thread, so it does not keep the process alive if Close is never
                    // called.
                    m_thread.IsBackground = true;
                    m_thread.Start(this);
                }
            }
        }

        public virtual void Dispose()
        {
            Close();
        }

        public void Close()
        {
            EndThread();

            foreach (DictionaryEntry d in m_files)
            {
                MyLogFile f = (MyLogFile)d.Value;
                f.Close();
            }
            m_files.Clear();
            m_queue.Clear();
        }

        public void EndThread()
        {
            // The thread clears m_thread as it leaves, so the field is read once.
            Thread thread = m_thread;
            if (thread != null)
            {
                m_running = false;
                m_event.Set();
                // Waits up to five seconds for the thread to leave its loop before aborting
                // it.
                if (!thread.Join(5000))
                {
                    thread.Abort();
                }
                m_thread = null;
            }
        }

        bool m_running = true;
        Thread m_thread = null;

        public static void ThreadLog(object para)
        {
            MyLogObj obj = null;
            MyLog log = (MyLog)para;
            Debug.WriteLine("log thread run");

            while (log.m_running)
            {
                // An AutoResetEvent merges several Set calls made before the thread wakes into one
                // wake-up, so the inner loop drains the whole queue rather than one entry per
                // signal.
                if (log.m_event.WaitOne())
                {
                    // Re-checked after waking so the signal sent by EndThread ends the loop; what
                    // is still queued then is written below.
                    if (log.m_running)
                    {
                        obj = log.GetLogObject();
                        while (obj != null)
                        {
                            log.WriteLog(obj);
                            obj = log.GetLogObject();
                        }
                    }
                }
            }
            // Entries queued before Close are written before the thread ends.
            for (obj = log.GetLogObject(); obj != null; obj = log.GetLogObject())
                log.WriteLog(obj);
            log.m_thread = null;
            Debug.WriteLine("log thread exit");
        }

        void WriteLog(MyLogObj obj)
        {
            if (obj == null) return;
            // Files are opened lazily, one per log name, on the first entry with that name; only
            // the writer thread reaches this method.
            MyLogFile f = (MyLogFile)m_files[obj.LogName];
            if (f == null)
            {
                lock (m_files.SyncRoot)
                {
                    f = new MyLogFile(obj.LogName, m_LogRoot);
                    m_files[obj.LogName] = f;
                }
            }
            if (f != null)
            {
                f.WriteLog(obj);
            }
        }

        MyLogObj GetLogObject()
        {
            MyLogObj o = null;
            // The queue is shared between callers and the writer thread, so both enqueue and
            // dequeue take its SyncRoot lock.
            lock (m_queue.SyncRoot)
            {
                if (m_queue.Count > 0)
                    o = (MyLogObj)m_queue.Dequeue();
            }
            return o;
        }

        Queue m_queue;
        Hashtable m_files;
        AutoResetEvent m_event;

        string m_LogRoot;

        public virtual void Log(string strName, string strType, string strSource, string strLog)
        {
            StartThread();
            MyLogObj obj = new MyLogObj(strName, strType, strSource, strLog);
            lock (m_queue.SyncRoot)
            {
                m_queue.Enqueue(obj);
            }
            m_event.Set();
        }
    }
    #endregion
}

using System;
using System.IO;
using System.Threading;
using MyHelper;
using Xunit;

namespace Backend.Tests
{
    public class LogHelperTests
    {
        /// <summary>
        /// The daily file of a log name, where MyLogFile puts it under LogHelper's root.
        /// </summary>
        public static string LogFile(string name)
        {
            string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, LogHelper.GetMuduleName() + ".log");
            return Path.Combine(root, DateTime.Now.ToString("yyyyMM"), name + DateTime.Now.ToString("yyyyMMdd") + ".log");
        }

        /// <summary>
        /// The length of the file now, so that a test reads only what it writes after this.
        /// </summary>
        public static long LogLength(string name)
        {
            FileInfo file = new FileInfo(LogFile(name));
            return file.Exists ? file.Length : 0;
        }

        /// <summary>
        /// Waits for the writer thread to put text into the file after its first from bytes, and
        /// returns the file's text from there.
        /// </summary>
        public static string WaitForLog(string name, string text, long from = 0)
        {
            string content = "";
            for (int i = 0; i < 100 && content.IndexOf(text, StringComparison.Ordinal) < 0; i++)
            {
                Thread.Sleep(50);
                string file = LogFile(name);
                if (File.Exists(file))
                    using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (StreamReader r = new StreamReader(stream))
                    {
                        stream.Seek(from, SeekOrigin.Begin);
                        content = r.ReadToEnd();
                    }
            }
            return content;
        }

        [Fact]
        public void Log_WritesEachOverloadToTheDailyFileOfItsName()
        {
            string mark = Guid.NewGuid().ToString("N");
            LogHelper.Log("plain " + mark);
            LogHelper.Log("typed", "with type " + mark);
            LogHelper.Log("Head " + mark, new[] { "a", "b" });
            LogHelper.Log("unit", "T", "named " + mark);
            LogHelper.Log("unit", "T", "S", "sourced " + mark);

            string log = WaitForLog(MyConst.LOG_NAME_DEFAULT, "Head " + mark + "\r\n\ta\r\n\tb");
            Assert.Matches(@"\d\d:\d\d:\d\d\tplain " + mark, log);
            Assert.Contains("\ttyped\twith type " + mark, log);
            Assert.Contains("Head " + mark + "\r\n\ta\r\n\tb\r\n", log);

            string unit = WaitForLog("unit", "sourced " + mark);
            Assert.Contains("\tT\tnamed " + mark, unit);
            Assert.Contains("\tT\tS\tsourced " + mark, unit);
        }

        [Fact]
        public void MyLog_CloseMarksTheEndOfEachFile()
        {
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            MyLog log = new MyLog(root);
            log.Log("close", "", "", "last entry");
            string file = Path.Combine(root, DateTime.Now.ToString("yyyyMM"), "close" + DateTime.Now.ToString("yyyyMMdd") + ".log");
            // Closed at once: what was logged before is written all the same.
            log.Close();

            string[] lines = File.ReadAllLines(file);
            Assert.EndsWith("\tlast entry", lines[0]);
            Assert.EndsWith("\t----\tLog Close", lines[lines.Length - 1]);
            Directory.Delete(root, true);
        }

        [Fact]
        public void MyLog_FirstEntriesFromManyThreadsAreAllWritten()
        {
            // Eight threads make the first entries of a new log at once, fifty times over: a
            // second writer thread would open the file again and lose entries.
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string file = Path.Combine(root, DateTime.Now.ToString("yyyyMM"), "race" + DateTime.Now.ToString("yyyyMMdd") + ".log");
            for (int round = 0; round < 50; round++)
            {
                MyLog log = new MyLog(root);
                Barrier barrier = new Barrier(8);
                Thread[] threads = new Thread[8];
                for (int i = 0; i < threads.Length; i++)
                {
                    threads[i] = new Thread(() => { barrier.SignalAndWait(); log.Log("race", "", "", "entry"); });
                    threads[i].Start();
                }
                foreach (Thread t in threads) t.Join();
                int entries = 0;
                for (int i = 0; i < 40 && entries < 8 * (round + 1); i++)
                {
                    Thread.Sleep(50);
                    if (File.Exists(file))
                        using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                            entries = new StreamReader(stream).ReadToEnd().Split(new[] { "\tentry" }, StringSplitOptions.None).Length - 1;
                }
                log.Close();
                Assert.Equal(8 * (round + 1), entries);
            }
            Directory.Delete(root, true);
        }
    }
}

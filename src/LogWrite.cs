/*
 * Appends one timestamped INFO or ERROR line per call to log.txt in the current working directory.
 */
using System;
using System.IO;

namespace Loger
{
    public class LogWrite
    {
        // Called from pool threads too: one write at a time.
        static readonly object sync = new object();

        public void Info(string text)
        {
            Write("INFO", text);
        }

        public void Error(string text)
        {
            Write("ERROR", text);
        }

        void Write(string level, string text)
        {
            // The lock is static, so all LogWrite instances share it and appends from any thread
            // of this process run one at a time.
            lock (sync)
            {
                File.AppendAllText(Environment.CurrentDirectory + @"\log.txt",
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + level + " " + text + "\r\n");
            }
        }
    }
}

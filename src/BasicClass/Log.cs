using System;
using System.IO;

namespace DCS_100.BasicClass
{
    public static class Log
    {
        private static readonly object _LockObject = new object();

        /// <summary>
        /// Appends a time-stamped line to Log.txt in the program folder.
        /// </summary>
        public static void WriteLogToFile(string message)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log.txt");
            lock (_LockObject)
            {
                File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + message + Environment.NewLine);
            }
        }
    }
}

using System;
using System.IO;

namespace MIRIVO.Cross.Logging
{
    public static class SysLoggingHelper
    {
        private static readonly string LogFile = Path.Combine(Path.GetTempPath(), "RensaBex.log");

        private static readonly object fileLock = new object();

        public static void Log(string message)
        {
            lock (fileLock)
            {
                File.AppendAllText(LogFile, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {message}{Environment.NewLine}");
            }
        }
    }
}

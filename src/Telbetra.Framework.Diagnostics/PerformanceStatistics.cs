using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace Telbetra.Framework.Diagnostics
{
    /// <summary>
    /// Times a module from <see cref="Init"/> to <see cref="Finish"/> and logs the result to Statistics.log beside Statistics.ini.
    /// </summary>
    public static class PerformanceStatistics
    {
        private const String LogFileName = "Statistics.log";

        private static String s_ModuleName;
        private static DateTime s_StartTime;
        private static Stopwatch s_Stopwatch;

        /// <summary>
        /// Starts timing the module.
        /// </summary>
        public static void Init(String moduleName)
        {
            if (moduleName == null)
                throw new ArgumentNullException("moduleName");

            s_ModuleName = moduleName;
            s_StartTime = DateTime.Now;
            s_Stopwatch = Stopwatch.StartNew();
        }

        /// <summary>
        /// Writes the module, its start time and the elapsed milliseconds as one line to the log; does nothing when timing was not started.
        /// </summary>
        public static void Finish()
        {
            if (s_Stopwatch == null)
                return;

            s_Stopwatch.Stop();
            String line = String.Format(CultureInfo.InvariantCulture, "{0}\t{1:yyyy-MM-dd HH:mm:ss.fff}\t{2}",
                s_ModuleName, s_StartTime, s_Stopwatch.ElapsedMilliseconds);
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, LogFileName), line + Environment.NewLine);
            s_Stopwatch = null;
        }
    }
}

using System;
using System.Diagnostics;

namespace Main.Classes
{
    /// <summary>
    /// Writes a time-stamped line to the trace listeners, among them the day's log file that FrmApp
    /// opens in the log folder; each line is flushed so that it is on disk when the program stops.
    /// </summary>
    public static class CustomTrace
    {
        public static void WriteLine(string message)
        {
            Trace.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message);
            Trace.Flush();
        }
    }
}

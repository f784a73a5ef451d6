/*
 * Writes timestamped lines to a daily file per process name under an AppLog folder in the current
 * directory, through one shared instance, and only when the IsTrackActive app setting is true.
 */
namespace LeadCaptureTool
{
    using System;
    using System.IO;
    using System.Configuration;

    internal sealed class Logger
    {
        public bool IsTrackActive = false;
        private static Logger logInstance = null;
        private static readonly object padlock = new object();

        Logger()
        {
        }

        public static Logger GetInstance
        {
            get
            {
                // The lock makes the null check and the creation atomic, so concurrent callers get
                // the same instance.
                lock (padlock)
                {
                    if (logInstance == null)
                    {
                        logInstance = new Logger();
                    }
                    return logInstance;
                }
            }
        }

        public void Log(LogType logType, string strContent, string strProcessName)
        {
            // Convert.ToBoolean turns a missing setting into false, so logging stays off unless
            // the setting is present; text other than true or false throws FormatException to the
            // caller.
            if (Convert.ToBoolean(ConfigurationManager.AppSettings["IsTrackActive"]))
            {
                string folder = Path.Combine(Environment.CurrentDirectory, "AppLog");
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                // There is one file per process name and local date: process HousingLeads writes
                // to HousingLeads_Log_ followed by the yyyy-MM-dd date and .log.
                string fpath = Path.Combine(Environment.CurrentDirectory, "AppLog", strProcessName + "_Log_" + String.Format("{0:yyyy-MM-dd}", DateTime.Now) + ".log");
                // HH is a 24-hour clock, so morning and evening entries stay apart.
                string line = String.Format("{0:yyyy-MM-dd HH:mm:ss} __ {1}", DateTime.Now, logType.ToString() + " : " + strContent);
                if (!File.Exists(fpath))
                {               
                    using (StreamWriter sw = File.CreateText(fpath))
                    {
                        sw.WriteLine(line);
                    }
                }
                else
                {                   
                    using (StreamWriter sw = File.AppendText(fpath))
                    {
                        sw.WriteLine(line);
                    }
                }
            }          
        }          
    }
}

/*
 * Appends timestamped lines to one text log under the configurator base path and keeps a single
 * rotated backup. The static constructor runs before the first use: it reads the log level from
 * the library's configuration, fixes both file names and creates the folder. Every
 * LogMessageOnFile overload funnels into the string overload, which rotates and appends. I/O
 * failures during setup or writing go only to debug output and are not raised to callers.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Diagnostics;

using Custom.Fiscal.RUSProtocolAPI.Enums;
using Custom.Fiscal.RUSProtocolAPI.AppConfig;

namespace Custom.Fiscal.RUSProtocolAPI.Log
{
    public static class AppLog
    {
        #region CONTS
        private const string LOG_FILENAME = "RUSProtocolAPI";
        private const string LOG_FILEEXT = ".txt";
        #endregion CONTS
        #region Members
        /// <summary>
        /// Both paths are built once in the static constructor from LogPath, so assigning LogPath
        /// later does not move the log.
        /// </summary>
        private static string fileName;
        private static string fileNameOLD;
        #endregion Members
        #region static properties
        public static LogLevelEnum LogLevel
        {
            get;
            set;
        }
        public static string LogPath
        {
            get;
            set;
        }
        #endregion static properties
        static AppLog()
        {
            APIConfiguration configuration = new APIConfiguration(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Custom.Fiscal.RUSProtocolAPI.dll");
            // An empty or missing LogLevel setting uses the default name. The text must name a
            // LogLevelEnum member, otherwise Enum.Parse throws inside the static constructor.
            LogLevel= (LogLevelEnum)Enum.Parse(typeof(LogLevelEnum), String.IsNullOrEmpty(configuration.GetAppSetting("LogLevel")) ? "Medium " : configuration.GetAppSetting("LogLevel"));
            LogPath = GlobalConst.CONFIGURATOR_BASE_PATH;
            #region fileName
            fileName = LogPath + LOG_FILENAME + LOG_FILEEXT;
            fileNameOLD = LogPath + LOG_FILENAME + "_OLD" + LOG_FILEEXT;
            #endregion fileName
            #region Check logpath already create
            try
            {
                DirectoryInfo dirInfo = new DirectoryInfo(LogPath);
                if (!dirInfo.Exists)
                {
                    dirInfo.Create();
                }
            }
            catch (IOException)
            {
                Debug.WriteLine("Something wrong...");
            }
            catch (Exception)
            {
                Debug.WriteLine("Something bad...");
            }
            #endregion Check logpath already create
        }

        /// <summary>
        /// The message is a composite format string, so literal braces in it must be doubled.
        /// </summary>
        public static void LogMessageOnFile(string message, params object[] args)
        {
            LogMessageOnFile(String.Format(message, args));
        }
        public static void LogMessageOnFile(string message)
        {
            message = String.Format("{0} -> {1}{2}", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss.fffff"), message, Environment.NewLine);
            // Only None turns logging off; every other level writes in the same way here.
            if (LogLevel != LogLevelEnum.None)
            {
                try
                {
                    if (File.Exists(fileName))
                    {
                        FileInfo fileinfo = new FileInfo(fileName);
                        // Rotation happens at 1,048,576 bytes (1 MiB) or more. The backup is
                        // deleted, the current file is renamed to the _OLD name and an empty file
                        // replaces it, so at most two log files exist.
                        if (fileinfo.Length >= 1048576L)
                        {
                            if (File.Exists(fileNameOLD))
                                File.Delete(fileNameOLD);

                            File.Move(fileName, fileNameOLD);
                            File.Create(fileName).Close();
                        }
                    }
                    // Appends in UTF-16 (Encoding.Unicode). The writer is opened and disposed for
                    // each message, so no handle stays open between calls.
                    using (StreamWriter sw = new StreamWriter(fileName, true, Encoding.Unicode))
                    {
                        sw.Write(message);
                    }
                }
                catch (IOException)
                {
                    Debug.WriteLine("Something wrong...");
                }
                catch (Exception)
                {
                    Debug.WriteLine("Something bad...");
                }
            }
        }

        public static void LogMessageOnFile(Exception exc)
        {
            // Only the exception message is recorded, not its type or stack trace.
            LogMessageOnFile(" ***** EXCEPTION ***** " + exc.Message);
        }
    }
}

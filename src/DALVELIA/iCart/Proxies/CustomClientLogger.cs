/*
 * Appends time-stamped text lines to a log file whose path is held in a static field, but only
 * while a static flag is on, so every caller in the process shares both settings.
 */
using System;
using System.IO;

namespace DALVELIA.iCart.Proxies
{
    public class CustomClientLogger
    {
        /// <summary>
        /// Can be changed through Filename, which affects every writer at once.
        /// </summary>
        private static string fileName = @"C:\App.log";
        private static bool writeFlag = false;
       
        
            
        public static string Filename
        {
            get
            {
                return fileName;
            }

            set
            {
                fileName = value;
            }
        }

        public static bool SetLogFlag
        {
            get
            {
                return writeFlag;
            }
            set
            {
                writeFlag = value;
            }

        }

        /// <summary>
        /// Does nothing unless SetLogFlag is true. I/O errors are swallowed so logging never breaks
        /// a send. It writes to Filename.
        /// </summary>
        public static void WriteLog(string sText)
        {
            if(SetLogFlag ==false)
                return;

            try
            {
                string sPathName = Filename;
                // An existing file is appended to; otherwise CreateText makes it, so the first
                // write starts a new file.
                if (File.Exists(sPathName))
                {
                    using (StreamWriter sw = File.AppendText(sPathName))
                    {

                        // DateTime.Now is turned into text with the current culture's format.
                        sw.WriteLine(DateTime.Now + ": " + sText);
                        sw.Close();
                    }
                    return;
                }

                using (StreamWriter sw = File.CreateText(sPathName))
                {

                    sw.WriteLine(DateTime.Now + ": " + sText);
                    sw.Close();
                }
            }
            catch
            {
            }
        }
    }
}

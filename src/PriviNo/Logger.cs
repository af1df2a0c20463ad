/*
 * Appends timestamped, level-tagged lines to one log file under the local application data folder.
 * After every write the file size is checked, and once it passes 2 MiB the file is cut down to
 * roughly its last 80 percent of that limit.
 */
using System;
using System.IO;

namespace PriviNo
{
    public enum LogLevel { Info=1, Warning=3, Error = 4 };
    class Logger
    {
        /// <summary>
        /// Always tags the line as Info.
        /// </summary>
        public static void Log(string message)
        {
            string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData)
                + "\\CathexisPriviNoLog.txt";

            using (StreamWriter w = File.AppendText(path))
            {
                w.WriteLine(System.DateTime.Now.ToString() + " - " + LogLevel.Info + " : " + message);
            }
            // A single lazily created instance, used only to call the instance method
            // checkFileSize.
            if (d_logger == null)
            {
                d_logger = new Logger();
            }
            d_logger.checkFileSize(path);
               

        }

        public static void Log(LogLevel level, string message)
        {
            string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData)
                + "\\CathexisPriviNoLog.txt";

            using (StreamWriter w = File.AppendText(path))
            {
                w.WriteLine(System.DateTime.Now.ToString() + " - " + level + " : " + message);
            }
            if (d_logger == null)
            {
                d_logger = new Logger();
            }
            d_logger.checkFileSize(path);


        }

        /// <summary>
        /// Moves the log aside, copies its tail into a fresh file, then deletes the moved copy.
        /// </summary>
        public void checkFileSize(string filename)
        {
            try
            {
                System.IO.FileInfo file_data = new System.IO.FileInfo(filename);
                // 1024 * 1024 * 2 = 2,097,152 bytes.
                if (
                    file_data.Exists && 
                    file_data.Length > (1024 * 1024 * 2))
                {
                    string newfilename = filename + ".bak";
                    // File.Delete does nothing when the file does not exist, so a missing .bak is
                    // not an error.
                    File.Delete(newfilename);

                    File.Move(filename, newfilename);

                    StreamReader sr = File.OpenText(newfilename);
                    StreamWriter sw = File.CreateText(filename);

                    // 2,097,152 * 8 / 10 = 1,677,721 bytes in integer arithmetic. Because the file
                    // is larger than 2 MiB, the clamp below never applies on this path.
                    long position = (1024 * 1024 * 2) * 8 / 10;
                    if (position >= sr.BaseStream.Length)
                    {
                        position = (sr.BaseStream.Length - 1);
                    }
                    // The seek counts bytes from the end, so the kept text can begin partway
                    // through a line.
                    sr.BaseStream.Seek(-position, SeekOrigin.End);
                    sw.Write(sr.ReadToEnd());

                    sw.Flush();
                    sw.Close();
                    sr.Close();

                    File.Delete(newfilename);


                }
            }
            catch (Exception)
            {
                // Written without Log, which would check the size again and fail the same way.
                using (StreamWriter w = File.AppendText(filename))
                {
                    w.WriteLine(System.DateTime.Now.ToString() + " - " + LogLevel.Info + " : Unable to check the file size");
                }
            }
        }
        private static Logger d_logger;
    }
}

/*
 * Checks the line format and the size cap of the log file Logger writes, which Form1Tests also
 * reads for its last line.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace PriviNo.Tests
{
    public class LoggerTests
    {
        public static readonly string LogPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
            + "/CathexisPriviNoLog.txt";

        [Fact]
        public void LogAppendsDateLevelAndMessage()
        {
            Logger.Log(LogLevel.Warning, "door held open");
            Logger.Log("door closed");

            string[] lines = File.ReadAllLines(LogPath);
            // The warning is second from last because each Log call appends one line.
            Assert.Matches(@"^\d.* - Warning : door held open$", lines[lines.Length - 2]);
            Assert.Matches(@"^\d.* - Info : door closed$", lines.Last());
        }

        [Fact]
        public void LogOver2MiBIsCutToItsLast1677721Bytes()
        {
            // There is no newline in the 2 MiB of x, so the next entry joins that single line.
            File.WriteAllText(LogPath, new string('x', 2 * 1024 * 1024));
            // A folder in the way of the .bak copy makes the cut fail: it is noted once and the
            // log is left whole.
            Directory.CreateDirectory(LogPath + ".bak");
            Logger.Log("held");
            Directory.Delete(LogPath + ".bak");
            string[] lines = File.ReadAllLines(LogPath);
            // The held entry ends the line of x's, and the failure note follows on its own line.
            Assert.Equal(2, lines.Length);
            Assert.EndsWith(" - Info : held", lines[0]);
            Assert.Matches(@"^\d.* - Info : Unable to check the file size$", lines[1]);

            // With the folder gone, the next call can cut the file, leaving it ending in this
            // entry.
            Logger.Log("cut");

            Assert.Equal(1677721, new FileInfo(LogPath).Length);
            Assert.EndsWith(" - Info : cut" + Environment.NewLine, File.ReadAllText(LogPath));
        }
    }
}

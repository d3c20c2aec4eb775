/*
 * Checks that SetUpLogFile overwrites any earlier log in the plugin folder and that Log appends
 * one line per call. Lines written before the second setup must be gone.
 */
using System.IO;
using MultiMonitor2022.Common;
using Xunit;

namespace MultiMonitor2022.Tests
{
    public class LogTests
    {
        [Fact]
        public void SetUpLogFileStartsAFreshLogThatLogAppendsTo()
        {
            string logFile = Path.Combine(Methods.pluginFolder, "MultiMonitor_LB.log");
            Methods.SetUpLogFile("LB");
            Methods.Log("from the last start");

            Methods.SetUpLogFile("LB");
            Methods.Log("Default Images");
            Methods.Log("Startup image file: x.png");

            string log = File.ReadAllText(logFile);
            Assert.DoesNotContain("from the last start", log);
            // Checks order and adjacency: the two lines follow each other, separated by exactly
            // one Environment.NewLine.
            Assert.Contains("Default Images" + System.Environment.NewLine + "Startup image file: x.png", log);
        }
    }
}

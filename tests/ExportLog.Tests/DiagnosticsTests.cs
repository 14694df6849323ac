using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace ExportLog.Tests
{
    public class DiagnosticsTests
    {
        [Fact]
        public void LogCollectionCopiesOnlyFilesNewerThanTheCutoffInTheirFolders()
        {
            using (var temp = new TempFolder())
            using (var form = new Form1())
            {
                string logRoot = Path.Combine(temp.Path, "MPC_Log");
                temp.File("MPC_Log/A/today.log", "new");
                temp.File("MPC_Log/B/Deep/today.log", "new");
                string old = temp.File("MPC_Log/A/old.log", "old");
                // The cutoff is 3 days back, so only this 10-day-old file is left out.
                File.SetLastWriteTime(old, DateTime.Now.AddDays(-10));
                var files = new List<string>();
                var errors = new List<string>();

                Private.Call(form, "CollectFilesFromSubfolders", logRoot, DateTime.Now.AddDays(-3), files, errors);
                string target = Path.Combine(temp.Path, "out");
                Private.Call(form, "CopyFilesToTempWithStructure", files, logRoot, target);

                // Strips the target folder and its separator to get each path relative to the
                // copy.
                var copied = Directory.GetFiles(target, "*", SearchOption.AllDirectories)
                    .Select(f => f.Substring(target.Length + 1)).OrderBy(f => f).ToArray();
                // The folder layout under logRoot is kept, down to the nested B/Deep.
                Assert.Equal(new[] { Path.Combine("A", "today.log"), Path.Combine("B", "Deep", "today.log") }, copied);
                Assert.Empty(errors);
            }
        }

        [Fact]
        public void ConfigTreeUnderBcPathIsCopiedWhole()
        {
            using (var temp = new TempFolder())
            using (var form = new Form1())
            {
                // UseConfig writes the ExportLog.ini that the copy must also include.
                temp.UseConfig();
                Form1.BCPath = temp.Path;
                temp.File("CONFIG/LINE_A/CSV/ALARMMAP.csv", "Alarm_ID,Alarm_DESC");
                temp.File("CONFIG/System.xml", "<x/>");
                string tempDir = Path.Combine(temp.Path, "collect");

                Private.Call(form, "CopyConfigFiles", tempDir);

                Assert.Equal("Alarm_ID,Alarm_DESC", File.ReadAllText(Path.Combine(tempDir, "CONFIG", "LINE_A", "CSV", "ALARMMAP.csv")));
                Assert.True(File.Exists(Path.Combine(tempDir, "CONFIG", "System.xml")));
                Assert.True(File.Exists(Path.Combine(tempDir, "ExportLog.ini")));
            }
        }

        [Fact]
        public void TwoScreenshotsAreKeptUnderTheirOwnNames()
        {
            using (var temp = new TempFolder())
            using (var form = new Form1())
            {
                temp.UseConfig();
                // The form is shown before capturing, so there is a window to take the screenshots
                // from.
                form.Show();
                // As under Application.Run, the awaits come back on the window's thread.
                var previous = System.Threading.SynchronizationContext.Current;
                System.Threading.SynchronizationContext.SetSynchronizationContext(new System.Windows.Forms.WindowsFormsSynchronizationContext());
                var capture = (System.Threading.Tasks.Task)Private.Call(form, "CaptureApplicationScreenshots", temp.Path);
                Assert.True(Private.WaitUntil(() => capture.IsCompleted, 30));
                System.Threading.SynchronizationContext.SetSynchronizationContext(previous);
                form.Dispose();

                string[] shots = Directory.GetFiles(Path.Combine(temp.Path, "Screenshots"), "*.png");
                // Two files means the second capture did not overwrite the first.
                Assert.Equal(2, shots.Length);
                Assert.All(shots, shot => Assert.True(new FileInfo(shot).Length > 0));
            }
        }

        [Fact]
        public void EventLogExportKeepsTheLastDaysOfBothLogs()
        {
            using (var temp = new TempFolder())
            using (var form = new Form1())
            {
                string previous = Environment.GetEnvironmentVariable("MONO_EVENTLOG_TYPE");
                // Mono keeps the event log in a file store under this folder instead of the system
                // log; the old value is restored in finally.
                Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(temp.Path, "store"));
                try
                {
                    EventLog.CreateEventSource("ExportLogTestApp", "Application");
                    EventLog.CreateEventSource("ExportLogTestSys", "System");
                    EventLog.WriteEntry("ExportLogTestApp", "old entry", EventLogEntryType.Error, 7);
                    // The local store keeps each entry in a text file; date the first one ten days back.
                    string oldEntry = Path.Combine(temp.Path, "store", "Application", "1.log");
                    File.WriteAllText(oldEntry, File.ReadAllText(oldEntry).Replace(
                        $"TimeGenerated: {DateTime.Now:yyyyMMdd}", $"TimeGenerated: {DateTime.Now.AddDays(-10):yyyyMMdd}"));
                    EventLog.WriteEntry("ExportLogTestApp", "recent entry", EventLogEntryType.Warning, 42);
                    EventLog.WriteEntry("ExportLogTestSys", "system entry", EventLogEntryType.Information, 5);
                    string output = Path.Combine(temp.Path, "事件檢視器");

                    // With 3 days, the entry dated 10 days back must be dropped.
                    Private.Call(form, "ExportEventLogs", output, 3);

                    string application = File.ReadAllText(Path.Combine(output, "Application.txt"));
                    // Each entry line reads "type | source | 事件識別碼: id".
                    Assert.Contains("Warning | ExportLogTestApp | 事件識別碼: 42", application);
                    Assert.Contains("recent entry", application);
                    Assert.DoesNotContain("old entry", application);
                    Assert.Contains("system entry", File.ReadAllText(Path.Combine(output, "System.txt")));
                }
                finally
                {
                    Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", previous);
                }
            }
        }

        [Fact]
        public void SubnetMaskComesFromThePrefixLength()
        {
            using (var form = new Form1())
            {
                Assert.Equal(new byte[] { 255, 255, 255, 0 }, (byte[])Private.Call(form, "GetSubnetMaskBytes", 24));
                // Prefix 20 leaves 4 set bits in the third byte: 11110000 = 240.
                Assert.Equal(new byte[] { 255, 255, 240, 0 }, (byte[])Private.Call(form, "GetSubnetMaskBytes", 20));
                // 0 and 32 are the two ends of the range.
                Assert.Equal(new byte[] { 255, 255, 255, 255 }, (byte[])Private.Call(form, "GetSubnetMaskBytes", 32));
                Assert.Equal(new byte[] { 0, 0, 0, 0 }, (byte[])Private.Call(form, "GetSubnetMaskBytes", 0));
            }
        }

        [Fact]
        public void MemoryTypeCodesHaveTheirNames()
        {
            using (var form = new Form1())
            {
                Assert.Equal("DDR4", Private.Call(form, "GetMemoryType", (ushort)26));
                Assert.Equal("LPDDR5", Private.Call(form, "GetMemoryType", (ushort)35));
                // An unknown code gives 未知類型 followed by the number.
                Assert.Equal("未知類型 (23)", Private.Call(form, "GetMemoryType", (ushort)23));
            }
        }
    }
}

using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace ExportLog.Tests
{
    public class ResourceMonitorTests
    {
        [Fact]
        public void SamplesARunningProcessByName()
        {
            // The monitor finds processes by name, so a "sleep" process is started for it and
            // killed in finally.
            using (var process = Process.Start(new ProcessStartInfo("sleep", "30") { UseShellExecute = false }))
            using (var monitor = new ResourceMonitor("sleep", 1))
            {
                try
                {
                    monitor.Start();

                    Assert.True(Private.WaitUntil(() => monitor.GetData().Count >= 2));
                    ResourceData latest = monitor.GetLatestData();
                    Assert.True(latest.BCWPF_Memory > 0);
                    Assert.True(latest.BCWPF_Threads >= 1);
                    Assert.True(latest.System_Memory > 0);
                    // The lower bound is 0.1, so a reading of zero used memory also fails.
                    Assert.InRange(latest.System_MemoryUsedPercent, 0.1, 100);
                }
                finally
                {
                    process.Kill();
                }
            }
        }

        [Fact]
        public void AbsentProcessGivesZerosAndFrequencyOutsideRangeIsRefused()
        {
            // 86400 is the largest accepted frequency, so this monitor is valid but samples
            // rarely.
            using (var monitor = new ResourceMonitor("NoSuchProcess_ExportLog", 86400))
            {
                // Before any sample, GetLatestData returns null.
                Assert.Null(monitor.GetLatestData());
                monitor.Start();
                Assert.True(Private.WaitUntil(() => monitor.GetLatestData() != null));
                // A process that is not running gives zeros rather than an error.
                Assert.Equal(0, monitor.GetLatestData().BCWPF_Memory);

                // The accepted range is 1 to 86400; 0 and 86401 are refused.
                Assert.False(monitor.UpdateMonitorFrequency(0));
                Assert.False(monitor.UpdateMonitorFrequency(86401));
                Assert.True(monitor.UpdateMonitorFrequency(5));
            }
        }

        [Fact]
        public void CsvExportWritesTheHeaderAndOneRowASample()
        {
            using (var temp = new TempFolder())
            using (var form = new Form1())
            {
                var monitor = new ResourceMonitor("NoSuchProcess_ExportLog", 1);
                // The monitor is put into the form's private field so that the export reads its
                // samples.
                Private.Set(form, "_resourceMonitor", monitor);
                monitor.Start();
                Assert.True(Private.WaitUntil(() => monitor.GetData().Count >= 2));
                // Disposing stops sampling, so the count cannot grow between here and the export.
                monitor.Dispose();
                int samples = monitor.GetData().Count;

                string path = (string)Private.Call(form, "ExportResourceDataToCsv", temp.Path);

                Assert.Equal(Path.Combine(temp.Path, "ResourceMonitor"), Path.GetDirectoryName(path));
                string[] lines = File.ReadAllLines(path);
                Assert.StartsWith("Timestamp,BCWPF_CPU(%),", lines[0].TrimStart('\uFEFF'));
                Assert.Equal(samples, lines.Length - 1);
                // Every row has the 10 columns of the header.
                Assert.All(lines.Skip(1), line => Assert.Equal(10, line.Split(',').Length));
            }
        }

        [Fact]
        public void CsvExportWithoutSamplesWritesNothing()
        {
            using (var temp = new TempFolder())
            using (var form = new Form1())
            {
                // With no samples, the export returns null and does not create the ResourceMonitor
                // folder.
                Assert.Null(Private.Call(form, "ExportResourceDataToCsv", temp.Path));
                Assert.False(Directory.Exists(Path.Combine(temp.Path, "ResourceMonitor")));
            }
        }
    }
}

using System.IO;
using Xunit;

namespace ExportLog.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void MissingConfigFileIsCreatedWithTheFourKeys()
        {
            using (var temp = new TempFolder())
            using (var form = new Form1())
            {
                Form1.ConfigPath = Path.Combine(temp.Path, "Config", "ExportLog.ini");
                Form1.LineID = "LINE_NEW";
                // An empty BCPath is not written out; the created file must carry the default path
                // instead.
                Form1.BCPath = "";

                Private.Call(form, "LoadConfigFile");

                string[] lines = File.ReadAllLines(Form1.ConfigPath);
                Assert.Equal(4, lines.Length);
                // The file may start with a UTF-8 byte order mark.
                Assert.StartsWith("Line_ID=LINE_NEW ;", lines[0].TrimStart('\uFEFF'));
                Assert.StartsWith(@"BC_Path=C:\CALMEVIO_CIM\Debug ;", lines[1]);
                Assert.StartsWith("Export_Days=", lines[2]);
                Assert.StartsWith("Monitor_Frequency=", lines[3]);
            }
        }

        [Fact]
        public void ConfigFileIsReadWithCommentsBadNumbersAndTheLastKeyWinning()
        {
            using (var temp = new TempFolder())
            using (var form = new Form1())
            {
                // This covers four rules. A line starting with ';' is ignored. A non-numeric
                // Export_Days keeps the earlier SaveDays of 3. Keys match in any case and with
                // spaces around '='. A repeated key takes its last value.
                Form1.ConfigPath = temp.File("ExportLog.ini",
                    "; 註解行\n" +
                    "Line_ID=FIRST ; 機台識別碼\n" +
                    "BC_Path=/data/bc ; CONFIG所在路徑\n" +
                    "Export_Days=abc ; 匯出天數\n" +
                    "monitor_frequency = 15 ; 監控頻率\n" +
                    "Line_ID=LAST ; 後者為準\n");
                Form1.SaveDays = 3;

                Private.Call(form, "LoadConfigFile");

                Assert.Equal("LAST", Form1.LineID);
                Assert.Equal("/data/bc", Form1.BCPath);
                Assert.Equal(3, Form1.SaveDays);
                Assert.Equal(15, Form1.MonitorFrequency);
            }
        }
    }
}

using System.IO;
using Xunit;

namespace ExportLog.Tests
{
    public class AlarmMapTests
    {
        /// <summary>
        /// BCPath and BC_ID are static on Form1, so each test sets them again. The check looks for
        /// the map under BCPath/CONFIG/BC_ID/CSV/ALARMMAP.csv.
        /// </summary>
        private static string WriteAlarmMap(TempFolder temp, string text)
        {
            Form1.BCPath = temp.Path;
            Form1.BC_ID = "LINE_A";
            return temp.File("CONFIG/LINE_A/CSV/ALARMMAP.csv", text);
        }

        [Fact]
        public void DescriptionsOverOneHundredTwentyCharactersAreCountedAndReported()
        {
            using (var temp = new TempFolder())
            using (var form = new Form1())
            {
                // 121 characters is one over the limit, while the 120-character row 2 must not
                // count. commaDesc is 131 characters with a comma inside quotes, and the blank
                // line must be skipped.
                string longDesc = new string('L', 121);
                string commaDesc = new string('a', 60) + "," + new string('b', 70);
                WriteAlarmMap(temp, "Alarm_ID,Alarm_DESC,Level\n" +
                    $"1,\"{longDesc}\",H\n" +
                    $"2,\"{new string('x', 120)}\",L\n" +
                    "\n" +
                    "3,short,L\n" +
                    $"4,\"{commaDesc}\",M\n");
                string report = Path.Combine(temp.Path, "report.txt");

                int result = (int)Private.Call(form, "CheckAlarmMapDescriptions", report);

                // Only rows 1 and 4 exceed 120 characters.
                Assert.Equal(2, result);
                string text = File.ReadAllText(report);
                Assert.Contains("超過120字元的描述數量: 2", text);
                Assert.Contains($"Alarm_DESC [超長]: {longDesc}", text);
                Assert.Contains("行號: 2", text);
                // Level still reads M, so the quoted comma did not shift the columns.
                Assert.Contains($"Alarm_DESC [超長]: {commaDesc}{System.Environment.NewLine}  Level: M", text);
            }
        }

        [Fact]
        public void HeaderWithoutAlarmDescGivesMinusOne()
        {
            using (var temp = new TempFolder())
            using (var form = new Form1())
            {
                WriteAlarmMap(temp, "Alarm_ID,Description\n1,abc\n");
                string report = Path.Combine(temp.Path, "report.txt");

                // A header without Alarm_DESC gives -1 and no report file at all.
                Assert.Equal(-1, (int)Private.Call(form, "CheckAlarmMapDescriptions", report));
                Assert.False(File.Exists(report));
            }
        }
    }
}

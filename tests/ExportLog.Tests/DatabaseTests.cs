using System;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using Xunit;

namespace ExportLog.Tests
{
    /// <summary>Runs against the SQL Server stand-in of stubs/standins.sh and its seed.</summary>
    public class DatabaseTests
    {
        [Fact]
        public void LineIdIsReadFromTheDatabaseWhenTheConfigHasNone()
        {
            using (var temp = new TempFolder())
            using (var form = new Form1())
            {
                // An empty Line_ID sends the lookup to the database, whose seed holds LINE01.
                Form1.ConfigPath = temp.File("ExportLog.ini", "Line_ID= ; 機台識別碼\nBC_Path=/data/bc ; path\n");
                Form1.LineID = "Unknown";

                Private.Call(form, "LoadConfigFile");

                Assert.Equal("LINE01", Form1.LineID);
            }
        }

        [Fact]
        public void AlarmMapCheckWithoutBcIdTakesItFromTheDatabase()
        {
            using (var temp = new TempFolder())
            using (var form = new Form1())
            {
                // An empty BC_ID is likewise filled from the database, so the map must sit under
                // CONFIG/LINE01.
                Form1.BC_ID = "";
                Form1.BCPath = temp.Path;
                temp.File("CONFIG/LINE01/CSV/ALARMMAP.csv", "Alarm_ID,Alarm_DESC\n1,short\n");

                int result = (int)Private.Call(form, "CheckAlarmMapDescriptions", Path.Combine(temp.Path, "report.txt"));

                // 0 means the map was read and no description passed 120 characters.
                Assert.Equal(0, result);
                Assert.Equal("LINE01", Form1.BC_ID);
            }
        }

        [Fact]
        public void DatabaseExportWritesAnInsertForEachRow()
        {
            using (var temp = new TempFolder())
            using (var form = new Form1())
            {
                string path = Path.Combine(temp.Path, "BC_Dev_Data.sql");

                // The export runs as a Task, so the test waits for it and then checks that it did
                // not fault.
                var export = (System.Threading.Tasks.Task)Private.Call(form, "ExportDatabaseData", path);
                Assert.True(Private.WaitUntil(() => export.IsCompleted, 30));
                Assert.Null(export.Exception);

                string sql = File.ReadAllText(path);
                Assert.Contains("INSERT INTO [ALINE] ([LINE_ID], [LINE_NAME]) VALUES (N'LINE01', N'Assembly line 1');", sql);
                // A null column is written as bare NULL, and text is written as N'...' literals.
                Assert.Contains("INSERT INTO [AALARM] ([ALARM_ID], [ALARM_TEXT], [REMARK]) VALUES (N'1001', N'Door open', NULL);", sql);
                // A single quote inside text is doubled.
                Assert.Contains("VALUES (N'1002', N'Operator''s stop', N'manual');", sql);
            }
        }

        [Fact]
        public void WithoutAKerberosTicketTheLookupsFailAsTheCodeHandlesIt()
        {
            using (var temp = new TempFolder())
            using (var form = new Form1())
            {
                // KRB5CCNAME points at a credential cache that does not exist, so integrated
                // sign-in fails. Pools are cleared so that no pooled connection made with the real
                // ticket is reused.
                string ticket = Environment.GetEnvironmentVariable("KRB5CCNAME");
                SqlConnection.ClearAllPools();
                Environment.SetEnvironmentVariable("KRB5CCNAME", "FILE:" + Path.Combine(temp.Path, "no_ticket"));
                try
                {
                    // The Line ID lookup returns null on failure, while the machine name read
                    // throws and first resets LineID to "Unknown".
                    Assert.Null(Private.Call(form, "GetLineIDFromDatabase"));

                    Form1.LineID = "LINE_BEFORE";
                    // Private.Call goes through reflection, so the thrown exception arrives
                    // wrapped.
                    var failure = Assert.Throws<TargetInvocationException>(() => Private.Call(form, "ReadMachineNameFromDatabase"));
                    Assert.StartsWith("從資料庫讀取機台名稱失敗", failure.InnerException.Message);
                    Assert.Equal("Unknown", Form1.LineID);
                }
                finally
                {
                    // The ticket is restored and pools cleared again so that later tests open
                    // fresh connections.
                    Environment.SetEnvironmentVariable("KRB5CCNAME", ticket);
                    SqlConnection.ClearAllPools();
                }
            }
        }
    }
}

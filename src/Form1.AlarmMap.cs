/*
 * Runs a length check on ALARMMAP descriptions through CheckAlarmMapDescriptions and saves the
 * outcome as a text report, either when a button is clicked or when asked for a report folder. The
 * click handler builds a timestamped file under Log\CSV Check, runs the check and opens the file
 * in Notepad. AddAlarmMapCheckToReport first writes a header with host and BC settings, then runs
 * the check into the same file and appends a success summary or a failure guide. In both methods a
 * negative result from the check is treated as failure.
 */
using System;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using System.Text;
using ScottPlot.WinForms; // Requires ScottPlot NuGet 
using ScottPlot;
using System.Management;
using System.Diagnostics;
using System.Net;



namespace ExportLog
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Runs on the UI thread, so the form stays blocked until the check returns; the finally
        /// block re-enables the buttons and hides the status label on every path, including
        /// exceptions.
        /// </summary>
        private void btnCheckAlarmMap_Click(object sender, EventArgs e)
        {
            try
            {
                // 設置按鈕和游標狀態
                SetButtonsEnabled(false);
                Cursor = Cursors.WaitCursor;

                // 顯示檢查中的狀態訊息
                lblStatus.Text = "正在檢查ALARMMAP.csv...";
                lblStatus.Visible = true;
                // Lets the form repaint so the status label appears before the synchronous check
                // starts.
                Application.DoEvents();

                // 直接指定輸出目錄
                string appRoot = Application.StartupPath;
                string logRoot = Path.Combine(appRoot, "Log");
                // CreateDirectory is only reached when the folder is absent, and the parent Log
                // folder is made first so the CSV Check folder can sit under it.
                if (!Directory.Exists(logRoot))
                {
                    Directory.CreateDirectory(logRoot);
                }

                string csvCheckDir = Path.Combine(logRoot, "CSV Check");
                if (!Directory.Exists(csvCheckDir))
                {
                    Directory.CreateDirectory(csvCheckDir);
                }

                // 生成結果檔案名稱
                string timestamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                // The stamp goes down to the second, so two clicks in different seconds give two
                // files, such as ALARMMAP_Check_yyyyMMdd_140509.txt for a run at 14:05:09.
                string resultFileName = $"ALARMMAP_Check_{timestamp}.txt";
                string resultFilePath = Path.Combine(csvCheckDir, resultFileName);

                // 執行檢查並生成獨立報告
                int result = CheckAlarmMapDescriptions(resultFilePath);

                if (result >= 0)
                {

                    // Notepad is opened only if the report file really exists after the check,
                    // even when the result is zero or more.
                    if (File.Exists(resultFilePath))
                    {
                        Process.Start("notepad.exe", resultFilePath);
                    }
                }
                else
                {
                    ShowNotification("檢查過程中發生錯誤，請查看日誌詳情。",
                        "檢查失敗", true, 3000);
                }

            }
            catch (Exception ex)
            {
                ShowNotification("檢查過程中發生未處理的錯誤: " + ex.Message,
                    "錯誤", true, 3000);
            }
            finally
            {
                // 恢復按鈕和游標狀態
                SetButtonsEnabled(true);
                Cursor = Cursors.Default;
                lblStatus.Visible = false;
            }
        }

        // 將檢查結果添加到診斷報告中
        private string AddAlarmMapCheckToReport(string outputDir)
        {
            try
            {
                // 確保輸出目錄存在
                if (!Directory.Exists(outputDir))
                {
                    Directory.CreateDirectory(outputDir);
                    AppendToLogDetails("建立CSV檢查資料夾: " + outputDir, false);
                }

                // 報告檔名：ALARMMAP_Check_日期.txt
                string reportFileName = $"ALARMMAP_Check_{DateTime.Now:yyyyMMdd}.txt";
                string reportPath = Path.Combine(outputDir, reportFileName);

                // 創建報告內容
                StringBuilder reportContent = new StringBuilder();
                reportContent.AppendLine("=== 診斷資訊 ===");
                reportContent.AppendLine($"檢查時間: {DateTime.Now:yyyy-MM-dd HH:mm:ss}");
                reportContent.AppendLine($"主機名稱: {Dns.GetHostName()}");
                reportContent.AppendLine($"BC_ID: {BC_ID}");
                reportContent.AppendLine($"LineID: {LineID}");
                reportContent.AppendLine($"BC路徑: {BCPath}");
                reportContent.AppendLine();

                // 先創建報告檔案（以防後續操作失敗仍有檔案）
                File.WriteAllText(reportPath, reportContent.ToString(), Encoding.UTF8);

                // 執行檢查
                int lengthIssues = CheckAlarmMapDescriptions(reportPath);

                // The count is logged as the number of descriptions longer than 120 characters;
                // zero still counts as success.
                if (lengthIssues >= 0)
                {
                    AppendToLogDetails("ALARMMAP.csv檢查完成，報告已加入壓縮檔", false);
                    AppendToLogDetails($"檢查結果: 發現 {lengthIssues} 個超過120字元的描述", false);

                    // 添加摘要信息到檔案末尾
                    using (StreamWriter writer = new StreamWriter(reportPath, true, Encoding.UTF8))
                    {
                        writer.WriteLine();
                        writer.WriteLine("=== 檢查摘要 ===");
                        writer.WriteLine($"檢查時間: {DateTime.Now:yyyy-MM-dd HH:mm:ss}");
                        writer.WriteLine("狀態: 成功");
                        writer.WriteLine($"超過120字元描述數量: {lengthIssues}");
                        writer.WriteLine("報告由診斷工具自動生成");
                    }

                    return reportPath;
                }
                else
                {
                    AppendToLogDetails("無法檢查ALARMMAP.csv，詳見日誌", true);

                    // 添加錯誤信息到檔案
                    using (StreamWriter writer = new StreamWriter(reportPath, true, Encoding.UTF8))
                    {
                        writer.WriteLine("=== 檢查結果 ===");
                        writer.WriteLine("狀態: 失敗");
                        writer.WriteLine($"錯誤: 無法檢查ALARMMAP.csv檔案，可能是檔案不存在或無法讀取");
                        // Shows the expected file location built from BCPath and BC_ID, so the
                        // reader can see which BC_ID value was used.
                        writer.WriteLine($"請確認路徑: {BCPath}\\CONFIG\\{BC_ID}\\CSV\\ALARMMAP.csv");
                        writer.WriteLine();
                        writer.WriteLine("=== 可能的原因 ===");
                        writer.WriteLine("1. 檔案不存在");
                        writer.WriteLine("2. 檔案權限問題");
                        writer.WriteLine("3. 檔案正被其他程式使用");
                        writer.WriteLine("4. BC_ID無法正確從資料庫取得");
                        writer.WriteLine();
                        writer.WriteLine("報告由診斷工具自動生成");
                    }

                    return reportPath;
                }
            }
            catch (Exception ex)
            {
                AppendToLogDetails($"執行ALARMMAP檢查時發生錯誤: {ex.Message}", true);

                // 嘗試創建一個錯誤報告
                try
                {
                    // 確保輸出目錄存在
                    if (!Directory.Exists(outputDir))
                    {
                        Directory.CreateDirectory(outputDir);
                    }

                    // Uses a separate Error file name, so a failed run does not overwrite that
                    // day's normal report.
                    string errorReportPath = Path.Combine(outputDir, $"ALARMMAP_Check_Error_{DateTime.Now:yyyyMMdd}.txt");
                    StringBuilder errorReport = new StringBuilder();
                    errorReport.AppendLine("=== 診斷資訊 ===");
                    errorReport.AppendLine($"檢查時間: {DateTime.Now:yyyy-MM-dd HH:mm:ss}");
                    errorReport.AppendLine($"主機名稱: {Dns.GetHostName()}");
                    errorReport.AppendLine($"BC_ID: {BC_ID}");
                    errorReport.AppendLine($"LineID: {LineID}");
                    errorReport.AppendLine($"BC路徑: {BCPath}");
                    errorReport.AppendLine();
                    errorReport.AppendLine("=== 錯誤詳情 ===");
                    errorReport.AppendLine($"錯誤訊息: {ex.Message}");
                    errorReport.AppendLine($"錯誤類型: {ex.GetType().FullName}");
                    errorReport.AppendLine($"堆疊追蹤:");
                    errorReport.AppendLine(ex.StackTrace);
                    errorReport.AppendLine();
                    errorReport.AppendLine("報告由診斷工具自動生成");

                    File.WriteAllText(errorReportPath, errorReport.ToString(), Encoding.UTF8);

                    return errorReportPath;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Follows the designer dispose pattern: components are released only when called with
        /// disposing true, and the base form is always disposed afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

/*
 * Handlers and helpers for the main window. Settings come from a key=value file in which ';'
 * starts a comment, with a database lookup when the line ID is still "Unknown". Resource samples
 * from _resourceMonitor are written to timestamped CSV files, and a checkbox decides whether
 * charts update live or stay interactive. The tray icon can restore, configure or close the
 * window. PC information is gathered on a background task that posts progress and its result back
 * to the UI thread, with the action buttons disabled until it finishes. The remaining helpers
 * describe network adapters and the computer's domain as text, and check ALARMMAP.csv for
 * Alarm_DESC values longer than 120 characters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using ScottPlot;
using System.Diagnostics;
using System.Drawing;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Data;

namespace ExportLog
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// No output folder is passed, so the export writes under the default Log\ResourceMonitor
        /// folder and rethrows its own errors, which then land in this handler's catch instead of
        /// coming back as null. On success, Explorer opens with the new file selected before the
        /// confirmation box appears.
        /// </summary>
        private void BtnExportResourceToCsv_Click(object sender, EventArgs e)
        {
            try
            {
                string savedFilePath = ExportResourceDataToCsv();
                // Both the null check and File.Exists must pass; an error inside
                // ExportResourceDataToCsv reaches the catch below and is shown as an error.
                if (!string.IsNullOrEmpty(savedFilePath) && File.Exists(savedFilePath))
                {
                    // 打開檔案所在的資料夾
                    Process.Start("explorer.exe", $"/select,\"{savedFilePath}\"");
                    // Shown only after Explorer has started; if Process.Start throws, this box is
                    // skipped and the error box below appears, although the CSV file has already
                    // been written.
                    MessageBox.Show($"資源監控資料已匯出至：\n{savedFilePath}",
                        "匯出成功", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // Reached when the export returned null, because the monitor is missing or
                    // holds no samples, or when the returned path does not exist on disk.
                    MessageBox.Show("沒有資料可供匯出", "匯出資訊",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // The message comes either from the export itself, rethrown because no folder was
                // passed, or from starting Explorer.
                MessageBox.Show($"匯出資源監控資料時發生錯誤：{ex.Message}",
                    "匯出錯誤", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The stack trace goes only to the Debug output; the user sees just the message
                // text.
                Debug.WriteLine($"匯出資源監控資料錯誤: {ex.Message}\n{ex.StackTrace}");
            }
        }
        
        /// <summary>
        /// 讀取設定檔
        /// </summary>
        private void LoadConfigFile()
        {
            // Any exception while reading or parsing jumps to the fallback catch. Fields already
            // assigned from earlier lines keep their values there, and then the database is tried.
            try
            {
                // 讀取設定檔
                if (File.Exists(ConfigPath))
                {
                    // The whole file is read at once as UTF-8, and each line is handled on its
                    // own, so a later occurrence of a key overwrites an earlier one and
                    // unrecognised keys are ignored.
                    string[] configLines = File.ReadAllLines(ConfigPath, Encoding.UTF8);
                    foreach (string configLine in configLines)
                    {
                        // 忽略分號後的註解
                        string noCommentLine = configLine.Split(';')[0].Trim();
                        
                        // 跳過空行或只有註解的行
                        if (string.IsNullOrEmpty(noCommentLine))
                            continue;
                        
                        // 檢查是否為鍵值對格式
                        if (!noCommentLine.Contains("="))
                            continue;
                        
                        // Splits at the first '=' only, so a value may itself contain '=':
                        // "BC_Path=D:\a=b" gives key "BC_Path" and value "D:\a=b". Anything after
                        // a ';' was already cut off, so a value cannot contain a semicolon.
                        string[] keyValue = noCommentLine.Split(new char[] { '=' }, 2);
                        if (keyValue.Length != 2)
                            continue;
                        
                        string key = keyValue[0].Trim();
                        // The trimmed value then loses any trailing run of whitespace, punctuation
                        // or symbol characters. "30," becomes "30", and "D:\Data\" becomes
                        // "D:\Data" because the backslash counts as punctuation.
                        string value = keyValue[1].Trim();
                        // 去掉 value 後面的符號和空白字符
                        value = Regex.Replace(value, @"[\s\p{P}\p{S}]+$", "");
                        
                        // 使用 case-insensitive 比較
                        if (string.Equals(key, "Line_ID", StringComparison.OrdinalIgnoreCase))
                        {
                            // For both Line_ID and BC_Path an empty value leaves the current field
                            // untouched instead of clearing it.
                            if (!string.IsNullOrEmpty(value))
                            {
                                _lineID = value;
                            }
                        }
                        else if (string.Equals(key, "BC_Path", StringComparison.OrdinalIgnoreCase))
                        {
                            if (!string.IsNullOrEmpty(value))
                            {
                                _bcPath = value;
                            }
                        }
                        else if (string.Equals(key, "Export_Days", StringComparison.OrdinalIgnoreCase))
                        {
                            // Text that does not parse as an int keeps the previous SaveDays; a
                            // parsed value is stored as it is, so "0" or "-5" are kept.
                            if (!string.IsNullOrEmpty(value) && int.TryParse(value, out int exportDays))
                            {
                                SaveDays = exportDays;
                            }
                        }
                        else if (string.Equals(key, "Monitor_Frequency", StringComparison.OrdinalIgnoreCase))
                        {
                            // The same rule holds for Monitor_Frequency. "5." becomes 5 after the
                            // trailing-punctuation strip, while "5s" keeps its letter and fails
                            // TryParse, so the old frequency stays.
                            if (!string.IsNullOrEmpty(value) && int.TryParse(value, out int frequency))
                            {
                                MonitorFrequency = frequency;
                            }
                        }
                    }
                }
                else
                {
                    // 創建具有預設值的設定檔
                    CreateDefaultConfigFile();
                }
                
                // Runs after both the file branch and the default-file branch, so an absent
                // BC_Path key and an empty value both end with the built-in folder whenever
                // _bcPath is still empty here.
                if (string.IsNullOrEmpty(_bcPath))
                {
                    _bcPath = @"C:\CALMEVIO_CIM\Debug";  // 設置默認值
                }
                
                // 無論配置檔是否存在，如果 LineID 仍是 Unknown，都嘗試從資料庫讀取
                if (_lineID == "Unknown")
                {
                    // Attempted only while _lineID still equals the literal "Unknown"; any
                    // non-empty Line_ID from the file skips the database lookup.
                    ReadMachineNameFromDatabase();
                }
            }
            catch (Exception ex)
            {
                // 讀取失敗時的備用方案 - 嘗試直接從資料庫讀取
                try
                {
                    // Reached when reading or parsing threw, including a throw from the lookup
                    // above, which is then tried a second time. A failure here drops to the inner
                    // catch.
                    ReadMachineNameFromDatabase();
                    
                    // 確保 BCPath 有預設值
                    if (string.IsNullOrEmpty(_bcPath))
                    {
                        _bcPath = @"C:\CALMEVIO_CIM\Debug";
                    }
                }
                catch
                {
                    // 如果連從資料庫讀取都失敗，則使用安全的預設值
                    _lineID = "Unknown";
                    _bcPath = @"C:\CALMEVIO_CIM\Debug";
                    // The warning shows ex, the original exception from the file step, not the
                    // database error. It appears only on this double failure, so a file error
                    // followed by a successful database read stays silent.
                    MessageBox.Show($"讀取設定檔時發生錯誤: {ex.Message}\n將使用預設機台名稱。", 
                        "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }
        
        /// <summary>
        /// 匯出資源數據至CSV
        /// </summary>
        private string ExportResourceDataToCsv(string outputDir = null)
        {
            try
            {
                // 獲取資源監控數據
                var resourceData = _resourceMonitor?.GetData();
                // A null _resourceMonitor and an empty sample list are handled alike: nothing is
                // created on disk, not even the folders, and null goes back to the caller.
                if (resourceData == null || resourceData.Count == 0)
                {
                    Debug.WriteLine("沒有資源數據可供匯出");
                    return null;
                }
                
                // 確保輸出目錄存在
                string logDir = outputDir ?? Path.Combine(Application.StartupPath, "Log");
                // Without a folder argument the CSV goes under Log beside the executable; a folder
                // passed in by the caller gets the same ResourceMonitor subfolder inside it.
                if (!Directory.Exists(logDir))
                {
                    Directory.CreateDirectory(logDir);
                }
                
                // 確保 ResourceMonitor 子目錄存在
                string resourceMonitorDir = Path.Combine(logDir, "ResourceMonitor");
                if (!Directory.Exists(resourceMonitorDir))
                {
                    Directory.CreateDirectory(resourceMonitorDir);
                }
                
                // 創建 CSV 檔案名稱
                string timestamp = DateTime.Now.ToString("yyyyMMddHHmm");
                string hostName = Dns.GetHostName();
                // The name is a twelve-digit timestamp to the minute, then the line ID, host name
                // and "_ResourceMonitor.csv". Two exports on the same host in the same minute
                // produce the same name, and the writer below, opened with append false,
                // overwrites the earlier file.
                string fileName = $"{timestamp}_{LineID}_{hostName}_ResourceMonitor.csv";
                string outputPath = Path.Combine(resourceMonitorDir, fileName);
                
                // 寫入 CSV 檔案，使用UTF8編碼
                using (StreamWriter writer = new StreamWriter(outputPath, false, Encoding.UTF8))
                {
                    // 寫入標題
                    writer.WriteLine("Timestamp,BCWPF_CPU(%),BCWPF_Used_Memory(MB),BCWPF_Managed_Memory(MB),BCWPF_Handles,BCWPF_Threads,System_CPU(%),System_Available_Memory(MB),System_Memory_Used_Percent(%),Disk_IO(MB/s)");
                    
                    // 寫入數據
                    foreach (var data in resourceData)
                    {
                        try
                        {
                            // Each row has ten columns in the header's order. The timestamp is
                            // wrapped in single quotes, the CPU, memory and disk values get two
                            // decimals, and handles and threads are written as integers.
                            writer.WriteLine($"'{data.Timestamp:yyyy/MM/dd HH:mm:ss}'," +
                                             $"{data.BCWPF_CPU:F2}," +
                                             $"{data.BCWPF_Memory:F2}," +
                                             $"{data.BCWPF_ManagedMemory:F2}," +
                                             $"{data.BCWPF_Handles}," +
                                             $"{data.BCWPF_Threads}," +
                                             $"{data.System_CPU:F2}," +
                                             $"{data.System_Memory:F2}," +
                                             $"{data.System_MemoryUsedPercent:F2}," +
                                             $"{data.Disk_IO:F2}");
                        }
                        catch (Exception ex)
                        {
                            // If formatting a sample throws, a row is still written with its
                            // timestamp and nine zeros, keeping the ten-column shape so that the
                            // following rows stay aligned with the header.
                            Debug.WriteLine($"寫入數據點時發生錯誤: {ex.Message}");
                            // 寫入一個帶佔位符的行
                            writer.WriteLine($"'{data.Timestamp:yyyy/MM/dd HH:mm:ss}'," + 
                                            "0,0,0,0,0,0,0,0,0");
                        }
                    }
                }
                
                Debug.WriteLine($"資源監控數據已匯出至: {outputPath}");
                // Returned only after the using block has disposed the writer, which flushes it,
                // so the caller can open the file right away.
                return outputPath;
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"匯出資源數據至 CSV 時發生錯誤: {ex.Message}");
                // The export button passes no folder, and its handler shows the error; the
                // collection passes its own folder and goes on without the CSV.
                if (outputDir == null) throw;
                return null;
            }
        }
        
        /// <summary>
        /// The confirmation box appears only for CloseReason.UserClosing. Closes for other reasons,
        /// such as Windows shutdown or Application.Exit, go straight to cleanup without asking.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // 允許用戶決定是否關閉
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // 提示用戶確認關閉
                DialogResult result = MessageBox.Show("確定要關閉應用程式嗎？", 
                    "關閉確認", 
                    MessageBoxButtons.YesNo, 
                    MessageBoxIcon.Question);
                
                // 如果用戶選擇"否"，則取消關閉操作
                if (result == DialogResult.No)
                {
                    // Cancelling returns before base.OnFormClosing, so the FormClosing event is
                    // not raised and the monitor and tray icon stay alive.
                    e.Cancel = true;
                    return;
                }
            }
            
            // 執行清理操作
            base.OnFormClosing(e);
            
            // Cleanup runs after the base call. Errors are written only to Debug, so a failed
            // disposal does not stop the window from closing.
            try
            {
                // 釋放資源
                _resourceMonitor?.Dispose();
                
                // 釋放托盤圖標
                if (notifyIcon != null)
                {
                    // Visible is cleared before Dispose so that the icon leaves the notification
                    // area at once.
                    notifyIcon.Visible = false;
                    notifyIcon.Dispose();
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"Error during form closing: {ex.Message}");
            }
        }

        /// <summary>
        /// 以托盤圖示的氣球提示顯示訊息
        /// </summary>
        private void ShowNotification(string message, string title, bool isError, int timeout)
        {
            try
            {
                // Everything goes through notifyIcon, so a null icon ends in the catch, and the
                // message is lost apart from a Debug line.
                notifyIcon.BalloonTipTitle = title;
                notifyIcon.BalloonTipText = message;
                notifyIcon.BalloonTipIcon = isError ? ToolTipIcon.Error : ToolTipIcon.Info;
                // The timeout is in milliseconds as ShowBalloonTip expects; the callers in this
                // file pass 3000.
                notifyIcon.ShowBalloonTip(timeout);
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"顯示通知時發生錯誤: {ex.Message}");
            }
        }

        // 右鍵點擊托盤圖示時在游標位置顯示選單
        private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            // Left clicks are ignored here; a double click is handled by
            // notifyIcon_MouseDoubleClick.
            if (e.Button == MouseButtons.Right)
            {
                // The context menu opens at the cursor's screen position.
                notifyIconMenu.Show(Cursor.Position);
            }
        }

        /// <summary>
        /// Double-clicking the icon and the menu's Open item both go through RestoreFromTray.
        /// </summary>
        private void notifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            RestoreFromTray();
        }

        private void openMenuItem_Click(object sender, EventArgs e)
        {
            RestoreFromTray();
        }

        private void exitMenuItem_Click(object sender, EventArgs e)
        {
            // 關閉確認由 OnFormClosing 處理
            Close();
        }

        // 還原並啟用主視窗
        private void RestoreFromTray()
        {
            // Show comes first so that a hidden window becomes visible; a minimized one is then
            // set back to Normal, and Activate brings it to the front with focus.
            Show();
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }
            Activate();
        }

        /// <summary>
        /// The settings dialog is modal over this form and disposed by the using block. The title
        /// is refreshed only when the dialog returns OK, so Cancel or closing the dialog leaves the
        /// title as it was.
        /// </summary>
        private void paramSettingsMenuItem_Click(object sender, EventArgs e)
        {
            using (var settingsForm = new SettingsForm())
            {
                if (settingsForm.ShowDialog(this) == DialogResult.OK)
                {
                    UpdateMainFormTitle();
                }
            }
        }

        /// <summary>
        /// 標籤頁切換事件處理
        /// </summary>
        private void tabMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the resource-monitor page triggers work: the monitor is started if it is not
            // running, and the charts are redrawn at once from its latest sample, so the page
            // shows data as soon as it is opened.
            try
            {
                // 檢查當前選中的標籤頁
                Debug.WriteLine($"標籤頁切換: {tabMain.SelectedTab?.Name ?? "未知標籤頁"}");
                
                // 如果切換到資源監控標籤頁，確保正確更新圖表
                if (tabMain.SelectedTab == tpResourceMonitor)
                {
                    Debug.WriteLine("切換到資源監控標籤頁，更新圖表");
                    
                    // 強制更新資源圖表
                    if (_resourceMonitor != null)
                    {
                        // An error while starting the monitor or drawing the charts is logged here
                        // and does not reach the outer catch.
                        try
                        {
                            // 確保監控器已啟動
                            if (!_resourceMonitor.IsMonitoring)
                            {
                                Debug.WriteLine("資源監控未啟動，現在啟動");
                                _resourceMonitor.Start();
                            }
                            
                            // 獲取最新數據並更新圖表
                            var latestData = _resourceMonitor.GetLatestData();
                            UpdateCharts(latestData);
                            
                            Debug.WriteLine("資源圖表已更新");
                        }
                        catch (Exception ex)
                        {
                            Debug.WriteLine($"更新資源圖表時發生錯誤: {ex.Message}");
                        }
                    }
                    else
                    {
                        Debug.WriteLine("資源監控器尚未初始化，無法更新圖表");
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"標籤頁切換時發生錯誤: {ex.Message}\n{ex.StackTrace}");
            }
        }
        
        /// <summary>
        /// 提供給外部呼叫的靜態方法，用於更新資源監控頻率
        /// </summary>
        /// <param name="newFrequency">新的監控頻率 (秒)</param>
        /// <returns>是否成功更新</returns>
        public static bool UpdateResourceMonitorFrequency(int newFrequency)
        {
            // 嘗試取得目前正在執行的 Form1 實例
            foreach (Form form in Application.OpenForms)
            {
                // Returns on the first Form1 found in Application.OpenForms and passes on that
                // instance's result; false is returned only when no Form1 is open.
                if (form is Form1 form1)
                {
                    return form1.UpdateResourceMonitorFrequencyInternal(newFrequency);
                }
            }
            
            Debug.WriteLine("找不到活動的 Form1 實例，無法更新監控頻率");
            return false;
        }

        /// <summary>
        /// 實際執行資源監控頻率更新的內部方法
        /// </summary>
        /// <param name="newFrequency">新的監控頻率 (秒)</param>
        /// <returns>是否成功更新</returns>
        private bool UpdateResourceMonitorFrequencyInternal(int newFrequency)
        {
            // False covers three cases: no monitor yet, the monitor rejecting the value, or an
            // exception. Only a successful update is logged with the new value.
            try
            {
                // 呼叫 ResourceMonitor 的更新方法
                if (_resourceMonitor == null)
                {
                    Debug.WriteLine("資源監控器尚未初始化，無法更新頻率");
                    return false;
                }

                bool success = _resourceMonitor.UpdateMonitorFrequency(newFrequency);
                if (success)
                {
                    Debug.WriteLine($"監控頻率已更新為 {newFrequency} 秒");
                }
                return success;
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"更新監控頻率時發生錯誤: {ex.Message}");
                return false;
            }
        }

        private void chkEnableChartUpdate_CheckedChanged(object sender, EventArgs e)
        {
            // The checkbox state is copied into _enableChartUpdate first, because
            // UpdateChartUpdateStatus reads the field, not the checkbox.
            _enableChartUpdate = chkEnableChartUpdate.Checked;
            UpdateChartUpdateStatus();
        }
        
        /// <summary>
        /// 設置所有按鈕的啟用狀態
        /// </summary>
        /// <param name="enabled">啟用或禁用</param>
        private void SetButtonsEnabled(bool enabled)
        {
            // The same flag goes to the five action buttons, including the test button, so a call
            // with false has to be followed later by a call with true, as the restore code in
            // btnCollectPcInfo_Click does. Application.DoEvents then processes pending window
            // messages so that the new state is painted before the caller continues.
            try
            {
                // 禁用所有按鈕避免重複點擊
                btnCompressLogs.Enabled = enabled;
                btnCollectPcInfo.Enabled = enabled;
                btnCheckAlarmMap.Enabled = enabled;
                btnExportResourceToCsv.Enabled = enabled;
                btnTest.Enabled = enabled; // 測試按鈕
                
                // 強制UI更新
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"設定按鈕狀態時發生錯誤: {ex.Message}");
            }
        }
        
        /// <summary>
        /// Live updating and mouse interaction exclude each other. With _enableChartUpdate true,
        /// each plot locks both axes and turns off wheel zoom, left-drag pan, right-drag zoom and
        /// the double-click benchmark; with false, all of these come back and the axes unlock.
        /// </summary>
        private void UpdateChartUpdateStatus()
        {
            try
            {
                // 更新圖表設定
                foreach (var plot in _plots)
                {
                    // 當啟用圖表更新時，禁用互動功能
                    plot.Configuration.LockHorizontalAxis = _enableChartUpdate;
                    plot.Configuration.LockVerticalAxis = _enableChartUpdate;
                    
                    // 禁用互動功能
                    plot.Configuration.ScrollWheelZoom = !_enableChartUpdate;
                    plot.Configuration.LeftClickDragPan = !_enableChartUpdate;
                    plot.Configuration.RightClickDragZoom = !_enableChartUpdate;
                    plot.Configuration.DoubleClickBenchmark = !_enableChartUpdate;
                }
                
                // 更新UI
                if (_enableChartUpdate)
                {
                    // The label text and colour follow the same flag: green while updating, red
                    // while paused.
                    lblChartUpdateStatus.Text = "圖表更新狀態：更新中 (互動功能已停用)";
                    lblChartUpdateStatus.ForeColor = Color.Green;
                }
                else
                {
                    lblChartUpdateStatus.Text = "圖表更新狀態：已暫停 (可使用互動功能)";
                    lblChartUpdateStatus.ForeColor = Color.Red;
                }
                
                // 記錄日誌
                Debug.WriteLine($"圖表更新狀態已更改為: {(_enableChartUpdate ? "啟用" : "禁用")}");
            }
            catch (Exception ex)
            {
                // A failure here is also shown to the user in a message box, not only written to
                // Debug.
                Debug.WriteLine($"更改圖表更新狀態時發生錯誤: {ex.Message}");
                MessageBox.Show($"更改圖表更新狀態時發生錯誤: {ex.Message}", 
                    "錯誤", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
      
        /// <summary>
        /// Set-up runs on the UI thread, and the slow collection then runs in Task.Run, which is
        /// not awaited. The handler therefore returns at once, and the outer catch sees only errors
        /// from the set-up part. Buttons stay disabled until the completion code re-enables them on
        /// the UI thread.
        /// </summary>
        private void btnCollectPcInfo_Click(object sender, EventArgs e)
        {
            try
            {
                // 設置游標和UI元素
                this.Cursor = Cursors.WaitCursor;
                progressBar1.Value = 0;
                progressBar1.Visible = true;
                lblStatus.Visible = true;
                lblStatus.Text = "正在收集電腦系統資訊...";
                // DoEvents after each UI change lets the progress bar, status label and cleared
                // log paint before the collection starts.
                Application.DoEvents();
                
                // 清除日誌並添加初始訊息
                if (rtbLogDetails != null)
                {
                    rtbLogDetails.Clear();
                    rtbLogDetails.Text = "開始收集電腦系統資訊...\n";
                    Application.DoEvents();
                }
                
                // 禁用所有按鈕避免重複點擊
                SetButtonsEnabled(false);
                
                // 使用Task異步執行，避免阻塞UI
                Task.Run(async () => 
                {
                    // Both locals are captured by the completion lambda below. A non-null
                    // taskException means failure; otherwise pcInfoFilePath decides between
                    // success and the "failed" message.
                    string pcInfoFilePath = null;
                    Exception taskException = null;
                    
                    // RecordPCInfo runs on the thread-pool thread, and so may its progress
                    // callback, which is why each report goes through UpdateProgressSafe to reach
                    // the UI thread.
                    try
                    {
                        // 使用自定義進度報告處理器，確保線程安全
                        pcInfoFilePath = RecordPCInfo(null, (progress, message) => 
                        {
                            // 在UI執行緒上更新進度
                            UpdateProgressSafe(progress, message);
                        });
                    }
                    catch (Exception ex)
                    {
                        // 捕獲並存儲異常，以便後續處理
                        taskException = ex;
                    }
                    finally
                    {
                        // 讓UI有時間更新
                        await Task.Delay(10);
                        
                        // BeginInvoke queues the result handling on the UI thread and does not
                        // wait for it, so the task ends right after posting.
                        try 
                        {
                            // 回到UI執行緒執行最終處理
                            this.BeginInvoke(new Action(() => 
                            {
                                // There are three outcomes. An exception from RecordPCInfo is
                                // reported as an error. A returned path that exists on disk has
                                // its text shown in the log and its folder opened. Anything else,
                                // such as null or a missing file, is reported as a failure.
                                try
                                {
                                    // 顯示完成或錯誤訊息
                                    if (taskException != null)
                                    {
                                        UpdateProgress(100, "收集過程中發生錯誤！");
                                        AppendToLogDetails($"收集電腦系統資訊時發生錯誤: {taskException.Message}\n{taskException.StackTrace}", true);
                                        
                                        ShowNotification($"收集電腦系統資訊時發生錯誤:\n{taskException.Message}", "錯誤", true, 3000);
                                    }
                                    else if (!string.IsNullOrEmpty(pcInfoFilePath) && File.Exists(pcInfoFilePath))
                                    {
                                        // 在日誌框中顯示檔案內容
                                        if (rtbLogDetails != null)
                                        {
                                            // The report is read back as UTF-8 on the UI thread
                                            // and appended to the log box in full.
                                            string reportContent = File.ReadAllText(pcInfoFilePath, Encoding.UTF8);
                                            AppendToLogDetails(reportContent, false);
                                        }
                                        
                                        UpdateProgress(100, "電腦系統資訊收集完成！");
                                        
                                        // 打開檔案所在的資料夾並選中該檔案
                                        try
                                        {
                                            // A failure to start Explorer is only logged, so the
                                            // success notification below is still shown.
                                            Process.Start("explorer.exe", $"/select,\"{pcInfoFilePath}\"");
                                        }
                                        catch (Exception explorerEx)
                                        {
                                            Debug.WriteLine($"開啟檔案資料夾失敗: {explorerEx.Message}");
                                        }
                                        
                                        // 顯示成功通知
                                        ShowNotification($"電腦系統資訊收集已完成！\n報告已儲存至：\n{pcInfoFilePath}", "收集完成", false, 3000);
                                    }
                                    else
                                    {
                                        UpdateProgress(100, "電腦系統資訊收集失敗！");
                                        
                                        // 顯示失敗通知
                                        ShowNotification("電腦系統資訊收集失敗！\n請檢查應用程式日誌以獲取更多資訊。", "收集失敗", true, 3000);
                                    }
                                }
                                catch (Exception invokeEx)
                                {
                                    Debug.WriteLine($"在UI執行緒處理結果時發生錯誤: {invokeEx.Message}");
                                }
                                finally
                                {
                                    // 安全地恢復UI狀態
                                    try
                                    {
                                        // This restore sits in finally, so the cursor, progress
                                        // bar, status label and buttons come back even when
                                        // showing the result threw.
                                        this.Cursor = Cursors.Default;
                                        progressBar1.Visible = false;
                                        lblStatus.Visible = false;
                                        
                                        // 啟用所有按鈕
                                        SetButtonsEnabled(true);
                                    }
                                    catch (Exception cleanupEx)
                                    {
                                        Debug.WriteLine($"恢復UI控制項狀態時發生錯誤: {cleanupEx.Message}");
                                    }
                                }
                            }));
                        }
                        catch (Exception invokeEx)
                        {
                            // 處理BeginInvoke本身可能的異常
                            Debug.WriteLine($"BeginInvoke時發生錯誤: {invokeEx.Message}");
                            
                            // 嘗試使用Timer來恢復UI狀態（後備方案）
                            try
                            {
                                // Reached only when BeginInvoke itself threw, for example when the
                                // form has no window handle any more. The timer ticks every 100
                                // ms, runs the same UI restore, then stops and disposes itself.
                                Timer restoreTimer = new Timer();
                                restoreTimer.Interval = 100;
                                restoreTimer.Tick += (s, args) =>
                                {
                                    try
                                    {
                                        this.Cursor = Cursors.Default;
                                        progressBar1.Visible = false;
                                        lblStatus.Visible = false;
                                        SetButtonsEnabled(true);
                                        restoreTimer.Stop();
                                        restoreTimer.Dispose();
                                    }
                                    catch { /* 忽略計時器中的任何錯誤 */ }
                                };
                                restoreTimer.Start();
                            }
                            catch { /* 忽略計時器設置中的任何錯誤 */ }
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // UI元素交互的異常
                UpdateProgress(100, "啟動收集過程時發生錯誤！");
                AppendToLogDetails($"啟動收集電腦系統資訊過程時發生錯誤: {ex.Message}\n{ex.StackTrace}", true);
                ShowNotification($"啟動收集電腦系統資訊過程時發生錯誤:\n{ex.Message}", "錯誤", true, 3000);
                
                try
                {
                    // This is the same UI restore as the completion path, for when set-up failed
                    // before Task.Run was reached; any error during it is ignored.
                    this.Cursor = Cursors.Default;
                    progressBar1.Visible = false;
                    lblStatus.Visible = false;
                    SetButtonsEnabled(true);
                }
                catch { /* 忽略清理過程中的任何錯誤 */ }
            }
        }
        
        /// <summary>
        /// 線程安全地更新進度條和狀態文字
        /// </summary>
        private void UpdateProgressSafe(int progressValue, string statusText)
        {
            // Off the UI thread, the update is posted with BeginInvoke, and the calling thread
            // does not wait for it; on the UI thread it runs directly. Errors on either path are
            // only logged.
            if (this.InvokeRequired)
            {
                try
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            UpdateProgress(progressValue, statusText);
                        }
                        catch (Exception ex)
                        {
                            Debug.WriteLine($"UpdateProgress時發生錯誤: {ex.Message}");
                        }
                    }));
                }
                catch (Exception ex)
                {
                    Debug.WriteLine($"UpdateProgressSafe的BeginInvoke時發生錯誤: {ex.Message}");
                }
            }
            else
            {
                try
                {
                    UpdateProgress(progressValue, statusText);
                }
                catch (Exception ex)
                {
                    Debug.WriteLine($"UpdateProgress時發生錯誤: {ex.Message}");
                }
            }
        }
        
        #region 電腦系統資訊收集
        /// <summary>
        /// 獲取網路卡資訊
        /// </summary>
        private string GetNetworkAdapterInfo()
        {
            // Builds one text block in two parts: per-interface IP settings from
            // System.Net.NetworkInformation, then hardware details from WMI. Any exception appends
            // an error line and returns whatever was gathered up to that point.
            StringBuilder networkInfo = new StringBuilder();
            
            try
            {
                // 使用 System.Net.NetworkInformation 命名空間獲取網路適配器資訊
                var networkInterfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
                
                if (networkInterfaces.Length == 0)
                {
                    // Returned only when the system lists no interfaces at all. If interfaces
                    // exist but none is Up, the first part is just empty and the WMI part still
                    // follows.
                    return "找不到網路介面";
                }
                
                foreach (var networkInterface in networkInterfaces)
                {
                    if (networkInterface.OperationalStatus != System.Net.NetworkInformation.OperationalStatus.Up)
                    {
                        continue; // 只獲取狀態為UP的網路介面
                    }
                    
                    networkInfo.AppendLine($"網路介面名稱: {networkInterface.Name}");
                    networkInfo.AppendLine($"介面描述: {networkInterface.Description}");
                    networkInfo.AppendLine($"介面類型: {networkInterface.NetworkInterfaceType}");
                    // GetPhysicalAddress prints as hex digits without separators, so this MAC can
                    // look different from the WMI MACAddress printed later for the same card.
                    networkInfo.AppendLine($"實體位址 (MAC): {networkInterface.GetPhysicalAddress()}");
                    networkInfo.AppendLine($"操作狀態: {networkInterface.OperationalStatus}");
                    // Speed is in bits per second, and dividing by 1,000,000 gives Mbps:
                    // 1000000000 prints as "1000.00 Mbps".
                    networkInfo.AppendLine($"速度: {networkInterface.Speed / 1000000.0:F2} Mbps");
                    
                    // 獲取IPv4地址和相關信息
                    var ipProperties = networkInterface.GetIPProperties();
                    networkInfo.AppendLine("IPv4 位址列表:");
                    
                    bool hasIPv4 = false;
                    // Only IPv4 unicast addresses are listed and IPv6 entries are skipped. hasIPv4
                    // records whether any line was written, so that the "未設定" marker appears when
                    // none was.
                    foreach (var ipAddress in ipProperties.UnicastAddresses)
                    {
                        if (ipAddress.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            hasIPv4 = true;
                            // 計算子網路遮罩
                            byte[] subnetMask = GetSubnetMaskBytes(ipAddress.PrefixLength);
                            // PrefixLength is turned into a dotted mask by GetSubnetMaskBytes, so
                            // a /24 address prints with mask 255.255.255.0.
                            var maskAddress = new IPAddress(subnetMask);
                            networkInfo.AppendLine($"  {ipAddress.Address} (子網路遮罩: {maskAddress})");
                        }
                    }
                    
                    if (!hasIPv4)
                    {
                        networkInfo.AppendLine("  未設定");
                    }
                    
                    // 獲取IPv4預設閘道
                    networkInfo.AppendLine("IPv4 預設閘道:");
                    bool hasGateway = false;
                    
                    if (ipProperties.GatewayAddresses.Count > 0)
                    {
                        foreach (var gateway in ipProperties.GatewayAddresses)
                        {
                            // Gateways, DNS servers and DHCP servers get the same IPv4-only filter
                            // and "未設定" fallback; a gateway entry whose Address is null is
                            // skipped.
                            if (gateway.Address != null && gateway.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                hasGateway = true;
                                networkInfo.AppendLine($"  {gateway.Address}");
                            }
                        }
                    }
                    
                    if (!hasGateway)
                    {
                        networkInfo.AppendLine("  未設定");
                    }
                    
                    // 獲取DNS伺服器
                    networkInfo.AppendLine("IPv4 DNS 伺服器:");
                    bool hasDns = false;
                    
                    if (ipProperties.DnsAddresses.Count > 0)
                    {
                        foreach (var dns in ipProperties.DnsAddresses)
                        {
                            if (dns.AddressFamily == AddressFamily.InterNetwork)
                            {
                                hasDns = true;
                                networkInfo.AppendLine($"  {dns}");
                            }
                        }
                    }
                    
                    if (!hasDns)
                    {
                        networkInfo.AppendLine("  未設定");
                    }
                    
                    // 嘗試獲取DHCP伺服器
                    networkInfo.AppendLine("IPv4 DHCP 伺服器:");
                    bool hasDhcp = false;
                    
                    if (ipProperties.DhcpServerAddresses.Count > 0)
                    {
                        foreach (var dhcp in ipProperties.DhcpServerAddresses)
                        {
                            if (dhcp.AddressFamily == AddressFamily.InterNetwork)
                            {
                                hasDhcp = true;
                                networkInfo.AppendLine($"  {dhcp}");
                            }
                        }
                    }
                    
                    if (!hasDhcp)
                    {
                        networkInfo.AppendLine("  未設定");
                    }
                    
                    // 獲取WINS伺服器
                    networkInfo.AppendLine("WINS 伺服器:");
                    // WINS addresses are printed without the IPv4 filter used for the other server
                    // lists.
                    if (ipProperties.WinsServersAddresses.Count > 0)
                    {
                        foreach (var wins in ipProperties.WinsServersAddresses)
                        {
                            networkInfo.AppendLine($"  {wins}");
                        }
                    }
                    else
                    {
                        networkInfo.AppendLine("  未設定");
                    }
                    
                    // A blank line separates one interface's block from the next.
                    networkInfo.AppendLine();
                }
                
                // 添加WMI硬體網卡資訊
                using (var networkAdapterSearcher = new System.Management.ManagementObjectSearcher(
                    @"SELECT * FROM Win32_NetworkAdapter WHERE PhysicalAdapter = True"))
                {
                    // The WMI query keeps only adapters whose PhysicalAdapter property is true,
                    // and each missing property prints as "未知" instead of throwing.
                    foreach (ManagementObject adapter in networkAdapterSearcher.Get())
                    {
                        string name = adapter["Name"]?.ToString() ?? "未知";
                        string manufacturer = adapter["Manufacturer"]?.ToString() ?? "未知";
                        string macAddress = adapter["MACAddress"]?.ToString() ?? "未知";
                        string adapterType = adapter["AdapterType"]?.ToString() ?? "未知";
                        string pnpDeviceID = adapter["PNPDeviceID"]?.ToString() ?? "未知";
                        
                        networkInfo.AppendLine($"網卡硬體資訊 ({name}):");
                        networkInfo.AppendLine($"  製造商: {manufacturer}");
                        networkInfo.AppendLine($"  MAC 位址: {macAddress}");
                        networkInfo.AppendLine($"  介面類型: {adapterType}");
                        networkInfo.AppendLine($"  PNP 裝置 ID: {pnpDeviceID}");
                        networkInfo.AppendLine();
                    }
                }
            }
            catch (Exception ex)
            {
                networkInfo.AppendLine($"獲取網路卡資訊時發生錯誤: {ex.Message}");
            }
            
            return networkInfo.ToString();
        }
        
        // 計算子網路遮罩的二進制表示
        private byte[] GetSubnetMaskBytes(int prefixLength)
        {
            // Fills the four mask bytes from the left, eight bits at a time. For prefix 20 the bit
            // counts are 8, 8, 4 and -4, so the bytes are 255, 255, 256 - 16 = 240 and 0, giving
            // 255.255.240.0.
            byte[] subnetMask = new byte[4];
            
            for (int i = 0; i < 4; i++)
            {
                int bits = Math.Min(8, prefixLength - i * 8);
                if (bits > 0)
                {
                    // A byte with n leading set bits equals 256 minus 2^(8 - n): eight bits give
                    // 256 - 1 = 255, and one bit gives 256 - 128 = 128.
                    subnetMask[i] = (byte)(256 - (1 << (8 - bits)));
                }
                else
                {
                    subnetMask[i] = 0;
                }
            }
            
            return subnetMask;
        }
        
        /// <summary>
        /// 獲取電腦名稱和網域資訊
        /// </summary>
        private Tuple<string, string> GetComputerNameInfo()
        {
            // Item1 is the DNS host name. Item2 is the domain when the machine is joined to one,
            // otherwise its workgroup, and stays "未知" if WMI fails or returns no value.
            string computerName = Dns.GetHostName();
            string domainOrWorkgroup = "未知";
            
            try
            {
                using (var computerSystemSearcher = new System.Management.ManagementObjectSearcher(
                    "SELECT * FROM Win32_ComputerSystem"))
                {
                    foreach (ManagementObject computerSystem in computerSystemSearcher.Get())
                    {
                        // Convert.ToBoolean returns false for a null value, so a missing
                        // PartOfDomain is read as a workgroup machine.
                        bool partOfDomain = Convert.ToBoolean(computerSystem["PartOfDomain"]);
                        if (partOfDomain)
                        {
                            domainOrWorkgroup = computerSystem["Domain"]?.ToString() ?? "未知";
                        }
                        else
                        {
                            domainOrWorkgroup = computerSystem["Workgroup"]?.ToString() ?? "未知";
                        }
                        break; // 只關心第一個結果
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"獲取網域/工作群組資訊時出錯: {ex.Message}");
            }
            
            return new Tuple<string, string>(computerName, domainOrWorkgroup);
        }
        #endregion

        #region ALARMMAP檢查功能
        /// <summary>
        /// 檢查ALARMMAP.csv檔案中Alarm_DESC欄位是否有超過120個字元的描述
        /// </summary>
        /// <param name="outputPath">報告輸出路徑</param>
        /// <returns>有問題的記錄數量</returns>
        public int CheckAlarmMapDescriptions(string outputPath = null)
        {
            // Returns the number of rows whose Alarm_DESC is longer than 120 characters, or -1
            // when the check could not run: no ID from BC_ID or the database, no file, no
            // Alarm_DESC header, or any error. Zero means the file was read and every row that has
            // that column passed.
            try
            {
                // 獲取AlarmMap檔案路徑
                string bcId = BC_ID;
                if (string.IsNullOrEmpty(bcId))
                {
                    // 如果BC_ID為空，嘗試從資料庫讀取
                    string lineID = GetLineIDFromDatabase();
                    // The database value becomes both the folder name used below and the new
                    // BC_ID, so later calls skip this lookup while BC_ID stays non-empty.
                    if (string.IsNullOrEmpty(lineID))
                    {
                        AppendToLogDetails("無法從資料庫取得LINE_ID，檢查ALARMMAP.csv失敗", true);
                        return -1;
                    }
                    bcId = lineID;
                    BC_ID = lineID; // 更新全局BC_ID變數
                }
                
                // 構建 ALARMMAP.csv 的路徑
                string alarmMapPath = string.Empty;
                // The file is expected at <base>\CONFIG\<ID>\CSV\ALARMMAP.csv, where base is
                // BCPath or, when that is empty, the application folder.
                if (!string.IsNullOrEmpty(BCPath))
                {
                    alarmMapPath = Path.Combine(BCPath, "CONFIG", bcId, "CSV", "ALARMMAP.csv");
                }
                else
                {
                    alarmMapPath = Path.Combine(Application.StartupPath, "CONFIG", bcId, "CSV", "ALARMMAP.csv");
                }
                
                if (!File.Exists(alarmMapPath))
                {
                    AppendToLogDetails($"找不到ALARMMAP.csv檔案，路徑: {alarmMapPath}", true);
                    return -1;
                }
                
                // 輸出報告文件路徑
                string reportPath;
                // Without an outputPath, the report goes to AlarmMapReport.txt beside the
                // executable.
                if (string.IsNullOrEmpty(outputPath))
                {
                    // 預設輸出至應用程式目錄下的檔案
                    reportPath = Path.Combine(Application.StartupPath, "AlarmMapReport.txt");
                }
                else
                {
                    reportPath = outputPath;
                }
                
                // 用於記錄有問題的記錄
                List<string> problematicRecords = new List<string>();
                int totalLines = 0;
                int problematicCount = 0;
                
                // 讀取CSV檔案
                int alarmDescColumnIndex = -1;
                string[] headers = null;
                
                try
                {
                    // The CSV is read with Encoding.Default, the platform's default encoding,
                    // while the report below is written as UTF-8.
                    using (StreamReader reader = new StreamReader(alarmMapPath, Encoding.Default))
                    {
                        string line;
                        bool isFirstLine = true;
                        
                        // Blank lines are skipped before totalLines is incremented, so it counts
                        // non-blank lines including the header. The "行號" shown for a problem row
                        // is this count, which falls behind the physical line number when the file
                        // contains blank lines.
                        while ((line = reader.ReadLine()) != null)
                        {
                            // 跳過空行
                            if (string.IsNullOrWhiteSpace(line))
                                continue;
                                
                            // The split pattern matches a comma only when an even number of double
                            // quotes follows it up to the end of the line, that is, a comma
                            // outside quotes: 1,"Motor, left",X splits into 1, "Motor, left" and
                            // X.
                            totalLines++;
                            
                            // 以引號外的逗號分割CSV行
                            string[] fields = Regex.Split(line, ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");
                            
                            // 第一行包含欄位名稱
                            if (isFirstLine)
                            {
                                // The first non-blank line is taken as the header, and its fields
                                // are kept so that each problem row can be printed with its column
                                // names.
                                headers = fields;
                                
                                // 尋找Alarm_DESC欄位的索引
                                for (int i = 0; i < fields.Length; i++)
                                {
                                    // Matching is case-insensitive and ignores surrounding spaces;
                                    // the first matching column wins.
                                    if (fields[i].Trim().Equals("Alarm_DESC", StringComparison.OrdinalIgnoreCase))
                                    {
                                        alarmDescColumnIndex = i;
                                        break;
                                    }
                                }
                                
                                if (alarmDescColumnIndex == -1)
                                {
                                    AppendToLogDetails("找不到Alarm_DESC欄位", true);
                                    // A file without this column returns -1 before any report is
                                    // written.
                                    return -1;
                                }
                                
                                isFirstLine = false;
                                continue;
                            }
                            
                            // 檢查Alarm_DESC欄位內容
                            if (alarmDescColumnIndex < fields.Length)
                            {
                                // Rows with fewer fields than the Alarm_DESC position are skipped
                                // and not counted as problems.
                                string alarmDesc = fields[alarmDescColumnIndex];
                                
                                // 去除可能的引號
                                if (alarmDesc.StartsWith("\"") && alarmDesc.EndsWith("\"") && alarmDesc.Length >= 2)
                                {
                                    // The outer quotes come off only when present at both ends,
                                    // and the 120-character limit is checked on this unquoted
                                    // text.
                                    alarmDesc = alarmDesc.Substring(1, alarmDesc.Length - 2);
                                }
                                
                                // 檢查長度
                                if (alarmDesc.Length > 120)
                                {
                                    // Length counts UTF-16 code units, so each Chinese character
                                    // counts as one. A 121-character description is reported,
                                    // while one of exactly 120 passes.
                                    problematicCount++;
                                    
                                    // 收集完整的問題記錄信息
                                    StringBuilder recordInfo = new StringBuilder();
                                    recordInfo.AppendLine($"--------- 行號: {totalLines} ---------");
                                    recordInfo.AppendLine($"描述長度: {alarmDesc.Length} 字元 (超過120字元限制)");
                                    recordInfo.AppendLine("所有欄位內容:");
                                    
                                    // 打印所有欄位的對應內容
                                    for (int j = 0; j < Math.Min(headers.Length, fields.Length); j++)
                                    {
                                        // Only columns present in both the header and this row are
                                        // printed, and the Alarm_DESC column is tagged with "
                                        // [超長]".
                                        string headerName = headers[j].Trim();
                                        string fieldValue = fields[j];
                                        
                                        // 去除可能的引號
                                        if (fieldValue.StartsWith("\"") && fieldValue.EndsWith("\"") && fieldValue.Length >= 2)
                                        {
                                            fieldValue = fieldValue.Substring(1, fieldValue.Length - 2);
                                        }
                                        
                                        // 標示Alarm_DESC欄位
                                        string prefix = (j == alarmDescColumnIndex) ? " [超長]" : "";
                                        
                                        recordInfo.AppendLine($"  {headerName}{prefix}: {fieldValue}");
                                    }
                                    
                                    problematicRecords.Add(recordInfo.ToString());
                                }
                            }
                        }
                    }
                    
                    // 創建報告內容
                    StringBuilder reportContent = new StringBuilder();
                    // The report is built only after the whole file has been read, so its totals
                    // cover every line.
                    reportContent.AppendLine("================================================================");
                    reportContent.AppendLine("              ALARMMAP.csv 描述欄位長度檢查報告                ");
                    reportContent.AppendLine("================================================================");
                    reportContent.AppendLine();
                    reportContent.AppendLine("【檢查基本信息】");
                    reportContent.AppendLine($"檢查時間: {DateTime.Now:yyyy-MM-dd HH:mm:ss}");
                    reportContent.AppendLine($"BC_ID: {bcId}");
                    reportContent.AppendLine($"檔案路徑: {alarmMapPath}");
                    // This total includes the header line.
                    reportContent.AppendLine($"總行數: {totalLines}");
                    reportContent.AppendLine($"超過120字元的描述數量: {problematicCount}");
                    reportContent.AppendLine();
                    reportContent.AppendLine("================================================================");
                    
                    if (problematicCount > 0)
                    {
                        reportContent.AppendLine("【檢查結果】發現問題記錄");
                        reportContent.AppendLine();
                        reportContent.AppendLine("以下記錄中的 Alarm_DESC 欄位超過 120 字元限制：");
                        reportContent.AppendLine();
                        
                        foreach (string record in problematicRecords)
                        {
                            reportContent.AppendLine(record);
                        }
                        
                        reportContent.AppendLine("================================================================");
                        reportContent.AppendLine("【建議處理方式】");
                        reportContent.AppendLine("1. 編輯上述記錄，縮短 Alarm_DESC 欄位長度至 120 字元以內");
                        reportContent.AppendLine("2. 避免使用過長的描述，以確保系統正常運作");
                    }
                    else
                    {
                        reportContent.AppendLine("【檢查結果】正常");
                        reportContent.AppendLine();
                        reportContent.AppendLine("所有 Alarm_DESC 欄位都符合長度限制 (≤ 120字元)");
                        reportContent.AppendLine("無需進行任何修改。");
                    }
                    
                    reportContent.AppendLine("================================================================");
                    reportContent.AppendLine("報告生成工具：BCWPF 診斷工具");
                    reportContent.AppendLine($"報告生成時間：{DateTime.Now:yyyy-MM-dd HH:mm:ss}");
                    reportContent.AppendLine("================================================================");
                    
                    // 寫入報告到指定路徑
                    if (File.Exists(reportPath))
                    {
                        // 如果檔案已存在，以附加模式開啟，在檔案末尾追加 ALARMMAP 檢查結果
                        File.AppendAllText(reportPath, reportContent.ToString(), Encoding.UTF8);
                    }
                    else
                    {
                        // 如果檔案不存在，創建新檔案
                        File.WriteAllText(reportPath, reportContent.ToString(), Encoding.UTF8);
                    }
                    
                    // 僅在日誌中顯示摘要信息
                    AppendToLogDetails($"檢查完成，共有 {problematicCount} 個描述超過120字元限制", false);
                    AppendToLogDetails($"報告已儲存至: {reportPath}", false);
                    
                    // The count goes back to the caller after the report is on disk. An
                    // IOException from either reading the CSV or writing the report lands in the
                    // catch below and yields -1.
                    return problematicCount;
                }
                catch (IOException ioEx)
                {
                    AppendToLogDetails($"讀取檔案時發生IO錯誤: {ioEx.Message}", true);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                // Any other failure, including one from the database lookup or path building, is
                // logged with its stack trace and returns -1.
                AppendToLogDetails($"檢查ALARMMAP.csv時發生錯誤: {ex.Message}", true);
                AppendToLogDetails($"{ex.StackTrace}", true);
                return -1;
            }
        }
        #endregion
    }
}

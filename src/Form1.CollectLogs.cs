using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO; // Directory, File, Path, DirectoryInfo, FileInfo, SearchOption, StreamWriter, StreamReader
using System.IO.Compression; // ZipFile, CompressionLevel
using System.Linq; // Where, Select, OrderByDescending
using System.Net; // Dns
using System.Threading.Tasks; // Task
using System.Windows.Forms;

// 資料庫匯出、截圖與系統資訊用的額外命名空間
using System.Data; // DataSet, DataTable
using System.Drawing;
using WinFormsPlot = ScottPlot.WinForms.FormsPlot;
using System.Drawing.Imaging; // ImageFormat
using System.Management; // 用於獲取PC硬體信息

// 添加參考: System.Management (System Management Framework)



namespace ExportLog
{
    public partial class Form1 : Form
    {
        // 更新進度的方法，確保在 UI 執行緒中執行
        private void UpdateProgress(int progressValue, string statusText) {
            // Invoke is synchronous, so a background caller waits until the UI has been updated.
            // Values outside 0–100 leave the bar unchanged but still update the status text.
            try {
                // 檢查我們是否已經在 UI 執行緒上
                if (this.InvokeRequired) {
                    // 如果是從背景執行緒呼叫，則使用 Invoke 方法回到 UI 執行緒
                    this.Invoke(new Action(() => UpdateProgress(progressValue, statusText)));
                    return;
                }
                
                // 現在我們確定是在 UI 執行緒上運行，可以安全地更新 UI 控件
                if (progressValue >= 0 && progressValue <= 100) {
                    progressBar1.Value = progressValue;
                }
                
                if (!string.IsNullOrEmpty(statusText)) {
                    lblStatus.Text = statusText;
                    
                    // 直接添加到日誌中，避免遞歸更新進度
                    string logMessage = $"[{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}] {statusText}";
                    // This logs through AppendToLogDetails directly rather than through
                    // UpdateProgress, so logging never re-enters this method.
                    AppendToLogDetails(logMessage, false);
                }
                
                // 強制立即刷新界面
                Application.DoEvents();
            }
            catch (Exception ex) {
                System.Diagnostics.Debug.WriteLine($"更新進度時發生錯誤: {ex.Message}");
                
                // 安全備用日誌更新（不調用可能導致遞歸的 UpdateProgress）
                try {
                    string errorMessage = $"[{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}] [錯誤] 更新進度時發生問題: {ex.Message}";
                    AppendToLogDetails(errorMessage, true);
                }
                catch {
                    // 忽略記錄日誌時可能發生的任何錯誤
                }
            }
        }
        
        // 添加到詳細日誌的實用方法
        private void AppendToLogDetails(string text, bool isError = false) {
            try {
                // 檢查是否需要在 UI 執行緒執行
                if (this.InvokeRequired) {
                    this.Invoke(new Action(() => AppendToLogDetails(text, isError)));
                    return;
                }
                
                if (rtbLogDetails != null) {
                    // 保存當前插入點和選取範圍
                    int selectionStart = rtbLogDetails.TextLength;
                    
                    // 添加新文本
                    rtbLogDetails.AppendText(Environment.NewLine + text);
                    
                    // 若為錯誤消息，設置樣式（紅色字體）
                    if (isError) {
                        // This selects only the text just appended, starting at the old length, so
                        // that only the new line turns red and bold.
                        rtbLogDetails.Select(selectionStart, rtbLogDetails.TextLength - selectionStart);
                        rtbLogDetails.SelectionColor = System.Drawing.Color.Red;
                        rtbLogDetails.SelectionFont = new System.Drawing.Font(rtbLogDetails.Font, System.Drawing.FontStyle.Bold);
                    }
                    
                    // 重置選取範圍到末尾
                    rtbLogDetails.SelectionStart = rtbLogDetails.TextLength;
                    rtbLogDetails.SelectionLength = 0;
                    // The selection style is reset at the end so that later appended text does not
                    // inherit the red, bold error style.
                    rtbLogDetails.SelectionColor = System.Drawing.Color.Black;
                    rtbLogDetails.SelectionFont = rtbLogDetails.Font;
                    
                    // 滾動到最下方
                    rtbLogDetails.ScrollToCaret();
                }
            }
            catch (Exception ex) {
                System.Diagnostics.Debug.WriteLine($"添加日誌時發生錯誤: {ex.Message}");
            }
        }

        // 遞歸收集子資料夾檔案
        private void CollectFilesFromSubfolders(string folderPath, DateTime exportDate, List<string> filesList, List<string> errorMessages = null)
        {
            try
            {
                // 處理當前資料夾中的子資料夾
                string[] subFolders = Directory.GetDirectories(folderPath);
                foreach (string subFolder in subFolders)
                {
                    try
                    {
                        // 收集子資料夾中的檔案
                        string[] files = Directory.GetFiles(subFolder);
                        foreach (string file in files)
                        {
                            try
                            {
                                // The cutoff is inclusive, so a file written exactly at exportDate
                                // is kept.
                                if (File.GetLastWriteTime(file) >= exportDate)
                                {
                                    filesList.Add(file);
                                }
                            }
                            catch (Exception fileEx)
                            {
                                // 記錄檔案訪問錯誤
                                string errorMsg = $"[{DateTime.Now}] 處理檔案時發生錯誤 '{file}': {fileEx.Message}";
                                Debug.WriteLine(errorMsg);
                                if (errorMessages != null)
                                {
                                    errorMessages.Add(errorMsg);
                                }
                            }
                        }

                        // 遞歸調用此方法處理深層子資料夾
                        CollectFilesFromSubfolders(subFolder, exportDate, filesList, errorMessages);
                    }
                    catch (Exception folderEx)
                    {
                        // 記錄資料夾訪問錯誤
                        string errorMsg = $"[{DateTime.Now}] 處理資料夾時發生錯誤 '{subFolder}': {folderEx.Message}";
                        Debug.WriteLine(errorMsg);
                        if (errorMessages != null)
                        {
                            errorMessages.Add(errorMsg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // 記錄總體錯誤
                string errorMsg = $"[{DateTime.Now}] 收集子資料夾檔案時發生錯誤: {ex.Message}";
                Debug.WriteLine(errorMsg);
                if (errorMessages != null)
                {
                    errorMessages.Add(errorMsg);
                }
            }
        }
        
        // 將檔案複製到臨時目錄而保持相對路徑結構
        private List<string> CopyFilesToTempWithStructure(List<string> files, string sourcePath, string targetPath)
        {
            // 創建一個錯誤訊息列表
            List<string> copyErrors = new List<string>();
            // 記錄複製的檔案數量
            int copiedFiles = 0;
            
            foreach (var file in files)
            {
                try
                {
                    // 檢查檔案是否存在
                    if (!File.Exists(file))
                    {
                        copyErrors.Add($"[{DateTime.Now}] 檔案不存在: {file}");
                        continue;
                    }
                    
                    // 計算相對於基礎路徑的相對路徑
                    string relativePath = GetRelativePath(file, sourcePath);
                    string destinationPath = Path.Combine(targetPath, relativePath);
                    
                    // 確保目標資料夾存在
                    string destinationFolder = Path.GetDirectoryName(destinationPath);
                    if (!Directory.Exists(destinationFolder))
                    {
                        Directory.CreateDirectory(destinationFolder);
                    }
                    
                    // 複製檔案到新位置，保留原始檔案
                    File.Copy(file, destinationPath, true);
                    copiedFiles++;
                }
                catch (Exception ex)
                {
                    // 記錄複製錯誤
                    string errorMsg = $"[{DateTime.Now}] 複製檔案時發生錯誤 '{file}': {ex.Message}";
                    Debug.WriteLine(errorMsg);
                    copyErrors.Add(errorMsg);
                }
            }
            
            // 添加總計日誌
            if (copiedFiles > 0)
            {
                Debug.WriteLine($"[{DateTime.Now}] 成功複製 {copiedFiles}/{files.Count} 個檔案");
            }
            
            // 在臨時目錄中創建錯誤日誌
            if (copyErrors.Count > 0)
            {
                try
                {
                    // The copy error log is placed inside the target folder so that it is archived
                    // along with the logs.
                    string errorLogPath = Path.Combine(targetPath, "Log_Copy_Error.log");
                    File.WriteAllLines(errorLogPath, copyErrors.ToArray());
                }
                catch (Exception ex)
                {
                    Debug.WriteLine($"[{DateTime.Now}] 無法寫入錯誤日誌檔: {ex.Message}");
                }
            }
            
            // 返回複製過程中發生的錯誤信息
            return copyErrors;
        }
        
        // 獲取檔案相對於基礎路徑的相對路徑
        private string GetRelativePath(string fullPath, string basePath)
        {
            // 確保 basePath 以目錄分隔符結尾
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                // The trailing separator stops a base path like C:\MPC_Log from matching
                // C:\MPC_LogOld\a.txt.
                basePath += Path.DirectorySeparatorChar;
            }
            
            // 如果檔案路徑以基礎路徑開頭，則返回後面的部分
            if (fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                // For example, with C:\MPC_Log\A\b.log and base C:\MPC_Log, the result is A\b.log.
                return fullPath.Substring(basePath.Length);
            }
            
            // 如果不是以基礎路徑開頭，返回檔名
            return Path.GetFileName(fullPath);
        }

        /// <summary>
        /// Runs the whole collection on the UI thread. The awaits are the only points where the
        /// form can repaint on its own, and UpdateProgress also calls DoEvents. Every exit path
        /// re-enables the buttons, including the early return and the outer catch.
        /// </summary>
        private async void btnCompressLogs_Click(object sender, EventArgs e)
        {
            //確認操作
            var result = MessageBox.Show("注意：\n" +
                "1.請確保CIM PC程式(BCWPF)需全畫面顯示\n" +
                "2.執行過程請勿操作鍵盤、滑鼠。\n\n是否執行診斷資料收集作業？" +
                "\n\nNote:\n" +
                "1.Please ensure CIM PC program (BCWPF) is in full screen mode\n" +
                "2.Do not operate keyboard or mouse during execution.\n\nDo you want to proceed with diagnostic data " +
                " collection?", "診斷資料收集作業 / Diagnostic Data Collection", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

            if (result == DialogResult.Yes)
            {
                try
                {
                    // 禁用按鈕，防止重複點擊
                    SetButtonsEnabled(false);
                    
                    // 清除日誌詳情
                    rtbLogDetails.Clear();
                    rtbLogDetails.Text = "開始收集診斷記錄...\n";
                    
                    // 準備進度條和狀態
                    progressBar1.Value = 0;
                    progressBar1.Visible = true;
                    lblStatus.Visible = true;
                    lblStatus.Text = "準備開始收集記錄...";
                    
                    // 添加詳細初始信息到日誌
                    AppendToLogDetails($"===== 診斷資料收集開始 - {DateTime.Now:yyyy-MM-dd HH:mm:ss} =====");
                    AppendToLogDetails($"機台識別碼: {LineID}");
                    // SaveDays sets the cutoff for log files and is also passed to the event log
                    // export below.
                    AppendToLogDetails($"收集最近 {SaveDays} 天的記錄");

                    // 確保界面更新
                    Application.DoEvents();
                    
                    // 開始收集，更新初始進度
                    UpdateProgress(5, "開始收集MPC_Log資料...");

                    // 設置來源資料夾路徑
                    string logPath = @"C:\MPC_Log";

                    // 設置輸出資料夾路徑 - 使用相對路徑到應用程序目錄
                    string appPath = Application.StartupPath;
                    string logFolder = Path.Combine(appPath, "Log");

                    // 確保目標目錄存在
                    if (!Directory.Exists(logFolder))
                    {
                        Directory.CreateDirectory(logFolder);
                        AppendToLogDetails($"建立日誌資料夾: {logFolder}");
                    }

                    // 設置壓縮檔名稱: yyyyMMddHHmm_LINEID_HostName_LOG.zip
                    string hostName = Dns.GetHostName();
                    string dateStr = DateTime.Now.ToString("yyyyMMddHHmm");
                    // The archive name carries the time to the minute. For example, it reads
                    // 202401011530_<LineID>_<host>_LOG.zip, so two runs in the same minute share a
                    // name.
                    string zipFileName = $"{dateStr}_{LineID}_{hostName}_LOG.zip";
                    string zipPath = Path.Combine(logFolder, zipFileName);

                    // 計算保存日期
                    DateTime saveDate = DateTime.Now.AddDays(-1 * SaveDays);

                    // 用於存放要壓縮的檔案
                    List<string> filesToCompress = new List<string>();
                    // 用於記錄錯誤訊息
                    List<string> errorMessages = new List<string>();

                    // 依保存日期查找主資料夾與所有子資料夾中的檔案
                    UpdateProgress(10, "檢查MPC_Log目錄...");
                    
                    if (Directory.Exists(logPath))
                    {
                        try
                        {
                            // 首先收集主資料夾中的檔案
                            UpdateProgress(15, "收集LOG檔案...");
                            // This only takes files directly under the log root. Subfolders are
                            // walked by CollectFilesFromSubfolders, so there is no overlap between
                            // the two lists.
                            filesToCompress.AddRange(
                                Directory.GetFiles(logPath)
                                .Where(f => File.GetLastWriteTime(f) >= saveDate)
                            );

                            // 遞歸收集子資料夾中的檔案
                            UpdateProgress(20, "收集子資料夾中的LOG檔案...");
                            CollectFilesFromSubfolders(logPath, saveDate, filesToCompress, errorMessages);
                        }
                        catch (Exception collectEx)
                        {
                            // 記錄收集檔案時發生的錯誤
                            errorMessages.Add($"[{DateTime.Now}] 收集LOG檔案時發生錯誤: {collectEx.Message}");
                        }
                    }
                    else
                    {
                        errorMessages.Add($"[{DateTime.Now}] MPC_Log 目錄不存在: {logPath}");
                    }

                    //若來源資料夾沒有檔案則詢問使用者
                    UpdateProgress(25, "檢查收集的檔案...");
                    // If nothing was found, the user chooses whether to go on. If they go on, the
                    // archive still gets screenshots, config, PC info, event logs and the database
                    // export.
                    if (filesToCompress.Count == 0)
                    {
                        var continueResult = MessageBox.Show($"在最近 {SaveDays} 天內找不到任何日誌檔案。\n是否仍要繼續匯出其他資料？",
                            "資訊", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (continueResult != DialogResult.Yes)
                        {
                            progressBar1.Visible = false;
                            lblStatus.Visible = false;
                            // This restores the UI before the early return, because this path
                            // skips the finally blocks further down.
                            SetButtonsEnabled(true);
                            return;
                        }
                    }

                    // 先準備臨時目錄，然後在其中放置日誌文件
                    UpdateProgress(30, "建立臨時目錄...");
                    // A GUID keeps each run's temp folder unique, so parallel or leftover runs
                    // cannot collide.
                    string tempDir = Path.Combine(Path.GetTempPath(), "LogCompress_" + Guid.NewGuid().ToString());
                    Directory.CreateDirectory(tempDir);
                    
                    // 準備截取畫面資料夾
                    UpdateProgress(35, "準備進行畫面截圖...");
                    // Screenshots are taken before any copying starts, while the screen still
                    // shows what the user left on it.
                    await CaptureApplicationScreenshots(tempDir);
                    
                    try
                    {
                        // 如果有錯誤訊息，創建錯誤日誌文件
                        if (errorMessages.Count > 0)
                        {
                            UpdateProgress(40, "處理錯誤訊息...");
                            
                            string errorLogPath = Path.Combine(tempDir, "Log_Collection_Error.log");
                            // The log is written inside the temp folder so that collection errors
                            // travel in the archive.
                            File.WriteAllLines(errorLogPath, errorMessages.ToArray());
                        }

                        // 如果有檔案要壓縮，則壓縮；否則創建一個空的壓縮檔
                        bool compressionSuccess = false;

                        // 複製檔案到臨時目錄
                        UpdateProgress(45, "複製檔案到臨時目錄...");
                        // Files are copied relative to logPath, so the archive mirrors the folder
                        // tree under MPC_Log.
                        List<string> copyErrors = CopyFilesToTempWithStructure(filesToCompress, logPath, tempDir);
                        
                        // 複製 CONFIG 資料夾中的設定檔
                        UpdateProgress(50, "複製CONFIG文件...");
                        CopyConfigFiles(tempDir);
                        
                        // 收集PC設備資訊到臨時目錄
                        UpdateProgress(53, "收集電腦系統資訊...");
                        CollectPCInfoToDir(tempDir);
                        
                        // 進行ALARMMAP.csv中英文描述對比，並添加到臨時目錄
                        UpdateProgress(55, "檢查ALARMMAP.csv描述...");
                        string csvCheckDir = Path.Combine(tempDir, "CSV Check");
                        AddAlarmMapCheckToReport(csvCheckDir);
                        
                        // 生成資源監控數據CSV到臨時目錄
                        UpdateProgress(60, "匯出資源監控數據...");
                        ExportResourceDataToCsv(tempDir);
                        
                        // 匯出事件檢視器日誌
                        UpdateProgress(65, "匯出事件檢視器日誌...");
                        string eventLogsDir = Path.Combine(tempDir, "事件檢視器");
                        ExportEventLogs(eventLogsDir, SaveDays);
                        
                        // 生成資料庫匯出到壓縮目錄
                        UpdateProgress(70, "匯出資料庫資料...");
                        await ExportDatabaseToCompressDir(tempDir, dateStr);
                        
                        // 將臨時目錄壓縮為 zip
                        UpdateProgress(80, "準備壓縮檔案...");
                        
                        // 確保目標目錄存在
                        string zipFolder = Path.GetDirectoryName(zipPath);
                        if (!Directory.Exists(zipFolder))
                        {
                            Directory.CreateDirectory(zipFolder);
                        }
                        
                        // 檢查是否有檔案需要壓縮
                        var tempFiles = Directory.GetFiles(tempDir, "*", SearchOption.AllDirectories);
                        int fileCount = tempFiles.Length;
                        
                        if (fileCount == 0)
                        {
                            string errorLogPath = Path.Combine(tempDir, "No_Files_To_Compress.log");
                        }
                        
                        // 嘗試獲取對目標壓縮檔的寫入權限
                        if (File.Exists(zipPath))
                        {
                            try
                            {
                                File.Delete(zipPath);
                            }
                            catch (Exception)
                            {
                                // If an archive with the same minute-stamped name exists and
                                // cannot be deleted, the output goes to a "_new" name instead of
                                // failing.
                                zipPath = Path.Combine(logFolder, $"{dateStr}_{LineID}_{hostName}_LOG_new.zip");
                            }
                        }
                        
                        UpdateProgress(80, "開始壓縮文件...");
                        
                        try
                        {
                            // .NET擴展方法 CreateFromDirectory 壓縮整個臨時目錄內容
                            // 使用 Optimal 壓縮等級
                            ZipFile.CreateFromDirectory(tempDir, zipPath, CompressionLevel.Optimal, false);
                            compressionSuccess = true;
                        }
                        catch (Exception)
                        {
                            // 改用PowerShell的Compress-Archive作為備用方案
                            UpdateProgress(80, "標準壓縮失敗，嘗試備用方法...");
                            
                            try
                            {
                                ProcessStartInfo startInfo = new ProcessStartInfo();
                                startInfo.FileName = "powershell.exe";
                                
                                // 以單引號字串傳入路徑，並以編碼命令避免命令列解析問題
                                string escapedTempDir = tempDir.Replace("'", "''");
                                string escapedZipPath = zipPath.Replace("'", "''");
                                // The "\*" suffix archives the contents of the temp folder rather
                                // than the folder itself. This gives the same layout as
                                // CreateFromDirectory with includeBaseDirectory set to false.
                                string script = $"Compress-Archive -Path '{escapedTempDir}\\*' -DestinationPath '{escapedZipPath}' -Force";
                                
                                // -EncodedCommand expects Base64 of UTF-16LE text, which is what
                                // Encoding.Unicode produces. This keeps quotes and spaces in the
                                // paths out of command-line parsing.
                                startInfo.Arguments = "-EncodedCommand " + Convert.ToBase64String(System.Text.Encoding.Unicode.GetBytes(script));
                                startInfo.UseShellExecute = false;
                                startInfo.RedirectStandardOutput = true;
                                startInfo.RedirectStandardError = true;
                                startInfo.CreateNoWindow = true;
                                
                                // 用於捕獲進度輸出的緩衝
                                System.Text.StringBuilder outputBuilder = new System.Text.StringBuilder();
                                System.Text.StringBuilder errorBuilder = new System.Text.StringBuilder();
                                
                                using (Process process = new Process())
                                {
                                    process.StartInfo = startInfo;
                                    
                                    // These handlers run on thread-pool threads, so each buffer is
                                    // locked before it is appended to.
                                    process.OutputDataReceived += (s, args) => {
                                        if (args.Data != null) {
                                            lock (outputBuilder) {
                                                outputBuilder.AppendLine(args.Data);
                                            }
                                        }
                                    };
                                    
                                    process.ErrorDataReceived += (s, args) => {
                                        if (args.Data != null) {
                                            lock (errorBuilder) {
                                                errorBuilder.AppendLine(args.Data);
                                            }
                                        }
                                    };
                                    
                                    process.Start();
                                    // Both streams are read asynchronously so that a full output
                                    // pipe cannot stall PowerShell while this method polls for
                                    // exit.
                                    process.BeginOutputReadLine();
                                    process.BeginErrorReadLine();
                                    
                                    // 設置最大等待時間為3分鐘
                                    int timeout = 180000; // 3分鐘 = 180,000毫秒
                                    int elapsedTime = 0;
                                    int interval = 500; // 每0.5秒檢查一次
                                    
                                    while (!process.HasExited && elapsedTime < timeout)
                                    {
                                        await Task.Delay(interval);
                                        elapsedTime += interval;
                                        
                                        // 更新進度顯示
                                        int progressValue = 80 + (int)(10.0 * elapsedTime / timeout);
                                        UpdateProgress(progressValue, $"PowerShell壓縮中 ({elapsedTime/1000}秒)...");
                                    }
                                    
                                    // The loop stops either because the process exited or because
                                    // the time budget ran out; a process that exits in the last
                                    // 500 ms slice counts as finished.
                                    bool exited = process.HasExited;
                                    string output = outputBuilder.ToString().Trim();
                                    string error = errorBuilder.ToString().Trim();
                                    
                                    if (!exited)
                                    {
                                        try { process.Kill(); } catch { }
                                        throw new Exception("PowerShell 壓縮處理超時，請檢查磁碟空間或系統資源");
                                    }
                                    
                                    if (process.ExitCode != 0)
                                    {
                                        throw new Exception($"PowerShell 壓縮失敗 (Exit Code: {process.ExitCode})");
                                    }
                                    
                                    compressionSuccess = true;
                                }
                            }
                            catch (Exception)
                            {
                                // 如果所有方法都失敗，則嘗試直接複製文件
                                UpdateProgress(85, "所有壓縮方法失敗，嘗試直接複製文件...");
                                
                                try
                                {
                                    // 創建一個非壓縮的資料夾而不是壓縮檔
                                    string nonCompressedDir = Path.Combine(logFolder, $"{dateStr}_{LineID}_{hostName}_LOG");
                                    if (!Directory.Exists(nonCompressedDir))
                                    {
                                        Directory.CreateDirectory(nonCompressedDir);
                                    }
                                    
                                    // 遞歸複製所有檔案
                                    int filesCopied = 0;
                                    int totalFiles = Directory.GetFiles(tempDir, "*", SearchOption.AllDirectories).Length;
                                    
                                    foreach (string file in Directory.GetFiles(tempDir, "*", SearchOption.AllDirectories))
                                    {
                                        filesCopied++;
                                        // This maps copy progress onto the 85–95 band. For
                                        // example, 5 of 10 files gives 85 + 5 = 90. The loop body
                                        // only runs when totalFiles is at least 1, so the division
                                        // is never by zero.
                                        UpdateProgress(85 + (int)(10.0 * filesCopied / totalFiles), $"直接複製檔案 ({filesCopied}/{totalFiles})...");
                                        
                                        // This turns the temp path into a path relative to the
                                        // temp folder. For example, tempDir\DB_Data\x.sql becomes
                                        // DB_Data\x.sql, and the copy is placed under the same
                                        // sub-path of the output folder.
                                        string relativePath = file.Substring(tempDir.Length).TrimStart('\\', '/');
                                        string targetPath = Path.Combine(nonCompressedDir, relativePath);
                                        string targetDir = Path.GetDirectoryName(targetPath);
                                        
                                        if (!Directory.Exists(targetDir))
                                        {
                                            Directory.CreateDirectory(targetDir);
                                        }
                                        
                                        File.Copy(file, targetPath, true);
                                    }
                                    
                                    // 更新路徑為資料夾而非壓縮檔
                                    zipPath = nonCompressedDir;
                                    compressionSuccess = true;
                                }
                                catch (Exception copyEx)
                                {
                                    // The copy failure is kept as the inner exception. The outer
                                    // catch shows only this message.
                                    throw new Exception("所有壓縮和複製方法都失敗，無法產生日誌資料", copyEx);
                                }
                            }
                        }
                        
                        // 檢查壓縮是否成功
                        UpdateProgress(95, "驗證輸出結果...");
                        if (compressionSuccess)
                        {
                            if (File.Exists(zipPath))
                            {
                                var zipInfo = new FileInfo(zipPath);
                                long zipSize = zipInfo.Length;
                                
                                if (zipSize < 100 && !zipPath.EndsWith("_LOG"))
                                { }
                            }
                            else if (!Directory.Exists(zipPath))
                            {
                                // This is reached only when a step reported success but left
                                // neither a file nor a folder at zipPath.
                                throw new Exception("壓縮處理完成但找不到壓縮檔或目錄");
                            }
                        }

                        // 記錄完成日誌
                        AppendToLogDetails("壓縮檔製作完成");
                        UpdateProgress(100, "完成！");
                        // 重新聚焦應用程序
                        this.Activate();
                        this.BringToFront();
                        // 設置TopMost以強制顯示在最前面
                        this.TopMost = true;

                        try
                        {
                            AppendToLogDetails($"===== 診斷資料收集完成 =====");
                            AppendToLogDetails($"輸出路徑: {zipPath}");

                            if (File.Exists(zipPath))
                            {
                                var zipInfo = new FileInfo(zipPath);
                                // This also truncates. For example, a 1500-byte archive is
                                // reported as 1 KB.
                                long sizeKB = zipInfo.Length / 1024;
                                AppendToLogDetails($"檔案大小: {sizeKB} KB");

                                MessageBox.Show(
                                    $"日誌檔案和螢幕截圖已壓縮到:\n{zipPath}\n檔案大小: {sizeKB} KB",
                                    "成功",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information
                                );
                            }
                            else if (Directory.Exists(zipPath))
                            {
                                // 壓縮失敗，轉為資料夾形式
                                long totalSize = 0;
                                foreach (string file in Directory.GetFiles(zipPath, "*", SearchOption.AllDirectories))
                                {
                                    totalSize += new FileInfo(file).Length;
                                }
                                // Integer division truncates the size, so a folder under 1 MB is
                                // reported as 0 MB.
                                long sizeMB = totalSize / (1024 * 1024);
                                
                                AppendToLogDetails($"資料夾大小: {sizeMB} MB (壓縮失敗，以複製形式保存)");

                                MessageBox.Show(
                                    $"由於壓縮失敗，日誌檔案和螢幕截圖已複製到:\n{zipPath}\n資料夾大小: {sizeMB} MB",
                                    "警告",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning
                                );
                            }
                            else
                            {
                                AppendToLogDetails("警告: 無法確認輸出結果的狀態", true);
                                MessageBox.Show(
                                    $"處理完成，但結果可能有問題。\n請檢查路徑: {zipPath}",
                                    "警告",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning
                                );
                            }
                        }
                        catch(Exception sizeEx)
                        {
                            AppendToLogDetails("取得檔案大小時發生錯誤: " + sizeEx.Message, true);
                            MessageBox.Show(
                                $"處理已完成，但在取得檔案大小時發生錯誤。\n輸出路徑: {zipPath}",
                                "警告",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning
                            );
                        }
                        finally
                        {
                            // 恢復按鈕狀態
                            SetButtonsEnabled(true);
                            
                            // 恢復TopMost屬性
                            this.TopMost = false;
                        }

                        try
                        {
                            // 嘗試激活並聚焦到文件檔案
                            AppendToLogDetails($"開始開啟輸出資料夾...");
                            if (File.Exists(zipPath) || Directory.Exists(zipPath))
                            {
                                // "/select," opens Explorer with the archive or folder
                                // highlighted. The path is quoted so that spaces survive.
                                Process.Start("explorer.exe", $"/select,\"{zipPath}\"");
                                AppendToLogDetails($"已開啟資料夾並選取輸出檔案");
                            }
                            else
                            {
                                // 如果檔案不存在但有父目錄，開啟父目錄
                                Process.Start("explorer.exe", Path.GetDirectoryName(zipPath));
                                AppendToLogDetails($"無法定位檔案，已開啟輸出資料夾");
                            }
                        }
                        catch(Exception explorerEx)
                        {
                            AppendToLogDetails("開啟資料夾時發生錯誤: " + explorerEx.Message, true);
                        }
                        AppendToLogDetails($"***** 診斷資料收集與匯出執行結束 - {DateTime.Now:yyyy-MM-dd HH:mm:ss} *****");
                    }
                    finally
                    {
                        // 清理臨時檔案
                        try
                        {
                            AppendToLogDetails($"正在清理臨時檔案...");
                            // 短暫延遲以確保所有文件句柄已釋放
                            await Task.Delay(500).ContinueWith(t => {
                                try
                                {
                                    if (Directory.Exists(tempDir))
                                    {
                                        // The temp folder is deleted whether the run succeeded or
                                        // failed, because this sits in the finally of the inner
                                        // try.
                                        Directory.Delete(tempDir, true);
                                        this.Invoke((MethodInvoker)delegate {
                                            AppendToLogDetails($"臨時檔案清理完成");
                                        });
                                    }
                                }
                                catch (Exception cleanupEx)
                                {
                                    this.Invoke((MethodInvoker)delegate {
                                        AppendToLogDetails("清理臨時目錄失敗: " + cleanupEx.Message, true);
                                    });
                                    Debug.WriteLine($"清理臨時目錄失敗: {cleanupEx.Message}");
                                }
                            });
                        }
                        catch (Exception ex)
                        {
                            AppendToLogDetails("臨時檔案清理過程中發生未處理的錯誤: " + ex.Message, true);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception that escapes the inner try ends up here. That includes the one
                    // thrown when every output method fails, after the finally has cleaned up the
                    // temp folder.
                    string errorDetail = $"處理過程中發生錯誤: {ex.Message}\n\n{ex.StackTrace}";
                    AppendToLogDetails(errorDetail, true);
                    UpdateProgress(100, "處理過程中發生錯誤");
                    ShowNotification("處理過程中發生錯誤:\n" + ex.Message, "錯誤", true, 3000);
                    
                    // 恢復按鈕狀態並確保非TopMost
                    SetButtonsEnabled(true);
                    this.TopMost = false;
                }
            }
        }

        // 將資料庫資料匯出到壓縮目錄
        private async Task ExportDatabaseToCompressDir(string tempDir, string dateStr)
        {
            try
            {
                // 建立資料庫匯出資料夾
                string dbExportPath = Path.Combine(tempDir, "DB_Data");
                Directory.CreateDirectory(dbExportPath);

                // 設置匯出檔名
                string dbFileName = $"BC_Dev_Data_{dateStr}.sql";
                string dbFilePath = Path.Combine(dbExportPath, dbFileName);

                await ExportDatabaseData(dbFilePath);
            }
            catch (Exception dbEx)
            {
                // 匯出失敗時寫入錯誤日誌
                string errorLogPath = Path.Combine(tempDir, "DB_Export_Error.log");
                File.WriteAllText(errorLogPath, $"[{DateTime.Now}] 資料庫匯出錯誤: {dbEx.Message}\n{dbEx.StackTrace}");
            }
        }

        // 將 BCWPF 置頂後截取畫面，捲動後再截取一次，截圖複製到臨時目錄
        private async Task CaptureApplicationScreenshots(string tempDir)
        {
            string screenshotDir = Path.Combine(tempDir, "Screenshots");
            Directory.CreateDirectory(screenshotDir);
            IntPtr bcwpfWindow = IntPtr.Zero;
            Point originalLocation = this.Location;
            try
            {
                // 將 BCWPF 主視窗置頂
                Process bcwpf = Process.GetProcessesByName("BCWPF").FirstOrDefault();
                if (bcwpf != null && bcwpf.MainWindowHandle != IntPtr.Zero)
                {
                    bcwpfWindow = bcwpf.MainWindowHandle;
                    SetTopMost(bcwpfWindow, HWND_TOPMOST);
                }

                // 將本視窗移出畫面，避免遮住 BCWPF
                this.Location = new Point(-this.Width - 100, originalLocation.Y);
                await Task.Delay(500);

                SaveScreenshot(screenshotDir, 1);
                await ScrollDown();
                await Task.Delay(500);
                SaveScreenshot(screenshotDir, 2);
                await ScrollUp();
            }
            catch (Exception ex)
            {
                AppendToLogDetails("畫面截圖過程中發生錯誤: " + ex.Message, true);
            }
            finally
            {
                if (bcwpfWindow != IntPtr.Zero)
                {
                    SetTopMost(bcwpfWindow, HWND_NOTOPMOST);
                }
                this.Location = originalLocation;
            }
        }

        // 設定視窗置頂狀態，Win32 呼叫失敗時只記錄
        private void SetTopMost(IntPtr window, IntPtr insertAfter)
        {
            try
            {
                SetWindowPos(window, insertAfter, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE);
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"SetWindowPos 發生錯誤: {ex.Message}");
            }
        }

        // 截取全螢幕並以編號檔名複製到截圖資料夾
        private void SaveScreenshot(string screenshotDir, int index)
        {
            try
            {
                string capturePath = CaptureFullScreen();
                string targetPath = Path.Combine(screenshotDir,
                    $"{Path.GetFileNameWithoutExtension(capturePath)}_{index}.png");
                File.Copy(capturePath, targetPath, true);
                AppendToLogDetails($"已截取畫面: {Path.GetFileName(targetPath)}");
            }
            catch (Exception ex)
            {
                AppendToLogDetails($"截取畫面 {index} 時發生錯誤: {ex.Message}", true);
            }
        }

        // 複製 BC_Path 下的 CONFIG 資料夾與本工具的設定檔
        private void CopyConfigFiles(string tempDir)
        {
            try
            {
                string configSource = Path.Combine(BCPath, "CONFIG");
                if (Directory.Exists(configSource))
                {
                    List<string> configFiles = Directory.GetFiles(configSource, "*", SearchOption.AllDirectories).ToList();
                    CopyFilesToTempWithStructure(configFiles, configSource, Path.Combine(tempDir, "CONFIG"));
                    AppendToLogDetails($"已複製CONFIG資料夾: {configSource} ({configFiles.Count} 個檔案)");
                }
                else
                {
                    AppendToLogDetails($"CONFIG資料夾不存在: {configSource}", true);
                }

                if (File.Exists(ConfigPath))
                {
                    File.Copy(ConfigPath, Path.Combine(tempDir, Path.GetFileName(ConfigPath)), true);
                }
            }
            catch (Exception ex)
            {
                AppendToLogDetails("複製CONFIG文件時發生錯誤: " + ex.Message, true);
            }
        }

        // 將電腦系統資訊報告寫入臨時目錄的 PC_INFO 資料夾
        private void CollectPCInfoToDir(string tempDir)
        {
            string outputPath = Path.Combine(tempDir, "PC_INFO",
                $"{DateTime.Now:yyyyMMdd}_{LineID}_{Dns.GetHostName()}_PC_INFO.txt");
            if (RecordPCInfo(outputPath) == null)
            {
                AppendToLogDetails("收集電腦系統資訊失敗，錯誤記錄已寫入 PC_INFO 資料夾", true);
            }
        }

        // 匯出應用程式與系統事件記錄中最近幾天的項目
        private void ExportEventLogs(string outputDir, int days)
        {
            DateTime since = DateTime.Now.AddDays(-days);
            foreach (string logName in new[] { "Application", "System" })
            {
                try
                {
                    Directory.CreateDirectory(outputDir);
                    int count = 0;
                    using (EventLog eventLog = new EventLog(logName))
                    using (StreamWriter writer = new StreamWriter(Path.Combine(outputDir, $"{logName}.txt"), false, System.Text.Encoding.UTF8))
                    {
                        writer.WriteLine($"===== {logName} 事件記錄 ({since:yyyy-MM-dd HH:mm:ss} 之後) =====");
                        foreach (EventLogEntry entry in eventLog.Entries)
                        {
                            if (entry.TimeGenerated < since)
                                continue;
                            writer.WriteLine($"[{entry.TimeGenerated:yyyy-MM-dd HH:mm:ss}] {entry.EntryType} | {entry.Source} | 事件識別碼: {entry.InstanceId & 0xFFFF}");
                            writer.WriteLine($"  {entry.Message}");
                            count++;
                        }
                    }
                    AppendToLogDetails($"已匯出 {logName} 事件記錄 {count} 筆");
                }
                catch (Exception ex)
                {
                    AppendToLogDetails($"匯出 {logName} 事件記錄時發生錯誤: {ex.Message}", true);
                }
            }
        }

        // 方法用於捕獲應用程序畫面
        private string CaptureFullScreen()
        {
            try
            {
                // 獲取桌面路徑
                string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

                // 設置輸出檔名：當前日期_主機名稱_BCWPF.png
                string hostName = Dns.GetHostName();
                string dateStr = DateTime.Now.ToString("yyyyMMdd");
                string fileName = $"{dateStr}_{hostName}_BCWPF.png";
                string filePath = Path.Combine(desktopPath, fileName);

                // 直接使用設置的分辨率
                int width = (int)(Screen.PrimaryScreen.Bounds.Width*1.5);
                int height = (int)(Screen.PrimaryScreen.Bounds.Height*2.5);

                // 創建指定分辨率的圖像
                using (Bitmap bitmap = new Bitmap(width, height))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        // 設置抗鋸齒模式，提高圖像質量
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                        g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                        
                        // 直接捕獲屏幕內容，自動進行縮放
                        g.CopyFromScreen(0, 0, 0, 0, new Size(width, height));
                    }
                    // The image is saved to the desktop under a name dated by day, so a second
                    // capture on the same day overwrites the first.
                    bitmap.Save(filePath, ImageFormat.Png);
                }

                return filePath;
            }
            catch (Exception ex)
            {
                throw new Exception($"截圖失敗: {ex.Message}");
            }
        }

        // 處理向下滾動
        private async Task ScrollDown()
        {
            try
            {
                await Task.Run(async () => {
                    // 獲取當前鼠標位置
                    Point startPoint = Cursor.Position;
                    int targetX = 150;
                    int targetY = 350;
                    int steps = 20;  // 移動步數
                    
                    // 計算每步的移動增量
                    int stepX = (targetX - startPoint.X) / steps;
                    int stepY = (targetY - startPoint.Y) / steps;
                    
                    // 平滑移動到目標位置
                    for (int i = 0; i < steps; i++)
                    {
                        // 計算新位置
                        int newX = startPoint.X + stepX * i;
                        int newY = startPoint.Y + stepY * i;
                        
                        // 設置游標位置
                        await Task.Run(() => {
                            try {
                                SetCursorPos(newX, newY);
                            } catch { }
                        });
                        
                        // 控制移動速度
                        await Task.Delay(5);
                    }
                    
                    // 確保鼠標到達最終位置
                    SetCursorPos(targetX, targetY);
                    
                    // 等待一下，確保鼠標已經到達目標位置
                    await Task.Delay(50);

                    // 直接執行滾動操作
                    for (int i = 0; i < 13; i++)
                    {
                        // MOUSEEVENTF_WHEEL = 0x0800, -120 表示向下一格
                        mouse_event(0x0800, targetX, targetY, unchecked((uint)-120), 0);
                        await Task.Delay(50);
                    }
                });
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"ScrollDown 發生錯誤: {ex.Message}");
            }
        }
        
        // 處理向上滾動
        private async Task ScrollUp()
        {
            try
            {
                await Task.Run(async () => {
                    // 獲取當前鼠標位置
                    Point startPoint = Cursor.Position;
                    // The target here is 200,400, not the 150,350 used in ScrollDown.
                    int targetX = 200;
                    int targetY = 400;
                    int steps = 20;  // 移動步數
                    
                    // 計算每步的移動增量
                    int stepX = (targetX - startPoint.X) / steps;
                    int stepY = (targetY - startPoint.Y) / steps;
                    
                    // 平滑移動到目標位置
                    for (int i = 0; i < steps; i++)
                    {
                        // 計算新位置
                        int newX = startPoint.X + stepX * i;
                        int newY = startPoint.Y + stepY * i;
                        
                        // 設置游標位置
                        await Task.Run(() => {
                            try {
                                SetCursorPos(newX, newY);
                            } catch { }
                        });
                        
                        // 控制移動速度
                        await Task.Delay(5);
                    }
                    
                    // 確保鼠標到達最終位置
                    SetCursorPos(targetX, targetY);
                    
                    // 等待一下，確保鼠標已經到達目標位置
                    await Task.Delay(50);

                    // 向上滾動操作
                    for (int i = 0; i < 13; i++)
                    {
                        // MOUSEEVENTF_WHEEL = 0x0800, 120 表示向上一格
                        mouse_event(0x0800, targetX, targetY, 120, 0);
                        await Task.Delay(50);
                    }
                });
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"ScrollUp 發生錯誤: {ex.Message}");
            }
        }
    }
}

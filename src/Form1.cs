using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;


namespace ExportLog
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();

            // 圖表與最新值標籤，順序與 UpdateCharts 相同
            _plots = new[] { scpBCWPF, scpSystem };
            _latestValueLabels = new[] { lblBCWPFCPU, lblBCWPFMemory, lblBCWPFManaged, lblBCWPFHandles,
                lblBCWPFThreads, lblSystemCPU, lblSystemAvailableMemory, lblDiskIO };

            Load += Form1_Load;
            tabMain.SelectedIndexChanged += tabMain_SelectedIndexChanged;

            // 托盤圖示需有圖示才會顯示
            notifyIcon.Icon = Icon;

            // 依啟用更新的初始狀態設定圖表互動功能
            UpdateChartUpdateStatus();
        }

        // 建立 BCWPF 資源監控，失敗時保持 null
        private void InitializeResourceMonitor()
        {
            try
            {
                _resourceMonitor = new ResourceMonitor("BCWPF", MonitorFrequency);
                _resourceMonitor.DataCollected += (sender, data) =>
                {
                    if (!_enableChartUpdate)
                        return;
                    try
                    {
                        // 取樣在背景執行緒，回到 UI 執行緒更新圖表
                        BeginInvoke(new Action(() => UpdateCharts(data)));
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debug.WriteLine("更新圖表排程失敗: " + ex.Message);
                    }
                };
            }
            catch (Exception ex)
            {
                _resourceMonitor = null;
                System.Diagnostics.Debug.WriteLine("初始化資源監控時發生錯誤: " + ex.Message);
            }
        }

        // 表單標題加上機台識別碼
        private void UpdateMainFormTitle()
        {
            this.Text = $"{_originalFormTitle} - {LineID}";
        }

        // 從資源資料更新圖表
        private void UpdateCharts(ResourceData data)
        {
            try
            {
                // 取得所有資源資料
                var allData = _resourceMonitor.GetData();
                // This returns before any Clear call, so the charts keep showing their previous
                // contents when the monitor has no data yet.
                if (allData == null || allData.Count == 0)
                {
                    System.Diagnostics.Debug.WriteLine("沒有收集到資料");
                    return;
                }

                // 準備數據
                double[] timestamps = allData.Select(d => d.Timestamp.ToOADate()).ToArray();
                double[] cpuValues = allData.Select(d => d.BCWPF_CPU).ToArray();
                double[] memoryValues = allData.Select(d => d.BCWPF_Memory).ToArray();
                double[] systemCpuValues = allData.Select(d => d.System_CPU).ToArray();
                double[] availableMemoryValues = allData.Select(d => d.System_Memory).ToArray();
                
                // 記憶體使用率、Managed 記憶體與執行緒數
                double[] memoryUsedPercent = null;
                double[] managedMemoryValues = null;
                double[] threadValues = null;
                
                // If any of these three reads throws, all three fall back to zero arrays. The
                // fallback arrays have the same length as the timestamps, so AddScatter still gets
                // equally sized X and Y arrays.
                try
                {
                    memoryUsedPercent = allData.Select(d => d.System_MemoryUsedPercent).ToArray();
                    managedMemoryValues = allData.Select(d => d.BCWPF_ManagedMemory).ToArray();
                    threadValues = allData.Select(d => d.BCWPF_Threads).ToArray();
                }
                catch
                {
                    // 讀取失敗時使用全為 0 的陣列
                    memoryUsedPercent = new double[cpuValues.Length];
                    managedMemoryValues = new double[cpuValues.Length];
                    threadValues = new double[cpuValues.Length];
                }
                
                // Handle counts are converted to double because the scatter series only take
                // double arrays.
                double[] handleValues = allData.Select(d => (double)d.BCWPF_Handles).ToArray();
                double[] diskIoValues = allData.Select(d => d.Disk_IO).ToArray();

                // 如果時間戳記為空，則不更新
                if (timestamps.Length == 0)
                {
                    System.Diagnostics.Debug.WriteLine("沒有時間戳記資料");
                    return;
                }

                // 清除之前的圖表
                _plots[0].Plot.Clear();

                // 設定曲線顏色
                Color cpuLineColor = Color.Red;
                Color memoryLineColor = Color.Blue;
                Color managedMemoryLineColor = Color.FromArgb(128, 0, 255); // Purple
                Color handleLineColor = Color.Green;
                Color threadLineColor = Color.Olive;

                // 添加 CPU 資料
                var cpuPlot = _plots[0].Plot.AddScatter(timestamps, cpuValues);
                cpuPlot.LineWidth = 1.5;
                cpuPlot.LineColor = cpuLineColor;
                cpuPlot.Label = "CPU (%)";
                cpuPlot.YAxisIndex = 0; // 使用左側 Y 軸
                cpuPlot.MarkerSize = 0; // 不顯示標記點

                // 添加 Memory 資料
                var memoryPlot = _plots[0].Plot.AddScatter(timestamps, memoryValues);
                memoryPlot.LineWidth = 1.5;
                memoryPlot.LineColor = memoryLineColor;
                memoryPlot.Label = "Used Memory (MB)";
                memoryPlot.YAxisIndex = 1; // 使用右側 Y 軸
                memoryPlot.MarkerSize = 0; // 不顯示標記點

                // 添加 Managed Memory 資料
                if (managedMemoryValues != null && managedMemoryValues.Length > 0)
                {
                    var managedMemoryPlot = _plots[0].Plot.AddScatter(timestamps, managedMemoryValues);
                    managedMemoryPlot.LineWidth = 1.5;
                    managedMemoryPlot.LineColor = managedMemoryLineColor;
                    managedMemoryPlot.Label = "Managed Memory (MB)";
                    managedMemoryPlot.YAxisIndex = 1; // 使用右側 Y 軸
                    managedMemoryPlot.MarkerSize = 0; // 不顯示標記點
                }

                // 添加 Handles 資料
                var handlePlot = _plots[0].Plot.AddScatter(timestamps, handleValues);
                handlePlot.LineWidth = 1.5;
                handlePlot.LineColor = handleLineColor;
                handlePlot.Label = "Handles";
                handlePlot.YAxisIndex = 1; // 使用右側 Y 軸
                handlePlot.MarkerSize = 0; // 不顯示標記點

                // 添加 Threads 資料
                if (threadValues != null && threadValues.Length > 0)
                {
                    var threadPlot = _plots[0].Plot.AddScatter(timestamps, threadValues);
                    threadPlot.LineWidth = 1.5;
                    threadPlot.LineColor = threadLineColor;
                    threadPlot.Label = "Threads";
                    threadPlot.YAxisIndex = 1; // 使用右側 Y 軸
                    threadPlot.MarkerSize = 0; // 不顯示標記點
                }

                // 清除 System 圖表
                _plots[1].Plot.Clear();

                // 設定系統圖表顏色
                Color systemCpuLineColor = Color.Red;
                Color systemDiskIoLineColor = Color.Purple;
                Color availableMemoryLineColor = Color.Blue;
                Color memoryUsedPercentLineColor = Color.Teal;

                // 添加系統 CPU 資料
                var systemCpuPlot = _plots[1].Plot.AddScatter(timestamps, systemCpuValues);
                systemCpuPlot.LineWidth = 1.5;
                systemCpuPlot.LineColor = systemCpuLineColor;
                systemCpuPlot.Label = "System CPU (%)";
                systemCpuPlot.YAxisIndex = 0; // 使用左側 Y 軸
                systemCpuPlot.MarkerSize = 0; // 不顯示標記點

                // 添加系統記憶體使用率資料
                if (memoryUsedPercent != null && memoryUsedPercent.Length > 0)
                {
                    var memoryUsedPercentPlot = _plots[1].Plot.AddScatter(timestamps, memoryUsedPercent);
                    memoryUsedPercentPlot.LineWidth = 1.5;
                    memoryUsedPercentPlot.LineColor = memoryUsedPercentLineColor;
                    memoryUsedPercentPlot.Label = "Memory Used (%)";
                    memoryUsedPercentPlot.YAxisIndex = 0; // 使用左側 Y 軸
                    memoryUsedPercentPlot.MarkerSize = 0; // 不顯示標記點
                }

                // 添加系統可用記憶體資料
                var availableMemoryPlot = _plots[1].Plot.AddScatter(timestamps, availableMemoryValues);
                availableMemoryPlot.LineWidth = 1.5;
                availableMemoryPlot.LineColor = availableMemoryLineColor;
                availableMemoryPlot.Label = "Available Memory (MB)";
                availableMemoryPlot.YAxisIndex = 1; // 使用右側 Y 軸
                availableMemoryPlot.MarkerSize = 0; // 不顯示標記點

                // 添加磁碟 I/O 資料
                var diskIoPlot = _plots[1].Plot.AddScatter(timestamps, diskIoValues);
                diskIoPlot.LineWidth = 1.5;
                diskIoPlot.LineColor = systemDiskIoLineColor;
                diskIoPlot.Label = "Disk I/O (MB/s)";
                diskIoPlot.YAxisIndex = 1; // 使用右側 Y 軸
                diskIoPlot.MarkerSize = 0; // 不顯示標記點

                // 更新兩個圖表的設置
                foreach (var plot in _plots)
                {
                    // 設定日期時間格式
                    plot.Plot.XAxis.DateTimeFormat(true);

                    // 計算時間範圍
                    double minX = double.NaN;
                    double maxX = double.NaN;
                    
                    if (timestamps.Length > 0)
                    {
                        // 顯示最後一筆資料之前的 10 分鐘，右側保留少許緩衝
                        minX = timestamps[timestamps.Length - 1] - (0.006944444444444444);
                        maxX = timestamps[timestamps.Length - 1] + (0.006944444444444444 * 0.05); 
                    }

                    // 設置兩台圖表的軸和排版

                    // 首先設定圖表本身的軸範圍（包括左側的X軸）
                    if (plot == _plots[0]) // BCWPF Watchdog
                    {
                        // 確保 Y 軸範圍合理
                        double maxRightAxisValue = 100.0;
                        
                        // 根據數據調整右側 Y 軸最大值
                        if (memoryValues.Length > 0)
                            maxRightAxisValue = Math.Max(maxRightAxisValue, memoryValues.Max() * 1.25);
                        
                        if (managedMemoryValues != null && managedMemoryValues.Length > 0)
                            maxRightAxisValue = Math.Max(maxRightAxisValue, managedMemoryValues.Max() * 1.25);
                            
                        if (handleValues.Length > 0)
                            maxRightAxisValue = Math.Max(maxRightAxisValue, handleValues.Max() * 1.25);
                        
                        if (threadValues != null && threadValues.Length > 0)
                            maxRightAxisValue = Math.Max(maxRightAxisValue, threadValues.Max() * 1.25);
                        

                            // The left axis (CPU %) is always fixed at 0–125. A CPU spike can then
                            // run past 100 without squeezing the right-hand series, which are
                            // scaled separately below.
                            plot.Plot.SetAxisLimits(minX, maxX, 0, 125);
                        

                        // 應用 Y 軸（右側）的範圍
                        try
                        {
                            // Axis index 1 is the right axis. Its top is at least 100; otherwise
                            // it is 1.25 times the largest value of any right-axis series. For
                            // example, a 800 MB peak gives a top of 1000.
                            plot.Plot.SetAxisLimitsY(0, maxRightAxisValue, 1);
                            plot.Plot.YAxis2.TickLabelFormat(val => val.ToString("F0"));
                            plot.Plot.YAxis2.Ticks(true);
                            System.Diagnostics.Debug.WriteLine($"BCWPF 圖表 Y2 軸最大值: {maxRightAxisValue}");
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Debug.WriteLine("設定 Y2 軸範圍失敗: " + ex.Message);
                        }

                        plot.Plot.YAxis.Label("CPU (%)");
                        plot.Plot.YAxis2.Label("Memory/\nHandles/Threads");
                    }
                    else if (plot == _plots[1]) // System Monitor
                    {
                        // 確保 Y 軸範圍合理
                        double maxRightAxisValue = 100.0;
                        
                        // 根據數據調整右側 Y 軸最大值
                        if (availableMemoryValues.Length > 0)
                            maxRightAxisValue = Math.Max(maxRightAxisValue, availableMemoryValues.Max() * 1.25);
                            
                        if (diskIoValues.Length > 0)
                            maxRightAxisValue = Math.Max(maxRightAxisValue, diskIoValues.Max() * 1.25);
                        
                        // 左側 Y 軸固定為 0–125，CPU 超出 100 時仍看得到 disk I/O 突然增高的線
                        plot.Plot.SetAxisLimits(minX, maxX, 0, 125);
                       


                        // 應用 Y 軸（右側）的範圍
                        try
                        {
                            // The same rule applies here over available memory and disk I/O.
                            // Available memory is usually far above 100, so it normally sets the
                            // scale.
                            plot.Plot.SetAxisLimitsY(0, maxRightAxisValue, 1);
                            plot.Plot.YAxis2.TickLabelFormat(val => val.ToString("F0"));
                            plot.Plot.YAxis2.Ticks(true);
                            System.Diagnostics.Debug.WriteLine($"System 圖表 Y2 軸最大值: {maxRightAxisValue}");
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Debug.WriteLine("設定 Y2 軸範圍失敗: " + ex.Message);
                        }

                        plot.Plot.YAxis.Label("CPU (%)");
                        plot.Plot.YAxis2.Label("Memory/Disk I/O");
                    }
                    
                    // 設置圖例
                    try
                    {
                        // 先設定圖例為顯示狀態
                        plot.Plot.Legend(enable: true, location: ScottPlot.Alignment.LowerCenter);
                        
                        // 取得圖例設定
                        var legend = plot.Plot.Legend(enable: true, location: ScottPlot.Alignment.LowerCenter);
                        
                        // 設置圖例的特定選項
                        legend.Orientation = ScottPlot.Orientation.Vertical;
                        legend.FontSize = 12;
                        legend.Padding = 1;
                        legend.Location = ScottPlot.Alignment.UpperLeft; // 使用上左對齊，這樣圖例會向下排列
                        
                        // 設置圖表繪製區域的內邊距（確保圖例不覆蓋圖表）
                        plot.Plot.Layout(10, 20, 20, 5, 5);
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debug.WriteLine("設定圖例時發生錯誤: " + ex.Message);
                    }

                    // 最後單獨呼叫Render確保圖表與圖例正確繪製
                    plot.Render();
                }

                // 更新最新值顯示
                _latestValueLabels[0].Text = $"BCWPF CPU: {data.BCWPF_CPU:F1}%";
                _latestValueLabels[1].Text = $"BCWPF Memory: {data.BCWPF_Memory:F1} MB";
                _latestValueLabels[2].Text = $"BCWPF Managed: {data.BCWPF_ManagedMemory:F1} MB";
                _latestValueLabels[3].Text = $"BCWPF Handles: {data.BCWPF_Handles}";
                _latestValueLabels[4].Text = $"BCWPF Threads: {data.BCWPF_Threads}";
                _latestValueLabels[5].Text = $"System CPU: {data.System_CPU:F1}%";
                _latestValueLabels[6].Text = $"System Available Memory: {data.System_Memory:F1} MB";
                _latestValueLabels[7].Text = $"Disk I/O: {data.Disk_IO:F2} MB/s";
                lblSystemUsedMemoryPercent.Text = $"System Memory Used: {data.System_MemoryUsedPercent:F1}%";
            }
            catch (Exception ex)
            {
                // Any exception is only written to debug output. The charts stay in whatever
                // partial state they had reached, and nothing reaches the caller.
                System.Diagnostics.Debug.WriteLine("更新圖表時發生錯誤: " + ex.Message + "\n" + ex.StackTrace);
            }
        }




        public static void CreateDefaultConfigFile()
        {
            try
            {
                // 確保目錄存在
                string directory = Path.GetDirectoryName(ConfigPath);
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                // BC_Path 未設定時使用預設值
                if (string.IsNullOrEmpty(_bcPath))
                {
                    // The default is stored back into the static field, so later saves and reads
                    // see the same path.
                    _bcPath = @"C:\CALMEVIO_CIM\Debug";
                }

                // 建立設定檔內容
                var sb = new StringBuilder();
                // Each line has the form key=value followed by " ; comment". Whatever reads this
                // file must cut the value at the semicolon and trim it. The ranges in the comments
                // are written out as text only and are not checked here.
                sb.AppendLine("Line_ID=" + _lineID + " ; 機台識別碼");
                sb.AppendLine("BC_Path=" + _bcPath + " ; CONFIG所在路徑");
                sb.AppendLine($"Export_Days={_saveDays} ; 匯出天數 (1-30)");
                sb.AppendLine($"Monitor_Frequency={_monitorFrequency} ; 監控頻率 (1-86400秒)");
                
                // This replaces the whole file. Encoding.UTF8 writes a byte-order mark, so the
                // first key is preceded by it.
                File.WriteAllText(ConfigPath, sb.ToString(), Encoding.UTF8);
            }
            catch (Exception ex)
            {
                // Errors are shown to the user and not rethrown, so callers continue as if the
                // file exists.
                MessageBox.Show("建立預設設定檔時發生錯誤：" + ex.Message,
                    "錯誤", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        // 存檔
        public static void SaveConfigFile()
        {
            try
            {
                // BC_Path 未設定時使用預設值
                if (string.IsNullOrEmpty(_bcPath))
                {
                    // This applies the same fallback as CreateDefaultConfigFile, so both writers
                    // produce identical keys in the same order.
                    _bcPath = @"C:\CALMEVIO_CIM\Debug";
                }
                
                StringBuilder configToSave = new StringBuilder();
                configToSave.AppendLine("Line_ID=" + _lineID + " ; 機台識別碼");
                configToSave.AppendLine("BC_Path=" + _bcPath + " ; CONFIG所在路徑");
                configToSave.AppendLine($"Export_Days={_saveDays} ; 匯出天數 (1-30)");
                configToSave.AppendLine($"Monitor_Frequency={_monitorFrequency} ; 監控頻率 (1-86400秒)");

                // This overwrites the file with only the four known keys. Any other lines in the
                // file are lost.
                File.WriteAllText(ConfigPath, configToSave.ToString(), Encoding.UTF8);
            }
            catch (Exception ex)
            {
                MessageBox.Show("儲存設定檔時發生錯誤：" + ex.Message,
                    "錯誤", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }




        // 從資料庫讀取機台名稱
        private void ReadMachineNameFromDatabase()
        {
            try
            {
                // 連線字串，可能需要根據實際環境調整
                string connectionString = "Server=localhost;Database=BC_Dev;Trusted_Connection=True;";

                // 建立連線
                using (SqlConnection connection = new SqlConnection(connectionString))
                {
                    // Trusted_Connection logs in with the Windows account the tool runs under.
                    connection.Open();

                    // 執行查詢
                    string query = "SELECT TOP 1 LINE_ID FROM ALINE";
                    // TOP 1 with no ORDER BY returns an arbitrary row when ALINE has several.
                    using (SqlCommand command = new SqlCommand(query, connection))
                    {
                        object result = command.ExecuteScalar();
                        // A NULL column comes back as DBNull.Value rather than null. Both cases,
                        // and an empty string, fall through to "Unknown".
                        if (result != null && result != DBNull.Value)
                        {
                            string lineId = result.ToString();
                            if (!string.IsNullOrEmpty(lineId))
                            {
                                _lineID = lineId;
                                return;
                            }
                        }
                    }
                }

                // 如果從資料庫讀取失敗或返回空值，使用預設值
                _lineID = "Unknown";
            }
            catch (Exception ex)
            {
                // 發生錯誤，使用預設值
                _lineID = "Unknown";
                // _lineID is set to "Unknown" before this rethrow, so the caller still sees the
                // failure but the field holds a usable value.
                throw new Exception("從資料庫讀取機台名稱失敗: " + ex.Message, ex);
            }
        }




        // 與 ReadMachineNameFromDatabase 相同的連線字串
        private const string BcDevConnectionString = "Server=localhost;Database=BC_Dev;Trusted_Connection=True;";

        // 從資料庫讀取 LINE_ID，失敗或無資料時回傳 null
        private string GetLineIDFromDatabase()
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(BcDevConnectionString))
                {
                    connection.Open();
                    using (SqlCommand command = new SqlCommand("SELECT TOP 1 LINE_ID FROM ALINE", connection))
                    {
                        object result = command.ExecuteScalar();
                        if (result == null || result == DBNull.Value)
                            return null;
                        string lineId = result.ToString();
                        return string.IsNullOrEmpty(lineId) ? null : lineId;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("從資料庫讀取LINE_ID失敗: " + ex.Message);
                return null;
            }
        }

        // 將 BC_Dev 所有資料表匯出為 INSERT 語法
        private async System.Threading.Tasks.Task ExportDatabaseData(string filePath)
        {
            using (SqlConnection connection = new SqlConnection(BcDevConnectionString))
            {
                await connection.OpenAsync();

                // 取得所有資料表名稱
                var tableNames = new System.Collections.Generic.List<string>();
                using (SqlCommand command = new SqlCommand("SELECT TABLE_NAME, TABLE_TYPE FROM INFORMATION_SCHEMA.TABLES", connection))
                using (SqlDataReader reader = await command.ExecuteReaderAsync())
                {
                    while (await reader.ReadAsync())
                    {
                        if (reader.GetString(1) == "BASE TABLE")
                            tableNames.Add(reader.GetString(0));
                    }
                }

                using (StreamWriter writer = new StreamWriter(filePath, false, Encoding.UTF8))
                {
                    await writer.WriteLineAsync($"-- BC_Dev 資料匯出 {DateTime.Now:yyyy-MM-dd HH:mm:ss}");
                    foreach (string tableName in tableNames)
                    {
                        string quotedTable = "[" + tableName.Replace("]", "]]") + "]";
                        await writer.WriteLineAsync();
                        await writer.WriteLineAsync($"-- 資料表: {tableName}");
                        using (SqlCommand command = new SqlCommand("SELECT * FROM " + quotedTable, connection))
                        using (SqlDataReader reader = await command.ExecuteReaderAsync())
                        {
                            string columns = string.Join(", ", Enumerable.Range(0, reader.FieldCount)
                                .Select(i => "[" + reader.GetName(i).Replace("]", "]]") + "]"));
                            while (await reader.ReadAsync())
                            {
                                string values = string.Join(", ", Enumerable.Range(0, reader.FieldCount)
                                    .Select(i => ToSqlLiteral(reader.GetValue(i))));
                                await writer.WriteLineAsync($"INSERT INTO {quotedTable} ({columns}) VALUES ({values});");
                            }
                        }
                    }
                }
            }
        }

        // 將欄位值轉為 SQL 常值
        private static string ToSqlLiteral(object value)
        {
            switch (value)
            {
                case DBNull _:
                    return "NULL";
                case bool b:
                    return b ? "1" : "0";
                case DateTime dt:
                    return $"'{dt:yyyy-MM-dd HH:mm:ss.fff}'";
                case IFormattable number:
                    return number.ToString(null, System.Globalization.CultureInfo.InvariantCulture);
                default:
                    return "N'" + value.ToString().Replace("'", "''") + "'";
            }
        }

// 表單載入時初始化
private void Form1_Load(object sender, EventArgs e)
{
    try
    {
        System.Diagnostics.Debug.WriteLine($"Form1_Load 開始 {DateTime.Now:HH:mm:ss.fff}");

       
        // 保存原始表單標題
            _originalFormTitle = this.Text;
            System.Diagnostics.Debug.WriteLine("已保存原始標題: " + _originalFormTitle);

        // 讀取配置文件
        LoadConfigFile();

        

        // 初始化資源監控
        InitializeResourceMonitor();
        // InitializeResourceMonitor can leave the monitor null. In that case sampling and the
        // first chart draw are both skipped.
        if (_resourceMonitor != null)
        {
            _resourceMonitor.Start();
        }

        // 更新圖表標籤顯示
        lblChartUpdateStatus.Text = "圖表更新狀態：更新中 (互動功能已停用)";
        lblChartUpdateStatus.ForeColor = Color.Green;
        
        // 更新互動提示
        lblInteractionHelp.Text = "互動提示：取消勾選可使用滑鼠拖曳平移、右鍵縮放圖表";
        lblInteractionHelp.ForeColor = Color.DarkBlue;

            // 確保正確顯示資源監控界面
        tabMain.SelectedTab = tpResourceMonitor;

            // 給UI一點時間刷新
        System.Threading.Thread.Sleep(100);

        // 更新表單標題確保與當前顯示一致
        UpdateMainFormTitle();

        // 更新圖表
        if (_resourceMonitor != null)
        {
            var latestData = _resourceMonitor.GetLatestData();
            // UpdateCharts draws from the monitor's full history. latestData only feeds the value
            // labels.
            UpdateCharts(latestData);
        }

        // 隱藏進度條
        progressBar1.Visible = false;
        lblStatus.Visible = false;

        System.Diagnostics.Debug.WriteLine($"Form1_Load 完成 {DateTime.Now:HH:mm:ss.fff}");
    }
    catch (Exception ex)
    {
        // Initialization errors are both logged and shown. The form still opens with whatever
        // steps had completed.
        System.Diagnostics.Debug.WriteLine($"Form1_Load 發生錯誤: {ex.Message}\n{ex.StackTrace}");
        MessageBox.Show("應用程式初始化時發生錯誤：" + ex.Message, "錯誤", MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
}

    }




}

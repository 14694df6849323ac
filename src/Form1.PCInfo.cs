/*
 * Builds a plain-text hardware and system report for the machine, writes it to a UTF-8 file, and
 * returns the file path, or null on failure. RecordPCInfo drives the run. It resolves the output
 * path, then appends sections in a fixed order to one StringBuilder: header, OS, antivirus,
 * physical disks, C drive, processors, memory modules and network adapters. The file is written
 * once, at the end. The disk, CPU and memory sections and the antivirus and temperature helpers
 * turn their own failures into report text, so one failing WMI query does not abort the report.
 * Progress goes through an optional callback with percentages from 5 to 100, and the temperature
 * helpers run once per enumerated disk or processor.
 */
using Microsoft.Win32;
using ScottPlot;
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Diagnostics;
using System.Dynamic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.Policy;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ComputerInfo = System.Tuple<string, string>;

namespace ExportLog
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Returns the written report path, or null when an exception reaches the outer catch; in
        /// that case an error log is attempted instead. With no progressCallback, the
        /// null-conditional calls skip all reporting. The method runs synchronously on the calling
        /// thread. That includes a one-second sleep per processor when the usage counter opens, and
        /// a PowerShell run per processor.
        /// </summary>
        public string RecordPCInfo(string outputPath = null, Action<int, string> progressCallback = null)
        {
            // The disk, CPU and memory sections have their own catches. What reaches this try is
            // path setup, the C drive block, the GetComputerNameInfo and GetNetworkAdapterInfo
            // calls, and the final write.
            try
            {
                // 報告初始進度
                progressCallback?.Invoke(5, "準備系統資訊收集環境...");

                // 處理日誌檔案路徑
                if (string.IsNullOrEmpty(outputPath))
                {
                    // 使用預設路徑
                    string logFolder = Path.Combine(Application.StartupPath, "Log");
                    // The Exists checks here and below only skip a call; Directory.CreateDirectory
                    // does nothing when the folder already exists.
                    if (!Directory.Exists(logFolder))
                    {
                        Directory.CreateDirectory(logFolder);
                    }

                    // Log\PC_INFO under the application startup folder is the default destination.
                    // Both levels are created so the final write cannot fail on a missing
                    // directory.
                    string pcInfoFolder = Path.Combine(logFolder, "PC_INFO");
                    if (!Directory.Exists(pcInfoFolder))
                    {
                        Directory.CreateDirectory(pcInfoFolder);
                    }

                    // The default name follows yyyyMMdd_LineID_hostname_PC_INFO.txt. A second run
                    // on the same day for the same line and host replaces the first report,
                    // because File.WriteAllText overwrites existing content.
                    string dateStr = DateTime.Now.ToString("yyyyMMdd");
                    string machineName = Dns.GetHostName();
                    outputPath = Path.Combine(pcInfoFolder,
                        $"{dateStr}_{Form1.LineID}_{machineName}_PC_INFO.txt");
                }
                else
                {
                    // 如果指定了路徑，確保目錄存在
                    string directory = Path.GetDirectoryName(outputPath);
                    // GetDirectoryName yields an empty string for a bare file name such as
                    // report.txt. Nothing is created then, and the file lands in the process's
                    // current directory.
                    if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }
                }

                // The report is assembled entirely in memory and written in one call at the end.
                // An exception before that write leaves no partial report file, only the error
                // log.
                StringBuilder sb = new StringBuilder();

                // 添加標題與時間戳記
                sb.AppendLine($"===== 電腦系統資訊報告 =====");
                sb.AppendLine($"機台: {Form1.LineID}");
                // Dns.GetHostName is called again here because machineName is only set on the
                // default-path branch.
                sb.AppendLine($"主機名稱: {Dns.GetHostName()}");
                sb.AppendLine($"檢測時間: {DateTime.Now:yyyy-MM-dd HH:mm:ss}");
                sb.AppendLine();

                // 進度報告更新
                progressCallback?.Invoke(10, "收集系統基本資訊...");

                // 取得電腦名稱和網域/工作群組
                var computerInfo = GetComputerNameInfo();

                // 取得系統資訊
                sb.AppendLine($"===== 系統資訊 =====");
                // Environment.OSVersion gives the OS version string and Environment.Version the
                // CLR version the process runs on, not a product release name.
                sb.AppendLine($"作業系統: {Environment.OSVersion}");
                sb.AppendLine($"系統位元: {(Environment.Is64BitOperatingSystem ? "64位元" : "32位元")}");
                sb.AppendLine($".NET 版本: {Environment.Version}");
                // ProcessorCount is the number of logical processors visible to this process.
                sb.AppendLine($"處理器數: {Environment.ProcessorCount}");
                // Item1 and Item2 of the tuple from GetComputerNameInfo are printed as the host
                // name and the domain or workgroup.
                sb.AppendLine($"主機名稱: {computerInfo.Item1}");
                sb.AppendLine($"網域/工作群組: {computerInfo.Item2}");
                sb.AppendLine();
                sb.AppendLine();

                // 進度報告更新
                progressCallback?.Invoke(20, "收集防毒軟體資訊...");

                // 取得簡化版的防毒資訊
                sb.AppendLine("===== 防毒資訊 =====");
                // GetAntivirusInfo returns text without a trailing newline. This AppendLine plus
                // the two blank lines give the same gap before the next header as the other
                // sections.
                string antivirusInfo = GetAntivirusInfo();
                sb.AppendLine(antivirusInfo);
                sb.AppendLine();
                sb.AppendLine();

                // 進度報告更新
                progressCallback?.Invoke(30, "收集磁碟健康度資訊...");

                // 取得磁碟健康度資訊 (S.M.A.R.T.)
                sb.AppendLine("===== 磁碟健康度資訊 (S.M.A.R.T.) =====");
                // This section's own try turns a WMI failure into a report line while later
                // sections still run.
                try
                {
                    using (var searcher = new System.Management.ManagementObjectSearcher(
                        "SELECT * FROM Win32_DiskDrive"))
                    {
                        // foundDisk stays false only when the query succeeds but returns no
                        // drives.
                        bool foundDisk = false;

                        // One block is written per physical drive, in enumeration order.
                        foreach (System.Management.ManagementObject disk in searcher.Get())
                        {
                            foundDisk = true;
                            string model = disk["Model"]?.ToString() ?? "未知";
                            string interfaceType = disk["InterfaceType"]?.ToString() ?? "未知";
                            string mediaType = disk["MediaType"]?.ToString() ?? "未知";
                            string serialNumber = disk["SerialNumber"]?.ToString() ?? "未知";
                            // A missing Size becomes 0 and prints as 0 GB. Size is divided by
                            // 2^30; for example, 500107862016 bytes gives 465.7617… and rounds to
                            // 465.76 GB.
                            UInt64 size = Convert.ToUInt64(disk["Size"] ?? 0);
                            double sizeGB = Math.Round(size / (1024.0 * 1024.0 * 1024.0), 2);
                            string status = disk["Status"]?.ToString() ?? "未知";

                            // 根據型號和接口判斷是否為SSD
                            string diskType = DetermineDiskType(disk, model);

                            // 添加磁碟類型到輸出
                            sb.AppendLine($"裝置型號: {model}");
                            // diskType comes from keyword matching in DetermineDiskType, not from
                            // a dedicated media field, so it can read 未知.
                            sb.AppendLine($"磁碟類型: {diskType}");
                            sb.AppendLine($"介面類型: {interfaceType}");
                            sb.AppendLine($"媒體類型: {mediaType}");
                            sb.AppendLine($"序號: {serialNumber}");
                            sb.AppendLine($"磁碟大小: {sizeGB} GB");
                            sb.AppendLine($"狀態: {status}");

                            // 進度報告更新
                            progressCallback?.Invoke(40, "收集磁碟溫度資訊...");

                            // 從 S.M.A.R.T. 取得磁碟溫度
                            string diskTemperature = GetDiskTemperatureFromSmart();

                            // 添加到日誌中
                            sb.AppendLine($"溫度：{diskTemperature}");

                            // GetDiskTemperatureFromSmart takes no disk argument and returns the
                            // first attribute 194 found across all SMART instances, so every drive
                            // block carries that same reading. Progress 40 is likewise sent once
                            // per drive.
                            sb.AppendLine();
                        }

                        // Printed when the query returns zero drives; an exception goes to the
                        // catch below with its message instead.
                        if (!foundDisk)
                        {
                            sb.AppendLine("找不到磁碟裝置資訊");
                            sb.AppendLine();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Lines already appended for earlier drives stay in the report above this
                    // error line.
                    sb.AppendLine($"獲取磁碟健康資訊時發生錯誤: {ex.Message}");
                    sb.AppendLine();
                }
                sb.AppendLine();

                // 進度報告更新
                progressCallback?.Invoke(50, "收集磁碟空間資訊...");

                // 取得C磁碟資訊
                DriveInfo cDrive = new DriveInfo("C");
                // When IsReady is false, only a one-line notice is written and the section header
                // is omitted.
                if (cDrive.IsReady)
                {
                    double totalSpaceGB = Math.Round(cDrive.TotalSize / (1024.0 * 1024 * 1024), 2);
                    double freeSpaceGB = Math.Round(cDrive.AvailableFreeSpace / (1024.0 * 1024 * 1024), 2);
                    double usedSpaceGB = Math.Round(totalSpaceGB - freeSpaceGB, 2);
                    // Used space is derived from the already rounded totals. For example, 476.34
                    // GB total and 120.5 GB free give 355.84 GB used and 355.84 / 476.34 × 100 =
                    // 74.70…, printed as 74.7%. AvailableFreeSpace is the space free to the
                    // current user, so quotas count as used.
                    double usedPercentage = Math.Round((usedSpaceGB / totalSpaceGB) * 100, 2);

                    sb.AppendLine($"===== C 磁碟空間資訊 =====");
                    sb.AppendLine($"磁碟格式: {cDrive.DriveFormat}");
                    sb.AppendLine($"磁碟類型: {cDrive.DriveType}");
                    sb.AppendLine($"磁碟標籤: {cDrive.VolumeLabel}");
                    sb.AppendLine($"總容量: {totalSpaceGB} GB");
                    sb.AppendLine($"已使用: {usedSpaceGB} GB ({usedPercentage}%)");
                    sb.AppendLine($"可用空間: {freeSpaceGB} GB");
                    sb.AppendLine();
                    sb.AppendLine();
                }
                else
                {
                    sb.AppendLine($"C 磁碟無法讀取");
                    sb.AppendLine();
                    sb.AppendLine();
                }

                // 進度報告更新
                progressCallback?.Invoke(60, "收集CPU資訊...");

                // 取得CPU資訊
                sb.AppendLine($"===== CPU 資訊 =====");
                try
                {
                    // Each Win32_Processor instance (one per socket) gets its own block, including
                    // its own temperature and usage lines.
                    using (var searcher = new System.Management.ManagementObjectSearcher(
                        "SELECT * FROM Win32_Processor"))
                    {
                        // foundCPU stays false only when the query succeeds with no instances.
                        bool foundCPU = false;

                        foreach (System.Management.ManagementObject cpu in searcher.Get())
                        {
                            foundCPU = true;
                            string name = cpu["Name"]?.ToString() ?? "未知";
                            string manufacturer = cpu["Manufacturer"]?.ToString() ?? "未知";
                            // Missing counts and clock speed become 0. The label prints
                            // MaxClockSpeed as MHz, the unit WMI reports it in.
                            UInt32 cores = Convert.ToUInt32(cpu["NumberOfCores"] ?? 0);
                            UInt32 threads = Convert.ToUInt32(cpu["NumberOfLogicalProcessors"] ?? 0);
                            UInt32 clockSpeed = Convert.ToUInt32(cpu["MaxClockSpeed"] ?? 0);
                            string socket = cpu["SocketDesignation"]?.ToString() ?? "未知";

                            sb.AppendLine($"CPU 型號: {name}");
                            sb.AppendLine($"製造商: {manufacturer}");
                            sb.AppendLine($"插槽: {socket}");
                            sb.AppendLine($"實體核心數: {cores}");
                            sb.AppendLine($"邏輯處理器數: {threads}");
                            sb.AppendLine($"最大時脈速度: {clockSpeed} MHz");

                            // 進度報告更新
                            progressCallback?.Invoke(70, "收集CPU溫度資訊...");

                            // 獲取CPU溫度資訊
                            string temperatureInfo = GetCPUTemperature();
                            // GetCPUTemperature returns non-empty text on every path, so the
                            // header and text are printed whenever the call returns.
                            if (!string.IsNullOrEmpty(temperatureInfo))
                            {
                                sb.AppendLine("溫度資訊:");
                                sb.AppendLine(temperatureInfo);
                            }

                            // 進度報告更新
                            progressCallback?.Invoke(80, "收集CPU使用率...");

                            // 獲取CPU使用率
                            try
                            {
                                // The _Total instance of % Processor Time gives machine-wide usage
                                // across all logical processors, not the usage of this socket
                                // alone.
                                using (PerformanceCounter cpuCounter = new PerformanceCounter(
                                    "Processor", "% Processor Time", "_Total"))
                                {
                                    // 第一次調用獲取值通常是0，需要等待下一次調用
                                    cpuCounter.NextValue();
                                    System.Threading.Thread.Sleep(1000); // 等待1秒以獲取更準確的值
                                    // The second sample averages usage over the roughly one second
                                    // since the first, printed with two decimals.
                                    float usage = cpuCounter.NextValue();
                                    sb.AppendLine($"當前 CPU 使用率: {usage:F2}%");
                                }
                            }
                            catch
                            {
                                // The bare catch covers an unavailable or unreadable counter. The
                                // lines already written for this processor are kept.
                                sb.AppendLine("無法獲取 CPU 使用率");
                            }
                        }

                        if (!foundCPU)
                        {
                            sb.AppendLine("找不到 CPU 資訊");
                        }
                    }
                }
                catch (Exception ex)
                {
                    sb.AppendLine($"獲取 CPU 資訊時發生錯誤: {ex.Message}");
                }
                sb.AppendLine();
                sb.AppendLine();

                // 進度報告更新
                progressCallback?.Invoke(85, "收集記憶體資訊...");

                // 取得記憶體資訊
                sb.AppendLine($"===== 記憶體資訊 =====");

                // 詳細的記憶體模塊資訊和物理掃描
                try
                {
                    // Memory failures are caught here so the network section still runs.
                    using (var searcher = new System.Management.ManagementObjectSearcher(
                        "SELECT * FROM Win32_PhysicalMemory"))
                    {
                        // totalMemory is the sum of all module capacities in bytes.
                        ulong totalMemory = 0;
                        bool foundMemory = false;
                        int slotCount = 0;

                        foreach (System.Management.ManagementObject memory in searcher.Get())
                        {
                            foundMemory = true;
                            // slotCount counts enumerated modules, so the #n labels follow
                            // enumeration order starting at 1.
                            slotCount++;

                            string manufacturer = memory["Manufacturer"]?.ToString() ?? "未知";
                            // Trim removes padding around the part number, and the ?. chain keeps
                            // a missing value as 未知 instead of throwing.
                            string partNumber = memory["PartNumber"]?.ToString()?.Trim() ?? "未知";
                            ulong capacity = Convert.ToUInt64(memory["Capacity"] ?? 0);
                            totalMemory += capacity;
                            // For example, a Capacity of 8589934592 bytes prints as 8 GB. A
                            // missing Capacity counts as 0 and adds nothing to the total.
                            double capacityGB = Math.Round(capacity / (1024.0 * 1024 * 1024), 2);

                            // 記憶體類型判斷
                            string memoryType = GetMemoryType(Convert.ToUInt16(memory["MemoryType"] ?? 0));

                            // GetMemoryType receives 0 when MemoryType is missing and prints 未知;
                            // Speed likewise falls back to 0 MHz.
                            UInt32 speed = Convert.ToUInt32(memory["Speed"] ?? 0);

                            sb.AppendLine($"記憶體插槽 #{slotCount}:");
                            sb.AppendLine($"  製造商: {manufacturer}");
                            sb.AppendLine($"  型號: {partNumber}");
                            sb.AppendLine($"  容量: {capacityGB} GB");
                            sb.AppendLine($"  類型: {memoryType}");
                            sb.AppendLine($"  速度: {speed} MHz");
                            sb.AppendLine();
                        }

                        // Totals and usage are printed only when at least one module was found;
                        // otherwise only the notice below is printed.
                        if (foundMemory)
                        {
                            double totalMemoryGB = Math.Round(totalMemory / (1024.0 * 1024 * 1024), 2);
                            sb.AppendLine($"總記憶體容量: {totalMemoryGB} GB");
                            sb.AppendLine($"記憶體插槽數量: {slotCount}");

                            // 獲取當前記憶體使用情況
                            using (var osSearcher = new ManagementObjectSearcher(
                                "SELECT * FROM Win32_OperatingSystem"))
                            {
                                // Usage lines are printed once per instance returned; with no
                                // instance they are omitted.
                                foreach (ManagementObject os in osSearcher.Get())
                                {
                                    // FreePhysicalMemory is in kilobytes. For example, 4194304 KB
                                    // times 1024 is 4294967296 bytes, printed as 4 GB.
                                    ulong freeMemory = Convert.ToUInt64(os["FreePhysicalMemory"] ?? 0) * 1024; // KB to Bytes
                                    double freeMemoryGB = Math.Round(freeMemory / (1024.0 * 1024 * 1024), 2);
                                    // Used memory is installed module capacity minus OS free
                                    // memory. For example, 16 GB installed and 4 GB free give 12
                                    // GB used and 75%. Installed memory the OS does not expose
                                    // therefore counts as used here.
                                    double usedMemoryGB = Math.Round(totalMemoryGB - freeMemoryGB, 2);
                                    double usagePercentage = Math.Round((usedMemoryGB / totalMemoryGB) * 100, 2);

                                    sb.AppendLine($"已使用記憶體: {usedMemoryGB} GB ({usagePercentage}%)");
                                    sb.AppendLine($"可用記憶體: {freeMemoryGB} GB");
                                }
                            }
                        }
                        else
                        {
                            sb.AppendLine("找不到記憶體資訊");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Module lines already appended stay above this message.
                    sb.AppendLine($"獲取記憶體資訊時發生錯誤: {ex.Message}");
                }
                sb.AppendLine();
                sb.AppendLine();

                // 進度報告更新
                progressCallback?.Invoke(90, "準備匯出資訊...");

                // 進度報告更新
                progressCallback?.Invoke(95, "收集網路卡資訊...");

                // 取得網路卡資訊
                sb.AppendLine($"===== 網路卡資訊 =====");
                // Network adapter text from GetNetworkAdapterInfo is appended as returned.
                string networkAdapterInfo = GetNetworkAdapterInfo();
                sb.AppendLine(networkAdapterInfo);
                sb.AppendLine();

                // 進度報告更新  
                progressCallback?.Invoke(98, "寫入輸出檔案...");

                // 寫入檔案
                File.WriteAllText(outputPath, sb.ToString(), Encoding.UTF8);

                // 進度報告最終更新
                progressCallback?.Invoke(100, "電腦系統資訊收集完成！");

                // Only the debugger output records the path; the caller learns it from the return
                // value.
                Debug.WriteLine($"電腦系統資訊已儲存至: {outputPath}");
                return outputPath;
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"記錄電腦系統資訊時發生錯誤: {ex.Message}\n{ex.StackTrace}");
                try
                {
                    // When outputPath was given or already defaulted, the error log sits next to
                    // it with the extension replaced, e.g. X_PC_INFO.txt becomes
                    // X_PC_INFO.error.log. The fixed PC_INFO_Error.log name is used only if the
                    // failure came before a default path was assigned.
                    string errorPath = string.IsNullOrEmpty(outputPath)
                        ? Path.Combine(Application.StartupPath, "Log", "PC_INFO", "PC_INFO_Error.log")
                        : Path.ChangeExtension(outputPath, ".error.log");

                    // 確保目錄存在
                    string errorDirectory = Path.GetDirectoryName(errorPath);
                    // If creating the directory fails again, the empty catch below swallows that,
                    // and null is still returned.
                    if (!Directory.Exists(errorDirectory))
                    {
                        Directory.CreateDirectory(errorDirectory);
                    }

                    // Each error write replaces any earlier log of the same name.
                    File.WriteAllText(errorPath,
                        $"記錄電腦系統資訊時發生錯誤: {ex.Message}\n{ex.StackTrace}",
                        Encoding.UTF8);
                }
                catch { }
                // null tells the caller the report failed; both catches keep exceptions from
                // leaving this method.
                return null;
            }
        }

        // 從 WMI SecurityCenter2 取得防毒軟體名稱、啟用與更新狀態
        private string GetAntivirusInfo()
        {
            // The builder starts empty, so its length after the loop shows whether any product was
            // listed.
            StringBuilder sb = new StringBuilder();
            try
            {
                // If the root\SecurityCenter2 namespace or class is unavailable, the query throws
                // and the catch turns that into a single error line.
                using (var searcher = new ManagementObjectSearcher(
                    @"root\SecurityCenter2", "SELECT * FROM AntiVirusProduct"))
                {
                    // Each registered product gets a three-line entry, so several installed
                    // products are all listed.
                    foreach (ManagementObject product in searcher.Get())
                    {
                        string name = product["displayName"]?.ToString() ?? "未知";
                        uint state = Convert.ToUInt32(product["productState"] ?? 0);
                        // productState 第二個位元組 0x10 表示已啟用，最低位元組 0x10 表示定義檔過期
                        bool enabled = (state & 0x1000) != 0;
                        // Mask 0x1000 tests bit 12 and mask 0x10 tests bit 4 of the raw state. For
                        // example, 0x61000 reads as enabled and up to date, while 0x61010 reads as
                        // enabled and outdated. A missing productState is 0, which reads as
                        // disabled and up to date.
                        bool upToDate = (state & 0x10) == 0;
                        sb.AppendLine($"防毒軟體: {name}");
                        sb.AppendLine($"  啟用狀態: {(enabled ? "已啟用" : "未啟用")}");
                        sb.AppendLine($"  病毒碼: {(upToDate ? "最新" : "過期")}");
                    }
                }
                // A length of 0 means the query succeeded but listed no products, since every
                // product appends lines.
                if (sb.Length == 0)
                {
                    sb.AppendLine("找不到防毒軟體資訊");
                }
            }
            catch (Exception ex)
            {
                sb.AppendLine($"獲取防毒軟體資訊時發生錯誤: {ex.Message}");
            }
            // TrimEnd drops the trailing newline so the caller controls the spacing.
            return sb.ToString().TrimEnd();
        }

        // 依磁碟型號與媒體資訊判斷 SSD / HDD
        private string DetermineDiskType(ManagementObject disk, string model)
        {
            // Missing WMI properties interpolate as empty text. Upper-casing makes the keyword
            // checks case-insensitive over model, media type, interface and PNP device ID
            // together.
            string description = $"{model} {disk["MediaType"]} {disk["InterfaceType"]} {disk["PNPDeviceID"]}".ToUpperInvariant();
            // SSD keywords are tested first, so a description matching both groups is SSD. For
            // example, a MediaType of 'Fixed hard disk media' contains HARD DISK, so a drive whose
            // other fields lack SSD, NVME and SOLID is reported as HDD.
            if (description.Contains("SSD") || description.Contains("NVME") || description.Contains("SOLID"))
            {
                return "SSD";
            }
            if (description.Contains("HDD") || description.Contains("HARD DISK"))
            {
                return "HDD";
            }
            // Reached when neither keyword group matched.
            return "未知";
        }

        // 從 S.M.A.R.T. 屬性 194 讀取磁碟溫度
        private string GetDiskTemperatureFromSmart()
        {
            // Any exception from the query is returned as a message string, so the caller always
            // gets printable text.
            try
            {
                // SMART data is read per storage-driver instance, and the search ends at the first
                // attribute 194 found in any instance.
                using (var searcher = new ManagementObjectSearcher(
                    @"root\WMI", "SELECT * FROM MSStorageDriver_ATAPISmartData"))
                {
                    foreach (ManagementObject smart in searcher.Get())
                    {
                        // Instances whose VendorSpecific is null or not a byte array are skipped.
                        if (!(smart["VendorSpecific"] is byte[] data))
                            continue;
                        // 屬性表自第 2 個位元組起，每筆 12 位元組：ID、旗標(2)、目前值、最差值、原始值(6)、保留
                        for (int offset = 2; offset + 12 <= data.Length; offset += 12)
                        {
                            // offset walks 2, 14, 26, …, and the bound offset + 12 <= data.Length
                            // keeps each whole 12-byte entry inside the array. offset + 5 is the
                            // first raw-value byte in the layout above; only that one byte is
                            // read, so the result is 0 to 255.
                            if (data[offset] == 194)
                            {
                                return $"{data[offset + 5]} °C";
                            }
                        }
                    }
                }
                // Reached when no instance held attribute 194, including when the query returned
                // nothing.
                return "無法從 S.M.A.R.T. 取得溫度";
            }
            catch (Exception ex)
            {
                return $"無法從 S.M.A.R.T. 取得溫度: {ex.Message}";
            }
        }

        // 獲取記憶體類型
        private string GetMemoryType(UInt16 memoryType)
        {
            // This maps numeric memory type codes to display names. Codes 23, 31 to 33 and anything
            // above 35 have no case and fall through to the default, which shows the raw number.
            switch (memoryType)
            {
                // Code 0 prints the same 未知 that the caller produces for a missing MemoryType, so
                // the two cases look alike in the report.
                case 0: return "未知";
                case 1: return "其他";
                case 2: return "DRAM";
                case 3: return "同步 DRAM";
                case 4: return "快取 DRAM";
                case 5: return "EDO";
                case 6: return "EDRAM";
                case 7: return "VRAM";
                case 8: return "SRAM";
                case 9: return "RAM";
                case 10: return "ROM";
                case 11: return "快閃記憶體";
                case 12: return "EEPROM";
                case 13: return "FEPROM";
                case 14: return "EPROM";
                case 15: return "CDRAM";
                case 16: return "3DRAM";
                case 17: return "SDRAM";
                case 18: return "SGRAM";
                case 19: return "RDRAM";
                case 20: return "DDR";
                case 21: return "DDR2";
                case 22: return "DDR2 FB-DIMM";
                case 24: return "DDR3";
                case 25: return "FBD2";
                case 26: return "DDR4";
                case 27: return "LPDDR";
                case 28: return "LPDDR2";
                case 29: return "LPDDR3";
                case 30: return "LPDDR4";
                case 34: return "DDR5";
                case 35: return "LPDDR5";
                default: return $"未知類型 ({memoryType})";
            }
        }

        /// <summary>
        /// Tries four sources in turn and collects every reading into one builder rather than
        /// stopping at the first. Each source has its own try that only logs to debug output, so a
        /// failing source never hides the others. foundTemp becomes true on any appended line,
        /// including throttling and load lines that carry no temperature. It decides between
        /// returning the collected text and a fixed notice.
        /// </summary>
        private string GetCPUTemperature()
        {
            StringBuilder sb = new StringBuilder();
            bool foundTemp = false;

            try
            {
                // ========== 方法1: ACPI 熱區溫度 ==========
                try
                {
                    using (var searcher = new System.Management.ManagementObjectSearcher(
                        "root\\WMI",
                        "SELECT * FROM MSAcpi_ThermalZoneTemperature"))
                    {
                        foreach (System.Management.ManagementObject temp in searcher.Get())
                        {
                            if (temp["CurrentTemperature"] != null)
                            {
                                double tempValue = Convert.ToDouble(temp["CurrentTemperature"]);
                                // CurrentTemperature is in tenths of a kelvin; for example, 3100
                                // gives 310.0 − 273.15 = 36.85, printed as 36.9 °C.
                                double celsius = (tempValue / 10.0) - 273.15;

                                // Readings outside 0 up to under 100 °C are dropped silently. This
                                // source accepts exactly 0, while the other sources require more
                                // than 0.
                                if (celsius >= 0 && celsius < 100)
                                {
                                    sb.AppendLine($"ACPI 溫度: {celsius:F1} °C");
                                    foundTemp = true;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine("無法從 MSAcpi_ThermalZoneTemperature 獲取溫度: " + ex.Message);
                }

                // ========== 方法2: Win32_TemperatureProbe ==========
                try
                {
                    using (var searcher = new System.Management.ManagementObjectSearcher(
                        "root\\cimv2",
                        "SELECT * FROM Win32_TemperatureProbe"))
                    {
                        foreach (System.Management.ManagementObject temp in searcher.Get())
                        {
                            if (temp["CurrentReading"] != null)
                            {
                                // The code treats CurrentReading as whole degrees Celsius and
                                // keeps only 1 to 99; Name falls back to CPU.
                                int celsius = Convert.ToInt32(temp["CurrentReading"]);
                                if (celsius > 0 && celsius < 100)
                                {
                                    string name = temp["Name"]?.ToString() ?? "CPU";
                                    sb.AppendLine($"{name} 溫度: {celsius} °C");
                                    foundTemp = true;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine("無法從 Win32_TemperatureProbe 獲取溫度: " + ex.Message);
                }

                // ========== 方法3: PowerShell - 多來源溫度資訊 ==========
                try
                {
                    // Runs a PowerShell script whose five independent try blocks each print zero
                    // or more lines, and copies its standard output lines into the result
                    // unchanged.
                    using (System.Diagnostics.Process process = new System.Diagnostics.Process())
                    {
                        // -NoProfile skips profile scripts, and the verbatim script is wrapped in
                        // double quotes after -Command. The closing triple quote is an escaped
                        // quote that ends that argument, so the script text itself must not
                        // contain a double quote.
                        process.StartInfo = new System.Diagnostics.ProcessStartInfo
                        {
                            FileName = "powershell.exe",
                            Arguments = "-NoProfile -ExecutionPolicy Bypass -Command \"" +
                                       @"
# 嘗試從 WMI 獲取溫度資訊
try {
    $temps = Get-WmiObject MSAcpi_ThermalZoneTemperature -Namespace root\wmi -ErrorAction SilentlyContinue
    if ($temps) {
        foreach ($temp in $temps) {
            $celsius = [math]::Round($temp.CurrentTemperature / 10 - 273.15, 1)
            if ($celsius -gt 0 -and $celsius -lt 100) {
                Write-Output ('WMI溫度: ' + $celsius + ' °C')
            }
        }
    }
} catch { }

# 從 Win32_PerfFormattedData_Counters_ThermalZoneInformation 獲取溫度資訊
try {
    $thermalInfo = Get-WmiObject -Namespace 'root\\cimv2' -Class 'Win32_PerfFormattedData_Counters_ThermalZoneInformation' -ErrorAction SilentlyContinue
    if ($thermalInfo) {
        foreach ($zone in $thermalInfo) {
            if ($zone.Temperature -gt 0 -and $zone.Temperature -lt 100) {
                Write-Output ('熱區' + $zone.Name + ': ' + $zone.Temperature + ' °C')
            }
        }
    }
} catch { }

# 檢查 CoreTemp 是否有溫度資訊
try {
    $coreTempKey = 'HKLM:\\SOFTWARE\\WOW6432Node\\CoreTemp'
    if (Test-Path $coreTempKey) {
        $coreTemp = Get-ItemProperty -Path $coreTempKey
        $cpuCount = $env:NUMBER_OF_PROCESSORS
        
        for ($i = 0; $i -lt $cpuCount; $i++) {
            if ($coreTemp.PSObject.Properties['Temperature' + $i]) {
                $temp = $coreTemp.('Temperature' + $i)
                if ($temp -gt 0 -and $temp -lt 100) {
                    Write-Output ('CoreTemp核心' + $i + ': ' + $temp + ' °C')
                }
            }
        }
    }
} catch { }

# 使用 WMI 檢查 CPU 負載和節流狀態
try {
    $processors = Get-WmiObject -Class Win32_Processor
    foreach ($cpu in $processors) {
        $loadPercentage = $cpu.LoadPercentage
        Write-Output ('CPU負載: ' + $loadPercentage + '%')
        
        # 檢查是否因溫度過高而降頻
        if ($cpu.CurrentClockSpeed -lt $cpu.MaxClockSpeed) {
            $diff = $cpu.MaxClockSpeed - $cpu.CurrentClockSpeed
            $throttlePercentage = [math]::Round(($diff / $cpu.MaxClockSpeed) * 100, 1)
            if ($throttlePercentage -gt 5) {
                Write-Output ('CPU可能因溫度過高而降頻: ' + $throttlePercentage + '%')
            }
        }
    }
} catch { }

# 嘗試使用 WMIC 獲取溫度資訊
try {
    $output = & wmic /namespace:\\\\root\\wmi PATH MSAcpi_ThermalZoneTemperature get CurrentTemperature 2>$null
    if ($output -match '[0-9]+') {
        $matches = $output | Where-Object { $_ -match '^[0-9]+$' }
        foreach ($match in $matches) {
            $celsius = [math]::Round([int]$match / 10 - 273.15, 1)
            if ($celsius -gt 0 -and $celsius -lt 100) {
                Write-Output ('WMIC溫度: ' + $celsius + ' °C')
            }
        }
    }
} catch { }
""",
                            UseShellExecute = false,
                            RedirectStandardOutput = true,
                            RedirectStandardError = true,
                            CreateNoWindow = true
                        };

                        // ReadToEnd runs before WaitForExit so the child cannot stall on a full
                        // stdout pipe while this thread waits. There is no timeout, so a hung
                        // script blocks the caller.
                        process.Start();
                        string output = process.StandardOutput.ReadToEnd().Trim();
                        process.WaitForExit();

                        // Empty output leaves foundTemp unchanged. Each non-empty line counts as
                        // found, including the CPU load line the script prints for every
                        // processor.
                        if (!string.IsNullOrEmpty(output))
                        {
                            // 將溫度資訊添加到結果中
                            string[] lines = output.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string line in lines)
                            {
                                sb.AppendLine(line);
                                foundTemp = true;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine("無法使用 PowerShell 獲取 CPU 溫度: " + ex.Message);
                }

                // ========== 方法4: 從處理器序號和性能狀態獲取溫度 ==========
                try
                {
                    // Win32_Processor is queried again here for a temperature property, throttling
                    // and load.
                    using (var searcher = new System.Management.ManagementObjectSearcher(
                        "root\\cimv2",
                        "SELECT * FROM Win32_Processor"))
                    {
                        foreach (System.Management.ManagementObject cpu in searcher.Get())
                        {
                            // 嘗試獲取 CurrentTemperature (非標準屬性，可能存在於某些系統)
                            if (cpu.Properties.Cast<System.Management.PropertyData>().Any(p => p.Name == "CurrentTemperature") && cpu["CurrentTemperature"] != null)
                            {
                                int celsius = Convert.ToInt32(cpu["CurrentTemperature"]);
                                if (celsius > 0 && celsius < 100)
                                {
                                    sb.AppendLine($"處理器溫度: {celsius} °C");
                                    foundTemp = true;
                                }
                            }

                            // 檢查降頻狀態 (反映溫度導致的性能調整)
                            if (cpu["MaxClockSpeed"] != null && cpu["CurrentClockSpeed"] != null)
                            {
                                uint maxSpeed = Convert.ToUInt32(cpu["MaxClockSpeed"]);
                                uint currentSpeed = Convert.ToUInt32(cpu["CurrentClockSpeed"]);

                                if (currentSpeed < maxSpeed)
                                {
                                    // The currentSpeed < maxSpeed guard keeps the uint subtraction
                                    // from wrapping, and the double cast avoids integer division.
                                    // For example, max 3000 and current 2400 MHz give 600 / 3000 ×
                                    // 100 = 20.0%, above the 5% threshold, so both lines are
                                    // printed.
                                    double throttlePercent = Math.Round(((maxSpeed - currentSpeed) / (double)maxSpeed) * 100, 1);
                                    if (throttlePercent > 5)
                                    {
                                        sb.AppendLine($"CPU可能因溫度過高而降頻: {throttlePercent}%");
                                        sb.AppendLine($"目前時脈: {currentSpeed} MHz (最大: {maxSpeed} MHz)");
                                        foundTemp = true;
                                    }
                                }
                            }

                            // 獲取 CPU 負載 (可能間接反映溫度情況)
                            if (cpu["LoadPercentage"] != null)
                            {
                                // LoadPercentage alone sets foundTemp, so the fixed notice appears
                                // only when no source produced any line. The PowerShell script
                                // also prints a load line, so load can appear twice.
                                uint loadPercentage = Convert.ToUInt32(cpu["LoadPercentage"]);
                                sb.AppendLine($"CPU負載: {loadPercentage}%");
                                foundTemp = true;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine("無法從 Win32_Processor 獲取溫度資訊: " + ex.Message);
                }

                // ========== 最終結果 ==========
                if (foundTemp)
                {
                    // Trim drops the trailing newline left by the last AppendLine.
                    return sb.ToString().Trim();
                }
                else
                {
                    // 如果無法獲取溫度，返回一個提示訊息
                    return "無法獲取 CPU 溫度";
                }
            }
            catch (Exception ex)
            {
                // Reached only by an exception outside the four inner tries; the message is
                // returned so the caller still prints text.
                System.Diagnostics.Debug.WriteLine("獲取 CPU 溫度時發生錯誤: " + ex.Message);
                return "無法獲取 CPU 溫度: " + ex.Message;
            }
        }
    }
}

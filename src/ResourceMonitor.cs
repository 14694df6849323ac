using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Microsoft.VisualBasic.Devices;

namespace ExportLog
{
    /// <summary>
    /// 依設定的秒數定時取樣指定程序與系統的資源使用量
    /// </summary>
    public class ResourceMonitor : IDisposable
    {
        private const double BytesPerMB = 1024.0 * 1024.0;

        private readonly string _processName;
        private readonly List<ResourceData> _data = new List<ResourceData>();
        private readonly object _dataLock = new object();
        private readonly Timer _timer;
        private readonly ComputerInfo _computerInfo = new ComputerInfo();
        private PerformanceCounter _systemCpuCounter;
        private PerformanceCounter _diskCounter;
        private int _frequencySeconds;
        private int _sampling;

        // 上一次取樣時程序的 CPU 時間，用於計算 CPU 使用率
        private int _lastProcessId;
        private TimeSpan _lastProcessorTime;
        private DateTime _lastSampleTime;

        /// <summary>
        /// 每取得一筆新資料時觸發 (在背景執行緒上)
        /// </summary>
        public event EventHandler<ResourceData> DataCollected;

        public bool IsMonitoring { get; private set; }

        public ResourceMonitor(string processName, int frequencySeconds)
        {
            if (!IsValidFrequency(frequencySeconds))
                throw new ArgumentOutOfRangeException(nameof(frequencySeconds), "監控頻率需介於 1-86400 秒");
            _processName = processName;
            _frequencySeconds = frequencySeconds;
            _timer = new Timer(Sample, null, Timeout.Infinite, Timeout.Infinite);
        }

        public void Start()
        {
            IsMonitoring = true;
            _timer.Change(0, _frequencySeconds * 1000);
        }

        /// <summary>
        /// 取得所有取樣資料的複本 (由舊到新)
        /// </summary>
        public List<ResourceData> GetData()
        {
            lock (_dataLock)
            {
                return new List<ResourceData>(_data);
            }
        }

        /// <summary>
        /// 取得最新一筆資料，尚未取樣時為 null
        /// </summary>
        public ResourceData GetLatestData()
        {
            lock (_dataLock)
            {
                return _data.LastOrDefault();
            }
        }

        /// <summary>
        /// 更新監控頻率 (1-86400 秒)，超出範圍時不變更並回傳 false
        /// </summary>
        public bool UpdateMonitorFrequency(int frequencySeconds)
        {
            if (!IsValidFrequency(frequencySeconds))
                return false;
            _frequencySeconds = frequencySeconds;
            if (IsMonitoring)
                _timer.Change(frequencySeconds * 1000, frequencySeconds * 1000);
            return true;
        }

        private static bool IsValidFrequency(int seconds) => seconds >= 1 && seconds <= 86400;

        private void Sample(object state)
        {
            // 上一次取樣尚未完成時略過本次
            if (Interlocked.Exchange(ref _sampling, 1) == 1)
                return;
            try
            {
                var data = new ResourceData { Timestamp = DateTime.Now };
                SampleProcess(data);
                SampleSystem(data);
                lock (_dataLock)
                {
                    _data.Add(data);
                }
                DataCollected?.Invoke(this, data);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("資源取樣時發生錯誤: " + ex.Message);
            }
            finally
            {
                Interlocked.Exchange(ref _sampling, 0);
            }
        }

        // 取樣程序資源，找不到程序時各值維持 0
        private void SampleProcess(ResourceData data)
        {
            Process[] processes = Process.GetProcessesByName(_processName);
            try
            {
                Process process = processes.FirstOrDefault();
                if (process == null)
                {
                    _lastProcessId = 0;
                    return;
                }

                DateTime now = DateTime.UtcNow;
                TimeSpan processorTime = process.TotalProcessorTime;
                if (process.Id == _lastProcessId)
                {
                    double elapsedMs = (now - _lastSampleTime).TotalMilliseconds;
                    if (elapsedMs > 0)
                    {
                        data.BCWPF_CPU = (processorTime - _lastProcessorTime).TotalMilliseconds
                            / elapsedMs / Environment.ProcessorCount * 100.0;
                    }
                }
                _lastProcessId = process.Id;
                _lastProcessorTime = processorTime;
                _lastSampleTime = now;

                data.BCWPF_Memory = process.WorkingSet64 / BytesPerMB;
                data.BCWPF_ManagedMemory = ReadManagedHeap(process.ProcessName);
                data.BCWPF_Handles = process.HandleCount;
                data.BCWPF_Threads = process.Threads.Count;
            }
            finally
            {
                foreach (Process p in processes)
                    p.Dispose();
            }
        }

        // .NET CLR 受控堆積大小 (MB)，無法讀取時為 0
        private static double ReadManagedHeap(string instanceName)
        {
            try
            {
                using (var counter = new PerformanceCounter(".NET CLR Memory", "# Bytes in all Heaps", instanceName, true))
                {
                    return counter.NextValue() / BytesPerMB;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("無法讀取受控記憶體: " + ex.Message);
                return 0;
            }
        }

        private void SampleSystem(ResourceData data)
        {
            try
            {
                if (_systemCpuCounter == null)
                    _systemCpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");
                data.System_CPU = _systemCpuCounter.NextValue();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("無法讀取系統 CPU: " + ex.Message);
            }

            double total = _computerInfo.TotalPhysicalMemory;
            double available = _computerInfo.AvailablePhysicalMemory;
            data.System_Memory = available / BytesPerMB;
            data.System_MemoryUsedPercent = total > 0 ? (total - available) / total * 100.0 : 0;

            try
            {
                if (_diskCounter == null)
                    _diskCounter = new PerformanceCounter("PhysicalDisk", "Disk Bytes/sec", "_Total");
                data.Disk_IO = _diskCounter.NextValue() / BytesPerMB;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("無法讀取磁碟 I/O: " + ex.Message);
            }
        }

        public void Dispose()
        {
            IsMonitoring = false;
            _timer.Dispose();
            _systemCpuCounter?.Dispose();
            _diskCounter?.Dispose();
        }
    }
}

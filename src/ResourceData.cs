using System;

namespace ExportLog
{
    /// <summary>
    /// 一次資源取樣的結果：BCWPF 程序與系統的使用量
    /// </summary>
    public class ResourceData
    {
        public DateTime Timestamp { get; set; }
        public double BCWPF_CPU { get; set; }              // %
        public double BCWPF_Memory { get; set; }           // MB (Working Set)
        public double BCWPF_ManagedMemory { get; set; }    // MB (.NET 受控堆積)
        public int BCWPF_Handles { get; set; }
        public double BCWPF_Threads { get; set; }
        public double System_CPU { get; set; }             // %
        public double System_Memory { get; set; }          // 可用記憶體 MB
        public double System_MemoryUsedPercent { get; set; } // %
        public double Disk_IO { get; set; }                // MB/s
    }
}

using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ExportLog.Tests
{
    /// <summary>Reaches the private members of the program's classes.</summary>
    internal static class Private
    {
        private const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, All).Invoke(target, args);

        public static T Get<T>(object target, string field) => (T)target.GetType().GetField(field, All).GetValue(target);

        public static void Set(object target, string field, object value) => target.GetType().GetField(field, All).SetValue(target, value);

        /// <summary>Waits up to the given seconds for a condition, letting the form handle its messages.</summary>
        public static bool WaitUntil(System.Func<bool> condition, int seconds = 10)
        {
            var deadline = System.DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (System.DateTime.Now > deadline)
                    return false;
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            return true;
        }
    }
}

namespace ExportLog.Tests
{
    using System;
    using System.IO;

    /// <summary>A temporary folder and a config file of its own for each test.</summary>
    internal sealed class TempFolder : IDisposable
    {
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ExportLogTests_" + Guid.NewGuid().ToString("N"));

        public TempFolder() => Directory.CreateDirectory(Path);

        public string File(string relativePath, string text = "")
        {
            string path = System.IO.Path.Combine(Path, relativePath);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            System.IO.File.WriteAllText(path, text);
            return path;
        }

        /// <summary>Points Form1 at a config file here that names the Line ID, so no database is asked.</summary>
        public string UseConfig(string lineId = "LINE_TEST", int monitorFrequency = 86400)
        {
            Form1.ConfigPath = File("Config/ExportLog.ini",
                $"Line_ID={lineId} ; id\nBC_Path={Path} ; path\nExport_Days=3 ; days\nMonitor_Frequency={monitorFrequency} ; seconds\n");
            return Form1.ConfigPath;
        }

        public void Dispose()
        {
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}

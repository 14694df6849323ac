using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace ExportLog.Tests
{
    public class FormTests
    {
        // Shows Form1 as the program starts it, with a config file that names the Line ID.
        private static Form1 ShowForm(TempFolder temp)
        {
            temp.UseConfig();
            var form = new Form1();
            form.Show();
            return form;
        }

        private static void Close(Form1 form)
        {
            // The monitor is created only when the form starts, so it may be absent. It is
            // disposed here explicitly, before the form.
            Private.Get<ResourceMonitor>(form, "_resourceMonitor")?.Dispose();
            form.Dispose();
        }

        [Fact]
        public void StartTitlesTheWindowWithTheLineIdOnTheResourceTab()
        {
            using (var temp = new TempFolder())
            {
                Form1 form = ShowForm(temp);
                try
                {
                    // LINE_TEST is the Line ID written by UseConfig.
                    Assert.EndsWith("LINE_TEST", form.Text);
                    Assert.Equal("tpResourceMonitor", Private.Get<TabControl>(form, "tabMain").SelectedTab.Name);
                    Assert.NotNull(Private.Get<ResourceMonitor>(form, "_resourceMonitor"));
                }
                finally
                {
                    Close(form);
                }
            }
        }

        [Fact]
        public void UncheckingChartUpdateUnlocksTheCharts()
        {
            using (var form = new Form1())
            {
                var plots = Private.Get<ScottPlot.FormsPlot[]>(form, "_plots");
                // Charts start locked while chart update is on. Unchecking it must unlock both
                // axes and enable pan and zoom on every chart.
                Assert.True(plots[0].Configuration.LockHorizontalAxis);

                Private.Get<CheckBox>(form, "chkEnableChartUpdate").Checked = false;

                foreach (var plot in plots)
                {
                    Assert.False(plot.Configuration.LockHorizontalAxis);
                    Assert.False(plot.Configuration.LockVerticalAxis);
                    Assert.True(plot.Configuration.LeftClickDragPan);
                    Assert.True(plot.Configuration.RightClickDragZoom);
                    Assert.True(plot.Configuration.ScrollWheelZoom);
                }
                Assert.Contains("已暫停", Private.Get<Label>(form, "lblChartUpdateStatus").Text);
            }
        }

        [Fact]
        public void SettingsSaveRewritesTheConfigFileAndRetimesTheMonitor()
        {
            using (var temp = new TempFolder())
            {
                Form1 form = ShowForm(temp);
                try
                {
                    var monitor = Private.Get<ResourceMonitor>(form, "_resourceMonitor");
                    // The first sample must arrive before the frequency changes.
                    Assert.True(Private.WaitUntil(() => monitor.GetData().Count == 1));

                    using (var settings = new SettingsForm())
                    {
                        Private.Get<TextBox>(settings, "txtLineID").Text = "LINE_SAVED";
                        Private.Get<NumericUpDown>(settings, "numExportDays").Value = 7;
                        Private.Get<NumericUpDown>(settings, "numMonitorFrequency").Value = 1;
                        // The handler is called directly, with no sender.
                        Private.Call(settings, "btnSave_Click", null, EventArgs.Empty);

                        Assert.Equal(DialogResult.OK, settings.DialogResult);
                    }

                    string config = File.ReadAllText(Form1.ConfigPath);
                    Assert.Contains("Line_ID=LINE_SAVED ;", config);
                    // BC_Path keeps the value already in the config, since the dialog did not
                    // change it.
                    Assert.Contains($"BC_Path={temp.Path} ;", config);
                    Assert.Contains("Export_Days=7 ;", config);
                    Assert.Contains("Monitor_Frequency=1 ;", config);
                    // Two more samples at the new 1-second frequency show that the running monitor
                    // was retimed.
                    Assert.True(Private.WaitUntil(() => monitor.GetData().Count >= 3, 8));
                }
                finally
                {
                    Close(form);
                }
            }
        }

        [Fact]
        public void SettingsWithAnEmptyLineIdAreRefused()
        {
            using (var temp = new TempFolder())
            using (var settings = new SettingsForm())
            {
                string before = File.ReadAllText(temp.UseConfig());
                // A Line ID of only whitespace counts as empty. It must be refused with a message,
                // and the config file must stay unchanged.
                Private.Get<TextBox>(settings, "txtLineID").Text = " ";
                Private.Call(settings, "btnSave_Click", null, EventArgs.Empty);

                Assert.NotEqual(DialogResult.OK, settings.DialogResult);
                Assert.NotEmpty(Private.Get<Label>(settings, "lblMessage").Text);
                Assert.Equal(before, File.ReadAllText(Form1.ConfigPath));
            }
        }

        [Fact]
        public void OpenMenuItemRestoresAMinimizedWindow()
        {
            using (var temp = new TempFolder())
            {
                Form1 form = ShowForm(temp);
                try
                {
                    form.WindowState = FormWindowState.Minimized;

                    Private.Call(form, "openMenuItem_Click", null, EventArgs.Empty);

                    // The menu item must bring a minimized window back to Normal, not just keep it
                    // visible.
                    Assert.Equal(FormWindowState.Normal, form.WindowState);
                    Assert.True(form.Visible);
                }
                finally
                {
                    Close(form);
                }
            }
        }
    }
}

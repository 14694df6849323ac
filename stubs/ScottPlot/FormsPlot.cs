// Stand-in for ScottPlot 4's WinForms chart control (ScottPlot.FormsPlot), which no package registry
// here serves. It keeps only the ScottPlot 4 members that ExportLog calls and hands the drawing to the
// served ScottPlot 5 (alias SP5), whose types stay inside this assembly.
extern alias SP5;

using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SP = SP5::ScottPlot;

namespace ScottPlot
{
    /// <summary>
    /// ScottPlot 4 has nine Alignment members, but this stub keeps only these two, so any other
    /// value cannot be given here.
    /// </summary>
    public enum Alignment { UpperLeft, LowerCenter }

    public enum Orientation { Vertical }

    /// <summary>Mouse interaction switches of the control.</summary>
    public class Configuration
    {
        public bool LockHorizontalAxis { get; set; }
        public bool LockVerticalAxis { get; set; }
        public bool ScrollWheelZoom { get; set; } = true;
        public bool LeftClickDragPan { get; set; } = true;
        public bool RightClickDragZoom { get; set; } = true;
        public bool DoubleClickBenchmark { get; set; } = true;
    }

    /// <summary>Chart control: renders its Plot to an image and pans or zooms it with the mouse.</summary>
    public class FormsPlot : UserControl
    {
        public Plot Plot { get; } = new Plot();
        public Configuration Configuration { get; } = new Configuration();

        private Bitmap _image;
        private Point _lastMouse;
        private bool _showBenchmark;
        private double _renderMilliseconds;

        public FormsPlot()
        {
            DoubleBuffered = true;
            BackColor = System.Drawing.Color.White;
        }

        public void Render()
        {
            if (Width <= 0 || Height <= 0)
                return;
            var watch = Stopwatch.StartNew();
            byte[] png = Plot.Inner.GetImage(Width, Height).GetImageBytes(SP.ImageFormat.Png, 100);
            var previous = _image;
            _image = new Bitmap(new MemoryStream(png));
            previous?.Dispose();
            _renderMilliseconds = watch.Elapsed.TotalMilliseconds;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_image != null)
                e.Graphics.DrawImage(_image, 0, 0);
            if (_showBenchmark)
                e.Graphics.DrawString($"Render: {_renderMilliseconds:F1} ms", Font, Brushes.Black, 4, Height - 20);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Render();
        }

        // The wheel reaches only the focused control.
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            Focus();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            _lastMouse = e.Location;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var from = new SP.Pixel(_lastMouse.X, _lastMouse.Y);
            var to = new SP.Pixel(e.X, e.Y);
            if (e.Button == MouseButtons.Left && Configuration.LeftClickDragPan)
                Interact(() => Plot.Inner.Axes.Pan(from, to));
            else if (e.Button == MouseButtons.Right && Configuration.RightClickDragZoom)
                Interact(() => Plot.Inner.Axes.Zoom(from, to));
            _lastMouse = e.Location;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (!Configuration.ScrollWheelZoom)
                return;
            double fraction = e.Delta > 0 ? 1.15 : 1 / 1.15;
            Interact(() => Plot.Inner.Axes.Zoom(new SP.Pixel(e.X, e.Y), fraction, fraction));
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (!Configuration.DoubleClickBenchmark)
                return;
            _showBenchmark = !_showBenchmark;
            Invalidate();
        }

        // Runs a pan or zoom, then puts back the limits of every locked direction.
        private void Interact(Action change)
        {
            if (Plot.Inner.LastRender.Count == 0)
                return;
            var axes = Plot.Inner.Axes;
            var x = axes.Bottom.Range.ToCoordinateRange;
            var left = axes.Left.Range.ToCoordinateRange;
            var right = axes.Right.Range.ToCoordinateRange;
            change();
            if (Configuration.LockHorizontalAxis)
                axes.SetLimitsX(x.Min, x.Max, axes.Bottom);
            if (Configuration.LockVerticalAxis)
            {
                axes.SetLimitsY(left.Min, left.Max, axes.Left);
                axes.SetLimitsY(right.Min, right.Max, axes.Right);
            }
            Render();
        }
    }

    /// <summary>The ScottPlot 4 plot methods that ExportLog calls, over a ScottPlot 5 plot.</summary>
    public class Plot
    {
        internal SP.Plot Inner { get; } = new SP.Plot();
        public Axis XAxis { get; }
        public Axis YAxis { get; }
        public Axis YAxis2 { get; }

        public Plot()
        {
            XAxis = new Axis(Inner.Axes.Bottom);
            YAxis = new Axis(Inner.Axes.Left);
            YAxis2 = new Axis(Inner.Axes.Right);
        }

        public void Clear() => Inner.Clear();

        public ScatterPlot AddScatter(double[] xs, double[] ys) => new ScatterPlot(Inner, Inner.Add.Scatter(xs, ys));

        public void SetAxisLimits(double xMin, double xMax, double yMin, double yMax) =>
            Inner.Axes.SetLimits(xMin, xMax, yMin, yMax);

        public void SetAxisLimitsY(double yMin, double yMax, int yAxisIndex) =>
            Inner.Axes.SetLimitsY(yMin, yMax, yAxisIndex == 0 ? Inner.Axes.Left : (SP.IYAxis)Inner.Axes.Right);

        public Legend Legend(bool enable, Alignment location)
        {
            Inner.Legend.IsVisible = enable;
            var legend = new Legend(Inner.Legend);
            legend.Location = location;
            return legend;
        }

        /// <summary>Sets the smallest size in pixels of the edges around the data area.</summary>
        public void Layout(float left, float right, float bottom, float top, float padding)
        {
            Inner.Axes.Left.MinimumSize = left + padding;
            Inner.Axes.Right.MinimumSize = right + padding;
            Inner.Axes.Bottom.MinimumSize = bottom + padding;
            Inner.Axes.Top.MinimumSize = top + padding;
        }

        internal static SP.Color ToColor(System.Drawing.Color color) => new SP.Color(color.R, color.G, color.B, color.A);
    }

    public class Axis
    {
        private readonly SP.IAxis _axis;

        internal Axis(SP.IAxis axis) => _axis = axis;

        public void Label(string label) => _axis.Label.Text = label;

        /// <summary>Reads the values as OLE automation dates and labels them as date and time.</summary>
        public void DateTimeFormat(bool enable)
        {
            if (enable && !(_axis.TickGenerator is SP.TickGenerators.DateTimeAutomatic))
                _axis.TickGenerator = new SP.TickGenerators.DateTimeAutomatic();
            else if (!enable && _axis.TickGenerator is SP.TickGenerators.DateTimeAutomatic)
                _axis.TickGenerator = new SP.TickGenerators.NumericAutomatic();
        }

        public void TickLabelFormat(Func<double, string> format) =>
            _axis.TickGenerator = new SP.TickGenerators.NumericAutomatic { LabelFormatter = format };

        public void Ticks(bool enable)
        {
            _axis.TickLabelStyle.IsVisible = enable;
            _axis.MajorTickStyle.Length = enable ? 4 : 0;
        }
    }

    public class ScatterPlot
    {
        private readonly SP.Plot _plot;
        private readonly SP.Plottables.Scatter _scatter;

        internal ScatterPlot(SP.Plot plot, SP.Plottables.Scatter scatter)
        {
            _plot = plot;
            _scatter = scatter;
        }

        public double LineWidth { get => _scatter.LineWidth; set => _scatter.LineWidth = (float)value; }
        public System.Drawing.Color LineColor
        {
            get => System.Drawing.Color.FromArgb((int)_scatter.LineColor.ARGB);
            set { _scatter.LineColor = Plot.ToColor(value); _scatter.MarkerColor = Plot.ToColor(value); }
        }
        public string Label { get => _scatter.LegendText; set => _scatter.LegendText = value; }
        public float MarkerSize { get => _scatter.MarkerSize; set => _scatter.MarkerSize = value; }

        /// <summary>0 draws against the left vertical axis, 1 against the right one.</summary>
        public int YAxisIndex
        {
            get => _scatter.Axes.YAxis == _plot.Axes.Right ? 1 : 0;
            set => _scatter.Axes.YAxis = value == 0 ? _plot.Axes.Left : (SP.IYAxis)_plot.Axes.Right;
        }
    }

    public class Legend
    {
        private readonly SP.Legend _legend;

        internal Legend(SP.Legend legend) => _legend = legend;

        /// <summary>
        /// In ScottPlot 4 this property keeps the orientation it is set to. This stub has only
        /// Vertical: the getter always returns it and the setter ignores the value.
        /// </summary>
        public Orientation Orientation { get => Orientation.Vertical; set => _legend.Orientation = SP.Orientation.Vertical; }
        public float FontSize { get => _legend.FontSize ?? 0; set => _legend.FontSize = value; }
        public float Padding { set => _legend.Padding = new SP.PixelPadding(value); get => _legend.Padding.Left; }
        public Alignment Location
        {
            get => _legend.Alignment == SP.Alignment.UpperLeft ? Alignment.UpperLeft : Alignment.LowerCenter;
            set => _legend.Alignment = value == Alignment.UpperLeft ? SP.Alignment.UpperLeft : SP.Alignment.LowerCenter;
        }
    }
}

namespace ScottPlot.WinForms
{
    /// <summary>The same control under the name that ScottPlot's WinForms package also gives it.</summary>
    public class FormsPlot : ScottPlot.FormsPlot
    {
    }
}

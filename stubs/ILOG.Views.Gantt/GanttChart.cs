// ILOG Gantt stand-in (ILOG.Views.Gantt.Windows.Forms): the Gantt chart control (the activity table on
// the left, the activities' bars over a time scale on the right), its table, and the bars and symbols it
// draws. A bar style names the activity properties that hold a bar's start and end.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ILOG.Views.Gantt.Data;
using ILOG.Views.Windows.Forms;

namespace ILOG.Views.Gantt.Windows.Forms
{
    public class GanttTable : TreeTable
    {
        private BaseGanttModel m_model;

        public BaseGanttModel GanttModel
        {
            get { return m_model; }
            set
            {
                if (m_model != null)
                    m_model.ActivitiesChanged -= Model_ActivitiesChanged;
                m_model = value;
                if (m_model != null)
                    m_model.ActivitiesChanged += Model_ActivitiesChanged;
                OnModelChanged();
            }
        }

        private void Model_ActivitiesChanged(object sender, ActivitiesChangeEventArgs e)
        {
            OnModelChanged();
        }

        protected virtual void OnModelChanged()
        {
            Invalidate();
        }
    }

    /// <summary>A table with one row per activity of its model, parents before children.</summary>
    public class ActivityTable : GanttTable
    {
        private readonly List<IActivity> m_rows = new List<IActivity>();
        private readonly Dictionary<IActivity, int> m_levels = new Dictionary<IActivity, int>();

        protected override void OnModelChanged()
        {
            m_rows.Clear();
            m_levels.Clear();
            if (GanttModel != null)
                AddRows(GanttModel.Activities, 0);
            base.OnModelChanged();
        }

        private void AddRows(IEnumerable<IActivity> activities, int level)
        {
            foreach (var activity in activities)
            {
                m_rows.Add(activity);
                m_levels[activity] = level;
                AddRows(activity.ChildActivities, level + 1);
            }
        }

        /// <summary>Rebuilds the rows from the model.</summary>
        public void RefreshRows()
        {
            OnModelChanged();
        }

        public override int RowCount
        {
            get { return m_rows.Count; }
        }

        public IActivity GetActivityAt(int row)
        {
            return row >= 0 && row < m_rows.Count ? m_rows[row] : null;
        }

        public int IndexOf(IActivity activity)
        {
            return m_rows.IndexOf(activity);
        }

        public override int GetRowLevel(int row)
        {
            return m_levels[m_rows[row]];
        }

        public override object GetValueAt(int row, TableColumn column)
        {
            var activity = GetActivityAt(row);
            var property = activity == null || column.MappingName == null ? null : activity.GetType().GetProperty(column.MappingName);
            return property == null ? null : property.GetValue(activity, null);
        }

        public override void SetValueAt(int row, TableColumn column, object value)
        {
            var activity = GetActivityAt(row);
            var property = activity == null || column.MappingName == null ? null : activity.GetType().GetProperty(column.MappingName);
            if (property != null && property.CanWrite)
                property.SetValue(activity, value, null);
        }
    }

    public enum BarSymbolShape
    {
        eNO_BAR_SYMBOL,
        ePENTAGON,
        eUP_ARROWHEAD,
        eRIGHT_ARROWHEAD,
        eDOWN_ARROWHEAD,
        eLEFT_ARROWHEAD,
        eDIAMOND,
    }

    /// <summary>The bar of an activity: a filled rectangle in the bounds GetBounds gives.</summary>
    public class ActivityBar
    {
        public virtual RectangleF GetBounds(Graphics g, object obj, RectangleF bounds)
        {
            return bounds;
        }

        public virtual void Paint(Graphics g, object obj, RectangleF bounds, Color color)
        {
            var rect = GetBounds(g, obj, bounds);
            using (var brush = new SolidBrush(color))
                g.FillRectangle(brush, rect);
            g.DrawRectangle(Pens.Black, rect.X, rect.Y, rect.Width, rect.Height);
        }
    }

    /// <summary>A symbol drawn at a bar's end (or for a milestone): a diamond unless a derived symbol draws otherwise.</summary>
    public class BarSymbol
    {
        public BarSymbol()
        {
            Shape = BarSymbolShape.eDIAMOND;
            Color = Color.Black;
            BorderColor = Color.Black;
        }

        public BarSymbolShape Shape { get; set; }

        public Color Color { get; set; }

        public Color BorderColor { get; set; }

        public virtual void Paint(Graphics g, Rectangle rect, Brush back)
        {
            if (Shape == BarSymbolShape.eNO_BAR_SYMBOL)
                return;
            int cx = rect.X + rect.Width / 2, cy = rect.Y + rect.Height / 2, s = Math.Min(rect.Width, rect.Height) / 2;
            var points = new[] { new Point(cx, cy - s), new Point(cx + s, cy), new Point(cx, cy + s), new Point(cx - s, cy) };
            using (var brush = new SolidBrush(Color))
                g.FillPolygon(brush, points);
            using (var pen = new Pen(BorderColor))
                g.DrawPolygon(pen, points);
        }

        public virtual RectangleF GetBounds(RectangleF rect)
        {
            float s = Math.Min(rect.Width, rect.Height);
            return new RectangleF(rect.X + (rect.Width - s) / 2, rect.Y + (rect.Height - s) / 2, s, s);
        }
    }

    /// <summary>How one kind of bar is drawn: the activity properties (DateTime) of its start and end, and its look.</summary>
    public class ActivityBarStyle
    {
        public string StartProperty { get; set; }
        public string EndProperty { get; set; }
        public ActivityBar Bar { get; set; } = new ActivityBar();
        public BarSymbol MilestoneSymbol { get; set; } = new BarSymbol();
        public Color Color { get; set; } = Color.SteelBlue;
        /// <summary>Which activities get the bar; all when null.</summary>
        public Func<IActivity, bool> Filter { get; set; }
        /// <summary>Dates equal to this are unset (no bar).</summary>
        public DateTime InvalidDate { get; set; } = DateTime.MinValue;
    }

    public class GanttChart : UserControl
    {
        private readonly GanttTable m_table;
        private readonly Panel m_chart;
        private readonly SplitContainer m_split;

        public GanttChart()
        {
            BarStyles = new List<ActivityBarStyle>();
            m_table = CreateGanttTable();
            m_table.Dock = DockStyle.Fill;
            m_chart = new DoubleBufferedPanel { Dock = DockStyle.Fill, BackColor = SystemColors.Window };
            m_chart.Paint += Chart_Paint;
            m_split = new SplitContainer { Dock = DockStyle.Fill };
            m_split.Panel1.Controls.Add(m_table);
            m_split.Panel2.Controls.Add(m_chart);
            Controls.Add(m_split);
            m_table.Invalidated += (s, e) => m_chart.Invalidate();
        }

        private class DoubleBufferedPanel : Panel
        {
            public DoubleBufferedPanel()
            {
                DoubleBuffered = true;
            }
        }

        protected virtual GanttTable CreateGanttTable()
        {
            return new ActivityTable();
        }

        public GanttTable GanttTable
        {
            get { return m_table; }
        }

        public BaseGanttModel GanttModel
        {
            get { return m_table.GanttModel; }
            set { m_table.GanttModel = value; m_chart.Invalidate(); }
        }

        public List<ActivityBarStyle> BarStyles { get; private set; }

        /// <summary>Whether the bars are shown beside the table.</summary>
        public bool ChartVisible
        {
            get { return !m_split.Panel2Collapsed; }
            set { m_split.Panel2Collapsed = !value; }
        }

        private DateTime? GetDate(IActivity activity, string property, DateTime invalid)
        {
            var info = property == null ? null : activity.GetType().GetProperty(property);
            var value = info == null ? null : info.GetValue(activity, null) as DateTime?;
            return value.HasValue && value.Value != invalid ? value : null;
        }

        /// <summary>The time the chart's left edge stands for and the time its right edge stands for.</summary>
        public DateTimeInterval GetVisibleInterval()
        {
            var table = m_table as ActivityTable;
            var dates = new List<DateTime>();
            for (int row = 0; table != null && row < table.RowCount; row++)
            {
                foreach (var style in BarStyles)
                {
                    var activity = table.GetActivityAt(row);
                    var start = GetDate(activity, style.StartProperty, style.InvalidDate);
                    var end = GetDate(activity, style.EndProperty, style.InvalidDate);
                    if (start.HasValue) dates.Add(start.Value);
                    if (end.HasValue) dates.Add(end.Value);
                }
            }
            if (dates.Count == 0)
                return new DateTimeInterval(DateTime.Today, DateTime.Today.AddDays(30));
            var min = dates.Min().Date;
            var max = dates.Max().Date.AddDays(1);
            return new DateTimeInterval(min, max);
        }

        private void Chart_Paint(object sender, PaintEventArgs e)
        {
            var table = m_table as ActivityTable;
            if (table == null)
                return;
            var interval = GetVisibleInterval();
            double ticks = Math.Max(1, interval.Duration.Ticks);
            float width = Math.Max(1, m_chart.ClientSize.Width - 1);
            Func<DateTime, float> x = d => (float)((d - interval.Start).Ticks / ticks * width);
            var g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.DrawString(interval.Start.ToShortDateString(), Font, SystemBrushes.ControlText, 2, 2);
            for (int row = 0; row < table.RowCount; row++)
            {
                var activity = table.GetActivityAt(row);
                var cell = table.GetCellBounds(row, 0);
                int band = 0;
                foreach (var style in BarStyles)
                {
                    if (style.Filter != null && !style.Filter(activity))
                        continue;
                    var start = GetDate(activity, style.StartProperty, style.InvalidDate);
                    var end = GetDate(activity, style.EndProperty, style.InvalidDate);
                    if (!start.HasValue)
                        continue;
                    var bounds = new RectangleF(x(start.Value), cell.Y + 3, 0, cell.Height - 6);
                    if (end.HasValue && end.Value > start.Value)
                    {
                        bounds.Width = Math.Max(1, x(end.Value) - bounds.X);
                        style.Bar.Paint(g, activity, bounds, style.Color);
                    }
                    else
                    {
                        var rect = Rectangle.Round(new RectangleF(bounds.X - bounds.Height / 2, bounds.Y, bounds.Height, bounds.Height));
                        using (var back = new SolidBrush(m_chart.BackColor))
                            style.MilestoneSymbol.Paint(g, rect, back);
                    }
                    band++;
                }
            }
        }

        public void RefreshChart()
        {
            var table = m_table as ActivityTable;
            if (table != null)
                table.RefreshRows();
            m_chart.Invalidate();
        }
    }
}

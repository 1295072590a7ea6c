/*
 * Models a start-to-end time range and an event payload for Gantt chart activities. TimeBounds
 * keeps two DateTime fields, and each setter follows one protocol: build the proposed interval,
 * raise TimeRangeChanging, drop the change if any handler set Cancel, otherwise store it and raise
 * TimeRangeChanged with the same arguments. GanttChartModelActivityArgs only carries one
 * GanttChartActivity.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api.Timeliner;
using Autodesk.Pelvotor.Timeliner.View;
using ILOG.Views.Gantt;
using System;
using System.Diagnostics;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Timer = System.Timers.Timer;

namespace Autodesk.Pelvotor.Timeliner.VM.Gantt
{
  internal class TimeBounds : ILOG.Views.Gantt.ITimeRange
  {
    /// <summary>
    /// Both ends begin at the shared invalid sentinel, so a new instance reports IsValidRange false
    /// until both ends are assigned.
    /// </summary>
    private System.DateTime m_start = GanttChartModel.m_date_invalid_gantt;

    private System.DateTime m_end = GanttChartModel.m_date_invalid_gantt;

    public bool IsValidRange
    {
      get
      {
        // Both ends must be set and the duration must be positive, so an empty range (start equal
        // to end) counts as invalid.
        if (this.m_start != GanttChartModel.m_date_invalid_gantt && this.m_end != GanttChartModel.m_date_invalid_gantt)
          return this.TimeInterval.Duration.Ticks > 0L;
        return false;
      }
    }

    public System.DateTime StartTime
    {
      get
      {
        return this.m_start;
      }
      set
      {
        // The proposed interval pairs the new start with the current end, so Changing handlers see
        // the range as it would become.
        TimeRangeChangeEventArgs e = new TimeRangeChangeEventArgs(new DateTimeInterval(value, this.EndTime));
        TimeRangeChangeEventHandler timeRangeChanging = this.TimeRangeChanging;
        if (timeRangeChanging != null)
          timeRangeChanging(this, e);
        // A cancelled change leaves the field untouched and raises no Changed event.
        if (e.Cancel)
          return;
        this.m_start = value;
        TimeRangeChangeEventHandler timeRangeChanged = this.TimeRangeChanged;
        if (timeRangeChanged == null)
          return;
        timeRangeChanged(this, e);
      }
    }

    public System.DateTime EndTime
    {
      get
      {
        return this.m_end;
      }
      set
      {
        // Mirrors StartTime: the new end is paired with the current start.
        TimeRangeChangeEventArgs e = new TimeRangeChangeEventArgs(new DateTimeInterval(this.StartTime, value));
        TimeRangeChangeEventHandler timeRangeChanging = this.TimeRangeChanging;
        if (timeRangeChanging != null)
          timeRangeChanging(this, e);
        if (e.Cancel)
          return;
        this.m_end = value;
        TimeRangeChangeEventHandler timeRangeChanged = this.TimeRangeChanged;
        if (timeRangeChanged == null)
          return;
        timeRangeChanged(this, e);
      }
    }

    public DateTimeInterval TimeInterval
    {
      get
      {
        return new DateTimeInterval(this.StartTime, this.EndTime);
      }
      set
      {
        // Assigning the whole interval updates both fields under one pair of events, so handlers
        // never see a half-updated range.
        TimeRangeChangeEventArgs e = new TimeRangeChangeEventArgs(value);
        TimeRangeChangeEventHandler timeRangeChanging = this.TimeRangeChanging;
        if (timeRangeChanging != null)
          timeRangeChanging(this, e);
        if (e.Cancel)
          return;
        this.m_start = value.Start;
        this.m_end = value.End;
        TimeRangeChangeEventHandler timeRangeChanged = this.TimeRangeChanged;
        if (timeRangeChanged == null)
          return;
        timeRangeChanged(this, e);
      }
    }

    public event TimeRangeChangeEventHandler TimeRangeChanged;

    public event TimeRangeChangeEventHandler TimeRangeChanging;
  }

  internal class GanttChartModelActivityArgs : System.EventArgs
  {
    internal GanttChartModelActivityArgs(GanttChartActivity activity)
    {
      this.Activity = activity;
    }

    /// <summary>
    /// The private setter fixes the activity at construction.
    /// </summary>
    internal GanttChartActivity Activity { get; private set; }
  }
}

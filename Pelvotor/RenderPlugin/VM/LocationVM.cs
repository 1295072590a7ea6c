using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.VM;
using System.Windows;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.RenderPlugin.View;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Api.Gui;

namespace Autodesk.Pelvotor.RenderPlugin.VM
{
  /// <summary>
  /// View model for the geographic location dialog; edits stay local until the dialog is accepted,
  /// then OnDialogAccepted writes them to the environment manager.
  /// </summary>
  public class LocationVM : BaseVM, IModalAcceptCancelVM
  {
    private Autodesk.Pelvotor.Api.Interop.LcReEnvironmentManager m_enviorment = Autodesk.Pelvotor.Api.Interop.LcReEnvironmentManager.Instance();
    private LatLngType latlngType;
    private TimeZoneInfo timeZone;
    private LatDirection latDirection;
    private LngDirection lngDirection;
    private double northDirection;
    private bool isDirty = false;
    
    /// <summary>
    /// constructor
    /// </summary>
    public LocationVM()
      : base("LocationVM")
    {
      // Matches the stored offset against each system zone's base offset; if none matches,
      // timeZone stays null and accepting then keeps the stored offset.
      timeZone = FindTimeZoneInfo(m_enviorment.GetTimeZoneOffSet());

      LatLngValueType = LatLngType.Decimal;
      
      double lat = m_enviorment.GetLatitude();
      // Sign carries the hemisphere, so zero latitude counts as North; the magnitude goes into
      // LatValue and the sign is reapplied on accept.
      latDirection = lat >= 0 ? LatDirection.North : LatDirection.South;
      LatValue = new LatLngValue(Math.Abs(lat));
      // Edits to degrees, minutes, seconds or the decimal value bubble up here so the dialog can
      // mark itself changed.
      LatValue.PropertyChanged += LatLngValue_PropertyChanged;

      double lng = m_enviorment.GetLongitude();
      lngDirection = lng >= 0 ? LngDirection.East : LngDirection.West;
      LngValue = new LatLngValue(Math.Abs(lng));
      LngValue.PropertyChanged += LatLngValue_PropertyChanged;

      northDirection = m_enviorment.GetNorthAngle();
    }

    /// <summary>
    /// unit of lat and lng
    /// </summary>
    public LatLngType LatLngValueType
    {
      get { return latlngType; }

      set
      {
        if (value != latlngType)
        {
          latlngType = value;
          OnPropertyChanged("LatLngValueType");
        }
      }
    }

    /// <summary>
    /// time zone
    /// </summary>
    public TimeZoneInfo TimeZone 
    {
      get { return timeZone; }
      set
      {
        // No equality check, so assigning the same zone still marks the dialog changed.
        timeZone = value;
        AcceptingEnableChanged();
      }
    }

    /// <summary>
    /// latitude
    /// </summary>
    public LatLngValue LatValue { get; set; }

    /// <summary>
    /// direction of Latitude (N or S)
    /// </summary>
    public LatDirection LatDirection
    {
      get { return latDirection; }
      set
      {
        if (this.latDirection != value)
        {
          this.latDirection = value;
          this.OnPropertyChanged(PropertyUtils.GetName(() => this.LatDirection));
          AcceptingEnableChanged();
        }
      }
    }

    /// <summary>
    /// longitude
    /// </summary>
    public LatLngValue LngValue { get; set; }

    /// <summary>
    /// direction of Longitude (E or W)
    /// </summary>
    public LngDirection LngDirection
    {
      get { return lngDirection; }
      set
      {
        if (lngDirection != value)
        {
          lngDirection = value;
          OnPropertyChanged(PropertyUtils.GetPropertyName<LocationVM>(this, u => u.LngDirection));
          AcceptingEnableChanged();
        }
      }
    }

    /// <summary>
    /// north direction
    /// </summary>
    public double NorthDirection 
    {
      get { return northDirection; }
      set 
      {
        northDirection = value;
        AcceptingEnableChanged();
      }
    }
    
    /// <summary>
    /// Called when the dialog is accepted
    /// </summary>
    /// <param name="param">It will always be the same parameters passed to
    /// the dialog
    /// </param>
    public void OnDialogAccepted(Object param)
    {
      // Only the base offset in hours is stored, so daylight saving adjustments of the chosen zone
      // are not written. With no zone found for the stored offset, that offset stays.
      if (timeZone != null)
        m_enviorment.SetTimeZoneOffSet(timeZone.BaseUtcOffset.TotalHours);
      // Recombines magnitude and direction: 12.5 with South is written as -12.5.
      m_enviorment.SetLatitude(LatDirection == LatDirection.North ? LatValue.Value : -1*LatValue.Value);
      m_enviorment.SetLongitude(LngDirection == LngDirection.East ? LngValue.Value : -1*LngValue.Value);
      m_enviorment.SetNorthAngle(NorthDirection);
    }

    /// <summary>
    /// Returns true if any value has been changed
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    public bool IsAcceptingEnabled(Object param)
    {
      return isDirty;
    }

    public event EventHandler<EventArgs> IsAcceptingEnabledChanged;

    /// <summary>
    /// Called when the dialog is cancelled
    /// </summary>
    /// <param name="param">It will always be the same parameters passed to
    /// the dialog
    /// </param>
    public void OnDialogCancelled(Object param)
    {
    }

    /// <summary>
    /// Called when the dialog is shown
    /// </summary>
    /// <param name="param">It will always be the same parameters passed to
    /// the dialog
    /// </param>
    public void OnDialogShowing(Object param)
    {
    }

    
    private void LatLngValue_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      AcceptingEnableChanged();
    }

    /// <summary>
    /// marks the values as changed and notifies listeners
    /// </summary>
    private void AcceptingEnableChanged()
    {
      // The dirty flag is only set while a listener is attached, so changes made before the dialog
      // subscribes do not enable Accept.
      if (IsAcceptingEnabledChanged != null)
      {
        this.isDirty = true;
        IsAcceptingEnabledChanged(this, new EventArgs());
      }
    }

    /// <summary>
    /// Find time zone info
    /// 
    /// </summary>
    /// <param name="offset"></param>
    /// <returns></returns>
    private TimeZoneInfo FindTimeZoneInfo(double offset)
    {
      // Several zones can share an offset; the first in the system list wins, so reopening the
      // dialog may show a different zone with the same offset.
      return TimeZoneInfo.GetSystemTimeZones().Where(t => t.BaseUtcOffset.TotalHours == offset).FirstOrDefault();
    }

    /// <summary>
    /// Show Dialog
    /// </summary>
    public void ShowDialog()
    {
      var dlg = ModalDialogHost.MakeModalDialogForWinForms(this, true, false);
      dlg.Title = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LocationDialog.Title");
      Help.SetID(dlg, "dlg_GeographicLocationWindow");
      dlg.Content = new LocationWindow();
      dlg.ShowDialog();
    }
  }


  /// <summary>
  /// Holds one angle magnitude both as a decimal and as degrees, minutes and seconds; setting
  /// either form recomputes the other.
  /// </summary>
  public class LatLngValue:BaseVM
  {   
    private double degree;
    private double minute;
    private double second;
    private double value;

    public LatLngValue()
      : base("LatLngValue")
    { 
    }

    public LatLngValue(double value)
      : base("LatLngValue")
    {
      // Written to the field directly so the decimal-to-parts conversion runs once without a
      // duplicate Value notification.
      this.value = value;
      UpdateDegree();
    }

    public LatLngValue(double degree, double minute, double second)
      : base("LatLngValue")
    {
      this.degree = degree;
      this.minute = minute;
      this.second = second;
      UpdateValue();
    }

    public double Degree
    {
      get { return degree; }
      set
      {
        // Exact comparison avoids the recompute loop: setting a part updates only value, and
        // setting value updates only the part fields, never each other's setters.
        if (value!= degree)
        {
          degree = value;
          UpdateValue();
        }
      }
    }

    public double Minute
    {
      get { return minute; }
      set
      {
        if (value != minute)
        {
          minute = value;
          UpdateValue();
        }
      }
    }

    public double Second
    {
      get { return second; }
      set
      {
        if (value != second)
        {
          second = value;
          UpdateValue();
        }
      }
    }

    public double Value
    {
      get { return value; }
      set
      {
        if (this.value != value)
        {
          this.value = value;
          UpdateDegree();
        }
      }
    }

    /// <summary>
    /// Example: 12.5125 gives 12 degrees, dec 0.5125, 30 minutes, and (30.75 - 30) * 60 = 45
    /// seconds. Floor assumes a non-negative value; a negative one would yield a negative degree
    /// with positive minutes.
    /// </summary>
    private void UpdateDegree()
    {
      double val = value;
      degree = Math.Floor(val);
      double dec = val - degree;
      minute = Math.Floor(dec * 60);
      // Seconds keep the fractional remainder, so floating error may show values like 44.9999
      // rather than 45.
      second = (dec*60 - minute)*60;

      OnPropertyChanged("Degree");
      OnPropertyChanged("Minute");
      OnPropertyChanged("Second");
    }

    private void UpdateValue()
    {
      // Example: 12 + 30/60 + 45/3600 = 12.5125. Minutes or seconds of 60 or more are accepted as
      // given and simply add up.
      value = Degree + Minute / 60 + Second / 3600;
      OnPropertyChanged("Value");
    }
  }
}

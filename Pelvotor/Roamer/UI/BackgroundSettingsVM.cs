/*
 * View models for a background settings panel. Each mode pairs a name and a background style with
 * a list of colour components, and BackgroundSettingsVM holds the modes plus a command for editing
 * a component's colour. A colour change on a component raises ColorValue and ColorValueBrush, and
 * its mode turns that into a PreviewBrush change so the preview redraws. The edit command writes
 * the picked colour back through the component's ColorValue setter.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Generic;
using Microsoft.Practices.Prism.Commands;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Windows.Media;
using Color = System.Windows.Media.Color;

namespace Autodesk.Pelvotor.Roamer.UI
{
  public class BackgroundSettingModeVM : BaseVM
  {
    private ObservableCollection<BackgroundSettingComponentVM> m_subsettings;
    public BackgroundSettingModeVM(string name, 
                                    LcOpBackgroundBackgroundStyle style, 
                                    List<BackgroundSettingComponentVM> subsettings)
      : base("BackgroundSettingModeVM")
    {
      Name = name;
      Subsettings = new ObservableCollection<BackgroundSettingComponentVM>(subsettings);
      NwEnum = style;
      // Each initial component forwards its colour changes so the mode's preview is re-raised.
      foreach (var item in Subsettings)
      {
        item.PropertyChanged += Item_PropertyChanged;
      }
    }

    private void Item_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(BackgroundSettingComponentVM.ColorValue))
      {
        OnPropertyChanged(nameof(BackgroundSettingModeVM.PreviewBrush));
      }
    }

    public Brush PreviewBrush
    { 
      get
      {
        // The preview shape follows the component count. A null or empty list gives a default
        // solid brush, one component a solid colour, and two a vertical gradient at 90 degrees
        // from first to second. Four give two bands split at the middle, and any other count gives
        // null.
        if (Subsettings == null || Subsettings.Count == 0)
        {
          return new SolidColorBrush(); 
        }
        else if (Subsettings.Count == 1)
        {
          return new SolidColorBrush(Subsettings[0].ColorValue);
        }
        else if (Subsettings.Count == 2)
        {
          return new LinearGradientBrush(Subsettings[0].ColorValue, Subsettings[1].ColorValue, 90);
        }
        else if (Subsettings.Count == 4)
        {
          GradientStopCollection collection = new GradientStopCollection();
          // Stops at 0.49 and 0.51 make a near-hard edge at mid-height: the top half fades from
          // the first to the second colour, the bottom half from the third to the fourth.
          collection.Add(new GradientStop(Subsettings[0].ColorValue, 0));
          collection.Add(new GradientStop(Subsettings[1].ColorValue, 0.49));
          collection.Add(new GradientStop(Subsettings[2].ColorValue, 0.51));
          collection.Add(new GradientStop(Subsettings[3].ColorValue, 1));
          var brush = new LinearGradientBrush(collection, new System.Windows.Point(0, 0), new System.Windows.Point(0, 1));
          return brush;
        }
        return null;
      }
    }  
    public string Name { get; set; }
    public ObservableCollection<BackgroundSettingComponentVM> Subsettings 
    {
      get
      {
        return m_subsettings;
      }
      set
      {
        m_subsettings = value;
        OnPropertyChanged(nameof(BackgroundSettingModeVM.Subsettings));
      } 
    }
    public LcOpBackgroundBackgroundStyle NwEnum { get; set; }
    /// <summary>
    /// WPF shows this name when the mode is displayed as plain text.
    /// </summary>
    public override string ToString()
    {
      return Name;
    }
  }

  public class BackgroundSettingComponentVM : BaseVM
  {
    private Color m_color;
    public BackgroundSettingComponentVM(string name, Color color)
      : base("BackgroundSettingComponentVM")
    {
      Name = name;
      ColorValue = color;
    }
    
    public string Name { get; set; }
    public Color ColorValue 
    {
      get 
      {
        return m_color;
      }
      set
      {
        // ColorValueBrush is derived from the colour, so both are raised.
        m_color = value;
        OnPropertyChanged(nameof(BackgroundSettingComponentVM.ColorValue));
        OnPropertyChanged(nameof(BackgroundSettingComponentVM.ColorValueBrush));
      }
    }
    public Brush ColorValueBrush 
    {
      get
      {
        return Converts.BrushFromColor(ColorValue);
      }
      set
      {
        // Takes only the RGB of a SolidColorBrush, dropping alpha, and routes it through the
        // Pelvotor colour type like the edit command does.
        var brush = value as SolidColorBrush;
        ColorValue = Converts.ColorFromNwColor(Autodesk.Pelvotor.Api.Color.FromByteRGB(brush.Color.R, brush.Color.G, brush.Color.B));
      }
    }
  }

  public class BackgroundSettingsVM : BaseVM
  {
    private ObservableCollection<BackgroundSettingModeVM> m_value = new ObservableCollection<BackgroundSettingModeVM>();

    private DelegateCommand<object> m_editColorCommand;

    public BackgroundSettingsVM()
      : base("BackgroundSettingsVM")
    {
    }
    public ObservableCollection<BackgroundSettingModeVM> Settings
    {
      get
      {
        return m_value;
      }
      set
      {
        m_value = value;
        OnPropertyChanged("Settings");
      }
    }
    /// <summary>
    /// Read from the environment manager on each access; nothing here raises a change for it.
    /// </summary>
    public bool SunOn => LcReEnvironmentManager.Instance().IsProteinEnvironmentShown();
    public DelegateCommand<object> EditColorCommand
    {
      get
      {
        if (m_editColorCommand == null)
        {
          // Created once on first read; it can always execute and ignores parameters that are not
          // a colour component.
          m_editColorCommand = new DelegateCommand<object>(
                                      o => 
                                        {
                                        if (o is BackgroundSettingComponentVM component)
                                          {
                                            var dialog = new ColorDialog();
                                            dialog.FullOpen = true;
                                            // The dialog opens at the component's current colour
                                            // with the saved custom colours loaded; custom colour
                                            // choices are saved back only when the user confirms.
                                            Gui.Generic.CustomColorUtils.SetCustomColors(dialog);
                                            dialog.Color = System.Drawing.Color.FromArgb(component.ColorValue.A, component.ColorValue.R, component.ColorValue.G, component.ColorValue.B);
                                            if (dialog.ShowDialog() == DialogResult.OK)
                                            {
                                              // Only RGB is taken from the dialog; the colour goes
                                              // through the Pelvotor colour type before becoming
                                              // a WPF colour.
                                              component.ColorValue = Converts.ColorFromNwColor(Autodesk.Pelvotor.Api.Color.FromByteRGB(dialog.Color.R, dialog.Color.G, dialog.Color.B));
                                              Gui.Generic.CustomColorUtils.SaveCustomColorSelections(dialog);
                                            }
                                          }
                                        }, o => true);
        }
        return m_editColorCommand;
      }
    }
  }
}

/*
 * Edits a document's background. The dialog builds one mode entry per background style (plain,
 * graduated, horizon), and each entry holds the colour components that style uses. Those colours
 * come from the document's current background, or from defaults when there is none. Reset fills
 * the entries and picks the selected one. OK and Apply both hand the selected entry to
 * SetBackground, which writes its style and colours back under an edit lock. Converts maps between
 * WPF colours (bytes 0–255) and API colours (0–1) in both directions.
 */
namespace Autodesk.Pelvotor.Roamer.UI
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Media;
  using Api = Autodesk.Pelvotor.Api;
  using Gui = Autodesk.Pelvotor.Gui;
  using LcUi = Autodesk.Pelvotor.Gui.Common;
  using NwInterop = Autodesk.Pelvotor.Api.Interop;

  /// <summary>
  /// Interaction logic for BackgroundSettingsDialog.xaml
  /// </summary>
  public partial class BackgroundSettingsDialog : LcUi.View.OKCancelDialog
  {
    public BackgroundSettingsVM Settings;
    /// <summary>
    /// The document whose background element is read at construction and written on OK or Apply.
    /// </summary>
    PelvoTor.clr.LcOwDocument m_state;

    public BackgroundSettingsDialog(PelvoTor.clr.LcOwDocument state)
    {
      Settings = new BackgroundSettingsVM();
      m_state = state;
      // DataContext is set before InitializeComponent so that bindings created by the markup see
      // the view model from the start.
      DataContext = Settings;
      Title = PelvoTor.clr.LcUResource.FindString("RoamerGUI_BackgroundSettings", "Background Settings");
      this.InitializeComponent();

      // Get may return null; the ?. then yields null settings, which Reset treats as "use
      // defaults".
      var current_backgroundSettings = Api.Interop.LcOpBackgroundElement.Get(m_state)?.GetSettings();
      // Reset must run after InitializeComponent because it reads and sets BackgroundMode, a named
      // element created there.
      Reset(current_backgroundSettings);
    }

    void Reset(Api.Interop.LcOpBackground bg) {
      // Read before the entries are cleared, so that a reset to defaults can restore the user's
      // current choice.
      var prev_index = this.BackgroundMode.SelectedIndex;

      // The entries are rebuilt from scratch each time. The order of the three Adds fixes Plain at
      // 0, Graduated at 1 and Horizon at 2, which the style-to-index mapping below relies on.
      Settings.Settings.Clear();

      Settings.Settings.Add(new BackgroundSettingModeVM(
        PelvoTor.clr.LcUResource.FindString("RoamerGUI.Background.Plain", "Plain*"),
        Api.Interop.LcOpBackgroundBackgroundStyle.eLcOpBackgroundBackgroundStylePlain,
        new List<BackgroundSettingComponentVM>() {
          new BackgroundSettingComponentVM(
              PelvoTor.clr.LcUResource.FindString("RoamerGUI.Background.Colour", "Color*"),
              GetColorFromNw(bg, Api.Interop.LcOpBackgroundColorIndex.eLcOpBackgroundColorIndexPlain)
          )
        }
      ));

      Settings.Settings.Add(new BackgroundSettingModeVM(
        PelvoTor.clr.LcUResource.FindString("RoamerGUI.Background.Graduated", "Graduated*"),
        Api.Interop.LcOpBackgroundBackgroundStyle.eLcOpBackgroundBackgroundStyleGraduated,
        new List<BackgroundSettingComponentVM>() {
          new BackgroundSettingComponentVM(
              PelvoTor.clr.LcUResource.FindString("RoamerGUI.Background.TopColour", "Top Color*"),
              GetColorFromNw(bg, Api.Interop.LcOpBackgroundColorIndex.eLcOpBackgroundColorIndexGraduatedTop)
          ),
          new BackgroundSettingComponentVM(
              PelvoTor.clr.LcUResource.FindString("RoamerGUI.Background.BottomColour", "Bottom Color*"),
              GetColorFromNw(bg, Api.Interop.LcOpBackgroundColorIndex.eLcOpBackgroundColorIndexGraduatedBottom)
          )
        }
      ));

      // Horizon has four components, in the order sky, horizon sky, horizon ground, ground.
      // SetBackground reads them back by position in that same order.
      Settings.Settings.Add(new BackgroundSettingModeVM(
        PelvoTor.clr.LcUResource.FindString("RoamerGUI.Background.Horizon", "Horizon*"),
        Api.Interop.LcOpBackgroundBackgroundStyle.eLcOpBackgroundBackgroundStyleHorizon,
        new List<BackgroundSettingComponentVM>() {
          new BackgroundSettingComponentVM(
              PelvoTor.clr.LcUResource.FindString("RoamerGUI.Background.SkyColour", "Sky Color*"),
              GetColorFromNw(bg, Api.Interop.LcOpBackgroundColorIndex.eLcOpBackgroundColorIndexHorizonSky)
          ),
          new BackgroundSettingComponentVM(
              PelvoTor.clr.LcUResource.FindString("RoamerGUI.Background.HorizonSkyColour", "Horizon Color*"),
              GetColorFromNw(bg, Api.Interop.LcOpBackgroundColorIndex.eLcOpBackgroundColorIndexHorizonHorizonSky)
          ),
          new BackgroundSettingComponentVM(
              PelvoTor.clr.LcUResource.FindString("RoamerGUI.Background.HorizonGroundColour", "Horizon Ground Color*"),
              GetColorFromNw(bg, Api.Interop.LcOpBackgroundColorIndex.eLcOpBackgroundColorIndexHorizonHorizonGround)
          ),
          new BackgroundSettingComponentVM(
              PelvoTor.clr.LcUResource.FindString("RoamerGUI.Background.GroundColour", "Ground Color*"),
              GetColorFromNw(bg, Api.Interop.LcOpBackgroundColorIndex.eLcOpBackgroundColorIndexHorizonGround)
          )
        }
      ));

      if (bg != null) {
        var style = bg.GetStyle();
        // Maps the stored style to its entry's position; an unrecognised style falls back to Plain
        // at 0.
        this.BackgroundMode.SelectedIndex = style == Api.Interop.LcOpBackgroundBackgroundStyle.eLcOpBackgroundBackgroundStyleHorizon ? 2
          : style == Api.Interop.LcOpBackgroundBackgroundStyle.eLcOpBackgroundBackgroundStyleGraduated ? 1
          : style == Api.Interop.LcOpBackgroundBackgroundStyle.eLcOpBackgroundBackgroundStylePlain ? 0
          : 0;
      } else {
        // With no background (the document had none, or the Reset button was used), the previous
        // selection is kept. -1 means nothing was selected yet, as on the first call, so Plain is
        // chosen.
        this.BackgroundMode.SelectedIndex = prev_index == -1 ? 0 : prev_index;
      }
    }

    /// <summary>
    /// Reloads every colour from defaults while keeping the chosen mode; nothing reaches the
    /// document until OK or Apply.
    /// </summary>
    private void ResetButton_Click(object sender, RoutedEventArgs e)
    {
      Reset(null);
    }

    /// <summary>
    /// Writes only the colour slots of the chosen style; slots of other styles keep whatever the
    /// document already holds. Subsettings is read by position, so it must follow the component
    /// order built in Reset.
    /// </summary>
    public static void SetBackground(PelvoTor.clr.LcOwDocument state, BackgroundSettingModeVM modevm) {
      // The lock is scoped to the using block and released when the block ends, including when an
      // exception leaves it.
      using (var opLock = new PelvoTor.clr.LcOpAutoLock(NwInterop.LcOpBackgroundElement.GetClass(), state)) {
        var edit_bg = NwInterop.LcOpBackgroundElement.Edit(state, opLock.opLcOpLock());

        // When Edit yields null, nothing is written and the method returns quietly.
        if (edit_bg != null) {
          var bg = edit_bg.EditSettings();

          bg.SetStyle(modevm.NwEnum);

          if (modevm.NwEnum == NwInterop.LcOpBackgroundBackgroundStyle.eLcOpBackgroundBackgroundStylePlain)
          {
            bg.SetColor(NwInterop.LcOpBackgroundColorIndex.eLcOpBackgroundColorIndexPlain,
              Roamer.UI.Converts.NwColorFromColor(modevm.Subsettings[0].ColorValue));
          }
          else if (modevm.NwEnum == NwInterop.LcOpBackgroundBackgroundStyle.eLcOpBackgroundBackgroundStyleGraduated)
          {
            bg.SetColor(NwInterop.LcOpBackgroundColorIndex.eLcOpBackgroundColorIndexGraduatedTop,
              Roamer.UI.Converts.NwColorFromColor(modevm.Subsettings[0].ColorValue));
            bg.SetColor(NwInterop.LcOpBackgroundColorIndex.eLcOpBackgroundColorIndexGraduatedBottom,
              Roamer.UI.Converts.NwColorFromColor(modevm.Subsettings[1].ColorValue));
          }
          else if (modevm.NwEnum == NwInterop.LcOpBackgroundBackgroundStyle.eLcOpBackgroundBackgroundStyleHorizon)
          {
            bg.SetColor(NwInterop.LcOpBackgroundColorIndex.eLcOpBackgroundColorIndexHorizonSky,
              Roamer.UI.Converts.NwColorFromColor(modevm.Subsettings[0].ColorValue));
            bg.SetColor(NwInterop.LcOpBackgroundColorIndex.eLcOpBackgroundColorIndexHorizonHorizonSky,
              Roamer.UI.Converts.NwColorFromColor(modevm.Subsettings[1].ColorValue));
            bg.SetColor(NwInterop.LcOpBackgroundColorIndex.eLcOpBackgroundColorIndexHorizonHorizonGround,
              Roamer.UI.Converts.NwColorFromColor(modevm.Subsettings[2].ColorValue));
            bg.SetColor(NwInterop.LcOpBackgroundColorIndex.eLcOpBackgroundColorIndexHorizonGround,
              Roamer.UI.Converts.NwColorFromColor(modevm.Subsettings[3].ColorValue));
          }
        }
      }
    }

    static Color GetColorFromNw(Api.Interop.LcOpBackground bg, NwInterop.LcOpBackgroundColorIndex c) {
      // Without a background object, each slot gets the API default for that index, which is how
      // Reset(null) shows defaults.
      var nw_color = bg != null ? bg.GetColor(c) : NwInterop.LcOpBackground.GetDefaultColor(c);
      return Roamer.UI.Converts.ColorFromNwColor(nw_color);
    }

    protected override void OnOK()
    {
      // The selected entry carries both the style and its edited colours; Apply below performs the
      // same write.
      SetBackground(m_state, this.BackgroundMode.SelectedItem as BackgroundSettingModeVM);
    }

    protected override void OnApply()
    {
      SetBackground(m_state, this.BackgroundMode.SelectedItem as BackgroundSettingModeVM);
    }
  }

  public static class Converts {
    /// <summary>
    /// Brushes from colors
    /// </summary>
    /// <param name="color"></param>
    /// <returns></returns>
    public static SolidColorBrush BrushFromColor(Color color) {
      return new SolidColorBrush(color);
    }

    /// <summary>
    /// System.Windows.Media.Color (0 - 255) to Pelvotor Color (0 - 1)
    /// </summary>
    /// <param name="color"></param>
    /// <returns></returns>
    public static Api.Color NwColorFromColor(Color color) {
      // Only R, G and B are passed, so the alpha channel of the WPF colour is not carried over.
      return Api.Color.FromByteRGB(color.R, color.G, color.B);
    }

    /// <summary>
    /// Pelvotor Color (0 - 1) to System.Windows.Media.Color (0 - 255)
    /// </summary>
    /// <param name="nw_color"></param>
    /// <returns></returns>
    public static Color ColorFromNwColor(Api.Color nw_color) {
      // Scales 0–1 to 0–255 using Math.Round's default to-even rounding: 0.5 gives 127.5, which
      // rounds to 128, and 1.0 gives 255.
      byte r = (byte)Math.Round(nw_color.R * 255);
      byte g = (byte)Math.Round(nw_color.G * 255);
      byte b = (byte)Math.Round(nw_color.B * 255);
      return Color.FromRgb(r, g, b);
    }
  }
}

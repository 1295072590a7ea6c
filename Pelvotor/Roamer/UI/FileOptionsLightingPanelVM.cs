/*
 * Holds the lighting settings for a file options panel: a global ambient colour edited through one
 * intensity slider, two headlight values held as percentages, and whether the scene lights section
 * is shown. The constructor fixes every input, and the slider setter rebuilds the colour from the
 * stored original on each move. Setters raise PropertyChanged only when the value differs, and a
 * colour change is announced only under the name GlobalAmbientSlider.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.VM;
using System.Windows;

namespace Autodesk.Pelvotor.Roamer.UI
{
  // ------------------------------------------------------------------------------
  public class FileOptionsLightingPanelVM : BaseVM
  {
    // ......................................................................
    public FileOptionsLightingPanelVM(Color global_ambient, double headlight_ambient, double headlight_intensity, int num_lights, bool ambient_is_black)
      : base("FileOptionsLightingPanelVM")
    {
      // The colour at construction is kept as the base that every slider move scales, so repeated
      // moves don't compound rounding.
      m_orig_global_ambient_color =
        m_global_ambient_color = global_ambient;
      // Headlight fractions are stored as percentages, e.g. 0.35 becomes 35, and both properties
      // return percentages rather than fractions.
      m_headlight_ambient_percent = headlight_ambient * 100;
      m_headlight_intensity_percent = headlight_intensity * 100;
      m_num_lights = num_lights;
      m_ambient_is_black = ambient_is_black;
    }

    // ......................................................................
    private Color m_global_ambient_color;
    /// <summary>
    /// Never reassigned after construction, so each slider move scales from the loaded colour.
    /// </summary>
    private Color m_orig_global_ambient_color;

    /// <summary>
    /// These two values feed only SceneLightsVisibility and are set only here, so that visibility
    /// stays fixed and raises no event.
    /// </summary>
    private int m_num_lights;
    private bool m_ambient_is_black;

    // ......................................................................
    public double GlobalAmbientSlider
    {
      // The slider shows mean channel intensity times 1000, e.g. channels 0.2, 0.4, 0.6 average to
      // 0.4 and display 400.
      get => GetIntensity(m_global_ambient_color) * 1000;

      set
      {
        // The test uses the derived mean intensity with exact double equality, so a value equal to
        // the current intensity changes nothing.
        if (value != GlobalAmbientSlider)
        {
          // .................................
          var intensity = value / 1000.0;
          var intensity_prev = GetIntensity(m_orig_global_ambient_color);

          // A black starting colour can't be scaled, so a grey is built from the slider value
          // instead.
          if (intensity_prev == 0)
          {
            // For example, slider 300 gives 0.3 on all three channels.
            var grey = intensity;

            m_global_ambient_color = new Color(grey, grey, grey);
          }
          else
          {
            // Otherwise hue is kept by scaling the original colour: with original intensity 0.4
            // and slider 200, the factor is 0.2 / 0.4 = 0.5.
            m_global_ambient_color = m_orig_global_ambient_color * (intensity / intensity_prev);
          }

          // GlobalAmbientColor raises no event of its own, so bindings to it see the new colour
          // only if they also track GlobalAmbientSlider.
          OnPropertyChanged("GlobalAmbientSlider");
        }
      }
    }

    // ......................................................................
    public Color GlobalAmbientColor => m_global_ambient_color;

    private double m_headlight_ambient_percent;

    // ......................................................................
    public double HeadlightAmbientPercent
    {
      get => m_headlight_ambient_percent;

      set
      {
        // Exact equality, so writing the current value raises no event.
        if (value != m_headlight_ambient_percent)
        {
          m_headlight_ambient_percent = value;
          OnPropertyChanged("HeadlightAmbientPercent");
        }
      }
    }

    private double m_headlight_intensity_percent;

    // ......................................................................
    public double HeadlightIntensityPercent
    {
      get => m_headlight_intensity_percent;

      set
      {
        if (value != m_headlight_intensity_percent)
        {
          m_headlight_intensity_percent = value;
          OnPropertyChanged("HeadlightIntensityPercent");
        }
      }
    }

    // ......................................................................
    public Visibility SceneLightsVisibility =>
      (m_num_lights > 0 || !m_ambient_is_black) ?
        Visibility.Visible : Visibility.Collapsed;

    // ......................................................................
    private double GetIntensity(Color color)
    {
      // An unweighted mean of the three channels, so a pure red of 0.9 counts as 0.3.
      return (color.R + color.G + color.B) / 3.0;
    }

    // ......................................................................
    private bool IsUnitInterval(double value)
    {
      return value >= 0.0 && value <= 1.0;
    }
  }
}

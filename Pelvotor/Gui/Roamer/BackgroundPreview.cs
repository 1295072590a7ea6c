using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Roamer
{
  /// <summary>
  /// A control to generate a preview image of the background.
  /// </summary>
  public class BackgroundPreview : PictureBox
  {
    private Bitmap m_bitmap;
    /// <summary>
    /// Until a setter is called, each colour is the default Color, which interpolates as black.
    /// </summary>
    private Color m_color_1;
    private Color m_color_2;
    private Color m_color_3;
    private Color m_color_4;
    private LcOpBackgroundBackgroundStyle m_mode;

    /// <summary>
    /// Constructs a new instance of <see cref="BackgroundPreview"/>.
    /// </summary>
    public BackgroundPreview()
    {
      BorderStyle = BorderStyle.FixedSingle;
      // One pixel wide and 128 rows tall; Stretch scales this column to fill the control, so only
      // the vertical colour changes show.
      m_bitmap = new Bitmap(1, 128, PixelFormat.Format24bppRgb);
      BackgroundImage = m_bitmap;
      BackgroundImageLayout = ImageLayout.Stretch;
      AutoSize = false;
      Size = new Size(100, 100);
    }

    /// <summary>
    /// Regenerates the preview image.
    /// </summary>
    private void Regenerate()
    {
      Graphics g = Graphics.FromImage(m_bitmap);
      // For any other mode the bitmap keeps its previous pixels.
      switch (m_mode)
      {
        case LcOpBackgroundBackgroundStyle.eLcOP_BACKGROUND_BG_SINGLE:
          Gradient(0, 128, m_color_1, m_color_1);
          break;
        case LcOpBackgroundBackgroundStyle.eLcOP_BACKGROUND_BG_GRADIENT:
          Gradient(0, 128, m_color_1, m_color_2);
          break;
        case LcOpBackgroundBackgroundStyle.eLcOP_BACKGROUND_BG_QUAD_GRADIENT:
          // Each gradient fills one 64-row half. Row 0 is the top of the bitmap.
          Gradient(0, 64, m_color_1, m_color_2);
          Gradient(64, 128, m_color_3, m_color_4);
          break;
      }
      // The bitmap is changed in place, so the control must be told to repaint.
      Invalidate();
    }

    /// <summary>
    /// The lower colour.
    /// </summary>
    public Color Color1
    {
      set
      {
        m_color_1 = value; Regenerate();
      }
    }

    /// <summary>
    /// The upper colour.
    /// </summary>
    public Color Color2
    {
      set
      {
        m_color_2 = value; Regenerate();
      }
    }

    /// <summary>
    /// The lower colour on the back.
    /// </summary>
    public Color Color3
    {
      set
      {
        m_color_3 = value; Regenerate();
      }
    }
 
    /// <summary>
    /// The upper colour on the back.
    /// </summary>
    public Color Color4
    {
      set
      {
        m_color_4 = value; Regenerate();
      }
    }

    /// <summary>
    /// The background mode.
    /// </summary>
    public LcOpBackgroundBackgroundStyle Mode
    {
      set
      {
        // Each setter redraws the whole column at once, so colours and mode can be set in any
        // order.
        m_mode = value; Regenerate();
      }
    }

    /// <summary>
    /// Generates a column of pixels between two colours.
    /// </summary>
    /// <param name="y1">The lower height.</param>
    /// <param name="y2">The upper height.</param>
    /// <param name="c1">The colour at the lower height.</param>
    /// <param name="c2">The colour at the upper height.</param>
    private void Gradient(int y1, int y2, Color c1, Color c2)
    {
      {
        for (int y = y1; y < y2; y++)
        {
          // f runs from 0 up to but never reaching 1, so c2 is never drawn exactly: over rows 0 to
          // 128 the last row gets f = 127/128.
          Color c = InterpColor(c1, c2, (float)(y - y1) / (float)(y2 - y1));
          m_bitmap.SetPixel(0, y, c);
        }
      }
    }

    /// <summary>
    /// Finds an intermediate colour.
    /// </summary>
    /// <param name="c1">The first colour.</param>
    /// <param name="c2">The second colour.</param>
    /// <param name="f">Interpolation factor (0.0 to 1.0).</param>
    /// <returns>The interpolated colour.</returns>
    private Color InterpColor(Color c1, Color c2, float f)
    {
      int r1 = c1.R;
      int g1 = c1.G;
      int b1 = c1.B;
      int r2 = c2.R;
      int g2 = c2.G;
      int b2 = c2.B;
      // Each channel stays between its two endpoints, so the result is always in 0 to 255. The
      // cast truncates, and the three-argument overload makes the colour fully opaque whatever the
      // inputs' alpha.
      return Color.FromArgb(
        (int)(r1 + f * (r2 - r1)),
        (int)(g1 + f * (g2 - g1)),
        (int)(b1 + f * (b2 - b1)));
    }
  }
}

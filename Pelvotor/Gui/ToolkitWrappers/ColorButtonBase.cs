/*
 * Colour picker button whose user-colour popup mirrors the application's stored custom colours:
 * the constructor hooks the popup container's events, opening loads the stored packed integers
 * into the palette, and closing packs the palette back and saves it.
 */
namespace Autodesk.Pelvotor.Gui.ToolkitWrappers
{
  using LcUResource = PelvoTor.clr.LcUResource;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using Api.Interop;
  using Syncfusion.Windows.Forms;
  using Syncfusion.Windows.Forms.ColorUIControl;


  /// <summary>
  /// Custom colour picker button.
  /// </summary>
  public class ColorButtonBase : ColorPickerButton
  {
    public ColorButtonBase()
    {
      Text = string.Empty;

      int twoEms = LogicalToDeviceUnits(14);
      // Width fits two scaled 14-unit blocks plus twice the container's horizontal padding.
      int wid = twoEms * 2 + Autodesk.Pelvotor.Gui.Physical.PhysControl.ContainerPadding.Horizontal * 2;

      Size = new Size(wid, LogicalToDeviceUnits(Height));

      SelectedAsBackcolor = true;
      ColorGroups = ColorUIGroups.UserColors;
      ColorUI.UserTabName = LcUResource.FindString("RoamerGUI.ColourPicker.UserTabName", "Color Selection");
      ColorUI.UserColorsStretchOnResize = true;
      ColorUI.ShowUserSelectionColors = true;

      PopupControlContainer popparent = ColorUI.Parent as PopupControlContainer;
      // Hooking the popup container refreshes the palette on every open and saves it on every
      // close.
      popparent.BeforePopup += new CancelEventHandler(PopParent_BeforePopup);
      popparent.BeforeCloseUp += new CancelEventHandler(PopParent_BeforeCloseUp);
    }

    /// <summary>
    /// Before the popup appears, restore the custom colours to the values
    /// stored in the application.
    /// </summary>
    private void PopParent_BeforePopup(object sender, CancelEventArgs e)
    {
      var cols = Autodesk.Pelvotor.Api.Application.GetCustomColors();
      var coll = ColorUI.UserCustomColors;

      for (var i = 0; i < coll.Count; ++i)
      {
        // Stops when the application holds fewer colours than the palette; the remaining slots
        // keep their current colours.
        if (i >= cols.Length)
          break;

        var rgb = cols[i];
        var b = rgb & 0xFF;
        var g = (rgb & 0x00FF00) >> 8;
        var r = (rgb & 0xFF0000) >> 16;

        // Low byte becomes red and the third byte blue, forced opaque; e.g. 0xFF8000 gives R=0,
        // G=0x80, B=0xFF.
        Color col = Color.FromArgb(255, b, g, r);
        coll[i] = col;
      }
    }

    /// <summary>
    /// Before the popup closes, set the latest values into the application.
    /// </summary>
    private void PopParent_BeforeCloseUp(object sender, CancelEventArgs e)
    {
      // Starting from the stored array keeps entries beyond the palette's size unchanged when
      // saved.
      var cols = Autodesk.Pelvotor.Api.Application.GetCustomColors();
      var coll = ColorUI.UserCustomColors;

      for (var i = 0; i < coll.Count; ++i)
      {
        if (i >= cols.Length)
          break;

        var col = coll[i];
        // Reverses the load packing so colours survive a round trip; alpha is dropped.
        int rgb = (int)col.R | ((int)col.G << 8) | ((int)col.B << 16);
        cols[i] = rgb;
      }

      Autodesk.Pelvotor.Api.Application.SetCustomColors(cols);
    }
  }
}

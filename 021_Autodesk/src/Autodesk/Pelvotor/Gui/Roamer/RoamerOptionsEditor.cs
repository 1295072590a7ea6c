// RoamerOptionsEditor, moved verbatim out of ToolCommands.cs: the measure, grids and navigation
// commands open the options editor through it, and ToolCommands stays out of the build until the 010
// dialogs it opens are in.
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.OdViewDll;
using Pelvotor.Options.UI;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
  public static class RoamerOptionsEditor
  {
    public enum OptionsMode
    {
      eNORMAL,
      eADVANCED,
      eADVANCED_IF_SHIFT
    };


    /// <summary>
    /// Remembers the options page shown last, so a launch with no path reopens the same page.
    /// </summary>
    static string s_last_path;

    public static void Launch(string path,
                              OptionsMode advancedFlag)
    {
      // eADVANCED_IF_SHIFT is resolved here from the live modifier keys, so advanced mode depends
      // on Shift being held at the moment of launch.
      bool advanced = advancedFlag == OptionsMode.eADVANCED;

      if ( advancedFlag == OptionsMode.eADVANCED_IF_SHIFT )
      {
        advanced = ( System.Windows.Forms.Control.ModifierKeys &
                     System.Windows.Forms.Keys.Shift ) != 0;
      }

      EditFlags flags = advanced ? EditFlags.eADVANCED_OPTIONS : EditFlags.eNONE;

      if ( string.IsNullOrEmpty( path ) )
      {
        path = s_last_path;
      }

      OptionsEditor oe =
        OptionsEditor.Create( path, flags );
      var result = DialogHelper.ShowModal( oe );
      // Global options are saved only on a true result; cancelling does not save them.
      if ( result == true )
      {
        LcOpRegistry.SaveGlobalOptions();
      }

      // The path is recorded whatever the dialog result, so a cancelled session still sets the
      // page for the next launch.
      s_last_path = oe.CurrentPath;

      // The kernel update runs after every launch, whether or not options were saved.
      Bridge.DoKernelUpdate();
    }
  }
}

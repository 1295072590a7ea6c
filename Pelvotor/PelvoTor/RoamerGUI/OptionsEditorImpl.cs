/*
 * Shows the global options editor modally, in advanced mode for expert launches or, in magic mode,
 * when Shift is held; saves options only on OK, then updates the kernel either way.
 */
using PelvoTor.Gui;
using PelvoTor.CommonGUI.OptionsEditor;
using PelvoTor.OdViewDll;
using System.Windows.Forms;

namespace PelvoTor.RoamerGUI
{
  public class OptionsEditorImpl : OdViewDll.GlobalOptionsHook
  {
    override public void Launch( string path, eOptionsMode advancedFlag )
    {
      bool editState = (advancedFlag == eOptionsMode.modeExpert);
      if( advancedFlag == eOptionsMode.modeMagic )
      {
        // Magic mode decides from the keyboard at launch: Shift held means advanced.
        editState = ((Control.ModifierKeys & Keys.Shift) != 0);
      }

      EditFlags flags = editState ? EditFlags.AdvancedMode : 0;
      OptionsEditorDlg dlg = OptionsEditorDlg.CreateDlg( path, Gui.ToolkitWrappers.NWForm.ApplicationMainWnd, 
                                                          flags, Bridge.DoKernelUpdate,
                                                          MainWindow.RegisterRoamerOptionControls );
      if( dlg.ShowModal() == Gui.Interface.NWDialogResult.idOK )
      {
        clr.LcOpRegistry.SaveGlobalOptions();
      }

      // Runs after a cancel too.
      Bridge.DoKernelUpdate( );
    }
  }
}

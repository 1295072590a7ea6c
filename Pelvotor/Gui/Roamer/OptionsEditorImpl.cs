/*
 * Opens the modal global options dialog at the given path and decides from the mode whether
 * advanced options are visible. Global options are saved only when the dialog returns OK.
 */
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.OptionsEditor;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Autodesk.Pelvotor.OdViewDll;
using System.Windows.Forms;


namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    public class OptionsEditorImpl : GlobalOptionsHook
    {
        public override void Launch(string path, eOptionsMode advancedFlag)
        {
            bool shiftPressed = advancedFlag == eOptionsMode.SHOW_ADVANCED_VISIBLE;
            // Only in this mode does the live Shift key state at launch decide. Every other mode
            // keeps the value set just above from SHOW_ADVANCED_VISIBLE.
            if (advancedFlag == eOptionsMode.ADVANCED_ON_SHIFT)
            {
                shiftPressed = (Control.ModifierKeys & Keys.Shift) != 0;
            }
            EditFlags editFlags = (shiftPressed) ? EditFlags.eADVANCED_OPTIONS : EditFlags.eNONE;

            OptionsEditorDlg optionsEditorDlg = OptionsEditorDlg.CreateDlg(path, NWForm.ApplicationMainWnd, editFlags, Bridge.DoKernelUpdate, MainWindow.RegisterRoamerOptionControls);

            if (optionsEditorDlg.ShowModal() == NWDialogResult.OK)
            {
                LcOpRegistry.SaveGlobalOptions();
            }
            // Runs after both OK and any other result, so the update happens even when nothing was
            // saved.
            Bridge.DoKernelUpdate();
        }

    }
}

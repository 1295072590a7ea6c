// The program's own missing class InsertSheetCommand (no file held it): the add-in command
// "InsertSheetCommand.Pelvotor" (a plug-in id, Name.DeveloperId, which the main window registers as a
// command) that the sheet browser's view model wraps (MultiSheetVM.InsertCommand); without it the view
// model cannot be built. Written from that caller and its name: sheets and models come into the document
// by appending their files, so it runs the main window's File Append command and takes its state.
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Command;

namespace Autodesk.Pelvotor.MultiSheet
{
    [Plugin("InsertSheetCommand", "Pelvotor", DisplayName = "Insert Sheets and Models (non-localized)")]
    [AddInPlugin(AddInLocation.None)]
    public class InsertSheetCommand : AddInPlugin
    {
        private const string AppendCommandId = "RoamerGUI_FILE_APPEND";

        public override int Execute(params string[] parameters)
        {
            var append = CommandManager.FindCommand(AppendCommandId) as ToggleCommand;
            append?.Execute(append, LcUCIPExecutionContext.UserInterface);
            return 0;
        }

        public override CommandState CanExecute()
        {
            var append = CommandManager.FindCommand(AppendCommandId) as ToggleCommand;
            return new CommandState(append != null && append.CanExecute(append, out _, out _));
        }
    }
}

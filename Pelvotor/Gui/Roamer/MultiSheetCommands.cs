/*
 * Handles four sheet-navigation commands (first, previous, next, last) for the main document, each
 * as an OnExecute and CanExecute pair. Every handler reads DocumentInfo afresh from
 * Application.MainDocument and treats Children as the ordered list of sheets, casting entries to
 * SheetInfo. It finds the current position by passing CurrentSheetId to IndexOfSheetId. OnExecute
 * handlers pick an end entry or a neighbouring entry and pass its Id to TrySetActiveSheet.
 * CanExecute handlers set command.Enabled so that a command is on only when running it would move
 * to another sheet. The methods keep no state of their own between calls.
 */
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    public class MultiSheetCommands : NWCommandHandler
    {
        public void RoamerGUI_FIRST_SHEET_OnExecute(ToggleCommand command)
        {
            // Jumps to index 0 without checking the current sheet. The Count check keeps
            // Children[0] in range when the document has no sheets.
            DocumentInfo documentInfo = Autodesk.Pelvotor.Api.Application.MainDocument. DocumentInfo;
            if(documentInfo != null && 
                documentInfo.Children.Count > 0 )
            {
                SheetInfo sheetInfo =(SheetInfo)documentInfo.Children[0];
                Autodesk.Pelvotor.Api.Application.MainDocument.TrySetActiveSheet(sheetInfo.Id);
            }
        }

        public void RoamerGUI_FIRST_SHEET_CanExecute(ToggleCommand command)
        {
            DocumentInfo documentInfo = Autodesk.Pelvotor.Api.Application.MainDocument.DocumentInfo;
            if (documentInfo != null)
            {
                // Enabled only when the current sheet comes after the first one. Index 0, or any
                // negative result from IndexOfSheetId, disables the command.
                int index = documentInfo.IndexOfSheetId(documentInfo.CurrentSheetId);
                if (index > 0)
                {
                    command.Enabled = true;
                    return;
                }
            }
            command.Enabled = false;
        }

        public void RoamerGUI_PREVIOUS_SHEET_OnExecute(ToggleCommand command)
        {
            DocumentInfo documentInfo = Autodesk.Pelvotor.Api.Application.MainDocument.DocumentInfo;
            if (documentInfo != null &&
                documentInfo.Children.Count > 0  )
            {
                int index = documentInfo.IndexOfSheetId(documentInfo.CurrentSheetId);
                if (index > 0)
                {
                    // The guard above keeps index-1 at 0 or more. For example, if the current
                    // sheet is at index 2, Children[1] becomes active.
                    SheetInfo sheetInfo = (SheetInfo)documentInfo.Children[index-1];
                    Autodesk.Pelvotor.Api.Application.MainDocument.TrySetActiveSheet(sheetInfo.Id);
                }
            }
        }

        public void RoamerGUI_PREVIOUS_SHEET_CanExecute(ToggleCommand command)
        {
            DocumentInfo documentInfo = Autodesk.Pelvotor.Api.Application.MainDocument.DocumentInfo;
            if (documentInfo != null)
            {
                int index = documentInfo.IndexOfSheetId(documentInfo.CurrentSheetId);
                if (index > 0)
                {
                    command.Enabled = true;
                    return;
                }
            }
            command.Enabled = false;
        }

        public void RoamerGUI_NEXT_SHEET_OnExecute(ToggleCommand command)
        {
            DocumentInfo documentInfo = Autodesk.Pelvotor.Api.Application.MainDocument.DocumentInfo;
            if (documentInfo != null &&
                documentInfo.Children.Count  > 0)
            {
                int index = documentInfo.IndexOfSheetId(documentInfo.CurrentSheetId);
                // The upper bound Count-1 keeps index+1 in range. With 4 sheets, indexes 0 to 2
                // advance and index 3 stays put. The index >= 0 test excludes a negative result
                // from IndexOfSheetId.
                if (index >= 0 && index < documentInfo.Children.Count-1 )
                {
                    SheetInfo sheetInfo = (SheetInfo)documentInfo.Children[index+1];
                    Autodesk.Pelvotor.Api.Application.MainDocument.TrySetActiveSheet(sheetInfo.Id);
                }
            }
        }

        public void RoamerGUI_NEXT_SHEET_CanExecute(ToggleCommand command)
        {
            DocumentInfo documentInfo = Autodesk.Pelvotor.Api.Application.MainDocument.DocumentInfo;
            if (documentInfo != null)
            {
                int index = documentInfo.IndexOfSheetId(documentInfo.CurrentSheetId);
                // Uses the same range as the execute handler, so the command is enabled exactly
                // when NEXT would move.
                if (index < documentInfo.Children.Count-1 && index >= 0)
                {
                    command.Enabled = true;
                    return;
                }
            }
            command.Enabled = false;
        }

        public void RoamerGUI_LAST_SHEET_OnExecute(ToggleCommand command)
        {
            DocumentInfo documentInfo = Autodesk.Pelvotor.Api.Application.MainDocument.DocumentInfo;
            if (documentInfo != null  && 
                documentInfo.Children.Count > 0 )
            {
                // Count-1 is the last entry. The Count > 0 test above keeps it from being -1.
                int Count = documentInfo.Children.Count;
                SheetInfo sheetInfo = (SheetInfo)documentInfo.Children[Count-1];
                Autodesk.Pelvotor.Api.Application.MainDocument.TrySetActiveSheet(sheetInfo.Id);
            }
        }

        public void RoamerGUI_LAST_SHEET_CanExecute(ToggleCommand command)
        {
            DocumentInfo documentInfo = Autodesk.Pelvotor.Api.Application.MainDocument.DocumentInfo;
            if (documentInfo != null)
            {
                // Uses the same test as NEXT. The command is disabled on the last sheet, or when
                // the current sheet id does not resolve to a non-negative index.
                int index = documentInfo.IndexOfSheetId(documentInfo.CurrentSheetId);
                if (index < documentInfo.Children.Count-1 && index >= 0)
                {
                    command.Enabled = true;
                    return;
                }
            }
            command.Enabled = false;
        }
    }
}

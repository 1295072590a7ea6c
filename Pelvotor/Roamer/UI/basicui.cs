/*
 * Sets up application-wide dialog hooks. Initialise registers InputBoxImpl as the handler for
 * InputBox prompts. It also creates a CommentDialogManager for the main document, whose
 * add-comment event shows the add-comment dialog. InputBoxImpl and PromptForOpenURL both show an
 * EditTextDialog modally and hand back its text.
 */
using System;
using System.Windows;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.UI
{
    public class BasicUI
    {
        public static void Initialise()
        {
            InputBox.Initialise(new InputBoxImpl());
            // Initialise needs Api.Application.MainDocument to be available when it runs. The
            // manager stays referenced by the static field below.
            m_commentDialogManager = new CommentDialogManager(Api.Application.MainDocument);
            m_commentDialogManager.AddCommentDialogEvent += AddCommentDialog;
        }

        private static void AddCommentDialog(object sender, System.EventArgs e)
        {
            CommentUtils.DisplayAddCommentDialog();
        }

        // Show the URL-opening dialog.
        public static bool? PromptForOpenURL(out String url)
        {
            EditTextDialog url_dlg = new EditTextDialog(false);
            url_dlg.Title = UIStrings.OpenURL;
            url_dlg.Label = "URL :";
            url_dlg.Width = 500;
            bool? result = DialogHelper.ShowModal(url_dlg);
            // url is filled even when the dialog is cancelled, so callers should use it only when
            // the result is true.
            url = url_dlg.Text;
            return result;
        }

        private static CommentDialogManager m_commentDialogManager;
    }

    class InputBoxImpl : IInputBoxHandler
    {
        bool IInputBoxHandler.OnInputBox(System.IntPtr user_data, string prompt, string text, ref string result)
        {
            EditTextDialog r = new EditTextDialog(false);
            r.Title = prompt;
            r.Text = text;
            r.Width = 400;
            // Only an explicit true accepts. False or null returns false and leaves result as it
            // was passed in.
            if (DialogHelper.ShowModal(r) == true)
            {
                result = r.Text;
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}

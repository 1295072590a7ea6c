/*
 * Shows a message box through the toolkit's own enums. Each shorter overload fills in what it
 * lacks with an empty caption, a single OK button and the warning icon, then calls the
 * four-argument Show. That overload asks the application's main NWForm to show the box when one is
 * set, and otherwise falls back to the static NWForm.ShowMessageBoxEx with no owner window.
 */
using System.Windows.Forms;
using PelvoTor.Gui.ToolkitWrappers;

namespace PelvoTor.Gui
{
    public class NWMessageBox
    {
        public static Result Show(string msg)
        {
            return  Show(msg,"",Buttons.Ok,Icon.Warning);
        }

        public static Result Show(string msg,string caption)
        {
            return  Show(msg,caption,Buttons.Ok,Icon.Warning);
        }

        public static Result Show(string msg,Buttons buttons)
        {
            return  Show(msg,"",buttons,Icon.Warning);
        }

        public static Result Show(string msg,string caption, Buttons buttons)
        {
            return  Show(msg,caption,buttons,Icon.Warning);
        }

        public static Result Show(string msg, Icon icon)
        {
            return  Show(msg,"",Buttons.Ok,icon);
        }

        public static Result Show(string msg,string caption, Icon icon)
        {
            return  Show(msg,caption,Buttons.Ok,icon);
        }

        public static Result Show(string msg, string caption,Buttons buttons, Icon icon)
        {
            // When ApplicationMainWnd is null, the static variant is called instead, with a null
            // owner.
            NWForm application = NWForm.ApplicationMainWnd;
            if (application != null)
            {
                return application.ShowMessageBox(msg,caption,buttons,icon);
            }
            else
            {
                return NWForm.ShowMessageBoxEx(null,msg,caption,buttons,icon);
            }
        }

        public enum Buttons
        {
            AbortRetryIgnore = 0,
            Ok = 1,
            OkCancel = 2,
            RetryCancel = 3,
            YesNo = 4,
            YesNoCancel = 5
        }

        public enum Icon
        {
            Warning = 0,
            Information = 1,
            Question = 2,
            Error = 3
        }

        public enum Result
        {
            Abort = 0,
            Cancel = 1,
            Ignore = 2,
            No = 3,
            OK = 4,
            Retry = 5,
            Yes = 6,
            None = 7
        }

    }
}

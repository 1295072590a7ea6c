// Engine stand-in: Autodesk.Pelvotor.OdViewDll.StatusBar, the native status bar: the controls the main
// window gives it, and the prompts the engine posts (Prompt, Notify, Reset raise the events the status bar
// view listens to). No part holds it.
using System;
using System.Windows.Forms;

using Autodesk.Pelvotor.Gui.ToolkitWrappers;

namespace Autodesk.Pelvotor.OdViewDll
{
    public static class StatusBar
    {
        public static event EventHandler<string> StatusBarPrompted;
        public static event EventHandler<string> StatusBarNotified;
        public static event EventHandler StatusBarWasReset;

        /// <summary>The controls the status bar shows (progress bars, frame rate, time …).</summary>
        public static Control[] Controls { get; private set; }

        /// <summary>Puts the controls in the window's status bar.</summary>
        public static void SetStatusBarControls(Control[] controls, NWForm form)
        {
            Controls = controls;
            form.AddStatusBarControls(controls);
        }

        public static void Prompt(string text)
        {
            StatusBarPrompted?.Invoke(null, text);
        }

        public static void Notify(string text)
        {
            StatusBarNotified?.Invoke(null, text);
        }

        public static void Reset()
        {
            StatusBarWasReset?.Invoke(null, EventArgs.Empty);
        }
    }
}

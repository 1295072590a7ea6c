/*
 * Shows a wait dialog through static state. Start wraps a SplashWait control, created once and
 * then reused, in a new LogDialog each time. Stop halts its timer and closes the dialog.
 */
using System;
using System.Windows.Forms;

using PelvoTor.Gui.Interface;
using PelvoTor.clr;

namespace PelvoTor.Gui.ToolkitWrappers {
    public class SplashWaitDialog {
        private static SplashWait m_dlg_ctrl;

        private static PelvoTor.Gui.Logic.LogDialog m_dlg;

        private SplashWaitDialog() {
        }

        #region Public Methods...
        public static void Start(string title) {
            if (m_dlg_ctrl == null) {
                m_dlg_ctrl = new SplashWait();
            }

            m_dlg = new PelvoTor.Gui.Logic.LogDialog(m_dlg_ctrl, DialogButtons.None, title);
            // If the dialog is closed some other way, OnClosed still stops the timer.
            m_dlg.Closed += OnClosed;
            m_dlg.Show();
            m_dlg_ctrl.Start();
        }

        static void OnClosed(object sender, EventArgs e) {
            if (m_dlg_ctrl != null) {
                m_dlg_ctrl.Stop();
            }
        }

        public static void Stop() {
            if (m_dlg_ctrl != null) {
                m_dlg_ctrl.Stop();
            }

            if (m_dlg != null) {
                m_dlg.Close();
                // Clearing the reference makes a second Stop skip Close.
                m_dlg = null;
            }
        }
        #endregion
    }
}

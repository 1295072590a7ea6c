/*
 * Shows a wait dialog with a Cancel button through static Start and Stop calls. The content
 * control is built once and reused by every later Start, while each Start wraps it in a new
 * dialog. The content shows a splash image when one is found. Otherwise it shows a marquee
 * progress bar that a timer keeps repainting. Stop, or closing the dialog, halts that timer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui.ToolkitWrappers
{
    using LcUResource = PelvoTor.clr.LcUResource;
    using LcUSession = PelvoTor.clr.LcUSession;
    /// <summary>
    /// MICFC helper class for new wait dialog.
    /// </summary>
    public class SplashWaitDialog
    {
        /// <summary>
        /// Created on the first Start only, so the image-or-progress-bar choice is made once for
        /// the process.
        /// </summary>
        private static SplashWait m_dlg_ctrl;
        /// <summary>
        /// Replaced on every Start and set to null by Stop.
        /// </summary>
        private static LogDialog m_dlg;

        public static void Start(string title)
        {
            if (m_dlg_ctrl == null)
            {
                m_dlg_ctrl = new SplashWait();
            }

            m_dlg = new LogDialog(m_dlg_ctrl, DialogButtons.Cancel, title);
            m_dlg.Closed += new EventHandler(OnClosed);
            m_dlg.Show();

            m_dlg_ctrl.Start();
        }

        private static void OnClosed(object sender, EventArgs e)
        {
            if (m_dlg_ctrl != null)
            {
                // Stops the timer however the dialog closes. m_dlg still refers to the closed
                // dialog until Stop runs.
                m_dlg_ctrl.Stop();
            }
        }

        /// <summary>
        /// Both steps check for null, so Stop before any Start does nothing. Nulling m_dlg makes a
        /// second Stop skip Close.
        /// </summary>
        public static void Stop()
        {
            if (m_dlg_ctrl != null)
            {
                m_dlg_ctrl.Stop();
            }

            if (m_dlg != null)
            {
                m_dlg.Close();
                m_dlg = null;
            }
        }

        /// <summary>
        /// Private, since the class is used only through its static members.
        /// </summary>
        private SplashWaitDialog()
        {
        }
    }

    /// <summary>
    /// MICFC helper class for the content of the new wait dialog.
    /// </summary>
    public class SplashWait : LogComposite
    {
        /// <summary>
        /// m_wait_progess and m_timer are set only when no splash image is found, and m_splash_ctrl
        /// only when one is. The null checks in OnTimer, Start and Stop depend on this split.
        /// </summary>
        private ProgressBar m_wait_progess;
        private Timer m_timer;
        private LogImageControl m_splash_ctrl;

        public SplashWait()
        {
            // The image name comes from a session setting. If FindDataFile fails, splash_image
            // stays null and the progress-bar branch runs.
            string name = LcUSession.GetWideString("gui.splash.image");
            string path = string.Empty;
            Bitmap splash_image = null;
            if (LcUResource.FindDataFile("images", name, out path, 48u))
            {
                splash_image = (Bitmap)Bitmap.FromFile(path);
            }

            if (splash_image != null)
            {
                this.m_splash_ctrl = new LogImageControl();
                this.m_splash_ctrl.Image = splash_image;
                this.AddControl(this.m_splash_ctrl);
                this.Layout.AddControl(this.m_splash_ctrl).LayoutProperties.Dock = DockPosition.Fill;
            }
            else
            {
                this.m_wait_progess = new ProgressBar();

                // progress bar
                this.m_wait_progess.Style = ProgressBarStyle.Marquee;
                this.AddControl(this.m_wait_progess);

                IControlLayout lp = this.Layout.AddGridPanel();
                lp.LayoutProperties.Dock = DockPosition.Fill;
                // Places the bar in a single grid cell, centered horizontally and vertically.
                CellProperties cp = new CellProperties(0, 0, 1, 1, AlignH.Center, AlignV.Center, NWDirection.None);
                IControlLayoutItem li = lp.AddControl(this.m_wait_progess);
                li.CellProperties = cp;
                // Turning AutoSize off keeps the fixed 300 by 150 size instead of a size computed
                // from the content.
                this.AutoSize = false;
                this.Size = new System.Drawing.Size(300, 150);

                // Timer for refreshing propergress bar
                this.m_timer = new Timer();
                // A 10 ms interval repaints the bar about 100 times a second, and only between
                // Start and Stop.
                this.m_timer.Interval = 10;
                this.m_timer.Tick += new EventHandler(this.OnTimer);
            }
        }

        private void OnTimer(object sender, EventArgs e)
        {
            if (this.m_wait_progess != null)
            {
                this.m_wait_progess.Refresh();
            }
        }

        public void Start()
        {
            if (this.m_timer != null)
            {
                this.m_timer.Start();
            }
        }

        public void Stop()
        {
            if (this.m_timer != null)
            {
                this.m_timer.Stop();
            }
        }
    }
}

/*
 * Builds the content of a wait dialog: a splash image when one is found, otherwise a marquee
 * progress bar repainted by a timer. The image comes first from a data file named by a session
 * string, then from the main window. Start and Stop drive the timer and do nothing in the image
 * case, where no timer is made.
 */
using System;

using System.Windows.Forms;
using System.Drawing;

using PelvoTor.clr;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Logic;

namespace PelvoTor.Gui.ToolkitWrappers {
    public class SplashWait : LogComposite {
        private ProgressBar m_wait_progess;
        private LogImageControl m_splash_ctrl;

        private Timer m_timer;

        #region Public Constructor...
        public SplashWait()
            : base() {
            string image_name = LcUSession.GetWideString("gui.splash.image");
            string image_path = string.Empty;
            Bitmap image = null;

            // The data file is tried first, then the main window's splash image; if both fail,
            // image stays null and the progress bar path is used.
            if (LcUResource.FindDataFile(string.Empty, image_name, out image_path, 60u)) {
                image = (Bitmap)Image.FromFile(image_path);
            } else if (!NWForm.ApplicationMainWnd.GetSplashImage(ref image)) {
                image = null;
            }

            if( image != null ) {
                m_splash_ctrl = new LogImageControl();

                m_splash_ctrl.Image = image;

                AddControl(m_splash_ctrl);

                Layout.AddControl(m_splash_ctrl).LayoutProperties.Dock = DockPosition.Default;
                // Returning here skips the fixed 300x150 size and the timer, so with an image the
                // control keeps its default sizing and Start and Stop see a null timer.
                return;
            } else {
                m_wait_progess = new ProgressBar();

                m_wait_progess.Style = ProgressBarStyle.Marquee;

                AddControl(m_wait_progess);

                IControlLayout grid_panel = Layout.AddGridPanel();
                grid_panel.LayoutProperties.Dock = DockPosition.Default;
                IControlLayoutItem layout_item = grid_panel.AddControl(m_wait_progess);
                // The bar fills a single cell, stretched across and centred vertically.
                layout_item.CellProperties = new CellProperties(0, 0, 1, 1, AlignH.Stretch, AlignV.Center, NWDirection.None);
            }

            AutoSize = false;
            Size = new Size(300, 150);

            m_timer = new Timer();
            // The timer is created stopped, so Start must be called; each 10 ms tick then repaints
            // the marquee bar.
            m_timer.Interval = 10;
            m_timer.Tick += OnTimer;
        }
        #endregion

        private void OnTimer(object sender, EventArgs e) {
            m_wait_progess.Refresh();
        }

        public void Start() {
            if (m_timer != null) {
                m_timer.Start();
            }
        }

        public void Stop() {
            if (m_timer != null) {
                m_timer.Stop();
            }
        }
    }
}

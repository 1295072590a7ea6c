/*
 * Shows a borderless, topmost pop-up with a bold title, an optional icon, a message, a link and a
 * close button, then fades it in and hides it after a set time. ShowBalloon fills in the texts,
 * places the form and starts a 50 ms WinForms timer. On each tick, the timer either raises Opacity
 * from the stopwatch's elapsed time or, once the form is fully shown, hides it when the display
 * interval has passed. The close icon, the link, losing activation, closing and the timer all end
 * in HideBalloon. Closing is cancelled unless CanClose is true, so the form is normally only
 * hidden and reused.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PelvoTor.clr;

namespace Autodesk.Pelvotor.Gui.WinformsWrappers
{
    using LcUError = PelvoTor.clr.LcUError;
    using LcUResource = PelvoTor.clr.LcUResource;
    using LcUSysError = PelvoTor.clr.LcUSysError;
    internal class NWBalloonNotification : Form
    {
        /// <summary>
        /// Backing delegate for OnLinkClicked; it is null while nothing is subscribed, which
        /// CatchLinkClicked checks before invoking it.
        /// </summary>
        private LinkClicked be;
        public event LinkClicked OnLinkClicked
        {
            // Synchronized makes add and remove lock on the instance, so concurrent subscriptions
            // cannot lose handlers from the combined delegate.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                be += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                be -= value;
            }
        }
        public delegate void LinkClicked();

        /// <summary>
        /// Drives both the fade-in and the display phase, ticking every 50 ms until HideBalloon
        /// stops it.
        /// </summary>
        private System.Windows.Forms.Timer m_appearTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Measures time since the fade began, then time since full opacity was reached; Timer_Tick
        /// compares it against the two intervals below.
        /// </summary>
        private System.Diagnostics.Stopwatch m_timer = new System.Diagnostics.Stopwatch();
        private PictureBox m_close_icon;
        private PictureBox m_icon;
        private LinkLabel m_link_control;
        private Label m_message;
        /// <summary>
        /// False by default, so OnClosing cancels every close request and the form is merely
        /// hidden.
        /// </summary>
        private bool m_can_close;
        /// <summary>
        /// True during the fade-in; Timer_Tick clears it once opacity passes 1.
        /// </summary>
        private bool m_appearing = false;
        /// <summary>
        /// Fade-in duration in milliseconds; opacity is the elapsed time divided by this.
        /// </summary>
        private double m_delay_speedMS;
        /// <summary>
        /// How long the balloon stays at full opacity before it hides, in milliseconds.
        /// </summary>
        private double m_show_intervalMS;
        private Image m_img_close;
        private Image m_img_close_hover;
        public NWBalloonNotification()
        {
            m_appearTimer.Interval = 50;
            m_appearTimer.Tick += new EventHandler(Timer_Tick);

            // Loaded before the picture boxes are built, since both take their size from
            // m_img_close.
            m_img_close = LoadBitmap("balloontip_close.png");
            m_img_close_hover = LoadBitmap("balloontip_close_hover.png");

            // init form
            this.AutoSize = true ;
            // With AutoSize and GrowAndShrink the form fits its nested panels, so its Size follows
            // the texts set in ShowBalloon.
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ControlBox = false ;
            this.FormBorderStyle = FormBorderStyle.None ;
            this.MaximizeBox = false ;
            this.MinimizeBox = false ;
            this.ShowIcon = false ;
            this.ShowInTaskbar = false ;
            this.SizeGripStyle = SizeGripStyle.Hide ;
            // Manual placement lets ShowBalloon set Location directly.
            this.StartPosition = FormStartPosition.Manual ;
            this.TopMost = true ;
            this.BackColor = SystemColors.Info;

            this.Padding = new Padding(2, 2, 2, 2);

            // main flow panel
            FlowLayoutPanel main_panel = new FlowLayoutPanel();
            main_panel.FlowDirection = FlowDirection.LeftToRight;
            main_panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            main_panel.AutoSize = true;
            main_panel.BackColor = Color.Transparent;

            FlowLayoutPanel balloon_panel = new FlowLayoutPanel();
            balloon_panel.FlowDirection = FlowDirection.TopDown;
            balloon_panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            balloon_panel.AutoSize = true ;
            balloon_panel.BackColor = Color.Transparent;
            FlowLayoutPanel header_panel = new FlowLayoutPanel();
            header_panel.FlowDirection = FlowDirection.LeftToRight;
            header_panel.BackColor = Color.Transparent;

            header_panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            header_panel.AutoSize = true ;
            // title label
            Label title = new Label();
            title.Font = new Font(this.Font, FontStyle.Bold);
            title.Text = NWString.GetResString("CommCenter_DockingTitle");

            title.Margin = new Padding(2, 6, 2, 2);

            title.AutoSize = true;

            // icon
            m_icon = new PictureBox();
            m_icon.Image = null ;
            m_icon.SizeMode = PictureBoxSizeMode.Normal ;
            m_icon.BackColor = Color.Transparent;
            // The icon slot takes the close image's dimensions, and with SizeMode Normal a larger
            // icon passed to ShowBalloon is clipped rather than scaled.
            m_icon.Width = m_img_close.Width;
            m_icon.Height = m_img_close.Height;

            // close icon
            m_close_icon = new PictureBox();
            m_close_icon.Image = m_img_close  ;
            m_close_icon.SizeMode = PictureBoxSizeMode.Normal ;
            m_close_icon.BackColor = Color.Transparent;
            m_close_icon.Width = m_img_close.Width;
            m_close_icon.Height = m_img_close.Height;

            m_close_icon.Dock = System.Windows.Forms.DockStyle.Right;
            m_close_icon.MouseEnter += new System.EventHandler(CloseIconMouseEnter);
            m_close_icon.MouseLeave += new System.EventHandler(CloseIconMouseLeave);
            m_close_icon.MouseClick += new System.Windows.Forms.MouseEventHandler(CloseIconMouseClick);
            m_close_icon.Margin = new Padding(2, 6, 2, 2);

            // Layout: the header (icon, title) sits above the message and link in balloon_panel,
            // and the close icon sits to the right of that in main_panel.
            header_panel.Controls.Add(m_icon);
            header_panel.Controls.Add(title);

            // message
            m_message = new Label();
            m_message.Font = this.Font;
            m_message.Text = "";
            m_message.AutoSize = true;

            // link control
            m_link_control = new LinkLabel();
            m_link_control.BackColor = System.Drawing.Color.Transparent;
            m_link_control.AutoSize = true ;
            m_link_control.TabIndex = 0;
            m_link_control.TabStop = true;
            m_link_control.Text = "";
            m_link_control.AutoSize = true;
            m_link_control.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            m_link_control.LinkClicked += new LinkLabelLinkClickedEventHandler(CatchLinkClicked);            

            balloon_panel.Controls.Add(header_panel);
            balloon_panel.Controls.Add(m_message);
            balloon_panel.Controls.Add(m_link_control);

            main_panel.Controls.Add(balloon_panel);
            main_panel.Controls.Add(m_close_icon);

            this.Controls.Add(main_panel);

            // Layout runs from the innermost panel outward, so each parent is laid out after its
            // children.
            header_panel.PerformLayout();
            balloon_panel.PerformLayout();
            main_panel.PerformLayout();

            this.PerformLayout();
        }

        private void CloseIconMouseClick(object sender, MouseEventArgs e)
        {
            HideBalloon();
        }

        private void CloseIconMouseLeave(object sender, EventArgs e)
        {
            m_close_icon.Image = m_img_close;
        }

        private void CloseIconMouseEnter(object sender, EventArgs e)
        {
            m_close_icon.Image = m_img_close_hover;
        }
        
        /// <summary>
        /// Looks the file up in the display settings' image subdirectory, and posts an error
        /// through LcUError when the lookup fails.
        /// </summary>
        public static Image LoadBitmap( string imageFileName )
        {
            string file = null;
            if (!LcUResource.FindDataFile(DisplaySettings.ImageSubDir, imageFileName, out file, 60u))
            {
                LcUError.PostWideString(LcUSysError.Severity.eERROR, string.Format("Error loading Balloon Tip image: {0}", imageFileName));
            }
            return Bitmap.FromFile(file);
        }
        
        /// <summary>
        /// Notifies OnLinkClicked subscribers first and then hides the balloon, so a handler runs
        /// while it is still visible.
        /// </summary>
        private void CatchLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (be != null)
            {
                be();
            }
            HideBalloon();
        }

        public bool CanClose
        {
            get { return m_can_close; }
            set { m_can_close = value; }
        }

        /// <summary>
        /// Position is the balloon's bottom-right corner. When the form is hidden or either text
        /// differs, the content is replaced and the fade restarts from opacity 0; otherwise only
        /// the stopwatch restarts.
        /// </summary>
        public void ShowBalloon(string message, string linkText, 
                int delaySpeedMS, int showIntervalMS, Point position, Image icon)
        {
            // if it's not already displayed or the link or the message has changed
            if (!this.Visible || message != m_message.Text || linkText != m_link_control.Text )
            {
                m_message.Text = message;
                m_link_control.Text = linkText;
                m_icon.Image = icon;
                // Anchors the bottom-right corner at position using the current Size: position
                // (800, 600) with size (200, 80) gives location (600, 520).
                Location = new Point(position.X - Size.Width, position.Y - Size.Height);

                m_delay_speedMS = delaySpeedMS;
                m_show_intervalMS = showIntervalMS;

                // Starts the fade-in clock that Timer_Tick divides by m_delay_speedMS.
                m_timer.Reset();
                m_timer.Start();

                m_appearing = true;
                // Opacity goes to 0 before Visible, so the form first appears fully transparent.
                Opacity = 0;
                Visible = true;
                Focus();
                m_appearTimer.Start();
            }
            else
            {
                // else restart the timer
                m_timer.Reset();
                m_timer.Start();
            }
        }

        protected override void OnDeactivate(EventArgs e)
        {
            HideBalloon();

            base.OnDeactivate(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Graphics gr = e.Graphics;

            // One pixel comes off the width and height because DrawRectangle covers width+1 by
            // height+1 pixels; without this, the right and bottom border lines fall outside the
            // client area.
            Rectangle client_rect = new Rectangle(ClientRectangle.X, ClientRectangle.Y,
                 ClientRectangle.Width - 1, ClientRectangle.Height - 1);

            gr.FillRectangle(SystemBrushes.Info, client_rect);
            gr.DrawRectangle(Pens.Black, client_rect);
        }

        /// <summary>
        /// Hides the form in every case; the close itself goes ahead only when CanClose is true.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            HideBalloon();
            if (!m_can_close)
                e.Cancel = true;

            base.OnClosing(e);
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            if (m_appearing )
            {
                // During the fade-in, a 500 ms delay with 250 ms elapsed gives 0.5, so at 50 ms
                // ticks the fade takes about ten ticks.
                double opacity = (m_timer.ElapsedMilliseconds / m_delay_speedMS);
                // On passing 1 the value is clamped, the phase switches to display, and the
                // stopwatch restarts so the show interval counts from full opacity.
                if( opacity > 1 ) 
                {
                    opacity = 1;
                    m_appearing = false;
                    m_timer.Reset();
                    m_timer.Start();
                }
                Opacity = opacity;
            }
            else
            {
                // In the display phase, a 3000 ms interval hides the form on the first tick after
                // 3 s at full opacity.
                if (m_timer.ElapsedMilliseconds > m_show_intervalMS)
                {
                    HideBalloon();
                }
            }   
        }

        /// <summary>
        /// Stopping the timer ends the ticks while hidden; the stopwatch keeps running, but
        /// ShowBalloon resets it before the next fade.
        /// </summary>
        private void HideBalloon()
        {
            m_appearTimer.Stop();
            m_timer.Reset();
            m_timer.Start();
            Visible = false;
        }
    }
}

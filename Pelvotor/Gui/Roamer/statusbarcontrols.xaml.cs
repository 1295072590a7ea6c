/*
 * Code-behind for the status bar, which binds to itself as data context. It shows prompt and timed
 * notification text raised through StatusBar events, and the file-format label of the main
 * document. Notifications revert to the default text after five seconds through a one-shot timer.
 * Prompts stop that timer. Each text change pumps the dispatcher so the text is drawn even while
 * the UI thread is busy.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Controls;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.OdViewDll;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;



namespace Autodesk.Pelvotor.Gui.Roamer
{
    using LcOpSecurity = PelvoTor.clr.LcOpSecurity;

    /// <summary>
    /// Interaction logic for StatusBarControls.xaml
    /// </summary>
    public partial class StatusBarControls : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Resolved once per process from the resources and used whenever the status text is reset.
        /// </summary>
        readonly static string DefaultText = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GenericGUI_DefaultStatusText");
        private string m_text;

        public event PropertyChangedEventHandler PropertyChanged;

        public string StatusBarText
        {
            get { return m_text; }
            set
            {
                m_text = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("StatusBarText"));
                }
            }
        }

        /// <summary>
        /// Set from the mapping below whenever the main document's file name changes.
        /// </summary>
        public string CurrentFileVersion
        {
            get { return m_current_file_version; }
            set
            {
                m_current_file_version = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("CurrentFileVersion"));
                }
            }
        }

        string m_current_file_version;

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a version not returned by
        /// GetFileVersions.
        /// </summary>
        private string ToFileFormatVersionLabel(DocumentFileVersion version)
        {
            return m_version_name_mappings[version];
        }

        Dictionary<DocumentFileVersion, string> m_version_name_mappings;

        DispatcherTimer m_timer;

        /// <summary>
        /// Hidden while the main document is clear. Re-announced when the model collection changes.
        /// </summary>
        public bool FileVersionVisibility { get { return ! Autodesk.Pelvotor.Api.Application.MainDocument.IsClear; } }

        public StatusBarControls()
        {
            DataContext = this;
            this.Initialized += StatusBarControls_Init;

            m_version_name_mappings = new Dictionary<DocumentFileVersion, string>();
            // Dictionary.Add throws on a duplicate version key.
            List<Tuple<DocumentFileVersion, string>> file_versions = LcOpDBExtensions.GetFileVersions();
            foreach(Tuple<DocumentFileVersion, string> version in file_versions)
            {
                m_version_name_mappings.Add(version.Item1, version.Item2);
            }


            StatusBar.StatusBarPrompted += (object s, string text) =>
                {
                    StatusBarPrompt(text);
                };

            StatusBar.StatusBarNotified += (object s, string text) =>
                {
                    StatusBarNotify(text);
                };

            StatusBar.StatusBarWasReset += (object s, System.EventArgs e) =>
                {
                    StatusBarReset();
                };

            Autodesk.Pelvotor.Api.Application.MainDocument.FileNameChanged += (object sender, EventArgs args) => {
                CurrentFileVersion = ToFileFormatVersionLabel(Autodesk.Pelvotor.Api.Application.MainDocument.FileVersion);
            };

            Autodesk.Pelvotor.Api.Application.MainDocument.Models.CollectionChanged += (object sender, EventArgs args) => {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("FileVersionVisibility"));
            };

            // The timer is one-shot: the tick stops it before restoring the default text.
            m_timer = new DispatcherTimer();
            m_timer.Tick += (object s, EventArgs e) =>
                {
                    m_timer.Stop();
                    StatusBarText = DefaultText;
                };

            InitializeComponent();
        }

        /// <summary>
        /// Shows the text with no timeout; a pending notification timer is cancelled, so the prompt
        /// stays until replaced.
        /// </summary>
        public void StatusBarPrompt(string text)
        {
            StatusBarText = text;
            DoEvents();
            m_timer.Stop();
        }

        /// <summary>
        /// Restarts the five-second countdown on every call, so the latest notification gets the
        /// full interval.
        /// </summary>
        public void StatusBarNotify(string text)
        {
            StatusBarText = text;
            DoEvents();
            m_timer.Stop();
            m_timer.Interval = TimeSpan.FromSeconds(5.0);
            m_timer.Start();
        }

        public void StatusBarReset()
        {
            StatusBarPrompt(DefaultText);
        }

        /// <summary>
        /// Runs a nested frame until a Background-priority callback ends it. Higher-priority work
        /// such as rendering the new text runs first.
        /// </summary>
        private void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrame), frame);
            Dispatcher.PushFrame(frame);
        }

        private object ExitFrame(object frame)
        {
            ((DispatcherFrame)frame).Continue = false;
            return null;
        }

        /// <summary>
        /// The sheet navigation view model is created only when the security check passes.
        /// </summary>
        private void StatusBarControls_Init(object sender, EventArgs e)
        {
            if (LcOpSecurity.Check("commands.RoamerGUI_MultiSheetCategory"))
            {
                SheetNavigationBarVM sheetNavVM = new SheetNavigationBarVM();
                u_sheet_nav.DataContext = sheetNavVM;
            }

            u_left_controls.SizeChanged += U_left_controls_SizeChanged;
            // Called once with null arguments, which the handler ignores, to set the separator's
            // initial visibility.
            U_left_controls_SizeChanged(null, null);

        }

        /// <summary>
        /// Hides the separator while no left-side controls take up width.
        /// </summary>
        private void U_left_controls_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (u_left_controls.RenderSize.Width == 0)
                u_left_sep.Visibility = System.Windows.Visibility.Hidden;
            else
                u_left_sep.Visibility = System.Windows.Visibility.Visible;
        }

        public void SetBackground(System.Drawing.Color color)
        {
            // Copies all four ARGB channels, including alpha, into a WPF brush.
            u_status.Background = new System.Windows.Media.SolidColorBrush(new System.Windows.Media.Color { R = color.R, G = color.G, B = color.B, A = color.A});
        }

        public void AddControl(FrameworkElement ctrl)
        {
            u_left_controls.Children.Add(ctrl);
        }

        public void AddStartupMessages(IEnumerable<UserMessageEventArgs> msgs)
        {
            u_msg_center.Data.AddMessages(msgs);
        }
    }
}

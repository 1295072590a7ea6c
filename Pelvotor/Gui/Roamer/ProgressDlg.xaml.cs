/*
 * Window that shows a ProgressData set as its DataContext and turns a cancel click, or the window
 * closing, into ProgressData.Cancel. When it loads, it picks window and button styles by whether
 * it runs on the main UI thread and drops the Topmost setting made at construction. Outside a
 * terminal server session it also mirrors OverallProgress on the taskbar button. Finish clears the
 * data context before closing, so a DoCancel during that close finds no ProgressData and leaves
 * the operation running.
 */
using System;
using System.Windows;
using System.Windows.Shell;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    public partial class ProgressDlg : Window
    {
        //Constructors
        //for XAML designer - don't use this one anywhere else
        public ProgressDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// isOnMainWinThread selects which resource keys ProgressDlg_Loaded uses for the window and
        /// button styles.
        /// </summary>
        public ProgressDlg(bool isOnMainWinThread)
        {
            _onMainThread = isOnMainWinThread;
            this.Topmost = true;
            this.Loaded += ProgressDlg_Loaded;
            InitializeComponent();
        }

        public void Finish()
        {
            this.DataContext = null;
            this.Close();
        }

        private void ProgressDlg_Loaded(object sender, RoutedEventArgs e)
        {
            //Use different resources if this was called directly by the user (on a different thread) vs a call that's already on the main UI thread

            string styleWindowKeyName = null;
            string styleButtonKeyName = null;
            if (_onMainThread)
            {
                styleButtonKeyName = "SimpleButton";
                styleWindowKeyName = "Style_Window_Default";
            }
            else
            {
                styleButtonKeyName = "ProgressButtonStyle";
                styleWindowKeyName = "Style_Window_Default_Thrd";
            }

            // FindResource throws if the key is found in no reachable resource dictionary; the
            // null check only covers a resource that is not a Style.
            Style progressWindowStyle = this.FindResource(styleWindowKeyName) as Style;
            if (progressWindowStyle != null)
            {
                this.Style = progressWindowStyle;
            }

            Style progressButtonStyle = this.FindResource(styleButtonKeyName) as Style;
            if (progressButtonStyle != null)
            {
                u_cancel.Style = progressButtonStyle;
            }

            this.Topmost = false;

            // Taskbar progress is skipped in remote desktop sessions. Creating TaskbarItemInfo or
            // setting its state can throw, and on failure the window is left without one, so the
            // subscription below is skipped.
            if (!System.Windows.Forms.SystemInformation.TerminalServerSession)
            {
                try
                {
                    this.TaskbarItemInfo = new TaskbarItemInfo();
                }
                catch (Exception)
                {
                }
                if (this.TaskbarItemInfo != null)
                {
                    try
                    {
                        this.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Normal;
                    }
                    catch (Exception)
                    {
                        this.TaskbarItemInfo = null;
                    }
                }
            }

            ProgressData pg = this.DataContext as ProgressData;
            if (pg != null && this.TaskbarItemInfo != null)
            {
                // PropertyChanged fires on whichever thread raised the progress event, so the
                // taskbar update is posted to this window's dispatcher. An OverallProgress of 45
                // becomes a ProgressValue of 0.45.
                pg.PropertyChanged += delegate(object s, System.ComponentModel.PropertyChangedEventArgs pe)
                {
                    if (pe.PropertyName == "OverallProgress")
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            this.TaskbarItemInfo.ProgressValue = (pg.OverallProgress / 100.0);
                        }));
                    }
                };
            }
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            DoCancel();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DoCancel();
        }

        private void DoCancel()
        {
            ProgressData pg = this.DataContext as ProgressData;
            if (pg != null)
            {
                pg.Cancel();
            }
        }

        //Private data
        private bool _onMainThread;
    }
}

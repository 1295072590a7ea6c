/*
 * Runs a progress dialog for one long operation and manages the thread that hosts it. When called
 * on the main thread, ProgressHandler.OnProgressStarting starts a separate STA thread with its own
 * dispatcher for the dialog, or reuses the one it already has. When called on any other thread, it
 * uses the main thread's dispatcher. ProgressImpl connects a ProgressData to the application's
 * progress events and, through that dispatcher, opens the dialog modally after up to one second,
 * unless End comes first. OnProgressEnded calls End, which closes any dialog and unsubscribes, and
 * Dispose shuts down the dialog thread's dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Threading;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui;
using Application = Autodesk.Pelvotor.Api.Application;
using MessageBox = System.Windows.Forms.MessageBox;
using IWin32Window = System.Windows.Forms.IWin32Window;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    class ProgressImpl
    {
        /// <summary>
        /// isMainThread is true when the dialog will run on the main window's thread, which decides
        /// whether it gets the owner window and which styles it uses.
        /// </summary>
        public ProgressImpl(Dispatcher progDispatcher, bool isMainThread, IWin32Window owner, string title)
        {
            _owner = owner;
            _visible = true;
            _progressData = new ProgressData();
            _progressData.Message = title;
            _dispatcher = progDispatcher;
            _isMainThread = isMainThread;

            Application.ProgressSubOperationBegan += _progressData.BeginSubOp;
            Application.ProgressSubOperationEnded += _progressData.EndSubOp;
            Application.ProgressUpdating += _progressData.Updating;
            Application.ProgressMessageReporting += _progressData.MessageReport;

            // We want to wait here so a quick task won't show the
            // progress dialog at all.
            _startWait = new ManualResetEvent(false);
            // The wait runs on the dialog dispatcher, not on the caller. End sets _startWait, so
            // an operation that finishes within a second wakes it early, and Open then returns
            // without showing anything because _ended is already set.
            _dispatcher.BeginInvoke((Action)(() =>
            {
                _startWait.WaitOne(TimeSpan.FromSeconds(1));
                Open();
            }));
        }

        private void Open()
        {
            // _openLock stays held until the dialog's Loaded event, because ShowDialog blocks this
            // call. End and Hide take the same lock, so from other threads they wait until the
            // dialog has loaded before touching _progress.
            System.Threading.Monitor.Enter(_openLock);

            // No dialog is opened if the operation has already ended, if the dialog was hidden by
            // request, or if one is already open.
            if (_ended || !_visible || _progress != null)
            {
                System.Threading.Monitor.Exit(_openLock);
                return;
            }
            _progress = new ProgressDlg(_isMainThread);
            _progress.DataContext = _progressData;
            
            // Only on the main thread can the main window be set as owner and the dialog centred
            // on it; on the separate thread the dialog is centred on the screen.
            if(_isMainThread)
            {
                //The ProgressDlg may be raised by a thread other than the main window's, in which case it can't be given the main window as owner
                WindowInteropHelper dlgOwner = new WindowInteropHelper(_progress);
                dlgOwner.Owner = _owner.Handle;
                _progress.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                _progress.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            _progress.Loaded += (s, e) =>
            {
                System.Threading.Monitor.Exit(_openLock);
            };

            // Closing the dialog in any way marks the operation ended, so a later Show or the
            // timed Open will not reopen it.
            _progress.Closed += (s, e) =>
            {
                _ended = true;
                _progress = null;
            };

            //Open modally
            _progress.ShowDialog();
        }

        public void End()
        {
            // _ended is set before the wait is released, so the pending Open returns immediately.
            _ended = true;
            _startWait.Set();

            lock (_openLock)
            {
                if (_progress != null)
                {
                    // Finish must run on the dialog's own thread. _progress is checked again there
                    // because the Closed handler may have cleared it in the meantime.
                    _progress.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (_progress != null)
                        {
                            _progress.Finish();
                        }
                    }));
                }
            }
            // The application events are static, so these handlers must be removed or they would
            // keep feeding this ProgressData after the operation.
            Application.ProgressSubOperationBegan -= _progressData.BeginSubOp;
            Application.ProgressSubOperationEnded -= _progressData.EndSubOp;
            Application.ProgressUpdating -= _progressData.Updating;
            Application.ProgressMessageReporting -= _progressData.MessageReport;
        }

        public void SetVisibility(bool v)
        {
            _visible = v;
            if (v)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }

        private void Show()
        {
            // With a dialog open, it is shown again unless the user has cancelled. With none, Open
            // is queued, and Open still does nothing once the operation has ended.
            Dispatcher inst = _progress?.Dispatcher;
            if (inst != null)
            {
                if (_progressData != null && _progressData.Canceled)
                {
                    return;
                }
                inst.BeginInvoke(new Action(() =>
                {
                    if (_progress != null)
                    {
                        _progress.Show();
                    }
                }));
                return;
            }

            _dispatcher.BeginInvoke(new Action(() =>
            {
                Open();
            }));
        }

        private void Hide()
        {
            lock (_openLock)
            {
                Dispatcher inst = _progress?.Dispatcher;
                if (inst != null)
                {
                    inst.BeginInvoke(new Action(() =>
                    {
                        if (_progress != null)
                        {
                            _progress.Hide();
                        }
                    }));
                }
            }
        }

        //Private
        private ProgressData _progressData;
        private ProgressDlg _progress;
        private ManualResetEvent _startWait;
        private bool _ended = false;
        private bool _visible = false;

        private IWin32Window _owner = null;
        private object _openLock = new object();
        private Dispatcher _dispatcher = null;
        private bool _isMainThread = false;
    }

    public sealed class ProgressHandler : IDisposable
    {
        public ProgressHandler(Thread mainThread)
        {
            _mainThread = mainThread;
        }

        public void OnProgressStarting(IWin32Window owner, string title)
        {
            Application.ProgressErrorReporting += ErrorReport;
            Application.ProgressVisibility += OnVisibility;

            _mainHwnd = owner;

            Dispatcher inst = null;
            bool onMainWinThread = false;

            // On the main thread the dialog goes to a dedicated STA thread running its own
            // dispatcher loop. That thread is created once and reused by later operations until
            // Dispose.
            if (Thread.CurrentThread == _mainThread)
            {
                if (_progressThread == null)
                {
                    System.Threading.ManualResetEvent signal = new System.Threading.ManualResetEvent(false);
                    _progressThread = new Thread(new ThreadStart(() =>
                            {
                                _progressDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
                                signal.Set();
                                System.Windows.Threading.Dispatcher.Run();
                            }));
                    _progressThread.Name = "ProgressDialog";
                    _progressThread.SetApartmentState(ApartmentState.STA);
                    _progressThread.Start();
                    // Blocks until the new thread has published its dispatcher, so
                    // _progressDispatcher is set before it is read below.
                    signal.WaitOne();
                }
                inst = _progressDispatcher;
            }
            else
            {
                onMainWinThread = true;
                // From another thread, the dialog is queued on the main thread's dispatcher.
                // FromThread returns null when that thread has no dispatcher, and then no
                // ProgressImpl is created.
                inst = Dispatcher.FromThread(_mainThread);
            }

            if (inst != null)
            {
                _impl = new ProgressImpl(inst, onMainWinThread, owner, title);
            }
        }

        public void OnProgressEnded()
        {
            if (_impl != null)
            {
                _impl.End();
                _impl = null;
            }
            Application.ProgressErrorReporting -= ErrorReport;
            Application.ProgressVisibility -= OnVisibility;
        }

        void ErrorReport(object sender, ProgressErrorReportingEventArgs e)
        {
            // For file errors, the working file name is appended after a blank line.
            string text = e.Message;
            if (e.IsFileError)
            {
                text += "\n\n" + e.Progress.WorkingFileName;
            }

            // While a dialog is active, the warning is shown on the main thread with the main
            // window as owner, and Invoke blocks the reporting thread until the warning is
            // dismissed.
            if (_impl != null)
            {
                var inst = Dispatcher.FromThread(_mainThread);
                inst.Invoke(new Action(() =>
                {
                    MessageBox.Show(_mainHwnd, text, Application.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }));
            }
            else
            {
                MessageBox.Show(text, Application.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        void OnVisibility(object sender, ProgressVisibilityEventArgs e)
        {
            if (_impl != null)
            {
                _impl.SetVisibility(e.WantVisible);
            }
        }

        public void Dispose()
        {
            // Only the dialog thread's dispatcher is shut down, which ends its Dispatcher.Run loop
            // so that the thread can finish.
            if (_progressDispatcher != null)
            {
                _progressDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
            }
        }

        private Thread _mainThread;
        private Thread _progressThread;
        private Dispatcher _progressDispatcher;
        private IWin32Window _mainHwnd;
        private ProgressImpl _impl;
    }
}

/*
 * Supplies the host side of the auto-save and recovery logic in AutoRecoverControlImplBase: clock,
 * process identity, registry storage, prompts, option values and the actual save and recover calls
 * on the document. The constructor installs itself as the LcOpAutoSave handler and FilenameCheck
 * instance, forwards document save and model-collection events to the base class's hooks, and
 * builds the options; Dispose undoes these. A timer marshalled through the supplied
 * ISynchronizeInvoke calls OnTimer. It runs once per start, so it fires again only after
 * EnsureTimer starts it anew. Settings sit under general.autosave and registry values under the
 * AutoRecover section.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Automation;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Autodesk.Pelvotor.OdViewDll;
using NWMessageBox = Autodesk.Pelvotor.Gui.NWMessageBox;
using Process = System.Diagnostics.Process;

namespace Autodesk.Pelvotor.Gui.Roamer.AutoRecover
{
    using PelvoTor.clr;
    using LcUOptionSetProfile = PelvoTor.clr.LcUOptionSet.NewerNames.Profile;
    using LcUOptionSetFlag = PelvoTor.clr.LcUOptionSet.NewerNames.Flag;
    using LcUOptionSetMyFlag = PelvoTor.clr.LcUOptionSet.NewerNames.MyFlag;
    using LcUResourceSearchDir = PelvoTor.clr.LcUResource.NewerSearchDirNames;

    public class AutoRecoverControlImpl : AutoRecoverControlImplBase
    {
        /// <summary>
        /// Document that is saved, recovered and checked for changes; Dispose sets it to null, so
        /// IsModifiedSinceLastAutoSave checks for null first.
        /// </summary>
        private LcOwDocument m_state;
        /// <summary>
        /// Set as the timer's SynchronizingObject, so Elapsed is raised on that object's thread
        /// rather than on a thread-pool thread.
        /// </summary>
        private ISynchronizeInvoke m_sync_object;
        /// <summary>
        /// Built lazily by GetOptionSet; when non-null, the set has also been defined globally and
        /// Dispose must undefine it.
        /// </summary>
        private LcUExOptionSet m_option_set;
        private System.Timers.Timer m_timer;
        private Thread m_current_thread;
        /// <summary>
        /// 0 when idle, 1 while OnTimer is running; TimerElapsed uses it to keep OnTimer calls from
        /// overlapping.
        /// </summary>
        private int m_sync_elapsed_point;
        /// <summary>
        /// Seconds last requested through EnsureTimer. After a restart the timer may run a shorter
        /// interval, but this still holds the requested value, so repeating the same request
        /// doesn't restart the timer again.
        /// </summary>
        private int m_timer_interval;
        /// <summary>
        /// UTC time the current timer run started; EnsureTimer uses it to work out how much of an
        /// interval has already passed.
        /// </summary>
        private DateTime m_timer_start_time;
        private string m_reg_section = "AutoRecover";
        /// <summary>
        /// Cleared by the first IsFirstIdle call.
        /// </summary>
        private bool m_first_idle = true;

        public AutoRecoverControlImpl(LcOwDocument state, ISynchronizeInvoke form)
        {
            LcOpAutoSave.SetHandler(this);
            m_state = state;
            m_sync_object = form;

            m_timer = new System.Timers.Timer();
            // Ensure that the timer only runs once each time it is told to start.
            m_timer.AutoReset = false;
            m_current_thread = Thread.CurrentThread;

            m_timer.Elapsed += (s, args) =>
            {
                AbortOnException.CallAction<object, System.Timers.ElapsedEventArgs>(TimerElapsed, s, args);
            };
            // If the timer is disposed, TimerDisposed nulls the field, so TimerEnabled reports
            // false and StopTimer does nothing.
            m_timer.Disposed += TimerDisposed;
            m_timer.SynchronizingObject = m_sync_object;

            FilenameCheck.Instance = new AutoSaveNameChecker(this);

            Application.MainDocument.FileSaving += MainDocument_FileSaving;
            Application.MainDocument.FileSaved += MainDocument_FileSaved;
            Application.MainDocument.Models.CollectionChanging += Models_CollectionChanging;
            Application.MainDocument.Models.CollectionChanged += Models_CollectionChanged;

            // Builds and registers the option set during construction, so the general.autosave
            // options exist before any option value is read.
            GetOptionSet();
        }

        /// <summary>
        /// These four handlers map document events onto base-class hooks: saving goes to pre-save,
        /// saved goes to post-save, models changing goes to pre-write, and models changed goes to
        /// load/append.
        /// </summary>
        private void MainDocument_FileSaving(object sender, FileSaveEventArgs e)
        {
            DoOnScenePreSave();
        }

        private void MainDocument_FileSaved(object sender, FileSaveEventArgs e)
        {
            // Passes whether the document still counts as modified once the save has finished,
            // read when FileSaved arrives.
            DoOnScenePostSave(m_state.IsModified());
        }

        private void Models_CollectionChanging(object sender, EventArgs e)
        {
            DoOnScenePreWrite();
        }

        private void Models_CollectionChanged(object sender, EventArgs e)
        {
            DoOnFileLoadAppend();
        }

        /// <summary>
        /// DoOnExit runs first, while the timer, the event subscriptions and the document still
        /// exist. The option set and the LcOpAutoSave handler are released even when disposing is
        /// false. base.Dispose runs even if an earlier step throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    DoOnExit();

                    m_timer.Stop();
                    m_timer.Dispose();
                    m_timer = null;

                    Application.MainDocument.Models.CollectionChanged -= Models_CollectionChanged;
                    Application.MainDocument.Models.CollectionChanging -= Models_CollectionChanging;
                    Application.MainDocument.FileSaved -= MainDocument_FileSaved;
                    Application.MainDocument.FileSaving -= MainDocument_FileSaving;

                    m_state = null;
                }

                if (m_option_set != null)
                {
                    // Removes the global definition that GetOptionSet registered under the same
                    // base path.
                    LcUOption.Undefine(s_options_base);
                    m_option_set = null;
                }

                LcOpAutoSave.SetHandler(null);
            }
            finally
            {
                base.Dispose( disposing );
            }
        }

        /// <summary>
        /// UTC keeps the elapsed-time arithmetic in EnsureTimer free of local clock changes such as
        /// daylight saving shifts.
        /// </summary>
        protected override DateTime GetCurrentTime()
        {
            return DateTime.UtcNow;
        }

        protected override int GetProcessID()
        {
            return Process.GetCurrentProcess().Id;
        }

        /// <summary>
        /// Counts another process as this application when its main module path equals this
        /// process's own. A missing process, one whose modules can't be read, or one that has
        /// exited gives false instead of an exception. Passing this process's own ID gives true.
        /// </summary>
        protected override Boolean IsRoamerProcess(int process_id) 
        {
            Process our_proc = Process.GetCurrentProcess();

            String our_path = our_proc.MainModule.FileName;
            try
            {
                Process proc = Process.GetProcessById(process_id);
                String proc_path = proc.MainModule.FileName;
                if (our_path == proc_path)
                    return true;
            }
            catch (ArgumentException)
            {
                // No such process. OK. OK.
            }
            catch (Win32Exception)
            {
                // Access denied to the process's data. OK. OK.
            }
            catch (InvalidOperationException)
            {
                // The process has exited.
            }

            return false;
        }

        /// <summary>
        /// True on the first call only; every later call returns false.
        /// </summary>
        protected override Boolean IsFirstIdle()
        {
            if (m_first_idle)
            {
                m_first_idle = false;
                return true;
            }
            return false;
        }

        // ******************
        // *** Check : is there already a modal dialog box visible?
        // * Returns true if a modal dialog box is visible.
        // ******************
        protected override bool IsModalDialogActive()
        {
            // The main window's input being disabled is taken as a sign that a modal dialog is
            // showing.
            return !((MainWindow)NWForm.ApplicationMainWnd).InputEnabled;
        }

        protected override NWDialogResult PromptMessageBox(string msg, string caption, DialogButtons buttons, NWMessageBox.Icon icon)
        {
            return NWMessageBox.Show( msg, caption, buttons, icon );
        }

        /// <summary>
        /// Shows a single-button OK box whose button carries the given text; the other two button
        /// labels are passed empty.
        /// </summary>
        protected override NWDialogResult PromptCustomMessageBox(string message, string caption, string button1_text, NWMessageBox.Icon icon)
        {
            return NWMessageBox.Show(message, caption, DialogButtons.OK, icon,
                                        button1_text, string.Empty, string.Empty);
        }

        protected override void PostSaveMessage()
        {
            Bridge.DoCmd( Bridge.ECmdId.SAVEMESSAGE );
        }

        /// <summary>
        /// Reached through AutoSaveNameChecker; the base class's recommended-name prompt may
        /// rewrite filename in place.
        /// </summary>
        internal FilenameCheck.CheckResult CheckForAutoSaveOnSave(ref string filename)
        {
            return PromptForRecommendedNameChange(ref filename);
        }

        protected override bool PromptForSaveFilename(ref string filename)
        {
            return Bridge.PromptForSaveFilename(ref filename, true, IntPtr.Zero);
        }

        /// <summary>
        /// Recovery is allowed only when the GUI isn't hidden and the command line asks for
        /// nothing, or for exactly one OpenFile action. For example, a single OpenFile gives true.
        /// OpenFile followed by any second action gives false, and so does a single action of
        /// another type.
        /// </summary>
        protected override bool CanAutoRecover()
        {
            if ( MainWindow.command_line_config.GuiState == CommandLineConfig.Gui.HIDE )
                return( false );

            List<CommandLineAction> actions = MainWindow.command_line_actions;
            if ( actions == null || actions.Count == 0 ) {
                return( true );
            }

            if (actions.Count > 1) {
                return( false );
            }

            return (actions[0].Type == "OpenFile");
        }

        /// <summary>
        /// Drops the queued command-line actions whenever recovery is allowed, including a lone
        /// OpenFile.
        /// </summary>
        protected override void ChangeCommandLineForAutoRecover()
        {
            if ( CanAutoRecover() ) {
                MainWindow.command_line_actions = null;
            }
        }

        /// <summary>
        /// CompareExchange moves the flag from 0 to 1 only when no OnTimer call is running. A
        /// callback that finds it already at 1 skips this tick instead of waiting.
        /// </summary>
        private void TimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (Interlocked.CompareExchange(ref m_sync_elapsed_point, 1, 0) == 0) {
                OnTimer();
                m_sync_elapsed_point = 0;
            }
        }

        private void TimerDisposed(object sender, EventArgs e)
        {
            m_timer = null;
        }

        /// <summary>
        /// Starts the timer if it is stopped. If it is already running and the requested interval
        /// changed, the timer restarts for the time that remains. Example: running at 900 s with
        /// 300 s elapsed, a request for 600 s gives 600 - 300 = 300 s. With 700 s elapsed, Max
        /// gives 1 s, so the timer fires almost at once. A restart resets the start time, so a
        /// later change is measured from the restart.
        /// </summary>
        protected override void EnsureTimer(int interval_seconds)
        {
            MakeTimer(interval_seconds, interval_seconds);

            if (interval_seconds != m_timer_interval) {
                // The timer was called with a new interval - time for restart, 
                // with the proper (projected) remaining time.
                int elapsed = (int)(GetCurrentTime() - m_timer_start_time).TotalSeconds;
                int new_interval = Math.Max(interval_seconds - elapsed, 1);
                StopTimer();
                MakeTimer(new_interval, interval_seconds);
            }
        }

        /// <summary>
        /// Does nothing while the timer runs. actual_interval is the delay used for this run, and
        /// requested_interval is the value remembered for comparison; they differ only on a
        /// restart. Seconds are multiplied by 1000 because Timer.Interval is in milliseconds.
        /// </summary>
        private void MakeTimer(int actual_interval, int requested_interval)
        {
            if (!TimerEnabled()) {
                m_timer.Interval = actual_interval * 1000;
                m_timer.Start();
                m_timer_interval = requested_interval;
                m_timer_start_time = GetCurrentTime();
            }
        }

        /// <summary>
        /// A null timer, which is what remains after disposal, counts as not enabled.
        /// </summary>
        protected override Boolean TimerEnabled()
        {
            return m_timer != null && m_timer.Enabled;
        }

        protected override void StopTimer()
        {
            if (m_timer != null)
                m_timer.Stop();
        }

        /// <summary>
        /// The default passed is a sentinel string, which separates an absent key from a stored
        /// empty string. When the sentinel comes back, the key is reported missing with a null
        /// value.
        /// </summary>
        protected override Boolean DoReadRegistry(String key, out string value)
        {
            String r_value;
            LcURegistry.GetString(m_reg_section, key, "INVALID_AUTORECOVER_CONTROL_IMPL_STRING", out r_value);
            if (r_value == "INVALID_AUTORECOVER_CONTROL_IMPL_STRING")
            {
                value = null;
                return false;
            }
            value = r_value;
            return true;
        }

        protected override Boolean WriteRegistry(String key, String value)
        {
            return LcURegistry.SetString(m_reg_section, key, value);
        }

        /// <summary>
        /// Same sentinel pattern for integers, with -27 as the default. Getting that value back
        /// returns false and sets value to 0.
        /// </summary>
        protected override Boolean DoReadRegistry(String key, out int value)
        {
            int r_value = LcURegistry.GetInt32(m_reg_section, key, -27);
            if (r_value == -27)
            {
                value = 0;
                return false;
            }
            value = r_value;
            return true;
        }

        protected override Boolean WriteRegistry(String key, int value)
        {
            return LcURegistry.SetInt32(m_reg_section, key, value);
        }

        /// <summary>
        /// s_EmptyTime is the default; getting it back means the key is absent, and value is then
        /// left as that zero-tick time.
        /// </summary>
        protected override Boolean DoReadRegistry(String key, out DateTime value)
        {
            value = LcURegistry.GetTime(m_reg_section, key, s_EmptyTime);
            return value != s_EmptyTime;
        }

        protected override Boolean WriteRegistry(String key, DateTime value)
        {
            return LcURegistry.SetTime(m_reg_section, key, value);
        }

        /// <summary>
        /// Installed as FilenameCheck.Instance by the constructor, so save-name checks made
        /// elsewhere reach the parent's prompt.
        /// </summary>
        private class AutoSaveNameChecker : FilenameCheck
        {
            public AutoSaveNameChecker(AutoRecoverControlImpl parent)
            {
                m_parent = parent;
            }
            public override CheckResult CheckForAutoSaveName(ref string filename)
            {
                return m_parent.CheckForAutoSaveOnSave(ref filename);
            }

            private AutoRecoverControlImpl m_parent;
        }

        // Handles the error reporting during the AutoSaving and
        // Recovery processes.
        private class AutoSaveProgress
        {
            private string m_error_text = "";
            private bool m_was_canceled = false;
            private bool m_was_error = false;
            private bool m_append_filename = false;

            /// <summary>
            /// Each call overwrites the previous one, so after an operation only the last reported
            /// message, file flag and cancel state remain. Every error seen is marked handled.
            /// </summary>
            public void OnError(object sender, ProgressErrorReportingEventArgs args)
            {
                m_was_error = true;
                m_append_filename = args.IsFileError;
                m_error_text = args.Message;
                m_was_canceled = args.Progress.IsCanceled;
                args.Handled = true;            
            }

            public bool WasCanceled { get { return m_was_canceled; } }
            public bool WasError { get { return m_was_error; } }
            public bool AppendFilename { get { return m_append_filename; } }
            public string ErrorText { get { return m_error_text; } }
        }

        /// <summary>
        /// Collects progress errors only while the save runs, then maps them to a status.
        /// Cancellation is checked before error, and only a clean run posts the status-bar notice.
        /// </summary>
        protected override ProgressStatus AutoSaveAs( String file, out string error)
        {
            var auto_save_progress = new AutoSaveProgress();

            Application.ProgressErrorReporting += auto_save_progress.OnError;

            LcOpKernel state = m_state;
            Progress progress = state.BeginProgress(
                                                    LcOpStateProgressEnd.lcOP_CAN_SUSPEND,
                                                    Application.Resources.GetStringSafe("AutoSave_AutoSaving") + ": " + file);

            state.AutoSaveAs(file, progress);
            state.EndProgress();

            Application.ProgressErrorReporting -= auto_save_progress.OnError;

            // error is set on every path; on success it is the empty string. For file errors the
            // path follows the message after a blank line.
            error = auto_save_progress.ErrorText;
            if (auto_save_progress.AppendFilename)
                error = error+"\n\n"+file;

            if (auto_save_progress.WasCanceled)
                return ProgressStatus.Cancel;
            if (auto_save_progress.WasError)
                return ProgressStatus.Error;

            LcOpAppUI.StatusBarNotify( Application.Resources.GetStringSafe("AutoSave_AutoSaved") + ": "+file );
            return ProgressStatus.Success;
        }
    
        /// <summary>
        /// Uses the same result mapping as AutoSaveAs. Here the unsubscribe and EndProgress sit in
        /// finally, so they happen even if loading throws. Files in auto-save format are recovered
        /// under their original name; any other file goes through an ordinary load.
        /// </summary>
        protected override ProgressStatus AutoRecoverFrom(String file, String original_name, out string error)
        {
            LcOpKernel state = m_state;
            Progress progress = state.BeginProgress(LcOpStateProgressEnd.lcOP_CAN_SUSPEND,
                Application.Resources.GetStringSafe("AutoSave_Recovering") + ": " + file);

            var auto_save_progress = new AutoSaveProgress();
            Application.ProgressErrorReporting += auto_save_progress.OnError;

            try
            {
                if (IsFileAutoSaveFormat(file))
                    state.AutoRecoverFrom(file, original_name, progress);
                else
                    state.TryLoadFile(file, progress);
            }
            finally
            {
                Application.ProgressErrorReporting -= auto_save_progress.OnError;
                state.EndProgress();
            }

            error = auto_save_progress.ErrorText;
            if (auto_save_progress.AppendFilename)
                error = error + "\n\n" + file;

            if (auto_save_progress.WasCanceled)
                return ProgressStatus.Cancel;
            if (auto_save_progress.WasError)
                return ProgressStatus.Error;

            LcOpAppUI.StatusBarNotify(Application.Resources.GetStringSafe("AutoSave_Recovered") + ": " + file);
            return ProgressStatus.Success;
        }

        /// <summary>
        /// Every condition must hold, in short-circuit order. The document must exist and have
        /// changed since the last auto-save, must not be empty, and must have at least one model
        /// whose first entry isn't disposed. After Dispose, m_state is null, so this gives false.
        /// </summary>
        protected override Boolean IsModifiedSinceLastAutoSave()
        {
            return m_state != null
                    && m_state.IsModifiedSinceLastAutoSave()
                    && !m_state.IsEmpty()
                    && Application.MainDocument.Models.Count > 0
                    && !Application.MainDocument.Models.First.IsDisposed;
        }

        protected override string DoGetCurrentOrNullFilePath()
        {
                return Application.MainDocument.CurrentFileName;
        }

        protected override String DoGetSuggestedFileName()
        {
            return Application.MainDocument.SuggestedFileName;
        }

        /// <summary>
        /// Returns the file name of the first model in the main document.
        /// </summary>
        protected override String GetLastLoadedPath()
        {
            Document doc = Application.MainDocument;
            Model document = doc.Models.First;
            return document.FileName;
        }

        // return a reference to an options directory, creating it if need be
        public LcUOptionSet GetOptionSet()
        {
            // The first call builds the whole option tree and registers it globally; later calls
            // return the cached set unchanged.
            if ( m_option_set == null )
            {
                // need to create the dir if it does not exist
                String autosaveDir = LcUResource.GetDataSearchDir( LcUResourceSearchDir.lcUSERCACHE_DIR ) + "\\AutoSave";

                try
                {
                    // A failure to create the folder is logged and not raised; the path still
                    // becomes the folder option's default.
                    System.IO.Directory.CreateDirectory(autosaveDir);
                }
                catch (System.IO.IOException)
                {
                    LcUError.LogWideString( "Unable to create autorecover directory " + autosaveDir );
                }
                catch( System.UnauthorizedAccessException )
                {
                    LcUError.LogWideString( "Unable to access autorecover directory " + autosaveDir );
                }

                // options will be separate from General Options
                LcUExOptionSet optionSet = new LcUExOptionSet();

                // initialize the optionSet
               
                optionSet.SetMyFlags( LcUOptionSetMyFlag.FOLDER );
                optionSet.SetHelpId( "option_AUTOSAVE");

                // data
                VariantData useTransientData = new VariantData( true );
                // Each enabler refers to another option by its full path under s_options_base,
                // together with a value. Composite validators join two validators, so
                // optionsChecker depends on both the enable and folder_mode options.
                LcUOptValueEnabler Enabled = new LcUOptValueEnabler( s_options_base + ".enable", new VariantData( true ), false ); 
                LcUOptionValidator optionsEnableChecker = new LcUOptValueEnabler( s_options_base + ".folder_opts.folder_mode", useTransientData, false );
                LcUOptCompositeValidator optionsChecker = new LcUOptCompositeValidator( Enabled, optionsEnableChecker );
                LcUOptionValidator manageDSEnableChecker = new LcUOptValueEnabler( s_options_base + ".folder_opts.manage_disk_space", new VariantData(true), false );

                optionSet.DefineBoolean( "enable", true, LcUOptionSetProfile.ALL, LcUOptionSetFlag.CHECKBOX );

                // define the contents of the autorecover folder settings
                LcUOptionValidator nonnegativeChecker = new LcUOptInt32RangeValidator( 1, Int32.MaxValue );
                LcUOptionValidator nonnegativeOptionsChecker = new LcUOptCompositeValidator( nonnegativeChecker, Enabled );

                LcUExOptionSet tmpDirOptionSet = new LcUExOptionSet();

                tmpDirOptionSet.SetMyFlags( LcUOptionSetMyFlag.FOLDER );
                // folder_mode is stored as generic data defaulting to true; UseDedicatedFolder
                // reads it back through GetData and converts it.
                tmpDirOptionSet.DefineData( "folder_mode", useTransientData, LcUOptionSetProfile.ALL, LcUOptionSetFlag.CHECKBOX, null, Enabled );
                tmpDirOptionSet.DefineWideString( "folder", autosaveDir, LcUOptionSetProfile.ALL, LcUOptionSetFlag.NONE, "dirname", optionsChecker );
                tmpDirOptionSet.DefineBoolean( "manage_disk_space", true, LcUOptionSetProfile.ALL, LcUOptionSetFlag.CHECKBOX, null, optionsChecker );

                // mem_limit combines four validators: manage_disk_space, folder_mode, the
                // 1-or-more range and enable.
                LcUOptionValidator diskSpaceValidator = new LcUOptCompositeValidator( manageDSEnableChecker, new LcUOptCompositeValidator( optionsEnableChecker, nonnegativeOptionsChecker ) );
                // Default 512, returned in megabytes by GetDiskSpaceLimitInMegs.
                tmpDirOptionSet.DefineInt32( "mem_limit", 512, LcUOptionSetProfile.ALL, LcUOptionSetFlag.NONE, "megabytes_spinner", diskSpaceValidator );

                optionSet.DefineSet( "folder_opts", tmpDirOptionSet, LcUOptionSetProfile.ALL, LcUOptionSetFlag.FOLDER_PANE, "auto_save_options" );

                // when will the file be auto saved
                LcUExOptionSet tmpFrequencySet = new LcUExOptionSet();

                // Default interval is 15 minutes.
                tmpFrequencySet.DefineInt32( "minutes", 15, LcUOptionSetProfile.ALL, LcUOptionSetFlag.NONE, "minutes_spinner", nonnegativeOptionsChecker );
                optionSet.DefineSet(  "frequency", tmpFrequencySet, LcUOptionSetProfile.ALL, LcUOptionSetFlag.FOLDER_PANE );

                // how many previous versions to keep
                LcUExOptionSet oldCopiesSet = new LcUExOptionSet();

                // By default, 3 previous copies are kept.
                oldCopiesSet.DefineInt32( "size", 3, LcUOptionSetProfile.ALL, LcUOptionSetFlag.NONE, null, nonnegativeOptionsChecker );
                optionSet.DefineSet( "history", oldCopiesSet, LcUOptionSetProfile.ALL, LcUOptionSetFlag.FOLDER_PANE );

                // all finished
                m_option_set = optionSet;
                LcUOption.DefineSet( s_options_base, m_option_set );     // we turn this off in Dispose
            }
            return m_option_set;
        }

        protected override Boolean IsEnabled()
        {
            return GetOptionSet().GetBoolean( "enable" );
        }

        /// <summary>
        /// Returns seconds; for example, the default 15 minutes gives 15 * 60 = 900.
        /// </summary>
        protected override int GetInterval()
        {
            return GetOptionSet().GetInt32( "frequency.minutes" ) * 60;
        }

        protected override String GetDedicatedFolder()
        {
            String retval;
            GetOptionSet().GetWideString( "folder_opts.folder", out retval );
            return retval;
        }

        /// <summary>
        /// folder_mode is generic data rather than a boolean option, so it is read into a
        /// VariantData and converted.
        /// </summary>
        protected override Boolean UseDedicatedFolder()
        {
            VariantData folderMode = new VariantData();
            GetOptionSet().GetData( "folder_opts.folder_mode", folderMode );
            return folderMode.ToBoolean();
        }

        protected override Boolean ManageDiskSpace()
        {
            return GetOptionSet().GetBoolean( "folder_opts.manage_disk_space" );
        }

        /// <summary>
        /// Widens the stored Int32 to long without scaling; the value stays in megabytes.
        /// </summary>
        protected override long GetDiskSpaceLimitInMegs()
        {
            return GetOptionSet().GetInt32( "folder_opts.mem_limit" );
        }

        protected override int GetNumOldCopiesToKeep()
        {
            return GetOptionSet().GetInt32( "history.size" );
        }

        /*
         *  Setting
         */
        private static String s_options_base = "general.autosave";
        /// <summary>
        /// Zero-tick time used as the registry default that marks a missing DateTime entry.
        /// </summary>
        private static readonly DateTime s_EmptyTime = new DateTime(0);
    }
}

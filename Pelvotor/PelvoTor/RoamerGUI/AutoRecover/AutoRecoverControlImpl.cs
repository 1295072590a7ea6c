using System;
using System.IO;
using PelvoTor.clr;
using PelvoTor.CommonGUI;
using PelvoTor.OdViewDll;
using PelvoTor.Gui;
using PelvoTor.Gui.Interface;
using NWMessageBox = PelvoTor.Gui.NWMessageBox;
using PelvoTor.Gui.ToolkitWrappers;

namespace PelvoTor.RoamerGUI.AutoRecover
{
    /// <summary>
    /// Implements a class to manage the auto recover control.
    /// </summary>
    public class AutoRecoverControlImpl : AutoRecoverControlImplBase
    {
        private string m_during_save;
        private StateWatcher m_state_watcher;
        private LcOwDocument m_state;
        private LcUExOptionSet m_option_set;
        private TimerInterface m_timer_interface;
        private int m_timer_id;
        private int m_timer_interval;
        private DateTime m_timer_start_time;
        private string m_reg_section = "AutoRecover";
        private bool m_first_idle = true;
       
        /// <summary>
        /// Initializes a new instance of the <see cref="AutoRecoverControlImpl"/> class.
        /// </summary>
        /// <param name="state">The LcOpDocument state object.</param>
        public AutoRecoverControlImpl(LcOwDocument state)
        {
            // This instance is registered as the active autosave implementation before anything
            // else is set up. Dispose unregisters it.
            LcOpAutosaveControlInterface.SetImpl(this);

            m_state = state;

            m_timer_interface = new TimerInterface(this);

            // Saves that go through FilenameCheck are routed to this instance, so the user can be
            // offered a name change when saving under an autosave name.
            FilenameCheck.Instance = new AutoSaveNameChecker(this);

            m_state_watcher = new StateWatcher();

            // say what we're interested in
            m_state_watcher.BeginWatch(m_state, LcOpPluginEnum.Part.AUTOSAVE);
            m_state_watcher.AddWatch(m_state.GetLoadFileEvent());         // see FileLoadOp
            m_state_watcher.AddWatch(m_state.GetAppendFileEvent());       // see FileLoadOp
            m_state_watcher.AddWatch(m_state.GetSaveCommonEvent());       // see FileSaveOp
            m_state_watcher.AddWatch(m_state.GetApplictionCloseEvent());     // see Exit
            m_state_watcher.OnNotify += new StateWatcher.NotifyPartsEvent(this.NotifySceneChange);
            m_state_watcher.OnNotifyEvents += new StateWatcher.NotifyEventsEvent(this.NotifyLoadSaveAndExit);

            // This call defines the options with their defaults now, so the getters below find
            // them on first use.
            GetOptionSet(); // set a default value
        }


        #region IDisposable support

        /// <summary>
        /// Implements the IDisposable pattern
        /// </summary>
        /// <param name="disposing">False if called from within finalizer.</param>
        protected override void Dispose(bool disposing)
        {
            if (m_option_set != null)
            {
                // Options are undefined only if this instance defined them.
                LcUOption.Undefine(s_options_base);
                m_option_set = null;
            }

            LcOpAutosaveControlInterface.SetImpl(null);

            base.Dispose(disposing);
        }
        #endregion IDisposable support

        /*
         * Virtual methods overloads
         */
        /// <summary>
        /// Overrides method
        /// </summary>
        /// <returns>The current DateTime</returns>
        protected override DateTime GetCurrentTime()
        {
            // UTC is used so timer arithmetic is not affected by daylight-saving changes.
            return DateTime.UtcNow;
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <returns>See base class</returns>
        protected override int GetProcessID()
        {
            return System.Diagnostics.Process.GetCurrentProcess().Id;
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <param name="process_id">See base class</param>
        /// <returns>See base class</returns>
        protected override bool IsRoamerProcess(int process_id)
        {
            System.Diagnostics.Process p = System.Diagnostics.Process.GetCurrentProcess();
            // Another process counts as the same application when its main module path matches
            // this one's exactly.
            string s = p.MainModule.FileName;

            try
            {
                System.Diagnostics.Process o = System.Diagnostics.Process.GetProcessById(process_id);
                string os = o.MainModule.FileName;

                if (s == os)
                    return true;
            }
            catch (ArgumentException)
            {
                // I guess not
            }
            catch (InvalidOperationException)
            {
                // the process exited while it was being examined
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // the process's modules cannot be read from here
            }

            return false;
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <returns>See base class</returns>
        protected override bool IsFirstIdle()
        {
            // This returns true exactly once per instance; every later call returns false.
            if (m_first_idle)
            {
                m_first_idle = false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <returns>See base class</returns>
        protected override bool IsModalDialogActive()
        {
            // Input being disabled on the main window is taken to mean a modal dialog is open.
            return !((MainWindow)NWForm.ApplicationMainWnd).InputEnabled;
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <param name="msg">See base class</param>
        /// <param name="caption">See base class</param>
        /// <param name="buttons">See base class</param>
        /// <param name="icon">See base class</param>
        /// <returns>See base class</returns>
        protected override NWDialogResult PromptMessageBox(string msg, string caption, DialogButtons buttons, NWMessageBox.Icon icon)
        {
            return NWMessageBox.Show(msg, caption, buttons, icon);
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <param name="message">See base class</param>
        /// <param name="caption">See base class</param>
        /// <param name="button1_text">See base class</param>
        /// <param name="icon">See base class</param>
        /// <returns>See base class</returns>
        protected override NWDialogResult PromptCustomMessageBox(string message, string caption, string button1_text, NWMessageBox.Icon icon)
        {
            return NWMessageBox.Show(message, caption, DialogButtons.OK, icon, button1_text);
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        protected override void PostSaveMessage()
        {
            ((MainWindow)NWForm.ApplicationMainWnd).RoamerSaveAsCmd();
        }

        /// <summary>
        /// Implement FilenameCheck.Instance.CheckForAutoSaveName
        /// </summary>
        /// <param name="filename">See FilenameCheck.CheckForAutoSaveName</param>
        /// <returns>See FilenameCheck.CheckForAutoSaveName</returns>
        internal FilenameCheck.CheckResult CheckForAutoSaveOnSave(ref string filename)
        {
            // Delegates to the shared prompt that may change the name; the name is passed by
            // reference, so it can be replaced.
            return base.PromptForRecommendedNameChange(ref filename);
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <param name="filename">See base class</param>
        /// <returns>See base class</returns>
        protected override bool PromptForSaveFilename(ref string filename)
        {
            // false is passed as the second argument to the bridge prompt.
            return Bridge.PromptForSaveFilename(ref filename, false);
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <returns>See base class</returns>
        protected override bool CanAutoRecover()
        {
            return Bridge.CanAutoRecover();
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <returns>See base class</returns>
        protected override void ChangeCommandLineForAutoRecover()
        {
            Bridge.ChangeCommandLineForAutoRecover();
        }

        /*
         * AutoRecovercontrol timer call backs
         */
        /// <summary>
        /// Implement Check for Elpsed Pings
        /// </summary>
        /// <param name="kernel"></param>
        /// <param name="id"></param>
        internal void TimerCallback(LcOpKernel kernel, int id)
        {
            if (id == m_timer_id)
            {
                // The id is cleared before OnTimer runs, so OnTimer can call EnsureTimer or
                // MakeTimer and schedule a fresh one-shot timer. Callbacks whose id does not match
                // the pending timer are ignored.
                m_timer_id = 0;
                OnTimer();
            }
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <param name="interval_seconds">See base class</param>
        protected override void EnsureTimer(int interval_seconds)
        {
            // MakeTimer does nothing while a timer is pending, so this only starts a timer when
            // none exists. m_timer_interval then still holds the running timer's interval, which
            // the check below compares against.
            MakeTimer(interval_seconds, interval_seconds);
            if (interval_seconds != m_timer_interval)
            {
                // the timer is already running at a different frequency
                // we just overrode it, we need to reset the timer value so it's correct
                int new_interval = Math.Max(interval_seconds - (int)(GetCurrentTime() - m_timer_start_time).TotalSeconds, 1);
                StopTimer();
                // The requested interval is stored, not the shortened one, so the next EnsureTimer
                // with the same value sees no change and keeps the schedule.
                MakeTimer(new_interval, interval_seconds);
            }
        }

        /// <summary>
        /// Set a timer if one is not already created.
        /// </summary>
        /// <param name="actual_interval">The actual interval for scheduling the timer.</param>
        /// <param name="requested_interval">See base class</param>
        private void MakeTimer(int actual_interval, int requested_interval)
        {
            // At most one one-shot timer is pending at a time.
            if (m_timer_id == 0)
            {
                m_timer_id = m_state.RequestOneShotTimer(actual_interval, m_timer_interface);
                // The requested interval and start time are recorded only when a timer is actually
                // created. Both are measured from GetCurrentTime, so the elapsed-time arithmetic
                // in EnsureTimer stays in UTC.
                m_timer_interval = requested_interval;
                m_timer_start_time = GetCurrentTime();
            }
        }
        /// <summary>
        /// Overrides method
        /// </summary>
        protected override void StopTimer()
        {
            if (m_timer_id != 0)
            {
                m_state.CancelOneShotTimer(m_timer_id, m_timer_interface);
                // Zero marks "no pending timer"; MakeTimer and TimerCallback both rely on it.
                m_timer_id = 0;
            }
        }

        /// <summary>
        /// Process scene change notifieds from LcUStateWatcher.
        /// </summary>
        /// <param name="undo_flags">See LcRStateWatcher.NotifySceneChange</param>
        /// <param name="access">See LcRStateWatcher.NotifySceneChange</param>
        /// <param name="from">See LcRStateWatcher.NotifySceneChange</param>
        public void NotifySceneChange(LcOpPluginEnum.Part undo_flags, LcOpState.Access access, StateWatcher from)
        {
            // Only APPEND access to the watched parts triggers the pre-write handling; other
            // access kinds are ignored.
            if (LcOpState.Access.APPEND == access)
                this.DoOnScenePreWrite();
        }

        /// <summary>
        /// Process scene change notifieds from LcUStateWatcher.
        /// </summary>
        /// <param name="evnt">See LcUStateWatcher.NotifyEvents</param>
        /// <param name="access">See LcUStateWatcher.NotifyEvents</param>
        /// <param name="from">See LcUStateWatcher.NotifyEvents</param>
        public void NotifyLoadSaveAndExit(LcOpStateEvent evnt, LcOpState.Access access, StateWatcher from)
        {
            // At most one of these casts is non-null for a given event. Save is checked first,
            // then close, then load.
            LcOpKernelFileEvent load_evnt = evnt as LcOpKernelFileEvent;
            LcOpSaveCommonEvent save_evnt = evnt as LcOpSaveCommonEvent;
            LcOpApplicationCloseEvent close_evnt = evnt as LcOpApplicationCloseEvent;
            if (save_evnt != null)
            {
                // Saves raised by the autosave itself are skipped, so they do not reset the state
                // tracked for user saves.
                if (!this.IsInAutoSave())
                {
                    string s = save_evnt.GetFilename();
                    // The file name being saved is held only for the duration of the save phase,
                    // so DoGetCurrentFilePath reports the target name while Bridge.CurrentFilepath
                    // has not yet changed. The finally block clears it even if the phase handler
                    // throws.
                    m_during_save = s;
                    try
                    {
                        switch (save_evnt.GetPhase())
                        {
                            case LcOpSaveCommonEvent.SaveCommonEventPhase.BEFORE:
                                this.DoOnScenePreSave();
                                break;

                            case LcOpSaveCommonEvent.SaveCommonEventPhase.AFTER:
                                // The modified flag is read after the save completes, so the
                                // post-save handler sees whether anything is still unsaved.
                                this.DoOnScenePostSave(m_state.IsModified());
                                break;

                        }
                    }
                    finally
                    {
                        m_during_save = null;
                    }
                }
            }
            else if (close_evnt != null)
            {
                this.DoOnExit();
            }
            else if (load_evnt != null)
            {
                // Loads performed while recovering are ignored, so a recovery is not treated as a
                // fresh user load.
                if (!this.IsInAutoRecover())
                {
                    this.DoOnFileLoadAppend(load_evnt.GetFilename());
                }
            }
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <param name="key">See base class</param>
        /// <param name="value">See base class</param>
        /// <returns>See base class</returns>
        protected override bool DoReadRegistry(string key, out string value)
        {
            string s;
            // This marker string is the default returned when the key is missing, so it
            // distinguishes "not stored" from any stored value, including an empty one.
            LcUSysRegistry.GetWideString(m_reg_section, key, "INVALID_AUTORECOVER_CONTROL_IMPL_STRING", out s);
            if (s == "INVALID_AUTORECOVER_CONTROL_IMPL_STRING")
            {
                value = null;
                return false;
            }

            value = s;
            return true;
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <param name="key">See base class</param>
        /// <param name="value">See base class</param>
        /// <returns>See base class</returns>
        protected override bool WriteRegistry(string key, string value)
        {
            return LcUSysRegistry.SetString(m_reg_section, key, value);
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <param name="key">See base class</param>
        /// <param name="value">See base class</param>
        /// <returns>See base class</returns>
        protected override bool DoReadRegistry(string key, out int value)
        {
            // -27 acts as the "not stored" marker. A key that actually holds -27 is therefore
            // reported as absent, and value becomes 0.
            int s = LcUSysRegistry.GetInt32(m_reg_section, key, -27);
            if (s == -27)
            {
                value = 0;
                return false;
            }

            value = s;
            return true;
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <param name="key">See base class</param>
        /// <param name="value">See base class</param>
        /// <returns>See base class</returns>
        protected override bool WriteRegistry(string key, int value)
        {
            return LcUSysRegistry.SetInt32(m_reg_section, key, value);
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <param name="key">See base class</param>
        /// <param name="value">See base class</param>
        /// <returns>See base class</returns>
        protected override bool DoReadRegistry(string key, out DateTime value)
        {
            // Times are stored as whole seconds since 1970-01-01, and 0 means "not stored". For
            // example, 86400 reads back as 1970-01-02 00:00.
            long s = LcUSysRegistry.GetTime(m_reg_section, key, 0);
            if (s == 0)
            {
                value = new DateTime(0);
                return false;
            }

            value = new DateTime(1970, 1, 1).AddSeconds(s);
            return true;
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <param name="key">See base class</param>
        /// <param name="value">See base class</param>
        /// <returns>See base class</returns>
        protected override bool WriteRegistry(string key, DateTime value)
        {
            DateTime epoch = new DateTime(1970,1,1);
            // Convert.ToInt64 rounds to the nearest second, so a round trip through the stored
            // value drops any fractional seconds.
            long seconds = System.Convert.ToInt64((value - epoch).TotalSeconds);
            return LcUSysRegistry.SetTime(m_reg_section, key, seconds);
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <param name="file">See base class</param>
        /// <param name="error">See base class</param>
        /// <returns>See base class</returns>
        protected override ProgressStatus AutoSaveAs(string file, out string error)
        {
            LcOpKernel kernel = m_state;

            LcOpProgress progress = kernel.BeginProgress(LcOpState.ProgressEnd.BLANK, LcUResource.FindString("AutoSave_AutoSaving") + ": " + file);

            AutoSaveProgress our_progress = new AutoSaveProgress(progress);
            kernel.AutoSaveAs(file, our_progress);

            kernel.EndProgress();

            error = our_progress.ErrorText;
            // Some errors ask for the file name to be shown. It is added after a blank line below
            // the message.
            if (our_progress.AppendFilename)
                error += "\n\n" + file;

            // A cancel is checked before an error, so a run that was both canceled and failed
            // reports Cancel. The status bar is updated only on success.
            if (our_progress.WasCanceled())
                return ProgressStatus.Cancel;
            if (our_progress.WasError)
                return ProgressStatus.Error;


            StatusBar.SetStatusBarText(LcUResource.FindString("AutoSave_AutoSaved") + ": " + file);
            return ProgressStatus.Success;
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <param name="file">See base class</param>
        /// <param name="original_name">See base class</param>
        /// <param name="error">See base class</param>
        /// <returns>See base class</returns>
        protected override ProgressStatus AutoRecoverFrom(string file, string original_name, out string error)
        {
            LcOpKernel kernel = m_state;

            LcOpProgress progress = kernel.BeginProgress(LcOpState.ProgressEnd.BLANK, LcUResource.FindString("AutoSave_Recovering") + ": " + file);
            AutoSaveProgress our_progress;
            try
            {
                our_progress = new AutoSaveProgress(progress);

                // Files in the autosave format are recovered together with their original name.
                // Any other file is loaded as an ordinary model.
                if (AutoRecoverControlImpl.IsFileAutoSaveFormat(file))
                {
                    kernel.AutoRecoverFrom(file, original_name, our_progress);
                }
                else
                {
                    kernel.TryLoadFile(file, our_progress);
                }
            }
            finally
            {
                // The progress display is always closed, even when the recovery or load throws.
                kernel.EndProgress();
            }

            error = our_progress.ErrorText;
            if (our_progress.AppendFilename)
                error += "\n\n" + file;

            if (our_progress.WasCanceled())
                return ProgressStatus.Cancel;
            if (our_progress.WasError)
                return ProgressStatus.Error;

            // After a successful recovery the current path becomes the original document's name,
            // not the autosave file, so a later save targets the original.
            Bridge.CurrentFilepath = original_name;

            StatusBar.SetStatusBarText(LcUResource.FindString("AutoSave_Recovered") + ": " + file);
            return ProgressStatus.Success;
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <returns>See base class</returns>
        protected override bool IsModifiedSinceLastAutoSave()
        {
            // An empty scene is never treated as modified, so nothing is autosaved when there is
            // nothing in it.
            return m_state.IsModifiedSinceLastAutoSave()
                // and something to save
                && !m_state.IsEmpty();
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <returns>See base class</returns>
        protected override string DoGetCurrentFilePath()
        {
            // OdViewDll.Bridge.CurrentFilepath is not up-to-date in OnScenePrewrite
            // because that happens only on LcOpStateEvent.Exit
            string picture = Bridge.CurrentFilepath;
            if (m_during_save != null)
                picture = m_during_save;
            return picture;
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <returns>See base class</returns>
        protected override string GetLastLoadedPath()
        {
            // The first partition in the scene is the one that was loaded first
            LcOaPathLink path = m_state.FileToPath(0);
            // Index 0 is assumed to resolve to a partition node; if it does not, the cast gives
            // null and the next line throws.
            LcOaPartition root = path.GetNode() as LcOaPartition;
            return root.GetFilename();
        }

        /// <summary>
        /// Get the 'AutoSave' option set from the LcUOptionSet 
        /// </summary>
        /// <returns>LcUOptionSet that has the automatic state save control options</returns>
        public LcUOptionSet GetOptionSet()
        {
            // The option set is built once and cached. Dispose undefines it and clears the field,
            // so a later call would define it again.
            if (m_option_set == null)
            {
                string autosave_dir = LcUResource.GetDataSearchDir(LcUResource.SearchDir.EDIT) + @"\" + "AutoSave";
                try
                {
                    // this does nothing if the directory already exists
                    Directory.CreateDirectory(autosave_dir);
                }
                catch (IOException) {} // whatever
                catch (UnauthorizedAccessException) { } // What ever

                LcUExOptionSet autosave_options = new LcUExOptionSet();
                autosave_options.SetMyFlags(LcUOptionSet.MyFlag.NOT_WRITE);
                autosave_options.SetHelpId(1048588);

                LcUData data_true = new LcUData(true);

                // Each validator enables an option only while the named option under
                // general.autosave holds true. Composite validators require all of their parts.
                LcUOptionValidator am_enabled_validator = new LcUOptValueEnabler(s_options_base + ".enable", new LcUData(true), false);
                LcUOptionValidator am_folder_validator = new LcUOptValueEnabler(s_options_base + ".folder_opts.folder_mode", data_true, false);
                LcUOptCompositeValidator folder_butt_validator = new LcUOptCompositeValidator(am_enabled_validator, am_folder_validator);

                LcUOptionValidator am_mem_enabled_validator = new LcUOptValueEnabler(s_options_base + ".folder_opts.manage_disk_space", new LcUData(true), false);

                autosave_options.DefineBoolean("enable",
                                                    true,
                                                    LcUOptionSet.Profile.EXTERNAL | LcUOptionSet.Profile.PROBABLY_DEFAULT,
                                                    LcUOptionSet.Flag.HIDDEN);

                // The range check keeps the interval at 1 minute or more, so GetInterval never
                // yields zero or a negative number of seconds.
                LcUOptionValidator am_min_interval_validator = new LcUOptInt32RangeValidator(1, System.Int32.MaxValue);
                LcUOptionValidator am_enabled_and_interval_validator = new LcUOptCompositeValidator(am_min_interval_validator, am_enabled_validator);


                LcUExOptionSet folder_options = new LcUExOptionSet();
                folder_options.SetMyFlags(LcUOptionSet.MyFlag.NOT_WRITE);

                folder_options.DefineData("folder_mode",
                                                data_true,
                                                LcUOptionSet.Profile.EXTERNAL | LcUOptionSet.Profile.PROBABLY_DEFAULT,
                                                LcUOptionSet.Flag.HIDDEN,
                                                null,
                                                am_enabled_validator);

                folder_options.DefineWideString("folder",
                                                    autosave_dir,
                                                    LcUOptionSet.Profile.EXTERNAL | LcUOptionSet.Profile.PROBABLY_DEFAULT,
                                                    LcUOptionSet.Flag.NONE, // NONE, so as to enable code-editing of this option in the Access Tool
                                                    "dirname",
                                                    folder_butt_validator);

                folder_options.DefineBoolean("manage_disk_space",
                                                    true,
                                                    LcUOptionSet.Profile.EXTERNAL | LcUOptionSet.Profile.PROBABLY_DEFAULT,
                                                    LcUOptionSet.Flag.HIDDEN,
                                                    null,
                                                    folder_butt_validator);

                // The disk-space limit is editable only when autosave is on, a dedicated folder is
                // used and disk-space management is on, and the value must be at least 1.
                LcUOptionValidator size_validator = new LcUOptCompositeValidator(am_mem_enabled_validator, new LcUOptCompositeValidator(am_folder_validator, am_enabled_and_interval_validator));

                folder_options.DefineInt32("mem_limit",
                                                512,
                                                LcUOptionSet.Profile.EXTERNAL | LcUOptionSet.Profile.PROBABLY_DEFAULT,
                                                LcUOptionSet.Flag.NONE, // NONE, so as to enable code-editing of this option in the Access Tool
                                                "megabytes_spinner",
                                                size_validator);

                autosave_options.DefineSet("folder_opts",
                                                folder_options,
                                                LcUOptionSet.Profile.EXTERNAL | LcUOptionSet.Profile.PROBABLY_DEFAULT,
                                                LcUOptionSet.Flag.TO_UPPER, // because Option Editor text doesn't look so nice unless we do this
                                                "auto_save_options");


                LcUExOptionSet frequency_options = new LcUExOptionSet();

                frequency_options.DefineInt32("minutes",
                                                    15,
                                                    LcUOptionSet.Profile.EXTERNAL | LcUOptionSet.Profile.PROBABLY_DEFAULT,
                                                    LcUOptionSet.Flag.NONE,   // NONE, so as to enable code-editing of this option in the Access Tool
                                                    "minutes_spinner",
                                                    am_enabled_and_interval_validator);

                autosave_options.DefineSet("frequency",
                                                frequency_options,
                                                LcUOptionSet.Profile.EXTERNAL | LcUOptionSet.Profile.PROBABLY_DEFAULT,
                                                LcUOptionSet.Flag.TO_UPPER); // because Option Editor text doesn't look so nice unless we do this

                LcUExOptionSet history_options = new LcUExOptionSet();
                history_options.DefineInt32("size",
                                                3,
                                                LcUOptionSet.Profile.EXTERNAL | LcUOptionSet.Profile.PROBABLY_DEFAULT,
                                                LcUOptionSet.Flag.NONE,  // NONE, so as to enable code-editing of this option in the Access Tool
                                                null,
                                                am_enabled_and_interval_validator);

                autosave_options.DefineSet("history",
                                                history_options,
                                                LcUOptionSet.Profile.EXTERNAL | LcUOptionSet.Profile.PROBABLY_DEFAULT,
                                                LcUOptionSet.Flag.TO_UPPER); // because Option Editor text doesn't look so nice unless we do this
                m_option_set = autosave_options;
                // The set is registered under general.autosave, and the option paths used by the
                // getters below are relative to it.
                LcUOption.DefineSet(s_options_base, m_option_set);
            }

            return m_option_set;
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <returns>See base class</returns>
        protected override bool IsEnabled()
        {
            return GetOptionSet().GetBoolean("enable");
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <returns>See base class</returns>
        protected override int GetInterval()
        {
            // The stored value is in minutes; the default of 15 gives 900 seconds.
            return GetOptionSet().GetInt32("frequency.minutes") * 60;
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <returns>See base class</returns>
        protected override string GetDedicatedFolder()
        {
            string folder_path;
            GetOptionSet().GetWideString("folder_opts.folder", out folder_path);
            return folder_path;
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <returns>See base class</returns>
        protected override bool UseDedicatedFolder()
        {
            LcUData dedicated_folder_mode = new LcUData();
            GetOptionSet().GetData("folder_opts.folder_mode", dedicated_folder_mode);
            // folder_mode is stored as generic data rather than a boolean, so it is read through
            // GetSafeBoolean.
            return dedicated_folder_mode.GetSafeBoolean();
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <returns>See base class</returns>
        protected override bool ManageDiskSpace()
        {
            return GetOptionSet().GetBoolean("folder_opts.manage_disk_space");
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <returns>See base class</returns>
        protected override long GetDiskSpaceLimitInMegs()
        {
            // The value is in megabytes; the default is 512.
            return GetOptionSet().GetInt32("folder_opts.mem_limit");
        }

        /// <summary>
        /// Overrides method
        /// </summary>
        /// <returns>See base class</returns>
        protected override int GetNumOldCopiesToKeep()
        {
            // The default keeps 3 older copies.
            return GetOptionSet().GetInt32("history.size");
        }

        private static string s_options_base = "general.autosave";

        private class AutoSaveNameChecker : FilenameCheck
        {
            private AutoRecoverControlImpl m_parent;
            public AutoSaveNameChecker(AutoRecoverControlImpl parent)
            {
                m_parent = parent;
            }

            public override FilenameCheck.CheckResult CheckForAutoSaveName( ref string filename )
            {
                return m_parent.CheckForAutoSaveOnSave( ref filename );
            }
        }

        /// <summary>
        /// Forwards kernel timer callbacks to the owning instance, which filters them by id.
        /// </summary>
        private class TimerInterface : LcOpKernelTimerInterface
        {
            private AutoRecoverControlImpl m_parent;
            public TimerInterface(AutoRecoverControlImpl parent)
            {
                m_parent = parent;
            }
            public override void OnTimer(LcOpKernel kernel, int id)
            {
                m_parent.TimerCallback(kernel, id);
            }
        }

        /// <summary>
        /// Wraps the kernel's progress object and records the last error instead of showing it.
        /// Cancel and progress calls pass through to the inner object.
        /// </summary>
        private class AutoSaveProgress : LcOpSwigProgress
        {
            private LcOpProgress m_inner_progress;
            private string m_error_text = "";
            private bool m_was_error = false;
            private bool m_append_filename = false;
            public AutoSaveProgress(LcOpProgress inner_progress)
            {
                m_inner_progress = inner_progress;
            }

            public override bool Progress(double fraction_done)
            {
                return m_inner_progress.Progress(fraction_done);
            }

            public override void BeginSubOp(double fraction, string message)
            {
                m_inner_progress.BeginSubOp(fraction, message);
            }

            public override void EndSubOp(bool completed)
            {
                m_inner_progress.EndSubOp(completed);
            }

            public override bool WasCanceled()
            {
                return m_inner_progress.WasCanceled();
            }

            public override void Cancel()
            {
                m_inner_progress.Cancel();
            }

            public override bool ProgressError(int error_code, string message, bool append_filename)
            {
                m_was_error = true;
                m_append_filename = append_filename;
                m_error_text = message;

                // Returning false reports the error as not handled here; the text is shown later
                // by the caller. Only the last error reported is kept.
                return false;
            }

            public bool WasError
            {
                get
                {
                    return m_was_error;
                }
            }

            public bool AppendFilename
            {
                get
                {
                    return m_append_filename;
                }
            }

            public string ErrorText
            {
                get
                {
                    return m_error_text;
                }
            }

        }
    }
}

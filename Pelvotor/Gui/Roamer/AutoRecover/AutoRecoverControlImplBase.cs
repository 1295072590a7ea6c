/*
 * Runs automatic saving and crash recovery for the open document, while subclasses supply the
 * registry, timer, dialogs, settings and the save and load work. OnTimer, RequestAutosave and a
 * deferred tick seen by OnIdle all lead to TryAutoSave, which writes the next numbered
 * "<name>.Autosave<N>.nwf" file, records it under the registry keys LastSaved, FileWas, Time and
 * ID, and then prunes old copies by count and by total size. On the first idle pass,
 * TryAutoRecover reads those keys back, offers recovery and then clears them. A nesting counter
 * from BeginDisableAutosave and EndDisableAutosave holds off saves, and the scene and exit hooks
 * stop the timer or update and clear the registry record.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

using Autodesk.Pelvotor.OdViewDll;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;


#pragma warning disable 0673

namespace Autodesk.Pelvotor.Gui.Roamer.AutoRecover
{
    using PelvoTor.clr;

    public abstract class AutoRecoverControlImplBase : LcOpAutosaveControlInterface
    {
        /// <summary>
        /// Marker between the base name and the copy number, as in "Plant.Autosave3.nwf";
        /// IsFileAutoSaveFormat matches it case-insensitively and takes its last occurrence.
        /// </summary>
        private const string AUTOSAVE_MIDDLE       = ".Autosave";
        /// <summary>
        /// Every autosave is written with this extension, whatever the document's own extension is,
        /// and the raw name from IsFileAutoSaveFormat is given it too.
        /// </summary>
        private const string AUTOSAVE_EXTENSION    = ".nwf";

        /// <summary>
        /// True only while TryAutoSave runs, and reset in its finally block; IsInAutoSave exposes
        /// it to subclasses.
        /// </summary>
        private bool m_in_auto_save                = false;
        /// <summary>
        /// True only while TryAutoRecover runs, and reset in its finally block; IsInAutoRecover
        /// exposes it.
        /// </summary>
        private bool m_in_auto_recover             = false;
        /// <summary>
        /// Nesting depth of BeginDisableAutosave calls. Saves are suppressed while it is above
        /// zero, so every Begin needs a matching End or autosaving stays off.
        /// </summary>
        private int m_suppress_count               = 0;
        /// <summary>
        /// Records a timer tick that found the document modified but could not save; the next
        /// OnIdle that still sees modifications performs that save.
        /// </summary>
        private bool m_timer_fired_but_suppressed  = false;
        /// <summary>
        /// Set by DoOnFileLoadAppend when a loaded file has an autosave name, and cleared by the
        /// next OnIdle that reaches the check, so the Save As prompt appears once per load.
        /// </summary>
        private bool m_check_loaded_filename       = false;
        /// <summary>
        /// Makes OnIdle non-reentrant, so an idle call that arrives while an earlier one is still
        /// running (for example, while one of its dialogs is open) returns at once.
        /// </summary>
        private bool m_recursion_guard             = false;
        
    
        
        //---------------------------------------------------------------------
        // Abstract methods
        
        // Registry
        protected abstract bool DoReadRegistry  (string key, out string value);
        /// <summary>
        /// The registry pairs store the values of the keys LastSaved, FileWas, Time and ID.
        /// ClearRegistryData writes an empty string, 0 and DateTime(0), and the private
        /// ReadRegistry wrappers treat exactly those values as absent.
        /// </summary>
        protected abstract bool WriteRegistry   (string key, string value);
        protected abstract bool DoReadRegistry (string key, out int value);
        protected abstract bool WriteRegistry  (string key, int value);
        protected abstract bool DoReadRegistry (string key, out System.DateTime value);
        protected abstract bool WriteRegistry  (string key, System.DateTime value);

        /// <summary>
        /// Stored as the Time key by SaveRegistryData; PromptForRecovery applies ToLocalTime to the
        /// value read back before showing it.
        /// </summary>
        protected abstract DateTime GetCurrentTime();
        /// <summary>
        /// Stored as the ID key; TryAutoRecover and DoOnExit compare the stored value with this to
        /// tell this process's record from another's.
        /// </summary>
        protected abstract int      GetProcessID();
        /// <summary>
        /// TryAutoRecover offers recovery when the stored ID is the current process or is not a
        /// running process of this kind.
        /// </summary>
        protected abstract bool     IsRoamerProcess(int process_id);

        /// <summary>
        /// Used by PromptForRecommendedNameChange; it may change filename, and a false result
        /// becomes FilenameCheck.CheckResult.CANCEL.
        /// </summary>
        protected abstract bool PromptForSaveFilename(ref string filename);
        protected abstract bool CanAutoRecover();
        /// <summary>
        /// Called only after AutoRecoverFrom reports Success.
        /// </summary>
        protected abstract void ChangeCommandLineForAutoRecover();


        // timer
        protected abstract void EnsureTimer(int interval_seconds);
        /// <summary>
        /// Called by the pre-save and pre-write hooks and, paired with EnsureTimer, to restart the
        /// countdown after a cancelled autosave.
        /// </summary>
        protected abstract void StopTimer();

        /// <summary>
        /// Outcome of an autosave or a recovery; the error text from either call is shown only for
        /// Error.
        /// </summary>
        protected enum ProgressStatus : int { Success, Error, Cancel };

        /// <summary>
        /// Writes the current document to the given autosave path; TryAutoSave records the registry
        /// and prunes only on Success.
        /// </summary>
        protected abstract ProgressStatus AutoSaveAs(string file, out string error);
        /// <summary>
        /// Receives the autosave path from LastSaved and the original document name from FileWas.
        /// </summary>
        protected abstract ProgressStatus AutoRecoverFrom(
            string file,
            string original_name,
            out string error
        );

        /// <summary>
        /// Gate that OnTimer, OnIdle and RequestAutosave all check before any save, so an unchanged
        /// document is never autosaved.
        /// </summary>
        protected abstract bool IsModifiedSinceLastAutoSave();
        /// <summary>
        /// First step of the name fallback chain: a null or empty result here gives
        /// DoGetSuggestedFileName, and if that is empty too, GetCurrentFilePath gives the localized
        /// untitled name.
        /// </summary>
        protected abstract string DoGetCurrentOrNullFilePath();
        protected abstract string DoGetSuggestedFileName();
        protected abstract bool TimerEnabled();
        /// <summary>The current file, or the name suggested for a document not yet saved.</summary>
        protected virtual string DoGetCurrentFilePath() { string file = DoGetCurrentOrNullFilePath(); return string.IsNullOrEmpty(file) ? DoGetSuggestedFileName() : file; }
        /// <summary>
        /// Its directory is the default autosave folder when no dedicated folder is used.
        /// </summary>
        protected abstract string GetLastLoadedPath();


        // config values
        protected abstract bool IsEnabled();
        /// <summary>
        /// Passed to EnsureTimer, whose parameter is in seconds.
        /// </summary>
        protected abstract int GetInterval();
        protected abstract string GetDedicatedFolder();
        /// <summary>
        /// Chooses GetDedicatedFolder over the last loaded file's directory, and is also required
        /// before disk space management runs.
        /// </summary>
        protected abstract bool UseDedicatedFolder();
        protected abstract bool ManageDiskSpace();
        /// <summary>
        /// Converted to bytes by multiplying by 1024 * 1024 in long arithmetic.
        /// </summary>
        protected abstract long GetDiskSpaceLimitInMegs();
        /// <summary>
        /// Maximum number of autosaves kept per document name after each successful save.
        /// </summary>
        protected abstract int GetNumOldCopiesToKeep();

        /// <summary>
        /// While true, a timer tick is deferred and OnIdle does nothing at all, recovery included.
        /// </summary>
        protected abstract bool IsModalDialogActive();
        protected abstract Autodesk.Pelvotor.Gui.Interface.NWDialogResult PromptMessageBox(
            string msg,
            string caption,
            Autodesk.Pelvotor.Gui.Interface.DialogButtons buttons,
            Autodesk.Pelvotor.Gui.NWMessageBox.Icon icon);
        /// <summary>
        /// TryAutoSave and OnIdle treat an OK result as the user choosing the custom button, and
        /// then call PostSaveMessage.
        /// </summary>
        protected abstract Autodesk.Pelvotor.Gui.Interface.NWDialogResult PromptCustomMessageBox(
            string msg,
            string caption,
            string button1_text,
            Autodesk.Pelvotor.Gui.NWMessageBox.Icon icon);

        /// <summary>
        /// Posts a save request; it is used when the user picks Save As from the autosave-name
        /// prompts.
        /// </summary>
        protected abstract void PostSaveMessage();
        /// <summary>
        /// Gates TryAutoRecover in OnIdle, but only on an idle pass that is enabled, has no modal
        /// dialog and is not suppressed.
        /// </summary>
        protected abstract bool IsFirstIdle();


        //---------------------------------------------------------------------
        // API


        public void OnTimer()
        {
            // The checks run from the cheapest decision outward: disabled, then unchanged, then
            // blocked.
            if (!IsEnabled())
                return;

            if (!IsModifiedSinceLastAutoSave())
                return;

            if (DoIsSuppressed() || IsModalDialogActive()) {
                // interactions are suppressed, but idle processing
                // should serve as a substitute as soon as suppression ends.
                m_timer_fired_but_suppressed = true;
                return;
            }

            // A tick that can save directly clears any earlier deferral, so OnIdle does not save a
            // second time for it.
            m_timer_fired_but_suppressed = false;

            TryAutoSave();
        }

        
        // yes, these have to be defined more than once, because none of the
        // various dependencies can go to anywhere else.
        protected static string FormatString(string error_name)
        {
            // Looks up a localized resource string. Some resource names carry "{0}{1}" as part of
            // the name itself, and the overloads below fill those placeholders through
            // string.Format.
            return NWString.GetResString(error_name);
        }
        protected static string FormatString(string error_name, string arg1)
        {
            return string.Format(NWString.GetResString(error_name), arg1);
        }
        protected static string FormatString(string error_name, string arg1, string arg2)
        {
            return string.Format(NWString.GetResString(error_name), arg1, arg2);
        }
        
        
        /// <summary>
        /// Convenience overload that discards the raw name.
        /// </summary>
        public static bool IsFileAutoSaveFormat(string file)
        {
            string raw_name;
            return IsFileAutoSaveFormat(file, out raw_name);
        }

        /// <summary>
        /// Worked example: "C:\x\Plant.Autosave12.nwf" becomes "Plant.Autosave12.nwf" (20
        /// characters). The marker is at index 5, so num_start is 14 and the length is 20 - 4 - 14
        /// = 2, which gives "12". That parses, so the method returns true with rawFilename
        /// "Plant.nwf".
        /// </summary>
        public static bool IsFileAutoSaveFormat(string file, out string rawFilename)
        {
            // Only the file name is examined, so folders whose names contain the marker cannot
            // match.
            file = Path.GetFileName(file);
            
            // When the name is not an autosave name, the out value is the bare file name, without
            // a directory.
            rawFilename = file;
            int index = file.LastIndexOf(AUTOSAVE_MIDDLE, StringComparison.InvariantCultureIgnoreCase);
            // Requires a non-empty base name, so ".Autosave1.nwf" is rejected because its index is
            // 0.
            if (index > 0) {
                int num_start = index + AUTOSAVE_MIDDLE.Length;
                string num_string =
                    file.Substring(
                        num_start,
                        file.Length - AUTOSAVE_EXTENSION.Length - num_start);

                int num;
                // An empty number, as in "Plant.Autosave.nwf", fails int.TryParse, so that name is
                // not treated as an autosave.
                if (int.TryParse(num_string, out num) &&
                    file.EndsWith(AUTOSAVE_EXTENSION)) {
                    
                    // The raw name always takes the .nwf extension, dropping everything from the
                    // marker onward.
                    rawFilename = file.Substring(0, index) + AUTOSAVE_EXTENSION;                    
                    return true;
                        
                }

                return false;
            } else {
                return false;
            }            
        }


        //---------------------------------------------------------------------
        // Utility methods


        // validate an auto-save folder
        // 
        // returns false if there was an error, and sets error_message to
        // a developer-readable explanation of what happened.
        
        private static bool ValidateAutoSaveFolder(string path_name, out string error_message)
        {
            //.. null
            if (path_name == null)
            {
                // A null folder can come from TryAutoSave when Path.GetDirectoryName of the last
                // loaded path returns null.
                error_message = FormatString("AutoSave_DirectoryIsNull");
                return false;
            }
            
            // A random name means the probe file is unlikely to collide with an existing file in
            // the folder.
            string testing_filename = Path.Combine(path_name, Path.GetRandomFileName());

            error_message = "";
            DirectoryInfo di = null;

            //.. too long
            try {
                di = new DirectoryInfo(path_name);
            } catch (PathTooLongException) {
                error_message = FormatString("AutoSave_DirectoryPathTooLong{0}", path_name);
                return false;
            } catch (ArgumentException) {
                // An invalid path that throws ArgumentException is reported with the same message
                // as a missing directory.
                error_message = FormatString("AutoSave_DirectoryDoesNotExist{0}", path_name);
                return false;
            }
            
            //.. doesn't exist
            if (!di.Exists) {
                error_message = FormatString("AutoSave_DirectoryDoesNotExist{0}", path_name);
                return false;
            }                

            //.. can't enumerate for files
            try {
                // The listing is discarded; only the exceptions matter, as proof the directory can
                // be read.
                Directory.GetFiles(path_name);
            } catch (UnauthorizedAccessException) {
                error_message = FormatString("AutoSave_NotPermittedReadDirectoryContents{0}", path_name);
                return false;
            } catch (IOException ex) {
                error_message = FormatString("AutoSave_CannotReadDirectoryContents{0}{1}", path_name, ex.Message);
                return false;
            }
            
            //.. can't create files
            try {
                FileStream stream = null;
                try {
                    // FileMode.Create makes the probe or truncates it, and one byte is written so
                    // the read step has data to read.
                    stream = File.Open(testing_filename, FileMode.Create, FileAccess.Write);
                    stream.WriteByte(0x01);
                    stream.Seek(0, SeekOrigin.Begin);

                } catch (UnauthorizedAccessException ex) {
                    error_message = FormatString("AutoSave_NotPermittedCreateFileInDirectory{0}{1}", path_name, ex.Message);
                    return false;
                } catch (IOException ex) {
                    error_message = FormatString("AutoSave_CannotCreateFileInDirectory{0}{1}", path_name, ex.Message);
                    return false;
                } finally {
                    if (stream != null)
                        stream.Close();
                }
                
                //.. can't read test files
                try {
                    // Reads the byte back twice, seeking between the reads, to prove that read
                    // access works.
                    stream = File.Open(testing_filename, FileMode.Open, FileAccess.Read);
                    stream.ReadByte();
                    stream.Seek(0, SeekOrigin.Begin);
                    stream.ReadByte();

                } catch (UnauthorizedAccessException ex) {
                    error_message = FormatString("AutoSave_NotPermittedReadFiles{0}{1}", path_name, ex.Message);
                    return false;
                } catch (IOException ex) {
                    error_message = FormatString("AutoSave_CannotReadFiles{0}{1}", path_name, ex.Message);
                    return false;
                } finally {
                    if (stream != null)
                        stream.Close();
                }
                
                //.. can't delete test files
                try {
                    // A failure here returns false, but the outer finally still retries the
                    // delete.
                    File.Delete(testing_filename);

                } catch (UnauthorizedAccessException ex) {
                    error_message = FormatString("AutoSave_NotPermittedDeleteFilesInDirectory{0}{1}", path_name, ex.Message);
                    return false;
                } catch (IOException ex) {
                    error_message = FormatString("AutoSave_CannotDeleteFilesInDirectory{0}{1}", path_name, ex.Message);
                    return false;
                }
                
            // safety finally: try to rm the testing file again, in
            // case the file was left over while some unpredicted
            // exception got triggered by accident.
            } finally {
                try {
                    // After a successful delete this second call does nothing, because File.Delete
                    // does not throw for a missing file; failures here are swallowed so the probe
                    // result stands.
                    File.Delete(testing_filename);
                } catch (UnauthorizedAccessException) {
                } catch (System.IO.IOException) {
                }
            }

            // Reached only when the create, read and delete probes all succeeded.
            error_message = "";
            return true;
        }        
        

        // just like the built in DateTime.CompareTo, except
        // with FileInfo's

        private static void SortDirectoryByCreation(ref List<FileInfo> files)
        {
            // Sorts oldest first by CreationTime; List.Sort is unstable, so files with equal times
            // may come in either order.
            files.Sort(delegate(FileInfo file1, FileInfo file2) {
                return file1.CreationTime.CompareTo(file2.CreationTime);
            });
        }


        // delete the oldest files: returns the number of files removed.

        private static int DeleteOldestFilesByNumber(
            List<FileInfo> filenames,
            int num_to_remove,
            out string error)
        {
            // Sorts the caller's list in place, so TryAutoSave's list is reordered as well.
            SortDirectoryByCreation(ref filenames);

            error = "";
            // Starts at the requested count and drops by one per failed delete. Example: 2
            // requested with 1 locked gives 1.
            int num_removed = num_to_remove;

            // Expects 0 <= num_to_remove <= filenames.Count, and the oldest files come first after
            // the sort.
            for (int i = 0; i != num_to_remove; ++i) {

                try {
                    filenames[i].Delete();

                } catch (UnauthorizedAccessException ex) {
                    // When several deletes fail, error keeps only the message from the last
                    // failure.
                    error = ex.Message;
                    // this file is locked in such a way that we are hopeless to ever remove it.
                    // decrement the number of files that we'll delete next time.
                    num_removed--;
                
                } catch (IOException ex) {
                    // This file appears to be in use, perhaps we will
                    // be able to delete it later.

                    // this will be weird if the file is locked only some of the
                    // time, but it's not worth the complexity of adding an
                    // arbitrary timer here, maybe
                    
                    error = ex.Message;
                    num_removed--;
                }
            }

            return num_removed;
        }

        /// <summary>
        /// Deletes the oldest files until more than the requested bytes are gone, and never the
        /// newest one. It returns the number of files tried, including failed ones, with the bytes
        /// actually freed in bytes_removed.
        /// </summary>
        private static int DeleteOldestFilesBySize(
            List<FileInfo> filenames,
            long mem_to_remove_in_bytes,
            out string error,
            out long bytes_removed)
        {
            SortDirectoryByCreation(ref filenames);

            error = "";
            long bytes_removed_so_far = 0;
            int i = 0;
            // Stopping before the last index keeps the newest file, which is the one just
            // autosaved.
            int end = filenames.Count - 1;
            // The loop continues while removed <= target, so the step that first exceeds the
            // target still runs. Example: with sizes of 40, 30, 20 and 10 MB and a target of 50
            // MB, it deletes 40 (total 40) and then 30 (total 70), then stops, returning 2.
            for (; bytes_removed_so_far <= mem_to_remove_in_bytes && i < end;
                bytes_removed_so_far += filenames[i].Length, i++) {

                try {
                    filenames[i].Delete();

                } catch (UnauthorizedAccessException ex) {
                    error = ex.Message;
                    // Cancels out the Length that the loop's increment adds back, so a failed
                    // delete counts no bytes.
                    bytes_removed_so_far -= filenames[i].Length;
                
                } catch (IOException ex) {
                    error = ex.Message;
                    bytes_removed_so_far -= filenames[i].Length;
                }
            }

            bytes_removed = bytes_removed_so_far;
            return i;
        }
            
        
        private void TryAutoSave()
        {
            // The flag is set before anything can throw; the finally block at the end always
            // clears it.
            m_in_auto_save = true;

            try {
                string filename = GetCurrentFilePath();
                // Only the file name is kept; the untitled fallback from GetCurrentFilePath can
                // also arrive here.
                filename = Path.GetFileName(filename);
                
                // A document that was itself opened from an autosave file is never autosaved.
                // Instead the user is offered Save As, and OK posts a save request.
                if (IsFileAutoSaveFormat(filename)) {
                    string msg     = FormatString("AutoSave_CannotAutoSaveAutoSave");
                    string caption = FormatString("AutoSave_AutoSave");
                    string opt1 = FormatString("AutoSave_SaveAs");

                    NWDialogResult result = PromptCustomMessageBox(msg, caption, opt1, NWMessageBox.Icon.Error);
                    if (result == NWDialogResult.OK) {
                        PostSaveMessage();
                    }
                    return;
                }

                // Default target folder: the directory of the last loaded file.
                string next_filename = Path.GetDirectoryName(GetLastLoadedPath());

                if (UseDedicatedFolder())
                    next_filename = GetDedicatedFolder();

                string directory_status;
                // On failure, the else branch shows directory_status, the localized reason from
                // the validation.
                if (ValidateAutoSaveFolder(next_filename, out directory_status)) {
                    
                    // Work out what the successive auto-saved file name should be.
                    string raw_filename = Path.GetFileNameWithoutExtension(filename);
                    raw_filename += AUTOSAVE_MIDDLE;

                    string next_autosave_name = raw_filename;
                    int largest_num = -1;
                    DirectoryInfo di = new DirectoryInfo(next_filename);
                    FileInfo[] file_list = di.GetFiles();
                    // Finds the highest existing number for this prefix. Example:
                    // Plant.Autosave0.nwf and Plant.Autosave2.nwf give 2, so the new file is
                    // Plant.Autosave3.nwf; with no matches, -1 becomes 0.
                    foreach (FileInfo cfile in file_list) {
                        string work_filename = cfile.Name;
                        
                        if (work_filename.StartsWith(next_autosave_name) &&
                            work_filename.EndsWith(AUTOSAVE_EXTENSION)) {

                            // Strips the prefix and then the extension, leaving only the digits to
                            // parse; names whose remainder is not an integer are ignored.
                            work_filename = work_filename.Remove(0, next_autosave_name.Length);
                            work_filename = Path.GetFileNameWithoutExtension(work_filename);

                            int trial = 0;
                            if (int.TryParse(work_filename, out trial)) {
                                largest_num = Math.Max(trial, largest_num);
                            }
                        }
                    }
                    largest_num++;
                    
                    next_autosave_name += largest_num.ToString();
                    filename = Path.Combine(next_filename, next_autosave_name + AUTOSAVE_EXTENSION);

                    // perform the auto-save on the current document, in
                    // PelvoTor terms.
                    string autosave_error;
                    // The save is attempted only after the folder passed validation.
                    ProgressStatus status = AutoSaveAs(filename, out autosave_error);
                    switch (status) {
                        
                    case ProgressStatus.Success:
                        
                        // Recording the registry only after a successful write means LastSaved
                        // always names a file that was fully saved.
                        SaveRegistryData(filename);

                        // cleanup any files that put us over
                        // the 'number of old copies to save' limit
                        int num_old_copies = GetNumOldCopiesToKeep();
                        DirectoryInfo working_dir = new DirectoryInfo(next_filename);
                        
                        // The wildcard is broad, so PurgeNonAutoSaveFiles keeps only the names
                        // that IsFileAutoSaveFormat accepts.
                        List<FileInfo> fname_info_list = PurgeNonAutoSaveFiles(
                            working_dir.GetFiles(raw_filename + "*.nwf"));                            
                        
                        int num_old_autosaves = fname_info_list.Count;
                        // Example: keeping 5 copies with 7 present, including the new one, deletes
                        // the 2 oldest, so the new file survives whenever the limit is at least 1.
                        int del_count = num_old_autosaves - num_old_copies;

                        if (del_count > 0) {
                            string delete_error;
                            DeleteOldestFilesByNumber(fname_info_list, del_count, out delete_error);
                            // we can either delete some, or all, but we want the
                            // user to know about either case
                            if (delete_error != null && delete_error != "") {
                                
                                string msg     = FormatString("AutoSave_CouldNotCleanUpFile{0}", delete_error);
                                string caption = FormatString("AutoSave_AutoSave");
                                PromptMessageBox(
                                    msg,
                                    caption,
                                    Autodesk.Pelvotor.Gui.Interface.DialogButtons.OK,
                                    Autodesk.Pelvotor.Gui.NWMessageBox.Icon.Warning);
                            }
                        }

                        // should we invoke disk space management
                        if (UseDedicatedFolder() && ManageDiskSpace()) {
                            
                            long limit_in_bytes = GetDiskSpaceLimitInMegs() * 1024 * 1024;
                            DirectoryInfo media_dir= new DirectoryInfo(GetDedicatedFolder());

                            List<FileInfo>fname_info_list2 = PurgeNonAutoSaveFiles(
                                media_dir.GetFiles("*.Autosave*.nwf"));

                            long taken_up = 0;
                            foreach (FileInfo file in fname_info_list2)
                                taken_up += file.Length;

                            // Positive only when the folder is over the limit. Example: 120 MB
                            // used against a 100 MB limit gives a 20 MB deficit.
                            long deficit_in_bytes = taken_up - limit_in_bytes;

                            // doesn't limit the total size if there is only
                            // one file: this is the last auto-saved file.

                            if (deficit_in_bytes > 0) {

                                string delete_error;
                                long deleted_in_bytes;
                                int num_to_delete = DeleteOldestFilesBySize(
                                    fname_info_list2,
                                    deficit_in_bytes,
                                    out delete_error,
                                    out deleted_in_bytes);

                                if (delete_error != null && delete_error != "") {
                                    string msg     = FormatString("AutoSave_CouldNotCleanUpFile{0}", delete_error);
                                    string caption = FormatString("AutoSave_AutoSave");
                                    PromptMessageBox(
                                        msg,
                                        caption,
                                        Autodesk.Pelvotor.Gui.Interface.DialogButtons.OK,
                                        Autodesk.Pelvotor.Gui.NWMessageBox.Icon.Warning);
                                }                                

                                // inform the user that this is on the ragged edge
                                // of being not possible...
                                if (taken_up - deleted_in_bytes > limit_in_bytes) {
                                    
                                    string msg     = FormatString(
                                        "AutoSave_CleanDirOneFileLeft{0}{1}",
                                        GetDiskSpaceLimitInMegs().ToString(),
                                        GetDedicatedFolder());

                                    string caption = FormatString("AutoSave_AutoSave");
                                    PromptMessageBox(
                                        msg,
                                        caption,
                                        Autodesk.Pelvotor.Gui.Interface.DialogButtons.OK,
                                        Autodesk.Pelvotor.Gui.NWMessageBox.Icon.Warning);
                                }
                            }
                        }

                        break; // ProgressStatus.Success
                        
                    // Failed saves leave the registry record and the old copies untouched.
                    case ProgressStatus.Error: {

                        string msg     = FormatString("AutoSave_AutoSaveFailed{0}{1}", filename, autosave_error);
                        string caption = FormatString("AutoSave_AutoSave");
                        PromptMessageBox(
                            msg,
                            caption,
                            Autodesk.Pelvotor.Gui.Interface.DialogButtons.OK,
                            Autodesk.Pelvotor.Gui.NWMessageBox.Icon.Warning);
                        
                        break;
                    }

                    // A cancelled save restarts the timer so the next attempt waits a full
                    // interval.
                    case ProgressStatus.Cancel:
                        // reset this.
                        this.StopTimer();
                        this.EnsureTimer(this.GetInterval());

                        break;
                    }
                } else {

                    string msg     = FormatString("AutoSave_CouldNotSaveToDir{0}{1}", next_filename, directory_status);
                    string caption = FormatString("AutoSave_AutoSave");
                    PromptMessageBox(
                        msg,
                        caption,
                        DialogButtons.OK,
                        NWMessageBox.Icon.Warning);
                }
            }
            finally {
                m_in_auto_save = false;
            }
        }


        // keep only auto-saved files

        private static List<FileInfo> PurgeNonAutoSaveFiles(FileInfo[] old_files)
        {
            // Returns a new list with the input order kept and only the names that
            // IsFileAutoSaveFormat accepts.
            List<FileInfo> files = new List<FileInfo>();
            
            foreach (FileInfo cfile in old_files)
            {
                // This is ugly: several types of files can be saved inside the nwf directory.
                if (IsFileAutoSaveFormat(cfile.Name)) {                    
                    files.Add(cfile);
                    continue;
                }
            }
            return files;
        }
        
        private void TryAutoRecover()
        {
            // Set before the try block, and cleared in the outer finally whatever happens.
            m_in_auto_recover = true;

            try {
                string last_saved_filename;
                string was_filename;
                int    process_id;
                DateTime saved_time;
                                
                // The && chain short-circuits, so recovery needs CanAutoRecover and all four keys
                // present, where an empty string, 0 or DateTime(0) counts as missing.
                if (CanAutoRecover() 
                    && ReadRegistry("LastSaved", out last_saved_filename) 
                    && ReadRegistry("FileWas", out was_filename)
                    && ReadRegistry("ID", out process_id)
                    && ReadRegistry("Time", out saved_time)) {
                    
                    // it's not an autosave leftover, unless it was left over: if the process
                    // that wrote the registry entry has died, or written over it, assume
                    // autorecover is not in order.
                    if (process_id == GetProcessID() || !IsRoamerProcess(process_id)) {
                        
                        // The inner finally clears the record whether the user accepts, declines,
                        // or recovery fails or throws, so one leftover record prompts at most
                        // once.
                        try {

                            //.. prompt user whether to autorecover or not;
                            if (PromptForRecovery(was_filename, last_saved_filename, saved_time)) {
                                
                                string error;
                                // Recovery reads from the autosave path but passes the original
                                // name, so the subclass can restore the document's identity.
                                ProgressStatus status = AutoRecoverFrom(last_saved_filename, was_filename, out error);
                                switch (status) {
                                case ProgressStatus.Cancel:
                                    // do nothing
                                    break;
                                    
                                case ProgressStatus.Success:
                                    // swap the original document for the autorecovered one.
                                    ChangeCommandLineForAutoRecover();
                                    break;
                                    
                                case ProgressStatus.Error: {
                                    
                                    // Reports the autosave path that failed to load, together with
                                    // the subclass's error text.
                                    string msg     = FormatString("AutoSave_AutoRecoverFailed{0}{1}", last_saved_filename, error);
                                    string caption = FormatString("AutoSave_AutoRecover");
                                    PromptMessageBox(
                                        msg,
                                        caption,
                                        DialogButtons.OK,
                                        NWMessageBox.Icon.Warning);

                                    break;
                                }
                                }
                            }
                        }
                        finally {
                            ClearRegistryData();
                        }
                    }
                }
            }
            finally {
                m_in_auto_recover = false;
            }
        }


        // Ask permission of the user to recover the file from an
        // apparent crash, given the original name of the crashed
        // file, the name of the autosaved version (the two might be
        // the same) and the time the most last autosave was made.

        private bool PromptForRecovery(
            string original_filename,
            string saved_filename, 
            DateTime saved_time)
        {
            string msg;
            string caption;
            DateTime local = saved_time.ToLocalTime();
            // Equal names mean the record came from DoOnScenePostSave, which stores the saved
            // document as both LastSaved and FileWas; otherwise LastSaved is an autosave file.
            if (original_filename == saved_filename) {
                
                msg     = FormatString("AutoSave_Recover_NormalSave_Prompt{0}{1}", original_filename, local.ToString());
                caption = FormatString("AutoSave_Recover_NormalSave_Caption");
                
            } else {
                
                msg     = FormatString("AutoSave_Recover_AutoSave_Prompt{0}{1}", original_filename, local.ToString());
                caption = FormatString("AutoSave_Recover_AutoSave_Caption");

            }

            NWDialogResult result = PromptMessageBox(
                msg,
                caption,
                Autodesk.Pelvotor.Gui.Interface.DialogButtons.YesNo,
                Autodesk.Pelvotor.Gui.NWMessageBox.Icon.Error);

            // Any answer other than Yes, including closing the dialog, declines recovery.
            return result == Autodesk.Pelvotor.Gui.Interface.NWDialogResult.Yes;
        }
        
        /// <summary>
        /// IsFileAutoSaveFormat writes its raw name into filename. For an autosave name, the result
        /// is ACCEPTED when the user agrees and picks a name, and CANCEL when they abort the file
        /// dialog; otherwise it is STANDARD.
        /// </summary>
        protected FilenameCheck.CheckResult PromptForRecommendedNameChange(ref string filename)
        {
            string original = filename;
            if (IsFileAutoSaveFormat(filename, out filename)) {
                string msg     = FormatString("AutoSave_RecommendNameChange{0}", original);
                string caption = FormatString("AutoSave_AttemptSave");
                NWDialogResult result = PromptMessageBox(
                    msg,
                    caption,
                    Autodesk.Pelvotor.Gui.Interface.DialogButtons.YesNo,
                    Autodesk.Pelvotor.Gui.NWMessageBox.Icon.Error);
                
                // Answering No keeps the user's original choice and returns STANDARD.
                if (result == Autodesk.Pelvotor.Gui.Interface.NWDialogResult.Yes) {
                    
                    if (PromptForSaveFilename(ref filename)) {
                        return FilenameCheck.CheckResult.ACCEPTED;
                    }
                    else {
                        return FilenameCheck.CheckResult.CANCEL;
                    }
                }
            }
            return FilenameCheck.CheckResult.STANDARD;
        }

        private void SaveRegistryData(string saved_file)
        {
            // All four keys are written even after a failure, and a single warning covers any
            // failures.
            bool success = true;

            if (!WriteRegistry("LastSaved", saved_file))
                success = false;

            // FileWas is the current document path, with the untitled fallback, not the autosave
            // path.
            if (!WriteRegistry("FileWas", this.GetCurrentFilePath()))
                success = false;

            if (!WriteRegistry("Time", this.GetCurrentTime()))
                success = false;
            
            if (!WriteRegistry("ID", this.GetProcessID()))
                success = false;

            if (!success) {
                string msg     = FormatString("AutoSave_CouldNotSaveToRegistry");
                string caption = FormatString("AutoSave_AutoSave");
                PromptMessageBox(
                    msg,
                    caption,
                    DialogButtons.OK,
                    NWMessageBox.Icon.Warning);
            }
        }


        private void ClearRegistryData()
        {
            // Writes the sentinel values that the ReadRegistry wrappers read as absent, so
            // TryAutoRecover and DoOnExit see no record afterwards.
            bool success = true;

            if (!WriteRegistry("LastSaved", ""))
                success = false;
            
            if (!WriteRegistry("FileWas", ""))
                success = false;

            if (!WriteRegistry("Time", new DateTime(0)))
                success = false;

            if (!WriteRegistry("ID", 0))
                success = false;

            if (!success) {
                string msg     = FormatString("AutoSave_CouldNotClearRegistry");
                string caption = FormatString("AutoSave_AutoSave");
                PromptMessageBox(
                    msg,
                    caption,
                    Autodesk.Pelvotor.Gui.Interface.DialogButtons.OK,
                    Autodesk.Pelvotor.Gui.NWMessageBox.Icon.Warning);
            }
        }


        private bool ReadRegistry(string key, out string value)
        {
            // A null or empty string counts as missing even when the subclass reports success.
            bool success = DoReadRegistry(key, out value);
            if (value == null || value == "")
                return false;
            return success;
        }

        private bool ReadRegistry(string key, out int value)
        {
            // Zero counts as missing, matching the value that ClearRegistryData writes for ID.
            bool success = DoReadRegistry(key, out value);
            if (value == 0)
                return false;
            return success;
        }

        private bool ReadRegistry(string key, out DateTime value)
        {
            // DateTime(0) counts as missing, matching the value that ClearRegistryData writes for
            // Time.
            bool success = DoReadRegistry(key, out value);
            if (value.Equals(new DateTime(0)))
                return false;
            return success;
        }
        
        

        //---------------------------------------------------------------------
        // Event handlers

        public void OnIdle()
        {
            // The guard is set inside a try so the finally block always clears it, even when an
            // early return is taken.
            if (m_recursion_guard) {
                return;
            }

            m_recursion_guard = true;
            try {
                // While disabled or a modal dialog is up, nothing runs, neither recovery nor the
                // deferred save.
                if (!IsEnabled() || IsModalDialogActive()) {
                    return;
                }

                if (DoIsSuppressed())
                    return;


                //--
                // auto-recover
                
                if (this.IsFirstIdle()) {
                    // Recovery runs before the autosave checks, so a recovered document is in
                    // place before any autosave of it.
                    TryAutoRecover();
                }
                    

                // this is only used to detect the auto-save filename during
                //  a File|Open operation: we don't want to include the autosave results.

                if (m_check_loaded_filename) {
                    // Cleared before the check, so the prompt is shown once per loaded autosave
                    // file.
                    m_check_loaded_filename = false;
                    
                    if (IsFileAutoSaveFormat(this.GetCurrentFilePath())) {

                        string msg     = FormatString("AutoSave_OpenRecommendSaveAs");
                        string caption = FormatString("AutoSave_AutoSave");
                        string opt1    = FormatString("AutoSave_SaveAs");
                        NWDialogResult result = PromptCustomMessageBox(msg, caption, opt1, NWMessageBox.Icon.Error);
                        if (result == NWDialogResult.OK) {
                            // Choosing Save As ends this idle pass before the timer section.
                            PostSaveMessage();
                            return;
                        }
                    }
                }


                //
                //-- Timer

                if (this.IsModifiedSinceLastAutoSave()) {

                    // A tick that was skipped while suppressed or during a modal dialog saves now
                    // instead of waiting another interval.
                    if (m_timer_fired_but_suppressed) {
                        m_timer_fired_but_suppressed = false;
                        TryAutoSave();

                    } else {                        
                        // ensure the timer keeps going, in case it was deleted
                        // from another thread
                        EnsureTimer(GetInterval());
                    }
                }
                
            } finally {
                m_recursion_guard = false;
            }
        }


        
        //---------------------------------------------------------------------
        // Transaction Suppress

        public override void BeginDisableAutosave()
        {
            // Calls nest: two Begins need two Ends before saves resume.
            m_suppress_count++;
        }

        public override void EndDisableAutosave()
        {
            m_suppress_count--;
        }

        /// <summary>
        /// Saves immediately, skipping the timer. Unlike OnTimer it does not check
        /// IsModalDialogActive, and it does not record a deferral when suppressed.
        /// </summary>
        public override void RequestAutosave()
        {
            if (IsEnabled())
            {
                if (IsModifiedSinceLastAutoSave())
                {
                    if (!(DoIsSuppressed()))
                    {
                        TryAutoSave();
                    }
                }
            }
        }
        


        //---------------------------------------------------------------------
        // Accessors
        
        protected bool DoIsSuppressed()
        {
            // Any positive nesting depth suppresses saving.
            return m_suppress_count > 0;

        }
        
        protected bool IsInAutoSave()
        {
           return m_in_auto_save;
        }
        
        protected bool IsInAutoRecover()
        {
           return m_in_auto_recover;
        }

        protected string GetCurrentFilePath()
        {
            // The untitled resource applies only when DoGetCurrentFilePath still yields null or
            // empty, and that name then also becomes the autosave base name.
            string file = DoGetCurrentFilePath();

            if (file == null || file == "") {
                return NWString.GetResString("AutoSave_Untitled");
            }

            return file;
        }
        
        
        //---------------------------------------------------------------------
        // Hooks

        protected void DoOnScenePreWrite()
        {
            // Stops the timer so it cannot tick during the write; OnIdle re-arms it once the
            // document is modified again.
            StopTimer();
        }
        
        protected void DoOnFileLoadAppend() { DoOnFileLoadAppend(GetCurrentFilePath()); }

        protected void DoOnFileLoadAppend(string filename)
        {
            // Loading an autosave file only sets the flag here; the prompt itself waits for
            // OnIdle.
            if (IsFileAutoSaveFormat(filename)) {
                m_check_loaded_filename = true;

            }
        }

        protected void DoOnExit()
        {
            int process_id;

            // The record is cleared only when its ID is this process, so a record left by another
            // instance survives this exit.
            if (ReadRegistry("ID", out process_id)) {
                if (process_id == GetProcessID()) {
                    ClearRegistryData();
                }
            }
        }
        
        protected void DoOnScenePreSave()
        {
            // Stops the timer for the duration of the user's save.
            StopTimer();
        }

        protected void DoOnScenePostSave(bool is_modified)
        {
            // After a save that leaves the document unmodified, the saved file itself becomes the
            // recovery record, which PromptForRecovery later presents as a normal save.
            if (!is_modified) {
                SaveRegistryData(this.GetCurrentFilePath());
            }
        }
    }
    
}

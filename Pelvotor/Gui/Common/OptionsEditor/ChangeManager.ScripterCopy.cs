/*
 * Records edits made in an options editor so that they can later be committed or rolled back.
 * Before any edit writes to a live set (single values, batches, whole-set submissions, array
 * inserts and removals), BackupSet stores a copy of the top-level set that holds it, together with
 * a restore policy. DiscardChanges replays those copies through their policies, while ApplyChanges
 * only forgets them, because each edit has already written straight into the live sets. SetDataAtI
 * also gathers the names of changed options whose flags call for a restart, and ShowRestartWarning
 * reports them. Controls that fail validation are listed and block ApplyChanges, and two optional
 * callbacks tell the host about changes.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Logic;
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    public class ChangeManager
    {
        /// <summary>
        /// Called through Update after single writes, batches, array edits, discards and applies,
        /// whether or not the edit succeeded.
        /// </summary>
        public delegate void UpdateCallback();

        /// <summary>
        /// Raised through OptionUpdated, which only the single-value SetDataAt calls and only after
        /// a successful write.
        /// </summary>
        public delegate void OptionChanged(Option opt);

        /// <summary>
        /// Restores an option's live set from a stored copy. It is either ApplySetPolicy or
        /// ApplyArrayPolicy.
        /// </summary>
        private delegate void ApplyPolicy(Option option, LcUExOptionSet set, LcUOptionLock olock);

        /// <summary>
        /// Pairs a snapshot with the policy that BackupSet chose for it, depending on whether the
        /// set carries the array flag.
        /// </summary>
        private struct SetWithPolicy
        {
            public ApplyPolicy m_policy;

            public LcUExOptionSet m_set_from;
        }

        /// <summary>
        /// Chooses between ArrayInsert and ArrayRemove in DoArrayFunc.
        /// </summary>
        private enum eArrayFunc
        {
            eAdd,
            eRemove
        }

        private IFocusedControl m_focus_control;

        private Option m_editing_option;

        /// <summary>
        /// Holds one entry per top-level set touched since the last apply or discard. BackupSet
        /// never overwrites an entry, so each snapshot keeps the state from before the first edit.
        /// HasChanges reports whether the dictionary is non-empty.
        /// </summary>
        private Dictionary<Option, SetWithPolicy> m_undo_sets = new Dictionary<Option, SetWithPolicy>();

        /// <summary>
        /// Lists the controls that currently fail validation. SetIsInvalid checks for an existing
        /// entry before adding, so a handle appears at most once.
        /// </summary>
        private List<ControlHandle> m_invalid_controls = new List<ControlHandle>();

        /// <summary>
        /// Holds the user names of options whose successful write hit the restart flag, with no
        /// duplicates. ShowRestartWarning empties the list.
        /// </summary>
        private List<string> m_restart_options = new List<string>();

        private OptionRoot m_root;

        private UpdateCallback m_callback;

        private OptionChanged m_opt_callback;

        private bool m_cancelling;

        private bool m_locks_modified;

        /// <summary>
        /// Selects the profile that CurrentProfile returns.
        /// </summary>
        private bool m_advanced;

        public ChangeManager(OptionRoot root)
        {
            m_root = root;
        }

        /// <summary>
        /// Returns the same result as the overload below. On failure with a non-null control, it
        /// puts the message from the set into the control's ErrorText, or a resource text naming
        /// the option when that message is empty.
        /// </summary>
        public bool SetDataAt(Option option, VariantData data, LogControl control)
        {
            string message;
            bool num = SetDataAt(option, data, out message);
            if (control != null && !num)
            {
                if (string.IsNullOrEmpty(message))
                {
                    using LcUOptionLock olock = new LcUOptionLock();
                    message = string.Format(Api.Application.Resources.GetStringSafe("OptionsEditor_ErrorOpt{0}"), option.GetFullyQualifiedName(olock));
                }

                control.ErrorText = message;
            }

            return num;
        }

        public bool SetDataAt(Option option, VariantData data, out string message)
        {
            string ownerPath = option.OwnerPath;
            // The backup must come before the write so that the recorded snapshot holds the value
            // from before the edit.
            BackupSet(option);
            using LcUOptionLock olock = new LcUOptionLock();
            bool num = SetDataAtI(option, data, ownerPath, olock, out message);
            if (num)
            {
                OptionUpdated(option);
            }

            // Update runs even when the write failed, so the host can refresh its error and change
            // state.
            Update();
            return num;
        }

        /// <summary>
        /// Writes every pair under one shared lock and returns how many writes succeeded. Failures
        /// are skipped and their messages dropped, OptionUpdated is never raised, and Update runs
        /// once after the loop.
        /// </summary>
        public int SetDatas(KeyValuePair<Option, VariantData>[] values)
        {
            int num = 0;
            using (LcUOptionLock olock = new LcUOptionLock())
            {
                KeyValuePair<Option, VariantData>[] array = values;
                for (int i = 0; i < array.Length; i++)
                {
                    KeyValuePair<Option, VariantData> keyValuePair = array[i];
                    Option key = keyValuePair.Key;
                    string ownerPath = key.OwnerPath;
                    BackupSet(key);
                    VariantData value = keyValuePair.Value;
                    if (SetDataAtI(key, value, ownerPath, olock, out var _))
                    {
                        num++;
                    }
                }

                Update();
            }

            return num;
        }

        /// <summary>
        /// Copies data values from setCopy into destSet and returns how many were written. A named
        /// source entry is placed by looking up its name in the destination, and an unnamed one
        /// keeps its position. For example, entry 2 named X that is found at index 5 writes to 5,
        /// while an unnamed entry 2 writes to 2.
        /// </summary>
        public int SubmitSet(Option destSet, LcUExOptionSet setCopy)
        {
            int num = 0;
            using (LcUOptionLock olock = new LcUOptionLock())
            {
                LcUOptionSet asSet = destSet.GetAsSet(olock);
                string fullyQualifiedName = destSet.GetFullyQualifiedName(olock);
                BackupSet(destSet);
                int numOptions = setCopy.GetNumOptions();
                for (int i = 0; i != numOptions; i++)
                {
                    // Any source entry that is itself a set stops the whole submission with an
                    // exception; entries already written stay written.
                    if (setCopy.GetSubOptions(i) != null)
                    {
                        throw new Exception("SubmitSet - subsets not supported yet");
                    }

                    int num2 = i;
                    string name = setCopy.GetName(i);
                    VariantData data = new VariantData();
                    if (!string.IsNullOrEmpty(name))
                    {
                        num2 = asSet.FindOption(name);
                    }

                    // Source entries that yield no data value are skipped and not counted.
                    if (setCopy.GetDataValue(i, data))
                    {
                        // Builds a handle to the child at the resolved position inside the
                        // destination set.
                        Option option = Option.CreateHandle(destSet.OwnerPath, destSet.Index, num2, destSet.Root);
                        if (SetDataAtI(option, data, fullyQualifiedName, olock, out var _))
                        {
                            num++;
                        }
                    }
                }
            }

            Update();
            return num;
        }

        public bool InsertEntry(Option setFrom, int pos)
        {
            return DoArrayFunc(setFrom, pos, eArrayFunc.eAdd);
        }

        public bool RemoveEntry(Option setFrom, int pos)
        {
            return DoArrayFunc(setFrom, pos, eArrayFunc.eRemove);
        }

        public void SetFocus(IFocusedControl control)
        {
            m_focus_control = control;
        }

        public void ClearFocus()
        {
            SetFocus(null);
        }

        public IFocusedControl GetFocus()
        {
            return m_focus_control;
        }

        public Option SelectedOption
        {
            get
            {
                return m_editing_option;
            }
            set
            {
                m_editing_option = value;
            }
        }

        /// <summary>
        /// Also switches the control's error display to match broken.
        /// </summary>
        public void SetIsInvalid(ControlHandle handle, bool broken)
        {
            handle.Control.ShowError = broken;
            if (broken)
            {
                if (!GetIsInvalid(handle))
                {
                    m_invalid_controls.Add(handle);
                }
            }
            else
            {
                m_invalid_controls.Remove(handle);
            }
        }

        public bool GetIsInvalid(ControlHandle handle)
        {
            return m_invalid_controls.IndexOf(handle) != -1;
        }

        public int NumInvalid => m_invalid_controls.Count;

        public bool HasChanges => m_undo_sets.Count != 0;

        /// <summary>
        /// Shows one message listing the names joined by CommaList. The list is cleared whether or
        /// not a warning was shown, so each name is reported once.
        /// </summary>
        public void ShowRestartWarning()
        {
            if (m_restart_options.Count != 0)
            {
                string text = CommaList(m_restart_options.GetEnumerator());
                NWMessageBox.Show(string.Format(Api.Application.Resources.GetStringSafe("RoamerGui_OptionsRestartWarning{0}"), text));
            }

            m_restart_options.Clear();
        }

        /// <summary>
        /// Builds the user names of all invalid controls as one comma list for display.
        /// </summary>
        public string InvalidControlList
        {
            get
            {
                using LcUOptionLock olock = new LcUOptionLock();
                List<string> list = new List<string>();
                foreach (ControlHandle invalid_control in m_invalid_controls)
                {
                    list.Add(invalid_control.Option.GetUserName(olock));
                }

                return CommaList(list.GetEnumerator());
            }
        }

        /// <summary>
        /// Starts at the selected option's own set, or its parent set for a data option, and walks
        /// up through the parents. It stops at the first set whose InvokeHelp returns true or that
        /// carries a help id, which is then opened in the help file.
        /// </summary>
        public bool DisplayPerOptionHelp()
        {
            Option selectedOption = SelectedOption;
            if (selectedOption == null)
            {
                return false;
            }

            using LcUOptionLock olock = new LcUOptionLock();
            LcUOptionSet lcUOptionSet = selectedOption.GetAsSet(olock);
            if (lcUOptionSet == null)
            {
                lcUOptionSet = selectedOption.GetParentSet(olock);
            }

            while (lcUOptionSet != null)
            {
                if (lcUOptionSet.InvokeHelp())
                {
                    return true;
                }

                string helpId = lcUOptionSet.GetHelpId();
                if (!string.IsNullOrEmpty(helpId))
                {
                    NWHelp.ShowHelp(NWHelp.DefaultHelpFile, helpId);
                    return true;
                }

                lcUOptionSet = lcUOptionSet.GetParent();
            }

            // Reaching the root without a handler or help id shows nothing.
            return false;
        }

        /// <summary>
        /// Forgets the backup for the option at path without restoring it, so its current values
        /// are kept. It also drops invalid controls whose fully qualified name contains path as a
        /// substring.
        /// </summary>
        public void DiscardChangesTo(string path)
        {
            Option option = Option.CreateHandle(path, m_root);
            m_undo_sets.Remove(option);
            using (LcUOptionLock olock = new LcUOptionLock())
            {
                m_invalid_controls.RemoveAll((ControlHandle handle) => handle.Option.GetFullyQualifiedName(olock).Contains(path));
            }

            Update();
        }

        public bool Cancelling
        {
            get
            {
                return m_cancelling;
            }
            set
            {
                m_cancelling = value;
            }
        }

        /// <summary>
        /// Committing only discards the snapshots. It throws while any control is invalid and
        /// leaves the backups untouched in that case.
        /// </summary>
        public void ApplyChanges()
        {
            if (m_invalid_controls.Count != 0)
            {
                throw new Exception("Cannot apply with errors");
            }

            m_undo_sets.Clear();
            Update();
        }

        /// <summary>
        /// Restores each backed-up set through its policy under one lock, calling Update after
        /// each. If a policy throws, the dictionary is not cleared.
        /// </summary>
        public void DiscardChanges()
        {
            using (LcUOptionLock olock = new LcUOptionLock())
            {
                foreach (KeyValuePair<Option, SetWithPolicy> m_undo_set in m_undo_sets)
                {
                    ApplyPolicy policy = m_undo_set.Value.m_policy;
                    Option key = m_undo_set.Key;
                    LcUExOptionSet set_from = m_undo_set.Value.m_set_from;
                    policy(key, set_from, olock);
                    Update();
                }
            }

            m_undo_sets.Clear();
        }

        /// <summary>
        /// Climbs to the top-level set: a data option moves to its parent, and a nested set keeps
        /// moving to its parent until ParentIndex is -1. A set with the array flag is copied in
        /// full and restored by ApplyArrayPolicy. Any other set is copied with eHonoursOptionFlags
        /// added and restored by ApplySetPolicy.
        /// </summary>
        public void BackupSet(Option path)
        {
            if (path.IsData())
            {
                BackupSet(path.GetParentOption());
                return;
            }

            if (path.ParentIndex != -1)
            {
                BackupSet(path.GetParentOption());
                return;
            }

            if (!m_undo_sets.TryGetValue(path, out _))
            {
                using LcUOptionLock olock = new LcUOptionLock();
                SetWithPolicy value = default;
                LcUOptionSet asSet = path.GetAsSet(olock);
                LcUOptionSetCopyFlag lcUOptionSetCopyFlag = LcUOptionSetCopyFlag.eCopyAll;
                if (((int)asSet.GetMyFlags() & (int)LcUOptionSetFlags.eArraySet) != 0)
                {
                    value.m_policy = ApplyArrayPolicy;
                }
                else
                {
                    value.m_policy = ApplySetPolicy;
                    lcUOptionSetCopyFlag |= LcUOptionSetCopyFlag.eHonoursOptionFlags;
                }

                value.m_set_from = asSet.Copy(lcUOptionSetCopyFlag);
                m_undo_sets.Add(path, value);
            }
        }

        public void SetUpdateCallback(UpdateCallback callback)
        {
            m_callback = callback;
        }

        public void SetOptionChangedCallback(OptionChanged callback)
        {
            m_opt_callback = callback;
        }

        /// <summary>
        /// Does nothing when no callback has been registered.
        /// </summary>
        public void Update()
        {
            if (m_callback != null)
            {
                m_callback();
            }
        }

        /// <summary>
        /// Does nothing when no callback has been registered.
        /// </summary>
        public void OptionUpdated(Option opt)
        {
            if (m_opt_callback != null)
            {
                m_opt_callback(opt);
            }
        }

        public bool IsAdvanced
        {
            get
            {
                return m_advanced;
            }
            set
            {
                m_advanced = value;
            }
        }

        public bool ModifiedLocks
        {
            get
            {
                return m_locks_modified;
            }
            set
            {
                m_locks_modified = value;
            }
        }

        /// <summary>
        /// Maps IsAdvanced onto the set profile: false gives eSimple and true gives eAdvanced.
        /// </summary>
        public LcUOptionSetProfile CurrentProfile
        {
            get
            {
                if (!m_advanced)
                {
                    return LcUOptionSetProfile.eSimple;
                }

                return LcUOptionSetProfile.eAdvanced;
            }
        }

        /// <summary>
        /// Backs up the set first so that DiscardChanges can restore the array length. Update runs
        /// even when the insert or remove fails.
        /// </summary>
        private bool DoArrayFunc(Option setFrom, int pos, eArrayFunc func)
        {
            BackupSet(setFrom);
            using LcUOptionLock olock = new LcUOptionLock();
            LcUOptionSet asSet = setFrom.GetAsSet(olock);
            bool result = ((func == eArrayFunc.eAdd) ? asSet.ArrayInsert(pos) : asSet.ArrayRemove(pos));
            Update();
            return result;
        }

        /// <summary>
        /// Writes the value into the option's parent set at the option's own index. The message
        /// comes from the set.
        /// </summary>
        private bool SetDataAtI(Option option, VariantData data, string ownerpath, LcUOptionLock olock, out string message)
        {
            LcUOptionSet parentSet = option.GetParentSet(olock);
            bool num = parentSet.SetValue(option.Index, data, out message);
            // When a write succeeds and the option's flags contain the bit with value 8, its user
            // name is queued once for the restart warning.
            if (num && ((uint)parentSet.GetFlags(option.Index) & 8u) != 0)
            {
                string userName = option.GetUserName(olock);
                if (m_restart_options.IndexOf(userName) == -1)
                {
                    m_restart_options.Add(userName);
                }
            }

            return num;
        }

        /// <summary>
        /// Restores a non-array set entry by entry, by name. A source entry without a data value,
        /// or a name the live set rejects, throws, and entries restored before that point stay
        /// restored.
        /// </summary>
        private static void ApplySetPolicy(Option option, LcUExOptionSet src_set, LcUOptionLock olock)
        {
            LcUOptionSet asSet = option.GetAsSet(olock);
            int numOptions = src_set.GetNumOptions();
            for (int i = 0; i != numOptions; i++)
            {
                VariantData variantData = new VariantData();
                if (!src_set.GetDataValue(i, variantData))
                {
                    throw new Exception("ApplySetPolicy - src/dest mismatch");
                }

                string name = src_set.GetName(i);
                if (!asSet.SetData(name, variantData))
                {
                    throw new Exception("DiscardChanges: Data mismatch in " + option?.ToString() + " element " + i);
                }
            }
        }

        /// <summary>
        /// First resizes the live array to the snapshot's length, then restores each element.
        /// </summary>
        private static void ApplyArrayPolicy(Option option, LcUExOptionSet src_set, LcUOptionLock olock)
        {
            LcUOptionSet asSet = option.GetAsSet(olock);
            int numOptions = src_set.GetNumOptions();
            int numOptions2 = asSet.GetNumOptions();
            int num = numOptions2 - numOptions;
            // Surplus entries are removed at index numOptions repeatedly, since later entries
            // shift down. For example, a snapshot of 3 and a live length of 5 give num 2, which
            // removes index 3 twice.
            if (num > 0)
            {
                for (int i = 0; i != num; i++)
                {
                    if (!asSet.ArrayRemove(numOptions))
                    {
                        throw new Exception("Can't restore state of array " + option.GetFullyQualifiedName(olock));
                    }
                }
            }
            else
            {
                // A negative num counts the missing entries. For example, a snapshot of 4 and a
                // live length of 1 give num -3, which inserts at index 1 for j equal to 0, -1 and
                // -2. A num of 0 skips both loops.
                for (int j = 0; j != num; j--)
                {
                    // If the insert fails, a fallback is tried only on the first pass:
                    // TryGenerateFirstArrayElement, which can only fill an empty array. Any other
                    // failure throws.
                    if (!asSet.ArrayInsert(numOptions2) && (j != 0 || !TryGenerateFirstArrayElement(src_set, asSet as LcUExOptionSet)))
                    {
                        throw new Exception("Can't restore state of array " + option.GetFullyQualifiedName(olock));
                    }
                }
            }

            for (int k = 0; k != numOptions; k++)
            {
                VariantData dataOut = new VariantData();
                // A non-null result means the element is a nested set, copied with SetValues,
                // where a non-zero return counts as a mismatch. Otherwise dataOut holds a plain
                // value.
                LcUOptionSet value = src_set.GetValue(k, dataOut);
                if (value != null)
                {
                    if (asSet.GetSubOptions(k).SetValues(value) != 0)
                    {
                        throw new Exception("DiscardChanges: set mismatch in " + option?.ToString() + " element " + k);
                    }

                    continue;
                }

                if (!asSet.SetValue(k, dataOut))
                {
                    throw new Exception("DiscardChanges: Data mismatch in " + option?.ToString() + " element " + k);
                }
            }
        }

        /// <summary>
        /// Appends one element modelled on the source's first entry, copying it as a set or as a
        /// data value. It returns false when destSet is null (for example, when the cast to the
        /// extended set type failed) or already has entries.
        /// </summary>
        private static bool TryGenerateFirstArrayElement(LcUOptionSet srcSet, LcUExOptionSet destSet)
        {
            if (destSet == null || destSet.GetNumOptions() != 0)
            {
                return false;
            }

            LcUOptionSet subOptions = srcSet.GetSubOptions(0);
            LcUOptionData lcUOptionData = new LcUOptionData();
            if (subOptions != null)
            {
                LcUExOptionSet lcUExOptionSet = subOptions.Copy();
                lcUOptionData.SetSubOptions(lcUExOptionSet);
            }
            else
            {
                VariantData dataOut = new VariantData();
                srcSet.GetDataValue(0, dataOut);
                lcUOptionData.SetData(dataOut);
            }

            destSet.AddOptionCopy(lcUOptionData);
            return true;
        }

        /// <summary>
        /// Folds the names in order through the localized list format: the first name is taken as
        /// it is, and each later one is combined with the text built so far. An empty sequence
        /// gives an empty string.
        /// </summary>
        private string CommaList(IEnumerator<string> enumerator)
        {
            string text = "";
            while (enumerator.MoveNext())
            {
                string current = enumerator.Current;
                if (text == "")
                {
                    text = current;
                    continue;
                }

                text = string.Format(Api.Application.Resources.GetStringSafe("RoamerGui_OptionsCommaList{0}{1}"), text, current);
            }

            return text;
        }
    }
}

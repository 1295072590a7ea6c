using System;
using System.Collections.Generic;

using PelvoTor.Gui;
using PelvoTor.clr;

namespace PelvoTor.CommonGUI.OptionsEditor
{
// Manage the change options for app options and saved view options
public class ChangeManager
{
    private IFocusedControl m_focus_control;
    private Option m_editing_option;
    // Map from option path to root set for option set
    private Dictionary<Option, SetWithPolicy> m_undo_sets = new Dictionary<Option, SetWithPolicy>();
    /// <summary>
    /// Controls currently showing an error; each handle appears at most once, and a non-empty list
    /// makes ApplyChanges throw.
    /// </summary>
    private List<ControlHandle> m_invalid_controls = new List<ControlHandle>();
    /// <summary>
    /// User names of changed options flagged as needing a restart, without duplicates; emptied each
    /// time the restart warning is shown.
    /// </summary>
    private List<string> m_restart_options = new List<string>();
    private OptionRoot m_root;
    private UpdateCallback m_callback;
    private OptionChanged m_opt_callback;
    private bool m_cancelling;
    private bool m_locks_modified;
    private bool m_advanced;

    // Invoked when the control has set a value succesfully. Only invoked for data
    // type options.
    public delegate void OptionChanged(Option opt);

    public ChangeManager(OptionRoot root)
    {
        m_root = root;
    }

    /// <summary>
    /// Backs up the owning set before the write so the value can still be undone, then notifies the
    /// option-changed callback only when the write succeeds.
    /// </summary>
    public bool SetDataAt(Option option, LcUData data)
    {
        string parent_set_path = option.OwnerPath;

        BackupSet(option);

        using(LcUOptionLock olock = new LcUOptionLock())
        {
            bool result = SetDataAtI(option, data, parent_set_path, olock);
            if(result)
            {
                OptionUpdated(option);
            }

            // Refresh the screen, but don't blitz the undo information
            Update();

            return result;
        }
    }

    /// <summary>
    /// Set a set of options to the specified values. It does not throw an exception
    /// if it tries to set columns outside the ranges of arrays. This is the behaviour
    /// used for the options editor within a saved view scroll set
    /// </summary>
    /// <param name="values">Options and values to be set</param>
    /// <returns>Number of options actually set</returns>
    public int SetDatas(KeyValuePair<Option, LcUData>[] values)
    {
        int num_set = 0;

        using(LcUOptionLock olock = new LcUOptionLock())
        {
            foreach(KeyValuePair<Option, LcUData> pair in values)
            {
                Option option = pair.Key;
                string parent_set_path = option.OwnerPath;

                BackupSet(option);

                LcUData data = pair.Value;

                if(SetDataAtI(option, data, parent_set_path, olock))
                {
                    num_set++;
                }
            }

            // Refresh the screen, but don't blitz the undo information
            Update();
        }

        return num_set;
    }

    // Submit an entire set to the options manager
    public int SubmitSet(Option destSet, LcUExOptionSet setCopy)
    {
        int num_set = 0;

        using(LcUOptionLock olock = new LcUOptionLock())
        {
            LcUOptionSet option_set = destSet.GetAsSet(olock);
            string set_path = destSet.GetFullyQualifiedName(olock);

            // Backup the undo information, before making the changes
            BackupSet(destSet);

            // We cannot just call a method, as we need to keep the undo information
            // for each subset item
            int num_options = setCopy.GetNumOptions();
            for(int src_pos = 0; src_pos != num_options; ++src_pos)
            {
                LcUOptionSet sub_set = setCopy.GetSubOptions(src_pos);

                // Subsets are rejected, as the options editor does not handle them yet
                if(sub_set != null)
                {
                    throw(new Exception("SubmitSet - subsets not supported yet"));
                }

                int dest_pos = src_pos;

                string name = setCopy.GetName(src_pos);
                LcUData data = new LcUData();

                // If we were given a name, then try to find that name in the destination set
                // and override the destination option
                if(!string.IsNullOrEmpty(name))
                {
                    // The name lookup replaces the positional index, so a named source option can
                    // land at a different position in the destination.
                    dest_pos = option_set.FindOption(name);
                }

                // Set the destination option from the source option
                if(setCopy.GetDataValue(src_pos, data))
                {
                    // A handle to the individual option is built so that SetDataAtI records
                    // restart flags for that option.
                    Option option = Option.CreateHandle(destSet.OwnerPath, destSet.Index, dest_pos, destSet.Root);
                    if(SetDataAtI(option, data, set_path, olock))
                    {
                        num_set++;
                    }
                }
            }
        }

        // Refresh the screen, but don't blitz the undo information
        Update();

        return num_set;
    }

    // Insert a blank entry into setFrom at index pos
    public bool InsertEntry(Option setFrom, int pos)
    {
        return DoArrayFunc(setFrom, pos, eArrayFunc.eAdd);
    }

    // Remove an entry into setFrom at index pos
    public bool RemoveEntry(Option setFrom, int pos)
    {
        return DoArrayFunc(setFrom, pos, eArrayFunc.eRemove);
    }

    // Tell the manager we will be focusing on this control (used for context sensitive
    // help)
    public void SetFocus(IFocusedControl control)
    {
        m_focus_control = control;
    }

    // Remove focus from any control
    public void ClearFocus()
    {
        SetFocus(null);
    }

    public Option SelectedOption
    {
        get{return m_editing_option;}
        set{m_editing_option = value;}
    }

    // Inform the manager this control has an invalid value
    public void SetIsInvalid(ControlHandle handle, bool broken)
    {
        if(broken)
        {
            handle.Control.SetAsError();

            // No reason to add the same entry twice
            if(!GetIsInvalid(handle))
            {
                m_invalid_controls.Add(handle);
            }
        }
        else
        {
            handle.Control.ClearError();

            m_invalid_controls.Remove(handle);
        }
    }

    // Return whether this control has an invalid value
    public bool GetIsInvalid(ControlHandle handle)
    {
        return m_invalid_controls.IndexOf(handle) != -1;
    }

    public int NumInvalid
    {
        get{return m_invalid_controls.Count;}
    }

    /// <summary>
    /// True once any set has been backed up, which happens before the first edit, even if the value
    /// ends up back where it started.
    /// </summary>
    public bool HasChanges
    {
        get{return m_undo_sets.Count != 0;}
    }

    /// <summary>
    /// Display a warning that changes will not take effect until the next startup
    /// or similar
    /// </summary>
    public void ShowRestartWarning()
    {
        if(m_restart_options.Count != 0)
        {
            string labels = CommaList(m_restart_options.GetEnumerator());
            NWMessageBox.Show(
                string.Format(
                    NWString.GetResString("RoamerGui_OptionsRestartWarning{0}"),
                    labels));
        }

        m_restart_options.Clear();
    }

    /// <summary>
    /// Get a comma-separated list of the invalid controls
    /// </summary>
    public string InvalidControlList
    {
        get
        {
            using(LcUOptionLock olock = new LcUOptionLock())
            {
                List<string> names = new List<string>();
                foreach(ControlHandle handle in m_invalid_controls)
                {
                    names.Add(handle.Option.GetUserName(olock));
                }

                return CommaList(names.GetEnumerator());
            }
        }
    }

    /// <summary>
    /// Display the context sensitive help for the option that is in focus.
    /// </summary>
    public bool DisplayPerOptionHelp()
    {
        Option opt_focus = SelectedOption;

        if(opt_focus == null)
        {
            return false;
        }

        using(LcUOptionLock olock = new LcUOptionLock())
        {
            LcUOptionSet set = opt_focus.GetAsSet(olock) ?? opt_focus.GetParentSet(olock);

            while(set != null)
            {
                // First give plugins a stab at resolving the help
                // This is often the only way to do it for items that are not custom
                // controls, i.e. have an enum type.
                if(set.InvokeHelp())
                {
                    return true;
                }

                // See if this control has added help associated with it. If not,
                // then go up a level and then try the option's container.
                int help_id = set.GetHelpId();

                // Use a specific, not general help message for this option
                if(help_id > 0 && NWHelp.ShowHelp("roamer.chm", help_id))
                {
                    return true;
                }

                // Try the parent set
                set = set.GetParent();
            }
        }

        return false;
    }

    // Discard changes to the options at this path and beneath
    public void DiscardChangesTo(string path)
    {
        Option option_set = Option.CreateHandle(path, m_root);
        m_undo_sets.Remove(option_set);

        using(LcUOptionLock olock = new LcUOptionLock())
        {
            m_invalid_controls.RemoveAll(
                delegate(ControlHandle handle)
            {
                return handle.Option.GetFullyQualifiedName(olock).Contains(path);
            }
            );
        }

        Update();
    }

    public bool Cancelling
    {
        get{return m_cancelling;}
        set{m_cancelling = value;}
    }

    // Keep current changes as they are, and discard the information required to
    // undo them (for instance when the ok button is pressed and the dialog is about
    // to be destroyed).
    public void ApplyChanges()
    {
        if(m_invalid_controls.Count != 0)
        {
            throw(new Exception("Cannot apply with errors"));
        }

        m_undo_sets.Clear();

        Update();
    }

    // Throw away any changes that have occurred since the last call to ApplyChanges()
    public void DiscardChanges()
    {
        using(LcUOptionLock olock = new LcUOptionLock())
        {
            // Restore the options to original values
            foreach(KeyValuePair<Option, SetWithPolicy> option_set in m_undo_sets)
            {
                ApplyPolicy policy = option_set.Value.m_policy;
                Option option = option_set.Key;
                LcUExOptionSet set = option_set.Value.m_set_from;

                // Use the correct method to apply the changes, which depends on whether this
                // is a scroll set or an atomic set
                policy(option, set, olock);

                Update();
            }
        }

        m_undo_sets.Clear();
    }

    /// <summary>
    /// Copy the current set of data or sub options so that it may be applied later
    /// <param name="path">Path to the option set</param>
    /// </summary>
    public void BackupSet(Option path)
    {
        // Backup the owning set of this piece of data
        if(path.IsData())
        {
            BackupSet(path.GetParentOption());
            return;
        }

        // Backup the scroll set, not the individual columns
        if(path.ParentIndex != -1)
        {
            BackupSet(path.GetParentOption());
            return;
        }

        // Already got a copy of original information
        SetWithPolicy dummy;
        if(m_undo_sets.TryGetValue(path, out dummy))
        {
            return;
        }

        using(LcUOptionLock olock = new LcUOptionLock())
        {
            LcUOptionSet option_set = path.GetAsSet(olock);

            SetWithPolicy set_item = new SetWithPolicy();

            // Scroll sets keep the full copy so their element count and structure can be rebuilt;
            // plain sets only need the values.
            LcUOptionSet.CopyFlag flags = LcUOptionSet.CopyFlag.eALL;

            bool is_scroll_set = (option_set.GetMyFlags() & LcUOptionSet.Flags.eIS_SCROLL_SET) != 0;

            if(is_scroll_set)
            {
                // Scroll sets must be copied with full info to restore the state
                set_item.m_policy = ApplyArrayPolicy;
            }
            else
            {
                // Values in sets may be present and missing from set options. For
                // this applications we do not need to know *that* information,
                // but only we want to copy the values in the set, so that we can
                // back them up
                set_item.m_policy = ApplySetPolicy;
                flags |= LcUOptionSet.CopyFlag.eVALUES_ONLY;
            }

            set_item.m_set_from = option_set.Copy(flags);

            m_undo_sets.Add(path, set_item);
        }
    }

    public delegate void UpdateCallback();
    public void SetUpdateCallback(UpdateCallback callback)
    {
        m_callback = callback;
    }

    public void SetOptionChangedCallback(OptionChanged callback)
    {
        m_opt_callback = callback;
    }

    public void Update()
    {
        if(m_callback != null)
        {
            m_callback();
        }
    }

    public void OptionUpdated(Option opt)
    {
        if(m_opt_callback != null)
        {
            m_opt_callback(opt);
        }
    }

    public bool IsAdvanced
    {
        get{return m_advanced;}
        set{m_advanced = value;}
    }

    public bool ModifiedLocks
    {
        get{return m_locks_modified;}
        set{m_locks_modified = value;}
    }

    public LcUOptionSet.Profile CurrentProfile
    {
        get{return IsAdvanced ? LcUOptionSet.Profile.eADVANCED : LcUOptionSet.Profile.eSENSIBLE;}
    }
#region Implementation

    /// <summary>
    /// Restores a plain set by option name. Throws if a backed-up value can no longer be read or
    /// written.
    /// </summary>
    private static void ApplySetPolicy(Option option, LcUExOptionSet src_set, LcUOptionLock olock)
    {
        LcUOptionSet dest_set = option.GetAsSet(olock);

        int num_options = src_set.GetNumOptions();

        for(int pos = 0; pos != num_options; ++pos)
        {
            LcUData data = new LcUData();
            if(!src_set.GetDataValue(pos, data))
            {
                throw(new Exception("ApplySetPolicy - src/dest mismatch"));
            }

            string name = src_set.GetName(pos);

            // Try to restore this individual element
            if(!dest_set.SetData(name, data))
            {
                throw(new Exception("DiscardChanges: Data mismatch in " + option + " element " + pos.ToString()));
            }
        }
    }

    /// <summary>
    /// Restores a scroll set in three steps: shrink or grow the destination to the backed-up count,
    /// then write back every element, setting subsets wholesale and data values individually.
    /// </summary>
    private static void ApplyArrayPolicy(Option option, LcUExOptionSet src_set, LcUOptionLock olock)
    {
        // We cannot be sure that the source set's lifespan will extend beyond
        // that of the source set. Therefore we cannot simply call the SetValue(LcUOptionSet)
        // method to set the values. We must instead call the SetValue(LcUData) overload
        // and pass a subset as the LcUData object on the list of values.

        LcUOptionSet dest_set = option.GetAsSet(olock);

        int num_src = src_set.GetNumOptions();
        int num_dest = dest_set.GetNumOptions();

        // Remove any elements in the array that have been added since the backup was
        // taken

        // Note that ArrayCopy does not make this operation directly
        int num_to_remove = num_dest - num_src;

        if(num_to_remove > 0)
        {
            for(int remove = 0; remove != num_to_remove; ++remove)
            {
                // Remove any elements that were added to this array after copying was done
                // Remove at did not exist when copying was done
                if(!dest_set.ArrayRemove(num_src))
                {
                    throw(new Exception("Can't restore state of array " + option.GetFullyQualifiedName(olock)));
                }
            }
        }
        else
        {
            for(int insert = 0; insert != num_to_remove; --insert)
            {
                // Restore any blank elements that were created to the array after copying was done
                // The array may not always have items in it that are copied. This will happen
                // for instance if the existing array options disappear because the user changed
                // from one profile to the next. To recover from this, we serialise the existing
                // values (in the event that the profile is restored), create the copy in the
                // old version, and then restore the overwritten values
                if(!dest_set.ArrayInsert(num_dest))
                {
                    // Can we generate the first item from the source?
                    bool first_set_generated =
                        (insert == 0) &&
                        TryGenerateFirstArrayElement(src_set, dest_set as LcUExOptionSet);

                    if(!first_set_generated)
                    {
                        throw(new Exception("Can't restore state of array " + option.GetFullyQualifiedName(olock)));
                    }
                }
            }
        }

        // All arrays must now of the same size as the original source, in elements
        // that have changed. Restore all collumns

        for(int pos = 0; pos != num_src; ++pos)
        {
            LcUData data = new LcUData();

            LcUOptionSet sub_set = src_set.GetValue(pos, data);

            if(sub_set != null)
            {
                // Set subset
                LcUOptionSet dest_subset = dest_set.GetSubOptions(pos);

                // Restore this option set from the original
                if(dest_subset.SetValues(sub_set) != LcUOptionSet.MergeStatus.eOK)
                {
                    throw(new Exception("DiscardChanges: set mismatch in " + option + " element " + pos.ToString()));
                }
            }
            else
            {
                // Set data value
                if(!dest_set.SetValue(pos, data))
                {
                    throw(new Exception("DiscardChanges: Data mismatch in " + option + " element " + pos.ToString()));
                }
            }
        }
    }

    /// <summary>
    /// Add an element to an array, that is identical to the element within the source set
    /// (at set up time they were the same, but they might not be same array element, if
    /// there was junk in the destination array)
    /// </summary>
    /// <param name="srcSet">Source set</param>
    /// <param name="destSet">Destination set</param>
    /// <returns>Whether the copy was successfull</returns>
    private static bool TryGenerateFirstArrayElement(LcUOptionSet srcSet, LcUExOptionSet destSet)
    {
        // Can we generate the first item from the source?
        if(destSet != null && destSet.GetNumOptions() == 0)
        {
            // Source set
            LcUOptionSet sourceSub = srcSet.GetSubOptions(0);

            // Create a destination set
            LcUOptionData option = new LcUOptionData();

            if(sourceSub != null)
            {
                LcUExOptionSet enhanced = sourceSub.Copy();
                option.SetSubOptions(enhanced);
            }
            else
            {
                LcUData value = new LcUData();
                srcSet.GetDataValue(0, value);
                option.SetData(value);
            }

            // Insert the copy (which should match the source value
            destSet.AddOptionCopy(option);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Joins the items through a localized format string, so the separator comes from the
    /// resources. An empty sequence gives an empty string.
    /// </summary>
    private string CommaList(IEnumerator<string> enumerator)
    {
        string label = "";

        while(enumerator.MoveNext())
        {
            string element = enumerator.Current;
            if(label == "")
            {
                label = element;
            }
            else
            {
                label = string.Format(NWString.GetResString("RoamerGui_OptionsCommaList{0}{1}"), label, element);
            }
        }

        return label;
    }

    private struct SetWithPolicy
    {
        public ApplyPolicy m_policy;
        public LcUExOptionSet m_set_from;
    }

    enum eArrayFunc
    {
        eAdd,
        eRemove,
    };

    private delegate void ApplyPolicy(Option option, LcUExOptionSet set, LcUOptionLock olock);

    /// <summary>
    /// Inserts or removes directly without backing the set up first, so the change is not recorded
    /// for DiscardChanges.
    /// </summary>
    private bool DoArrayFunc(Option setFrom, int pos, eArrayFunc func)
    {
        using(LcUOptionLock olock = new LcUOptionLock())
        {
            LcUOptionSet option_set = setFrom.GetAsSet(olock);

            bool result;

            // Do any immediate, screen update here (as opposed to indirect screen updates, caused by validation)
            result =
                (func == eArrayFunc.eAdd) ?
                    option_set.ArrayInsert(pos) : option_set.ArrayRemove(pos);

            Update();

            return result;
        }
    }

    /// <summary>
    /// Writes through the parent set by index. Any error text is shown to the user even when the
    /// write succeeds, and a successful write to an option flagged as needing a restart records its
    /// user name once.
    /// </summary>
    private bool SetDataAtI(Option option, LcUData data, string ownerpath, LcUOptionLock olock)
    {
        // Need to tell the parent set (which tells the component)
        LcUOptionSet set = option.GetParentSet(olock);

        string errtext;

        bool result = set.SetValue(option.Index, data, out errtext);

        // This piece of data
        if(result &&
           (set.GetFlags(option.Index) & LcUOptionSet.Flags.eNEED_RESTART) != 0)
        {
            string option_name = option.GetUserName(olock);
            if(m_restart_options.IndexOf(option_name) == -1)
            {
                m_restart_options.Add(option_name);
            }
        }

        if(!string.IsNullOrEmpty(errtext))
        {
            NWMessageBox.Show(errtext);
        }

        return result;
    }

#endregion
}

}

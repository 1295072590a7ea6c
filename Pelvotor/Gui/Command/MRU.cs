using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.Api.Interop;
using Microsoft.Win32;

namespace Autodesk.Pelvotor.Gui.Command
{
    using LcUError = PelvoTor.clr.LcUError;
    using LcUOption = PelvoTor.clr.LcUOption;
    using LcUExOptionSet = PelvoTor.clr.LcUExOptionSet;
    using LcUOptInt32RangeValidator = PelvoTor.clr.LcUOptInt32RangeValidator;
    /// <summary>
    /// An item of the host-side registry MRU list.
    /// </summary>
    public class MRUItem
    {
        public String LogicalPath
        {
            get;
            set;
        }


        public String DisplayName
        {
            get;
            set;
        }


        public bool Pinned
        {
            get;
            set;
        }


        public DateTime LastOpened
        {
            get;
            set;
        }


        public MRUItem()
        {
            LastOpened = DateTime.UtcNow;
            Pinned = false;
        }


        public MRUItem(RegistryKey key)
        {
            LogicalPath = (string)key.GetValue("Path");
            // Pinned is stored as a DWORD; any value other than 1 reads as unpinned.
            Pinned = (int)key.GetValue("Pinned") == 1;
            // LastOpened is stored as a UTC file time QWORD; a missing value makes the cast throw,
            // which the reader catches and logs.
            LastOpened = DateTime.FromFileTimeUtc((long)key.GetValue("LastOpened"));
            DisplayName = (string)key.GetValue("DisplayName");
        }


        public void Write(RegistryKey key)
        {
            key.SetValue("Path", LogicalPath, RegistryValueKind.String);
            // The bool is written as a DWORD, 1 for pinned, matching the read.
            key.SetValue("Pinned", Pinned, RegistryValueKind.DWord);
            key.SetValue("LastOpened", LastOpened.ToFileTimeUtc(), RegistryValueKind.QWord);
            // A null display name is not written, leaving any earlier value under the key.
            if (DisplayName != null)
                key.SetValue("DisplayName", DisplayName);
        }
    }

    /// <summary>
    /// Handler for the host-side registry MRU list.
    /// </summary>
    public class MRUList
    {
        private const int DEFAULT_MRU_LIMIT = 10;
        private const bool DEFAULT_HOME_SCREEN_PINNED_FIRST = true;
        private const int MAX_MRU_LIMIT = 32;
        private const string MRU_OPTION_SECTION = "general.environment.files";
        private const string MRU_LIMIT_OPTION_NAME = "general.environment.files.max_mru";
        private const string HOME_SCREEN_PINNED_FIRST_OPTION_NAME = "general.environment.files.home_screen_pinned_first";
        private const string REGISTRY_SECTION = "Recent File List";


        /// <summary>
        /// Access to the singleton instance.
        /// </summary>
        public static MRUList Instance
        {
            get;
            private set;
        }

        private int m_disabled_count;
        private List<MRUItem> m_items = new List<MRUItem>();
        private int m_mru_limit = DEFAULT_MRU_LIMIT;
        private bool m_home_screen_pinned_first = DEFAULT_HOME_SCREEN_PINNED_FIRST;

        /// <summary>
        /// Options must already be defined, so the instance is only created from Initialise.
        /// </summary>
        private MRUList()
        {
            m_mru_limit = LcUOption.GetInt32(MRU_LIMIT_OPTION_NAME);
            m_home_screen_pinned_first = LcUOption.GetBoolean(HOME_SCREEN_PINNED_FIRST_OPTION_NAME);
            ReadFromRegistry();
        }


        /// <summary>
        /// Create the option for the MRU list size.
        /// </summary>
        public static void Initialise()
        {
            LcUExOptionSet opt_set = new LcUExOptionSet();
            opt_set.SetMyFlags(LcUOptionSetMyFlag.CanUserModify);
            LcUOption.DefineSet(MRU_OPTION_SECTION, opt_set,
                LcUOptionSetProfile.Default, LcUOptionSetFlag.InUI);
            // The validator limits user-set sizes to 1 to MAX_MRU_LIMIT.
            LcUOption.DefineInt32(MRU_LIMIT_OPTION_NAME,
                DEFAULT_MRU_LIMIT, LcUOptionSetProfile.Default, LcUOptionSetFlag.Default,
                null,
                new LcUOptInt32RangeValidator(1, MAX_MRU_LIMIT));
            LcUOption.DefineBoolean(HOME_SCREEN_PINNED_FIRST_OPTION_NAME, DEFAULT_HOME_SCREEN_PINNED_FIRST);
            // The singleton is created after its options are defined because the constructor reads
            // them.
            Instance = new MRUList();
        }


        /// <summary>
        /// Enable the MRU list to accept item insertions.
        /// </summary>
        public void Enable()
        {
            // Disable calls nest; insertions resume only after an equal number of Enable calls,
            // and extra Enables do nothing.
            if (m_disabled_count > 0)
                --m_disabled_count;
        }


        /// <summary>
        /// Disable/suppress the MRU list to accept further item insertions.
        /// </summary>
        public void Disable()
        {
            ++m_disabled_count;
        }


        /// <summary>
        /// Is the MRU list enabled.
        /// </summary>
        public bool Enabled
        {
            get { return m_disabled_count == 0; }
        }


        /// <summary>
        /// The content of the MRU list.
        /// </summary>
        public IList<MRUItem> Items
        {
            get { return m_items; }
        }

        /// <summary>
        /// If the pinned items should appear first when the MRU items are displayed in a HomeScreen.
        /// </summary>
        public bool HomeScreenShowPinnedFirst()
        {
            return m_home_screen_pinned_first;
        }

        #region Mutators

        /// <summary>
        /// Update options for the MRU list (useful after the "Options" are modified).
        /// </summary>
        public void RefreshOptions()
        {
            m_mru_limit = LcUOption.GetInt32(MRU_LIMIT_OPTION_NAME);
            m_home_screen_pinned_first = LcUOption.GetBoolean(HOME_SCREEN_PINNED_FIRST_OPTION_NAME);
            RefreshList();
        }

        #endregion Mutators

        #region Private methods

        /// <summary>
        /// Refreshes the internal list w.r.t. the limit.
        /// </summary>
        private void RefreshList()
        {
            // First, seperate the list to pinned and non-pinned items
            var pinned_items_list = m_items.Where(x => x.Pinned).ToList();
            // Pinned items are always kept; only the remaining slots go to the newest unpinned
            // items. With limit 10 and 4 pinned, 6 unpinned remain. If pinned items reach or
            // exceed the limit, Take gets zero or less and keeps no unpinned items.
            int unpinned_slots = m_mru_limit - pinned_items_list.Count();
            var non_pinned_items_list = m_items.Where(x => !x.Pinned).OrderByDescending(x => x.LastOpened).Take(unpinned_slots).ToList();
            non_pinned_items_list.AddRange(pinned_items_list);

            // Merge and order the two lists w.r.t. their last opened date
            m_items = non_pinned_items_list.OrderByDescending(x => x.LastOpened).ToList();
        }

        /// <summary>
        /// Finds an MRU item in the list based upon the logical path. NULL if none found.
        /// </summary>
        MRUItem FindItemByPath(string logical_path)
        {
            // Paths match case-insensitively, so paths differing only in case count as one entry.
            return m_items.Find(x => String.Equals(x.LogicalPath, logical_path, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Internal method for manipulating the MRU list.
        /// </summary>
        private void AddItem(MRUItem item)
        {
            MRUItem existing_item = FindItemByPath(item.LogicalPath);
            if (existing_item != null)
            {
                //No renaming here - use direct RegistrySetItemName (if ever required)
                existing_item.LastOpened = DateTime.UtcNow;
            }
            else
            {
                m_items.Add(item);
            }
            // Trimming happens after the add, so a new item can push out the oldest unpinned one.
            RefreshList();
        }
        #endregion Private methods

        #region Public interface

        /// <summary>
        /// Adds (or moves to the top) an MRU item.
        /// </summary>
        public void Add(String logical_path, String display_name)
        {
            if (Enabled)
            {
                string mru_path;
                // The list stores the MRU form of the path, not the path passed in.
                LcUFileURL.GetMRUPath(logical_path, out mru_path);
                AddItem(new MRUItem { LogicalPath = mru_path, DisplayName = display_name });
                WriteToRegistry();
            }
        }


        /// <summary>
        /// Adds (or moves to the top) an MRU item.
        /// </summary>
        public void Add(String logical_path)
        {
            string display_name;
            LcUFileURL.GetDisplayName(logical_path, out display_name);
            Add(logical_path, display_name);
        }


        /// <summary>
        /// Removes an MRU item, if it exists in the list.
        /// </summary>
        public void Remove(String logical_path)
        {
            MRUItem item = FindItemByPath(logical_path);
            if (item != null)
            {
                m_items.Remove(item);
            }
            // The registry is rewritten even when no item matched.
            WriteToRegistry();
        }

        /// <summary>
        /// Set if the given MRU item is pinned.
        /// </summary>
        public void SetIsPinned(String logical_path, Boolean is_pinned)
        {
            MRUItem item = FindItemByPath(logical_path);
            if (item != null)
            {
                item.Pinned = is_pinned;
                WriteToRegistry();
            }
        }

        #endregion Public interface


        #region Registry MRU handling

        private RegistryKey RootKey()
        {
            // The section is opened writable; a missing section is created empty.
            return Registry.CurrentUser.CreateSubKey(LcURegistry.GetUserRoot() +
                "\\" + REGISTRY_SECTION);
        }


        private void ReadFromRegistry()
        {
            m_items.Clear();

            string[] item_key_names = RootKey().GetSubKeyNames();
            foreach (string item_key_name in item_key_names)
            {
                try
                {
                    // Each entry is read separately so a damaged one is logged and skipped without
                    // losing the rest.
                    RegistryKey item_key = RootKey().OpenSubKey(item_key_name);
                    m_items.Add(new MRUItem(item_key));
                }
                catch (Exception e)
                {
                    LcUError.LogWideString(
                        String.Format("Exception reading MRU entry from registry: {0}\n",
                                      e.Message));
                }
            }
            // Loaded items are trimmed and sorted to the current limit.
            RefreshList();
        }


        private string GetRegistryItemKeyName(int item_index)
        {
            // Subkeys are named "1", "2", ... in list order, newest first.
            return (item_index + 1).ToString();
        }


        private void WriteToRegistry()
        {
            RegistryKey root_key = RootKey();

            // Need to ensure that we delete any junk from the registry - we will lose some
            // if the user has different MRU counts in different hosts.
            int reg_count = RootKey().SubKeyCount;
            int item_count = m_items.Count;
            // Removes numbered keys beyond the current count, left from a longer list.
            for (int i = item_count; i < reg_count; ++i)
                root_key.DeleteSubKeyTree(GetRegistryItemKeyName(i), throwOnMissingSubKey: false);
            for (int i = 0; i < m_items.Count; ++i)
            {
                string name = GetRegistryItemKeyName(i);
                try
                {
                    // Each key is deleted and recreated so values from a previous item, such as an
                    // old DisplayName, do not remain.
                    root_key.DeleteSubKeyTree(name, throwOnMissingSubKey: false);
                    RegistryKey item_key = root_key.CreateSubKey(name);
                    MRUItem item = m_items[i];
                    item.Write(item_key);
                }
                catch (Exception e)
                {
                    LcUError.LogWideString(
                        String.Format("Exception writing MRU entry to registry: {0}\n",
                                      e.Message));
                }
            }
        }

        #endregion Registry MRU handling
    }
}

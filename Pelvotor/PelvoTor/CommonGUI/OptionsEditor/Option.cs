/*
 * Represents one option as a lightweight handle made of the dotted path of its owning set, its
 * index in that set, and, for options inside a set that has no dotted name of its own, the index
 * of that intermediate entry. Handles store no option data; each query resolves the owning set
 * from the root through GetParentSet under an option lock and reads the current value, name or
 * flags. Equality and hashing use only the path and the two indexes, so handles created separately
 * for the same position match as dictionary keys. The root set is represented by the OptionSetRoot
 * subclass, which overrides the resolving methods.
 */
using System;
using PelvoTor.clr;

namespace PelvoTor.CommonGUI.OptionsEditor
{
    /// <summary>
    /// Represents an option within uOptionSet
    /// </summary>
    public class Option
    {
        /// <summary>
        /// -1 means unset; the root handle has both indexes at -1.
        /// </summary>
        private int m_index = -1;
        private int m_parent_index = -1;
        /// <summary>
        /// Dotted path of the set that owns this option; it is empty for top-level options.
        /// </summary>
        private string m_path;
        private bool m_is_data; //parent or index refer to a data item
        private OptionRoot m_root;

        public int Index
        {
            get { return m_index; }
        }

        public int ParentIndex
        {
            get { return m_parent_index; }
        }

        public string OwnerPath
        {
            get { return m_path; }
        }

        public OptionRoot Root
        {
            get { return m_root; }
        }

        public bool IsData()
        {
            return m_is_data;
        }

        /// <summary>
        /// Create an option based on its index within a path
        /// </summary>
        public static Option CreateHandle(string path, int index, OptionRoot root)
        {
            // Same as the four-argument form with subindex -1, so the given index becomes the
            // handle's Index.
            return CreateHandle(path, index, -1, root);
        }

        /// <summary>
        /// Create an option set from a path together with the constituent leaf
        /// </summary>
        public static Option CreateHandle(string path, OptionRoot rootSet)
        {
            if (string.IsNullOrEmpty(path))
                return GetRoot(rootSet);

            // Splits at the last dot: "a.b.c" gives owner path "a.b" and name "c", while "c" gives
            // an empty owner path and Substring(separator + 1) takes the whole string.
            string pathRoot = string.Empty;
            int separator = path.LastIndexOf('.');
            if (separator != -1)
                pathRoot = path.Substring(0, separator);

            using (LcUOptionLock olock = new LcUOptionLock())
            {
                LcUOptionSet parent = rootSet.Root(olock).GetSubOptions(pathRoot);
                string name = path.Substring(separator + 1);
                int index = parent.FindOption(name);
                LcUOptionSet optionSet = parent.GetSubOptions(index);
                // The option counts as data when its name has no sub-option set.
                bool isData = (optionSet == null);

                return new Option(pathRoot, index, -1, isData, rootSet);
            }
        }


        /// <summary>
        /// Get the root for a set of options
        /// </summary>
        public Option GetRootSet(OptionRoot root)
        {
            // Ignores this instance and returns a new root handle, just as GetRoot does.
            return new OptionSetRoot(root);
        }

        /// <summary>
        /// Create an option based on its index within a path
        /// </summary>
        public static Option CreateHandle(string path, 
                                          int parentindex, int subindex,
                                          OptionRoot root)
        {
            // A call that gives only subindex is retried with the two indexes swapped, so the
            // single index becomes Index.
            if (parentindex == -1 && subindex != -1)
            {
                return CreateHandle(path, subindex, parentindex, root);
            }
    
            using (LcUOptionLock olock = new LcUOptionLock())
            {
                LcUOptionSet parentSet = root.Root(olock).GetSubOptions(path);

                Option retVal = null;
                using (LcUData data = new LcUData())
                {
                    bool isData = true;

                    // With both indexes set, a named entry in a set without flag bit 2 is entered
                    // by name and an ordinary handle is made there. Otherwise the handle keeps
                    // parentindex, so that GetParentSet can step through that entry.
                    if (subindex != -1)
                    {
                        bool isSetPlus = 0 != ((uint)parentSet.GetMyFlags() & 2);
                        string parentName = parentSet.GetName(parentindex);
                        
                        if (!isSetPlus && !string.IsNullOrEmpty(parentName))
                        {
                            string fullpath = MakeFullPath(path, parentName);
                            retVal = CreateHandle(fullpath, subindex, root);
                        }
                        else
                        {
                            parentSet = parentSet.GetSubOptions(parentindex);
                            // isData is whatever GetDataValue reports for the entry.
                            isData = parentSet.GetDataValue(subindex, data);
                            retVal = new Option(path, subindex, parentindex, isData, root);
                        }
                    }
                    else
                    {
                        isData = parentSet.GetDataValue(parentindex, data);
                        retVal = new Option(path, parentindex, subindex, isData, root);
                    }
                    return retVal;
                }
            }
        }

        /// <summary>
        /// Create a handle for the root set
        /// </summary>
        public static Option GetRoot(OptionRoot root)
        {
            return new OptionSetRoot(root);
        }

        public Option GetParentOption()
        {
            // Climbs one level: a handle with a parent index returns the intermediate entry, one
            // with an owner path returns the set named by it, a top-level option returns the root,
            // and the root itself returns null.
            if (!string.IsNullOrEmpty(OwnerPath) || m_parent_index != -1)
            {
                if (m_parent_index != -1)
                    return CreateHandle(OwnerPath, m_parent_index, m_root);

                return CreateHandle(OwnerPath, m_root);
            }
            else if (Index != -1)
            {
                return GetRoot(m_root);
            }
            else
            {
                return null;
            }
        }

        public override bool Equals(object obj)
        {
            Option opt = obj as Option;
            if (opt == null)
                return false;

            // The root and the data flag are not compared, so handles on different OptionRoot
            // instances with the same path and indexes are equal.
            return Index == opt.Index &&
                   ParentIndex == opt.ParentIndex &&
                   OwnerPath == opt.OwnerPath;
        }

         public override int GetHashCode()
        {
            int iRes = Index; 

            // Hashes the same three fields that Equals compares, so equal handles give equal
            // hashes.
            return iRes.GetHashCode() ^ 
                   ParentIndex.GetHashCode() ^
                   OwnerPath.GetHashCode();
        }

        /// <summary>
        /// Get the associated LcUOptionSet for this Option
        /// </summary>
        public virtual LcUOptionSet GetAsSet(LcUOptionLock olock)
        {
            return GetParentSet(olock).GetSubOptions(m_index);
        }

        /// <summary>
        /// Similar to GetAsSet, except that it returns null when the wrapped option set is not simple, i.e. a valueset or containerset
        /// </summary>
        public LcUOptionSet GetAsSimpleSet(LcUOptionLock olock)
        {
            LcUOptionSet parent = GetParentSet(olock);
            LcUOptionSet set = parent.GetSubOptions(m_index);

            if (set != null)
            {
                // Sets with flag bit 2 or a class name count as non-simple; leaves also give null,
                // so callers cannot tell the two apart from the result.
                if (0 != ((uint)set.GetMyFlags() & 2))
                    return null;

                if (!string.IsNullOrEmpty(parent.GetClassName(m_index)))
                    return null;
                
                return set;
            }
            return null;
        }

        public LcUOptionSet GetSubSet(string path, LcUOptionLock olock) 
        {
            LcUOptionSet set = GetAsSet(olock);
            if (set != null)
                return set.GetSubOptions(path);
            return null;
        }

        /// <summary>
        /// Get the LcUData value of this option
        /// </summary>
        public LcUData GetAsData(LcUOptionLock olock, RefreshState refreshState)
        {
            // Sets have no value, so only data entries return anything.
            if (!IsData())
                return null;

            LcUData retVal = new LcUData();
            if (refreshState != null)
            {
                LcUOptionSet owner = GetParentSet(olock);
                // User flag bit 16 disables the option unless IgnoreLocks is set; an option that
                // passes this test is then checked with IsDisabled.
                bool enabled = 0 == ((uint)owner.GetUserFlags(m_index) & 16) || m_ignore_locks;
                if (enabled)
                    enabled = !owner.IsDisabled(m_index, retVal);
                // The value is still read when the disabled check left retVal with an Unknown
                // type, so a disabled option reports its stored value in that case.
                if (enabled || retVal.GetType() == LcUData.Type.Unknown)
                    GetParentSet(olock).GetDataValue(m_index, retVal);
                refreshState.Enabled = enabled;

            }
            else
            {
                GetParentSet(olock).GetDataValue(m_index, retVal);
            }

            return retVal;
        }


        public LcUData GetAsData(LcUOptionLock olock)
        {
            return GetAsData(olock, null);
        }

        public static string MakeFullPath(string path, string leaf)
        {
            // MakeFullPath("a", "b") gives "a.b", ("", "b") gives "b", and an empty leaf gives
            // null.
            if (string.IsNullOrEmpty(leaf))
                return null;

            if (string.IsNullOrEmpty(path))
                return leaf;

            return path + '.' + leaf;
        }

        /// <summary>
        /// Gets whether this Option has been disabled
        /// </summary>
        public bool IsDisabled
        {
            get
            {
                using (LcUOptionLock olock = new LcUOptionLock())
                using (LcUData val = new LcUData())
                {
                    // check whether parent forces self off
                    if (IsData())
                    {
                        LcUOptionSet parent = GetParentSet(olock);
                        return parent.IsDisabled(Index, val);
                    }
                    else
                    {
                        // For a set, both directions are checked, and the check stops at the first
                        // disabled entry found.
                        LcUOptionSet set = GetAsSet(olock);
                        LcUOptionSet subset_parent = set.GetParent();
                        if (subset_parent != null)
                        {
                            bool b = subset_parent.IsDisabled(Index, val);
                            if (b)
                                return true;
                        }

                        // check whether child forces parent off
                        int n = set.GetNumOptions();
                        for (int i = 0; i != n; ++i)
                        {
                            if (set.IsDisabled(i, val))
                                return true;
                        }

                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Get the raw inner name of this value
        /// </summary>
        public string GetInternalName(LcUOptionLock olock)
        {
            return GetParentSet(olock).GetName(Index);
        }

        public string GetClassName(LcUOptionLock olock)
        {
            LcUOptionSet parentSet = GetParentSet(olock);
            if (parentSet != null)
            {
                return parentSet.GetClassName(Index);
            }
            return null;
        }

        /// <summary>
        /// Get the user-facing name of this option
        /// </summary>
        public string GetUserName(LcUOptionLock olock)
        {
            // The global setting chooses internal names, user names shown as "user (internal)", or
            // user names that fall back to the internal name when empty.
            InternalNameSettings.Names names = InternalNameSettings.ShowInternalNames;

            LcUOptionSet parentSet = GetParentSet(olock);

            switch (names)
            {
                case InternalNameSettings.Names.eInternalNames:
                    return parentSet.GetName(Index);
                case InternalNameSettings.Names.eUserAndInternalNames:
                {
                    string user = parentSet.GetUserNameW(Index);
                    string internl = parentSet.GetName(Index);
                    if (!string.IsNullOrEmpty(user))
                        return string.Format("{0} ({1})", user, internl);
                    return internl;
                }
                case InternalNameSettings.Names.eUserNames:
                default:
                {
                    string name = parentSet.GetUserNameW(m_index);
                    if(string.IsNullOrEmpty(name))
                        name = GetInternalName(olock);
                    return name;
                }
            }
        }

        /// <summary>
        /// Get the LcUOptionSet that houses this option
        /// </summary>
        public virtual LcUOptionSet GetParentSet(LcUOptionLock olock)
        {
            // Resolves from the root on every call, so the result follows the current option tree;
            // with a parent index it steps one level further, into that entry.
            LcUOptionSet set = m_root.Root(olock).GetSubOptions(m_path);
            if (ParentIndex != -1)
                set = set.GetSubOptions(ParentIndex);

            return set;
        }

        /// <summary>
        /// Get the path from the parent set to this option
        /// </summary>
        public virtual string GetMyPath(LcUOptionLock olock)
        {
            LcUOptionSet parentSet = GetParentSet(olock);
            string name = parentSet.GetName(m_index);

            return name;
        }

        /// <summary>
        /// Get the fully qualified name of this option
        /// </summary>
        public virtual string GetFullyQualifiedName(LcUOptionLock olock)
        {
            // Handles that pass through an intermediate entry have no dotted name and give null.
            if (m_parent_index != -1)
                return null;

            return MakeFullPath(m_path, GetMyPath(olock));
        }

        /// <summary>
        /// Static, so the setting applies to every Option at once.
        /// </summary>
        public static bool IgnoreLocks
        {
            set { m_ignore_locks = value; }
            get { return m_ignore_locks; }
        }


        private static bool m_ignore_locks = false;

        protected Option(string path, int index, int parentindex, bool isData, OptionRoot root)
        {
            m_path = path;
            m_index = index;
            m_parent_index = parentindex;
            m_is_data = isData;
            m_root = root;
        }
    }
}

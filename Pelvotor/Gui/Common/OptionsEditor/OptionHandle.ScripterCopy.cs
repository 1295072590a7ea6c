/*
 * Addresses entries of a hierarchical option tree without holding the tree itself. An OptionRoot
 * supplies either a fixed root set or, when none was given, the global root looked up under a
 * lock. An Option handle records a dot-separated owner path and the entry's index in that set. For
 * entries inside a sub-set that has no name or belongs to a simple set, it also records that
 * sub-set's index, and each read re-resolves this address from the root under the caller's lock.
 * OptionSetRoot stands for the root set itself, and OptionDataHandle is the base for controls that
 * edit one option.
 */
using System;
using System.Linq;
using PelvotorLogic = Autodesk.Pelvotor.Gui.Logic;
using LcUOptionSet = Autodesk.Pelvotor.Api.Interop.LcUOptionSet;
using LcUOptionLock = Autodesk.Pelvotor.Api.Interop.LcUOptionLock;
using LcUOption = Autodesk.Pelvotor.Api.Interop.LcUOption;
using VariantData = Autodesk.Pelvotor.Api.VariantData;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    public class OptionRoot
    {
        private LcUOptionSet m_root;
        /// <summary>
        /// A null root makes Root fall back to the global root; IsMapped reports whether a fixed
        /// root was given.
        /// </summary>
        public OptionRoot(LcUOptionSet root)
        {
            m_root = root;
        }
        public LcUOptionSet Root(LcUOptionLock olock)
        {
            if (m_root != null)
            {
                return m_root;
            }
            return LcUOption.GetRoot(olock);
        }
        /// <summary>
        /// When no root is fixed, takes a lock just for the lookup and disposes it before
        /// returning.
        /// </summary>
        public LcUOptionSet Root()
        {
            if (m_root != null)
            {
                return m_root;
            }
            using(LcUOptionLock olock = new LcUOptionLock())
            {
                return Root(olock);
            }
        }
        public bool IsMapped
        {
            get { return m_root != null; }
        }
    }

    public class Option
    {
        /// <summary>
        /// Bit in a set's own flags. CreateHandle addresses sub-sets of a set carrying it by parent
        /// index instead of by name, and GetAsSimpleSet returns null for a set carrying it.
        /// </summary>
        private const int SimpleSetFlag = 2;
        /// <summary>
        /// Bit in an entry's user flags; while it is set, GetAsData reports the entry disabled
        /// unless IgnoreLocks is on.
        /// </summary>
        private const int OptionLockedFlag = 16;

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

        public static Option CreateHandle(string path, int index, OptionRoot root)
        {
            return CreateHandle(path, index, -1, root);
        }
        
        /// <summary>
        /// The part before the last dot names the owner set and the rest names the entry, e.g.
        /// "a.b.c" gives owner "a.b" and entry "c". A path such as "c" with no dot gives owner ""
        /// and entry "c", because LastIndexOf returns -1 and Substring(0) keeps the whole string.
        /// </summary>
        public static Option CreateHandle(string path, OptionRoot rootSet)
        {
            if (String.IsNullOrEmpty(path))
            {
                return GetRoot(rootSet);
            }
            String reducePath = String.Empty;
            int lastDot = path.LastIndexOf('.');
            if (lastDot != -1)
            { 
                reducePath = path.Substring(0, lastDot);
            }
            using (LcUOptionLock olock = new LcUOptionLock())
            {

                LcUOptionSet parentSet = rootSet.Root(olock).GetSubOptions(reducePath);
                string option_name = path.Substring(lastDot + 1);
                int index = parentSet.FindOption(option_name);
                // An entry counts as data when it has no sub-option set of its own.
                bool isData = (parentSet.GetSubOptions(index) == null);
                return new Option(reducePath, index, -1, isData, rootSet);
            }
        }
          
        public Option GetRootSet(OptionRoot root)
        {
            return new OptionSetRoot(root); 
        }

        /// <summary>
        /// A sub index without a parent index is first treated as a plain index. With both indices,
        /// a named entry in a non-simple set is reached by extending the path, e.g. path "a", entry
        /// 2 named "b" and sub index 5 give handle ("a.b", 5, -1). Otherwise the parent index is
        /// kept, and the entry is read inside that sub-set, with GetDataValue's result deciding the
        /// data flag.
        /// </summary>
        public static Option CreateHandle(string path, int parentindex, int subindex, OptionRoot root)
        {
            if((parentindex == -1) && (subindex != -1))
            {
                return CreateHandle(path, subindex, parentindex, root);
            }
            using (LcUOptionLock olock = new LcUOptionLock())
            {
                LcUOptionSet parentSet = root.Root(olock).GetSubOptions(path);
                Option createdOption = null;
                using (VariantData data = new VariantData())
                {
                    bool isData   = true;
                    if (subindex != -1)
                    {
                        bool isParentSimple = ((int)parentSet.GetMyFlags() & SimpleSetFlag) != 0;
                        string parentName = parentSet.GetName(parentindex);
                        if (!isParentSimple && !string.IsNullOrEmpty(parentName))
                        {
                            createdOption = CreateHandle(MakeFullPath(path, parentName), subindex, root);
                        }
                        else
                        {
                            parentSet = parentSet.GetSubOptions(parentindex);
                            isData = parentSet.GetDataValue(subindex, data);
                            createdOption = new Option(path, subindex, parentindex, isData, root);
                        }

                    }
                    else
                    {
                        isData = parentSet.GetDataValue(parentindex, data);
                        createdOption = new Option(path, parentindex, subindex, isData, root);
                    }
                    return createdOption;
                }
            }
        }

        public static Option GetRoot(OptionRoot root)
        {
            return new OptionSetRoot(root);
        }

        /// <summary>
        /// Steps one level up. A parent index gives the entry at that index in the same owner set,
        /// e.g. ("a", 5, 2) gives ("a", 2, -1). Otherwise the owner path is resolved as a dotted
        /// path, e.g. ("a.b", 3) gives entry "b" of "a". Entries of the root set give the root
        /// handle, and the root handle itself gives null.
        /// </summary>
        public Option GetParentOption()
        {
            if (!String.IsNullOrEmpty(OwnerPath) || m_parent_index != -1)
            {
                if (m_parent_index != -1)
                {
                    return CreateHandle(OwnerPath, m_parent_index, m_root);
                }
                else
                {
                    return CreateHandle(OwnerPath, m_root);
                }
            }
            else if (Index != -1)
            {
                return GetRoot(m_root);
            }
            return null;

        }

        /// <summary>
        /// Equality uses only index, parent index and owner path; the OptionRoot is not compared.
        /// </summary>
        public override bool Equals(object obj) 
        {
            Option rhs = obj as Option;
            if(rhs == null)
            {
                return false;
            }
            return (Index == rhs.Index) && (ParentIndex == rhs.ParentIndex) && (OwnerPath == rhs.OwnerPath);
        }

        public override int GetHashCode() 
        {
            return (Index.GetHashCode() ^ ParentIndex.GetHashCode() ^ OwnerPath.GetHashCode());
        }

        protected Option(string path, int index, int parentindex, bool isData, OptionRoot root)
        {
            m_path          = path;
            m_index         = index;
            m_parent_index  = parentindex;
            m_is_data       = isData;
            m_root          = root;
        }

        /// <summary>
        /// Returns the sub-set at this entry's index in its parent set; CreateHandle treats a null
        /// result here as marking a data entry.
        /// </summary>
        public virtual LcUOptionSet GetAsSet(LcUOptionLock olock)
        {
           return GetParentSet(olock).GetSubOptions(Index);
        }

        /// <summary>
        /// Returns the entry's sub-set only when that set lacks SimpleSetFlag and the parent gives
        /// no class name for the entry; otherwise returns null.
        /// </summary>
        public LcUOptionSet GetAsSimpleSet(LcUOptionLock olock)
        {
            LcUOptionSet parent = GetParentSet(olock);
            LcUOptionSet set = parent.GetSubOptions(Index);
            if (set != null)
            {
                if (((int)set.GetMyFlags() & SimpleSetFlag) != 0)
                {
                    return null;
                }
                if (!String.IsNullOrEmpty(parent.GetClassName(Index)))
                {
                    return null;
                }
                return set;
            }
            return null;
        }

        public LcUOptionSet GetSubSet(string path, LcUOptionLock olock)
        {
            LcUOptionSet currSet = GetAsSet(olock);
            if (currSet != null)
            {
                return currSet.GetSubOptions(path);
            }
            return null;
        }

        /// <summary>
        /// Non-data entries give null. With a refresh state, the entry is enabled when its lock bit
        /// is clear (or IgnoreLocks is on) and the parent doesn't report it disabled. Because
        /// &amp;&amp; short-circuits, a locked entry skips IsDisabled, so returnData stays empty
        /// and the stored value is still loaded. An unlocked but disabled entry keeps whatever
        /// IsDisabled wrote into returnData, unless that was nothing.
        /// </summary>
        public VariantData GetAsData(LcUOptionLock olock, RefreshState refreshState)
        {
            if (!IsData())
            {
                return null;
            }

            VariantData returnData = new VariantData();
            if(refreshState != null)
            {
                LcUOptionSet parentSet = GetParentSet(olock);
                bool enabled = ((((int)parentSet.GetUserFlags(Index) & OptionLockedFlag) == 0) || m_ignore_locks) &&
                                !parentSet.IsDisabled(Index, returnData);
                if (enabled || returnData.IsNone)
                {
                    GetParentSet(olock).GetDataValue(Index, returnData);
                }
                refreshState.Enabled = enabled;
            }
            else
            {
                GetParentSet(olock).GetDataValue(Index, returnData);
            }
            return returnData;
        }

        public VariantData GetAsData(LcUOptionLock olock)
        {
            return GetAsData(olock, null);
        }

        /// <summary>
        /// Joins with a dot: ("a.b", "c") gives "a.b.c", ("", "c") gives "c", and an empty leaf
        /// gives null.
        /// </summary>
        public static string MakeFullPath(string path, string leaf)
        {
            if(String.IsNullOrEmpty(leaf))
            {
                return (null);
            }

            if(String.IsNullOrEmpty(path))
            {
                return leaf;
            }
            return path + '.' + leaf;
        }

        /// <summary>
        /// A data entry asks its parent set. A set entry is disabled when its parent set reports
        /// its index disabled or when any direct child is reported disabled; deeper levels are not
        /// visited.
        /// </summary>
        public bool IsDisabled
        {
            get
            {
                using (LcUOptionLock olock = new LcUOptionLock())
                using (VariantData data = new VariantData())
                {
                    if(IsData())
                    {
                        return (GetParentSet(olock).IsDisabled(Index, data));
                    }
                    else
                    {
                        LcUOptionSet thisSet = GetAsSet(olock);
                        LcUOptionSet parentSet = thisSet.GetParent();
                        if((parentSet != null) && (parentSet.IsDisabled(Index, data)))
                        {
                            return true;
                        }

                        int childCount = thisSet.GetNumOptions();
                        for(int count = 0;count != childCount;count++)
                        {
                            if(thisSet.IsDisabled(count, data))
                            {
                                return true;
                            }
                        }
                        return false;
                    }
                }
            }
        }

        public string GetInternalName(LcUOptionLock olock)
        {
            return GetParentSet(olock).GetName(Index);
        }

        public string GetClassName(LcUOptionLock olock)
        {
            LcUOptionSet set = GetParentSet(olock);
            if(set != null)
            {
                return set.GetClassName(Index);
            }
            return null;
        }

        /// <summary>
        /// Chooses the label from the global name setting: the internal name only, the user name
        /// with the internal name in brackets such as "Speed (spd)", or the user name alone. The
        /// last two fall back to the internal name when the user name is empty.
        /// </summary>
        public string GetUserName(LcUOptionLock olock)
        {
            InternalNameSettings.Names names = InternalNameSettings.ShowInternalNames;
            LcUOptionSet set                 = GetParentSet(olock);
            switch(names)
            {
                case InternalNameSettings.Names.eInternalNames:
                    return set.GetName(Index);
                case InternalNameSettings.Names.eUserAndInternalNames:
                    {
                         string userName = set.GetUserNameW(Index);
                         string internalName = set.GetName(Index);
                         if (!string.IsNullOrEmpty(userName))
                         {
                             return string.Format("{0} ({1})", userName, internalName);
                         }
                         return internalName;
                    }
                default:
                case InternalNameSettings.Names.eUserNames:
                    string displayName = set.GetUserNameW(m_index);
                    if (String.IsNullOrEmpty(displayName))
                    {
                        displayName = GetInternalName(olock);
                    }
                    return displayName;
            }
        }

        /// <summary>
        /// Re-resolves the owner path from the root on each call, stepping into the sub-set at
        /// ParentIndex when the entry lives inside one.
        /// </summary>
        public virtual LcUOptionSet GetParentSet(LcUOptionLock olock)
        {
            LcUOptionSet parentSet = m_root.Root(olock).GetSubOptions(m_path);
            if (ParentIndex != -1)
            {
                parentSet = parentSet.GetSubOptions(ParentIndex);
            }
            return parentSet;
        }

        public virtual string GetMyPath(LcUOptionLock olock)
        {
            return GetParentSet(olock).GetName(m_index);
        }

        /// <summary>
        /// Entries addressed by parent index have no dotted name, so this returns null for them.
        /// </summary>
        public virtual string GetFullyQualifiedName(LcUOptionLock olock)
        {
            if (m_parent_index != -1)
            {
                return null;
            }
            return MakeFullPath(m_path, GetMyPath(olock));
        }

        public static bool IgnoreLocks
        {
            get 
            {
                return m_ignore_locks;
            }
            set
            {
                m_ignore_locks = value;
            }
        }

        private int m_index                      = (-1);
        private int m_parent_index               = (-1);
        private string m_path;
        private bool m_is_data;
        private OptionRoot m_root;
        private static bool m_ignore_locks       = false;
    };

    /// <summary>
    /// The root set has no parent, so its own set is the root itself and its names are empty.
    /// </summary>
    class OptionSetRoot : Option
    {
        public OptionSetRoot(OptionRoot root) : base("",-1,-1,false,root)
        {

        }
        public override LcUOptionSet GetParentSet(LcUOptionLock olock)
        {
            return null;
        }

        public override LcUOptionSet GetAsSet(LcUOptionLock olock)
        {
            return Root.Root(olock);
        }

        public override string GetMyPath(LcUOptionLock olock)
        {
            return string.Empty;
        }

        public override string GetFullyQualifiedName(LcUOptionLock olock)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Base for controls that edit one option: it wires focus changes at construction and keeps the
    /// invalid state in the change manager.
    /// </summary>
    public abstract class OptionDataHandle<ControlType> : ControlHandleT<ControlType>
        where ControlType : PelvotorLogic.LogControl
    {
        protected OptionDataHandle(Option data, CreateSettings changeManager) : base(data, changeManager)
        {
            MyControl.FocusChanged += new EventHandler(Control_FocusChanged);
        }

        /// <summary>
        /// Stored per handle in the change manager; setting it also toggles the error display when
        /// the control is an edit control.
        /// </summary>
        protected bool Invalid
        {
            get { return ChangeManager.GetIsInvalid(this); }
            set
            {
                ChangeManager.SetIsInvalid(this, value);
                var control = Control as PelvotorLogic.LogEditControl;
                if (control != null)
                {
                    control.ShowError = value;
                }
            }
        }
    };
}

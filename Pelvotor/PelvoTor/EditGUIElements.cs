namespace PelvoTor
{
    using Gui.Logic;
    using clr = PelvoTor.clr;
    using Gui.Interface;
    using CommonGUI.StdAlert;
    using System.Collections.Generic;
    using Gui.Roam;
    using Gui;
    using System.Drawing;
    using System.Windows.Forms;


    namespace CommonGUI
    {
        namespace OptionsEditor
        {
            /// <summary>
            /// Each implementation team will have a slightly different way of implementing the
            /// gui handles to the control cooresponding to an option.
            /// 
            /// This object represents the way that we implement that.
            /// 
            /// For examples see BoolHandle
            /// </summary>
            public abstract class ControlHandle
            {
                public abstract LogControl Control { get; }
                /// <summary>
                /// The option can change later through SetNewOption, so the handle must not cache
                /// anything derived from it.
                /// </summary>
                public Option Option { get { return m_option; } }
                
                public abstract void Refresh (CreateSettings settings, RefreshState stateSettings);
                /// <summary>
                /// setting the new option the default for this is
                /// to probaly disable and relable before putting
                /// it back in.
                /// </summary>
                public void SetNewOption(Option from)
                {
                    bool assignable;

                    // Only options whose values have the same shape may be swapped in; either both
                    // are sets, or both are data of the same data type.
                    assignable = TypesMatch(this.Option, from);

                    if (!assignable)
                        throw new System.Exception("SetNewOption - options don't match");

                    // The option is assigned before the derived hook runs, so overrides see the
                    // new option.
                    m_option = from;

                    SetNewOptionDerrived();
                }
                /// <summary>
                /// Select the option and return true if this object owns the requested handle.
                /// </summary>
                public virtual bool TrySelectOption(Option opt)
                {
                    // Equality is decided by Option.Equals, so a handle for an equal option built
                    // elsewhere still selects this control.
                    if (opt.Equals(m_option))
                    {
                        Control.SetFocus();
                        return true;
                    }
                    else
                        return false;
                }
                /// <summary>
                /// The label of the handle.
                /// </summary>
                public string LabelText
                {
                    get { return m_labelText; }
                    set { m_labelText = value; }
                }
                /// <summary>
                /// Returns true if the control is locked so wont save
                /// </summary>
                public bool Locked { get { return m_locked; } set { m_locked = value; Control.Enabled = !m_locked; } }

                public ILogicalContainer ControlParent { get { return null; } }
                
                /// <summary>
                /// This is called each idle interval.
                /// </summary>
                public virtual void IdleUpdate() {}

                public virtual bool IsScrolling()
                {
                    return true;
                }

                /// <summary>
                /// needed for correct layout.
                /// </summary>
                public virtual bool ShouldStretch()
                {
                    return true;
                }

                protected ControlHandle(Option option, ChangeManager changeManager)
                {
                    m_option = option;
                    m_change_manager = changeManager;
                }
                /// <summary>
                /// assumes that the underlying control object doesn't change.
                /// </summary>
                protected void MakeFocusable(IFocusedControl focus)
                {
                }
                /// <summary>
                /// Handler called when the underlying control "Control" is focused or looses its focus
                /// We do the change controll work here.
                /// </summary>
                protected void Control_FocusChanged(object sender, System.EventArgs e)
                {
                    IFocusedControl focus = this as IFocusedControl;
                    bool has = Control.HasFocus();

                    if(!has)
                    {
                        // Losing focus always clears the manager's focus first, then commits only
                        // when the handle supports focused editing and the edit is not being
                        // cancelled.
                        ChangeManager.ClearFocus();
                        if(focus != null && !ChangeManager.Cancelling)
                        {
                            bool success = focus.CommitSelection();

                            if(!success)
                            {
                                // A failed commit marks the handle invalid but a successful one
                                // does not clear a previous invalid mark here.
                                ChangeManager.SetIsInvalid(this, true);
                            }
                        }
                    }
                    else
                    {
                        // The selected option is set before the focus so listeners to the focus
                        // change can read the current option.
                        ChangeManager.SelectedOption = Option;
                        ChangeManager.SetFocus(focus);
                    }
                }
                /// <summary>
                /// The default thing to do is to update the sender.
                /// </summary>
                protected virtual void SetNewOptionDerrived()
                {
                    ChangeManager.Update();
                }
                /// <summary>
                /// Return true if the two objects have the same type.
                /// </summary>
                private static bool TypesMatch(Option opt1, Option opt2)
                {
                    // Both parent sets are read under one lock so the two types are compared
                    // against a consistent view of the options.
                    using (clr.LcUOptionLock olock = new clr.LcUOptionLock())
                    {
                        clr.LcUOptionSet set1 = opt1.GetParentSet(olock);

                        clr.LcUData data1 = new clr.LcUData();

                        clr.LcUOptionSet subSet1 = set1.GetValue(opt1.Index, data1);

                        clr.LcUOptionSet set2 = opt2.GetParentSet(olock);

                        clr.LcUData data2 = new clr.LcUData();

                        clr.LcUOptionSet subSet2 = set2.GetValue(opt2.Index, data2);

                        // Two data options match only when their data types are equal; two sets
                        // always match without checking their contents; a set never matches a data
                        // option.
                        if (subSet2 == null && subSet1 == null)
                            return data2.GetType() == data1.GetType();
                        else if (subSet2 != null && subSet1 != null)
                            return true;
                        else
                            return false;
                    }

                }
                
                protected ChangeManager ChangeManager { get { return m_change_manager; } }
                        
                private string m_labelText;
                private bool m_locked;
                private Option m_option;
                private ChangeManager m_change_manager;
            }
            /// <summary>
            /// This is the implementation of each of the ControllHandle services that uses
            /// a templated type for the control.
            /// </summary>
            public abstract class ControlHandleT<ControlType> : ControlHandle where ControlType : LogControl
            {
                public ControlHandleT(Option data, ControlType control, ChangeManager changeManager) :
                    base(data, changeManager)
                {
                    // The control is taken as given; the two constructors below build it and add
                    // it to the parent container first.
                    m_control = control;
                }

                public ControlHandleT(Option data, CreateSettings settings) :
                    this(data, s_make_from_layout(settings.Parent), settings.ChangeManager)
                {
                }

                public ControlHandleT(Option data, CreateSettings settings, string controlId) :
                    this(data, s_make_from_layout(settings.Parent, controlId), settings.ChangeManager)
                {
                }
                /// <summary>
                /// This function does all the work for the constructor
                /// </summary>
                private static ControlType s_make_from_layout(ILogicalContainer parent)
                {
                    return s_make_from_layout(parent, string.Empty);
                }

                private static ControlType s_make_from_layout(ILogicalContainer parent, string controlId)
                {
                    ControlType control = LogicalControlBuilder<ControlType>.Build();
                    // With no id given the control name is the empty string.
                    control.Name = controlId;

                    // A null parent leaves the control unattached to any container.
                    if(parent != null)
                        parent.AddControl(control);

                    return control;
                }

                public ControlType MyControl { get { return m_control; } }
                
                public override LogControl Control { get { return m_control; } }

                private ControlType m_control;
            }
            /// <summary>
            /// This is a common implementation for controls that represent options.
            /// </summary>
            /// <typeparam name="ControlType"></typeparam>
            public abstract class OptionDataHandle<ControlType> : ControlHandleT<ControlType>
                where ControlType : LogControl
            {
                protected OptionDataHandle(Option data, CreateSettings changeManager) :
                    base(data, changeManager)
                {
                    // Every data handle routes its control's focus changes to the shared commit
                    // and selection logic in ControlHandle.
                    MyControl.FocusChanged += new System.EventHandler(Control_FocusChanged);
                }
                
                protected bool SetData(clr.LcUData newData)
                {
                    return ChangeManager.SetDataAt(Option, newData);
                }

                protected bool Invalid
                { get { return ChangeManager.GetIsInvalid(this); } set { ChangeManager.SetIsInvalid(this, value); var ec = this.Control as LogEditControl; if (ec != null) ec.ShowInvalid = value; } }
            }
            /// <summary>
            /// A file handler is a LogControl Pair displaying a text box and an ellipses button.
            /// when you click the button a file navigator
            /// starts at the location specified in the edit box.
            /// </summary>
            public class FileControl : OptionDataHandle<LogControlPairT<LogTextBox, LogButton>>
            {
                public FileControl(Option opt, CreateSettings settings) : base(opt, settings)
                {
                    {
                        LogButton pick = MyControl.RightControl;

                        pick.Text = NWString.GetResString("RoamerGUI_OptionElipsis");
                        pick.Clicked += new System.EventHandler(FilePicker_Clicked);

                        // The ellipsis button has a fixed 25 by 17 size.
                        pick.Size = new Size(25, 17);
                    }
                    {
                        LogTextBox textControl = MyControl.LeftControl;
                        // Typed text is saved only when the text box loses focus, not on each
                        // keystroke.
                        textControl.FocusChanged += new System.EventHandler(text_FocusChanged);
                    }
                }
                /// <summary>
                /// Set the value from the option.
                /// </summary>
                public override void Refresh(CreateSettings settings, RefreshState stateSettings)
                {
                    // Refresh reads through the caller's lock and state, while GetDefaultPath
                    // takes its own lock, so the two may see different values if the option
                    // changes in between.
                    string value = Option.GetAsData(settings.Lock, stateSettings).GetSafeWideString();
                    MyControl.LeftControl.Text = value;
                }
                /// <summary>
                /// Return the new path string
                /// </summary>
                protected virtual string GetNewPath()
                {
                    System.Windows.Forms.FileDialog picker = MakeFileDialog();
                    picker.FileName = GetDefaultPath();
                    // Cancelling the dialog returns null, which the click handler treats as no
                    // change.
                    if (picker.ShowDialog() == DialogResult.OK)
                    {
                        return picker.FileName;
                    }
                    return null;
                }
                /// <summary>
                /// Returns the current path stored in the option.
                /// </summary>
                protected virtual string GetDefaultPath()
                {
                    using (clr.LcUOptionLock olock = new clr.LcUOptionLock())
                    {
                        return Option.GetAsData(olock).GetSafeWideString();
                    }
                }

                protected virtual System.Windows.Forms.FileDialog MakeFileDialog()
                {
                    return new System.Windows.Forms.OpenFileDialog();
                }
                /// <summary>
                /// Clicked the picker button launch a save dialog
                /// </summary>
                private void FilePicker_Clicked(object sender, System.EventArgs e)
                {
                    string path = GetNewPath();
                    // A null path means the user cancelled, so the option and its invalid state
                    // are left as they were.
                    if (path != null)
                    {
                        clr.LcUData data = new clr.LcUData(path);
                        bool success = SetData(data);
                        // The invalid mark follows the last save attempt, being cleared on success
                        // and set on failure.
                        ChangeManager.SetIsInvalid(this, !success);
                    }
                }
                /// <summary>
                /// Do set data when the focus changes.
                /// </summary>
                private void text_FocusChanged(object sender, System.EventArgs e)
                {
                    LogTextBox textBox = MyControl.LeftControl;

                    if (!textBox.HasFocus())
                    {
                        // The data object is disposed as soon as the value has been handed to the
                        // change manager.
                        using (clr.LcUData valueString = new clr.LcUData())
                        {
                            valueString.SetWideString(textBox.Text);

                            bool success = SetData(valueString);

                            ChangeManager.SetIsInvalid(this, !success);
                        }
                    }
                }
            }
            /// <summary>
            /// Same as the FileControl except it searches for folders instead of files.
            /// </summary>
            public class FolderControl : FileControl
            {
                public FolderControl(Option opt, CreateSettings settings) : base(opt, settings)
                {
                }
                protected override string GetNewPath()
                {
                    // The folder dialog starts at the path currently stored in the option.
                    return FolderBrowse(GetDefaultPath());
                }
                public static string FolderBrowse(string start)
                {
                    FolderBrowserDialog folder = new FolderBrowserDialog();

                    folder.ShowNewFolderButton = true;
                    // An empty start path leaves the dialog's starting folder to the system.
                    folder.SelectedPath = start;

                    if( folder.ShowDialog() == DialogResult.OK )
                    {
                        return folder.SelectedPath;
                    }
                    return null;
                }
            }
            /// <summary>
            /// A file handle that is located only for writing to in general this means
            /// files that aren't loaded on disk until the user clicks save.
            /// </summary>
            public class SaveFileControl : FileControl
            {
                public SaveFileControl(Option opt, CreateSettings settings) : base(opt, settings)
                {
                }
                protected override FileDialog MakeFileDialog ()
                {
                    return new SaveFileDialog ();
                }
            }

            /// <summary>
            /// Manages the creation of controls.
            /// </summary>
            public class ControlFactory
            {
                public delegate ControlHandle CustomControlFunction(Option option, CreateSettings settings, eLevel topLevel);
                
                public enum eLevel
                {
                    /// <summary>
                    /// Includes current pane contents but not pane.  Equivilant to == ! eTOP_LEVEL
                    /// </summary>
                    eWITHIN_PANE,
                    /// <summary>
                    /// Includes everything including the current top level pane bur not pane contents.
                    /// </summary>
                    eTOP_LEVEL
                };
				
                public ControlFactory()
                {
                    // Missing icon files give null images, so LockedIcon and ArrayLockIcon may
                    // return null.
                    m_lock_icon = LoadImage("OptionLocked.PNG");
                    m_unlock_icon = LoadImage("OptionUnlocked.PNG");
                    m_array_lock_icon = LoadImage("OptionArrayLocked.PNG");
                }
                /// <summary>
                /// create a control using this control factory.
                /// </summary>
                /// <returns>A control that matches the option or null if no option matches</returns>
                public ControlHandle CreateControl(Option opt, CreateSettings settings, eLevel topLevel)
                {
                    // An index of -1 marks an option that is not a value inside a set, so only a
                    // custom control or panel can be made for it and no lock is applied.
                    if (opt.Index == -1)
                    {
                        return TryMakeCustomOrPanel(opt, settings, topLevel);
                    }
                    else // option is an "option so needs a data control"
                    {
                        ControlHandle ret = null;

                        clr.LcUOptionSet set = opt.GetParentSet(settings.Lock);
                        clr.LcUOptionSet.Profile profile = set.GetProfile(opt.Index);

                        // short circut if the profile is bad.
                        if (settings.ProfileFilter < profile)
                            return null;

                        // A custom control or panel takes priority; the type-based data control is
                        // only the fallback.
                        ret = TryMakeCustomOrPanel(opt, settings, topLevel);

                        if (ret == null)
                            ret = MakeDataControl(opt, settings);

                        // The lock state is applied only to controls made for indexed options,
                        // after the control is chosen.
                        ret = FixUpLocked(opt, ret, settings.Lock);

                        return ret;
                    }
                }
                /// <summary>
                /// Return true if the specified option should be treated as a sub panel.
                /// </summary>
                public bool IsPanel(Option option, clr.LcUOptionLock olock)
                {
                    // A custom control registered for use within a pane overrides panel treatment,
                    // even when the set could form a panel.
                    if (TryFindCustomControl(option, olock, eLevel.eWITHIN_PANE) != null)
                        return false;
                    else
                        return null != GetMakePanelFunction(option, olock, eLevel.eTOP_LEVEL);
                }

                /// <summary>
                /// Return true if the option has a custom control when the option is
                /// created at the specified level.
                /// </summary>
                public bool IsCustomControl(Option opt, clr.LcUOptionLock olock, eLevel level)
                {
                    return null != TryFindCustomControl(opt, olock, level);
                }
                
                /// <summary>
                /// Create a control that display the lock or unlock icon depending on the locked integer.
                /// </summary>
                public LogImageControl MakeLockIcon(ILogicalContainer parent, bool locked)
                {
                    LogImageControl control = new LogImageControl();

                    parent.AddControl(control);

                    control.Image = LockedIcon(locked);

                    return control;
                }
                /// <summary>
                /// get the image for the array lock icon
                /// </summary>
                public Image ArrayLockIcon { get { return m_array_lock_icon; } }
                
                /// <summary>
                /// return the lock icon depending on wether the option is locked or unlocked.
                /// </summary>
                public Image LockedIcon(bool locked)
                {
                    // Both icons are loaded once per factory and shared by every control that
                    // shows them.
                    return locked ? m_lock_icon : m_unlock_icon;
                }
                /// <summary>
                /// Get the appropriate array display for the option set that contains the array.
                /// </summary>
                /// <param name="setopt">The set that contains the array option</param>
                public ArrayControl.eStyle GetArrayType(Option setopt, clr.LcUOptionLock olock, out bool canBeGrid, out bool canBeSingle)
                {
                    ArrayControl.eStyle ret = GetArrayTypeI(setopt, olock, out canBeGrid, out canBeSingle);
                    // if array doesn't have a class overried then
                    // the class could have an override
                    string my_class = setopt.GetClassName(olock);

                    // A class name of grid, pane or single overrides the computed style, but never
                    // an empty array; unknown class names keep the computed style.
                    if (!string.IsNullOrEmpty(my_class) && ret != ArrayControl.eStyle.EMPTY_PLACEHOLDER)
                        switch (my_class)
                        {
                            case "grid": ret = ArrayControl.eStyle.GRID; break;
                            case "pane": ret = ArrayControl.eStyle.PANE_LIST; break;
                            case "single": ret = ArrayControl.eStyle.PANE_SINGLE; break;
                            default: break;
                        }

                    return ret;
                }
                /// <summary>
                /// Get the appropriate array display for the option set that contains the array.
                /// </summary>
                /// <param name="setopt">The set that contains the array option</param>
                private ArrayControl.eStyle GetArrayTypeI(Option setopt, clr.LcUOptionLock olock, out bool canBeGrid, out bool canBeSingle)
                {
                    // Both flags start true and are only ever cleared while the array's first
                    // element is inspected.
                    canBeGrid = true;
                    canBeSingle = true;

                    clr.LcUOptionSet set = setopt.GetAsSet(olock);

                    int numOptions = set.GetNumOptions();
                    string parentName = setopt.GetFullyQualifiedName(olock);

                    // An array with no elements can't be inspected, so it shows the empty
                    // placeholder and the flags stay true.
                    if (numOptions == 0)
                        return ArrayControl.eStyle.EMPTY_PLACEHOLDER;

                    // Only the first element decides the layout, so all elements are assumed to
                    // share its shape.
                    clr.LcUOptionSet subOption = set.GetSubOptions(0);

                    // An element that is plain data and not a set fits a grid but not a single
                    // pane.
                    if (subOption == null)
                    {
                        canBeSingle = false;
                        return ArrayControl.eStyle.GRID;
                    }

                    int sub_options = subOption.GetNumOptions();

                    for (int i = 0; i != sub_options; i++)
                    {
                        clr.LcUData data = new clr.LcUData();
                        clr.LcUOptionSet opt_set = subOption.GetValue(i, data);

                        // if it has any sub options we cant display as a grid
                        // we could, but don't need to, convert the heading to
                        // a control.
                        if (opt_set != null)
                            canBeGrid = false;
                        else if (TryFindCustomControl(Option.CreateHandle(parentName, 0, i, setopt.Root), olock, eLevel.eWITHIN_PANE) != null)
                            canBeGrid = false;
                        // if it has options of large size then we can't display as a grid
                        else if (data.GetType() == clr.LcUData.Type.eTIME)
                            canBeGrid = false;
                    }

                    // Worked numbers: 1 to 3 columns that all fit give a grid; 4 columns, or 1 to
                    // 3 that don't fit, give a pane list; 5 or more columns always give a single
                    // pane.
                    if (sub_options <= 3)
                    {
                        if (canBeGrid)
                            return ArrayControl.eStyle.GRID;
                    }


                    if (sub_options >= 5)
                    { // 5 is a bit arbitrary but 4x4 table looked a bit ugly...
                        return ArrayControl.eStyle.PANE_SINGLE;
                    }

                    return ArrayControl.eStyle.PANE_LIST;
                }
                /// <summary>
                /// A function to create a panel from a given option
                /// </summary>
                private delegate ControlHandle MakeControlFunction(CreateSettings createSettings);
                /// <summary>
                /// Lookup the function to create a panel correcsponding to the option.  
                /// </summary>
                private MakeControlFunction GetMakePanelFunction(Option option, clr.LcUOptionLock olock, eLevel topLevel)
                {
                    MakeControlFunction ret = null;
                    clr.LcUOptionSet parent;
                    clr.LcUOptionSet.Flag flags;
                    MakeControlFunction createFunction;
                    string path;
                    clr.LcUOptionSet set;
                    clr.LcUOptionSet.MyFlag setMyFlags;

                    parent = option.GetParentSet(olock);
                    flags = (clr.LcUOptionSet.Flag)0;
                    if (parent != null)
                        flags = parent.GetFlags(option.Index);

                    createFunction = null;
                    if (!option.IsData())
                    {
                        path = option.GetFullyQualifiedName(olock);
                        set = option.Root.Root(olock).GetSubOptions(path);

                        setMyFlags = set.GetMyFlags();
                        // Panels are only made at the top level and only when the parent has not
                        // flagged the set with eNO_PANE; such sets become a group in
                        // MakeDataControl instead.
                        if (topLevel == eLevel.eTOP_LEVEL && ((int)flags & (int)clr.LcUOptionSet.Flag.eNO_PANE) == 0)
                        {
                            if (((int)setMyFlags & (int)clr.LcUOptionSet.MyFlag.eARRAY) != 0)
                            {
                                bool canBeArray;
                                bool canBeSingle;
                                // The array style is worked out now and captured by the delegate,
                                // so it reflects the options at lookup time rather than when the
                                // panel is created.
                                ArrayControl.eStyle style = GetArrayType(option, olock, out canBeArray, out canBeSingle);
                                createFunction = delegate(CreateSettings createSettings_)
                                {
                                    return ArrayControl.Create(option, createSettings_, style, canBeArray, canBeSingle);
                                };
                            }
                            else
                            {
                                // ret is always null here, so a new panel delegate is always made;
                                // since ret is also what is returned, createFunction holds the
                                // same delegate.
                                if (ret == null)
                                    ret = delegate(CreateSettings createSettings_)
                                    {
                                        return PanelHandle.CreatePanelHandle(option, createSettings_, PanelHandle.eSpacer.eADD_SPACER);
                                    };
                                createFunction = ret;
                            }
                        }
                    }

                    return createFunction;
                }
                /// <summary>
                /// Create a data control at the top level.
                /// </summary>
                private ControlHandle MakeDataControl(Option option, CreateSettings settings)
                {
                    ControlHandle ret = null;

                    if (option.IsData())
                    {
                        clr.LcUOptionSet set = option.GetParentSet(settings.Lock);
                        clr.LcUData data = option.GetAsData(settings.Lock);
                        string label = option.GetUserName(settings.Lock);

                        switch (data.GetType())
                        {
                            case clr.LcUData.Type.eDOUBLE:
                                ret = new FloatControl(option, settings);
                                break;
                            case clr.LcUData.Type.eFLOAT:
                                ret = new FloatControl(option, settings);
                                break;
                            case clr.LcUData.Type.eFLOAT_VEC3:
                                ret = new FloatControl(option, settings);
                                break;
                            case clr.LcUData.Type.eBOOL:
                                ret = new BoolHandle(option, settings);
                                break;
                            case clr.LcUData.Type.eINT:
                                {
                                    clr.LcUData lo = new clr.LcUData();
                                    clr.LcUData hi = new clr.LcUData();

                                    // An integer with a stored range gets a spinner; one without a
                                    // range gets a plain integer box.
                                    bool isLimited = set.GetRange(option.Index, lo, hi);

                                    if (isLimited)
                                        ret = new SpinnerIntControl(option, settings);
                                    else
                                        ret = new IntControl(option, settings);
                                }
                                break;
                            case clr.LcUData.Type.eUNICODE_CHARS:
                                ret = new TextOption(option, settings);
                                break;
                            case clr.LcUData.Type.eENUM:
                                ret = new EnumControl(option, settings);
                                break;
                            case clr.LcUData.Type.eTIME:
                                ret = new TimeControl(option, settings);
                                break;
                            default:
                                // Any data type not listed still gets a stub control, so a data
                                // option never yields null here.
                                ret = new StubControl(option, settings);
                                break;
                        }

                        if (ret != null)
                            ret.LabelText = label;
                    }
                    else
                    { // its a set handle with a flag that causes it to make a display.
                        // A set that is not flagged eNO_PANE yields no control here, so
                        // CreateControl returns null for it.
                        clr.LcUOptionSet parentOfOptionThatOwnsSet = option.GetAsSet(settings.Lock).GetParent();
                        clr.LcUOptionSet.Flag flags = parentOfOptionThatOwnsSet.GetFlags(option.Index);

                        if ((flags & clr.LcUOptionSet.Flag.eNO_PANE) != 0)
                        {
                            ret = GroupControl.Create(option, settings);
                        }
                    }

                    return ret;
                }
                /// <summary>
                /// Create a custom control if the custom handle exists
                /// otherwise create a panel if one exists.
                /// 
                /// topLevel specifies whether the conrol is being created in a pane or not.
                /// </summary>
                /// <param name="settings">settings for creating the control</param>
                /// <returns>the created control or null</returns>
                private ControlHandle TryMakeCustomOrPanel(Option opt, CreateSettings settings, eLevel topLevel)
                {
                    ControlHandle ret;

                    ret = TryMakeCustomControl(opt, settings, topLevel);
                    if (ret != null)
                        return ret;
                    else
                    {
                        MakeControlFunction create = GetMakePanelFunction(opt, settings.Lock, topLevel);
                        if (create != null)
                        {
                            return create(settings);
                        }
                    }
                    return null;
                }
                /// <summary>
                /// Register a custom handle to create for a specified class name
                /// </summary>
                public void RegisterCustomControlByClass(string classname, CustomControlFunction function)
                {
                    // Registering by class replaces an existing handler for that class.
                    if (m_custom_control_classes.ContainsKey(classname))
                        m_custom_control_classes.Remove(classname);

                    m_custom_control_classes.Add(classname, function);
                }
                /// <summary>
                /// register a custom handle to create for a specified path
                /// path = option.GetFullyQualifiedName()
                /// </summary>
                public void RegisterCustomControlByPath(string path, CustomControlFunction function)
                {
                    try
                    {
                        // Registering by path keeps the first handler; a duplicate only logs a
                        // message and the new function is dropped.
                        m_custom_control_paths.Add(path, function);
                    }
                    catch (System.ArgumentException)
                    {
                        clr.LcUError.LogWideString("RegisterCustomControlByPath: handler for " + path + " already exists\n");
                    }
                }
                /// <summary>
                /// Create a control if it is an object that has a custom handle registered for it.
                /// </summary>
                private ControlHandle TryMakeCustomControl(Option option, CreateSettings settings, eLevel topLevel)
                {
                    CustomControlFunction function = TryFindCustomControl(option, settings.Lock, topLevel);

                    if (function != null)
                    {
                        ControlHandle ret = function(option, settings, topLevel);
                        if (ret != null)
                        {
                            ret.LabelText = option.GetUserName(settings.Lock);
                        }
                        return ret;
                    }
                    else
                        return null;
                }
                /// <summary>
                /// Lookup a custom handle for an option at a  particular topLevel.
                /// </summary>
                private CustomControlFunction TryFindCustomControl(Option option, clr.LcUOptionLock olock, eLevel topLevel)
                {
                    string myPath;

                    // Path matches are checked before class matches, so a handler registered for
                    // an option's exact path wins over its class handler.
                    if (m_custom_control_paths.Count != 0)
                    {
                        myPath = option.GetFullyQualifiedName(olock);

                        CustomControlFunction result;

                        if (m_custom_control_paths.TryGetValue(myPath, out result))
                            return result;
                    }

                    if (m_custom_control_classes.Count != 0)
                    {
                        string my_class = option.GetClassName(olock);

                        CustomControlFunction result;

                        // An option with a null or empty class name never matches a class handler.
                        if (!string.IsNullOrEmpty(my_class) && m_custom_control_classes.TryGetValue(my_class, out result))
                            return result;
                    }

                    return null;
                }
                /// <summary>
                /// make the handle locked if required
                /// </summary>
                private ControlHandle FixUpLocked(Option opt, ControlHandle handle, clr.LcUOptionLock olock)
                {
                    if (handle != null)
                    {
                        clr.LcUOptionSet parent = opt.GetParentSet(olock);
                        clr.LcUOptionSet.UserFlag flags = (clr.LcUOptionSet.UserFlag)0;
                        if (parent != null)
                            flags = parent.GetUserFlags(opt.Index);
                        // A set lock is ignored when Option.IgnoreLocks is true; options without a
                        // parent set are never locked.
                        handle.Locked = ((int)flags & (int)clr.LcUOptionSet.UserFlag.eLOCKED) != 0 && !Option.IgnoreLocks;
                    }

                    return handle;
                }
                /// <summary>
                /// Locate the icon file.
                /// </summary>
                private Image LoadImage(string iconfile)
                {
                    string FullPath;
                    if (clr.LcUResource.FindDataFile(DisplaySettings.ImageSubDir, iconfile, out FullPath, Gui.BitmapFlags.eIMAGE_TYPES))
                    {
                        Image ret = Image.FromFile(FullPath);
                        if (ret != null)
                        {
                            ((Bitmap) ret).MakeTransparent(Color.White);
                        }
                        return ret;
                    }
                    DisplaySettings.LogMissingImage (iconfile);
                    return null;
                }
                    
                private Image m_lock_icon;
                private Image m_unlock_icon;
                private Image m_array_lock_icon;
                private Dictionary<string, CustomControlFunction> m_custom_control_classes = new Dictionary<string,CustomControlFunction>();
                private Dictionary<string, CustomControlFunction> m_custom_control_paths = new Dictionary<string,CustomControlFunction>();
            }

            public abstract class SetControlHandle<ControlType> : ControlHandleT<ControlType> where ControlType : LogControl
            {
                public SetControlHandle(Option optSet, CreateSettings fromSettings) :
                    base(optSet, fromSettings)
                {
                }
                public SetControlHandle(Option optSet, CreateSettings fromSettings, string controlId) :
                    base(optSet, fromSettings, controlId)
                {
                }

                private clr.LcUOptionSet MySet(clr.LcUOptionLock olock)
                { 
                    return Option.GetAsSet(olock); 
                }
            }
        }
    }
}

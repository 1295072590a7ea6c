/*
 * Builds option-editor controls from an option tree and wraps each one in a handle. CreateControl
 * tries handlers registered by fully qualified path or class name, then a panel or array control
 * for non-data sets, then a control chosen by the value's data type. It then sets the lock state
 * from the option's user flags. ControlHandle and ControlHandleT pair a logical control with its
 * option and ChangeManager, and route focus changes and data writes through that manager.
 * CreateSettings carries the factory, parent container, option lock, shared label list and profile
 * filter down through nested creation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api;

using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
  public class ControlFactory
  {
    public enum eLevel { eWITHIN_PANE = 0, eTOP_LEVEL = 1 };
    private Image m_lock_icon;
    private Image m_unlock_icon;
    private Image m_array_lock_icon;
    public delegate ControlHandle CustomControlFunction(Option option, CreateSettings settings, eLevel topLevel);
    private delegate ControlHandle MakeControlFunction(CreateSettings createSettings);
    /// <summary>
    /// Top-level registries are consulted only for eTOP_LEVEL lookups, and the two below only for
    /// eWITHIN_PANE. Path keys are fully qualified option names, and class keys are option class
    /// names.
    /// </summary>
    private Dictionary<string, CustomControlFunction> m_toplevel_custom_control_classes = new Dictionary<string, CustomControlFunction>();
    private Dictionary<string, CustomControlFunction> m_toplevel_custom_control_paths = new Dictionary<string, CustomControlFunction>();

    private Dictionary<string, CustomControlFunction> m_custom_control_classes = new Dictionary<string, CustomControlFunction>();
    private Dictionary<string, CustomControlFunction> m_custom_control_paths = new Dictionary<string, CustomControlFunction>();

    /// <summary>
    /// LoadImage returns null when a file is not found, so any of these icons may be null.
    /// </summary>
    public ControlFactory()
    {
      m_lock_icon = LoadImage("OptionLocked.PNG");
      m_unlock_icon = LoadImage("OptionUnlocked.PNG");
      m_array_lock_icon = LoadImage("OptionArrayLocked.PNG");
    }
    /// <summary>
    /// An option whose Index is -1 skips the profile filter, data-control creation and lock fix-up,
    /// and only gets a custom control or panel, or null.
    /// </summary>
    public ControlHandle CreateControl(Option opt, CreateSettings settings, eLevel topLevel)
    {
      if (opt.Index == -1)
        return TryMakeCustomOrPanel(opt, settings, topLevel);

      ControlHandle control = null;

      LcUOptionSetProfile profile = opt.GetParentSet(settings.Lock).GetProfile(opt.Index);

      // Options whose profile ranks above the filter captured in CreateSettings get no control and
      // return null.
      if (settings.ProfileFilter < profile)
        return null;

      // A matching custom handler or panel takes precedence, so a registered handler replaces the
      // type-based control even for data options.
      control = TryMakeCustomOrPanel(opt, settings, topLevel);

      if (control == null)
        control = MakeDataControl(opt, settings);

      FixUpLocked(opt, control, settings.Lock);
      return control;
    }

    /// <summary>
    /// The custom lookup uses the within-pane level, while the panel test uses the top level. A
    /// within-pane handler therefore stops an option from counting as a panel.
    /// </summary>
    public bool IsPanel(Option option, LcUOptionLock olock)
    {
      if (TryFindCustomControl(option, olock, eLevel.eWITHIN_PANE) != null)
        return false;

      return GetMakePanelFunction(option, olock, eLevel.eTOP_LEVEL) != null;
    }

    public bool IsCustomControl(Option opt, LcUOptionLock olock, eLevel level)
    {
      return (TryFindCustomControl(opt, olock, level) != null);
    }

    public LogImageControl MakeLockIcon(ILogicalContainer parent, bool locked)
    {
      var icon = new LogImageControl();
      parent.AddControl(icon);
      icon.Image = LockedIcon(locked);
      return icon;
    }

    public Image ArrayLockIcon { get { return m_array_lock_icon; } }
    public Image LockedIcon(bool locked)
    {
      if (!locked)
        return m_unlock_icon;
      return m_lock_icon;
    }

    /// <summary>
    /// The class name only overrides a non-empty layout. Unknown class names keep the computed
    /// style, and the out flags always reflect the computed analysis, not the override.
    /// </summary>
    public ArrayControl.eStyle GetArrayType(Option setopt, LcUOptionLock olock, out bool canBeGrid, out bool canBeSingle)
    {
      ArrayControl.eStyle style = GetArrayTypeI(setopt, olock, out canBeGrid, out canBeSingle);

      string arrayClass = setopt.GetClassName(olock);

      if (!string.IsNullOrEmpty(arrayClass) && (style != ArrayControl.eStyle.EMPTY_PLACEHOLDER))
      {
        switch (arrayClass)
        {
          case "grid":
            style = ArrayControl.eStyle.GRID;
            break;
          case "pane":
            style = ArrayControl.eStyle.PANE_LIST;
            break;
          case "single":
            style = ArrayControl.eStyle.PANE_SINGLE;
            break;
        }
      }

      return style;
    }

    /// <summary>
    /// Uses the first element's sub-options as representative of every element. For example, 3
    /// plain values give GRID, 4 give PANE_LIST, 6 give PANE_SINGLE even if grid-capable, and 2
    /// values including a date give PANE_LIST. An empty first element gives GRID.
    /// </summary>
    private ArrayControl.eStyle GetArrayTypeI(Option setopt, LcUOptionLock olock, out bool can_be_grid, out bool can_be_single)
    {
      can_be_grid = true;
      can_be_single = true;

      LcUOptionSet set = setopt.GetAsSet(olock);
      int size = set.GetNumOptions();
      var all_name = setopt.GetFullyQualifiedName(olock);

      bool isArray = size != 0;
      if (!isArray)
        return ArrayControl.eStyle.EMPTY_PLACEHOLDER;

      LcUOptionSet subset = set.GetSubOptions(0);

      if (subset == null) // special case when we just have pane with all optinons (and sub arrays, but not necceasry)
      {
        can_be_single = false;
        return ArrayControl.eStyle.GRID;
      }

      int sub_size = subset.GetNumOptions();
      // Check all elements
      for (int i = 0; i != sub_size; ++i)
      {
        var sub_var = new VariantData();
        // Not appropriate for control (we can change this to implement forms)
        if (subset.GetValue(i, sub_var) != null)
          can_be_grid = false;
        // Also must not have a special handler
        else if (TryFindCustomControl(Option.CreateHandle(all_name, 0, i, setopt.Root), olock, eLevel.eWITHIN_PANE) != null)
          can_be_grid = false;
        // Date/time values cannot be shown in a grid
        else if (sub_var.IsDateTime)
          can_be_grid = false;
      }

      // Possible to be a grid, and of a suitable size
      if (sub_size <= 3 && can_be_grid)
        return ArrayControl.eStyle.GRID;
      if (sub_size >= 5)
        return ArrayControl.eStyle.PANE_SINGLE;

      return ArrayControl.eStyle.PANE_LIST;
    }

    /// <summary>
    /// Returns a deferred builder instead of a control, so IsPanel can test for a panel without
    /// creating one. It gives null for data options, within-pane requests, or a parent flagged
    /// NoPane. A missing parent set counts as no flags.
    /// </summary>
    private MakeControlFunction GetMakePanelFunction(Option option, LcUOptionLock olock, eLevel topLevel)
    {
      var parentOptionSet = option.GetParentSet(olock);

      LcUOptionSetFlag option_flags = LcUOptionSetFlag.None;
      if (parentOptionSet != null)
        option_flags = parentOptionSet.GetFlags(option.Index);

      MakeControlFunction control_func = null;
      if (!option.IsData())
      {
        string all_name = option.GetFullyQualifiedName(olock);

        // Looks the set up from the root by its full name to read the set's own flags, which
        // decide between an array control and a plain panel.
        LcUOptionSetMyFlag my_options = option.Root.Root(olock).GetSubOptions(all_name).GetMyFlags();

        if (topLevel == eLevel.eTOP_LEVEL && (option_flags & LcUOptionSetFlag.NoPane) == 0)
        {
          if ((my_options & LcUOptionSetMyFlag.Pane) != 0)
          {
            // Some of the more complex controls also require us inspect the set of static options held
            bool show_grid_toolbar = (my_options & LcUOptionSetMyFlag.GridFixedAnnotation) == 0;
            
            // The array style is computed now and captured by the delegate below, not recomputed
            // when the delegate runs.
            ArrayControl.eStyle array_type = GetArrayType(option, olock, out bool can_be_array, out bool can_be_single);
            control_func = delegate (CreateSettings createSettings_)
            {
              return ArrayControl.Create(option, createSettings_, array_type, can_be_array, can_be_single, show_grid_toolbar);
            };
          }
          else
          {
            control_func = delegate (CreateSettings createSettings_)
            {
              return PanelHandle.CreatePanelHandle(option, createSettings_, PanelHandle.eSpacer.eADD_SPACER);
            };
          }
        }
      }
      return control_func;
    }

    /// <summary>
    /// Picks a control by the value's data type. All three double kinds share FloatControl, and
    /// unlisted types get a StubControl. A non-data option gets a GroupControl only when its parent
    /// flags it NoPane, which is the case GetMakePanelFunction declines; otherwise the result is
    /// null.
    /// </summary>
    private ControlHandle MakeDataControl(Option option, CreateSettings settings)
    {
      ControlHandle control = null;

      if (option.IsData())
      {
        LcUOptionSet parentOptionSet = option.GetParentSet(settings.Lock);
        VariantData var = option.GetAsData(settings.Lock);

        string label = option.GetUserName(settings.Lock);

        switch (var.DataType)
        {
          case VariantDataType.DoubleAngle:
            control = new FloatControl(option, settings);
            break;
          case VariantDataType.Double:
            control = new FloatControl(option, settings);
            break;
       
          case VariantDataType.DoubleLength:
            control = new FloatControl(option, settings);
            break;
                    case VariantDataType.Boolean:
            control = new BoolHandle(option, settings);
            break;

          case VariantDataType.Int32:
            // Only the boolean result matters here: a defined range selects the spinner, and the
            // two VariantData objects passed in are not read afterwards.
            if (parentOptionSet.GetRange(option.Index, new VariantData(), new VariantData()))
              control = new SpinnerIntControl(option, settings);
            else
              control = new IntControl(option, settings);
            break;

          case VariantDataType.DisplayString:
            control = new TextOption(option, settings);
            break;

          case VariantDataType.NamedConstant:
            control = new EnumControl(option, settings);
            break;
          case VariantDataType.DateTime:
            control = new TimeControl(option, settings);
            break;
          default:
            control = new StubControl(option, settings);
            break;
        }

        // Data controls take the option's user-visible name as their label.
        if (control != null)
          control.LabelText = label;
      }

      else if ((option.GetAsSet(settings.Lock).GetParent().GetFlags(option.Index) & LcUOptionSetFlag.NoPane)!=0)
      {
        control = GroupControl.Create(option, settings);
      }


      return control;
    }

    /// <summary>
    /// A handler that returns null falls through to the panel builder, so custom handlers can
    /// decline an option.
    /// </summary>
    private ControlHandle TryMakeCustomOrPanel(Option opt, CreateSettings settings, eLevel topLevel)
    {
      ControlHandle control = TryMakeCustomControl(opt, settings, topLevel);

      if (control != null)
        return control;

      MakeControlFunction func = GetMakePanelFunction(opt, settings.Lock, topLevel);
      if (func != null)
      {
        return func(settings);
      }
      return null;
    }

    /// <summary>
    /// Removing the name from both registries first means a class name sits in only one level, and
    /// a later registration replaces an earlier one.
    /// </summary>
    public void RegisterCustomControlByClass(string classname, CustomControlFunction function, eLevel levelFilter)
    {
      // If either is already registerd in another category, remove it
      if (m_custom_control_classes.ContainsKey(classname))
        m_custom_control_classes.Remove(classname);
      if (m_toplevel_custom_control_classes.ContainsKey(classname))
        m_toplevel_custom_control_classes.Remove(classname);


      if (levelFilter == eLevel.eTOP_LEVEL)
        m_toplevel_custom_control_classes.Add(classname, function);
      else
        m_custom_control_classes.Add(classname, function);
    }

    /// <summary>
    /// Unlike class registration, a duplicate path at the same level is logged and the first
    /// handler is kept. The same path may still be registered once per level.
    /// </summary>
    public void RegisterCustomControlByPath(string path, CustomControlFunction function, eLevel levelFilter)
    {
      try
      {
        if (levelFilter == eLevel.eTOP_LEVEL)
          m_toplevel_custom_control_paths.Add(path, function);
        else
          m_custom_control_paths.Add(path, function);
      }
      catch (System.ArgumentException)
      {
        LcUError.LogWideString("RegisterCustomControlByPath: handler for " + path + " already exists\n");
      }
    } 

    /// <summary>
    /// Labels are applied to data options and to set options unless the returned control is a
    /// SetControlHandle&lt;LogContainer&gt;. A null control from the handler is returned as null.
    /// </summary>
    private ControlHandle TryMakeCustomControl(Option option, CreateSettings settings, eLevel topLevel)
    {
      
      CustomControlFunction control_func = TryFindCustomControl(option, settings.Lock, topLevel);
      
      if (control_func != null)
      {
        var control = control_func(option, settings, topLevel);
        if (control != null)
        {
          if (option.IsData() || !(control is SetControlHandle<LogContainer>))
            control.LabelText = option.GetUserName(settings.Lock);
        }

        return control;
      }
      
      return null;
    }


    /// <summary>
    /// Only the registry pair for the requested level is searched, with an exact path match winning
    /// over a class match. Names are fetched only when the registry is non-empty, and empty class
    /// names never match.
    /// </summary>
    private CustomControlFunction TryFindCustomControl(Option option, LcUOptionLock olock, eLevel topLevel)
    {
      if (topLevel == eLevel.eTOP_LEVEL)
      {
        // Look for paths
        if (m_toplevel_custom_control_paths.Count != 0)
        {
          // If using special functions, then we do not do the checks for toplevel (groups). As
          // the paths provide guidance as to where to replace.
          string all_name = option.GetFullyQualifiedName(olock);
          if (m_toplevel_custom_control_paths.TryGetValue(all_name, out CustomControlFunction handler))
            return handler;
        }
        // Look for classes
        if (m_toplevel_custom_control_classes.Count != 0)
        {
          string class_name = option.GetClassName((olock));
          if (!string.IsNullOrEmpty(class_name) &&
              m_toplevel_custom_control_classes.TryGetValue(class_name, out CustomControlFunction handler))
            return handler;
        }
      }

      else
      {
        // Look for paths
        if (m_custom_control_paths.Count != 0)
        {
          // If using special functions, then we do not do the checks for toplevel (groups). As
          // the paths provide guidance as to where to replace.
          string all_name = option.GetFullyQualifiedName(olock);
          if (m_custom_control_paths.TryGetValue(all_name, out CustomControlFunction handler))
            return handler;
        }
        // Look for classes
        if (m_custom_control_classes.Count != 0)
        {
          string class_name = option.GetClassName((olock));
          if (!string.IsNullOrEmpty(class_name) &&
              m_custom_control_classes.TryGetValue(class_name, out CustomControlFunction handler))
            return handler;
        }
      }

      return null;
    }

    /// <summary>
    /// Locked is true only when the Locked user flag is set and Option.IgnoreLocks is false.
    /// Through the Locked setter, this also enables or disables the control.
    /// </summary>
    private ControlHandle FixUpLocked(Option opt, ControlHandle handle, LcUOptionLock olock)
    {
      if (handle != null)
      {
        LcUOptionSet parentOptionSet = opt.GetParentSet(olock);
        
        LcUOptionSetUserFlag user_flags = LcUOptionSetUserFlag.None;
        if (parentOptionSet != null)
          user_flags = parentOptionSet.GetUserFlags(opt.Index);

        handle.Locked = ((user_flags & LcUOptionSetUserFlag.Locked) != 0 && !Option.IgnoreLocks);
      }

      return handle;
    }

    private Image LoadImage(string iconfile)
    {
      // The search resolves the icon name against the image subdirectory and returns the full path
      // through filename.
      if (LcUResource.FindDataFile(Autodesk.Pelvotor.Gui.DisplaySettings.ImageSubDir,
                                               iconfile,
                                               out string filename,
                                               62u) == true)
      {
        Image image = Image.FromFile(filename);
        if (image != null)
        {
          System.Drawing.Bitmap bitmap = (System.Drawing.Bitmap)image;
          // White pixels become transparent so the icon blends into the background.
          bitmap.MakeTransparent(Color.White);
        }
        return image;
      }

      // The missing image is logged and null returned, leaving callers such as LockedIcon to hand
      // out null.
      DisplaySettings.LogMissingImage(iconfile);
      return null;
    }
  }

  #region Control Handlers
  /// <summary>
  /// Base handle linking one option to its logical control, ChangeManager, label text, label
  /// alignment and lock state.
  /// </summary>
  public abstract class ControlHandle
  {
    private ChangeManager m_change_manager;
    private Option m_option;
    private string m_labelText;
    private bool m_locked;
    Autodesk.Pelvotor.Gui.Interface.AlignV m_align_label = Autodesk.Pelvotor.Gui.Interface.AlignV.Center;

    protected ControlHandle(Option option, ChangeManager changeManager)
    {
      m_option = option;
      m_change_manager = changeManager;
    }

    public Option Option { get { return m_option; } }

    /// <summary>
    /// Rebinds the handle to another option of the same shape, so an existing control can be
    /// reused. A mismatch throws before any state changes. By default, SetNewOptionDerived then
    /// calls ChangeManager.Update.
    /// </summary>
    public void SetNewOption(Option from)
    {
      if (!TypesMatch(this.Option, from))
        throw new Exception("SetNewOption - options don't match");

      m_option = from;
      SetNewOptionDerived();
    }


    /// <summary>
    /// Focuses the control only when it represents exactly the requested option. Handles that
    /// contain other handles override this.
    /// </summary>
    public virtual bool TrySelectOption(Option opt)
    {
      // Default implementation (which is enough for data controls)
      if (opt.Equals(m_option))
      {
        Control.SetFocus();
        return true;
      }
      return false;

    }
    public abstract LogControl Control { get; }

    public string LabelText { get { return m_labelText; } set { m_labelText = value; } }
    public Autodesk.Pelvotor.Gui.Interface.AlignV AlignLabel { get { return m_align_label; } set { m_align_label = value; } }

    /// <summary>
    /// Setting Locked also sets Control.Enabled, so Control must already exist.
    /// </summary>
    public bool Locked { get { return m_locked; } set { m_locked = value; Control.Enabled = (!m_locked); } }

    public virtual void IdleUpdate()
    {
      return;
    }

    public virtual bool IsScrolling()
    {
      return true;
    }

    public virtual bool ShouldStretch()
    {
      return true;
    }

    public abstract void Refresh(CreateSettings settings, RefreshState stateSettings);
    protected void MakeFocusable(IFocusedControl focus)
    {
      
    }

    /// <summary>
    /// Gaining focus records this option as selected and this handle as the focused control, which
    /// is null if the handle does not implement IFocusedControl. Losing focus clears it and commits
    /// unless a cancel is in progress. A failed commit marks this handle invalid and stops.
    /// </summary>
    protected void Control_FocusChanged(object sender, EventArgs e)
    {
      var fp = this as IFocusedControl;

      if (Control.HasFocus())
      {
        ChangeManager.SelectedOption = Option;
        ChangeManager.SetFocus(fp);
      }

      
      // Lost control
      else
      {
        ChangeManager.ClearFocus(); // will be cleared next idle loop anyway, not obviously consistent.

        if ((fp != null) && !ChangeManager.Cancelling) // cancelling will set windows focus onto the cancel button
        {
          if (!fp.CommitSelection())
          {
            ChangeManager.SetIsInvalid(this, true);
            return;
          }
        }
      }
    }

    protected virtual void SetNewOptionDerived()
    {
      ChangeManager.Update();
    }

    protected ChangeManager ChangeManager { get { return m_change_manager; } }
    /// <summary>
    /// Uses its own temporary lock. Two data values match when their DataType is equal, two sets
    /// always match whatever they contain, and a set against a data value never matches.
    /// </summary>
    static private bool TypesMatch(Option opt1, Option opt2)
    {
      using (var lck = new LcUOptionLock())
      {
        LcUOptionSet set1 = opt1.GetParentSet(lck);
        var data1 = new VariantData();
        LcUOptionSet sub1 = set1.GetValue(opt1.Index, data1);

        LcUOptionSet set2 = opt2.GetParentSet(lck);
        var data2 = new VariantData();
        LcUOptionSet sub2 = set2.GetValue(opt2.Index, data2);

        if (sub2 == null && sub1 == null)
          return data2.DataType == data1.DataType;

        if (sub2 != null && sub1 != null)
          return true;

        else
          return false;
      }
    }
  }

  /// <summary>
  /// Typed handle that builds its control through LogicalControlBuilder and exposes it both typed
  /// (MyControl) and as LogControl.
  /// </summary>
  public abstract class ControlHandleT<ControlType> : ControlHandle
                     where ControlType : LogControl
  {
    private ControlType m_control;

    public ControlHandleT(Option data, ControlType control, ChangeManager changeManager)
      : base(data, changeManager)
    {
      m_control = control;
    }
    /// <summary>
    /// The control is built and added to the parent before the base constructor stores the option.
    /// </summary>
    public ControlHandleT(Option data, CreateSettings settings)
      : this (data, makeFromLayout(settings.Parent), settings.ChangeManager)
    {
    }

    public ControlHandleT(Option data, CreateSettings settings, string controlId)
  : this(data, makeFromLayout(settings.Parent, controlId), settings.ChangeManager)
    {
    }

    public ControlType MyControl { get { return m_control; } }
    public override LogControl Control { get { return m_control; } }
    /// <summary>
    /// Writes go through the ChangeManager with this control as the source, and its result is
    /// returned unchanged.
    /// </summary>
    protected bool SetData(VariantData newData)
    {
      return ChangeManager.SetDataAt(Option, newData, Control);
    }

    static private ControlType makeFromLayout(ILogicalContainer parent)
    {
      return makeFromLayout(parent, string.Empty);
    }
    /// <summary>
    /// The control name is set to controlId, empty by default. It is added to the parent only when
    /// one is given, so parentless controls must be placed by the caller.
    /// </summary>
    static private ControlType makeFromLayout(ILogicalContainer parent, string controlId)
    {
      ControlType control = LogicalControlBuilder<ControlType>.Build();
      control.Name = controlId;
      if (parent != null)
        parent.AddControl(control);
      return control;
    }
  }
#endregion

  /// <summary>
  /// Carries creation context down the option tree. Each instance creates and owns its own option
  /// lock through the field initializer and disposes it in Dispose.
  /// </summary>
  public class CreateSettings : IDisposable
  {	 
    private ControlFactory m_factory;
    private ILogicalContainer m_parent;
    private LcUOptionLock m_lock = new LcUOptionLock();
    private List<LogLabel> m_labels;
    private ChangeManager m_change_manager;
    private LcUOptionSetProfile m_profile_filter;
    private EventHandler m_advanced_handler;

    public CreateSettings(ControlFactory factory, ILogicalContainer parent, ChangeManager changeManager, EventHandler advancedButton)
    {
      m_factory = factory;
      m_parent = parent;
      m_labels = new List<LogLabel>();
      m_change_manager = changeManager;
      m_advanced_handler = advancedButton;
      // The profile filter is read once here, so later changes to the ChangeManager's profile do
      // not affect this instance.
      m_profile_filter = m_change_manager.CurrentProfile; 
    }

    /// <summary>
    /// Child settings keep the factory, ChangeManager, profile filter and advanced handler, but use
    /// a new parent. The label list is the same instance, so labels added by children are visible
    /// to the parent. The lock is new, not shared.
    /// </summary>
    public CreateSettings(CreateSettings from, ILogicalContainer parent)
    {
      m_factory = from.m_factory;
      m_parent = parent;
      m_labels = from.m_labels;
      m_change_manager = from.ChangeManager;
      m_profile_filter = from.m_profile_filter;
      m_advanced_handler = from.m_advanced_handler;
    }

    /// <summary>
    /// Forwards to the factory, passing these settings as the creation context.
    /// </summary>
    public ControlHandle CreateControl(Option opt, ControlFactory.eLevel topLevel)
    {
      return Factory.CreateControl(opt, this, topLevel);
    }

    /// <summary>
    /// Only the lock is released; controls, labels and the parent are untouched.
    /// </summary>
    public void Dispose()
    {
      m_lock.Dispose();
    }

    public ControlFactory Factory { get{ return m_factory; } }
    public LcUOptionLock Lock { get { return m_lock; } }
    public ILogicalContainer Parent { get { return m_parent; } }
    public List<LogLabel> Labels { get { return m_labels; } }
    public ChangeManager ChangeManager { get { return m_change_manager; } }
    public LcUOptionSetProfile ProfileFilter { get { return m_profile_filter; } }
  }
}

/*
 * Builds the editor control for one option in a tree of option sets. Depending on the option, it
 * picks a registered custom builder, a panel or array control for a set, or a typed data control
 * for a value. CreateControl is the entry point. Options with Index -1 go straight to the
 * custom-or-panel lookup. Other options are first checked against the profile filter, then tried
 * as custom or panel, then as a data control, and finally have their admin lock applied. Custom
 * builders sit in four dictionaries split by level and by key kind (path or class name), and
 * lookup tries the path map before the class map. The lock icons are loaded once in the
 * constructor and returned to every caller.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using System;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
  using PelvoTor.clr;
  public class ControlFactory
  {
    /// <summary>
    /// Builder called by TryMakeCustomControl; it receives the level it was looked up under, so one
    /// builder registered at both levels can tell them apart.
    /// </summary>
    public delegate ControlHandle CustomControlFunction(Option option, CreateSettings settings, ControlFactory.eLevel topLevel);
    /// <summary>
    /// Deferred builder returned by GetMakePanelFunction, so IsPanel can test whether a panel would
    /// be made without creating one.
    /// </summary>
    private delegate ControlHandle MakeControlFunction(CreateSettings createSettings);
    /// <summary>
    /// Selects which pair of custom-builder maps is searched; panel and array builders are offered
    /// only at eTOP_LEVEL.
    /// </summary>
    public enum eLevel
    {
      eTOP_LEVEL = 1,
      eWITHIN_PANE = 0
    }
    private Image m_lock_icon;
    private Image m_unlock_icon;
    private Image m_array_lock_icon;
    /// <summary>
    /// A class name is held in at most one of the two class maps, because
    /// RegisterCustomControlByClass removes it from both before adding.
    /// </summary>
    private Dictionary<string, ControlFactory.CustomControlFunction> m_toplevel_custom_control_classes = new Dictionary<string, ControlFactory.CustomControlFunction>();
    /// <summary>
    /// Path maps are keyed by fully qualified name, and a path may sit in both path maps, since
    /// registration checks only the target map.
    /// </summary>
    private Dictionary<string, ControlFactory.CustomControlFunction> m_toplevel_custom_control_paths = new Dictionary<string, ControlFactory.CustomControlFunction>();
    private Dictionary<string, ControlFactory.CustomControlFunction> m_custom_control_classes = new Dictionary<string, ControlFactory.CustomControlFunction>();
    private Dictionary<string, ControlFactory.CustomControlFunction> m_custom_control_paths = new Dictionary<string, ControlFactory.CustomControlFunction>();
    /// <summary>
    /// Any icon can be null when LoadImage cannot find its file, and LockedIcon and ArrayLockIcon
    /// then return null.
    /// </summary>
    public ControlFactory()
    {
      this.m_lock_icon = this.LoadImage("OptionLocked.PNG");
      this.m_unlock_icon = this.LoadImage("OptionUnlocked.PNG");
      this.m_array_lock_icon = this.LoadImage("OptionArrayLocked.PNG");
    }
    public ControlHandle CreateControl(Option opt, CreateSettings settings, ControlFactory.eLevel topLevel)
    {
      // An Index of -1 skips the profile filter and the lock fix-up, since both read the parent
      // set at opt.Index.
      if (opt.Index == -1)
      {
        return this.TryMakeCustomOrPanel(opt, settings, topLevel);
      }
      ControlHandle controlHandle = null;
      LcUOptionSet parentSet = opt.GetParentSet(settings.Lock);
      LcUOptionSetProfile profile = parentSet.GetProfile(opt.Index);
      // An option whose profile compares greater than the settings' filter gets no control, and
      // null is returned.
      if (settings.ProfileFilter < profile)
      {
        return null;
      }
      // Custom builders and panels take precedence; a data control is made only when neither
      // applies.
      controlHandle = this.TryMakeCustomOrPanel(opt, settings, topLevel);
      if (controlHandle == null)
      {
        controlHandle = this.MakeDataControl(opt, settings);
      }
      // FixUpLocked ignores a null handle, so a set with no panel and no lcOWNCONTROL flag returns
      // null here.
      this.FixUpLocked(opt, controlHandle, settings.Lock);
      return controlHandle;
    }
    /// <summary>
    /// True when no within-pane custom builder matches and a top-level panel or array builder would
    /// be made; nothing is built.
    /// </summary>
    public bool IsPanel(Option option, LcUOptionLock olock)
    {
      return this.TryFindCustomControl(option, olock, ControlFactory.eLevel.eWITHIN_PANE) == null && this.GetMakePanelFunction(option, olock, ControlFactory.eLevel.eTOP_LEVEL) != null;
    }
    public bool IsCustomControl(Option opt, LcUOptionLock olock, ControlFactory.eLevel level)
    {
      return this.TryFindCustomControl(opt, olock, level) != null;
    }
    public LogImageControl MakeLockIcon(ILogicalContainer parent, bool locked)
    {
      // The image is set after the control is added to the parent.
      LogImageControl logImageControl = new LogImageControl();
      parent.AddControl(logImageControl);
      logImageControl.Image = this.LockedIcon(locked);
      return logImageControl;
    }
    public Image ArrayLockIcon
    {
      get
      {
        return this.m_array_lock_icon;
      }
    }
    public Image LockedIcon(bool locked)
    {
      if (!locked)
      {
        return this.m_unlock_icon;
      }
      return this.m_lock_icon;
    }
    /// <summary>
    /// The computed style can be overridden by the option's class name: "grid", "pane" or "single".
    /// For example, class "pane" on rows with two plain fields gives PANE_LIST instead of GRID.
    /// Other class names keep the computed style, an empty set stays EMPTY_PLACEHOLDER, and the out
    /// flags are never changed by the override.
    /// </summary>
    public ArrayControl.eStyle GetArrayType(Option setopt, LcUOptionLock olock, out bool canBeGrid, out bool canBeSingle)
    {
      ArrayControl.eStyle arrayType = this.GetArrayTypeI(setopt, olock, out canBeGrid, out canBeSingle);
      string className = setopt.GetClassName(olock);
      if (!string.IsNullOrEmpty(className) && arrayType != ArrayControl.eStyle.EMPTY_PLACEHOLDER)
      {
        if (className != null)
        {
          if (!(className == "grid"))
          {
            if (!(className == "pane"))
            {
              if (className == "single")
              {
                arrayType = ArrayControl.eStyle.PANE_SINGLE;
              }
            }
            else
            {
              arrayType = ArrayControl.eStyle.PANE_LIST;
            }
          }
          else
          {
            arrayType = ArrayControl.eStyle.GRID;
          }
        }
      }
      return arrayType;
    }
    /// <summary>
    /// Inspects only element 0 of the set as the template for every row, so later elements do not
    /// affect the style.
    /// </summary>
    private ArrayControl.eStyle GetArrayTypeI(Option setopt, LcUOptionLock olock, out bool canBeGrid, out bool canBeSingle)
    {
      canBeGrid = true;
      canBeSingle = true;
      LcUOptionSet asSet = setopt.GetAsSet(olock);
      int numOptions = asSet.GetNumOptions();
      string fullyQualifiedName = setopt.GetFullyQualifiedName(olock);
      if (numOptions == 0)
      {
        return ArrayControl.eStyle.EMPTY_PLACEHOLDER;
      }
      LcUOptionSet subOptions = asSet.GetSubOptions(0);
      // If element 0 is not itself a set, each row is a single value: it can only be a grid, never
      // a single pane.
      if (subOptions == null)
      {
        canBeSingle = false;
        return ArrayControl.eStyle.GRID;
      }
      int numFields = subOptions.GetNumOptions();
      // Any field that is a nested set, has a within-pane custom builder, or holds a DateTime
      // rules out the grid.
      for (int i = 0; i != numFields; i++)
      {
        VariantData data = new VariantData();
        LcUOptionSet subSet = subOptions.GetValue(i, data);
        if (subSet != null)
        {
          canBeGrid = false;
        }
        else
        {
          // Builds a handle for field i of element 0, so the custom lookup can match it by path or
          // class name.
          Option option = Option.CreateHandle(fullyQualifiedName, 0, i, setopt.Root);
          if (this.TryFindCustomControl(option, olock, ControlFactory.eLevel.eWITHIN_PANE) != null)
          {
            canBeGrid = false;
          }
          else if (data.IsDateTime)
          {
            canBeGrid = false;
          }
        }
      }
      // Worked cases: 3 plain fields gives GRID, 4 plain fields gives PANE_LIST, and 5 or more
      // gives PANE_SINGLE. Two fields with a DateTime give PANE_LIST, and zero fields give GRID.
      if (numFields <= 3 && canBeGrid)
      {
        return ArrayControl.eStyle.GRID;
      }
      if (numFields >= 5)
      {
        return ArrayControl.eStyle.PANE_SINGLE;
      }
      return ArrayControl.eStyle.PANE_LIST;
    }
    /// <summary>
    /// Returns null for data options, for eWITHIN_PANE, and when the parent flags the option
    /// lcOWNCONTROL; MakeDataControl turns that last case into a GroupControl.
    /// </summary>
    private ControlFactory.MakeControlFunction GetMakePanelFunction(Option option, LcUOptionLock olock, ControlFactory.eLevel topLevel)
    {
      LcUOptionSet parentSet = option.GetParentSet(olock);
      // Flags stay zero when there is no parent set, so such an option is never treated as
      // lcOWNCONTROL.
      LcUOptionSetFlag flags = 0;
      if (parentSet != null)
      {
        flags = parentSet.GetFlags(option.Index);
      }
      ControlFactory.MakeControlFunction result = null;
      if (!option.IsData())
      {
        string fullyQualifiedName = option.GetFullyQualifiedName(olock);
        LcUOptionSet subOptions = option.Root.Root(olock).GetSubOptions(fullyQualifiedName);
        LcUOptionSetMyFlag myFlags = subOptions.GetMyFlags();
        if (topLevel == ControlFactory.eLevel.eTOP_LEVEL && (flags & LcUOptionSetFlag.lcOWNCONTROL) == 0)
        {
          // Sets flagged lcVALUES_ONLY become an array control; all other sets become a panel with
          // a spacer.
          if ((myFlags & LcUOptionSetMyFlag.lcVALUES_ONLY) != 0)
          {
            bool can_be_array;
            bool can_be_single;
            bool show_grid_toolbar = (myFlags & LcUOptionSetMyFlag.lcNO_BUILTIN_TOOLBAR) == 0;
            // The array style is worked out now, when the builder is looked up, and captured in
            // the lambda, so IsPanel pays for this scan too.
            ArrayControl.eStyle array_type = this.GetArrayType(option, olock, out can_be_array, out can_be_single);
            result = ((CreateSettings createSettings_) => ArrayControl.Create(option, createSettings_, array_type, can_be_array, can_be_single, show_grid_toolbar));
          }
          else
          {
            result = ((CreateSettings createSettings_) => PanelHandle.CreatePanelHandle(option, createSettings_, PanelHandle.eSpacer.eADD_SPACER));
          }
        }
      }
      return result;
    }
    /// <summary>
    /// Maps the value's data type to a control; all three double kinds share FloatControl. Any type
    /// not listed gets a StubControl, which still receives the label.
    /// </summary>
    private ControlHandle MakeDataControl(Option option, CreateSettings settings)
    {
      ControlHandle controlHandle = null;
      if (option.IsData())
      {
        LcUOptionSet parentSet = option.GetParentSet(settings.Lock);
        VariantData asData = option.GetAsData(settings.Lock);
        string userName = option.GetUserName(settings.Lock);
        switch (asData.DataType)
        {
        case VariantDataType.DoubleAngle:
          controlHandle = new FloatControl(option, settings);
          break;
        case VariantDataType.Double:
          controlHandle = new FloatControl(option, settings);
          break;
        case VariantDataType.DoubleLength:
          controlHandle = new FloatControl(option, settings);
          break;
        case VariantDataType.Boolean:
          controlHandle = new BoolHandle(option, settings);
          break;
        case VariantDataType.Int32:
          // The two VariantData arguments are discarded; only whether the option has a range
          // matters, and a range selects a spinner.
          if (parentSet.GetRange(option.Index, new VariantData(), new VariantData()))
          {
            controlHandle = new SpinnerIntControl(option, settings);
          }
          else
          {
            controlHandle = new IntControl(option, settings);
          }
          break;
        case VariantDataType.DisplayString:
          controlHandle = new TextOption(option, settings);
          break;
        case VariantDataType.NamedConstant:
          controlHandle = new EnumControl(option, settings);
          break;
        case VariantDataType.DateTime:
          controlHandle = new TimeControl(option, settings);
          break;
        default:
          controlHandle = new StubControl(option, settings);
          break;
        }
        if (controlHandle != null)
        {
          controlHandle.LabelText = userName;
        }
      }
      else
      {
        // A set option yields a GroupControl only when its parent flags it lcOWNCONTROL; otherwise
        // the result is null.
        LcUOptionSet asSet = option.GetAsSet(settings.Lock);
        LcUOptionSet parent = asSet.GetParent();
        LcUOptionSetFlag flags = parent.GetFlags(option.Index);
        if ((flags & LcUOptionSetFlag.lcOWNCONTROL) != 0)
        {
          controlHandle = GroupControl.Create(option, settings);
        }
      }
      return controlHandle;
    }
    /// <summary>
    /// Custom builders are tried before panels, so a registration overrides the built-in panel or
    /// array for that option.
    /// </summary>
    private ControlHandle TryMakeCustomOrPanel(Option opt, CreateSettings settings, ControlFactory.eLevel topLevel)
    {
      ControlHandle controlHandle = this.TryMakeCustomControl(opt, settings, topLevel);
      if (controlHandle != null)
      {
        return controlHandle;
      }
      ControlFactory.MakeControlFunction makePanelFunction = this.GetMakePanelFunction(opt, settings.Lock, topLevel);
      if (makePanelFunction != null)
      {
        return makePanelFunction(settings);
      }
      return null;
    }
    /// <summary>
    /// Registering an existing class name replaces it and can move it to the other level, because
    /// both maps are cleared of it first.
    /// </summary>
    public void RegisterCustomControlByClass(string classname, ControlFactory.CustomControlFunction function, ControlFactory.eLevel levelFilter)
    {
      if (this.m_custom_control_classes.ContainsKey(classname))
      {
        this.m_custom_control_classes.Remove(classname);
      }
      if (this.m_toplevel_custom_control_classes.ContainsKey(classname))
      {
        this.m_toplevel_custom_control_classes.Remove(classname);
      }
      if (levelFilter == ControlFactory.eLevel.eTOP_LEVEL)
      {
        this.m_toplevel_custom_control_classes.Add(classname, function);
        return;
      }
      this.m_custom_control_classes.Add(classname, function);
    }
    /// <summary>
    /// A duplicate path is not replaced: Dictionary.Add throws ArgumentException, the first builder
    /// is kept, and the clash is logged.
    /// </summary>
    public void RegisterCustomControlByPath(string path, ControlFactory.CustomControlFunction function, ControlFactory.eLevel levelFilter)
    {
      try
      {
        if (levelFilter == ControlFactory.eLevel.eTOP_LEVEL)
        {
          this.m_toplevel_custom_control_paths.Add(path, function);
        }
        else
        {
          this.m_custom_control_paths.Add(path, function);
        }
      }
      catch (ArgumentException)
      {
        LcUError.LogWideString("RegisterCustomControlByPath: handler for " + path + " already exists\n");
      }
    }
    private ControlHandle TryMakeCustomControl(Option option, CreateSettings settings, ControlFactory.eLevel topLevel)
    {
      ControlFactory.CustomControlFunction customControlFunction = this.TryFindCustomControl(option, settings.Lock, topLevel);
      if (customControlFunction != null)
      {
        ControlHandle controlHandle = customControlFunction(option, settings, topLevel);
        // Set options whose handle is a SetControlHandle<LogContainer> keep whatever label the
        // builder set; all other handles get the option's user name.
        if (controlHandle != null && (option.IsData() || !(controlHandle is SetControlHandle<LogContainer>)))
        {
          controlHandle.LabelText = option.GetUserName(settings.Lock);
        }
        return controlHandle;
      }
      return null;
    }
    /// <summary>
    /// Within the chosen level, a path match wins over a class match. An empty or null class name
    /// never matches, and empty maps skip fetching names.
    /// </summary>
    private ControlFactory.CustomControlFunction TryFindCustomControl(Option option, LcUOptionLock olock, ControlFactory.eLevel topLevel)
    {
      if (topLevel == ControlFactory.eLevel.eTOP_LEVEL)
      {
        if (this.m_toplevel_custom_control_paths.Count != 0)
        {
          string fullyQualifiedName = option.GetFullyQualifiedName(olock);
          ControlFactory.CustomControlFunction found;
          if (this.m_toplevel_custom_control_paths.TryGetValue(fullyQualifiedName, out found))
          {
            return found;
          }
        }
        if (this.m_toplevel_custom_control_classes.Count != 0)
        {
          string className = option.GetClassName(olock);
          ControlFactory.CustomControlFunction found;
          if (!string.IsNullOrEmpty(className) && this.m_toplevel_custom_control_classes.TryGetValue(className, out found))
          {
            return found;
          }
        }
      }
      else
      {
        if (this.m_custom_control_paths.Count != 0)
        {
          string fullyQualifiedName = option.GetFullyQualifiedName(olock);
          ControlFactory.CustomControlFunction found;
          if (this.m_custom_control_paths.TryGetValue(fullyQualifiedName, out found))
          {
            return found;
          }
        }
        if (this.m_custom_control_classes.Count != 0)
        {
          string className = option.GetClassName(olock);
          ControlFactory.CustomControlFunction found;
          if (!string.IsNullOrEmpty(className) && this.m_custom_control_classes.TryGetValue(className, out found))
          {
            return found;
          }
        }
      }
      return null;
    }
    private ControlHandle FixUpLocked(Option opt, ControlHandle handle, LcUOptionLock olock)
    {
      if (handle != null)
      {
        LcUOptionSet parentSet = opt.GetParentSet(olock);
        LcUOptionSetUserFlag userFlags = 0;
        if (parentSet != null)
        {
          userFlags = parentSet.GetUserFlags(opt.Index);
        }
        // Locked is true only when the admin-lock user flag is set and Option.IgnoreLocks is
        // false; setting it also disables the control.
        handle.Locked = ((userFlags & LcUOptionSetUserFlag.lcLOCKED_BY_ADMIN) != 0 && !Option.IgnoreLocks);
      }
      return handle;
    }
    private Image LoadImage(string iconfile)
    {
      string path;
      // Searches all installed locations under the image subdirectory; a missing file is logged
      // and null is returned.
      if (LcUResource.FindDataFile(DisplaySettings.ImageSubDir, iconfile, out path, (uint)LcUResource.FindFlag.eFIND_ALL_INSTALLED))
      {
        Image image = Image.FromFile(path);
        if (image != null)
        {
          ((Bitmap)image).MakeTransparent(Color.White);
        }
        return image;
      }
      DisplaySettings.LogMissingImage(iconfile);
      return null;
    }
  }
}

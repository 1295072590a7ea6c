/*
 * Exposes the main document's render settings as bindable properties. Each getter reads the
 * document's render setting element and falls back to a locally created default setting when the
 * document has none. Each setter wraps the write in a labelled undoable edit and a lock on the
 * element class, then edits the settings through that lock. Two change events re-raise
 * notifications for all six properties so bound views re-read them, and DisposeManaged removes
 * both handlers. PresetsWrapper supplies the fixed list of quality presets with localized display
 * text.
 */
using System.Linq.Expressions;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.RenderPlugin.VM
{
  using LcOwDocument = PelvoTor.clr.LcOwDocument;
  using LcOpAutoLock = PelvoTor.clr.LcOpAutoLock;

  public class RenderPropertyVM : BaseVM
  {
    /// <summary>
    /// Fallback source for every getter when the document has no render setting element; this class
    /// only reads from it and never writes it back to the document.
    /// </summary>
    private LcOpRenderSetting m_default_Rendersetting = new LcOpRenderSetting();
    
    public RenderPropertyVM()
      : base("RenderPropertyVM")
    {
      // Both handlers keep this instance reachable from the event sources, so DisposeManaged must
      // remove them or the view model keeps raising notifications after disposal.
      Autodesk.Pelvotor.Api.Application.MainDocument.DocumentInfo.Changed += DocumentInfo_Changed;
      RenderInteropExtensions.RenderSettingElementChanged += RenderSettingElementChanged;
    }

    /// <summary>
    /// Calls the base disposal first, then unsubscribes the same two handlers that the constructor
    /// added.
    /// </summary>
    protected override void DisposeManaged()
    {
      base.DisposeManaged();

      RenderInteropExtensions.RenderSettingElementChanged -= RenderSettingElementChanged;
      Autodesk.Pelvotor.Api.Application.MainDocument.DocumentInfo.Changed -= DocumentInfo_Changed;
    }


    /// <summary>
    /// Does not check what changed; it notifies all six properties because the getters read the
    /// document directly, so bindings fetch fresh values on the next read.
    /// </summary>
    void DocumentInfo_Changed(object sender, SavedItemChangedEventArgs e)
    {
      OnPropertyChanged(PropertyUtils.GetName(()=>RenderPreset));
      OnPropertyChanged(PropertyUtils.GetName(() => RenderCondition));
      OnPropertyChanged(PropertyUtils.GetName(() => RenderLevel));
      OnPropertyChanged(PropertyUtils.GetName(() => RenderMinutes));
      OnPropertyChanged(PropertyUtils.GetName(() => LightingMode));
      OnPropertyChanged(PropertyUtils.GetName(() => NumicPrecision));
    }


    /// <summary>
    /// Same notifications as for a document change, raised when the render setting element itself
    /// is edited, including edits made through the setters below.
    /// </summary>
    void RenderSettingElementChanged(object sender, SavedItemChangedEventArgs e)
    {
      OnPropertyChanged(PropertyUtils.GetName(() => RenderPreset));
      OnPropertyChanged(PropertyUtils.GetName(() => RenderCondition));
      OnPropertyChanged(PropertyUtils.GetName(() => RenderLevel));
      OnPropertyChanged(PropertyUtils.GetName(() => RenderMinutes));
      OnPropertyChanged(PropertyUtils.GetName(() => LightingMode));
      OnPropertyChanged(PropertyUtils.GetName(() => NumicPrecision));
    }

    public LcOpRenderSettingRenderCondition RenderCondition
    {
      get 
      {
        LcOpRenderSetting setting = GetRenderSetting(false, null);
        if (setting != null)
        {
          return setting.GetRenderCondition();
        }
        else
        {
          return m_default_Rendersetting.GetRenderCondition();
        }
      }
      set
      {
        // Reads the current value first, so an unchanged value opens no edit and adds no undo
        // step.
        if (this.RenderCondition != value)
        {
          // Same document the getter reads from; BeginEdit and EndEdit must pair on this one
          // object.
          LcOwDocument doc = Autodesk.Pelvotor.Api.Application.MainDocument.State;

          // The localized label is the undo text; the edit is opened before the lock is taken.
          doc.BeginEdit(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("RenderSetting.UndoInfo"));

          // The lock covers the render setting element class in this document, and its handle is
          // what GetRenderSetting passes to Edit to get writable settings.
          using (LcOpAutoLock autolock = new LcOpAutoLock(LcOpRenderSettingElement.GetClass(), doc))
          {
            LcOpRenderSetting setting = GetRenderSetting(true, autolock);
            // With no element in the document nothing is written, yet the edit is still begun and
            // ended.
            if (setting != null)
            {
              setting.SetRenderCondition(value);
            }
          }

          // Runs after the using block, so the lock is released before the edit is closed.
          doc.EndEdit();
        }
      }
    }

    public LcOpRenderSettingRenderQuality RenderPreset
    {
      get
      {
        LcOpRenderSetting setting = GetRenderSetting(false, null);
        if (setting != null)
        {
          return setting.GetQualityPreset();
        }
        else
        {
          return m_default_Rendersetting.GetQualityPreset();
        }
      }
      // This setter has no equality check, so assigning the current preset still opens and closes
      // an edit.
      set
      {
        LcOwDocument doc = Autodesk.Pelvotor.Api.Application.MainDocument.State;

        doc.BeginEdit(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("RenderSetting.UndoInfo"));

        using (LcOpAutoLock autolock = new LcOpAutoLock(LcOpRenderSettingElement.GetClass(), doc))
        {
          LcOpRenderSetting setting = GetRenderSetting(true, autolock);
          if (setting != null)
          {
            setting.SetQualityPreset(value);
            setting = null;
          }
        }

        doc.EndEdit();
      }
    }

    /// <summary>
    /// Integer level read and written through the setting's level condition methods; the shown code
    /// applies no range check.
    /// </summary>
    public int RenderLevel
    {
      get
      {
        LcOpRenderSetting setting = GetRenderSetting(false, null);
        if (setting != null)
        {
          return setting.GetRenderlevelCondition();
        }
        else
        {
          return m_default_Rendersetting.GetRenderlevelCondition();
        }
      }
      set
      {
        if (this.RenderLevel != value)
        {
          LcOwDocument doc = Autodesk.Pelvotor.Api.Application.MainDocument.State;

          doc.BeginEdit(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("RenderSetting.UndoInfo"));

          using (LcOpAutoLock autolock = new LcOpAutoLock(LcOpRenderSettingElement.GetClass(), doc))
          {
            LcOpRenderSetting setting = GetRenderSetting(true, autolock);
            if (setting != null)
            {
              setting.SetRenderlevelCondition(value);
            }
          }

          doc.EndEdit();
        }
      }
    }

    /// <summary>
    /// Minutes map to the setting's time condition; the value is passed through unchanged, with no
    /// limit applied here.
    /// </summary>
    public int RenderMinutes
    {
      get
      {
        LcOpRenderSetting setting = GetRenderSetting(false, null);
        if (setting != null)
        {
          return setting.GetRenderTimeCondition();
        }
        else
        {
          return m_default_Rendersetting.GetRenderTimeCondition();
        }
      }
      set
      {
        if (this.RenderMinutes != value)
        {
          LcOwDocument doc = Autodesk.Pelvotor.Api.Application.MainDocument.State;

          doc.BeginEdit(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("RenderSetting.UndoInfo"));

          using (LcOpAutoLock autolock = new LcOpAutoLock(LcOpRenderSettingElement.GetClass(), doc))
          {
            LcOpRenderSetting setting = GetRenderSetting(true, autolock);
            if (setting != null)
            {
              setting.SetRenderTimeCondition(value);
            }
          }

          doc.EndEdit();
        }
      }
    }

    public LcOpRenderSettingLightingMode LightingMode
    {
      get
      {
        LcOpRenderSetting setting = GetRenderSetting(false, null);
        if (setting != null)
        {
          return setting.GetLightingMode();
        }
        else
        {
          return m_default_Rendersetting.GetLightingMode();
        }
      }
      set
      {
        if (this.LightingMode != value)
        {
          LcOwDocument doc = Autodesk.Pelvotor.Api.Application.MainDocument.State;

          doc.BeginEdit(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("RenderSetting.UndoInfo"));

          using (LcOpAutoLock autolock = new LcOpAutoLock(LcOpRenderSettingElement.GetClass(), doc))
          {
            LcOpRenderSetting setting = GetRenderSetting(true, autolock);
            if (setting != null)
            {
              setting.SetLightingMode(value);
            }
          }

          doc.EndEdit();
        }
      }
    }

    /// <summary>
    /// Follows the same read and edit pattern as the other properties, using the precision
    /// accessors of the setting.
    /// </summary>
    public LcOpRenderSettingNumericPrecision NumicPrecision 
    { 
      get 
      {
        LcOpRenderSetting setting = GetRenderSetting(false, null);
        if (setting != null)
        {
          return setting.GetPrecision();
        }
        else
        {
          return m_default_Rendersetting.GetPrecision();
        }
      }
      set 
      {
        if (this.NumicPrecision != value)
        {
          var doc = Autodesk.Pelvotor.Api.Application.MainDocument.State;

          doc.BeginEdit(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("RenderSetting.UndoInfo"));

          using (var autolock = new LcOpAutoLock(LcOpRenderSettingElement.GetClass(), doc))
          {
            var setting = GetRenderSetting(true, autolock);
            if (setting != null)
            {
              setting.SetPrecision(value);
            }
          }

          doc.EndEdit();
        }
      }
    }

    /// <summary>
    /// Gives getters a read path and setters an edit path. Only when isEdit is true and a lock is
    /// given is the element opened with Edit using that lock; any other combination, such as isEdit
    /// true with a null lock, falls back to Get. Both paths return the element's EditSettings, and
    /// the result is null when the document has no element.
    /// </summary>
    private LcOpRenderSetting GetRenderSetting(bool isEdit, LcOpAutoLock autolock)
    {
      LcOwDocument doc = Autodesk.Pelvotor.Api.Application.MainDocument.State;
      LcOpRenderSettingElement elem = null;

      if (isEdit && autolock != null)
      {
        elem = LcOpRenderSettingElement.Edit(doc, autolock.opLcOpLock());
        if (elem != null)
        {
         return elem.EditSettings();
        }
      }
      else
      {
        elem = LcOpRenderSettingElement.Get(doc);
        if (elem != null)
        {
          return elem.EditSettings();
        }
      }

      return null;
    }
  }

  /// <summary>
  /// PresetsWrapper wrap the render data to GUI
  /// </summary>
  public class PresetsWrapper
  {
    /// <summary>
    /// Enum value paired with the Display text for one preset entry.
    /// </summary>
    public LcOpRenderSettingRenderQuality PresetID { get; set; }
    public string Display { get; set; }

    /// <summary>
    /// Builds a new array on each call and does not use this instance's own properties. Seven
    /// entries are filled in a fixed order from Low to CustomSetting, and each Display comes from
    /// TryGetString with a per-preset resource key.
    /// </summary>
    public PresetsWrapper[] GetPresets()
    {
      PresetsWrapper[] presets = new PresetsWrapper[7];
      // The loop bound must match the seven index assignments below; a smaller array would throw
      // on the later indexes.
      for (int i = 0; i < 7; i++)
      {
        presets[i] = new PresetsWrapper();
      }

      presets[0].PresetID = LcOpRenderSettingRenderQuality.Low;
      presets[0].Display = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("Presets.Low");

      presets[1].PresetID = LcOpRenderSettingRenderQuality.Medium;
      presets[1].Display = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("Presets.Medium");

      presets[2].PresetID = LcOpRenderSettingRenderQuality.High;
      presets[2].Display = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("Presets.High");

      presets[3].PresetID = LcOpRenderSettingRenderQuality.Coffee;
      presets[3].Display = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("Presets.Coffee-Break");

      presets[4].PresetID = LcOpRenderSettingRenderQuality.Lunch;
      presets[4].Display = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("Presets.Lunch");

      presets[5].PresetID = LcOpRenderSettingRenderQuality.Overnight;
      presets[5].Display = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("Presets.Overnight");

      presets[6].PresetID = LcOpRenderSettingRenderQuality.CustomSetting;
      presets[6].Display = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("Presets.CustomSetting");

      return presets;
    }
  }
}

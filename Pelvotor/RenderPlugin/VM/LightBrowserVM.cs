/*
 * Keeps a bindable list of the document's lights in step with the document and the viewer, and
 * passes user actions back into the document. Document-info changes and light-element change
 * events rebuild or patch the list, while viewer selection events set the selected light. Setting
 * the selected light in turn tells the light tool which light to select, so selection flows both
 * ways. Bulk on/off and filter-colour edits sit inside a BeginEdit/EndEdit pair so each forms one
 * undo step. During bulk on/off a flag stops the element-change handler from replacing entries or
 * recomputing the all-on state, and DisposeManaged removes every subscription made in the
 * constructor.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq.Expressions;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.VM;
using Drawing = System.Drawing;
using WinForms = System.Windows.Forms;
using Autodesk.Pelvotor.RenderPlugin.View;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Gui.Utilities;
using Microsoft.Practices.Prism.Commands;
using Autodesk.Pelvotor.Gui.Generic;

namespace Autodesk.Pelvotor.RenderPlugin.VM
{
  using Windows = System.Windows;
  using LcOwDocument = PelvoTor.clr.LcOwDocument;

  public class LightBrowserVM : BaseVM
  {
    public LightBrowserVM()
      : base("LightBrowserVM")
    {
      // The collection's change handler is attached before PopulateLightsInModel fills it, so the
      // initial Clear and Inserts already raise LightsInModel notifications; the viewer selection
      // handler is attached only after the list is filled.
      Application.MainDocument.DocumentInfo.Changed += DocumentInfo_Changed;

      m_lights_in_model = new ObservableCollection<LightVM>();
      m_lights_in_model.CollectionChanged += OnLightsCollectionChanged;
      
      RenderInteropExtensions.LightsElementChanged += LightsElementChanged;
      PopulateLightsInModel();
      RenderInteropExtensions.LightItemSelectedChanged += LightItemSelectedChanged;
    }

    /// <summary>
    /// This event which hanlder is add into viewer, is used to notify plugin UI change the selected light
    /// when select a light in viewer
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    public void LightItemSelectedChanged(object sender, EventArgs args)
    {
        LcOpLightItem selectedResult = LcReLightTool.Instance().GetSelectedLightItem();
        if (selectedResult == null)
        {
            //make the light in UI not selected when selected light in viewer is null, after called cancel operation in viewer.
            SelectedLight = null;
            return;
        }
        // The viewer's light is mirrored into the UI only while it is still in the document's
        // light list. A new LightVM is built from the viewer's item instead of reusing the
        // matching LightsInModel entry, and assigning it runs the SelectedLight setter, which
        // passes the item back to the light tool.
        LcOpLightsElement element = LcOpLightsElement.Get(Application.MainDocument.State);
        if (element == null)
            return;
        int foundIndex = element.FindLightIndex(selectedResult.Guid);
        // If the light is found, set SelectedLight
        if (foundIndex != -1)
        {
            var selectedLightVM = new LightVM(selectedResult.DisplayName, selectedResult.GetLightType(), selectedResult.GetLightOn(), selectedResult.Guid);
            SelectedLight = selectedLightVM;
        }
    }

    /// <summary>
    /// Detaches each handler attached in the constructor, so the RenderInteropExtensions events and
    /// the document no longer reach this instance.
    /// </summary>
    protected override void DisposeManaged()
    {
      base.DisposeManaged();
      RenderInteropExtensions.LightsElementChanged -= LightsElementChanged;
      m_lights_in_model.CollectionChanged -= OnLightsCollectionChanged;
      Application.MainDocument.DocumentInfo.Changed -= DocumentInfo_Changed;
      RenderInteropExtensions.LightItemSelectedChanged -= LightItemSelectedChanged;
    }

    public ObservableCollection<LightVM> LightsInModel { get => m_lights_in_model; }

    /// <summary>
    /// Setting this from the UI switches every light through TurnAllLightsOn; UpdateAllLightsStatus
    /// and PopulateLightsInModel write the backing field directly to refresh the checkbox without
    /// switching lights.
    /// </summary>
    public bool IsAllLightsOn
    {
      get => m_is_all_lights_on;
      set
      {
        if (m_is_all_lights_on != value)
        {
          m_is_all_lights_on = value;
          OnPropertyChanged(PropertyUtils.GetName(() => IsAllLightsOn));
          if (m_lights_in_model != null)
          {
            TurnAllLightsOn(value);
          }
        }
      }
    }

    public LightVM SelectedLight
    {
      get => m_selected_light;
      set
      {
        if (value != m_selected_light)
        {
          m_selected_light = value;
          OnPropertyChanged(PropertyUtils.GetName(() => SelectedLight));
          // PropertyCategories is read from the selected light, so its binding must refresh
          // whenever the selection changes.
          OnPropertyChanged(PropertyUtils.GetName(() => PropertyCategories));

          // The view-model field and notifications are already updated at this point; the light
          // tool is told only when the document has a lights element.
          LcOpLightsElement element = LcOpLightsElement.Get(Application.MainDocument.State);
          if (element == null)
            return;

          // LightSelectedChanged needs select light ID and deselect other lights.
          if (m_selected_light is null)
          {
            LcReLightTool.Instance().SelectedLightChanged(null);
            return;
          }
          else
          {
            LcOpLightItem selectedLightItem = element.FindLightByGuid(m_selected_light.LightGuid);
            LcReLightTool.Instance().SelectedLightChanged(selectedLightItem);
          }
        }
      }
    }

    /// <summary>
    /// Null when no light is selected.
    /// </summary>
    public ObservableCollection<PropertyCategoryVM> PropertyCategories
    {
      get
      {
        return m_selected_light?.PropertyCategories;
      }
    }

    /// <summary>
    /// Built once on first access; it executes only while a light is selected, which is checked
    /// each time CanExecute is queried.
    /// </summary>
    public DelegateCommand<object> DeleteCommand
    {
      get
      {
        if (m_delete_command == null)
        {
          m_delete_command = new DelegateCommand<object>(
            (o) =>
            {
              DeleteSelectedLights();
            },
            (o) =>
            {
              return (SelectedLight != null);
            });
        }
        return m_delete_command;
      }
    }

    private void TurnAllLightsOn(bool IsTurnOn)
    {
      // While this flag is set, LightsElementChanged ignores Replaced and Moved events and skips
      // UpdateAllLightsStatus, so per-light changes made by the loop below are not fed back into
      // the list or the checkbox.
      m_is_turning_on_from_ui = true;

      LcOwDocument document = Application.MainDocument.State;
      // All per-light changes share one edit, so they form a single undo entry named by this
      // resource string.
      document.BeginEdit(Application.Resources.TryGetString("LightSystem.EditLight.UndoInfo"));
      // Use a copy of the collection to iterate to avoid a collection enumeration exceptions
      var iterationCopyCollection = new ObservableCollection<LightVM>(m_lights_in_model);
      foreach (var lightVM in iterationCopyCollection)
      {
        lightVM.SetLightStatus(IsTurnOn);
      }
      document.EndEdit();
      m_is_turning_on_from_ui = false;
    }

    /// <summary>
    /// Any document-info change discards the list and rebuilds it from the document.
    /// </summary>
    private void DocumentInfo_Changed(object sender, SavedItemChangedEventArgs e)
    {
      PopulateLightsInModel();
    }

    private void LightsElementChanged(object sender, SavedItemChangedEventArgs e)
    {
      LcOpLightsElement element = LcOpLightsElement.Get(Application.MainDocument.State);
      LcOpLightItem item;
      // Removed events carry the light in OldItem; every other action carries it in NewItem.
      if (e.Action == SavedItemChangedAction.Removed)
      {
        item = e.OldItem as LcOpLightItem;
      }
      else
      {
        item = e.NewItem as LcOpLightItem;
      }

      // Replaced and Moved swap the entry at OldIndex for a fresh one at NewIndex; Added inserts
      // at NewIndex; Removed and Reset rebuild the whole list.
      switch (e.Action)
      {
        // Replace node
        case SavedItemChangedAction.Replaced:
        case SavedItemChangedAction.Moved:
          if (item != null && !m_is_turning_on_from_ui)
          {
            ReplaceLight(item, element, e.OldIndex, e.NewIndex);
          }
          break;
        // Add node
        case SavedItemChangedAction.Added:
          InsertLight(item, e.NewIndex);
          break;
        // Delete node and reload;
        case SavedItemChangedAction.Removed:
        case SavedItemChangedAction.Reset:
          PopulateLightsInModel();
          break;
      }

      // The all-on state is recomputed after each change except while TurnAllLightsOn is looping.
      if (!m_is_turning_on_from_ui)
      {
        UpdateAllLightsStatus();
      }

      // A redraw is requested after every event, including those raised during bulk on/off.
      Application.MainDocument.State.GetViewer().RequestRedraw(LcOaViewerRedrawType.Content);
    }

    // Used to update "Turn on/off all lights button" status when delete lights by viewer plugin
    private void OnLightsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      OnPropertyChanged(PropertyUtils.GetName(() => LightsInModel));
    }

    /// <summary>
    /// Scans until both a lit and an unlit light have been seen. For example, [on, off, on] clears
    /// both flags at the second light, breaks, and gives false; [on, on] gives true; an empty list
    /// leaves both flags true and gives false.
    /// </summary>
    private void UpdateAllLightsStatus()
    {
      bool is_turn_off_all = true;
      bool is_turn_on_all = true;
      foreach (var light in m_lights_in_model)
      {
        if (light.IsOn)
        {
          is_turn_off_all = false;
        }
        else
        {
          is_turn_on_all = false;
        }
        if (!is_turn_on_all && !is_turn_off_all)
        {
          break;
        }
      }

      // The backing field is written directly so that TurnAllLightsOn does not run.
      m_is_all_lights_on = is_turn_on_all && !is_turn_off_all;
      OnPropertyChanged(PropertyUtils.GetName(() => IsAllLightsOn));
    }

    private void PopulateLightsInModel()
    {
      // Each entry is inserted at the position its item has among the group's children, so the
      // list follows the document's order.
      m_lights_in_model.Clear();
      LcOpLightsElement element = LcOpLightsElement.Get(Application.MainDocument.State);
      if (element != null)
      {
        GroupItem lightGroup = element.GetLightList();
        if (lightGroup.Children != null && lightGroup.Children.Count > 0)
        {
          // Starts from true and drops to false at the first light that is off. This goes through
          // the property while the list is still empty, so any TurnAllLightsOn it triggers has no
          // lights to switch.
          IsAllLightsOn = true;
          foreach (var light in lightGroup.Children)
          {
            LcOpLightItem lightItem = light as LcOpLightItem;
            if (lightItem == null)
              continue;

            int index = lightGroup.Children.IndexOf(light);
            LightVM lvm = new LightVM(lightItem.DisplayName, lightItem.GetLightType(), lightItem.GetLightOn(), lightItem.Guid);
            m_lights_in_model.Insert(index, lvm);
            if (!lvm.IsOn)
            {
              m_is_all_lights_on = false;
              OnPropertyChanged(PropertyUtils.GetName(() => IsAllLightsOn));
            }
          }
        }
      }
    }


    private void DeleteSelectedLights()
    {
      if (SelectedLight == null)
      {
        return;
      }
      LcOpLightsElement element = LcOpLightsElement.Get(Application.MainDocument.State);
      if (element == null)
      {
        return;
      }
      // Deletion needs a viewer with a navigator; the index is looked up by GUID in the document
      // list, and the delete is its own undo step.
      if (Application.MainDocument.State.GetViewer() != null && Application.MainDocument.State.GetViewer().GetNavigator() != null)
      {
        int foundIndex = element.FindLightIndex(SelectedLight.LightGuid);
        if (foundIndex == -1)
        {
          return;
        }

        Application.MainDocument.State.BeginEdit(Application.Resources.TryGetString("LightSystem.DeleteLight.UndoInfo"));
        LcOpLightsElement.TryDeleteLight(Application.MainDocument.State, element.GetLightList(), foundIndex);
        Application.MainDocument.State.EndEdit();

        // The selection moves to the entry before the deleted one. For example, deleting index 3
        // selects the entry at index 2 of LightsInModel.
        if (foundIndex > 1)
        {
          SelectedLight = m_lights_in_model[foundIndex - 1];
        }
      }
    }

    /// <summary>
    /// item is use new item, element get current element, need to keep update time of light element
    /// ignore saved item changed event when turning all light on/off in Rendering ribbon panel
    /// </summary>
    private void ReplaceLight(LcOpLightItem newItem, LcOpLightsElement element, int oldIndex, int newIndex)
    {
      // The entry at OldIndex is removed before the insert at NewIndex into the shortened list.
      // For example, a move from 0 to 2 removes the first entry and then inserts at position 2.
      // The new entry is then selected, which also passes it to the light tool.
      LightVM oldLightVM = m_lights_in_model[oldIndex];
      if (oldLightVM != null)
      {
        m_lights_in_model.RemoveAt(oldIndex);
      }

      LightVM newLightVM = new LightVM(newItem.DisplayName, newItem.GetLightType(), newItem.GetLightOn(), newItem.Guid);
      m_lights_in_model.Insert(newIndex, newLightVM);
      SelectedLight = newLightVM;
    }

    /// <summary>
    /// when create a new light in model
    /// </summary>
    private void InsertLight(LcOpLightItem lightItem, int index)
    {
      // An Added event without a light item is ignored. The Contains check skips both the insert
      // and the selection when the collection already holds an entry equal to the new LightVM.
      if (lightItem != null)
      {
        LightVM lightVM = new LightVM(lightItem.DisplayName, lightItem.GetLightType(), lightItem.GetLightOn(), lightItem.Guid);
        if (!m_lights_in_model.Contains(lightVM))
        {
          m_lights_in_model.Insert(index, lightVM);
          SelectedLight = lightVM;
        }
      }
    }

    /// <summary>
    /// Seeds the dialog with currentColor and the shared custom colours. On OK it writes the chosen
    /// colour back through the ref parameter and saves the custom colours; any other result returns
    /// Cancel and leaves currentColor unchanged.
    /// </summary>
    public WinForms.DialogResult ShowColorDialog(ref Drawing.Color currentColor)
    {
      WinForms.ColorDialog colorDialog = new WinForms.ColorDialog();
      colorDialog.Color = currentColor;

      CustomColorUtils.SetCustomColors(colorDialog);

      if (colorDialog.ShowDialog() == WinForms.DialogResult.OK)
      {
        currentColor = colorDialog.Color;

        CustomColorUtils.SaveCustomColorSelections(colorDialog);

        return WinForms.DialogResult.OK;
      }
      return WinForms.DialogResult.Cancel;
    }

    /// <summary>
    /// Show a color picker dialog to change "Result Color" parameter of lighting
    /// </summary>
    public void ShowFilterColorDialog()
    {
      if (SelectedLight == null)
      {
        return;
      }

      LcOpLightsElement element = LcOpLightsElement.Get(Application.MainDocument.State);
      if (element == null)
      {
        return;
      }

      LcOpLightItem lightItem = element.FindLightByGuid(SelectedLight.LightGuid);

      if (lightItem == null)
      {
        return;
      }

      // Provide Default Color because no event get old color parameter
      Color defaultColor = lightItem.GetFilterColor();
      // Only the first three channels are used, each clamped to a byte, and FromArgb with three
      // values gives an opaque colour.
      Drawing.Color currentColor = Drawing.Color.FromArgb(defaultColor.GetClampedByteValue(0), defaultColor.GetClampedByteValue(1), defaultColor.GetClampedByteValue(2));
      if (ShowColorDialog(ref currentColor) == WinForms.DialogResult.OK)
      {
        LcOwDocument document = Application.MainDocument.State;
        document.BeginEdit(Application.Resources.TryGetString("LightSystem.EditLight.UndoInfo"));
        // The edit is made on a copy, which TryEditLightCopy puts at the light's current index
        // together with the saved-item part for the filter colour.
        LcOpLightItem newItem = (LcOpLightItem)lightItem.CreateCopy();

        Color newColor = Color.FromByteRGB(currentColor.R, currentColor.G, currentColor.B);
        newItem.SetFilterColor(newColor);
        // For distant lights, the light's RGB colour is also set to the result colour read after
        // the new filter colour is applied.
        if (newItem is LcOpLightItemDistant)
        {
          newItem.SetLightRGBColor(newItem.GetResultColor());
        }

        GroupItem parent = element.GetLightList();
        int lightIndex = element.FindLightIndex(lightItem.Guid);
        LcOpLightsElement.TryEditLightCopy(document, parent, lightIndex, newItem, LcOpLightItem.GetSavedItemPart(LcOpLightItemLightParts.FILTER_COLOR));
        document.EndEdit(); // Invoke Redraw and "Undo" information
      }
    }

    /// <summary>
    /// Shows the lamp colour dialog modally at a fixed size with its help ID; the call blocks until
    /// the dialog closes, and its result is not read.
    /// </summary>
    public void ShowLampColorDialog()
    {
      LightLampColorDialogVM VM = new LightLampColorDialogVM();
      ModalDialogBase dialog = ModalDialogHost.MakeModalDialogForWinForms(VM, false, true);
      dialog.Title = Application.Resources.TryGetString("LightsSystem.LampColorDialog.Title");
      dialog.Content = new LightLampColorDialog();
      dialog.ResizeMode = Windows.ResizeMode.NoResize;
      Help.SetID(dialog, "dlg_Light_LampColor");
      dialog.ShowDialog();
    }

    /// <summary>
    /// Same pattern as ShowLampColorDialog, but for lamp intensity.
    /// </summary>
    public void ShowLampIntensityDialog()
    {
      LightLampIntensityDialogVM VM = new LightLampIntensityDialogVM();
      ModalDialogBase dialog = ModalDialogHost.MakeModalDialogForWinForms(VM, false, true);
      dialog.Title = Application.Resources.TryGetString("LightsSystem.LampIntensityDialog.Title");
      dialog.Content = new LightLampIntensityDialog();
      dialog.ResizeMode = Windows.ResizeMode.NoResize;
      Help.SetID(dialog, "dlg_Light_LampIntensity");
      dialog.ShowDialog();
    }

    /// <summary>
    /// Kept in the document's light-group order; changed entries are replaced with new LightVM
    /// objects rather than edited in place.
    /// </summary>
    private ObservableCollection<LightVM> m_lights_in_model;

    private LightVM m_selected_light;

    private DelegateCommand<object> m_delete_command;

    /// <summary>
    /// Written directly by UpdateAllLightsStatus and PopulateLightsInModel to update the checkbox
    /// without switching any light.
    /// </summary>
    private bool m_is_all_lights_on;

    private bool m_is_turning_on_from_ui; // used to avoid the bidirectional updating between ui event and CB_EVENT
  }
}

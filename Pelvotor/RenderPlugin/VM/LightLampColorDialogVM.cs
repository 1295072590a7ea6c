/*
 * View model for a modal dialog that edits the lamp colour of the light selected in the render
 * browser's light tab. The constructor finds that light in the main document's lights element by
 * GUID and reads its preset mode and temperature. While the dialog is open, bound properties
 * switch between a Kelvin temperature and a named standard preset and recompute a preview colour.
 * On accept, a copy of the light gets the chosen setting and replaces the stored light inside one
 * undoable edit. Accept and cancel both drop the light reference and empty the preset list.
 */
using System;
using System.Windows.Media;

using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Api.Interop;
using System.Collections.ObjectModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.RenderPlugin.VM
{
    public class LightLampColorDialogVM : BaseVM , IModalAcceptCancelVM
    {
        #region Membres

        /// <summary>
        /// Light being edited, found by GUID in the constructor. Null when there is no lights
        /// element, no selection or no match; then the preview stays white and the preset list
        /// stays empty.
        /// </summary>
        private LcOpLightItem m_current_lightitem;

        private System.Windows.Media.Color m_current_lamp_color= System.Windows.Media.Colors.White;

        private ObservableCollection<string> m_standard_colors_collection;

        private string m_selected_standard_color;

        /// <summary>
        /// Single flag behind both IsKelvinColors and IsStandardColors, which are always each
        /// other's inverse.
        /// </summary>
        private bool m_is_kelvin_color = false;

        /// <summary>
        /// Temperature used for the Kelvin preview and written to the light on accept.
        /// </summary>
        private double m_kelvin_num;

        #endregion
        

        #region Cstor

        public LightLampColorDialogVM()
           : base("LightLampColorDialogVM")
        {
            // Each early return leaves m_current_lightitem null, so all later members fall back to
            // their empty or white results.
            LcOpLightsElement light_element = LcOpLightsElement.Get(Application.MainDocument.State);
            if (light_element == null)
                return;

            TabsWindowVM light_tab_window = RenderBrowserDockPane.ViewModel as TabsWindowVM;
            if (light_tab_window != null&&
                light_tab_window.LightBrowserVM!=null&&
                light_tab_window.LightBrowserVM.SelectedLight!=null)
            {
                m_current_lightitem = light_element.FindLightByGuid(light_tab_window.LightBrowserVM.SelectedLight.LightGuid);
                if (m_current_lightitem == null)
                    return;

                // Any preset other than KelvinColors puts the dialog in standard-colour mode.
                LcOpLightItemLightTempPresets temp_preset = m_current_lightitem.GetTempPresets();
                if (temp_preset == LcOpLightItemLightTempPresets.KelvinColors)
                    m_is_kelvin_color = true;
                else
                    m_is_kelvin_color = false;

                // The temperature is read whatever the mode, so switching to Kelvin in the dialog
                // starts from the light's stored value.
                m_kelvin_num = m_current_lightitem.GetLightTemperature();
                
            }

            // Refreshes the preview once the light and its mode are known.
            OnPropertyChanged(PropertyUtils.GetName(() => CurrentLampColor));

        }
        #endregion

        #region LorravexPlugins
        // Fired when dialog box is opening.
        public void OnDialogShowing(Object param)
        {
        }


        public void OnDialogAccepted(Object param)
        {
            LcOpLightsElement light_element = LcOpLightsElement.Get(Application.MainDocument.State);
            if (light_element == null)
                return;

            if (m_current_lightitem != null)
            {
                var state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
                // The edit is opened before the copy is changed and closed after TryEditLightCopy,
                // so the whole change forms one undo step labelled with this resource string.
                state.BeginEdit(Autodesk.Pelvotor.Api.Application.Resources.TryGetString("LightSystem.EditLight.UndoInfo"));
                // Only the copy is changed, so the stored light stays untouched until
                // TryEditLightCopy replaces it at its index.
                var light_item = m_current_lightitem.CreateCopy() as LcOpLightItem;

                if (m_is_kelvin_color == true)
                {
                    light_item.SetTempPresets(LcOpLightItemLightTempPresets.KelvinColors);
                    light_item.SetLightTemperature(m_kelvin_num);
                }
                else
                {
                    if (m_standard_colors_collection != null)
                    {
                        // The list position is cast straight to the preset enum, so the order of
                        // additions in StandardColorsCollection must match the enum's numeric
                        // values; the third entry, Xenon's name, gives index 2 and so the preset
                        // whose value is 2.
                        int index = m_standard_colors_collection.IndexOf(m_selected_standard_color);
                        LcOpLightItemLightTempPresets new_presets = (LcOpLightItemLightTempPresets)index;
                        light_item.SetTempPresets(new_presets);
                    }
                }

                // For distant lights the colour that results from the new preset or temperature is
                // also stored as the light's RGB colour.
                if (light_item is LcOpLightItemDistant)
                    light_item.SetLightRGBColor(light_item.GetResultColor());

                var light_list = light_element.GetLightList();

                // The index is looked up with the original item's GUID, which the copy is written
                // over.
                int light_index = light_element.FindLightIndex(m_current_lightitem.Guid);

                LcOpLightsElement.TryEditLightCopy(state,
                        light_list, light_index, light_item, LcOpLightItem.GetSavedItemPart(LcOpLightItemLightParts.LIPart_Render));

                state.EndEdit();
                
            }
            // Dropping the light and emptying the list leaves the instance with no selection until
            // a new view model is built.
            m_current_lightitem = null;

            m_standard_colors_collection.Clear();
        }

        public bool IsAcceptingEnabled(Object param)
        {
            return true;
        }

        /// <summary>
        /// Raised when the accepting enabled state changes.
        /// </summary>
        public event EventHandler<EventArgs> IsAcceptingEnabledChanged;

        /// <summary>
        /// Implements raising of the <see cref="IsAcceptingEnabledChanged"/> event.
        /// </summary>
        protected virtual void OnIsAcceptingEnabledChanged()
        {
            // Copying the delegate to a local keeps a subscriber removed between the check and the
            // call from making the invocation hit null.
            var handler = IsAcceptingEnabledChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        public void OnDialogCancelled(Object param)
        {
            m_current_lightitem = null;
            m_standard_colors_collection.Clear();
        }


        #endregion

        #region Properties

        public bool IsStandardColors {
            get 
            {
                return ! m_is_kelvin_color;
            }
            set
            {
                // The flag stores the inverse of this property, so the test compares against
                // !value; e.g. setting true while in Kelvin mode (flag true) clears the flag.
                if (m_is_kelvin_color != (! value))
                {
                    m_is_kelvin_color = ! value;

                    // Both mode properties and the preview are raised because all three derive
                    // from the same flag.
                    OnPropertyChanged(PropertyUtils.GetName(() => IsKelvinColors));
                    OnPropertyChanged(PropertyUtils.GetName(() => IsStandardColors));
                    OnPropertyChanged(PropertyUtils.GetName(() => CurrentLampColor));
                }
            }
        }

        public bool IsKelvinColors {
            get 
            { 
                return m_is_kelvin_color; 
            }
            set
            {
                if (m_is_kelvin_color != value)
                {
                    m_is_kelvin_color = value;

                    OnPropertyChanged(PropertyUtils.GetName(() => IsStandardColors));
                    OnPropertyChanged(PropertyUtils.GetName(() => IsKelvinColors));
                    OnPropertyChanged(PropertyUtils.GetName(() => CurrentLampColor));
                }
            }
        }

        public double KelvinNum {
            get 
            { 
                return m_kelvin_num; 
            }
            set
            {
                if (m_kelvin_num != value)
                {
                    m_kelvin_num = value;
                    OnPropertyChanged(PropertyUtils.GetName(()=>KelvinNum));
                    // The preview depends on the temperature only in Kelvin mode, but it is raised
                    // every time.
                    OnPropertyChanged(PropertyUtils.GetName(() => CurrentLampColor));
                }
            }
        }

        public System.Windows.Media.Color CurrentLampColor
        {
            get
            {
                if(m_current_lightitem!=null)
                {
                    if (m_is_kelvin_color == true)
                    {
                        // The light converts the temperature to RGB; channels 0, 1 and 2 are
                        // clamped to bytes and used as red, green and blue.
                        Autodesk.Pelvotor.Api.Color color_kelvin = m_current_lightitem.GetKelvinRGBColor(m_kelvin_num);
                        return System.Windows.Media.Color.FromRgb(color_kelvin.GetClampedByteValue(0), color_kelvin.GetClampedByteValue(1), color_kelvin.GetClampedByteValue(2));
                    }
                    else
                    {
                        // Same list-position-to-enum mapping as on accept, so the preview matches
                        // what will be saved.
                        int index = m_standard_colors_collection.IndexOf(m_selected_standard_color);
                        LcOpLightItemLightTempPresets new_presets = (LcOpLightItemLightTempPresets)index;
                        Autodesk.Pelvotor.Api.Color color_standard = m_current_lightitem.GetPresetColor(new_presets);
                        return System.Windows.Media.Color.FromRgb(color_standard.GetClampedByteValue(0), color_standard.GetClampedByteValue(1), color_standard.GetClampedByteValue(2));
                    }
                }

                // White is shown when no light was found.
                return System.Windows.Media.Colors.White;
            }
        }
        
        public ObservableCollection<string> StandardColorsCollection
        {
            // Every read rebuilds the same collection instance instead of replacing it, so the
            // object stays the same while its contents are cleared and refilled.
            get {
                if (m_standard_colors_collection == null)
                {
                    m_standard_colors_collection = new ObservableCollection<string>();
                }
                else
                {
                    m_standard_colors_collection.Clear();
                }

                // With a light there are 20 names, in the order that the index-to-enum cast in
                // CurrentLampColor and OnDialogAccepted relies on; without a light the list is
                // left empty.
                if (m_current_lightitem != null)
                {
                    m_standard_colors_collection.Add(m_current_lightitem.GetPresetString(LcOpLightItemLightTempPresets.Incandescent));
                    m_standard_colors_collection.Add(m_current_lightitem.GetPresetString(LcOpLightItemLightTempPresets.Halogen));
                    m_standard_colors_collection.Add(m_current_lightitem.GetPresetString(LcOpLightItemLightTempPresets.Xenon));
                    m_standard_colors_collection.Add(m_current_lightitem.GetPresetString(LcOpLightItemLightTempPresets.QuartzTungsten));
                    m_standard_colors_collection.Add(m_current_lightitem.GetPresetString(LcOpLightItemLightTempPresets.QuartzTungstenHalogen));
                    m_standard_colors_collection.Add(m_current_lightitem.GetPresetString(LcOpLightItemLightTempPresets.TungstenHalide3100));
                    m_standard_colors_collection.Add(m_current_lightitem.GetPresetString(LcOpLightItemLightTempPresets.TungstenHalide3200));
                    m_standard_colors_collection.Add(m_current_lightitem.GetPresetString(LcOpLightItemLightTempPresets.TungstenHalide3400));
                    m_standard_colors_collection.Add(m_current_lightitem.GetPresetString(LcOpLightItemLightTempPresets.Sodium));
                    m_standard_colors_collection.Add(m_current_lightitem.GetPresetString(LcOpLightItemLightTempPresets.Mercury));
                    m_standard_colors_collection.Add(m_current_lightitem.GetPresetString(LcOpLightItemLightTempPresets.FluorescentWW));
                    m_standard_colors_collection.Add(m_current_lightitem.GetPresetString(LcOpLightItemLightTempPresets.FluorescentNW));
                    m_standard_colors_collection.Add(m_current_lightitem.GetPresetString(LcOpLightItemLightTempPresets.FluorescentCool));
                    m_standard_colors_collection.Add(m_current_lightitem.GetPresetString(LcOpLightItemLightTempPresets.DaylightFluorescentD50));
                    m_standard_colors_collection.Add(m_current_lightitem.GetPresetString(LcOpLightItemLightTempPresets.DaylightFluorescentD65));
                    m_standard_colors_collection.Add(m_current_lightitem.GetPresetString(LcOpLightItemLightTempPresets.HighPressureMercury));
                    m_standard_colors_collection.Add(m_current_lightitem.GetPresetString(LcOpLightItemLightTempPresets.HighPressureSodium));
                    m_standard_colors_collection.Add(m_current_lightitem.GetPresetString(LcOpLightItemLightTempPresets.MetalHalide));
                    m_standard_colors_collection.Add(m_current_lightitem.GetPresetString(LcOpLightItemLightTempPresets.D5000Horizon));
                    m_standard_colors_collection.Add(m_current_lightitem.GetPresetString(LcOpLightItemLightTempPresets.D5500Sunny));
                }

                return m_standard_colors_collection;
            }
        }

        public string SelectedStandardColor 
        { 
            get 
            {
                // The default is filled in lazily on the first read and kept afterwards: the
                // light's current preset name, or the D5000Horizon name when the light is in
                // Kelvin mode.
                if (string.IsNullOrEmpty(m_selected_standard_color ) && m_current_lightitem!=null)
                {
                    if (m_current_lightitem.GetTempPresets()  != LcOpLightItemLightTempPresets.KelvinColors)
                    {
                        
                        m_selected_standard_color = m_current_lightitem.GetPresetString(m_current_lightitem.GetTempPresets());
                    }
                    else
                    {
                        m_selected_standard_color = m_current_lightitem.GetPresetString(LcOpLightItemLightTempPresets.D5000Horizon);
                    }
                }

                return m_selected_standard_color ;
            }
            set
            {
                if (m_selected_standard_color != value)
                {
                    // The preview is raised too, because in standard mode it is looked up from
                    // this name.
                    m_selected_standard_color = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => SelectedStandardColor));
                    OnPropertyChanged(PropertyUtils.GetName(() => CurrentLampColor));
                }
            }
        }
        #endregion
        #region BaseVM
        protected override void DisposeManagedChecks()
        {
            base.DisposeManagedChecks();
        }
        #endregion
    }
}

// The program's own missing class LightLampIntensityDialogVM (no file held it), written from its caller
// (the lights browser's lamp intensity dialog) after its sibling LightLampColorDialogVM: it works on
// the light selected in the render browser, shows its intensity and units, and writes the intensity
// back when the dialog is accepted.
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.RenderPlugin.VM
{
    /// <summary>
    /// Dialog view model for the intensity of the light selected in the render browser. The
    /// document is changed only when the dialog is accepted; cancelling discards the edited value.
    /// </summary>
    public class LightLampIntensityDialogVM : BaseVM, IModalAcceptCancelVM
    {
        private LcOpLightItem m_current_lightitem;
        private double m_intensity;

        public LightLampIntensityDialogVM()
            : base("LightLampIntensityDialogVM")
        {
            LcOpLightsElement light_element = LcOpLightsElement.Get(Application.MainDocument.State);
            TabsWindowVM tabs = RenderBrowserDockPane.ViewModel as TabsWindowVM;
            // With no lights element, no browser view model or no selected light, the item stays
            // null: the dialog shows 0 and the default units, and accepting writes nothing.
            if (light_element == null || tabs == null || tabs.LightBrowserVM == null || tabs.LightBrowserVM.SelectedLight == null)
                return;
            // The document's light is looked up by the selection's Guid. If no light has that
            // Guid, the same null rules apply.
            m_current_lightitem = light_element.FindLightByGuid(tabs.LightBrowserVM.SelectedLight.LightGuid);
            if (m_current_lightitem != null)
                m_intensity = m_current_lightitem.GetIntensity();
        }

        public double Intensity
        {
            get { return m_intensity; }
            set
            {
                // Change notification is raised only for a new value.
                if (m_intensity != value)
                {
                    m_intensity = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => Intensity));
                }
            }
        }

        public LcOpLightItemLightIntensityUnits IntensityUnits
        {
            get { return m_current_lightitem != null ? m_current_lightitem.GetIntensityUnits() : LcOpLightItemLightIntensityUnits.eLIGHT_ITEM_DEFAULT_UNITS; }
        }

        public void OnDialogShowing(object param)
        {
        }

        public void OnDialogAccepted(object param)
        {
            LcOpLightsElement light_element = LcOpLightsElement.Get(Application.MainDocument.State);
            if (light_element == null || m_current_lightitem == null)
                return;
            var state = Application.MainDocument.State;
            // One undoable edit: a copy of the light gets the new intensity and replaces the light
            // at its index, with the render part passed as the saved part.
            state.BeginEdit(Application.Resources.TryGetString("LightSystem.EditLight.UndoInfo"));
            var light_item = m_current_lightitem.CreateCopy() as LcOpLightItem;
            light_item.SetIntensity(m_intensity);
            int light_index = light_element.FindLightIndex(m_current_lightitem.Guid);
            LcOpLightsElement.TryEditLightCopy(state, light_element.GetLightList(), light_index, light_item, LcOpLightItem.GetSavedItemPart(LcOpLightItemLightParts.LIPart_Render));
            state.EndEdit();
            // Clearing the item makes any later accept return at once.
            m_current_lightitem = null;
        }

        public bool IsAcceptingEnabled(object param)
        {
            return true;
        }

        public event EventHandler<EventArgs> IsAcceptingEnabledChanged;

        public void OnDialogCancelled(object param)
        {
            m_current_lightitem = null;
        }
    }
}

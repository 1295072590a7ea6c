/*
 * Builds a titled entry bar holding one three-field vector row captioned with
 * VecEntryControl.XYZLabels, and exposes its labels, per-axis controls, units label and vector
 * value. The title comes from resources, and the optional capture checkbox is handled by
 * EntryControlBar.
 */
using Autodesk.Pelvotor.Api;

using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Common
{
    public class TranslateBar : EntryControlBar
    {
        private VecEntryControl m_translate;

        /// <summary>
        /// With no checkbox, EntryControlBar's Capture reads true and every change from the vector
        /// row is forwarded.
        /// </summary>
        public TranslateBar ()
            : this (false)
        {}

        public TranslateBar (bool checkbox)
            : base (Api.Application.Resources.GetStringSafe("GenericGUI_Bar_Translate"), checkbox)
        {
            Init();
        }

        // for the given index, return the label
        public LogLabel FloatControlLabel (int index)
        {
            return m_translate.Captions[index];
        }

        // for the given index, return the control handling it
        public ILogicalControl FloatControl (int index)
        {
            return m_translate.Controls[index];
        }

        public ILogicalControl UnitsControl
        {
            get { return m_translate.UnitsLabel; }
        }

        private void Init()
        {
            m_translate = AddVecBar(VecEntryControl.XYZLabels);
        }

        public Vector3D Value
        {
            get
            {
                Vector3D val = m_translate.Value;

                return val;
            }
            set
            {
                // The row is put into Linear mode before each assignment, whatever mode it held
                // before.
                m_translate.UpdateModeAs(VecEntryControl.eBarMode.Linear);
                m_translate.Value = value;
            }
        }
    }
}

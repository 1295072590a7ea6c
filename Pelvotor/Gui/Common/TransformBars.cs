using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Common
{
    /// <summary>
    /// A bar of three vector entry rows: rotation, centre of rotation and axis. They are added in
    /// that order in Init, so their layout order follows it.
    /// </summary>
    public class RotateBar : EntryControlBar
    {
        public RotateBar()
            : base(Api.Application.Resources.GetStringSafe("GenericGUI_Bar_Rotate"), false)
        {
            // Init must run in the constructor so the three rows exist before any accessor or unit
            // setter touches them.
            Init();
        }
        /// <summary>
        /// Access to the individual Rotation caption 
        /// </summary>
        public ILogicalControl RotateFloatControlLabel(int index)
        {
            // The index selects one of the per-component entries of the rotation row; indexes
            // outside the caption array throw.
            return m_rotate.Captions[index];
        }

        /// <summary>
        /// Access to the individual Rotation control 
        /// </summary>
        public ILogicalControl RotateFloatControl(int index)
        {
            return m_rotate.Controls[index];
        }

        /// <summary>
        /// The Rotation units symbol
        /// </summary>
        public ILogicalControl RotateUnitsControl { get { return m_rotate.UnitsLabel; } }

        /// <summary>
        /// Access to the individual centre caption 
        /// </summary>
        public ILogicalControl CentreFloatControlLabel(int index)
        {
            return m_centre.Captions[index];
        }

        /// <summary>
        /// Access to the individual centre control 
        /// </summary>
        public ILogicalControl CentreFloatControl(int index)
        {
            return m_centre.Controls[index];
        }

        /// <summary>
        /// The centre units symbol
        /// </summary>
        public ILogicalControl CentreUnitsControl { get { return m_centre.UnitsLabel; } }


        /// <summary>
        /// Access to the individual axis caption 
        /// </summary>
        public ILogicalControl AxisFloatControlLabel(int index)
        {
            return m_axis.Captions[index];
        }

        /// <summary>
        /// Access to the individual axis control 
        /// </summary>
        public ILogicalControl AxisFloatControl(int index)
        {
            return m_axis.Controls[index];
        }

        /// <summary>
        /// The axis units symbol
        /// </summary>
        public ILogicalControl AxisUnitsControl { get { return m_axis.UnitsLabel; } }

        /// <summary>
        /// The label sets differ per row so each row's captions can be told apart; the row order
        /// here fixes their on-screen order.
        /// </summary>
        private void Init()
        {
            m_rotate = AddVecBar(VecEntryControl.XYZLabels);
            m_centre = AddVecBar(VecEntryControl.cXYZLabels);
            m_axis = AddVecBar(VecEntryControl.oXYZLabels);
        }

        /// <summary>
        /// Rotation information
        /// </summary>
        public Api.Vector3D Rotate
        {
            get { return m_rotate.Value; }
            set { m_rotate.Value = value; }
        }
        /// <summary>
        /// Centre of rotation information
        /// </summary>
        public Api.Vector3D Centre
        {
            get { return m_centre.Value; }
            set
            {
                // The centre is a position, so the row is switched to linear mode before the value
                // is written, so the value is shown as a length rather than an angle.
                m_centre.UpdateModeAs(VecEntryControl.eBarMode.Linear);
                m_centre.Value = value;
            }
        }
        /// <summary>
        /// Safe access for entire control
        /// </summary>
        public VecEntryControl CentreControl
        {
            get { return m_centre; }
        }
        /// <summary>
        /// Axis Information
        /// </summary>
        public Api.Vector3D Axis
        {
            get { return m_axis.Value; }
            set { m_axis.Value = value; }
        }
        /// <summary>
        /// Safe access for entire control
        /// </summary>
        public VecEntryControl AxisControl
        {
            get { return m_axis; }
        }
        public void SetUnitsLinear(Units unit)
        {
            m_centre.SetUnitsLinear(unit);
        }

        /// <summary>
        /// The angle unit is stored and applied to both the rotation and axis rows; the centre row
        /// is left linear and takes its units only from SetUnitsLinear.
        /// </summary>
        public void SetUnitsAngular(LcOaUnitAngular unit)
        {
            m_angular_unit = unit;
            m_rotate.SetUnitsAngular(unit);
            m_axis.SetUnitsAngular(unit);
        }
        private VecEntryControl m_rotate;
        private VecEntryControl m_centre;
        private VecEntryControl m_axis;
        private LcOaUnitAngular m_angular_unit = LcOaUnitAngular.eDEGREES;
    }

    /// <summary>
    /// A bar to edit a scale (x, y, z) about an implied origin.
    /// </summary>
    public class ScaleBar : EntryControlBar
    {
        /// <summary>
        /// The title string comes from the resource table, and false is passed through to the base
        /// bar unchanged.
        /// </summary>
        public ScaleBar()
            : base(Api.Application.Resources.GetStringSafe("GenericGUI_Bar_Scale"), false)
        { Init(); }

        /// <summary>
        /// Access to the individual scale caption 
        /// </summary>
        public ILogicalControl FloatControlLabel(int index)
        {
            return m_scale.Captions[index];
        }

        /// <summary>
        /// Access to the individual scale control 
        /// </summary>
        public ILogicalControl FloatControl(int index)
        {
            return m_scale.Controls[index];
        }

        private void Init()
        {
            m_scale = AddVecBar(VecEntryControl.XYZLabels);
        }

        public Api.Vector3D Value
        {
            get { return m_scale.Value; }
            set { m_scale.Value = value; }
        }

        private VecEntryControl m_scale;
    }

    /// <summary>
    /// A bar to edit a scale and centre of scaling (x, y, z).
    /// </summary>
    public class ScaleCenterBar : ScaleBar
    {
        /// <summary>
        /// The centre row is added after the base constructor has added the scale row, so it always
        /// lays out below the scale.
        /// </summary>
        public ScaleCenterBar()
            : base()
        { m_center = AddVecBar(VecEntryControl.XYZLabels); }

        /// <summary>
        /// Centre information
        /// </summary>
        public Api.Vector3D Center
        {
            get { return m_center.Value; }
            set
            {
                // Switched to linear mode before the write, as for the rotation centre, because
                // this row holds a position.
                m_center.UpdateModeAs(VecEntryControl.eBarMode.Linear);
                m_center.Value = value;
            }
        }
        /// <summary>
        /// Safe access for entire centre control
        /// </summary>
        public VecEntryControl CenterControl
        { get { return m_center; } }

        private VecEntryControl m_center;
    }
}

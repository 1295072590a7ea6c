using PelvoTor.clr;
using PelvoTor.Gui;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.ToolkitWrappers;
namespace PelvoTor.CommonGUI {
	/// <summary>
	/// A bar that displays 3 edit controls (all captioned) plus a 'change rotation centre' button
	/// </summary>
	public class RotateBar : EntryControlBar {
		public RotateBar()
			: this(false) {
		}

		public RotateBar(bool capture)
			: base(NWString.GetResString("GenericGUI_Bar_Rotate"), capture) {
			// The three vector bars are created here; every accessor below dereferences them and
			// would throw if called before construction completes.
			Init();
		}

		# region Interface

		/// <summary>
		/// Localised unit for rotation values
		/// </summary>
		LcOaUnit.Angular m_angular_unit = LcOaUnit.Angular.eDEGREES;

		/// <summary>
		/// Gets an 'argument-injected' control based on the index (commonly used when calling inside an enumeration subclass)
		/// </summary>
		/// <param name="index">The index relative to the first member of generic rotate edit (rotate x/y/z))</param>
		/// <returns>The direct interface lock-based caption for x/y/z</returns>
		public ILogicalControl RotateFloatControlLabel(int index) {
			// The index is passed straight through, so it must be 0, 1 or 2 for x, y or z;
			// anything else throws from the collection.
			return m_rotate.Captions[index];
		}

		/// <summary>
		/// Gets an 'argument-injected' control based on the index (commonly used when calling inside an enumeration subclass)
		/// </summary>
		/// <param name="index">The index relative to the first member of generic rotate edit (rotate x/y/z))</param>
		/// <returns>The direct interface lock-based edit box for x/y/z</returns>
		public ILogicalControl RotateFloatControl(int index) {
			return m_rotate.Controls[index];
		}
		
		/// <summary>
		/// Gets an 'argument-injected' control based on the index (commonly used when calling inside an enumeration subclass)
		/// </summary>
		/// <returns>The direct interface lock-based edit box units label</returns>
		public ILogicalControl RotateUnitsControl {
			get { return m_rotate.UnitsLabel; }
		}
		/// <summary>
		/// Gets an 'argument-injected' control based on the index (commonly used when calling inside an enumeration subclass)
		/// </summary>
		/// <param name="index">The index relative to the first member of translate edit (translate x/y/z))</param>
		/// <returns>The direct interface lock-based caption for x/y/z</returns>
		public ILogicalControl CentreFloatControlLabel(int index) {
			return m_centre.Captions[index];
		}

		/// <summary>
		/// Gets an 'argument-injected' control based on the index (commonly used when calling inside an enumeration subclass)
		/// </summary>
		/// <param name="index">The index relative to the first member of translate edit (translate x/y/z))</param>
		/// <returns>The direct interface lock-based edit box for x/y/z</returns>
		public ILogicalControl CentreFloatControl(int index) {
			return m_centre.Controls[index];
		}

		/// <summary>
		/// Gets an 'argument-injected' control based on the index (commonly used when calling inside an enumeration subclass)
		/// </summary>
		/// <returns>The direct interface lock-based edit box units label</returns>
		public ILogicalControl CentreUnitsControl {
			get { return m_centre.UnitsLabel; }
		}

		/// <summary>
		/// Gets an 'argument-injected' control based on the index (commonly used when calling inside an enumeration subclass)
		/// </summary>
		/// <param name="index">The index relative to the first member of translate edit (translate x/y/z))</param>
		/// <returns>The direct interface lock-based caption for x/y/z</returns>
		public ILogicalControl AxisFloatControlLabel(int index) {
			return m_axis.Captions[index];
		}

		/// <summary>
		/// Gets an 'argument-injected' control based on the index (commonly used when calling inside an enumeration subclass)
		/// </summary>
		/// <param name="index">The index relative to the first member of translate edit (translate x/y/z))</param>
		/// <returns>The direct interface lock-based edit box for x/y/z</returns>
		public ILogicalControl AxisFloatControl(int index) {
			return m_axis.Controls[index];
		}

		/// <summary>
		/// Gets an 'argument-injected' control based on the index (commonly used when calling inside an enumeration subclass)
		/// </summary>
		/// <returns>The direct interface lock-based edit box units label</returns>
		public ILogicalControl AxisUnitsControl {
			get { return m_axis.UnitsLabel; }
		}

		// Actual set-up method
		private void Init() {
			// The order of AddVecBar calls fixes the on-screen order: rotation, then centre, then
			// axis.
			m_rotate = AddVecBar(VecEntryControl.XYZLabels);
			m_centre = AddVecBar(VecEntryControl.cXYZLabels);
			m_axis = AddVecBar(VecEntryControl.oXYZLabels);
		}

		# region Rotation

		/// <summary>
		/// Gets or sets the rotation angles
		/// </summary>
		public PelvoTor.clr.LcLVec3f Rotate {
			get { return m_rotate.Value; }
			set { m_rotate.Value = value; }
		}
		# endregion ///Rotation

		# region Centre

		/// <summary>
		/// Gets or sets the rotation centre (in current linear units)
		/// </summary>
		public PelvoTor.clr.LcLVec3f Centre {
			get { return m_centre.Value; }
			set { 
				// The centre bar is switched to linear mode before the value is written so that it
				// is shown with linear units, not the angular units of the rotation.
				m_centre.UpdateModeAs(VecEntryControl.eBarMode.Linear);
				m_centre.Value = value;
			}
		}

		/// <summary>
		/// Gets the current 'centre' object
		/// (exposed in this way in order to get at the linear property interface)
		/// </summary>
		public VecEntryControl CentreControl {
			get { return m_centre; }
		}

		# endregion ///Centre
		# region Axis

		/// <summary>
		/// Gets or sets the rotation axis
		/// </summary>
		public PelvoTor.clr.LcLVec3f Axis {
			get { return m_axis.Value; }
			set { m_axis.Value = value; }
		}

		/// <summary>
		/// Gets the current 'axis' object
		/// </summary>
		public VecEntryControl AxisControl {
			get { return m_axis; }
		}
		# endregion ///Axis

		/// <summary>
		/// If we're using linear captions, update the centre CTL to use the supplied units
		/// </summary>
		public void SetUnitsLinear(LcOaUnit.Linear unit) {
			// Only the centre takes linear units; rotation and axis are not changed by this call.
			m_centre.SetUnitsLinear(unit);
		}
		public void SetUnitsAngular(LcOaUnit.Angular unit) {
			// Angular units go to both the rotation and the axis bars, and are also kept here, so
			// the three stay consistent.
			m_angular_unit = unit;
			m_rotate.SetUnitsAngular(unit);
			m_axis.SetUnitsAngular(unit);
		}		
		# endregion //Interface

		# region members

		VecEntryControl m_rotate;
		VecEntryControl m_centre;
		VecEntryControl m_axis;

		# endregion
	}
}

using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;
using KeyEventArgs = System.Windows.Forms.KeyEventArgs;
using SystemBrushes = System.Drawing.SystemBrushes;
using DrawItemEventArgs = System.Windows.Forms.DrawItemEventArgs;
using DrawMode = System.Windows.Forms.DrawMode;
using DataGridViewCell = System.Windows.Forms.DataGridViewCell;
using DataGridViewSelectedCellCollection = System.Windows.Forms.DataGridViewSelectedCellCollection;
using DataGridView = System.Windows.Forms.DataGridView;
using DataGridViewCheckBoxColumn = System.Windows.Forms.DataGridViewCheckBoxColumn;
using DataGridViewCellEventArgs = System.Windows.Forms.DataGridViewCellEventArgs;
using DataGridViewCellCancelEventArgs = System.Windows.Forms.DataGridViewCellCancelEventArgs;
using DataGridViewCellValidatingEventArgs = System.Windows.Forms.DataGridViewCellValidatingEventArgs;
using DataGridViewComboBoxCell = System.Windows.Forms.DataGridViewComboBoxCell;
using DataGridViewComboBoxEditingControl = System.Windows.Forms.DataGridViewComboBoxEditingControl;
using DataGridViewComboBoxColumn = System.Windows.Forms.DataGridViewComboBoxColumn;
using DataGridViewColumnSortMode = System.Windows.Forms.DataGridViewColumnSortMode;
using DataGridViewAutoSizeColumnMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode;
using DataGridViewContentAlignment = System.Windows.Forms.DataGridViewContentAlignment;
using DataGridViewColumn = System.Windows.Forms.DataGridViewColumn;
using UserControl = System.Windows.Forms.UserControl;
using DataGridViewRow = System.Windows.Forms.DataGridViewRow;
using DataGridViewRowCollection = System.Windows.Forms.DataGridViewRowCollection;
using DataGridViewRowHeaderCell = System.Windows.Forms.DataGridViewRowHeaderCell;
using DataGridViewCellCollection = System.Windows.Forms.DataGridViewCellCollection;
using DataGridViewComboBoxCellDisplayStyle = System.Windows.Forms.DataGridViewComboBoxCellDisplayStyle;
using DataGridViewTriState = System.Windows.Forms.DataGridViewTriState;

using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Events;

namespace PelvoTor.CommonGUI
{
	/// <summary>
	/// Helpers for getting the paths and fragments out of a selection.
	/// </summary>
	public static class FragUtils
	{
		/// <summary>
		/// Resolves the selection against the given state first, then reads its paths.
		/// </summary>
		public static clr.LcOaPathLinkVector GetPaths(clr.LcOpFindSelection selection, clr.LcOpState state)
		{
			return GetPaths(selection.GetSelection(state));
		}

		public static clr.LcOaPathLinkVector GetPaths(clr.LcOpSelection selection)
		{
			return selection.GetPaths();
		}

		public static clr.LcOaFragPath GetFirstFragPath(clr.LcOpFindSelection selection, clr.LcOpState document)
		{
			return GetFirstFragPath(selection.GetSelection(document));
		}

		/// <summary>
		/// Returns the first fragment path of the first path in the selection, or null if there is none.
		/// </summary>
		public static clr.LcOaFragPath GetFirstFragPath(clr.LcOpSelection selection)
		{
			clr.LcOaPathLinkVector paths = GetPaths(selection);

			if (paths == null)
			{
				return null;
			}

			int num_paths = paths.Size();

			if (num_paths == 0)
			{
				return null;
			}

			// Whatever FindFirstFragPath gives is passed on, so the result can still be null when
			// the first path has no fragment path.
			clr.LcOaFragPath frag_path = paths.ItemAt(0).FindFirstFragPath();
			return frag_path;
		}

		/// <summary>
		/// Returns the first fragment of the fragment path, or null if there is none.
		/// </summary>
		public static clr.LcOaFragment GetFirstFrag(clr.LcOaFragPath fragpath)
		{
			if (fragpath == null)
			{
				return null;
			}

			if (fragpath.GetNumFragments() == 0)
			{
				return null;
			}

			return fragpath.GetFragment(0);
		}
	}

	/// <summary>
	/// This control is like a standard slider bar, but allows a value to be set by another
	/// control within the same control (see class TransparencyControl, for example).
	/// </summary>
	public class TransparencyBar : SliderBar
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public TransparencyBar()
			: base(Gui.NWString.GetResString("GenericGUI_Bar_Transparency"))
		{
		}
	}

	/// <summary>
	/// A control which allows the user to pick a suitable angle.
	/// Just for convenience really.
	/// </summary>
	public class AngleBar : EntryControlBar
	{
		private SingleFloatControl m_angle;

		/// <summary>
		/// Both constructors use the transparency caption string; the parameterless one passes true
		/// for capture.
		/// </summary>
		public AngleBar()
			: base(Gui.NWString.GetResString("GenericGUI_Bar_Transparency"), true)
		{
			Init();
		}

		public AngleBar(bool capture)
			: base(Gui.NWString.GetResString("GenericGUI_Bar_Transparency"), capture)
		{
			Init();
		}

		public Gui.Interface.ILogicalControl FloatControl
		{
			get { return m_angle.InnerControl; }
		}

		public Gui.Interface.ILogicalControl UnitsControl
		{
			get { return m_angle.UnitsControl; }
		}

		/// <summary>
		/// The float control is added both as a child and as the bar's entry, so it is laid out and
		/// drives the bar.
		/// </summary>
		private void Init()
		{
			m_angle = new SingleFloatControl();

			AddControl(m_angle);
			AddBar(m_angle);
		}

		/// <summary>
		/// Represents the value that the angle selector will have.  An angle selector will select the angle
		/// in accordance with the current default units (in which angles are displayed - default is degrees,
		/// but the user may change this).
		/// </summary>
		public double Value
		{
			get
			{
				double ret = m_angle.Value;

				clr.LcOaUnit.Angular pref_units = clr.LcOaUnitProps.GetAngularUnitPref();

				if (pref_units != clr.LcOaUnit.Angular.eRadians)
				{
					ret = clr.LcOaUnit.Convert(
						ret, clr.LcOaUnit.Angular.eDegrees, clr.LcOaUnit.Angular.eRadians);
				}
				return ret;
			}
			// The unit label is refreshed on every set, so a change of preferred unit shows on the
			// next assignment.
			set
			{
				System.String angular;

				clr.LcOaUnit.Angular pref_units = clr.LcOaUnitProps.GetAngularUnitPref();

				clr.LcOaUnit.GetUnitAbbreviation(
					pref_units, clr.LcOaUnitProps.GetAngularFormatPref(), out angular);

				m_angle.Label = angular;

				// A value of Math.PI shows as 180 when the preference is not radians.
				if (pref_units != clr.LcOaUnit.Angular.eRadians)
				{
					value = clr.LcOaUnit.Convert(
						value, clr.LcOaUnit.Angular.eRadians, clr.LcOaUnit.Angular.eDegrees);
				}

				m_angle.Value = value;
			}
		}
	}
}

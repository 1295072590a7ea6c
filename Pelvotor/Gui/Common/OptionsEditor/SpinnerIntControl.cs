/*
 * Edits an integer option through a numeric spinner. Refresh shows the value and, when the parent
 * set reports a range, stores it in m_min and m_max and applies it to the spinner. When display
 * units were given, Refresh also rewrites the label with a unit suffix. Each spinner change and
 * each focus commit goes through Commit, which clamps to the stored range and submits through the
 * ChangeManager. A rejected submission marks this handle invalid.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Logic;
using System.Drawing;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
	using PelvoTor.clr;
	public class SpinnerIntControl : OptionDataHandle<LogNumericSpin>, IFocusedControl
	{
		/// <summary>
		/// The full int range applies until a Refresh finds a range on the parent set.
		/// </summary>
		int m_max = int.MaxValue;
		int m_min = int.MinValue;
		string m_display_units = "";

		public SpinnerIntControl(Option data, CreateSettings settings) : base(data, settings)
		{
			MakeFocusable(this);
			LogNumericSpin base_control = MyControl;
			base_control.Size = new Size(IntControl.MaxIntTextWidth, base_control.Size.Height);
			base_control.ValueChanged += new DoubleValueChangedArgs.Handler(Spinner_ValueChanged);
		}
		public SpinnerIntControl(Option data, CreateSettings settings, string displayUnits) : this(data, settings)
		{
			m_display_units = displayUnits;
		}

		public override bool ShouldStretch()
		{
			return false;
		}

		public override void Refresh(CreateSettings settings, RefreshState stateSettings)
		{
			LcUOptionSet parentSet = Option.GetParentSet(settings.Lock);
			int newVal = Option.GetAsData(settings.Lock, stateSettings).ToInt32();
			MyControl.Value = newVal;
			VariantData min = new VariantData();
			VariantData max = new VariantData();
			if (parentSet.GetRange(Option.Index, min, max))
			{
				m_min = min.ToInt32();
				m_max = max.ToInt32();
				MyControl.SetRange(m_min, m_max, 1.0, 0);
			}
			// The label is rewritten only when the caller passed state to receive it.
			if (!string.IsNullOrEmpty(m_display_units) && stateSettings != null)
			{
				string unit_suffix = Application.Resources.GetStringSafe("RoamerGUI_UnitSuffix");
				unit_suffix = string.Format(unit_suffix, m_display_units);
				stateSettings.Label = Option.GetUserName(settings.Lock) + " " + unit_suffix;
			}
		}

		#region IFocusedControl Members

		bool IFocusedControl.CommitSelection()
		{
			return Commit((int)MyControl.Value);
		}

		#endregion

		/// <summary>
		/// Clamps val into [lowBound, highBound] before submitting; for example, 150 with bounds
		/// 0..100 submits 100. Returns the result of SetDataAt.
		/// </summary>
		public static bool Submit(Option opt, ChangeManager manager, int val, LogControl control, LcUOptionLock olock, int lowBound,
			int highBound)
		{
			bool changedSubmitted = false;
			VariantData vd = opt.GetAsData(olock);
			if (val > highBound)
			{
				val = highBound;
			}
			else if (val < lowBound)
			{
				val = lowBound;
			}
			vd = VariantData.FromInt32(val);
			changedSubmitted = manager.SetDataAt(opt, vd, control);
			return changedSubmitted;
		}

		protected bool Commit(int value)
		{
			// A fresh lock is made for the write and disposed when the submission ends.
			using (LcUOptionLock writeLock = new LcUOptionLock())
			{
				bool can_commit = Submit(Option, ChangeManager, value, Control, writeLock, m_min, m_max);
				ChangeManager.SetIsInvalid(this, !can_commit);
				return can_commit;
			}
		}

		private void Spinner_ValueChanged(double newValue)
		{
			// The cast truncates the spinner's double, so 3.7 becomes 3.
			Commit((int)newValue);
		}
	}
}

using System;
using PelvoTor.clr;
using PelvoTor.CommonGUI.OptionsEditor;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Logic;
using PelvoTor.CommonGUI;

namespace PelvoTor.CommonGUI.OptionsEditor {
	public class SpinnerIntControl : OptionDataHandle<LogNumericSpin>, IFocusedControl {

		public SpinnerIntControl(Option data, CreateSettings settings)
			: base(data, settings) {
			MakeFocusable(this);
			LogNumericSpin ctrl = MyControl;
			// Width is fixed to the integer text width; ShouldStretch returning false keeps layout
			// from widening it.
			ctrl.Size = new System.Drawing.Size(IntControl.MaxIntTextWidth, ctrl.Size.Height);
			ctrl.ValueChanged += new PelvoTor.Gui.Events.DoubleValueChangedArgs.Handler(this.Spinner_ValueChanged);
		}

		# region OptionControlHandle overrides

		/// <summary>
		/// The spinner keeps its fixed width
		/// </summary>
		public override bool ShouldStretch() {
			return false;
		}

		/// <summary>
		/// Refresh the state of the control
		/// </summary>
		public override void Refresh(CreateSettings settings, RefreshState stateSettings) {
			LcUOptionSet parentSet = this.Option.GetParentSet(settings.Lock);
			int selectedval = this.Option.GetAsData(settings.Lock, stateSettings).GetSafeInt32();
			this.MyControl.Value = selectedval;
			LcUData minData = new LcUData();
			LcUData maxData = new LcUData();
			// The range is only updated when the parent set reports one; otherwise the previous
			// bounds, initially the full int range, stay in force for Commit.
			if(parentSet.GetRange(this.Option.Index, minData, maxData)) {
				m_min = minData.GetSafeInt32();
				m_max = maxData.GetSafeInt32();
				MyControl.SetRange(m_min, m_max, 1, 0);
			}
		}

		/// <summary>
		/// Implementation of IFocusedControl.CommitSelection
		/// Emulates the 'select on focus' behaviour of integer value controls
		/// </summary>
		bool IFocusedControl.CommitSelection() {
			return this.Commit((int)MyControl.Value);
		}

		/// <summary>
		/// Submits a new value for the option set to the change manager, automatically limiting to the range provided
		/// </summary>
		public static bool Submit(Option opt, ChangeManager manager, int val, LcUOptionLock olock, int lowBound, int highBound) {
			bool found = false;

			LcUData data = opt.GetAsData(olock);

			// Out-of-range values are clamped, not rejected. Example: bounds 0 to 10 and val 15
			// submits 10, val -3 submits 0.
			if(val > highBound)
				val = highBound;
			else if(val < lowBound)
				val = lowBound;

			data.SetInt32(val);
			found = manager.SetDataAt(opt, data);
			return found;
		}

		/// <summary>
		/// Submits a new value for the option set to the change manager
		/// </summary>
		protected bool Commit(int value) {
			using(LcUOptionLock olock = new LcUOptionLock()) {
				bool done = SpinnerIntControl.Submit(this.Option, this.ChangeManager, value, (LcUOptionLock)olock, m_min, m_max);
				// A failed submit marks this control invalid; a later successful one clears the
				// mark.
				this.ChangeManager.SetIsInvalid(this, !done);
				return done;
			}
		}

		private void Spinner_ValueChanged(double newValue) {
			// The spinner reports a double; the cast truncates towards zero before clamping.
			Commit((int)newValue);
		}
		# endregion
		int m_min = int.MinValue;
		int m_max = int.MaxValue;
	}

}

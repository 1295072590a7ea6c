/*
 * Edits a date-time option: Refresh copies the option's value into the picker. Each picker change
 * is submitted through the ChangeManager, and a failed submission marks this handle invalid.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Logic;
using System;
namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
	public class TimeControl : OptionDataHandle<LogDateTimePicker>
	{
		public TimeControl(Option data, CreateSettings settings) : base(data, settings)
		{
			MyControl.ValueChanged += MyControl_ValueChanged;
		}
		public override bool ShouldStretch()
		{
			return false;
		}
		public override void Refresh(CreateSettings settings, RefreshState stateSettings)
		{
			VariantData vd = Option.GetAsData(settings.Lock, stateSettings);
			DateTime value = vd.ToDateTime();
			MyControl.Value = value;
		}

		private void MyControl_ValueChanged(object sender, EventArgs e)
		{
			DateTime new_value = MyControl.Value;
			VariantData vd = VariantData.FromDateTime(new_value);
			// Submits on each change; this class does not implement IFocusedControl, so there is
			// no separate focus commit.
			bool changedSubmitted = ChangeManager.SetDataAt(Option, vd, Control);
			ChangeManager.SetIsInvalid(this, !changedSubmitted);
		}
	}
}

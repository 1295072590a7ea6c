/*
 * Binds an option to a two-state checkbox. Refresh reads the option as a boolean and sets the
 * check state, while user toggles are written back as a boolean through SetData.
 */
using PelvoTor.Gui;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Events;
using PelvoTor.Gui.Logic;
using PelvoTor.clr;

namespace PelvoTor.CommonGUI.OptionsEditor
{
	// a handle that manages a checkbox
	public class BoolHandle : OptionDataHandle<LogCheckBox>
	{
		public BoolHandle( Option data, CreateSettings settings )
			: base( data, settings )
		{
			MyControl.TriState = false;
			MyControl.CheckStateEvent += new CheckArgs.Handler(MyControl_CheckStateEvent);
		}

		public override void Refresh( CreateSettings settings, RefreshState stateSettings )
		{
			// Raised while the check state is set from the option, so the state-change event it
			// fires is not written back as a user edit.
			m_is_refreshing = true;
			bool data = this.Option.GetAsData( settings.Lock, stateSettings ).GetSafeBoolean();
			MyControl.CheckState = (data ? NWCheckState.ON : NWCheckState.OFF);
			m_is_refreshing = false;
		}
		public override bool ShouldStretch()
		{
			return false;
		}


		private bool m_is_refreshing;

		private void MyControl_CheckStateEvent( NWCheckState newState )
		{
			// Only changes made by the user reach SetData.
			if ( !m_is_refreshing )
			{
				LcUData data = new LcUData();
				data.SetBoolean( newState == NWCheckState.ON );
				SetData( data );
			}
		}
	}
}

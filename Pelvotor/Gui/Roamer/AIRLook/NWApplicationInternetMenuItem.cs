using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{
	/// <summary>
	/// Control disabling custom button, that instead of Enabled property
	/// uses CanExecute() method.
	/// </summary>
	public class NWApplicationInternetMenuItem : NWApplicationMenuItem
	{
		/// <summary>
		/// Checks if this control can execute.
		/// </summary>
		/// <param name="parameter">parameter</param>
		/// <returns>true if control can execute</returns>
		public override bool CanExecute(object parameter)
		{
			// Both internet switches are checked before the base check, so either one turning on
			// disables the item whatever the base says.
			return !DarkSky.ShouldDisableInternetConnectivity() && !DarkSky.ShouldDisableInternetWrites() && base.CanExecute(parameter);
		}

		/// <summary>
		/// Execute received parameter.
		///
		/// In case of internet writes or connectivity disabled directly returns
		/// without doing anything.
		/// </summary>
		/// <param name="parameter">parameter</param>
		public override void Execute(object parameter)
		{
			// Checked again here because Execute can be reached without CanExecute having been
			// consulted just before.
			if (!DarkSky.ShouldDisableInternetConnectivity() && !DarkSky.ShouldDisableInternetWrites())
			{
				base.Execute(parameter);
			}
		}
	}
}

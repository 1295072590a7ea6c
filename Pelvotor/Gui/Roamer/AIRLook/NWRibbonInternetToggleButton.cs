using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{
	/// <summary>
	/// Control disabling custom button, that instead of IsEnabled property
	/// uses CanExecute() method.
	/// </summary>
	public class NWRibbonInternetToggleButton : NWRibbonToggleButton
	{
		/// <summary>
		/// Checks if this control can execute.
		/// </summary>
		/// <param name="parameter">parameter</param>
		/// <returns>true if control can execute</returns>
		public override bool CanExecute(object parameter)
		{
			// Either switch disables the toggle; the base check only runs when both are off.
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
			// Repeats the guard so the toggle state is not changed while internet access or writes
			// are off.
			if (!DarkSky.ShouldDisableInternetConnectivity() && !DarkSky.ShouldDisableInternetWrites())
			{
				base.Execute(parameter);
			}
		}
	}
}

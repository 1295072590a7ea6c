using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{
	/// <summary>
	/// Control disabling custom button, that instead of Enabled property
	/// uses CanExecute() method.
	/// </summary>
	public class NWRibbonTextBoxStyleInternetButton : NWRibbonTextBoxStyleButton
	{
		/// <summary>
		/// Checks if this control can execute.
		/// </summary>
		/// <param name="parameter">parameter</param>
		/// <returns>true if control can execute</returns>
		public override bool CanExecute(object parameter)
		{
			// Unlike the other internet buttons, this one also writes IsEnabled, so the visible
			// state changes each time CanExecute is asked.
			IsEnabled = !DarkSky.ShouldDisableInternetConnectivity() && !DarkSky.ShouldDisableInternetWrites();
			return IsEnabled && base.CanExecute(parameter);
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
			// Checked again because Execute can be reached without a fresh CanExecute call.
			if (!DarkSky.ShouldDisableInternetConnectivity() && !DarkSky.ShouldDisableInternetWrites())
			{
				base.Execute(parameter);
			}
		}
	}
}

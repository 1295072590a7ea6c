/*
 * Menu item that runs only when DarkSkyUI allows downloads: enablement uses the non-waiting check,
 * while Execute uses the waiting check and does nothing if it fails.
 */
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{
    public class NWApplicationInternetDownloadMenuItem : NWApplicationMenuItem
    {
        public NWApplicationInternetDownloadMenuItem()
            : base()
        {
        }

        /// <summary>
        /// Both checks must pass, and the download check runs first; base.CanExecute isn't called
        /// when downloads are refused.
        /// </summary>
        public override bool CanExecute(object parameter)
        {
            return DarkSkyUI.AllowDownloads_NoWait() && base.CanExecute(parameter);
        }

        public override void Execute(object parameter)
        {
            if (DarkSkyUI.AllowDownloads_Wait())
                base.Execute(parameter);
        }
    }
}

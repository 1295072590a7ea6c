/*
 * Upload counterpart of the download menu item, gated by DarkSkyUI's upload checks: non-waiting
 * for enablement, waiting before Execute runs.
 */
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{
    public class NWApplicationInternetUploadMenuItem : NWApplicationMenuItem
    {
        public NWApplicationInternetUploadMenuItem()
            : base()
        {
        }

        public override bool CanExecute(object parameter)
        {
            return DarkSkyUI.AllowUploads_NoWait() && base.CanExecute(parameter);
        }

        /// <summary>
        /// A refusal from the waiting check makes the click do nothing, even though CanExecute may
        /// have returned true earlier.
        /// </summary>
        public override void Execute(object parameter)
        {
            if (DarkSkyUI.AllowUploads_Wait())
                base.Execute(parameter);
        }
    }
}

using Autodesk.Pelvotor.SfStrings;
using Syncfusion.Licensing;
using Syncfusion.Windows.Controls;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    /// Class to encaps/licence syncfusion and the controls used
    /// </summary>
    public static class SyncfusionInt
    {
        /// <summary>
        /// Initialises the license used for the Syncfusion controls and database facilities
        /// </summary>
        public static void InitialiseLicense()
        {
            // Must run before any Syncfusion control is created; WPFApp calls it first in its
            // constructor.
            SyncfusionLicenseProvider.RegisterLicense("YOUR-SYNCFUSION-LICENSE-KEY");
        }

        /// <summary>
        /// Initialises the strings used in this gui element
        /// </summary>
        public static void InitialiseStrings()
        {
            // Also called from the WPFApp constructor, before InitializeComponent.
            Localization.Initialise();
        }
    }
}

using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Roamer.UI.PropsPanel
{
    /// <summary>
    /// Property representing a URI
    /// </summary>
    public class UriProperty : StringProperty
    {
        public System.Uri Link
        {
            get;
            set;
        }

        public UriProperty(string value) : base(value)
        {
            // System.Uri throws UriFormatException for a relative or malformed string, so
            // construction fails instead of leaving Link null.
            Link = new Uri(value);
        }

        /// <summary>
        /// If this becomes false, the link download is disabled
        /// </summary>
        public bool IsEnabled => DarkSkyUI.AllowDownloads_NoWait();
    }
}

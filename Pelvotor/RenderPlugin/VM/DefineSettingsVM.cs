/*
 * Declares the location dialog's choices for showing a coordinate: degrees-minutes-seconds or
 * decimal notation, and the hemisphere for latitude and for longitude. Each member carries a
 * display attribute whose string is a resource key for its label.
 */
using System;
using System.Windows;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;


namespace Autodesk.Pelvotor.RenderPlugin.VM
{    
    #region LocationEnums

    /// <summary>
    /// Chooses the notation in which a latitude or longitude is written.
    /// </summary>
    public enum LatLngType
    {
        // Degree   0°0'0"
        [View.Display("LocationDialog.LatLngGroup.DegreeView")]
        Degree,

        // Decimal  0.0000°
        [View.Display("LocationDialog.LatLngGroup.DecimalView")]
        Decimal,
    };

    /// <summary>
    /// Hemisphere of a latitude value, kept apart from the magnitude.
    /// </summary>
    public enum LatDirection
    {
        // South    27°34'52.71"S   -7.556158
        [View.Display("LocationDialog.LatLngGroup.Latitude.South")]
        South,

        // North    27°34'52.71"N   7.556158
        [View.Display("LocationDialog.LatLngGroup.Latitude.North")]
        North,
    };

    /// <summary>
    /// Hemisphere of a longitude value, kept apart from the magnitude.
    /// </summary>
    public enum LngDirection
    {
        //East	48°34'12.44"E	48.57012
        //West	98°34'12.44"W	-98.57012    
        [View.Display("LocationDialog.LatLngGroup.Longitude.East")]
        East,
        [View.Display("LocationDialog.LatLngGroup.Longitude.West")]
        West,
    };
    #endregion
}

namespace Autodesk.Pelvotor.Gui.Interface
{
    /// <summary>
    /// Describes the the engineering units a command represents or converts.
    /// </summary>
    public enum UnitType
    {
        /// <summary>
        /// The units are some non-engineering unit.
        /// </summary>
        None,
        /// <summary>
        /// The units are as defined by Autodesk.Pelvotor.Api.LinearUnits.
        /// </summary>
        Linear,
        /// <summary>
        /// The units are as defined by Autodesk.Pelvotor.Api.AngularUnits.
        /// </summary>
        Angular
    }
}

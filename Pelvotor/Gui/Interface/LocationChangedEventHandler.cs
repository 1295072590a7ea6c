namespace Autodesk.Pelvotor.Gui.Interface
{

    /// <summary>
    /// A managed delegate that processes the LocationChanged event of Merlin controls.
    /// </summary>
    public delegate void LocationChangedEventHandler(object sender, LocationChangedEventArgs e);
}

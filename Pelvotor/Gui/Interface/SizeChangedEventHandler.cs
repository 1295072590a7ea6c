namespace Autodesk.Pelvotor.Gui.Interface
{

    /// <summary>
    /// A managed delegate that processes the SizeChanged event of Merlin controls.
    /// </summary>
    public delegate void SizeChangedEventHandler(object sender, SizeChangedEventArgs e);

}

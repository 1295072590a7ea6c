namespace Autodesk.Pelvotor.Gui.Interface
{
    /// <summary>
    /// A managed delegate that processes the OverrideHelp event of Merlin commands.
    /// </summary>
    public delegate void OverrideHelpHandler(IHelp sender, OverrideHelpArgs e);

}

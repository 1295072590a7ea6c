namespace Autodesk.Pelvotor.Gui.Interface
{
    /// <summary>
    /// A reference to a command within a command container's structure (a toolbar, menu or popup
    /// entry), identified by the command's Id.
    /// </summary>
    public interface ICommandRefDefinition : ICommandStructureElement
    {
    }
}

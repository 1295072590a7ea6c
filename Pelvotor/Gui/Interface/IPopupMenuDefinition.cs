namespace Autodesk.Pelvotor.Gui.Interface
{
    /// <summary>
    /// Represents a reference to a popup menu passed to a container definition.
    /// </summary>
    public interface IPopupMenuDefinition : ICommandRefDefinition, ICommandStructureElement, ICommandContainerDefinition
    {
		/// <summary>
		///Path (relative or absolute) to an image file used to represent the context menu.
		/// </summary>
		string Icon { get; set; }

        /// <summary>
        /// Accelerator key for this popup menu.
        /// </summary>
        char Accelerator { get; set; }
    }
}

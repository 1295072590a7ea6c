namespace Autodesk.Pelvotor.Gui.Interface {
    /// <summary>
    /// Defines popup menu.
    /// </summary>
    public interface IPopupMenuLayout : IPopupMenuDefinition, ICommandRefDefinition, ICommandContainerDefinition, ICommandStructureElement {
        /// <summary>
        /// has a button with arrow.
        /// </summary>
        ButtonMenuStyle ButtonMenu {
            // ButtonMenu sets how the popup appears as a button; None means it has no button.
            get;
            set;
        }

        /// <summary>
        /// Should menu customization be allowed.
        /// </summary>
        bool AllowCustomize {
            get;
            set;
        }
    }
}

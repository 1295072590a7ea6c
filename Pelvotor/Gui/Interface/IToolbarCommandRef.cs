namespace Autodesk.Pelvotor.Gui.Interface {
    /// <summary>
    /// Defines a reference to a command.
    /// </summary>
    public interface IToolbarCommandRef : ICommandRefDefinition, ICommandStructureElement {
        /// <summary>
        /// Text input that if a comment and not the asssigned text.
        /// </summary>
        string CustomText {
            // When set, CustomText replaces the command's own text for this one reference.
            get;
            set;
        }

        /// <summary>
        /// Controller for this command.
        /// </summary>
        string ControlClass {
            get;
            set;
        }

        /// <summary>
        /// Controller type of this command.
        /// </summary>
        ControlCommandType ControlType {
            get;
            set;
        }

        /// <summary>
        /// How command is styled on screen.
        /// </summary>
        NWCommandStyle CustomStyle {
            // Default leaves the display style to the command itself.
            get;
            set;
        }

        /// <summary>
        /// Whether this command is customizable by user.
        /// </summary>
        bool AllowCustomize {
            get;
            set;
        }
    }
}

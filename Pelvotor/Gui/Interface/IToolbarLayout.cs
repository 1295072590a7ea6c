namespace Autodesk.Pelvotor.Gui.Interface {
    /// <summary>
    /// A full description of a layout: options plus popup menus and command bars keyed by Id.
    /// </summary>
    public interface IToolbarLayout {
        /// <summary>
        /// Options <see cref="ICommandOptions"/> retrieval.
        /// </summary>
        ICommandOptions Options {
            get;
        }

        /// <summary>
        /// Popup list retrieval.
        /// </summary>
        PopupMenuCollection PopupList {
            get;
        }

        /// <summary>
        /// Command bar retrieval.
        /// </summary>
        CommandBarCollection CommandBarList {
            get;
        }

        /// <summary>
        /// Add to command list.
        /// </summary>
        /// <param name="commandLayout">The command layout.</param>
        void Add(ref IToolbarLayout commandLayout);

        /// <summary>
        /// Update the command layout to customized one.
        /// </summary>
        /// <param name="baselineCommandLayout">The customized baseline command layout.</param>
        void UpdateCustomLayout(ref IToolbarLayout baselineCommandLayout);

        /// <summary>
        /// Get the command bar by identifier.
        /// </summary>
        /// <param name="Id">Identifier.</param>
        /// <returns>What CommandBar.</returns>
        ICommandBarLayout GetCommandBar(string Id);

        /// <summary>
        /// Get the popup menu by identifier.
        /// </summary>
        /// <param name="Id">Identifier.</param>
        /// <returns>What PopupMenu.</returns>
        IPopupMenuLayout GetPopupMenu(string Id);

        /// <summary>
        /// Remove menu/command bar by identifier.
        /// </summary>
        /// <param name="Id">Identifier.</param>
        void RemoveDefinition(string Id);
    }
}

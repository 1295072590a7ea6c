using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Interface
{
    /// <summary>
    /// A popup menu containing Merlin commands
    /// </summary>
    public interface IPopupMenu : IBaseCommand, IHelp
    {
		/// <summary>
		///Path (relative or absolute) to an image file used to represent the context menu.
		/// </summary>
		string Icon { get; set; }

        /// <summary>
        /// Gets or sets the accelerator key for this popup menu.
        /// </summary>
        char Accelerator { get; set; }

        /// <summary>
        /// Gets an an enumerable of the commands contained in this popup.
        /// </summary>
        System.Collections.Generic.IEnumerable<IBaseCommand> Commands { get; }

        /// <summary>
        /// Shows this popup menu with the top left corner in the specified position. 
        /// </summary>
        /// <param name="screenPos">Desktop position of the top left corner of the popup.</param>
        /// <param name="title">Title</param>
        void ShowPopupMenu(System.Drawing.Point screenPos, string title);

        /// <summary>
        /// Shows this popup menu with the top left corner in the specified position, optionally moving the mouse cursor to the middle of the popup. 
        /// </summary>
        /// <param name="screenPos">Desktop position of the top left corner of the popup.</param>
        /// <param name="title">Title</param>
        /// <param name="snapCursor">If true the mouse cursor automatically moves to the middle of the popup. Defaults to true.</param>
        void ShowPopupMenu(System.Drawing.Point screenPos, string title, bool snapCursor);

        /// <summary>
        /// Shows this popup menu with the top left corner in the specified position and returns the title of the command the user selected.
        /// </summary>
        /// <param name="screenPos">Desktop position of the top left corner of the popup.</param>
        /// <param name="title">Title</param>
        string TrackPopupMenu(System.Drawing.Point screenPos, string title);

        /// <summary>
        /// Gets a reference to the command at the specifed position.
        /// </summary>
        /// <param name="screenPos">Desktop position</param>
        /// <returns>Reference to the command at the position</returns>
        IBaseCommand CommandAt(System.Drawing.Point screenPos);

        /// <summary>
        /// Shows contextual help within the application for the currently highlighted item in the context menu.
        /// </summary>
        /// <returns>True if the help for the topic was shown, false if contextual help was not available for some reason.</returns>
        bool ShowContextMenuHelp();
    }
}

namespace Autodesk.Pelvotor.Gui.Interface
{
    /// <summary>
    /// What every logical command (toggle, execute, string, int, float, color, combo, tree combo
    /// and popup menu commands) offers its callers: its id, texts and state, and help.
    /// </summary>
    public interface IBaseCommand : IHelp
    {
        /// <summary>
        /// The command's unique id, the key the command manager finds it by.
        /// </summary>
        string CommandId { get; }

        /// <summary>
        /// The command's name as shown in menus and on buttons.
        /// </summary>
        string Text { get; }

        /// <summary>
        /// Text to show in place of Text; empty when Text is shown.
        /// </summary>
        string DisplayText { get; }

        string ToolTip { get; }

        bool Enabled { get; }

        bool Visible { get; }
    }
}

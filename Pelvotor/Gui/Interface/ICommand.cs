/*
 * Declares a command contract that extends IBaseCommand and IHelp with execution, toggle state, a
 * shortcut and an icon.
 */
namespace Autodesk.Pelvotor.Gui.Interface
{
    public interface ICommand : IBaseCommand, IHelp
    {
        void Execute(object parameter);
        /// <summary>
        /// Returns availability and reports a toggled state through toggledOn.
        /// </summary>
        bool CanExecute(object parameter, out bool toggledOn);
        bool Toggles { get; }
        bool On { get; }
        NWShortcut Shortcut { get; }
        string Icon { get; }
    }
}

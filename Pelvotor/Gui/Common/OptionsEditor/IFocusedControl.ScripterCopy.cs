namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    /// <summary>
    /// Editor controls can implement this interface to enable other components to ask them if they should
    /// process particular commands such as the selection of an object.
    /// 
    /// The object can also override this to perform actions before such a command occurs.
    /// </summary>
    public interface IFocusedControl
    {
        /// <summary>
        /// Sets the object to override the calling of commands
        /// </summary>
        bool CommitSelection();
    }
}

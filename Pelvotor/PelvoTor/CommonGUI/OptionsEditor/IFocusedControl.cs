/*
 * Contract for a control that can commit its current selection.
 */
namespace PelvoTor.CommonGUI.OptionsEditor
{
    public interface IFocusedControl
    {
        bool CommitSelection();
    }
}

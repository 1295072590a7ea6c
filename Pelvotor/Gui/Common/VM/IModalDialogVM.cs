/*
 * Base for modal dialog view models, told when the dialog is showing.
 */
using System.Windows;

namespace Autodesk.Pelvotor.Gui.Common.VM
{
    public interface IModalDialogVM : IBaseVM
    {
        void OnDialogShowing(object param);
    }
}

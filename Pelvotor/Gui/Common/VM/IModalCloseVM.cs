/*
 * Modal dialog view model that is notified when its dialog closes.
 */
using System.Windows;

namespace Autodesk.Pelvotor.Gui.Common.VM
{
    public interface IModalCloseVM : IModalDialogVM
    {
        void OnDialogClosed(object param);
    }
}

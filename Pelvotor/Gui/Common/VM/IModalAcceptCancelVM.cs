/*
 * Modal dialog view model with accept and cancel; IsAcceptingEnabledChanged signals that
 * IsAcceptingEnabled should be asked again.
 */
using System;
using System.Windows;

namespace Autodesk.Pelvotor.Gui.Common.VM
{
    public interface IModalAcceptCancelVM : IModalDialogVM
    {
        void OnDialogAccepted(object param);

        bool IsAcceptingEnabled(object param);

        event EventHandler<EventArgs> IsAcceptingEnabledChanged;

        void OnDialogCancelled(object param);
    }
}

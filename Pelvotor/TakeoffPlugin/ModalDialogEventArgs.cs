/*
 * Pairs a ModalDialogHost with an arbitrary parameter object for ItemCatalogShowModalDialogEvent.
 * Both are set once in the constructor, and neither is checked for null.
 */
using System;
using Autodesk.Pelvotor.Gui.Common.View;

namespace Autodesk.Pelvotor.TakeoffPlugin
{
    public class ModalDialogEventArgs:EventArgs
    {
        public ModalDialogEventArgs(ModalDialogHost dialog_host,object param)
        {
            DialogHost = dialog_host;
            Parameter = param;
        }

        public ModalDialogHost DialogHost { get; private set; }

        public object Parameter { get; private set; }
    }
}

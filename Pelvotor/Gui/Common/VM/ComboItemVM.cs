/*
 * Plain data holder for one combo entry: the text to show and an optional image path, filled in by
 * the combo command wrapper.
 */
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Api.Interop.Gui;
using Microsoft.Practices.Prism.Commands;

namespace Autodesk.Pelvotor.Gui.Common.VM {
    public class ComboItemVM {
        public string Text { get; internal set; }
        public string ImageUri { get; internal set; }
    }
}

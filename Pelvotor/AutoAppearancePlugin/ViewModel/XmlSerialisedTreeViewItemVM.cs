/*
 * Holds a display name and saved item identifier for a tree view entry, on top of the BaseVM
 * identity string, which defaults to the class name when none is given.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Factory;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.AutoAppearancePlugin.ViewModel
{
    public class XmlSerialisedTreeViewItemVM : Gui.Common.VM.BaseVM
    {
        public XmlSerialisedTreeViewItemVM(): base("XmlSerialisedTreeViewItemVM"){}
        public XmlSerialisedTreeViewItemVM(string id) : base(id) { }
        public String Name { get; set; }

        public String SavedItemId { get; set; }
    }
}

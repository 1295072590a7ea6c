// The program's own missing class Autodesk.Pelvotor.RenderPlugin.VM.PropertyCategoryVM (no file held
// it; 010's classes of that kind are another panel's), written from its callers (the light view
// model): a named group of a light's properties in the lights tab's property grid.
using System.Collections.ObjectModel;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.RenderPlugin.VM
{
    public class PropertyCategoryVM : BaseVM
    {
        public PropertyCategoryVM(string name)
            : base("PropertyCategoryVM")
        {
            Name = name;
            Properties = new ObservableCollection<PropertyVM>();
        }

        public string Name { get; private set; }

        public ObservableCollection<PropertyVM> Properties { get; private set; }
    }
}

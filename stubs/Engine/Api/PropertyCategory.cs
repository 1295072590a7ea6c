// Engine stand-in: Autodesk.Pelvotor.Api.PropertyCategory, a category of a model item's properties
// (its internal and display name) and the properties in it.
namespace Autodesk.Pelvotor.Api
{
    public partial class PropertyCategory
    {
        public PropertyCategory(string name, string displayName)
        {
            CombinedName = new NamedConstant(name, displayName);
            Properties = new DataPropertyCollection();
        }

        public NamedConstant CombinedName { get; private set; }
        public string Name { get { return CombinedName.Name; } }
        public string DisplayName { get { return CombinedName.DisplayName; } }
        public DataPropertyCollection Properties { get; private set; }
    }
}

// Engine stand-in: Autodesk.Pelvotor.Api.DataProperty, one property of a model item: its internal and
// display name and its value.
namespace Autodesk.Pelvotor.Api
{
    public partial class DataProperty
    {
        public DataProperty(string name, string displayName, VariantData value)
        {
            CombinedName = new NamedConstant(name, displayName);
            Value = value;
        }

        public NamedConstant CombinedName { get; private set; }
        public string Name { get { return CombinedName.Name; } }
        public string DisplayName { get { return CombinedName.DisplayName; } }
        public VariantData Value { get; private set; }
    }
}

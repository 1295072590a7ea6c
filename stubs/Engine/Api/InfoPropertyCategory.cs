// Host API stand-in: Autodesk.Pelvotor.Api.InfoPropertyCategory, a category of a sheet's information
// properties (its size, author …), with its properties.
namespace Autodesk.Pelvotor.Api
{
    public class InfoPropertyCategory
    {
        public InfoPropertyCategory(string name, string displayName)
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

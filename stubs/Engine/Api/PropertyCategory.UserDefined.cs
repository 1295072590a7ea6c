// Host API stand-in: Autodesk.Pelvotor.Api.PropertyCategory (partial): a user-defined category, which
// the properties panel may edit.
namespace Autodesk.Pelvotor.Api
{
    public partial class PropertyCategory
    {
        internal PropertyCategory(NamedConstant combinedName, DataPropertyCollection properties, bool editable)
        {
            CombinedName = combinedName;
            Properties = properties;
            IsEditable = editable;
        }
        public bool IsEditable { get; private set; }
    }
}

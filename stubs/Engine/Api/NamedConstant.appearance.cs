// Engine stand-in: Autodesk.Pelvotor.Api.NamedConstant: equal as the user sees it (same internal
// name, or, where either has none, the same display name).
namespace Autodesk.Pelvotor.Api
{
    public partial class NamedConstant
    {
        public bool UserEquals(NamedConstant other)
        {
            if (other == null)
                return false;
            if (Name.Length == 0 || other.Name.Length == 0)
                return DisplayName == other.DisplayName;
            return Name == other.Name;
        }
    }
}

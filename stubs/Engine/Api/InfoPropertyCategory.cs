// Host API stand-in: Autodesk.Pelvotor.Api.InfoPropertyCategory, a category of a sheet's information
// properties (its size, author …), with its properties (as a PropertyCategory).
namespace Autodesk.Pelvotor.Api
{
    public class InfoPropertyCategory : PropertyCategory
    {
        public InfoPropertyCategory(string name, string displayName)
            : base(name, displayName)
        {
        }
    }
}

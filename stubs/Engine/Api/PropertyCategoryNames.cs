// Engine stand-in: Autodesk.Pelvotor.Api.PropertyCategoryNames, the internal names of the standard
// property categories (the item category is the one the program itself names "LcOaNode").
namespace Autodesk.Pelvotor.Api
{
    public static class PropertyCategoryNames
    {
        public const string Item = "LcOaNode";
    }
}

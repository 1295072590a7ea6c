// Engine stand-in: Autodesk.Pelvotor.Api.DataPropertyNames, the internal names of the standard item
// properties (the names the program itself uses for an item's name and type).
namespace Autodesk.Pelvotor.Api
{
    public static class DataPropertyNames
    {
        public const string ItemName = "LcOaSceneBaseUserName";
        public const string ItemType = "LcOaSceneBaseClassUserName";
    }
}

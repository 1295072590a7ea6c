/*
 * Read-write plain and display names, plus a read-only combined name constant.
 */
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Roamer.UI.PropsPanel
{
    internal interface INamings
    {
        string Name { get; set; }
        string DisplayName { get; set; }
        NamedConstant CombinedName { get; }
    }
}

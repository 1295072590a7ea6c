/*
 * A Prism CompositePresentationEvent type with an object payload and no members.
 */
namespace Autodesk.Pelvotor.Clash
{
    using Microsoft.Practices.Prism.Events;

    public class ColumnWidthChanged : CompositePresentationEvent<object>
    {
    }
}

/*
 * A Prism CompositePresentationEvent type whose payload is a ClashHierarchyVM; it declares no
 * members.
 */
namespace Autodesk.Pelvotor.Clash
{
    using Microsoft.Practices.Prism.Events;

    public class FilteredChildrenChanged : CompositePresentationEvent<ClashHierarchyVM>
    {
    }
}

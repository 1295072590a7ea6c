/*
 * Bool aggregator event; ItemDetailsVM publishes true whenever a highlight toggle changes.
 */
using Microsoft.Practices.Prism.Events;

namespace Autodesk.Pelvotor.Clash
{
    public class ObjectHighlightingChanged : CompositePresentationEvent<bool>
    {
    }
}

/*
 * Prism aggregator event carrying a single bool payload.
 */
using Microsoft.Practices.Prism.Events;

namespace Autodesk.Pelvotor.Clash
{
  public class AddTestFired : CompositePresentationEvent<bool>
  {
  }
}

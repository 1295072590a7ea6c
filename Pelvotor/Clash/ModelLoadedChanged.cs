/*
 * Prism aggregator event whose subscribers receive a bool payload when published.
 */
using Microsoft.Practices.Prism.Events;

namespace Autodesk.Pelvotor.Clash
{
	public class ModelLoadedChanged : CompositePresentationEvent<bool>
	{
	}
}

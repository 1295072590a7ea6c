/*
 * Prism aggregator event whose subscribers receive an untyped object payload.
 */
using Microsoft.Practices.Prism.Events;

namespace Autodesk.Pelvotor.Clash
{
	public class StartCurrentTestNameEdit : CompositePresentationEvent<object>
	{
	}
}

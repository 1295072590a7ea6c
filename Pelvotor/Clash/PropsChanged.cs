/*
 * Prism aggregator event whose subscribers receive a string payload when published.
 */
using System;
using Microsoft.Practices.Prism.Events;

namespace Autodesk.Pelvotor.Clash
{
	public class PropsChanged : CompositePresentationEvent<String>
	{

	}
}

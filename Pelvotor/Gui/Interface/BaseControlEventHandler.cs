/*
 * Event signature whose sender is a string, not an object reference.
 */
using System;

namespace Autodesk.Pelvotor.Gui.Interface
{
	public delegate void BaseControlEventHandler(string sender, EventArgs args);
}

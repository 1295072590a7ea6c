/*
 * Signature of ILogicalComposite.ChildLogicChanged, where the changed child is identified by a
 * string sender.
 */
using System;

namespace Autodesk.Pelvotor.Gui.Interface
{
	public delegate void ChildLogicChangeHandler(string sender, EventArgs e);
}

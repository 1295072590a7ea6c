using System;

namespace Autodesk.Pelvotor.Roamer.SelectionSets.View
{
	/// <summary>
	/// Raised to ask for a rename of an item.
	/// </summary>
	public interface ISignalRename
	{
        event EventHandler<RenameEventArgs> Rename;
	}
}

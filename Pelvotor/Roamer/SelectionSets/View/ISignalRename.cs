/*
 * Declares a single event through which a selection-sets view raises rename requests for a sets
 * item view model.
 */
using System;
using RenameEventArgs = Autodesk.Pelvotor.Gui.Common.VM.SavedItemRenameEventArgs<Autodesk.Pelvotor.Roamer.UI.SelectionSets.SetsItemVM>;

namespace Autodesk.Pelvotor.Roamer.SelectionSets.View
{
	public interface ISignalRename
	{
        event EventHandler<RenameEventArgs> Rename;
	}
}

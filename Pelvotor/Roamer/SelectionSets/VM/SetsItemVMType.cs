/*
 * Lists the three kinds of entry a selection-sets item view model can be: a folder, a saved
 * selection or a saved search.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Wpf;
using Autodesk.Pelvotor.Roamer.SelectionSets.Handler;
using Microsoft.Practices.Prism.Commands;
using Autodesk.Pelvotor.Roamer.SelectionSets.Common;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Roamer.SelectionSets.View;

namespace Autodesk.Pelvotor.Roamer.SelectionSets.VM
{
	public enum SetsItemVMType
	{
		Folder,
		Selection,
		Search,
	}
}

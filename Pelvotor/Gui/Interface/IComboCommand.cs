/*
 * Command whose value is an int. GetValidValues lists the string entries to offer, and GetIcons is
 * meant to be read when HasIcons is true. CanExecute and Execute pass the int value the same way
 * as the other typed commands.
 */
using System.Collections.Generic;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Interface
{
	public interface IComboCommand : IBaseCommand, IHelp
	{
		void Execute(object parameter, int value, LcUCIPExecutionContext context);

		bool CanExecute(object parameter, out int value, out int configId);

		IList<string> GetValidValues();

		bool HasIcons
		{
			get;
		}

		IList<string> GetIcons();
	}
}

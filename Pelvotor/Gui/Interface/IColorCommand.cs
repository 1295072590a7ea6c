/*
 * Command whose value is a Color, where CanExecute returns availability and fills the color and a
 * config id through out parameters. Execute is then given a chosen color together with an
 * execution context.
 */
using System.Drawing;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Interface
{
	public interface IColorCommand : IBaseCommand, IHelp
	{
		void Execute(object parameter, Color value, LcUCIPExecutionContext context);

		bool CanExecute(object parameter, out Color value, out int configId);
	}
}

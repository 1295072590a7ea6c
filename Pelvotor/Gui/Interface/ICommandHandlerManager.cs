/*
 * Command handler that can also be given more handlers through AddHandler.
 */
namespace Autodesk.Pelvotor.Gui.Interface
{
	public interface ICommandHandlerManager : ICommandHandler
	{
		void AddHandler(ICommandHandler handler);
	}
}

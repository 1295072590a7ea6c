/*
 * Lookup of handler delegates, where each Find method takes a command or popup menu and the
 * delegate type the caller expects. Each returns a plain Delegate, so the caller has to cast it to
 * that type before calling it.
 */
using System;

namespace Autodesk.Pelvotor.Gui.Interface
{
	public interface ICommandHandler
	{
		Delegate FindExecuteHandler(IBaseCommand command, Type handlerType);

		Delegate FindCanExecuteHandler(IBaseCommand command, Type handlerType);

		Delegate FindPopupInitHandler(IPopupMenu menu, Type handlerType);

		Delegate FindPopupHandler(IPopupMenu menu, Type handlerType);

		Delegate FindPopupClosedHandler(IPopupMenu menu, Type handlerType);
	}
}

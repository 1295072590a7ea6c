using System.Windows;
using System.Windows.Input;
namespace Autodesk.Pelvotor.Gui.Common.View
{
	/// <summary>
	/// Essentially, extra functionality for Button.
	/// </summary>
	public interface ICommandSourceImplHook
	{
		/// <summary>
		/// Lets the implementer update its own state, such as enabled, when the command's
		/// CanExecute result changes.
		/// </summary>
		void CanExecuteChanged(bool can_execute);
		void HookUpCommand(ICommand oldCommand, ICommand newCommand);
	}
}

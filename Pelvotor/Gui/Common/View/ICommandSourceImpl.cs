using System.Windows;
using System.Windows.Input;
namespace Autodesk.Pelvotor.Gui.Common.View
{
	/// <summary>
	/// This interface is designed to facilitate static binding to a class that derives
	/// from UIElement/ContentElement and is a source of commands.
	/// </summary>
	public interface ICommandSourceImpl
	{
		/// <summary>
		///     Command will be invoked when this Button is pressed.
		/// </summary>
		ICommand Command { get; set; }

		/// <summary>
		///     Parameter to pass to the Command property when Execute is called.
		/// </summary>
		object CommandParameter { get; set; }

		/// <summary>
		///     Element to perform the Command on.  If this is null Command
		///     is performed on this Element.
		/// </summary>
		IInputElement CommandTarget { get; set; }

		/// <summary>
		///     Called when the Command should Execute.
		/// </summary>
		void Execute();

		/// <summary>
		///     Hooks up a new Command.  Should also hook up to the PropertyChanged
		/// event so that the Command can be called in response to changes
		/// within the Command (like another PropertyChanged event).
		/// </summary>
		/// <param name="oldCommand">
		///     The old Command that we are changing from.
		/// </param>
		/// <param name="newCommand">
		///     The new Command that is being used.
		/// </param>
		void HookUpCommand(ICommand oldCommand, ICommand newCommand);
	}
}

/*
 * Resolves a command name written in XAML to an ICommand. If CommandManager.FindCommand knows the
 * name, ProvideValue returns the Command of the toggle view model from
 * LogicalCommandVMManager.GetToggleCommand. For an empty or null name, or a name it does not find,
 * it returns the shared NullCommand.
 */
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Internal.ComponentAPI;
using System;
using System.Windows.Input;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
	internal class NullCommand : ICommand
	{
		#region ICommand Members

		/// <summary>
		/// Always false, so a control bound to this command is shown disabled.
		/// </summary>
		bool ICommand.CanExecute(object parameter)
		{
			return false;
		}

		public event EventHandler CanExecuteChanged {
			// Subscriptions are simply dropped, because CanExecute never changes and the event is
			// never raised.
			add {}
			remove {}
		}

		void ICommand.Execute(object parameter)
		{
		}

#endregion
	}

	[MarkupExtensionReturnType(typeof(ICommand))]
	public class CommandByNameExtension :MarkupExtension
	{
		public string Command { get; set; }

		public static ICommand NullCommand = new NullCommand();

		public CommandByNameExtension(string command) : base() {
			this.Command = command;
		}

		public override object  ProvideValue(System.IServiceProvider serviceProvider)
		{
			if (!string.IsNullOrEmpty(Command))
			{
				if (Gui.Command.CommandManager.FindCommand(Command)!= null)
				{
#pragma warning disable CS0618 // Type or member is obsolete
					Gui.Common.VM.LogicalToggleCommandVM command_vm = Gui.Common.VM.LogicalCommandVMManager.GetToggleCommand(Command);
#pragma warning restore CS0618 // Type or member is obsolete
					return command_vm.Command;
				}
			}

			return NullCommand;
		}
	}
}

/*
 * Integer counterpart of IFloatCommand, without units or display values. HasMinRange and
 * HasMaxRange flag whether MinRange and MaxRange apply, and Step is the increment. Execute gets
 * the value together with its NumericCommandEventType.
 */
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Interface
{
	public interface IIntCommand : IBaseCommand, IHelp
	{
		void Execute(object parameter, int value, NumericCommandEventType ev_type, LcUCIPExecutionContext context);

		bool CanExecute(object parameter, out int value, out int configId);

		bool HasMinRange
		{
			get;
		}

		bool HasMaxRange
		{
			get;
		}

		int MinRange
		{
			get;
		}

		int MaxRange
		{
			get;
		}

		int Step
		{
			get;
		}
	}
}

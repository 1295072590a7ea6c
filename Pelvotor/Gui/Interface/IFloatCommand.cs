using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Interface
{
	/// <summary>
	/// Command whose value is a double, with optional limits, where HasMinRange and HasMaxRange
	/// tell whether MinRange and MaxRange apply. Step gives the increment and UnitMode the unit
	/// type. Execute receives the value along with a NumericCommandEventType and an execution
	/// context.
	/// </summary>
	public interface IFloatCommand : IBaseCommand, IHelp
	{
		void Execute(object parameter, double value, NumericCommandEventType ev_type, LcUCIPExecutionContext context);

		bool CanExecute(object parameter, out double value, out int configId);

		UnitType UnitMode
		{
			get;
		}

		bool HasMinRange
		{
			get;
		}

		bool HasMaxRange
		{
			get;
		}

		double MinRange
		{
			get;
		}

		double MaxRange
		{
			get;
		}

		double Step
		{
			get;
		}

		/// <summary>
		/// Display limits and step are kept as separate properties from MinRange, MaxRange and
		/// Step.
		/// </summary>
		double DisplayMinRange
		{
			get;
		}

		double DisplayMaxRange
		{
			get;
		}

		double DisplayStep
		{
			get;
		}
	}
}

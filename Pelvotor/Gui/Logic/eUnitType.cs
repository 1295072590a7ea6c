namespace Autodesk.Pelvotor.Gui.Logic
{
	/// <summary>
	/// Unit types supported for display by the formatted numeric objects.
	/// </summary>
	public enum eUnitType
	{
		/// <summary>
		/// Plain number with no unit conversion.
		/// </summary>
		None,
		Linear,
		Angular
	};
}

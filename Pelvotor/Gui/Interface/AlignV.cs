namespace Autodesk.Pelvotor.Gui.Interface
{
	public enum AlignV
	{
		/// <summary>
		/// Values run 0 to 2 in top-to-bottom order; renumbering changes any stored value.
		/// </summary>
		Top = 0,
		Center = 1,
		Bottom = 2,
		// No alignment, stretched across the cell, and on the text baseline: named by the layout callers.
		None = 3,
		Fill = 4,
		Baseline = 5,
		// Other spellings the older dialogs use.
		MIDDLE = Center, Centre = Center,
	}
}

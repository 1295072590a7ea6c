namespace Autodesk.Pelvotor.Gui.Interface
{
	public enum AlignH
	{
		/// <summary>
		/// Values run 0 to 2 and may be stored or compared as integers, so keep the order.
		/// </summary>
		Left = 0,
		Center = 1,
		Right = 2,
		// No alignment (the cell's own layout), and stretched across the cell: named by the layout callers.
		None = 3,
		Fill = 4,
		// Other spellings the older dialogs use.
		LEFT = Left, CENTRE = Center, Centre = Center, RIGHT = Right, Expand = Fill,
	}
}

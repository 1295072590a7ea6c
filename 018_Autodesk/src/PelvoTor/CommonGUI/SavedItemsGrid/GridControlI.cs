using System.Drawing;
using System.Windows.Forms;

namespace PelvoTor.CommonGUI.SavedItemsGrid
{
	/// <summary>
	/// Control that one monster cell in the table.
	/// </summary>
	internal class GridControlI : Button
	{
		public GridControlI()
		{
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.Selectable, true);
			SetStyle(ControlStyles.DoubleBuffer, true);

			// The height is pinned to at least one grid row, and the width starts at the current
			// width.
			MinimumSize = new Size(Width, ROW_HEIGHT);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// These keys are treated as input so they reach the cell's key handlers rather than
			// being used for dialog navigation.
			switch (keyData)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
				case Keys.Prior:
				case Keys.Next:
				case Keys.Home:
				case Keys.End:
				case Keys.Subtract:
				case Keys.Add:
				case Keys.Delete:
				case Keys.F2:
					return true;
				default:
					return base.IsInputKey(keyData);
			}
		}

		public const int		ROW_HEIGHT=22;
	}
}

/*
 * Two button-based cell controls for a grid of saved items: a plain one and one tied to an owning
 * Grid<SavedType>. Each paints itself, can take focus and is double-buffered. Each is at least one
 * row tall and claims navigation and editing keys for its own key handling.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui.Common.SavedItemsGrid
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

			// Width is the button's width at construction, so that width also becomes the minimum
			// width; the minimum height is one grid row.
			MinimumSize = new Size(Width, ROW_HEIGHT);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// Returning true marks these keys as input for this control, so the arrows, paging
			// keys, Home/End, +, -, Delete and F2 raise key events here instead of moving focus.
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

    internal class GridControlI<SavedType> : Button where SavedType : SavedItem
    {
        public GridControlI(Grid<SavedType> owner)
        {
            Owner = owner;
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.Selectable, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            MinimumSize = new Size(Width, ROW_HEIGHT);
        }

        protected override bool IsInputKey(System.Windows.Forms.Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Prior:
                case Keys.Next:
                case Keys.End:
                case Keys.Home:
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                case Keys.Delete:
                case Keys.Add:
                case Keys.Subtract:
                case Keys.F2:
                    return true;
            }

            return base.IsInputKey(keyData);
        }

        public Grid<SavedType> Owner
        {
            get { return m_owner; }
            // Only this class or a subclass can set the owner; here the constructor sets it once.
            protected set { m_owner = value; }
        }

        public const int ROW_HEIGHT = 22;

        private Grid<SavedType> m_owner = null;
    }
}

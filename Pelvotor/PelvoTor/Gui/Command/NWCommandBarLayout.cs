using System.Drawing;

using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui.Command
{
    /// <summary>
    /// Extends the functionality of NWCommandContainerLayout to provide
    /// structures for command bar construction.
    /// 
    /// All strings passed as parameters respect the resource string encoding
    /// format.
    /// </summary>
    public abstract class NWCommandBarLayout :
	NWCommandContainerLayout, ICommandBarLayout
    {
        /// <summary>
        /// The title of the bar.
        /// </summary>
        private string caption;

        /// <summary>
        /// The title of the bar.
        /// </summary>
        public string Title
        {
            get { return caption; }
            set { caption = value; }
        }

        /// <summary>
        /// Where the bar is docked.
        /// </summary>
        private DockPosition dockPos;

        /// <summary>
        /// Where the bar is docked.
        /// </summary>
        public DockPosition Dock
        {
            get { return dockPos; }
            set { dockPos = value; }
        }

        /// <summary>
        /// What order it's in where docked.
        /// </summary>
        private int rowIndex;

        /// <summary>
        /// What order it's in where docked.
        /// </summary>
        public int Row
        {
            get { return rowIndex; }
            set { rowIndex = value; }
        }

        /// <summary>
        /// Where the bar is when floating.
        /// </summary>
        private Point pos;

        /// <summary>
        /// Where the bar is when floating.
        /// </summary>
        public Point Position
        {
            get { return pos; }
            set { pos = value; }
        }

        /// <summary>
        /// The size of the bar when floating.
        /// </summary>
        private Size floatSize;

        /// <summary>
        /// The size of the bar when floating.
        /// </summary>
        public Size FloatSize
        {
            get { return floatSize; }
            set { floatSize = value; }
        }

        /// <summary>
        /// Whether the bar is visible or not.
        /// </summary>
        private bool visible;

        /// <summary>
        /// Whether the bar is visible or not.
        /// </summary>
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

		/// <summary>
		/// The command type, used to differentiate menu and toolbar
		/// structures.
		/// </summary>
        private NWCommandType barType;

		/// <summary>
		/// The command type, used to differentiate menu and toolbar
		/// structures.
		/// </summary>
        public NWCommandType BarType
        {
            // Read-only because the type is fixed at construction, so a layout cannot switch
            // between menu bar and toolbar.
            get { return barType; }
        }

        /// <summary>
        /// Provides common construction for the menu and toolbar structures.
        /// </summary>
        /// <param name="id">The bar's ID.</param>
        public NWCommandBarLayout(string id, NWCommandType type)
        {
            Id = id;
            barType = type;
        }
    }
}

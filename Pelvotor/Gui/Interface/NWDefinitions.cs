namespace Autodesk.Pelvotor.Gui.Interface
{
	/// <summary>
	/// Determines which docking region a docking window will be shown in.
	/// </summary>
	public class LayoutProperties
	{
		/// <summary>
		/// Docking layout for a window; the default constructor leaves every field at its enum's
		/// zero value.
		/// </summary>
		private DockPosition dock;
		private AlignH alignH;
		private AlignV alignV;
		private NWDirection resize;

		/// <summary>
		/// Constructs an empty LayoutProperties class.
		/// </summary>
		public LayoutProperties()
		{
		}

		/// <summary>
		/// Constructs an LayoutProperties using the DockPosition specified.
		/// </summary>
		public LayoutProperties( DockPosition d )
		{
			Dock = d;
		}

		/// <summary>
		/// Constructs an LayoutProperties using the arguments specified.
		/// </summary>
		public LayoutProperties( AlignH h, AlignV v, NWDirection r )
		{
			// This constructor leaves Dock at its default, so only alignment and resize are set.
			HorizontalAlignment = h;
			VerticalAlignment   = v;
			Resize              = r;
		}

		/// <summary>
		/// The docking domain the window will occupy.
		/// </summary>
		public DockPosition Dock
		{
			set
			{
				dock = value;
			}
			get
			{
				return dock;
			}
		}
		/// <summary>
		/// The horizontal alignment the window will have within a border window.
		/// </summary>
		public AlignH HorizontalAlignment 
		{
			set
			{
				alignH = value;
			}
			get
			{
				return alignH;
			}
		}

		/// <summary>
		/// The vertical alignment the window will have within a border window.
		/// </summary>
		public AlignV VerticalAlignment 
		{
			set
			{
				alignV = value;
			}
			get
			{
				return alignV;
			}
		}

		/// <summary>
		/// Controls how the window will expand to fill the grid cell its occupying.
		/// </summary>
		public NWDirection Resize 
		{
			set
			{
				resize = value;
			}
			get
			{
				return resize;
			}
		}
	}

	/// <summary>
	/// Determines which region a non-docking content window will be shown in.
	/// </summary>
	public class CellProperties
	{
		/// <summary>
		/// Grid placement for a non-docking window; spans start at 1 so a default cell covers
		/// exactly one grid cell.
		/// </summary>
		private int startX;
		private int startY;
		/// <summary>
		/// No validation is done here, so zero or negative spans and starts are stored as given.
		/// </summary>
		private int spanX = 1;
		private int spanY = 1;
		private AlignH alignH;
		private AlignV alignV;
		private NWDirection fill;

		/// <summary>
		/// Constructs an empty CellProperties class.
		/// </summary>
		public CellProperties()
		{
		}

		/// <summary>
		/// Constructs an CellProperties using the arguments specified.
		/// </summary>
		public CellProperties( int startCellX, int startCellY, NWDirection fill )
		{
			// This constructor keeps the default spans of 1 and the default alignments.
			StartX = startCellX;
			StartY = startCellY;
			Fill   = fill;

		}

		/// <summary>
		/// Constructs an CellProperties using the arguments specified.
		/// </summary>
		public CellProperties( int startCellX, int startCellY, int spanX, int spanY, 
			AlignH h = default(AlignH), AlignV v = default(AlignV), NWDirection fill = default(NWDirection) )
		{
			StartX			  = startCellX;
			StartY			  = startCellY;
			SpanX			  = spanX;
			SpanY			  = spanY;
			HorizontalAlignment = h;
			VerticalAlignment   = v;
			Fill				= fill;
		}
	
		/// <summary>
		/// The region the window will occupy.
		/// </summary>
		public int StartX
		{
			set
			{
				startX = value;
			}
			get
			{
				return startX;
			}
		}

		/// <summary>
		/// The region the window will occupy.
		/// </summary>
		public int StartY
		{
			set
			{
				startY = value;
			}
			get
			{
				return startY;
			}
		}
	
		/// <summary>
		/// The region the window will occupy.
		/// </summary>
		public int SpanX
		{
			set
			{
				spanX = value;
			}
			get
			{
				return spanX;
			}
		}

		/// <summary>
		/// The region the window will occupy.
		/// </summary>
		public int SpanY
		{
			set
			{
				spanY = value;
			}
			get
			{
				return spanY;
			}
		}

		/// <summary>
		/// The horizontal alignment the window will have within its cell.
		/// </summary>
		public AlignH HorizontalAlignment 
		{
			set
			{
				alignH = value;
			}
			get
			{
				return alignH;
			}
		}
		/// <summary>
		/// The vertical alignment the window will have within its cell.
		/// </summary>
		public AlignV VerticalAlignment 
		{
			set
			{
				alignV = value;
			}
			get
			{
				return alignV;
			}
		}

		/// <summary>
		/// Controls how the window will expand to fill the grid cell its occupying.
		/// </summary>
		public NWDirection Fill 
		{
			set
			{
				fill = value;
			}
			get
			{
				return fill;
			}
		}
	}
}

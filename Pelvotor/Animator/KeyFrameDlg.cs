
/*
 * Edits a working copy of a keyframe in a grid dialog. The time box and the optional interpolate
 * checkbox write straight into that copy, exposed as Frame and BaseFrame. The frame passed in is
 * kept as OrigFrame for the caller. Subclasses add their own rows through AddGridCell or
 * AddGridCellOther, and call AddInterpolate with a free row. Row 0 is taken by the time controls.
 * The KeyFrameDlgBase constructor has already opened an edit on the document state by the time
 * this constructor body runs.
 */
namespace Autodesk.Pelvotor.Animator
{
using PelvoTor.clr;
using System;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Forms;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Events;
using static Autodesk.Pelvotor.Gui.Events.CheckArgs;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Resources;
using Autodesk.Pelvotor.Gui.Setup;
	/// <summary>
	/// Keyframe editing dialog with time and interpolation settings
	/// </summary>
	public class KeyFrameDlg<KeyFrameType> : KeyFrameDlgBase where KeyFrameType : LcAnKeyFrame
	{
		LogTimeTextBox	m_time;
		LogLabel		m_time_label;
		LogLabel		m_time_units;

		LogCheckBox		m_interpolate;

		public KeyFrameDlg(KeyFrameType frame) : base()
		{
			HelpID = "dlg_animator_keyframe";
			HelpFile = NWHelp.DefaultHelpFile;

			// Only m_frame is changed by the controls; the cast requires CreateCopy to return an
			// object of the same KeyFrameType.
			m_frame = (KeyFrameType)frame.CreateCopy();
			m_orig_frame = frame;

			m_grid = ChildContainer.Layout.AddGridPanel();
			m_grid.LayoutProperties.Dock = DockPosition.Fill;

			m_time = new LogTimeTextBox();
			m_time.TextChanged += new TextChangeHandler(m_time_TextChanged);
			m_time.Value = frame.GetTime();
			m_time_label = new LogLabel();
			m_time_units = new LogLabel();

			m_time_label.Text = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GenericGUI_Bar_Time");
			m_time_units.Text = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GenericGUI_Seconds");

			// Row 0 holds the label, the time box and the units text. Later rows are left for
			// subclasses, as in AddInterpolate.
			AddGridCell(m_time_label, new CellProperties(0, 0, 1, 1, AlignH.Right, AlignV.Centre, NWDirection.Both));
			AddGridCell(m_time, new CellProperties(3, 0, 1, 1, AlignH.Centre, AlignV.Centre, NWDirection.Horizontal));
			AddGridCell(m_time_units, new CellProperties(4, 0, 4, 1, AlignH.Left, AlignV.Centre, NWDirection.Both));

		}

		/// <summary>
		/// The text argument is ignored and the value is read from m_time.Value. It is clamped to
		/// the range 0 to 1e14, so -2.5 is stored as 0 and 2e15 as 1e14.
		/// </summary>
		private void m_time_TextChanged(string text)
		{
			double time = m_time.Value;

			// constrain the time
			time = Math.Min(Math.Max(0.0, time), 1e14);

			m_frame.SetTime(time);
		}

		protected IControlLayoutItem AddGridCell(ILogicalControl control, CellProperties cell_properties)
		{
			return AddGridCellOther(control, cell_properties, this.ChildContainer, m_grid);
		}

		/// <summary>
		/// Both steps are needed: the control must join the logical container and also get a layout
		/// item in the grid. The returned item lets callers change the cell further.
		/// </summary>
		protected IControlLayoutItem AddGridCellOther(ILogicalControl control, CellProperties cell_properties,
														ILogicalContainer container, IControlLayout grid)
		{
			container.AddControl(control);
			IControlLayoutItem item = grid.AddControl(control);
			item.CellProperties = cell_properties;
			return item;
		}

		/// <summary>
		/// Uses m_grid and m_frame, so it must run after the constructor. m_interpolate stays null
		/// until it is called. The checkbox starts from the copy's current interpolate flag.
		/// </summary>
		protected void AddInterpolate(int row)
		{
			LogLabel interpolate_label = new LogLabel();
			ChildContainer.AddControl(interpolate_label);
			interpolate_label.Text = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("GenericGUI_Bar_Interpolate");
			IControlLayoutItem label_item  = m_grid.AddControl(interpolate_label);
			label_item.CellProperties = new CellProperties(0, row, 1, 1, AlignH.Right, AlignV.Centre, NWDirection.Both);

			m_interpolate = new LogCheckBox();
			ChildContainer.AddControl(m_interpolate);
			m_interpolate.CheckState = m_frame.GetInterpolate() ? NWCheckState.Checked : NWCheckState.Unchecked;
			IControlLayoutItem item  = m_grid.AddControl(m_interpolate);
			item.CellProperties = new CellProperties(1, row, 1, 1, AlignH.Left, AlignV.Centre, NWDirection.Both);
			// The handler is attached only after the initial CheckState is set, so filling the box
			// does not write back into the frame.
			m_interpolate.CheckStateEvent += new CheckArgs.Handler(m_interpolate_CheckStateEvent);

		}


		public KeyFrameType	Frame { get { return m_frame;}}
		KeyFrameType		m_frame;

		public KeyFrameType	OrigFrame { get { return m_orig_frame;}}
		KeyFrameType		m_orig_frame;

		/// <summary>
		/// Base-level code sees the edited copy, not OrigFrame.
		/// </summary>
		public override LcAnKeyFrame BaseFrame { get { return Frame;}}

		/// <summary>
		/// The as-cast yields null when ChildControl is not a LogContainer.
		/// </summary>
		protected LogContainer	ChildContainer { get { return ChildControl as LogContainer;}}
		protected IControlLayout			Grid{get{return m_grid;}}
		protected LogTimeTextBox			Time{get{return m_time;}}

		IControlLayout						m_grid;

		private void m_interpolate_CheckStateEvent(NWCheckState newState)
		{
			m_frame.SetInterpolate(newState == NWCheckState.Checked);

		}
	}
}

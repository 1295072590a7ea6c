/*
 * A list-view header for the grid whose column widths can be saved and restored as a layout.
 * GetLayout records each column's index and width under the control's Name. SetLayout applies
 * saved widths back, and SerialisingColumns is true while it does so.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PelvoTor.Gui.Layout;

namespace PelvoTor.CommonGUI.SavedItemsGrid
{
	/// <summary>
	/// This is the header above the grid lines.
	/// </summary>
	internal class HeaderStrip : ListView, PelvoTor.Gui.Layout.ISerialiseLayout
	{
		public const int		HEIGHT = 20;
		public const int		MIN_COLUMN_WIDTH = 16;

		public override Size GetPreferredSize(Size proposedSize)
		{
			// A nonempty MinimumSize replaces the layout's sizing, so the proposed size is then
			// ignored.
			if (MinimumSize != Size.Empty)
			{
				return MinimumSize;
			}

			return base.GetPreferredSize(proposedSize);
		}

		public void SetLayout(NWDialogControlLayout layout)
		{
			DialogColumnControlLayout	columns = layout as DialogColumnControlLayout;
			
			if (columns == null)
			{
				return;
			}

			m_serialising_columns = true;

			ColumnHeaderCollection	column_headers = Columns;
			foreach (DialogColumn col in columns.Columns)
			{
				// A saved column is skipped if its index is beyond the current columns, for
				// example index 4 when there are 3 columns.
				if (col.Index < column_headers.Count)
				{
					column_headers[col.Index].Width = col.Width;
				}
			}

			m_serialising_columns = false;
		}

		public NWDialogControlLayout GetLayout()
		{
			// Do not serialise if no ID

			if (string.IsNullOrEmpty(Name))
			{
				return null;
			}

			ColumnHeaderCollection	column_headers = Columns;
			if (column_headers.Count == 0)
			{
				return null;
			}

			DialogColumnControlLayout	layout = new DialogColumnControlLayout();
			layout.LayoutId = Name;
			foreach (ColumnHeader header in column_headers)
			{
				layout.AddColumn(header.Index, header.Width);
			}

			return layout;
		}

		public bool SerialisingColumns
		{
			get
			{
				return m_serialising_columns;
			}
		}

		private bool	m_serialising_columns;
	}
}

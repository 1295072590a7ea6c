/*
 * Extends the Janus grid with a right-click context menu, saving and restoring column widths, and
 * an emulated multi-row edit that copies a value typed into one of several selected rows to the
 * others. The emulation tracks the selected rows in m_current_selection and marks them in a hidden
 * unbound check-box column. A format condition on that column paints marked rows in the selection
 * colours, so they still look selected once the grid's own selection narrows to one row.
 * SelectionChanged rebuilds the tracking, EditingCell sets m_multi_edit, and CellValueChanged
 * copies the value and ends the edit. While the flag is set, selection events do nothing.
 */
using System;
using System.Collections.Generic;

using Janus.Windows.GridEX;

using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Layout;

namespace Autodesk.Pelvotor.Gui.ToolkitWrappers
{
	public class NWGridEX : GridEX, IContextMenu, ISerialiseLayout
	{
		public NWGridEX()
			: base()
		{
			EditingCell += new EditingCellEventHandler(OnBeginEditCell);
			CellValueChanged += new ColumnActionEventHandler(OnCellValueChanged);
			CellEditCanceled += new ColumnActionEventHandler(OnCancelEditCell);
			SelectionChanged += new EventHandler(OnSelectionChanged);
		}
		
		void OnSelectionChanged(object sender, EventArgs e)
		{
			if (m_multi_edit)
				return;

			if (MultipleEditEnabled)
			{
				if (GetRow() != null)
				{
					// A selection change that stays on the same current row does not rebuild the
					// tracking.
					if (m_current_row == null || GetRow().Position != m_current_row.Position)
					{
						UpdateCurrentSelection();
					}
				}
			}
		}
				
		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseUp (e);
			
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				System.Drawing.Point screenPoint = this.PointToScreen(e.Location);
				ShowContextMenu(screenPoint);
			}
		}

		

		private void UpdateCurrentSelection()
		{
			// Update the current selection.
			foreach (GridEXRow row in m_current_selection)
			{
				// Previously tracked rows are fetched again by position and unmarked, so rows that
				// have left the selection stop being painted as selected.
				GridEXRow r = GetRow(row.Position);
				r.BeginEdit();
				r.Cells[m_multiple_edit_column].Value = false;
				r.EndEdit();

				r = GetRow(row.Position);
				r.Format();
			}

			m_current_selection.Clear();
			foreach (GridEXSelectedItem item in this.SelectedItems)
			{
				GridEXRow gr = item.GetRow();

				m_current_selection.Add( gr );

				// Markers are set only when multi-edit is enabled, but the rows are tracked either
				// way.
				if (MultipleEditEnabled)
				{
					gr.BeginEdit();
					gr.Cells[m_multiple_edit_column].Value = true;
					gr.EndEdit();
				}
			}
			m_current_row = GetRow();
		}

		public bool MultipleEditEnabled
		{
			get
			{
				// The first read with the feature on and a root table present creates the hidden
				// MultiEdit column and its format condition.
				if (m_multi_edit_enabled && this.RootTable != null)
				{
					if (m_multiple_edit_column == null)
					{
						m_multiple_edit_column = new GridEXColumn();
						m_multiple_edit_column.Key = "MultiEdit";
						m_multiple_edit_column.Caption = "MultiEdit";
						m_multiple_edit_column.EditType = EditType.CheckBox;
						m_multiple_edit_column.ColumnType = ColumnType.CheckBox;
						m_multiple_edit_column.CheckBoxTriState = false;
						m_multiple_edit_column.CheckBoxTrueValue = true;
						m_multiple_edit_column.CheckBoxFalseValue = false;
						m_multiple_edit_column.CheckBoxNullValue = false;
						m_multiple_edit_column.DefaultValue = false;
						m_multiple_edit_column.BoundMode = ColumnBoundMode.UnBound;
						m_multiple_edit_column.Visible = false;

						this.RootTable.Columns.Add(m_multiple_edit_column);

						// Rows whose marker equals true take the grid's selected fore and back
						// colours.
						m_mimic_selection = new GridEXFormatCondition(m_multiple_edit_column, ConditionOperator.Equal, true);
						m_mimic_selection.FormatStyle.ForeColor = this.SelectedFormatStyle.ForeColor;
						m_mimic_selection.FormatStyle.BackColor = this.SelectedFormatStyle.BackColor;
						this.RootTable.FormatConditions.Add(m_mimic_selection);
					}
				}
				return m_multi_edit_enabled;
			}
			set
			{
				m_multi_edit_enabled = value;
			}
		}

		void OnBeginEditCell(object sender, EditingCellEventArgs e)
		{
			// Selection has not been updated yet. Update.
			if (m_current_row == null)
				UpdateCurrentSelection();

			// If multiple selected, but the edited row is not one of them, cancel any current multiple editing.
			GridEXRow r = GetRow();
			// Editing a row other than the tracked current row leaves multi-edit off.
			if (r.Position != m_current_row.Position ) 
				return;

			// Multi-edit starts only with at least two tracked rows; with one row the edit is
			// ordinary.
			if ((m_current_selection.Count > 1) && MultipleEditEnabled && !m_multi_edit)
			{
				BeginMultipleEdit();
			}
		}

		void OnCancelEditCell(object sender, ColumnActionEventArgs e)
		{
			if (m_multi_edit)
			{
				EndMultipleEdit();
			}
		}

		void OnCellValueChanged(object sender, ColumnActionEventArgs e)
		{
			GridEXRow r = GetRow();
			if (r.Position != m_current_row.Position)
				return;

			if (m_multi_edit)
			{
				// UpdateData commits the edited row first, so its new value can be read from
				// m_current_row.
				UpdateData();

				// Mimic data updated in one row, to the other selected rows.
				GridEXColumn col = e.Column;
				foreach (GridEXRow row in m_current_selection)
				{
					// The edited row itself is skipped. Every other tracked row is fetched by
					// position and given the edited column's value.
					if (row.Position != m_current_row.Position)
					{
						GridEXRow otherRow = GetRow(row.Position);
						otherRow.BeginEdit();
						otherRow.Cells[col].Value = m_current_row.Cells[col].Value;
						otherRow.EndEdit();
					}
				}
				// Done mass changing.
				EndMultipleEdit();
			}
		}

		protected void BeginMultipleEdit()
		{
			m_multi_edit = true; // Now prevent re-entrancy.
		}

		protected void EndMultipleEdit()
		{
			// Set current selection to the currently edited row.
			Row = m_current_row.Position;

			foreach (GridEXRow row in m_current_selection)
			{
				row.BeginEdit();
				row.Cells[m_multiple_edit_column].Value = false;
				row.EndEdit();

				this.SelectedItems.Add(row.Position);
			}

			UpdateCurrentSelection();
			// The flag is cleared last so that selection events raised by the steps above are
			// ignored and do not rebuild the tracking partway through.
			m_multi_edit = false; // Now enable re-entrancy.
		}
		/// <summary>
		/// Copies the current column's value from the first selected row into the other selected
		/// rows; with fewer than two nothing is written. The multi-edit selection is left alone.
		/// </summary>
		public void CopyDown()
		{
			GridEXColumn col = this.CurrentColumn;
			List<GridEXRow> selection = new List<GridEXRow>();

			// Collect selection.
			foreach (GridEXSelectedItem item in this.SelectedItems)
			{
				selection.Add(item.GetRow());
			}

			if (selection.Count > 1)
			{
				GridEXRow firstRow = selection[0];
				object value = firstRow.Cells[col].Value;
				for (int i = 1; i < selection.Count; i++)
				{
					GridEXRow row = selection[i];

					row.BeginEdit();
					row.Cells[col].Value = value;
					row.EndEdit();
				}
			}
		}
		/// <summary>
		/// Multi-edit tracking state: the current row, the tracked selected rows, the hidden marker
		/// column with its format condition, and the flag that blocks selection handling while a
		/// multi-edit runs.
		/// </summary>
		GridEXRow m_current_row = null;
		List<GridEXRow> m_current_selection = new List<GridEXRow>();
		GridEXFormatCondition m_mimic_selection = null;
		GridEXColumn m_multiple_edit_column = null;
		bool m_multi_edit = false;
		private bool m_multi_edit_enabled = false;

		#region IContextMenu Members

		Autodesk.Pelvotor.Gui.Interface.IPopupMenu m_context_menu = null;
		public Autodesk.Pelvotor.Gui.Interface.IPopupMenu ContextMenu
		{
			get
			{
				return m_context_menu;
			}
			set
			{
				m_context_menu = value;
			}
		}

		public void ShowContextMenu(System.Drawing.Point pos)
		{
			// Nothing happens when no menu has been assigned.
			if(ContextMenu != null)
				ContextMenu.ShowPopupMenu(pos, string.Empty);
		}

		#endregion

		#region ISerialiseLayout Members

		public void SetLayout(NWDialogControlLayout layout)
        {
            // Layouts of any other type are ignored.
            DialogColumnControlLayout lay = layout as DialogColumnControlLayout;
            if (lay == null)
                return;

            if (this.Tables.Count == 0)
                return;

            GridEXTable t = Tables[0];
            foreach (DialogColumn column in lay.Columns)
            {
                // Widths are applied by index to the first table. Entries past its column count
                // are skipped, and columns not listed keep their width.
                if (column.Index < t.Columns.Count)
                    t.Columns[column.Index].Width = column.Width;
            }
        }


		public NWDialogControlLayout GetLayout()
        {
            // The grid's Name becomes the LayoutId, so an unnamed grid yields no layout.
            if (string.IsNullOrEmpty(Name))
                return null;

            if (this.Tables.Count == 0)
                return null;

            GridEXTable t = Tables[0];

            DialogColumnControlLayout layout = new DialogColumnControlLayout();
            layout.LayoutId = this.Name;
            // Every column of the first table is recorded by its index and width.
            foreach (GridEXColumn colom in t.Columns)
            {
                layout.AddColumn(colom.Index, colom.Width);
            }

            return layout;
        }

		#endregion
	}
}

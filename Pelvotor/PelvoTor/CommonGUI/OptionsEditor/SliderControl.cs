using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;

using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Events;
using clr = PelvoTor.clr;

using PelvoTor;

namespace PelvoTor.CommonGUI.OptionsEditor
{
	/// <summary>
	/// The base for a a general slider control which assumes it should be maintaining a percentage
	/// value.
	/// </summary>
	public abstract class SliderControl : OptionDataHandle< LogControlPairT<LogSlider, LogTextBox> >
	{
		// All the values are kept within the range (0, BAR_FACTOR) 

		private const double BAR_FACTOR = 10000.0;

		/// <summary>
		/// Guards against the slider's ValueChanged echoing the refresh's own assignment back into
		/// the option.
		/// </summary>
		private bool m_is_refreshing;

		public SliderControl(Option opt, CreateSettings settings)
			: base(opt, settings)
		{
			LogSlider slider = MyControl.LeftControl;

			slider.Minimum = 0.0;
			slider.Maximum = BAR_FACTOR;

			slider.Orientation = Gui.Interface.NWOrientation.Horizontal;

			slider.ValueChanged += slider_ValueChanged;
			slider.StepSize = 1.0;

			LogTextBox edit = MyControl.RightControl;

			edit.TextChanged += text_TextChanged;
		}

		/// <summary>Represents the value of the slider as a fraction between zero and one inclusive.</summary>
		abstract protected double PositionAsFraction { get;set; }

		/// <summary>Gets/sets the current "friendly" display text of the control.</summary>
		abstract protected string Text { get;set; }

		public override void Refresh(
			CreateSettings settings, RefreshState stateSettings)
		{
			m_is_refreshing = true;

			// The slider is set before the text, and only slider changes are suppressed during
			// refresh; the text box handler still fires and resubmits the shown text.
			MyControl.LeftControl.Value = PositionAsFraction * BAR_FACTOR;
			MyControl.RightControl.Text = Text;

			if (stateSettings != null)
			{
				stateSettings.Enabled = !Option.IsDisabled;
			}

			m_is_refreshing = false;
		}

		private void slider_ValueChanged(double newValue)
		{
			if (!m_is_refreshing)
			{
				// A slider at 7500 writes a fraction of 0.75.
				PositionAsFraction = newValue / BAR_FACTOR;
			}
		}

		private void text_TextChanged(string text)
		{
			Text = text;
		}
	}

	/// <summary>Utility class for the 'percentage controls'.</summary>
	public class RefreshState
	{
		public string Label
		{
			get { return m_label; }
			set { m_label = value; }
		}

		public bool Enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		private string m_label;
		private bool m_enabled = true;
	}

	/// <summary>
	/// A slider control which displays and edits a fractional option value as a percentage.
	/// </summary>
	public class PercentageControl : SliderControl
	{
		// The factor we need to convert the float value into a percentage

		private const double PERCENTAGE_FACTOR = 100.0;

		private static string s_percent_format;

		public PercentageControl(Option opt, CreateSettings settings)
			: base(opt, settings)
		{
			MyControl.RightControl.Size = new Size(50, 20);
		}

		public override void Refresh(CreateSettings settings, RefreshState stateSettings)
		{
			base.Refresh(settings, stateSettings);

			if (stateSettings != null)
			{
				// We don't have to worry about updates to that value :
				if (s_percent_format == null)
				{
					s_percent_format = Gui.NWString.GetResString("RoamerGUI_UnitSuffix");
				}

				using (clr.LcUOptionLock oplock = new clr.LcUOptionLock())
				{
					stateSettings.Label = Option.GetUserName(oplock) + " "
						+ System.String.Format(s_percent_format, "%");
				}
			}
		}

		protected override double PositionAsFraction
		{
			get
			{
				using (clr.LcUOptionLock oplock = new clr.LcUOptionLock())
				{
					double val = Option.GetAsData(oplock).GetSafeAnyFloat();

					return val;
				}
			}
			set
			{
				// Submits the fraction as given, with no range check here; the slider's own limits
				// keep it within 0 to 1.
				using (clr.LcUData data = new clr.LcUData())
				{
					data.SetFloat(value);

					bool success = SetData(data);
					ChangeManager.SetIsInvalid(this, !success);
				}
			}
		}

		protected override string Text
		{
			get
			{
				double val;
				string ret;
				using (clr.LcUOptionLock oplock = new clr.LcUOptionLock())
				{
					val = Option.GetAsData(oplock).GetSafeAnyFloat();
					ret = (val * PERCENTAGE_FACTOR).ToString();
				}

				return ret;
			}
			// Text that does not parse, or parses outside 0 to 100, is not submitted and marks the
			// control invalid. For example, "50" stores 0.5.
			set
			{
				bool success = false;

				// Lock the options in read-only mode:
				using (new clr.LcUOptionLock())
				{
					double val;

					try
					{
						// Double.Parse uses the current culture, so the decimal separator follows
						// the user's locale.
						val = System.Double.Parse(value);

						// If it's invalid or valid within the range, set it:

						if (val >= 0.0 && val <= PERCENTAGE_FACTOR)
						{
							using (clr.LcUData data = new clr.LcUData())
							{
								data.SetFloat(val / PERCENTAGE_FACTOR);

								success = SetData(data);
							}
						} // valid if
					}
					catch (System.FormatException)
					{
					}
					catch (System.OverflowException)
					{
					}
				} // End of read-only lock block
				ChangeManager.SetIsInvalid(this, !success);
			}
		}

		[System.Diagnostics.Conditional("DEBUG")]
		private static void s_assert_range(double val)
		{
		}
	}

	/// <summary>Hosts the grid view used by <see cref="ArrayGridControl"/>.</summary>
	class ArrayGridView : LogComposite
	{
		private DataGridView m_data_grid = new DataGridView();

		public ArrayGridView()
		{
			m_data_grid.Name = "m_data_grid";			

			AddControl(m_data_grid);

			// Dock the grid view:
			Layout.AddControl(m_data_grid).LayoutProperties.Dock = Gui.Interface.DockPosition.Fill;
		}

		public DataGridView GridView
		{
			get { return m_data_grid; }
		}
	}

	/// <summary>A more general 'control' for basic C++ arrays which arrive as sets.</summary>
	class ArrayGridControl : SetControlHandle<LogContainer>, ArrayControl.IArrayPanel
	{
		ArrayGridView m_grid_view;

		/// <summary>
		/// Returns null for an empty set, so the caller gets no grid rather than one with no rows.
		/// </summary>
		public static ArrayGridControl Create(Option optSet, CreateSettings fromSettings)
		{
			clr.LcUOptionSet arr = optSet.GetAsSet(fromSettings.Lock);
			if (arr.GetNumOptions() == 0)
				return null;

			return new ArrayGridControl(optSet, fromSettings);
		}

		private ArrayGridControl(Option optSet, CreateSettings fromSettings)
			: base(optSet, fromSettings)
		{
			m_grid_view = new ArrayGridView();

			MyControl.AddControl(m_grid_view);

			// Dock the grid view:
			MyControl.Layout.AddControl(m_grid_view).LayoutProperties.Dock = Gui.Interface.DockPosition.Fill;

			DataGridView gridView = GridView;
			gridView.Size = new Size(gridView.Size.Width, 20);
			// Starts with one unnamed placeholder column, which SetUpColumn removes when the first
			// named column is added.
			gridView.ColumnCount = 1;
			gridView.Text = optSet.GetUserName(fromSettings.Lock);

			gridView.CellValidating += grid_CellValidating;
			gridView.CellBeginEdit += grid_CellBeginEdit;
			gridView.CellClick += grid_CellClick;

			gridView.SelectionChanged += grid_SelectionChanged;

			gridView.AllowUserToAddRows = false;
			gridView.AllowUserToDeleteRows = false;
			gridView.MultiSelect = false;

			// We don't need any row headers -  they need to be enabled for the column headers to appear
			// - if we're going to set the column headers to the attribute names:
			gridView.RowHeadersVisible = false;

			// We have to add a series of columns, one for each member of the array attribute we need
			// to iterate over.  So we need to query the array first and find out how big it is - only
			// one level of recursion is necessary.

			clr.LcUOptionSet own_data = Option.GetAsSet(fromSettings.Lock);
			clr.LcUData null_data = new clr.LcUData();

			// If it is C++ and therefore has a fixed size, it's a data option (the first parameter
			// is rather unnecessarily there, because it is always zero):

			clr.LcUOptionSet sub_data = own_data.GetValue(0, null_data);

			String path = Option.GetFullyQualifiedName(fromSettings.Lock);

			if (sub_data != null)
			{
				// It's a multi set, so iterate over its members from the base
				// option handle and just id them with zeroes as sub indices:

				for (int i = 0; i != sub_data.GetNumOptions(); i++)
				{
					Option arr_value = Option.CreateHandle(path, 0, i, Option.Root);
					// The header of the column is the function of the underlying option,
					// whether the option is data or set - we will iot do a GetValue on the
					// sub indices (it's another level down from the base option):

					SetUpColumn(arr_value.GetUserName(fromSettings.Lock), arr_value, fromSettings.Lock);
				}
			}
			else
			{
				// It's just an array at the last level, so use the option's own name for the column
				Option arr_value = Option.CreateHandle(path, 0, Option.Root);

				SetUpColumn(Option.GetUserName(fromSettings.Lock), arr_value, fromSettings.Lock);
			}

			// All rows are originally 1-dimensional
			gridView.Rows.Add(own_data.GetNumOptions());
		}

		public override void Refresh(CreateSettings settings, RefreshState stateSettings)
		{
			clr.LcUOptionSet arr = Option.GetAsSet(settings.Lock);
			String path = Option.GetFullyQualifiedName(settings.Lock);

			int new_rows = arr.GetNumOptions();
			int old_rows = GridView.Rows.Count;

			// Rows are added or removed from the end so the row count equals the element count
			// before each row is refilled.
			int add_rows = new_rows - old_rows;

			if (add_rows > 0)
			{
				GridView.Rows.Add(add_rows);
			}
			else
			{
				while (add_rows != 0)
				{
					GridView.Rows.RemoveAt(GridView.Rows.Count - 1);
					// add_rows is negative here and counts up to zero, one removal per step.
					add_rows += 1;
				}
			}

			for (int i = 0; i != new_rows; i++)
			{
				Option opt = Option.CreateHandle(path, i, Option.Root);
				SetRow(opt, settings.Lock);
			}
		}

		public override void IdleUpdate()
		{
			base.IdleUpdate();

			DataGridView grid = GridView;

			/// If you request changes on a control that has been edited, you must
			/// push the changes to the underlying options yourself - this is crucial
			/// for boolean options, for example, because the checkbox is actually a
			/// property of the cell, not the underlying control (bit weird fitting boolean
			/// options into array controls, then).
			DataGridViewSelectedCellCollection selected = grid.SelectedCells;

			if (selected != null && selected.Count == 1)
			{
				DataGridViewCell cell = selected[0];
				Option opt = (Option)cell.Tag;

				if (cell.IsInEditMode)
				{
					using (clr.LcUOptionLock olock = new clr.LcUOptionLock())
					{
						clr.LcUData opt_data = opt.GetAsData(olock);

						clr.LcUData.Type data_type = opt_data.GetType();

						if (data_type == clr.LcUData.Type.eBoolType)
						{
							// Treat blank checkboxes as 'set' or present:

							bool val = (bool)cell.EditedFormattedValue;

							// Submitted only on a real change, so idle passes do not resubmit the
							// same value.
							if (val != opt_data.GetSafeBoolean())
							{
								opt_data.SetBoolean(val);
								ChangeManager.SetDataAt(opt, opt_data);
							}
						}
						else if (data_type == clr.LcUData.Type.eNameType)
						{
							// It's allowable to have a combo box open within the cell,
							//. if it is open, then don't try to resubmit an option, since
							// the validity of the change is present:

							DataGridViewComboBoxEditingControl combo = grid.EditingControl as
								DataGridViewComboBoxEditingControl;

							// While the drop-down is open the choice is not final, so submission
							// waits until it closes.
							if (!combo.DroppedDown)
							{
								// Controls always store the value as a string:
								object obj_val = cell.EditedFormattedValue;
								clr.LcUName new_name = GetNameFor(opt, obj_val);

								SubmitValidEnum(opt, new_name, olock);
							}
						}
					}
				}
			}
		}

		// Convert an object to its underlying name type. Returns null if it's not a known enumeration
		// value.
		private clr.LcUName GetNameFor(Option opt, object val)
		{
			string selected = val.ToString();
			List<KeyValuePair<string, string>> values = EnumControl.EnumValues(opt);

			clr.LcUName new_name;

			foreach (KeyValuePair<string, string> kvp in values)
			{
				if (kvp.Value == selected)
				{
					new_name = new clr.LcUName(kvp.Key, kvp.Value);
					return new_name;
				}
			}
			return null;
		}


		/// <summary>
		/// Each row is a set of cells that may correspond to a fixed dimension of 1, in which case
		/// just the first cell of the row is set. Otherwise, the row as a whole represents a
		/// 2-dimensional vector if there are 2 cells in the row, etc.
		/// There will only be one row if all row heights (the dimension besides the cells within the row)
		/// are all 1.
		/// </summary>
		private void SetRow(Option opt, clr.LcUOptionLock olock)
		{
			DataGridView grid = GridView;

			// The row is found by the option's index, so rows must already exist, which Refresh
			// ensures.
			DataGridViewRow row = grid.Rows[opt.Index];

			// Tag and header are set only once, when the row is first filled; later refreshes only
			// update the values.
			if (row.Tag == null)
			{
				row.Tag = opt;
				row.Resizable = DataGridViewTriState.False;
				row.HeaderCell.Value = (opt.Index + 1).ToString();
			}

			String unique = null;

			if (opt.IsData())
			{
				clr.LcUData opt_data = opt.GetAsData(olock);

				// Get the data, and format it for the column:

				if (unique == null)
				{
					unique = Option.GetUserName(olock);
					SetUpColumn(unique, opt, olock);
				}

				DataGridViewCell cell = row.Cells[0];
				cell.Tag = opt;
				String format = CellText(opt_data, cell);
				SetDataSource(cell, opt_data);
				cell.Value = format;
			}
			else
			{
				// Walk the option tree to its leaves gathering the 1-D cells that form
				// the row, and put them into their corresponding columns:

				clr.LcUOptionSet opt_set = opt.GetAsSet(olock);

				int count = opt_set.GetNumOptions();
				String path = opt.OwnerPath;

				for (int i = 0; i != count; i++)
				{
					Option opt_sub = Option.CreateHandle(path, opt.Index, i, opt.Root);

					//We shouldn't have to worry about this option being data, because
					//it came from a multiset
					clr.LcUData opt_data = opt_sub.GetAsData(olock);
					// Members of a row must be data; a nested set cannot be shown in one cell.
					if (opt_data == null)
					{
						throw new System.Exception(
							"ArrayControl - can't generate set within set, should have been other control");
					}

					String name = opt_sub.GetUserName(olock);
					if (String.IsNullOrEmpty(name))
					{
						// An unnamed member falls back to its type name, which must match a column
						// name or the cell lookup fails.
						name = opt_data.GetType().ToString();
					}

					DataGridViewCell cell = row.Cells[name];
					cell.Tag = opt_sub;

					String format = CellText(opt_data, cell);

					cell.Value = format;
				}
			}
		}

		private void grid_SelectionChanged(object sender, EventArgs e)
		{
			DataGridViewSelectedCellCollection selected = GridView.SelectedCells;
			// At the moment, we don't support multiple selection, so just stick with the first cell.

			if (selected != null && selected.Count >= 1)
			{
				Option opt = (Option)selected[0].Tag;
				ChangeManager.SelectedOption = opt;
			}
			else
			{
				ChangeManager.SelectedOption = null;
			}
		}

		private void grid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			Option opt = OptionFor(e.ColumnIndex, e.RowIndex);
			if (opt == null)
			{
				// Cells need an attached option to enable the edit:
				e.Cancel = true;
			}
		}

		private void grid_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			int i, j;
			
			i = e.ColumnIndex;
			j = e.RowIndex;

			// A negative index means a header was clicked, which has no cell.
			if (j < 0 || i < 0)
				return;

			DataGridViewCell cell = GridView.Rows[j].Cells[i];

			// Start editing combo box cells straight away:
			if (cell is DataGridViewComboBoxCell)
			{
				// Passing true selects all the text when the edit starts, so a combo cell opens
				// for editing on the first click.
				GridView.BeginEdit(true);
			}
		}


		private void grid_CellValidating(object sender,
			DataGridViewCellValidatingEventArgs e)
		{
			using (clr.LcUOptionLock olock = new clr.LcUOptionLock())
			{
				DataGridViewCell cell = GetCell(e.ColumnIndex, e.RowIndex);
				Option opt = OptionFor(cell);

				int data_size = Option.GetAsSet(olock).GetNumOptions();
				// The early return is taken whenever the row index is past the last element.
				if (e.RowIndex >= data_size)
				{
					// Not a data cell:
					return;
				}

				clr.LcUData data = opt.GetAsData(olock);

				bool success = true;

				object val = e.FormattedValue;
				string str_val = val.ToString();

				// The name type can't be 'cleanly' validated, so we have to special case it and get out:
				if (data.GetType() == clr.LcUData.Type.eNameType)
				{
					clr.LcUName selected_name = GetNameFor(opt, val);
					success = SubmitValidEnum(opt, selected_name, olock);
				}
				else
				{
					// Otherwise we try our best to ensure that the new cell value is properly formed
					// data from our point of view, calling the appropriate validator for each value:
					switch (data.GetType())
					{
						case clr.LcUData.Type.eIntType:
							success = IntControl.Submit(opt, ChangeManager, str_val, olock);
							break;
						case clr.LcUData.Type.eBoolType:
							{
								string str = str_val;
								bool new_bool = (String.Compare(str, "true", true) == 0);

								data.SetBoolean(new_bool);

								success = ChangeManager.SetDataAt(opt, data);
								break;
							}
						case clr.LcUData.Type.eFloatType:
						case clr.LcUData.Type.eDoubleType:
						case clr.LcUData.Type.eAnyFloatType:
							success = FloatControl.Submit((Option)cell.Tag, ChangeManager, str_val, olock);
							break;
						case clr.LcUData.Type.eWideStringType:
							data.SetWideString(str_val);
							success = ChangeManager.SetDataAt(opt, data);
							break;
						default:
							throw new System.Exception("ArrayGridControl.grid_Validating - " + 
								"option at (" + e.ColumnIndex + "," + e.RowIndex + ") should not have been in grid");
					}
				}

				// The success could be that a valid value, which is not the one the user entered,
				// might have been chosen:
				if (success)
				{
					cell.Value = str_val;
				}
				else
				{
					e.Cancel = true;

					// Reset its data, if the data is changed
					clr.LcUData new_data = opt.GetAsData(olock);
					cell.Value = CellText(new_data, cell);
				}
			}
		}

		public int Selection
		{
			get
			{
				DataGridViewSelectedCellCollection selected = GridView.SelectedCells;

				if (selected == null || selected.Count == 0)
				{
					return -1;
				}

				// Gives the smallest element index among the selected rows, or -1 when nothing is
				// selected.
				int idx = System.Int32.MaxValue;

				for (int i = 0, num = selected.Count; i != num; i++)
				{
					DataGridViewRow row = GridView.Rows[selected[i].RowIndex];

					Option opt_cell = (Option)(row.Tag);
					int new_idx = opt_cell.Index;
					if (new_idx < idx)
						idx = new_idx;
				}

				return idx;
			}
			set
			{
				int cell_index = 0;

				// Try to keep the selection in the same column, if there is one,
				// otherwise we'll use column 0 as the default (left-most):

				DataGridViewSelectedCellCollection selection = GridView.SelectedCells;
				if (selection != null && selection.Count > 0)
				{
					cell_index = selection[0].ColumnIndex;
				}

				GridView.ClearSelection();
				// Throws if value is outside the row range.
				GridView.CurrentCell = GridView.Rows[value].Cells[cell_index];
			}
		}

		public bool LoseFocus()
		{
			return true;
		}

		public ControlHandle Panel
		{
			get { return this; }
		}

		public override bool TrySelectOption(Option opt)
		{
			using (clr.LcUOptionLock oplock = new clr.LcUOptionLock())
			{
				//Is the option within the grid's option?
				if (opt.OwnerPath == Option.GetFullyQualifiedName(oplock))
				{
					// Work out which cell to select, based on opt's parent index, or,
					// if there is none, its index:

					int par_idx = opt.ParentIndex;
					int option_idx = opt.Index;

					// A ParentIndex of -1 means the option is an element itself, so its index
					// picks the row and column 0 is used.
					bool id_row_only = (par_idx == -1);

					int row_idx = id_row_only ? option_idx : par_idx;

					DataGridViewRowCollection rows = GridView.Rows;
					if (row_idx < rows.Count)
					{
						// Go
						DataGridViewRow row = rows[row_idx];
						DataGridViewCellCollection cells = row.Cells;

						// A member index beyond the row's cells falls back to column 0.
						if (id_row_only || option_idx >= cells.Count)
						{
							option_idx = 0;
						}

						GridView.Focus();
						GridView.ClearSelection();
						GridView.CurrentCell = cells[option_idx];

						return true;
					}
				}
			}
			return false;
		}

		private string CellText(clr.LcUData data, DataGridViewCell cell)
		{
			string str = null;

			switch (data.GetType())
			{
				case clr.LcUData.Type.eIntType:
					str = data.GetSafeInt32().ToString();
					break;
				case clr.LcUData.Type.eDoubleType:
				case clr.LcUData.Type.eAnyFloatType:
				case clr.LcUData.Type.eFloatType:
					str = data.GetSafeFloat().ToString();
					break;
				case clr.LcUData.Type.eWideStringType:
					str = data.GetSafeWideString().ToString();
					break;
				case clr.LcUData.Type.eNameType:
					{
						clr.LcUName name = data.GetSafeName();
						str = name.GetName();

						// Regenerate the entire contents of the cell, as we want to be resilient about
						// when the drop-down combo value is popped up:

						DataGridViewComboBoxCell cc = (DataGridViewComboBoxCell)cell;
						Option opt_cell = (Option)cc.Tag;
						List<KeyValuePair<string, string>> values = EnumControl.EnumValues(opt_cell);

						// Remove previous items:
						DataGridViewComboBoxCell.ObjectCollection items = cc.Items;

						string display = null;

						int values_num = values.Count;
						for (int i = 0; i != values_num; i++)
						{
							KeyValuePair<string, String> kvp = values[i];
							clr.LcUName cur = new clr.LcUName(kvp.Key, kvp.Value);

							// The comparison is ==, so display stays null unless it returns true,
							// and the cell is then left blank.
							if (cur == name)
							{
								display = kvp.Value;
							}

							items.Insert(i, kvp.Value);
						}
						cc.Value = display;

						str = display;

						// Tidy up any left over options
						while (items.Count > values_num)
						{
							items.RemoveAt(values_num);
						}
					}
					break;
				case clr.LcUData.Type.eBoolType:
					str = (data.GetSafeBoolean()) ? "true" : "false";
					break;
				default:
					str = "(unknown)";
					break;
			}
			return str;
		}

		private bool SubmitValidEnum(Option opt, clr.LcUName value,
			clr.LcUOptionLock olock)
		{
			return EnumControl.Submit(opt, value, ChangeManager);
		}

		private DataGridViewColumn SetUpColumn(string header, Option initData,
			clr.LcUOptionLock olock)
		{
			DataGridView grid = GridView;

			clr.LcUData data = initData.GetAsData(olock);

			DataGridViewColumn column;

			// Column names are the keys, so members with the same display name share a column.
			if (!grid.Columns.Contains(header))
			{
				int column_num = -1;

				// Drops the unnamed placeholder column before the first real one is added.
				if (grid.Columns.Count == 1 && grid.Columns[0].Name == String.Empty)
				{
					// The dummy column was present:
					grid.Columns.Remove(String.Empty);
				}

				// Treat enum types seperately - EnumType in options db is always
				// considered to be a mutually exclusive thing - we should workout whether
				// this is always the case:
				if (data.GetType() == clr.LcUData.Type.eNameType)
				{
					DataGridViewComboBoxColumn cmb = new DataGridViewComboBoxColumn();

					List<KeyValuePair<string, String>> vals = EnumControl.EnumValues(initData);

					foreach (KeyValuePair<string, String> kvp in vals)
					{
						// Don't bother with underlying values, leave those as our 'standard'
						// because the options don't use them anyway.
						cmb.Items.Add(kvp.Value);
					}

					cmb.Name = header;
					column_num = grid.Columns.Add(cmb);
				}
				else if (data.GetType() == clr.LcUData.Type.eBoolType)
				{
					DataGridViewCheckBoxColumn co = new DataGridViewCheckBoxColumn();
					co.Name = header;
					column_num = grid.Columns.Add(co);
				}
				else
				{
					column_num = grid.Columns.Add(header, header);
				}

				column = grid.Columns[column_num];

				// fill the available space
				column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				column.SortMode = DataGridViewColumnSortMode.NotSortable;
			}
			else
			{
				column = grid.Columns[header];
			}

			return column;
		}

		private DataGridViewCell GetCell(int column, int row)
		{
			return GridView.Rows[row].Cells[column];
		}

		private Option OptionFor(DataGridViewCell cell)
		{
			return ((Option)cell.Tag);
		}

		private Option OptionFor(int column, int row)
		{
			return OptionFor(GetCell(column, row));
		}

		private void SetDataSource(DataGridViewCell cell, clr.LcUData data)
		{
			new DataGridViewComboBoxColumn();
		}

		private DataGridView GridView
		{
			get { return m_grid_view.GridView; }
		}
	}
}

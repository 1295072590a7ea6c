using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Autodesk.Pelvotor.Gui.Common.View
{
	/// <summary>
	/// DataGrid designed to allow column contents to be bound based on a provided set of DataGridColumn definitions.
	/// Additional "fixed" columns can be provide as well that will always appear at the front of the column order.
	/// </summary>
	/// <remarks>
	/// 
	/// This grid supports arbitrary column definitions by providing BindingColumnDefinitions properties which provide
	/// column definitions. These column definitions have to be IDataGridColumn instances that provide
	/// sufficient information to construct a DataGridColumn instance.  A BindingDataGridColumnFactory is provided to perform
	/// these column constructions based on the column definition type.  By default the VariantDataColumn 
	/// type is supported.
	/// 
	/// In addition, there can also be additional columns provided in the FixedColumnDefinitions that will always
	/// appear before the BindingColumnDefintions columns.  This facility could be useful for cases where there are
	/// columns that always appear such as Id, name, label, etc.
	/// 
	/// The reason for this is that the DataGrid.Columns property is not bindable and this got in the way of providing flexible
	/// bindings for columns.  Although not quite as convenient as the Columns property, assigning a IList for 
	/// the BindingColumnDefition property is nearly equivalent.
	/// </remarks>
	public class BindingDataGrid : DataGrid
	{
		/// <summary>
		/// Last minute static constructor so I can supply a default mechanism for handling bound column definitions.
		/// </summary>
		static BindingDataGrid()
		{
			//The DependencyObject has to be created after the BindingDataGrid type is allocated e a typeof call
			//will cause a type load which will fail as the DependencyProperty isn't initialized before it is needed
			BindingColumnDefinitionsProperty = DependencyProperty.Register("BindingColumnDefinitions", typeof(ObservableCollection<IDataGridColumn>),
				typeof(BindingDataGrid), new PropertyMetadata(new PropertyChangedCallback(BindingColumnDefinitionsChanged)));
			// Registered inside the static constructor so the fields exist before the factory
			// registration below and before any instance is built.
			FixedColumnDefinitionsProperty = DependencyProperty.Register("FixedColumnDefinitions", typeof(ObservableCollection<DataGridColumn>),
				typeof(BindingDataGrid), new PropertyMetadata(new PropertyChangedCallback(FixedColumnDefinitionsChanged)));

			//register the default column creators
			BindingDataGridColumnFactory.RegisterColumnType(typeof(VariantDataColumn), new BindingDataGridColumnCreator(CreateVariantDataColumn));
		}

		/// <summary>
		/// Construct the column collections
		/// </summary>
		public BindingDataGrid()
		{
			//By providing the collection we can bind against it in XAML even when there are no fixed columns
			base.SetValue(FixedColumnDefinitionsProperty, new ObservableCollection<DataGridColumn>());
		}

		/// <summary>
		/// Property for use when binding against an arbitrary set of binding column definitions
		/// </summary>
		public static DependencyProperty BindingColumnDefinitionsProperty
		{
			get;
			private set;
		}

		/// <summary>
		/// Property for setting the fixed columns collection in XAML.  This is probably for convenience
		/// over supplying a constructor that takes column definitions.
		/// </summary>
		public static DependencyProperty FixedColumnDefinitionsProperty
		{
			get;
			private set;
		}

		/// <summary>
		/// Getter for the binding column definitions
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static ObservableCollection<IDataGridColumn> GetBindingColumnDefinitions(DependencyObject obj)
		{
			return (ObservableCollection<IDataGridColumn>)obj.GetValue(BindingColumnDefinitionsProperty);
		}

		/// <summary>
		/// Setter for the binding column definitions
		/// </summary>
		public static void SetBindingColumnDefinitions(DependencyObject obj, ObservableCollection<IDataGridColumn> value)
		{
			obj.SetValue(BindingColumnDefinitionsProperty, value);
		}

		/// <summary>
		/// Getter for the fixed column definitions
		/// </summary>
		public static ObservableCollection<DataGridColumn> GetFixedColumnDefinitions(DependencyObject obj)
		{
			return (ObservableCollection<DataGridColumn>)obj.GetValue(FixedColumnDefinitionsProperty);
		}

		/// <summary>
		/// Setter for the fixed column definitions
		/// </summary>
		public static void SetFixedColumnDefinitions(DependencyObject obj, ObservableCollection<DataGridColumn> value)
		{
			obj.SetValue(FixedColumnDefinitionsProperty, value);
		}

		private static void BindingColumnDefinitionsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			ColumnDefinitionChanged<IDataGridColumn>(sender, e);
		}

		private static void FixedColumnDefinitionsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			ColumnDefinitionChanged<DataGridColumn>(sender, e);
		}

		/// <summary>
		/// Any add, remove, move or reset in either list triggers a full rebuild.
		/// </summary>
		private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			RebuildColumns();
		}

		private void RebuildColumns()
		{
			// Every change in either list rebuilds the whole column set from scratch, so column
			// order is always fixed columns first, then the defined columns in list order.
			Columns.Clear();

			//add the fixed columns first
			ObservableCollection<DataGridColumn> fixed_columns = GetFixedColumnDefinitions(this);

			// A null list is skipped so either list may be absent without failing the rebuild.
			if (fixed_columns != null)
				foreach (DataGridColumn column in fixed_columns)
					Columns.Add(column);

			//then add the columns bound based on column headers and information provided by column definitions
			ObservableCollection<IDataGridColumn> column_defs = GetBindingColumnDefinitions(this);

			if (column_defs != null)
				foreach (IDataGridColumn column_def in column_defs)
					Columns.Add(MakeColumn(column_def));
		}

		/// <summary>
		/// Shared by both properties; T must match the property's registered collection type or the
		/// casts below throw.
		/// </summary>
		private static void ColumnDefinitionChanged<T>(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			// Only grids of this type are handled; any other sender is ignored.
			BindingDataGrid grid = sender as BindingDataGrid;

			if (grid != null)
			{
				// Detach from the old list before attaching to the new one so a replaced list can
				// no longer trigger rebuilds of this grid.
				if (e.OldValue != null)
				{
					ObservableCollection<T> collection = (ObservableCollection<T>)e.OldValue;
					collection.CollectionChanged -= grid.CollectionChanged;
				}

				if (e.NewValue != null)
				{
					ObservableCollection<T> new_collection = (ObservableCollection<T>)e.NewValue;
					new_collection.CollectionChanged += grid.CollectionChanged;
					// Rebuilding only when the new value is non-null leaves the previous columns
					// in place if a list is set to null; a later rebuild drops that list's
					// columns.
					grid.RebuildColumns();
				}
			}
		}

		/// <summary>
		/// Use whatever means we have to make a column for this element
		/// </summary>
		/// <param name="col_def"></param>
		/// <returns></returns>
		private DataGridColumn MakeColumn(IDataGridColumn col_def)
		{
			DataGridColumn data_grid_column = null;

			IBindingDataGridColumn binding_column = col_def as IBindingDataGridColumn;

			if (binding_column != null)
			{
				// A type registered with the factory takes precedence; the plain text column is
				// only the fallback when the factory returns null for a text column definition.
				data_grid_column = BindingDataGridColumnFactory.CreateColumn(binding_column);

				if (data_grid_column == null && col_def is IBindingDataGridTextColumn)
				{
					data_grid_column = new DataGridTextColumn();
					//bind the column to the appropriate property
					(data_grid_column as DataGridBoundColumn).Binding = new Binding(binding_column.Property);
				}
			}

			// A definition that is not a binding column, or is one but neither registered nor a text
			// column, cannot be shown, so it is rejected rather than added as an empty column.
			if (data_grid_column == null)
				throw new ArgumentException("Didn't receive an expected column interface type", "col_def");

			// The header always comes from the definition, overriding anything the factory set.
			data_grid_column.Header = col_def.Header;

			return data_grid_column;
		}



		/// <summary>
		/// Registered with the factory for VariantDataColumn; the column displays values through
		/// VariantDataConverter instead of binding them directly.
		/// </summary>
		private static DataGridTextColumn CreateVariantDataColumn(IBindingDataGridColumn columnDefinition)
		{
			VariantDataColumn variantColumnDefinition = columnDefinition as VariantDataColumn;

			//create the text column and hook up the binding
			DataGridTextColumn textColumn = new DataGridTextColumn();

			//create the binding converter to handle the conversion
			Binding binding = new Binding();
			binding.Converter = new VariantDataConverter();
			// The path comes from the definition's Property, so each row's value at that path is
			// what gets converted.
			binding.Path = new System.Windows.PropertyPath(columnDefinition.Property);

			//bind the column to the appropriate property
			(textColumn as DataGridBoundColumn).Binding = binding;

			return textColumn;
		}
	}
}

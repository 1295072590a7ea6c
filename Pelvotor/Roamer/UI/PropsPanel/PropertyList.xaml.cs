/*
 * Drives a WPF list view of property view models. It binds the Properties collection to u_list and
 * hands sorting, grouping and column sizing to a ListSortingUtility. It also turns selected rows
 * into clipboard text, searches or selection sets. Nothing is bound or sized until a sorting
 * utility exists, which comes either from turning Grouping on or from the ListSorter state
 * attached to the control; each path then calls OnPropertiesChanged, which sets the items source
 * and schedules ResizeColumns at render priority. PropertyVM builds each row's display string
 * lazily on the first read of Value, choosing a link, editable or plain StringProperty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Gui.Common.VM;
using Syncfusion.Windows.Shared;

namespace Autodesk.Pelvotor.Roamer.UI.PropsPanel
{
    using Autodesk.Pelvotor.Api.Interop;
    using Autodesk.Pelvotor.Gui.Roamer.PropsPanel;

	/// <summary>
	/// Interaction logic for PropertyList.xaml
	/// </summary>
	public partial class PropertyList : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// Defaults to false; every change runs OnGroupingPropertyChanged, which acts only when the
		/// value becomes true.
		/// </summary>
		public static readonly DependencyProperty GroupingProperty =
			DependencyProperty.Register("Grouping", typeof(bool), typeof(PropertyList), new FrameworkPropertyMetadata(false, OnGroupingPropertyChanged));

		/// <summary>
		/// Every new value reruns OnPropertiesChanged, which rebinds u_list only if a sorting
		/// utility already exists.
		/// </summary>
		public static readonly DependencyProperty PropertiesProperty =
			DependencyProperty.Register("Properties", typeof(IEnumerable<IPropertyVM>), typeof(PropertyList), new FrameworkPropertyMetadata(null, OnPropertiesPropertyChanged));

		/// <summary>
		/// Stays null until Grouping is turned on or the ListSorter state changes; while it is
		/// null, OnPropertiesChanged and ResizeColumns return early and the sort helpers return
		/// null.
		/// </summary>
		private ListSortingUtility m_list_sorting_utility;

		/// <summary>
		/// Update the list sorters when grouping property is changed
		/// </summary>
		/// <param name="dependencyObject">The object</param>
		/// <param name="e">Event arguments</param>
		private static void OnGroupingPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e) 
		{
			PropertyList list = dependencyObject as PropertyList;
			// The utility is created once, so turning Grouping off later keeps the existing
			// grouping, and enabling Grouping after the ListSorter state has supplied a utility
			// adds no category grouping.
			if (list.Grouping && list.m_list_sorting_utility == null)
			{
				list.m_list_sorting_utility = new ListSortingUtility(list.Resources);
				// Rows are grouped by their CategoryDisplayName through CategoryGroupDescription.
				list.m_list_sorting_utility.SetGrouping(new CategoryGroupDescription(), "CategoryDisplayName");
				// Rebinds now, because a Properties value set while the utility was null was
				// ignored.
				list.OnPropertiesChanged();
			}
		}

		private static void OnPropertiesPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			(dependencyObject as PropertyList).OnPropertiesChanged();
		}

		public bool Grouping
		{
			get { return (bool)GetValue(GroupingProperty); }
			set { SetValue(GroupingProperty, value); }
		}

		public IEnumerable<IPropertyVM> Properties
		{
			get { return (IEnumerable<IPropertyVM>)GetValue(PropertiesProperty); }
			set { SetValue(PropertiesProperty, value); }
		}

		public IEnumerable SelectedItems { get { return u_list.SelectedItems; } }

		public bool CanEdit
		{
			// True when no selected row has IsEditable false, so an empty selection also counts as
			// editable.
			get { return !u_list.SelectedItems.Cast<IPropertyVM>().Where(p => !p.IsEditable).Any(); }
		}

		public bool AllowSearchCreation
		{
			// Asks the session licence check on every read; the result is not cached.
			get { return PelvoTor.clr.LcUSession.IsModuleLicensed("context_menu_find_object"); }
		}

		public DataTemplateSelector HeaderTemplateSelector { get; private set; }

		public PropertyList()
		{
			// Set before InitializeComponent, so it is already non-null while the XAML markup
			// loads.
			HeaderTemplateSelector = new HeaderTemplateSelector(this);
			InitializeComponent();
			CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, Delete));
			CommandBindings.Add(new CommandBinding(RoutedCommands.RenameCommand, Rename));

			// The list binds against this control, so CanEdit and the other properties here
			// resolve from it.
			u_list.DataContext = this;

			// Call CanEdit change everytime SelectionChanged fires.
			u_list.SelectionChanged += (s, e) =>
			{
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CanEdit"));
				// Marking the event handled stops SelectionChanged from bubbling on to enclosing
				// selectors.
				e.Handled = true;
			};

			//Hook into the list sorting tool, since when the columns widths are being set/updated are dependant on those settings.
			var dpDescriptor = DependencyPropertyDescriptor.FromProperty(Gui.Common.View.ListSorter.StateProperty, this.GetType());

			dpDescriptor.AddValueChanged(this, (s, e) =>
			{
				// The utility is replaced with whatever the attached ListSorter state holds, even
				// if grouping had already created one; the list is then rebound with it.
				m_list_sorting_utility = Gui.Common.View.ListSorter.GetState(this);

				OnPropertiesChanged();
			});
		}

		private void Delete(object sender, RoutedEventArgs e)
		{
			// Selected editable rows are grouped by their owning CategoryVM, so each category gets
			// one Remove call carrying all of its rows; rows of other types are skipped.
			foreach (var group in u_list.SelectedItems.OfType<EditablePropertyVM>().GroupBy(s => s.Category))
			{
				group.Key.Remove(group);
			}
		}

		private void Rename(object sender, RoutedEventArgs e)
		{
			// Only the first selected property is renamed, and only if it is an EditablePropertyVM.
			EditablePropertyVM selectedProp = u_list.SelectedItems.Cast<object>().FirstOrDefault() as EditablePropertyVM;
			if (selectedProp != null)
			{
				selectedProp.IsEditing = true;
			}
		}

		private void Edit(object sender, RoutedEventArgs e)
		{
			// Puts each selected row's EditableValue into edit mode; the Cast requires every
			// selected item to be an EditablePropertyVM.
			foreach (EditableProperty p in u_list.SelectedItems.Cast<EditablePropertyVM>().Select(p => p.EditableValue))
			{
				p.IsEditing = true;
			}
		}

		private void EditDone(object sender, RoutedEventArgs e)
		{
			if (!(sender is FrameworkElement fe))
			{
				return;
			}

			// The editor's DataContext is either an EditableProperty, which saves itself, or an
			// EditableData, whose Owner is saved.
			if (fe?.DataContext is EditableProperty property)
			{
				property.Save();
			}
			else if (fe?.DataContext is EditableData data)
			{
				data.Owner.Save();
			}
		}

		private void EditCancel(object sender, RoutedEventArgs e)
		{
			if (!(sender is FrameworkElement fe))
			{
				return;
			}

			// Cancelling only clears IsEditing and saves nothing.
			if (fe?.DataContext is EditableProperty property)
			{
				property.IsEditing = false;
			}
			else if (fe?.DataContext is EditableData data)
			{
				data.Owner.IsEditing = false;
			}
		}

		private void EditValue_MouseEvent(object sender, MouseButtonEventArgs e)
		{
			// Only a double click enters edit mode; single clicks pass through.
			if (e.ClickCount == 2)
			{
				if ((sender as FrameworkElement)?.DataContext is EditableProperty property)
				{
					property.IsEditing = true;
				}
			}
		}

		private void EditValue_TextBox_Loaded(object sender, EventArgs e)
		{
			if (sender is FrameworkElement element)
			{
				// Focusing the editor as soon as it loads lets typing go straight into it.
				element.Focus();
			}
		}

		private void EditValue_TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (!(sender is FrameworkElement fe))
			{
				return;
			}

			if (e.Key == Key.Enter)
			{
				// grab Cancel/Done buttons with FindParent/FindVisualChild
				Panel parent = DependencyOperations.FindParent<Panel>(fe);
				// Focus moves to the first Button in the enclosing Panel before EditDone runs.
				if (parent != null)
				{
					Button child = DependencyOperations.FindVisualChild<Button>(parent);
					if (child != null)
					{
						child.Focus();
					}
				}

				// Null event args are passed because EditDone and EditCancel read only the sender.
				EditDone(sender, null);
				e.Handled = true;
			}
			else if (e.Key == Key.Escape)
			{
				EditCancel(sender, null);
				e.Handled = true;
			}
		}

		public ListSortDirection? CurrentSortFor(string columnName)
		{
			// Returns null when no sorting utility exists; HeaderTemplateSelector calls this and
			// TemplateFor for each header.
			return m_list_sorting_utility?.CurrentSortFor(columnName);
		}

		public DataTemplate TemplateFor(ListSortDirection? sortDirection)
		{
			return m_list_sorting_utility?.TemplateFor(sortDirection);
		}

		protected void SortByColumn(object sender, RoutedEventArgs e)
		{
			m_list_sorting_utility?.SortByColumn(sender, e);
		}

		/// <summary>
		/// Sets up the main list and, once it has been rendered, resizes its columns.
		/// </summary>
		private void OnPropertiesChanged()
		{
			if (m_list_sorting_utility == null)
			{
				return;
			}

			// The utility is pointed at u_list before the new source is set, and Refresh runs
			// afterwards so its sorting and grouping apply to the new items.
			m_list_sorting_utility.SetListView(u_list);
			u_list.ItemsSource = Properties;
			m_list_sorting_utility.Refresh();

			// Column sizing is only scheduled for a non-empty list on a visible control.
			if (Properties != null && Properties.Any() && Visibility == Visibility.Visible)
			{
				//If the list hasn't been rendered, don't resize the headers yet, since they'll both just be huge.
				//If the list has been rendered, carry on.  We know the list has been rendered because once It's rendered, the header objects aren't null.
				if (m_list_sorting_utility.Headers == null ||
					!m_list_sorting_utility.Headers.Any())
				{
					//We're in a state where the list has been created but not yet been rendered.
					u_list.UpdateLayout();
				}

				//Need to do this in a little bit when the window has fully redrawn and roped together.
				Dispatcher.BeginInvoke(new Action(() =>
				{
					// Runs later at Render priority; ResizeColumns checks visibility, items and
					// headers again because they may change before it runs.
					ResizeColumns();
				}), System.Windows.Threading.DispatcherPriority.Render);
			}
		}

		protected void SelectedItem(object sender, SelectionChangedEventArgs e)
		{
			// Only stops the selection event from bubbling further.
			e.Handled = true;
		}

		protected void ListResized(object sender, SizeChangedEventArgs e)
		{
			// Width changes of 1.5 or less are ignored: 400 to 401 keeps the columns, 400 to 402
			// resizes them.
			if (Math.Abs(e.PreviousSize.Width - e.NewSize.Width) > 1.5)
			{
				ResizeColumns();
			}
		}

		private void ResizeColumns()
		{
			if (m_list_sorting_utility == null || u_list.Items.Count == 0 || Visibility != Visibility.Visible)
			{
				return;
			}

			// Headers are refreshed first; if none are found the list has not rendered yet and
			// sizing is abandoned.
			m_list_sorting_utility.UpdateHeaders();

			if (!m_list_sorting_utility.Headers.Any())
			{
				return;
			}

			GridView view = u_list.View as GridView;

			GridViewColumn name_column = null;
			GridViewColumn value_column = null;

			//Fill out all the various columns.
			foreach (GridViewColumn column in view.Columns)
			{
				//This will set the widths dependant on the widths of their contents.
				column.Width = 0;
				// Setting 0 and then NaN forces WPF to recompute the auto width; assigning NaN
				// alone when it is already NaN would not change the property.
				column.Width = Double.NaN;

				// Columns are found by their bound property name, not their header text.
				string header_name = ListSorter.GetPropertyName(column);
				if (header_name == "ValueStr")
				{
					value_column = column;
				}
				else if (header_name == "Name")
				{
					name_column = column;
				}
			}

			// Width sharing only happens when both the Name and ValueStr columns exist.
			if (value_column != null &&
				name_column != null)
			{
				u_list.UpdateLayout();
				//For small headers like categories, this gives more room to the label.
				//Value is what it is because ([total width]-[padding]-[category label column])=0.6 * [total width]
				//Please don't break if we decide to change the top to add more padding needed to fix the right/bottom overlap issue.
				double name_col_max_width_percentage = u_list.ActualWidth * .4;
				// Name is capped at 40% of the list width, e.g. a 500-wide list with 260-wide name
				// content caps the column at 200; the layout update makes the header widths read
				// below reflect the cap.
				bool should_restrict_label_width = name_column.ActualWidth > name_col_max_width_percentage;
				if (should_restrict_label_width)
				{
					name_column.Width = name_col_max_width_percentage;
					u_list.UpdateLayout();
				}

				//The width of just the columns, minus the value column.
				double accumulated_column_width = 0;
				// Adds the widths of all headers except the value column, plus the padding of
				// every header including the value column; e.g. a 200 name header and two headers
				// with 5+5 padding give 220.
				foreach (GridViewColumnHeader header in m_list_sorting_utility.Headers)
				{
					if (header.Content != value_column.Header)
					{
						accumulated_column_width += header.ActualWidth;
					}

					accumulated_column_width += header.Padding.Left + header.Padding.Right;
				}

				ScrollViewer scroller = DependencyOperations.FindVisualChild<ScrollViewer>(u_list);
				double total_width = double.NaN;
				if (scroller != null)
				{
					// The usable width comes from the ItemsPresenter inside the scroll viewer,
					// cast directly from its Content.
					total_width = ((ItemsPresenter)(scroller.Content)).ActualWidth;

					if (Grouping &&
					scroller.ComputedVerticalScrollBarVisibility == Visibility.Visible &&
					total_width > u_list.ActualWidth)
					{
						// When grouped with a vertical scrollbar showing and the presenter wider
						// than the list, the horizontal overflow (ScrollableWidth) is taken off so
						// the value column fits the viewport.
						total_width -= scroller.ScrollableWidth;
					}
				}
				else
				{
					total_width = u_list.ActualWidth;
				}

				//if there's a bit of space left for the value column, give it more space
				double remainingSpace = total_width - accumulated_column_width;
				// With a total of 500 and 220 accumulated, the value column gets 280; if 520 were
				// accumulated, it gets the full 500.
				if (remainingSpace > 0)
				{
					value_column.Width = remainingSpace;
				}
				else
				{
					//otherwise have the value column occupy the entire width
					value_column.Width = total_width;
				}
			}
		}

		protected void CopyValue(object sender, RoutedEventArgs e)
		{
			// Only a single selected row has its value copied; any other selection count copies
			// nothing.
			if (u_list.SelectedItems.Count != 1)
			{
				return;
			}

			if (u_list.SelectedItem is IPropertyVM prop_vm)
			{
				ClipboardUtils.SetText(prop_vm.ValueStr);
			}
		}

		protected void CopyRows(object sender, RoutedEventArgs e)
		{
			StringBuilder clipboard_text = new StringBuilder();
			// Each selected row becomes one line, e.g. "Item/Name:Box" when grouped and "Name:Box"
			// otherwise.
			bool should_print_category = Grouping;

			foreach (IPropertyVM prop_vm in u_list.SelectedItems.Cast<IPropertyVM>())
			{
				if (should_print_category)
				{
					clipboard_text.Append(prop_vm.CategoryName + "/");
				}

				clipboard_text.AppendLine(prop_vm.Name + ":" + prop_vm.ValueStr);
			}

			ClipboardUtils.SetText(clipboard_text.ToString());
		}

		protected void CopyAll(object sender, RoutedEventArgs e)
		{
			if (sender is FrameworkElement fe)
			{
				StringBuilder clipboard_text = new StringBuilder();
				bool should_print_category = Grouping;

				// Copies every row in u_list.Items, in the view's current order, rather than only
				// the selection; nothing happens if the sender is not a FrameworkElement.
				foreach (IPropertyVM prop_vm in u_list.Items.Cast<IPropertyVM>())
				{
					if (should_print_category)
					{
						clipboard_text.Append(prop_vm.CategoryName + "/");
					}

					clipboard_text.AppendLine(prop_vm.Name + ":" + prop_vm.ValueStr);
				}

				ClipboardUtils.SetText(clipboard_text.ToString());
			}
		}

		/// <summary>
		/// Builds tab-separated text: a header row, then one line per row, with a leading category
		/// column when grouped.
		/// </summary>
		protected void CopyCSV(object sender, RoutedEventArgs e)
		{
			if (sender is FrameworkElement fe)
			{
				StringBuilder clipboard_text = new StringBuilder();
				bool should_print_category = Grouping;

				GridView view = u_list.View as GridView;
				GridViewColumn name_column = null;
				GridViewColumn value_column = null;

				foreach (GridViewColumn column in view.Columns)
				{
					string header_name = ListSorter.GetPropertyName(column);
					if (header_name == "ValueStr")
					{
						value_column = column;
					}
					else if (header_name == "Name")
					{
						name_column = column;
					}
				}

				//Add header text.
				if (should_print_category)
				{
					// The empty first cell lines the header row up with the category column of the
					// data lines.
					clipboard_text.Append("\t");
				}

				// Header cells are the ToString of the Name and ValueStr columns' Header objects.
				clipboard_text.AppendLine(name_column.Header.ToString() + "\t" + value_column.Header.ToString());

				foreach (IPropertyVM prop_vm in u_list.Items.Cast<IPropertyVM>())
				{
					if (should_print_category)
					{
						clipboard_text.Append(prop_vm.CategoryName + "\t");
					}

					clipboard_text.AppendLine(prop_vm.Name + "\t" + prop_vm.ValueStr);
				}

				ClipboardUtils.SetText(clipboard_text.ToString());
			}
		}

		private void AddSearchConditions(Search search)
		{
			foreach (IPropertyVM prop_vm in u_list.SelectedItems.Cast<IPropertyVM>())
			{
				// Each selected row adds one condition: the property with the row's category and
				// property combined names must equal the row's Data.
				search.SearchConditions.Add(SearchCondition.HasPropertyByCombinedName(prop_vm.Category.CombinedName, prop_vm.Property.CombinedName).EqualValue(prop_vm.Data));
			}
		}

		private string MakeSearchSetName()
		{
			List<string> parameters = new List<string>();

			foreach (IPropertyVM prop_vm in u_list.SelectedItems.Cast<IPropertyVM>())
			{
				parameters.Add(prop_vm.DisplayName + ": " + prop_vm.ValueStr);
			}

			// Joins each selected row as "DisplayName: Value" with "; ", e.g. "Width: 10; Layer:
			// A".
			return string.Join("; ", parameters);
		}

		private Search CreateSearch()
		{
			Search search = new Search();
			search.Selection.SelectAll();
			AddSearchConditions(search);
			return search;
		}

		/// <summary>
		/// Selects all items that match the current selection in the properties list.
		/// </summary>
		protected void FindMatchingItems(object sender, RoutedEventArgs e)
		{
			Search search = CreateSearch();

			ModelItemCollection results = new ModelItemCollection();
			try
			{
				// If the search is cancelled, results stay the empty collection created above, so
				// the current selection is left unchanged.
				results = search.FindAll(Autodesk.Pelvotor.Api.Application.MainDocument, true);
			}
			catch (CanceledOperationException)
			{

			}

			if (!results.IsEmpty)
			{
				Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.CopyFrom(results);
			}
		}

		/// <summary>
		/// Replaces the current search with one whose conditions match the current selection in the properties list.
		/// </summary>
		protected void CreateSearch(object sender, RoutedEventArgs e)
		{
			Search search = CreateSearch();
			Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSearch.CopyFrom(search);
		}

		protected void AddToExistingSearch(object sender, RoutedEventArgs e)
		{
			// Works on a copy of the current search, keeping its selection unless that is clear,
			// and writes the result back with CopyFrom.
			Search search = Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSearch.CreateCopy();

			if (search.Selection.IsClear)
			{
				search.Selection.SelectAll();
			}

			AddSearchConditions(search);
			Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSearch.CopyFrom(search);
		}

		protected void CreateSearchSet(object sender, RoutedEventArgs e)
		{
			// The set wraps a fresh search built from the selected rows and is named from their
			// names and values.
			SelectionSet set = new SelectionSet(CreateSearch());
			set.DisplayName = MakeSearchSetName();

			Autodesk.Pelvotor.Api.Application.MainDocument.SelectionSets.AddCopy(set);
		}

		protected void OpenLink(object sender, RequestNavigateEventArgs e)
		{
			try
			{
				// The link is opened through the shell; any failure to start it is swallowed.
				var ps = new System.Diagnostics.ProcessStartInfo(e.Uri.ToString())
				{
					UseShellExecute = true,
				};
				System.Diagnostics.Process.Start(ps);
			}
			catch
			{
			}
		}

		#region INotifyPropertyChanged

		/// <summary>
		/// Raised here for CanEdit whenever the list selection changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion
	}

	/// <summary>
	/// Chooses a header template from the owning list's current sort direction for a column;
	/// exactly one of the two owner fields is set, depending on the constructor, and the item's
	/// ToString is used as the column name.
	/// </summary>
	public class HeaderTemplateSelector : DataTemplateSelector
	{
		private PropertyList m_owner;

		private PropertyListBase m_base;

		public HeaderTemplateSelector(PropertyList owner)
		{
			m_owner = owner;
		}

		public HeaderTemplateSelector(PropertyListBase owner)
		{
			m_base = owner;
		}

		public override System.Windows.DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (m_base != null)
				return m_base.TemplateFor(m_base.CurrentSortFor(item.ToString()));
			return m_owner.TemplateFor(m_owner.CurrentSortFor(item.ToString()));
		}
	}

	/// <summary>
	/// Yields Visible only when the first value is SelectionState.Exact and the second is true, and
	/// Collapsed otherwise; missing or unset inputs give UnsetValue, and a target type other than
	/// Visibility throws.
	/// </summary>
	class EditableItemToVisibility : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (values == DependencyProperty.UnsetValue)
			{
				return DependencyProperty.UnsetValue;
			}

			if (values == null || (values.Length != 2))
			{
				return DependencyProperty.UnsetValue;
			}

			if (values[0] == DependencyProperty.UnsetValue)
			{
				return DependencyProperty.UnsetValue;
			}

			if (targetType == null || targetType != typeof(Visibility))
			{
				throw new ArgumentNullException("targetType");
			}

			SelectionState val = (SelectionState)values[0];
			bool edit_is_hidden = (bool)values[1];

			if ((val == SelectionState.Exact) &&
				(edit_is_hidden))
			{
				return Visibility.Visible;
			}

			return Visibility.Collapsed;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Same as EditableItemToVisibility but the first value is an int: 3 with true gives Visible, 0
	/// with true gives Collapsed.
	/// </summary>
	class SomeEditableItemToVisibility : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) 
		{
			if (values == DependencyProperty.UnsetValue)
			{
				return DependencyProperty.UnsetValue;
			}

			if (values == null || (values.Length != 2))
			{
				return DependencyProperty.UnsetValue;
			}

			if (values[0] == DependencyProperty.UnsetValue)
			{
				return DependencyProperty.UnsetValue;
			}

			if (targetType == null || targetType != typeof(Visibility))
			{
				throw new ArgumentNullException("targetType");
			}

			int val = (int)values[0];
			bool edit_is_hidden = (bool)values[1];

			if ((val > 0) &&
				(edit_is_hidden))
			{
				return Visibility.Visible;
			}

			return Visibility.Collapsed;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) 
		{
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// One row of the list; Create picks the editable subclass when the category is editable, and
	/// SetProperty reads the row's names, data and change flags from the category's owner.
	/// </summary>
	public class PropertyVM : BaseVM, IPropertyVM, INamings
	{
		private CategoryVM m_category;
		private DataProperty m_prop;
		private StringProperty m_value;
		private bool m_changed_from_first;
		private bool m_changed_from_previous;

		public CategoryVM Category { get { return m_category; } }

		public string CategoryName { get { return m_category.Name; } }

		public string CategoryDisplayName { get { return m_category.DisplayName; } }

		public NamedConstant CategoryCombinedName { get { return m_category.CombinedName; } }

		public string Name { get; set; }

		public string DisplayName { get; set; }

		public NamedConstant CombinedName { get { return m_prop.CombinedName; } }

		public VariantData Data { get; private set; }

		public DataProperty Property { get { return m_prop; } }

		public string ValueStr { get { return Value?.Text; } }

		public StringProperty Value
		{
			get
			{
				// In order to improve the loading time of the properties
				// we will only build strings on first request (simulating laziness)
				if (m_value == null)
				{
					BuildValue();
				}

				return m_value;
			}
		}

		public bool ChangedFromFirst { get { return m_changed_from_first; } }

		public bool ChangedFromPrevious { get { return m_changed_from_previous; } }
		public bool SameAsPrevious { get { return !m_changed_from_previous; } }

		public bool IsCurrent { get; private set; }

		public virtual bool IsEditable { get { return false; } }

		public static PropertyVM Create(CategoryVM category, DataProperty p)
		{
			// Editability is decided by the category, not by the individual property.
			if (category.IsEditable)
			{
				return new EditablePropertyVM(category, p);
			}
			else
			{
				return new PropertyVM(category, p);
			}
		}

		protected PropertyVM(CategoryVM category, DataProperty p)
			: base("PropertyVM")
		{
			m_category = category;
			SetProperty(p);
		}

		protected void SetProperty(DataProperty p)
		{
			m_prop = p;

			// Names are initialised according to the owner's WithInternalNames setting.
			NamedConstantHelper.InitNames(this, m_category.Owner.Settings.WithInternalNames);

			Data = p.Value;

			// These flags are read from Category.Owner, so m_category must be assigned before
			// SetProperty runs, as the constructor does.
			IsCurrent = Category.Owner.IsCurrent(this);
			m_changed_from_previous = Category.Owner.ChangedFromPrevious(this);

			// A value changed from the previous one is recorded on the owner, and the local
			// changed-from-first flag is set with it.
			if (m_changed_from_previous)
			{
				Category.Owner.MarkChangedFromFirst(this);
				m_changed_from_first = true;
			}
			else
			{
				m_changed_from_first = Category.Owner.ChangedFromFirst(this);
			}
		}

		private void BuildValue()
		{
			// A null string becomes an empty value and skips link detection.
			var str = DataString(Data);
			if (str == null)
			{
				str = "";
			}
			else
			{
				try
				{
					// If it's a file or url, generate a navigable link, otherwise leave as a straight value.
					if (Data.IsDisplayString && IsHyperlink(str))
					{
						// Editable categories get the editable link type, which is handed this
						// row.
						if (m_category.IsEditable)
						{
							m_value = new EditableUriProperty(str, this);
						}
						else
						{
							m_value = new UriProperty(str);
						}
					}
				}
				catch
				{
					// ignoring exceptions here
				}
			}

			// Falls back to a plain or editable value when no link was built or link detection
			// threw.
			if (m_value == null)
			{
				if (m_category.IsEditable)
				{
					m_value = new EditableProperty(str, this);
				}
				else
				{
					m_value = new StringProperty(str);
				}
			}
		}

		public static string DataString(VariantData data)
		{
			string str;
			// Display strings are used as they are; other data is converted and pretty-printed
			// using the document's units, with angles in radians.
			if (data.IsDisplayString)
			{
				str = data.ToDisplayString();
			}
			else
			{
				Autodesk.Pelvotor.Api.Interop.LcOaData.ConvertAndPrettyPrint(data, Autodesk.Pelvotor.Api.Application.MainDocument.Units, PelvoTor.clr.LcOaUnit.Angular.eRADIANS, out str, true);
			}

			return str;
		}

		private static bool IsHyperlink(string s)
		{
			return s.StartsWith("http://") ||
			s.StartsWith("https://") ||
			s.StartsWith("www.") ||
			s.StartsWith("mailto:") ||
			IsFile(s);
		}

		private static bool IsFile(string s)
		{
			if (!s.StartsWith(@"\\"))
			{
				if (s.Contains(@"\") || s.Contains("/"))
				{
					return s.StartsWith(@"file://") ||
					File.Exists(s) ||
					Directory.Exists(s);
				}
			}

			return false;
		}

		public void Save(VariantData data)
		{
			// The property is replaced by a new DataProperty with the same combined name and the
			// new data before the category is saved.
			m_prop = new DataProperty(m_prop.CombinedName, data);
			Data = m_prop.Value;
			m_category.Save();
		}
	}

	/// <summary>
	/// Simple VM for wrapping strings around PropertyChange events
	/// </summary>
	public class StringProperty : INotifyPropertyChanged
	{
		private string m_text;

		public string Text
		{
			get { return m_text; }
			// Only subclasses can change the text; each change raises PropertyChanged for Text
			// through CallerMemberName.
			protected set
			{
				m_text = value;
				OnPropertyChanged();
			}
		}

		public StringProperty(string value)
		{
			Text = value;
		}

		protected void OnPropertyChanged([CallerMemberName] string propName = "")
		{
			// Raises the event for the caller's member name when no name is passed.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
		}

		public event PropertyChangedEventHandler PropertyChanged;
	}
}

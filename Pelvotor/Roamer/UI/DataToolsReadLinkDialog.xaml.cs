/*
 * Provides a modal dialog that edits one read link held by a DataTools object: its name, ODBC
 * driver and connection string, SQL text, prepared and hold-open flags, and a table that maps
 * field names to display names. The constructor fills a DataToolsReadLinkVM from an existing link
 * chosen by index, or with defaults for a new link, and binds it as DataContext. It then hooks
 * view model property and collection changes to Validate, which enables or disables OK. OnOK
 * writes every value back, creating and activating the link first when it is new. Smaller view
 * models follow: field rows, a change-tracking base that batches notifications on the dispatcher,
 * a static cached category list, and a list of localised search comparisons.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Media;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Roamer.Interop;
using Autodesk.Pelvotor.Gui.Common;
using Lockable = Autodesk.Pelvotor.Gui.Common.Lockable;

namespace Autodesk.Pelvotor.Roamer.UI
{
  using LcUResource = PelvoTor.clr.LcUResource;
  /// <summary>
  /// Interaction logic for DataToolsReadLinkDialog.xaml
  /// </summary>
  public partial class DataToolsReadLinkDialog : OKCancelDialog
  {
    /// <summary>
    /// View model bound as DataContext and shared by every handler here and by OnOK.
    /// </summary>
    DataToolsReadLinkVM m_vm;
    DataTools m_datatools;
    /// <summary>
    /// Empty means a new link is being created; OnOK replaces it with the entered name once the
    /// link exists.
    /// </summary>
    private string m_link_name = "";
    /// <summary>
    /// Index into the DataTools link list; for a new link OnOK replaces it with the index returned
    /// by NewLink.
    /// </summary>
    private int m_link_idx = -1;
    /// <summary>
    /// True only for the duration of the Focus call in AddRow_Click, so FieldsDataGrid_GotFocus can
    /// tell focus caused by adding a row from focus caused by a click.
    /// </summary>
    private bool m_new_row = false;
    /// <summary>
    /// Stays false while the constructor runs, so Validate and the driver combo handler do nothing
    /// until every value has been loaded.
    /// </summary>
    private bool m_loaded = false;
    private Brush m_default_border_brush;
    private Brush m_error_border_brush;

    public DataToolsReadLinkDialog
    (DataTools datatools, List<string> Datasources, int link_idx)
    {
      m_datatools = datatools;

      var names = datatools.GetLinks();
      // An index outside the list gives an empty name, and the dialog then treats the link as new.
      // For example, -1, or 5 when there are three links, both give "".
      m_link_name = link_idx < 0 || link_idx >= names.Count ? "" : names[link_idx];
      m_link_idx = link_idx;

      m_vm = new DataToolsReadLinkVM();
      m_vm.OdbcDriverVMs.AddRange(Datasources);

      // just to update before load (so BorderBrush is set of text boxes)
      DataContext = m_vm;

      Title = String.IsNullOrEmpty(m_link_name) ?
      LcUResource.FindString("RoamerUI_UIString_DataToolsTitleNewLink", "DataTools WPF*") :
      String.Format(LcUResource.FindString("RoamerUI_UIString_DataToolsTitleEditLink", "DataTools WPF - {0}*"), m_link_name);
      this.ResizeMode = ResizeMode.CanResize;

      InitializeComponent();

      // m_loaded is still false here, so the selection handler does not replace the connection
      // string with the source's default.
      OdbcDriversCombo.SelectedIndex = 0;

      // The delete-row command reads SelectedIndex from this grid, so the grid must be set before
      // that command runs.
      m_vm.DataGrid = FieldsDataGrid;

      if (!String.IsNullOrWhiteSpace(m_link_name))
      {
        m_vm.Name = m_link_name;
        m_vm.OdbcDriverConnectionString = m_datatools.GetOdbcDriverConnectionString(link_idx);
        m_vm.HoldOpenForApplicationLifetime = m_datatools.GetHoldOpenStatus(link_idx);

        var field_map = m_datatools.GetFieldMap(link_idx);
        // Item1 of each tuple is the field name and Item2 is the display name.
        m_vm.Fields.AddRange(field_map.Select(f => new FieldVM(f.Item1, f.Item2)));

        m_vm.SqlString = m_datatools.GetSqlString(link_idx);
        m_vm.UsePreparedSql = m_datatools.GetUsePreparedStatus(link_idx);

        var driver = m_datatools.GetOdbcDriver(link_idx);
        // The connection string loaded above survives this selection because the combo handler
        // returns early before m_loaded is set.
        OdbcDriversCombo.SelectedItem = driver;
      }
      else
      {
        // A new link starts with the connection string of source 0, which matches the combo's
        // first entry.
        m_vm.OdbcDriverConnectionString = m_datatools.GetSourceConnectionString(0);
      }

      m_loaded = true;

      m_vm.PropertyChanged += M_vm_PropertyChanged;
      m_vm.Fields.CollectionChanged += Fields_CollectionChanged;

      // Validate never recolours ConnectionGroupBox, so its brush serves as the normal border
      // colour for the other group boxes.
      m_default_border_brush = ConnectionGroupBox.BorderBrush;
      m_error_border_brush = InvalidTextTextBlock.Foreground; //Red
      Validate();
    }

    private void Fields_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      // Adding, removing or clearing rows reruns validation, because an empty field list disables
      // OK.
      Validate();
    }

    private void M_vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Validate itself sets InvalidText, so changes to that property are ignored to keep
      // validation from re-entering itself.
      if (!e.PropertyName.StartsWith("InvalidText"))
        Validate();
    }
    private void AddRow_Click(object sender, RoutedEventArgs e)
    {
      m_vm.Fields.Add(new FieldVM("", ""));
      // Selects the row just added, which is always the last item.
      FieldsDataGrid.SelectedIndex = FieldsDataGrid.Items.Count - 1;
      m_new_row = true;
      FieldsDataGrid.Focus();
      m_new_row = false;
    }

    private void FieldsDataGrid_GotFocus(object sender, RoutedEventArgs e)
    {
      if (m_new_row)
      {
        var grid = (DataGrid)sender;
        // The row container can be null when it has not been generated yet, and then nothing is
        // focused.
        var row = grid.ItemContainerGenerator.ContainerFromItem(grid.SelectedItem) as DataGridRow;
        if (row == null) return;

        grid.ScrollIntoView(row, grid.Columns[0]);

        var cellPresenter = row.FindVisualChild<DataGridCellsPresenter>();
        if (cellPresenter != null)
        {
          // Index 0 is the cell of the first column, so editing starts in the field name column.
          var cell = (DataGridCell)cellPresenter.ItemContainerGenerator.ContainerFromIndex(0);
          cell.Focus();
          grid.BeginEdit();
        }
      }
      else if (!m_new_row && e.OriginalSource.GetType() == typeof(DataGridCell))
      {
        ((DataGrid)sender).BeginEdit();
        // A click on a cell puts the grid into edit mode and moves focus to the first control
        // inside the cell, so a single click starts editing. The type test is exact, so classes
        // derived from DataGridCell do not match.
        Control control = GetFirstChildByType<Control>(e.OriginalSource as DataGridCell);
        if (control != null) control.Focus();
      }
    }

    /// <summary>
    /// Searches depth first and tests each child before descending into it. For children A (holding
    /// a TextBox) and B (a TextBox), the TextBox inside A is returned. Returns null when nothing
    /// matches.
    /// </summary>
    private T GetFirstChildByType<T>(DependencyObject prop) where T : DependencyObject
    {
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(prop); i++)
      {
        DependencyObject child = VisualTreeHelper.GetChild(prop, i) as DependencyObject;
        if (child == null) continue;

        T castedProp = child as T;
        if (castedProp != null)
          return castedProp;

        castedProp = GetFirstChildByType<T>(child);

        if (castedProp != null)
          return castedProp;
      }
      return null;
    }

    private void FieldsDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // Both delete commands depend on the selection or the row count, so bound buttons must
      // re-query whether they can run.
      m_vm.DeleteFieldRowCommand.RaiseCanExecuteChanged();
      m_vm.DeleteAllFieldRowsCommand.RaiseCanExecuteChanged();

      if (FieldsDataGrid.SelectedItem != null)
        FieldsDataGrid.ScrollIntoView(FieldsDataGrid.SelectedItem);

    }
    protected override void OnOK()
    {
      bool new_link = false;

      // A new link is created before any setter is called so that m_link_idx is a valid index for
      // all of them.
      if (String.IsNullOrWhiteSpace(m_link_name))
      {
        m_link_name = m_vm.Name;
        m_link_idx = m_datatools.NewLink(m_link_name);
        new_link = true;
      }

      m_datatools.SetOdbcDriverConnectionString(m_link_idx, m_vm.OdbcDriverConnectionString);

      m_datatools.SetHoldOpenStatus(m_link_idx, m_vm.HoldOpenForApplicationLifetime );

      // Rows with an empty field name are dropped, while empty display names are kept. Three rows
      // with one blank field name save two pairs.
      m_datatools.SetFieldMap(
        m_link_idx,
        m_vm.Fields.Where(f => !String.IsNullOrEmpty(f.FieldName)).Select(f => new Tuple<string, string>(f.FieldName, f.DisplayName)).ToList()
        );

      m_datatools.SetSqlString(m_link_idx, m_vm.SqlString);

      m_datatools.SetUsePreparedStatus(m_link_idx, m_vm.UsePreparedSql);

      // Applies the edited name, which renames an existing link; m_link_name keeps the name the
      // dialog opened with.
      m_datatools.UpdateLinkName(m_link_idx, m_vm.Name);

      if (new_link)
      {
        // activate it
        m_datatools.SetIsActive(m_link_idx, true);
      }

      base.OnOK();
    }

    /// <summary>
    /// The result of ShowDialog is not checked; the method returns SelectedPath as it stands after
    /// the dialog closes.
    /// </summary>
    public static string browse_folder_fn(string start_folder)
    {
      using (System.Windows.Forms.FolderBrowserDialog ofd = new System.Windows.Forms.FolderBrowserDialog())
      {
        ofd.SelectedPath = start_folder;
        ofd.ShowDialog();
        return ofd.SelectedPath;
      }
    }

    private void Button_Click(object sender, RoutedEventArgs e)
    {
      // if the folder doesnt exist then the browser shows desktop; which might be still be better than a message box?
      Func<string, string> browse_folder = (string s) => browse_folder_fn(s);

      string driver_connection_string = null;

      // The project entry is recognised by comparing its text with a localised string. It passes
      // the current connection string and a folder browser callback to DataTools; any other driver
      // passes only its combo index.
      if (OdbcDriversCombo.SelectedItem.ToString() == LcUResource.FindString("RoamerUI_UIString_DataTools_Autoplant_Project"))
        driver_connection_string = m_datatools.UpdateConnectionAutoPlant(m_vm.OdbcDriverConnectionString, browse_folder);
      else
        driver_connection_string = m_datatools.UpdateConnectionNonAutoPlant(OdbcDriversCombo.SelectedIndex);

      // An empty or whitespace result leaves the current connection string unchanged.
      if (!String.IsNullOrWhiteSpace(driver_connection_string))
        m_vm.OdbcDriverConnectionString = driver_connection_string;

      // Unnecessary
      GC.KeepAlive(browse_folder);
    }

    /// <summary>
    /// Returns null when the editor is cancelled or holds only whitespace; otherwise returns the
    /// trimmed text, so "  SELECT a FROM t \n" becomes "SELECT a FROM t". A null start text opens
    /// an empty editor.
    /// </summary>
    public static string EditLargeTextDialog(string title, string start_text="")
    {
      var dlg = new EditTextDialog(true);
      dlg.Label = null;
      dlg.Title = title;
      dlg.Text = start_text ?? "";
      dlg.Width = 500;
      dlg.ResizeMode = ResizeMode.CanResize;

      if (DialogHelper.ShowModal(dlg) != true)
        return null;

      if (String.IsNullOrWhiteSpace(dlg.Text))
        return null;

      return dlg.Text.Trim();
    }

    private void EditSqlString_Click(object sender, RoutedEventArgs e)
    {
      string sql = EditLargeTextDialog(
        String.Format(LcUResource.FindString("RoamerUI_UIString_DataToolsEditSQLForLink", "Edit SQL - {0}*"), m_vm.Name),
        m_vm.SqlString);

      // A null result keeps the old SQL, so clearing the editor can never blank this value.
      m_vm.SqlString = sql == null ? m_vm.SqlString : sql;
    }

    private void EditConnectionString_Click(object sender, RoutedEventArgs e)
    {
      string sql = EditLargeTextDialog(
                      String.Format(
                        LcUResource.FindString("RoamerUI_UIString_DataToolsEditODBCConnectionForLink", "Edit ODBC Connection - {0}*"), m_vm.Name),
                      m_vm.OdbcDriverConnectionString);

      // Same rule as for SQL: a cancelled or blank edit keeps the current connection string.
      m_vm.OdbcDriverConnectionString = sql == null ? m_vm.OdbcDriverConnectionString : sql;
    }

    private void OdbcDriversCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (!m_loaded) return;

      // The project entry gets a fixed expression string instead of a per-source connection
      // string.
      if (OdbcDriversCombo.SelectedItem.ToString() == LcUResource.FindString("RoamerUI_UIString_DataTools_Autoplant_Project"))
      {
        m_vm.OdbcDriverConnectionString = "%autoplantprj(\"\",\"CONNECTIONSTRING\")";
      }
      else
      {
        // The combo index doubles as the source index in DataTools; a null string is stored as
        // empty.
        var cs = m_datatools.GetSourceConnectionString(OdbcDriversCombo.SelectedIndex);
        m_vm.OdbcDriverConnectionString = cs == null ? "" : cs;
      }
    }

    /// <summary>
    /// Resets every border first so that only the group that fails is highlighted. Checks run in
    /// the order name, SQL, fields, and the first failure wins. With an empty name and no fields,
    /// only the name error is shown.
    /// </summary>
    private void Validate()
    {
      NameGroupBox.BorderBrush = m_default_border_brush;
      SqlGroupBox.BorderBrush = m_default_border_brush;
      FieldsGroupBox.BorderBrush = m_default_border_brush;

      // During construction only the borders are reset.
      if (!m_loaded) return;

      if (String.IsNullOrWhiteSpace(m_vm.Name))
      {
        OKIsEnabled = false;
        m_vm.InvalidText = LcUResource.FindString("RoamerUI_UIString_DataToolsNameEmptyError", "Name is empty*");
        NameGroupBox.BorderBrush = m_error_border_brush;
        return;
      }

      // The test ignores case, so "select a from b" passes, but leading whitespace such as "
      // SELECT" fails.
      if (!m_vm.SqlString.ToUpper().StartsWith("SELECT"))
      {
        OKIsEnabled = false;
        SqlGroupBox.BorderBrush = m_error_border_brush;
        m_vm.InvalidText = LcUResource.FindString("RoamerUI_UIString_DataToolsSQLError", "SQL must start with SELECT*");
        return;
      }

      // Counts every row, including those with an empty field name that OnOK later drops.
      if (m_vm.Fields.Count == 0)
      {
        OKIsEnabled = false;
        FieldsGroupBox.BorderBrush = m_error_border_brush;
        m_vm.InvalidText = LcUResource.FindString("RoamerUI_UIString_DataToolsNoFieldsError", "No fields specified*");
        return;
      }

      m_vm.InvalidText = "";
      OKIsEnabled = true;
    }
    
    private void OKCancelDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // Detaches the handlers so the view model's events no longer reference this dialog after it
      // closes.
      m_vm.Fields.CollectionChanged -= Fields_CollectionChanged;
      m_vm.PropertyChanged -= M_vm_PropertyChanged;
    }
  }

  /// <summary>
  /// Dialog VM
  /// </summary>
  public class FieldsVM : BaseVM
  {
    public FieldsVM() : base("FieldsVM")
    {
      // Starts with an empty collection; replacing Fields through its auto setter raises no change
      // notification.
      Fields = new ObservableCollection<FieldVM>();
    }

    public ObservableCollection<FieldVM> Fields { get; set; }
  }

  public class FieldVM : BaseVM
  {

    private string m_field_name;
    private string m_display_name;

    /// <summary>
    /// One row of the field map. Both setters notify only when the value actually changes.
    /// </summary>
    public FieldVM(string field_name, string display_name) : base("FieldVM")
    {
      m_field_name = field_name;
      m_display_name = display_name;
    }

    public string FieldName
    {
      get
      {
        return m_field_name;
      }
      set
      {
        if (m_field_name != value)
        {
          m_field_name = value;
          OnPropertyChanged("FieldName");
        }
      }
    }

    public string DisplayName
    {
      get
      {
        return m_display_name;
      }
      set
      {
        if (m_display_name != value)
        {
          m_display_name = value;
          OnPropertyChanged("DisplayName");
        }
      }
    }

  }

  /// <summary>
  /// Dialog VM
  /// </summary>
  public class OdbcDriverVM : BaseVM
  {

    public OdbcDriverVM():base("OdbcDriverVM")
    {
    }
  }
  
  public class DataToolsReadLinkVM : BaseVM
  {
    private string m_name;
    private string m_odbc_driver_connection_string;
    private string m_sql_string;
    private bool m_use_prepared_sql = true;
    private bool m_hold_open_for_application_lifetime;
    private ObservableCollection<FieldVM> m_fields;
    public DataGrid DataGrid { get; set; }
    private string m_invalid_text;
    private Microsoft.Practices.Prism.Commands.DelegateCommand<object> m_delete_row_command = null;
    private Microsoft.Practices.Prism.Commands.DelegateCommand m_delete_all_rows_command = null;

    /// <summary>
    /// Starts with an empty Name, which fails validation until the user types one. SqlString starts
    /// as "SELECT", which passes the SQL check. The dialog constructor overwrites the placeholder
    /// connection string in both of its branches.
    /// </summary>
    public DataToolsReadLinkVM()
      : base("DataToolsReadLinkVM")
    {
      Fields = new ObservableCollection<FieldVM>();
      Name = "";
      OdbcDriverConnectionString = "Connection String";
      SqlString = "SELECT";

      // Holds the driver names shown in the combo; the dialog fills it from its Datasources
      // argument.
      OdbcDriverVMs = new ObservableCollection<String>();
      
      InvalidText = "";
    }

    public string Name
    {
      get
      {
        return m_name;
      }
      set
      {
        if (value != m_name)
        {
          m_name = value;
          OnPropertyChanged("Name");
        }
      }
    }

    public ObservableCollection<String> OdbcDriverVMs { get; set; }

    public string OdbcDriverConnectionString
    {
      get
      {
        return m_odbc_driver_connection_string;
      }
      set
      {
        if (value != m_odbc_driver_connection_string)
        {
          m_odbc_driver_connection_string = value;
          OnPropertyChanged("OdbcDriverConnectionString");
        }
      }
    }

    public string SqlString
    {
      get
      {
        return m_sql_string;
      }
      set
      {
        if (value != m_sql_string)
        {
          m_sql_string = value;
          OnPropertyChanged("SqlString");
        }
      }
    }
    
    public bool HoldOpenForApplicationLifetime
    {
      get
      {
        return m_hold_open_for_application_lifetime;
      }
      set
      {
        if (value != m_hold_open_for_application_lifetime)
        {
          m_hold_open_for_application_lifetime = value;
          OnPropertyChanged("HoldOpenForApplicationLifetime");
        }
      }
    }

    public bool UsePreparedSql
    {
      get
      {
        return m_use_prepared_sql;
      }
      set
      {
        if (value != m_use_prepared_sql)
        {
          m_use_prepared_sql = value;
          OnPropertyChanged("UsePreparedSql");
        }
      }
    }

    public ObservableCollection<FieldVM> Fields
    {
      get
      {
        return m_fields;
      }
      set
      {
        if (value != m_fields)
        {
          m_fields = value;
          OnPropertyChanged("Fields");
        }
      }
    }


    public string InvalidText
    {
      get
      {
        return m_invalid_text;
      }
      set
      {
        if (m_invalid_text != value)
        {
          m_invalid_text = value;
          OnPropertyChanged("InvalidText");
        }
      }
    }

    // Command to delete the selected row. 
    public Microsoft.Practices.Prism.Commands.DelegateCommand<object> DeleteFieldRowCommand
    {
      get
      {
        if (m_delete_row_command == null)
        {
          // Created once on first read. It removes the row at the grid's SelectedIndex and is
          // enabled only while a row is selected; the dialog raises CanExecuteChanged whenever the
          // selection changes.
          m_delete_row_command = new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(
                  (e) =>
                  {
                    Fields.RemoveAt(DataGrid.SelectedIndex);
                  },
                  (e) => DataGrid.SelectedIndex != -1
                  );
        }
        return m_delete_row_command;
      }
    }

    public Microsoft.Practices.Prism.Commands.DelegateCommand DeleteAllFieldRowsCommand
    {
      get
      {
        if (m_delete_all_rows_command == null)
        {
          // Clears every row and is enabled only while rows exist. Clearing raises
          // CollectionChanged, which makes the dialog report the missing-fields error.
          m_delete_all_rows_command = new Microsoft.Practices.Prism.Commands.DelegateCommand(
                  () =>
                  {
                    Fields.Clear();
                  },
                  () => Fields.Count>0
                  );
        }
        return m_delete_all_rows_command;
      }
    }

  }

  /// <summary>
  /// Queues each property notification on the captured dispatcher and raises ObjectChanged once per
  /// burst. m_last_change counts calls and m_last_invoke counts queued actions as they run. With
  /// three properties set in a row, the counters match only in the third action, so ObjectChanged
  /// fires once, while PropertyChanged still fires for all three. Neither counter is ever reset.
  /// </summary>
  public class ChangeTrackingVM : BaseVM
  {
    private System.Windows.Threading.Dispatcher
        m_dispatcher;

    private int m_last_change;
    private int m_last_invoke;

    private bool m_needs_lock;

    protected ChangeTrackingVM(string id) : base(id)
    {
      // Captures the dispatcher of the current Application, so an instance must be built while
      // Application.Current is set.
      m_dispatcher = System.Windows.Application.Current.Dispatcher;

      UpdateLock = new Lockable();

      m_last_change = 0;
      m_last_invoke = 0;
    }

    public event EventHandler
      ObjectChanged;

    public Lockable
      UpdateLock
    { get; }

    protected void OnPropertyChanged
        (
            [CallerMemberName] string property_name = ""
        )
    {
      ++m_last_change;

      // Once UpdateLock is seen locked at call time, the flag stays true until Reset runs after
      // the batch's ObjectChanged, so every queued action in that batch takes the lock.
      if (m_needs_lock == false)
        m_needs_lock = UpdateLock.IsLocked;

      m_dispatcher.BeginInvoke
        (
            (Action)(() =>
            {
              IDisposable
                  update_lock = null;

              try
              {
                if (m_needs_lock)
                  update_lock = UpdateLock.Lock();

                ++m_last_invoke;

                if (m_last_invoke == m_last_change)
                {
                  ObjectChanged?.Invoke(this, EventArgs.Empty);

                  Reset();
                }

                base.OnPropertyChanged(property_name);
              }
              finally
              {
                // The lock is released in finally, so a handler that throws still leaves
                // UpdateLock unlocked.
                update_lock?.Dispose();
              }
            })
        );

    }

    protected void OnPropertyChangedBaseVM
    (
    [CallerMemberName] string property_name = ""
    )
    {
      // Raises PropertyChanged at once on the calling thread, without counting, queuing, locking
      // or ObjectChanged.
      base.OnPropertyChanged(property_name);
    }

    private void Reset()
    {
      m_needs_lock = false;
    }
  }

  public static class FindCategoriesVM
  {

    /// <summary>
    /// Marker entry appended to the list only when FindCategories reports that it did not hit its
    /// limit.
    /// </summary>
    public static readonly NamedConstant
        ExpandCategories = MakeName("...");

    private static IEnumerable<NamedConstant>
        s_categories = null;

    private static NamedConstant MakeName(string name)
    {
      return new NamedConstant(name);
    }

    public static IEnumerable<NamedConstant> Categories
    {
      get
      {
        // The first read loads the list in non-full mode.
        if (s_categories == null)
          ResetCategories(false);

        return s_categories;
      }
      private set
      {
        s_categories = value;
        // The null sender and the StaticPropertyChanged name follow the WPF pattern for change
        // notification on static properties.
        StaticPropertyChanged?.Invoke(null, new System.ComponentModel.PropertyChangedEventArgs("Categories"));
      }
    }

    public static event EventHandler<System.ComponentModel.PropertyChangedEventArgs> StaticPropertyChanged;

    // This returns whether the number of categoires hit the limit imposed
    // by the cache. 
    public static bool ResetCategories(bool full)
    {
      Autodesk.Pelvotor.Api.Interop.LcOpFindCacheEnumValidateMode
          validate_mode = Autodesk.Pelvotor.Api.Interop.LcOpFindCacheEnumValidateMode.eNoFindsNoFailuresToFailures;
      // Full mode validates with eFindFailures; otherwise the lighter mode set above is used.
      if (full)
        validate_mode = Autodesk.Pelvotor.Api.Interop.LcOpFindCacheEnumValidateMode.eFindFailures;

      bool
          is_limited = false;

      // FindCategories sets is_limited through the ref argument, and both the marker entry and the
      // return value depend on it.
      var
          enum_cat =
              Autodesk.Pelvotor.Api.Interop.LcOpFindCacheApi.FindCategories(
                  (PelvoTor.clr.LcOpState)Autodesk.Pelvotor.Api.Application.MainDocument.State,
                  validate_mode,
                  ref is_limited);

      var
          cat_list = enum_cat.ToList();

      if (!is_limited)
        cat_list.Add(ExpandCategories);

      Categories = cat_list;

      return is_limited;
    }

    public static void InsertCategory(NamedConstant cat)
    {
      // Requires the list to have been loaded already; s_categories is read directly, not through
      // the lazy getter. Duplicates are not checked.
      var
         cat_list = s_categories.ToList();

      // New categories go to the front, and the setter notifies binders.
      cat_list.Insert(0, cat);

      Categories = cat_list;
    }

  }

  class FindConditionsVM : List<LocalisedEnum<SearchConditionComparison>>
  {
    /// <summary>
    /// Built once per process from the "RoamerUI" resource set; every instance picks its entries
    /// from this shared table.
    /// </summary>
    private static readonly List<LocalisedEnum<SearchConditionComparison>> s_all_conditions = BuildConditionsList();

    public FindConditionsVM() : base()
    {
    }

    private static List<LocalisedEnum<SearchConditionComparison>> BuildConditionsList()
    {
      return LocalisedEnum<SearchConditionComparison>.Create("RoamerUI");
    }

    /// <summary>
    /// Adds Equal and NotEqual, then four ordering comparisons, for six entries in total. Calling
    /// this after UseBoolConditions adds Equal and NotEqual twice, because AddCondition does not
    /// check for duplicates.
    /// </summary>
    public void UseNumericConditions()
    {
      // We use bool and numeric together. 
      UseBoolConditions();

      AddCondition(SearchConditionComparison.Greater);
      AddCondition(SearchConditionComparison.Less);
      AddCondition(SearchConditionComparison.GreaterEqual);
      AddCondition(SearchConditionComparison.LessEqual);
    }

    public void UseBoolConditions()
    {
      AddCondition(SearchConditionComparison.Equal);
      AddCondition(SearchConditionComparison.NotEqual);
    }

    public void AddCondition(SearchConditionComparison c)
    {
      Add(Find(c));
    }

    public static LocalisedEnum<SearchConditionComparison> Find(SearchConditionComparison c)
    {
      // Looks up the localised entry for a comparison value in the shared table.
      return LocalisedEnum<SearchConditionComparison>.Find(c, s_all_conditions);
    }

  }
}

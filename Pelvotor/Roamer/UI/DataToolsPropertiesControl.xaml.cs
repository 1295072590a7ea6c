/*
 * Shows and edits the links held by a DataTools object, for either the global settings or one
 * document's settings. Initialize opens a change session with BeginChanges and loads the links.
 * The New, Edit, Delete and Import commands change the DataTools object and then rebuild the Links
 * view models from it; Export writes the selected links to a file. The host dialog ends the
 * session with CommitChanges or AbandonChanges. If the session cannot be opened, every command is
 * disabled.
 */
namespace Autodesk.Pelvotor.Roamer.UI
{
  using LcUi = Gui.Common;
  using Microsoft.Practices.Prism.Commands;
  using Api = Autodesk.Pelvotor.Api;
  using Gui = Autodesk.Pelvotor.Gui;
  using NwInterop = Autodesk.Pelvotor.Api.Interop;
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Linq;
  using System.Windows;
  using System.Windows.Controls;
  using Autodesk.Pelvotor.Gui;
  using Autodesk.Pelvotor.Api.Interop;
  using Autodesk.Pelvotor.Gui.Interface;
  using Autodesk.Pelvotor.Roamer.Interop;
  using Syncfusion.Data.Extensions;

  /// <summary>
  /// Interaction logic for DataToolsPropertiesControl.xaml
  /// </summary>
  public partial class DataToolsPropertiesControl : UserControl
  {
    LcUi.View.OKCancelDialog m_parent;

    public ObservableCollection<DataToolsLinksVM> Links { get; set; }

    /// <summary>
    /// Cleared when BeginChanges fails; every command's CanExecute checks it.
    /// </summary>
    bool m_can_edit;

    bool m_is_global_settings;

    /// <summary>
    /// Fetched once when the session opens and passed to the link dialog for both new and edited
    /// links.
    /// </summary>
    List<string> m_odbc_drivers;

    /// <summary>
    /// -1 means no selection. The setter re-evaluates only the selection-dependent commands, and
    /// only on an actual change.
    /// </summary>
    public int SelectedLVIndex {
      get { return m_selected_lv_index; }
      set {
        if (value != m_selected_lv_index)
        {
          m_selected_lv_index = value;
          EditCommand.RaiseCanExecuteChanged();
          DeleteCommand.RaiseCanExecuteChanged();
          ExportCommand.RaiseCanExecuteChanged();
        }
      }
    }
    public bool MultipleSelectedItems
    {
      get {
        return GetSelectedIndices().Count() > 1;
      }
    }

    /// <summary> Shows the selected link indices based on the LV SelectedItems. </summary>
    public List<int> GetSelectedIndices() {
      // Converts the view's selected items into their positions in Items, sorted ascending; for
      // example, selecting rows 3 then 1 gives [1, 3].
      return LinksListView.SelectedItems.ToList<DataToolsLinksVM>().Select((vm) => {
        return LinksListView.Items.IndexOf(vm);
      }).OrderBy(x => x).ToList();
    }
    int m_selected_lv_index;
    DelegateCommand m_new_command;
    /// <summary>
    /// Each command is created on first access and then reused, so RaiseCanExecuteChanged always
    /// reaches the instance callers already hold.
    /// </summary>
    public DelegateCommand NewCommand {
      get
      {
        if (m_new_command == null)
          m_new_command = new DelegateCommand(() => { this.OnNew(m_odbc_drivers); }, () => { return this.m_can_edit; } );

        return m_new_command;
      }
    }
    DelegateCommand m_edit_command;
    public DelegateCommand EditCommand {
      get
      {
        if (m_edit_command == null)
          m_edit_command = new DelegateCommand(
            () => {
              // Captured before the dialog opens, because the refresh inside OnEdit rebuilds Links
              // and the selection may change with it.
              int selected_index = this.SelectedLVIndex;
              this.OnEdit(this.m_odbc_drivers, selected_index);
              // Re-reads the edited link's name into the rebuilt view model at the same position.
              this.Links[selected_index].Title = this.m_datatools.GetLinks()[selected_index];
              ResizeColumns();
            },
            () => {
              // Editing needs exactly one selected link, whereas delete and export accept several.
              return this.SelectedLVIndex != -1 && this.m_can_edit && !this.MultipleSelectedItems;
            }
          );
        return m_edit_command;
      }
    }
    DelegateCommand m_delete_command;
    public DelegateCommand DeleteCommand {
      get
      {
        if (m_delete_command == null)
          m_delete_command = new DelegateCommand(
            () => {
              // Deletes the highest index first so that earlier deletions don't shift the rest.
              // With [1, 3], deleting 1 first would move the old link 4 into slot 3, and that link
              // would be removed instead.
              this.GetSelectedIndices().OrderByDescending(i => i).ToList().ForEach(i => {
                m_datatools.Delete(i);
              });
              RefreshLinks();
            },
            () => {
              return this.SelectedLVIndex != -1 && this.m_can_edit;
            }
          );

        return m_delete_command;
      }
    }
    DelegateCommand m_export_command;
    public DelegateCommand ExportCommand {
      get
      {
        if (m_export_command == null)
          m_export_command = new DelegateCommand(
            () => {
              this.OnExport(this.GetSelectedIndices());
            },
            () => {
              return this.SelectedLVIndex != -1 && this.m_can_edit;
            }
          );

        return m_export_command;
      }
    }

    DelegateCommand m_import_command;
    public DelegateCommand ImportCommand {
      get
      {
        if (m_import_command == null)
          m_import_command = new DelegateCommand(() => { this.OnImport(); }, () => { return this.m_can_edit; });

        return m_import_command;
      }
    }

    Roamer.Interop.DataTools m_datatools;

    public DataToolsPropertiesControl()
    {
      this.m_can_edit = true;
    }

    /// <summary> Must be called immediately after construction. </summary>
    public void Initialize(Api.Document doc, LcUi.View.OKCancelDialog parent, bool global_settings = true) {
      this.m_parent = parent;
      this.m_is_global_settings = global_settings;
      // Links and DataContext are set before InitializeComponent so that the markup's bindings
      // find them on creation.
      this.Links = new ObservableCollection<DataToolsLinksVM>();
      this.m_selected_lv_index = -1;
      this.DataContext = this;
      this.InitializeComponent();
      this.m_datatools = new Roamer.Interop.DataTools(doc);
      // Opens the edit session for either the global or the document settings; the session is
      // later closed by CommitChanges or AbandonChanges.
      if (this.m_datatools.BeginChanges(this.m_is_global_settings)) {
        this.m_odbc_drivers = this.m_datatools.GetOdbcDrivers();
        this.RefreshLinks();
      } else {
        // On failure, no links are loaded and the driver list stays null. Every command is told to
        // re-query, and all of them now report false.
        this.m_can_edit = false;
        this.NewCommand.RaiseCanExecuteChanged();
        this.EditCommand.RaiseCanExecuteChanged();
        this.DeleteCommand.RaiseCanExecuteChanged();
        this.ExportCommand.RaiseCanExecuteChanged();
        this.ImportCommand.RaiseCanExecuteChanged();
      }
    }

    /// <summary>
    /// Makes each GridView column re-fit its content. A column already at NaN (auto) is first
    /// pinned to its current width, so that setting NaN again is a real change. Every column ends
    /// up auto-width, including any that had a fixed width.
    /// </summary>
    public void ResizeColumns() {
      var gridview = this.LinksListView.View as GridView;
      if (gridview != null)
      {
        foreach (var column in gridview.Columns)
        {
          if (double.IsNaN(column.Width))
            column.Width = column.ActualWidth;
          column.Width = double.NaN;
        }
      }
    }

    /// <summary>
    /// Rebuilds every view model from DataTools, each keeping its position i as its link index. The
    /// list must therefore be rebuilt whenever links are added, removed or reordered.
    /// </summary>
    public void RefreshLinks() {
      var read_links = m_datatools.GetLinks();
      this.Links.Clear();
      for (int i = 0; i < read_links.Count; i++)
      {
        this.Links.Add(new DataToolsLinksVM(m_datatools, read_links[i], i, m_datatools.IsActive(i)));
      }
      ResizeColumns();
    }

    public void OnNew(List<string> odbc_drivers) {
      // Passes -1 where OnEdit passes an existing link index.
      var dialog = new Roamer.UI.DataToolsReadLinkDialog(m_datatools, odbc_drivers, -1);
      dialog.Owner = this.m_parent;
      dialog.ShowDialog();
      this.RefreshLinks();
    }

    public void OnEdit(List<string> odbc_drivers, int link_idx) {
      var dialog = new Roamer.UI.DataToolsReadLinkDialog(m_datatools, odbc_drivers, link_idx);
      dialog.Owner = this.m_parent;
      dialog.ShowDialog();
      this.RefreshLinks();
    }

    public void OnImport() {
      var file_dialog = new System.Windows.Forms.OpenFileDialog();
      file_dialog.Title = PelvoTor.clr.LcUResource.FindString("RoamerUI_UIString_DataToolsImportLinks", "Import links*");
      file_dialog.AddExtension = true;
      file_dialog.DefaultExt = "xml";
      file_dialog.Filter = PelvoTor.clr.LcUResource.FindString("RoamerUI_UIString_DataToolsFileFilter", "DataTools* XML(*.xml)|*.xml|All files(*.*)|*.*");
      file_dialog.Multiselect = true;

      if (file_dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
        // Each chosen file is read in turn, with a single refresh after all of them; cancelling
        // the file dialog leaves the links unchanged.
        file_dialog.FileNames.ForEach(f => {
          this.m_datatools.ReadLinkFile(f);
        });

        this.RefreshLinks();
      }
    }

    public void OnExport(List<int> item_idxs) {
      var dialog = new System.Windows.Forms.SaveFileDialog();
      dialog.Title = PelvoTor.clr.LcUResource.FindString("RoamerUI_UIString_DataToolsExportLinks", "Export links*");
      dialog.AddExtension = true;
      dialog.DefaultExt = "xml";
      dialog.Filter = PelvoTor.clr.LcUResource.FindString("RoamerUI_UIString_DataToolsFileFilter", "DataTools* XML(*.xml)|*.xml|All files(*.*)|*.*");
      if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
        // item_idxs arrive sorted ascending from GetSelectedIndices.
        this.m_datatools.ExportFileFromReadLinks(dialog.FileName, item_idxs);
      }
    }

    /// <summary> To be called if PropertiesDialog is okayed, not cancelled. </summary>
    public void CommitChanges() {
      // Uses the same global/document flag that opened the session in Initialize.
      this.m_datatools.CommitChanges(this.m_is_global_settings);
    }

    /// <summary> To be called if PropertiesDialog is cancelled. </summary>
    public void AbandonChanges() {
      this.m_datatools.AbandonChanges();
    }

    private void LinksListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // Runs on every selection change, because MultipleSelectedItems can change while
      // SelectedLVIndex stays the same, for example when a second row is added to the selection.
      this.EditCommand.RaiseCanExecuteChanged();
      this.DeleteCommand.RaiseCanExecuteChanged();
      this.ExportCommand.RaiseCanExecuteChanged();
    }
  }
}

/*
 * Drives the selection inspector, a grid listing the main document's current selection with one
 * column per configured property. Columns come from the global option set of property definitions,
 * or from two default columns when that set is empty, and the same order fills each row's
 * Properties list, so column i binds Properties[i]. Rows live in a virtual collection that is
 * given this view model as its loader, which provides Count and GetAtIndex over the native
 * inspector's collection. Selection, document and option changes rebuild the grid only while
 * EnableUpdating is set; otherwise the rebuild waits for UpdateSelectionAndColumns. Commands
 * handle keyboard navigation, deselection, zooming, copying, options and CSV export.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.DataVirtualization;
using Autodesk.Pelvotor.Gui.Common.OptionsEditor;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.InteropHelper;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Utilities;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Application = Autodesk.Pelvotor.Api.Application;

namespace Autodesk.Pelvotor.SelectionInspector.VM
{
    using LcRmSelectionInspector = Autodesk.Pelvotor.Roamer.Interop.LcRmSelectionInspector;
    using LcRmSelectionInspectorItem = Autodesk.Pelvotor.Roamer.Interop.LcRmSelectionInspectorItem;
    using LcUOption = PelvoTor.clr.LcUOption;
    using LcUOptionSet = PelvoTor.clr.LcUOptionSet;
    using LcOpRegistry = PelvoTor.clr.LcOpRegistry;
    using LcUOptionLock = PelvoTor.clr.LcUOptionLock;
    /// <summary>
	/// Wrapper around SelectionInspector
	/// </summary>
	public class SelectionInspectorVM : BaseVM, IVirtualLoader<ModelItemVM>
    {
        /// <summary>
        /// Cache of rows built on request; it is cleared on every rebuild so rows from an old
        /// selection are dropped.
        /// </summary>
        VirtualCollection<ModelItemVM> m_current_selection;
        ObservableCollection<IDataGridColumn> m_variant_data_columns;
        /// <summary>
        /// One entry per column, in column order; GetProperties reads this list to fill each row.
        /// </summary>
        List<PropertyDef> m_quick_properties;

        DelegateCommand<object> m_options_command;
        DelegateCommand<object> m_csv_export_command;
        LogicalToggleCommandVM m_save_selection_command;

        DelegateCommand<object> m_keyboard_enter_command;
        DelegateCommand<object> m_keyboard_space_command;
        DelegateCommand<object> m_keyboard_down_command;
        DelegateCommand<object> m_keyboard_up_command;
        
        public SelectionInspectorVM() : base("SelectionInspectorVM")
        {
            // The native inspector is set up globally and then for the main document state;
            // disposal tears these down in reverse order.
            LcRmSelectionInspector.Initialise();
            LcRmSelectionInspector.InitialiseForState(Application.MainDocument.State);
            m_current_selection = new VirtualCollection<ModelItemVM>( this );
            m_variant_data_columns = new ObservableCollection<IDataGridColumn>();
            m_quick_properties = new List<PropertyDef>();
            // These subscriptions are removed again in DisposeManaged.
            Application.MainDocument.CurrentSelection.Changed += OnCurrentSelectionChanged;
            Application.MainDocument.DocumentInfo.Changed += OnDocumentChanged;

            MainDocumentInteropExtensions.GlobalOptionsChanged += GlobalOptionsChanged;
            
            // Columns are built before the selection so the property list is in place before any
            // row is built.
            RebuildVariantDataColumns();
            RebuildCurrentSelection();
        }


        public VirtualCollection<ModelItemVM> CurrentSelection
        {
            get { return m_current_selection; }
        }

        public ObservableCollection<IDataGridColumn> VariantDataColumns
        {
            get { return m_variant_data_columns; }
        }

        /// <summary>
        /// The property columns of the inspector's grid (010's view): the view puts its item columns
        /// first, then RebuildVariantDataColumns appends one per property, bound as VariantDataColumns.
        /// Made when the view first asks (kept untyped, so the view model loads where WPF does not).
        /// </summary>
        public Syncfusion.UI.Xaml.Grid.Columns Columns
        {
            // Created on first read; until then m_columns stays null and AddVariantDataColumn does
            // not touch the grid.
            get { return (Syncfusion.UI.Xaml.Grid.Columns)(m_columns ?? (m_columns = new Syncfusion.UI.Xaml.Grid.Columns())); }
        }

        object m_columns;

        /// <summary>
        /// NoInlining keeps the grid column types inside this method, so callers do not need them
        /// loaded unless a grid column is actually added.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void AddGridColumn( string header, string path )
        {
            Columns.Add( new Syncfusion.UI.Xaml.Grid.GridTextColumn
            {
                HeaderText = header,
                MappingName = path,
                AllowBlankFilters = true,
                UseBindingValue = true,
                FilterBehavior = Syncfusion.Data.FilterBehavior.StringTyped,
            } );
        }

        /// <summary>
        /// Copy command for the grid's context menu.
        /// </summary>
        public DelegateCommand<object> CopyCommand
        {
            get
            {
                if (m_copy_command == null)
                {
                    // The parameter is expected to be the grid's record context-menu info; any
                    // other parameter leaves the command doing nothing.
                    m_copy_command = new DelegateCommand<object>(o =>
                    {
                        Syncfusion.UI.Xaml.Grid.SfDataGrid grid = (o as Syncfusion.UI.Xaml.Grid.GridRecordContextMenuInfo)?.DataGrid;
                        if (grid == null)
                            return;

                        grid.GridCopyPaste.Copy();
                    });
                }
                return m_copy_command;
            }
        }

        DelegateCommand<object> m_copy_command;

        /// <summary>
        /// While false, the change handlers skip rebuilding and set m_ui_need_update instead.
        /// </summary>
        public bool EnableUpdating
        {
            get; set;
        }

        /// <summary>
        /// Set when a change arrived while updating was off; read and cleared by
        /// UpdateSelectionAndColumns.
        /// </summary>
        bool m_ui_need_update;

        VirtualItem<ModelItemVM> m_selected_item;
        public VirtualItem<ModelItemVM> SelectedVirtualItem
        {
            get { return m_selected_item; }
            set
            {
                if ( m_selected_item != value )
                {
                    m_selected_item = value;
                    OnPropertyChanged( PropertyUtils.GetName( () => SelectedVirtualItem ) );
                }
            }
        }

        /// <summary>
        /// Null when no row is selected in the grid.
        /// </summary>
        public ModelItemVM SelectedItem => SelectedVirtualItem?.Item;

        public DelegateCommand<object> SaveSelectionCommand
        {
            get
            {
                if ( m_save_selection_command == null )
                {
                    // While the lookup returns null it is retried on later reads, and the property
                    // yields null.
                    m_save_selection_command = LogicalCommandVMManager.GetToggleCommand( "SelectionSetsSaveCommand.Pelvotor" );
                }
                return m_save_selection_command?.Command;           
            }
        }

        public DelegateCommand<object> KeyboardDeleteCommand
        {
            get
            {
                // Created once and bound to OnKeyboardDelete.
                if ( m_keyboard_space_command == null )
                {
                    m_keyboard_space_command = new DelegateCommand<object>( OnKeyboardDelete );
                }
                return m_keyboard_space_command;
            }
        }

        public DelegateCommand<object> KeyboardSpaceCommand
        {
            get
            {
                if ( m_keyboard_enter_command == null )
                {
                    m_keyboard_enter_command = new DelegateCommand<object>( o =>
                    {
                        // Zooms onto the selected item, if there is one, through that item's show
                        // command.
                        SelectedItem?.ShowItemCommand.Execute( null );
                    } );
                }
                return m_keyboard_enter_command;
            }
        }

        public DelegateCommand<object> KeyboardDownCommand
        {
            get
            {
                if ( m_keyboard_down_command == null )
                {
                    m_keyboard_down_command = new DelegateCommand<object>( o =>
                    {
                        if (SelectedVirtualItem != null)
                        {
                            // Moving down from the last row wraps to the first: with 3 rows, index
                            // 2 goes to index 0.
                            if ( SelectedVirtualItem.Index < Count-1 )
                            {
                                SelectedVirtualItem = CurrentSelection[SelectedVirtualItem.Index + 1];
                            }
                            else
                            {
                                SelectedVirtualItem = CurrentSelection[0];
                            }
                        }
                    } );
                }
                return m_keyboard_down_command;
            }
        }

        public DelegateCommand<object> KeyboardUpCommand
        {
            get
            {
                if ( m_keyboard_up_command == null )
                {
                    m_keyboard_up_command = new DelegateCommand<object>( o =>
                    {
                        if ( SelectedVirtualItem != null )
                        {
                            // Moving up from the first row wraps to the last: with 3 rows, index 0
                            // goes to index 2.
                            if ( SelectedVirtualItem.Index > 0 )
                            {
                                SelectedVirtualItem = CurrentSelection[SelectedVirtualItem.Index - 1];
                            }
                            else
                            {
                                SelectedVirtualItem = CurrentSelection[Count - 1];
                            }
                        }
                    } );
                }
                return m_keyboard_up_command;
            }
        }

        public DelegateCommand<object> OptionsCommand
        {
            get
            {
                if ( m_options_command == null )
                {
                    m_options_command = new DelegateCommand<object>( Options_CommandExecute );
                }
                return m_options_command;
            }
        }

        public DelegateCommand<object> CSVExportCommand
        {
            get
            {
                if (m_csv_export_command == null)
                {
                    // Enabled only when there are rows; RebuildCurrentSelection asks for this to
                    // be re-checked after each rebuild.
                    m_csv_export_command = new DelegateCommand<object>( CSVExport_CommandExecute, CSVExport_CanCommandExecute );
                }
                return m_csv_export_command;
            }
        }

        /// <summary>
        /// This handler and the two below rebuild only when IsSelectionInspectorVisible allows it;
        /// otherwise the rebuild is remembered for later.
        /// </summary>
        void OnDocumentChanged( object sender, SavedItemChangedEventArgs e )
        {
            if (IsSelectionInspectorVisible())
            {
                RebuildCurrentSelection();
            }
        }

        void OnCurrentSelectionChanged( object sender, EventArgs e )
        {
            if ( IsSelectionInspectorVisible() )
            {
                RebuildCurrentSelection();
            }
        }

        void GlobalOptionsChanged( object sender, EventArgs e )
        {
            if (IsSelectionInspectorVisible())
            {
                // Options may change the property definitions, so the columns are rebuilt before
                // the rows.
                RebuildVariantDataColumns();
                RebuildCurrentSelection();
            }
        }

        public void RebuildCurrentSelection()
        {
            var state = Application.MainDocument.State;
            // GetInstance may return null, in which case the native rebuild is skipped but the
            // managed cache is still cleared.
            var instance = LcRmSelectionInspector.GetInstance(state);
            //	This will rebuild the SelectionTagCollection in the native SelectionInspector
            if (instance != null)
            {
                instance.MakeSelectionInspectorCollection();
            }

            // Clearing the virtual collection drops rows built from the old selection so they are
            // built again when next requested.
            m_current_selection.Clear();
            CSVExportCommand.RaiseCanExecuteChanged();

            // Count is read live from the document selection, so raising this notification lets
            // bindings pick up the new row count.
            OnPropertyChanged( PropertyUtils.GetName( () => Count ) );
        }

        public void RebuildVariantDataColumns()
        {
            // Both lists are cleared together so column positions and property definitions stay
            // paired by index.
            m_variant_data_columns.Clear();
            m_quick_properties.Clear();

            // The option lock is held while the definitions are read and is disposed at the end of
            // the method.
            LcUOptionLock lock_ = new LcUOptionLock();
            LcUOptionSet root = LcUOption.GetSet( "interface.smart_tags.definitions", lock_ );
            int count = root.GetNumOptions();
            
            if ( count > 0)
            {
                int index;
                for ( index = 0; index < count; index++)
                {
                    // Each definition supplies a category name and a property name, and its
                    // position becomes the column index, so definition 2 binds Properties[2].
                    LcUOptionSet option = root.GetValue(index, null);
                    var category = option.GetName("category").GetPtr();
                    var property = option.GetName("property").GetPtr();
                    AddVariantDataColumn(category, property, index);
                }
            }
            else
            {
                // With no definitions, two default columns from the LcOaNode category are added at
                // indices 0 and 1.
                var category = new NamedConstant( "LcOaNode" );
                var property = new NamedConstant( "LcOaSceneBaseUserName" );
                var classProperty = new NamedConstant( "LcOaSceneBaseClassUserName" );

                AddVariantDataColumn( category, property, 0 );
                AddVariantDataColumn( category, classProperty, 1 );
            }
            lock_.Dispose();
        }

        void AddVariantDataColumn( NamedConstant categoryName, NamedConstant propertyName, int index )
        {
            // The binding path indexes the row's Properties list; for example, index 1 gives
            // Properties[1].
            string path = $"Properties[{index}]";
            // The header shows the category name above the property name, on two lines.
            string header = $"{categoryName.DisplayName}\r\n{propertyName.DisplayName}";

            VariantDataColumn col = new VariantDataColumn( header, path);
            m_variant_data_columns.Add( col );
            // The grid column is added only when the grid's column collection already exists.
            if ( m_columns != null )
            {
                AddGridColumn( header, path );
            }
            m_quick_properties.Add( new PropertyDef( categoryName, propertyName ) );
        }

        ModelItemVM GetItemInstance( LcRmSelectionInspectorItem item )
        {
            // A missing native item gives a null row.
            if ( item == null ) { return null; }

            ModelItemVM result = new ModelItemVM( item.GetItem() );
            GetProperties( result );

            // The child flag comes from the native inspector item.
            result.IsChildItem = item.GetIsChildItem();
            return result;
        }

        void GetProperties( ModelItemVM modelItem )
        {
            // Cleared first so refilling the same wrapper does not append a second set of values.
            modelItem.Properties.Clear();
            foreach ( PropertyDef prop in m_quick_properties )
            {
                var value = modelItem.GetPropertyValueByCombinedName( prop.CategoryCombinedName, prop.PropertyCombinedName );

                //	Value must always be valid for virtualised data grid
                if ( value == null )
                {
                    // The placeholder keeps one entry per column, so later values stay at their
                    // column's index.
                    modelItem.Properties.Add( VariantData.FromNone() );
                    continue;
                }

                modelItem.Properties.Add( value );
            }
        }

        void OnKeyboardDelete( object o )
        {
            if (SelectedItem != null)
            {
                // The index is taken before deselecting, because the removal changes the selection
                // that the rows are drawn from.
                var index = m_selected_item.Index;
                SelectedItem.DeselectCommand.Execute( null );

                // Nothing is reselected when the selection has become empty or the stored index is
                // -1.
                if ( Count != 0 && index != -1 )
                {
                    // Deleting the last row moves the selection to the new last row: with 5 rows,
                    // deleting index 4 leaves 4 rows and selects index 3.
                    if ( index > Count-1 )
                    {
                        index = Count - 1;
                    }

                    SelectedVirtualItem = CurrentSelection[index];
                }
            }
        }

        void Options_CommandExecute( object obj )
        {
            // Edits the same option set that RebuildVariantDataColumns reads, and saves the global
            // options only when the dialog ends with OK.
            var option_dialog = OptionsEditorDlg.CreateDlg( "interface.smart_tags.definitions", null, EditFlags.eNONE, OdViewDll.Bridge.DoKernelUpdate, null );
            if (option_dialog.ShowModal() == NWDialogResult.OK)
            {
                LcOpRegistry.SaveGlobalOptions();
            }
        }

        void CSVExport_CommandExecute( object obj )
        {
            SelectionInspectorCSVExporter exporter = new SelectionInspectorCSVExporter();
            // Headers and row values follow the same column order, so each header sits above its
            // own values.
            IEnumerable<string> headers = VariantDataColumns.Select(col => (col.Header));
            ICollection<ModelItemVM> exportData = new List<ModelItemVM>();
            // Each row is read by index through the virtual collection, from 0 up to Count - 1.
            for ( int index = 0; index < Count; index++ )
            {
                exportData.Add( CurrentSelection[index].Item );
            }
            exporter.Export( headers, exportData );
        }

        bool CSVExport_CanCommandExecute( object obj )
        {
            if ( CurrentSelection == null || CurrentSelection.Count == 0 )
            {
                return false;
            }
            return true;
        }

        bool IsSelectionInspectorVisible()
        {
            // Returns false whenever updating is disabled and records that a rebuild is owed.
            if ( !EnableUpdating )
            {
                m_ui_need_update = true;
                return false;
            }

            return true;
        }
        #region IDisposable Support

        protected override void DisposeManaged()
        {
            // Removes the three handlers the constructor added.
            Application.MainDocument.CurrentSelection.Changed -= OnCurrentSelectionChanged;
            Application.MainDocument.DocumentInfo.Changed -= OnDocumentChanged;
            MainDocumentInteropExtensions.GlobalOptionsChanged -= GlobalOptionsChanged;
        }

        protected override void DisposeUnmanaged()
        {
            base.DisposeUnmanaged();
            // The per-state setup is torn down first and the global setup second, reversing the
            // constructor's order.
            LcRmSelectionInspector.TerminateForState( Application.MainDocument.State );
            LcRmSelectionInspector.Terminate();
        }
        #endregion

        public void UpdateSelectionAndColumns( bool force = false )
        {
            // A forced call rebuilds in every case and leaves m_ui_need_update as it was;
            // otherwise a rebuild runs only if one was deferred, and the flag is then cleared.
            if ( force )
            {
                RebuildVariantDataColumns();
                RebuildCurrentSelection();
            }
            else if ( m_ui_need_update )
            {
                RebuildVariantDataColumns();
                RebuildCurrentSelection();
                m_ui_need_update = false;
            }
        }

        public int Count
        {
            get
            {
                // Taken from the document's selected items rather than from the native inspector
                // collection; 0 when that list is null.
                if ( Application.MainDocument.CurrentSelection.SelectedItems != null)
                {
                    return Application.MainDocument.CurrentSelection.SelectedItems.Count;
                }
                return 0;
            }
        }

        public ModelItemVM GetAtIndex( int index )
        {
            // Asks the native inspector for the item at the index and wraps it, filling its
            // properties from the current columns.
            LcRmSelectionInspector instance = LcRmSelectionInspector.GetInstance(Application.MainDocument.State);
            var item = instance.GetSelectionInspectorItem( index );
            return GetItemInstance( item );
        }
    }
}

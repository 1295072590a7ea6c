/*
 * Keeps the Columns list box selection and the view model's SelectedColumns collection in step in
 * both directions, and lets the space key toggle visibility of every selected column. Each
 * direction copies the whole selection while holding its own Lockable, and the opposite handler
 * does nothing while that lock is held, so a copy does not echo back. The VM is taken from
 * DataContext, and its collection handler is moved along when the DataContext changes and removed
 * on Unloaded.
 */
namespace Autodesk.Pelvotor.Gui.Common.ColumnChooser
{
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Autodesk.Pelvotor.Gui.Utilities;

    /// <summary>
    /// Interaction logic for ColumnChooser.xaml
    /// </summary>
    public partial class ColumnChooser : UserControl
    {
        private ColumnChooserControlVM m_vm = null;
        private Lockable m_ui_update_block = new Autodesk.Pelvotor.Gui.Utilities.Lockable();
        private Lockable m_vm_update_block = new Autodesk.Pelvotor.Gui.Utilities.Lockable();

        public ColumnChooser()
        {
            // Detach from the previous VM before attaching to the new one, so only the current
            // DataContext's selection drives the list box; a DataContext that is not a
            // ColumnChooserControlVM leaves m_vm null.
            this.DataContextChanged += (s, e) =>
                {
                    // if we've already attached an event notifier onto the current VM
                    if (null != m_vm)
                        m_vm.SelectedColumns.CollectionChanged -= VM_SelectionChanged;

                    ColumnChooserControlVM vm = e.NewValue as ColumnChooserControlVM;
                    m_vm = vm;

                    if (null != vm)
                        vm.SelectedColumns.CollectionChanged += VM_SelectionChanged;
                };

            this.Unloaded += (s, e) =>
                {
                    if (null != m_vm)
                        m_vm.SelectedColumns.CollectionChanged -= VM_SelectionChanged;
                };

            InitializeComponent();
        
            // Columns exists only after InitializeComponent, so the initial selection of the first
            // item is set here.
            Columns.SelectedIndex = 0;
        }

        private void Columns_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                ListBox columns = sender as ListBox;
                // Each selected column flips on its own, so a mixed selection stays mixed;
                // e.Handled stops further handling of the space key.
                foreach (ColumnVM column in columns.SelectedItems)
                    column.Visible = !column.Visible;
                e.Handled = true;
            }
        }

        private void VM_SelectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!m_ui_update_block.IsLocked)
                using (m_vm_update_block.Lock())
                {
                    // Clearing and re-adding fires Columns_SelectionChanged for each change, which
                    // the held m_vm_update_block turns into a no-op.
                    Columns.SelectedItems.Clear();
                    foreach (ColumnVM column_vm in m_vm.SelectedColumns)
                        Columns.SelectedItems.Add(column_vm);
                }
        }

        private void Columns_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (null == m_vm)
                return;
            if (!m_vm_update_block.IsLocked)
                using (m_ui_update_block.Lock())
                {
                    // Clear raises VM_SelectionChanged, which returns at once because
                    // m_ui_update_block is held, so the list box keeps the selection being copied.
                    m_vm.SelectedColumns.Clear();
                    m_vm.SelectedColumns.AddRange(Columns.SelectedItems.Cast<ColumnVM>());
                }
        }
    }
}

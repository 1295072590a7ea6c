/*
 * Hosts the rules list and wires its edit, enable and delete commands to whichever RulesVM is the
 * data context, passing the list box selection to it as it changes.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.Roamer.UI
{
    /// <summary>
    /// Interaction logic for RulesControl.xaml
    /// </summary>
    public partial class RulesControl : UserControl
    {
        /// <summary>
        /// Static routed commands shared by all instances; each control binds them to its own view
        /// model.
        /// </summary>
        public static RoutedCommand EditCmd = new RoutedCommand("EditCmd", typeof(RulesControl));
        public static RoutedCommand EnableCmd = new RoutedCommand("EnableCmd", typeof(RulesControl));
        public static RoutedCommand DeleteCmd = new RoutedCommand("DeleteCmd", typeof(RulesControl));
        private RulesVM m_vm;

        public RulesControl()
        {
            DataContextChanged += new DependencyPropertyChangedEventHandler(RulesControl_DataContextChanged);
            InitializeComponent();
        }

        private void RulesControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Drops bindings to a previous view model first; if the new context isn't a RulesVM,
            // none are added and the commands have no handler here.
            CommandBindings.Clear();
            m_vm = DataContext as RulesVM;
            if (m_vm != null)
            {
                CommandBindings.Add(new CommandBinding(EditCmd, new ExecutedRoutedEventHandler(m_vm.ExecuteEdit), new CanExecuteRoutedEventHandler(m_vm.CanExecuteEdit)));
                CommandBindings.Add(new CommandBinding(EnableCmd, new ExecutedRoutedEventHandler(m_vm.ExecuteSelect), new CanExecuteRoutedEventHandler(m_vm.CanExecuteSelect)));
                CommandBindings.Add(new CommandBinding(DeleteCmd, new ExecutedRoutedEventHandler(m_vm.ExecuteDelete), new CanExecuteRoutedEventHandler(m_vm.CanExecuteDelete)));
            }
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Copies the selection into a list so the view model keeps a snapshot rather than the
            // live collection.
            m_vm.SelectedItems = u_list.SelectedItems.Cast<RuleVM>().ToList();
        }
    }
}

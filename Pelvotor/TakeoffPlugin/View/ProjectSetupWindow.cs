/*
 * Keeps the control's help ID in step with the wizard. The constructor sets the catalog page's ID,
 * and each SelectedPageChanged looks up the ID for the newly selected page and applies it through
 * Help.SetID.
 */
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Gui.Roamer;
using Syncfusion.Windows.Tools.Controls;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    /// <summary>
    /// Interaction logic for ProjectSetupWindow.xaml 
    /// </summary>
    public partial class ProjectSetupWindow : UserControl
    {
        /// <summary>
        /// There is one help ID per wizard page; GetHelpID maps m_page_catalog, m_page_units,
        /// m_page_properties and m_ready_to_create to these four in that order.
        /// </summary>
        private const string HELP_ID_CATALOG = "dlg_Takeoff_ProjectSetupDialog_Catalog";
        private const string HELP_ID_UNITS = "dlg_Takeoff_ProjectSetupDialog_Units";
        private const string HELP_ID_PROPERTIES = "dlg_Takeoff_ProjectSetupDialog_Properties";
        private const string HELP_ID_READY_TO_CREATE = "dlg_Takeoff_ProjectSetupDialog_Ready_To_Create";

        public ProjectSetupWindow()
        {
            InitializeComponent();

            // The handler is subscribed in the constructor, so the first page switch already
            // updates the ID.
            m_wizardControl.SelectedPageChanged += m_wizardControl_SelectedPageChanged;

            // Set the first page id for help.
            Help.SetID(this, HELP_ID_CATALOG);
        }

        private void m_wizardControl_SelectedPageChanged(object sender, RoutedEventArgs e)
        {
            var id = GetHelpID();
            Help.SetID(this, id);
        }

        private string GetHelpID()
        {
            // Set the id for help on current page.
            if (m_wizardControl.SelectedWizardPage == m_page_catalog)
            {
                return HELP_ID_CATALOG;
            }

            if (m_wizardControl.SelectedWizardPage == m_page_units)
            {
                return HELP_ID_UNITS;
            }

            if (m_wizardControl.SelectedWizardPage == m_page_properties)
            {
                return HELP_ID_PROPERTIES;
            }

            if (m_wizardControl.SelectedWizardPage == m_ready_to_create)
            {
                return HELP_ID_READY_TO_CREATE;
            }

            // A page that matches none of the four gets an empty help ID.
            return "";
        }

        // Let the help request raised by the help link be handled.
        private void ShowHelp_Handle(object sender, RoutedEventArgs e)
        {
            // This only clears NWHelp.IgnoreHelpRequest; the help request itself is not raised
            // here.
            NWHelp.IgnoreHelpRequest = false;
        }
    }
}

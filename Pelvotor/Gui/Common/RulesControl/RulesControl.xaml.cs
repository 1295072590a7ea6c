/*
 * Defines a WPF user control, whose code-behind only loads its XAML, and a read-only view model
 * that reads a rule's enabled flag, display name and implemented flag once, when it is
 * constructed.
 */
using Autodesk.Pelvotor.Api;
using System.Windows;
using System.Windows.Controls;
using VM = Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Common.VM;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Gui.Common.RulesControl
{
    /// <summary>
    /// Interaction logic for RulesControl.xaml
    /// </summary>
    public partial class RulesControl : UserControl
    {
        public RulesControl()
        {
            InitializeComponent();
        }
    }

    public class RuleVM : BaseVM
    {
        /// <summary>
        /// The three values are read only here, and the properties have no setters, so later
        /// changes to the rule do not show in this view model.
        /// </summary>
        public RuleVM(Autodesk.Pelvotor.Api.Rule rule)
            : base("RuleVM")
        {
            m_enabled = rule.IsEnabled;
            m_name = rule.DisplayName;
            m_plugin_loaded = rule.IsImplemented;
        }

        bool m_enabled;
        public bool Enabled
        {
            get { return m_enabled; }
        }

        string m_name;
        public string RuleName
        {
            get { return m_name; }
        }

        /// <summary>
        /// Set from the rule's IsImplemented flag and exposed as PluginLoaded.
        /// </summary>
        bool m_plugin_loaded;
        public bool PluginLoaded {
            get { return m_plugin_loaded; } 
        }
    }
}

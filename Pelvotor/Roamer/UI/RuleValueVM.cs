/*
 * Backs the value dialog for one parameter of the template selected in a RuleEditorVM. The
 * constructor activates that parameter, wraps its possible values for the list and selects the one
 * equal to the current value. ApplyValue writes back either the chosen list value or the typed
 * text.
 */
using System.Linq;
using System.Collections.Generic;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.UI
{
    /// <summary>
    /// View model for RuleValue.xaml
    /// </summary>
    class RuleValueVM : BaseVM
    {
        /// <summary>
        /// Template taken from the editor; the parameter activated in the constructor is the one
        /// ApplyValue writes.
        /// </summary>
        private RuleInfo m_selected;
        private IEnumerable<VariantDataVM> m_values;
        private VariantDataVM m_selected_value;
        private string m_value_text;

        public IEnumerable<VariantDataVM> Values
        {
            get { return m_values; }
            set
            {
                m_values = value;
                OnPropertyChanged("Values");
            }
        }

        public VariantDataVM SelectedValue
        {
            get { return m_selected_value; }
            set
            {
                m_selected_value = value;
                OnPropertyChanged("SelectedValue");
                OnPropertyChanged("IsValid");
            }
        }

        public string ValueText
        {
            get { return m_value_text; }
            set
            {
                m_value_text = value;
                OnPropertyChanged("ValueText");
                OnPropertyChanged("IsValid");
            }
        }

        /// <summary>
        /// A list choice or any non-empty typed text is enough to apply.
        /// </summary>
        public bool IsValid { get { return m_selected_value != null || !string.IsNullOrEmpty(ValueText); } }

        public RuleValueVM(RuleEditorVM rule_vm, int idx) : base("RuleValueVM")
        {
            m_selected = rule_vm.SelectedTemplate;
            m_selected.ActivateParameter(idx);
            Values = m_selected.GetParameterValues().Select(v => new VariantDataVM(v)).ToList();
            VariantData param_value = m_selected.GetParameterValue();
            // Matches with ==, so no list entry is selected when none equals the current value.
            SelectedValue = Values.Where(w => w.Value == param_value).FirstOrDefault();
        }

        public void ApplyValue()
        {
            // With no list value chosen, the typed text is set as a display string.
            m_selected.SetParameterValue(SelectedValue != null ? SelectedValue.Value : VariantData.FromDisplayString(ValueText));
        }
    }
}

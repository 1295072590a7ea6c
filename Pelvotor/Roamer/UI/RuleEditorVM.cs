/*
 * Backs the rule editor by listing the rule plugins for one rule type, tracking the selected
 * template and the rule it holds, and keeping a display name that is built from the rule text
 * until the user types one. CreateBlank starts with nothing selected, while CreateForEdit
 * preselects the template matching an existing rule and activates it with a copy of that rule.
 * After parameters change, RefreshParameterCheck regenerates the name and re-raises IsValid.
 * m_name_update is held whenever the class writes Name itself or raises selection notifications,
 * so those writes never count as a name set by the user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Roamer.Interop;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Roamer.UI
{
    class RuleEditorVM : BaseVM
    {
        private RuleEditorVM(RuleType ruleType)
          : base("RuleEditorVM")
        {
            m_rules = Rules.GetRulePlugins(Application.MainDocument, ruleType);
        }

        public static RuleEditorVM CreateBlank(RuleType ruleType)
        {
            return new RuleEditorVM(ruleType);
        }

        public static RuleEditorVM CreateForEdit(RuleType ruleType, Rule rule)
        {
            RuleEditorVM vm = new RuleEditorVM(ruleType);
            // Marking the name as set keeps RefreshParameterCheck from overwriting the existing
            // rule's name.
            vm.m_name = rule.DisplayName;
            vm.m_name_set = true;
            // Picks the first template whose IsForRule accepts the rule; if none does, the editor
            // opens with no template and Rule stays null.
            vm.m_selected = vm.m_rules.FirstOrDefault<RuleInfo>(r => r.IsForRule(rule));
            if (vm.m_selected != null)
                vm.m_selected.Activate(rule.CreateCopy());
            return vm;
        }

        /// <summary>
        /// Held while the class assigns Name itself, so the Name setter leaves m_name_set untouched
        /// during those assignments.
        /// </summary>
        private Lockable m_name_update = new Lockable();

        private string m_name;
        private bool m_name_set;
        private IEnumerable<RuleInfo> m_rules;
        private RuleInfo m_selected;

        public Rule Rule { get { return m_selected?.Rule; } }

        public string Name
        {
            get { return m_name; }
            set
                { 
                if (m_name != value)
                {
                    m_name = value; 
                    OnPropertyChanged("Name");
                    OnPropertyChanged("IsValid");
                    // Only a user edit updates the flag: a non-empty name stops auto-naming, and
                    // clearing the text turns it back on.
                    if (!m_name_update.IsLocked)
                        m_name_set = !string.IsNullOrEmpty(m_name);
                }
            }
        }

        public bool NameIsSet { get { return m_name_set; } }

        public IEnumerable<RuleInfo> RuleTemplates { get { return m_rules; } }

        public RuleInfo SelectedTemplate
        {
            get { return m_selected; }
            set
            {
                if (m_selected != value)
                {
                    // Asks for confirmation only when the current rule already has some parameters
                    // set and its template reports changes; any answer but Yes keeps the old
                    // template.
                    if (Rule != null
                     && Rule.SomeParamsAreSet
                     && m_selected.HasSomeChangedParameters()
                     && NWMessageBox.Show(UIStrings.RuleSwitchQuestion, UIStrings.RuleSwitchTitle, DialogButtons.YesNo, NWMessageBox.Icon.Question) != NWDialogResult.Yes)
                    {
                        RuleInfo old_value = m_selected;
                        Rule old_rule = m_selected.Rule; // re-activate with the unmodified rule
                        // The revert is queued at Input priority, so it runs after this setter
                        // returns and the new value has reached the binding; it then restores the
                        // old template with its previous Rule and re-raises SelectedTemplate so
                        // the view's selection moves back.
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => 
                            { 
                                m_selected = old_value; 
                                m_selected.Activate(old_rule);

                                using (m_name_update.Lock())
                                {
                                    OnPropertyChanged("SelectedTemplate");
                                    OnPropertyChanged("IsValid");
                                }

                            }), System.Windows.Threading.DispatcherPriority.Input);
                    }

                    m_selected = value;
                    // Activates the new template with no existing rule, unlike CreateForEdit,
                    // which passes a copy.
                    m_selected.Activate(null);

                    using (m_name_update.Lock())
                    {
                        OnPropertyChanged("SelectedTemplate");
                        OnPropertyChanged("IsValid");
                    }
                }
            }
        }

        /// <summary>
        /// Valid only with a non-blank name, a selected template and every parameter of its rule
        /// set.
        /// </summary>
        public bool IsValid { get { return !string.IsNullOrWhiteSpace(Name) && Rule != null && Rule.AllParamsAreSet; } }
        public void RefreshParameterCheck()
        {
            // Builds a name only while the user hasn't set one and every parameter has a value.
            // Each placeholder %1, %2 and so on is replaced in turn by the matching parameter
            // text: for "Hide %1 in %2" with parameters A and B, the first pass appends "Hide A"
            // and leaves " in %2", and the second appends " in B", giving "Hide A in B".
            if (!NameIsSet && Rule != null && Rule.AllParamsAreSet)
            {
                StringBuilder name_builder = new StringBuilder();
                string rule_text = m_selected.RuleText;
                IEnumerable<string> parameters = m_selected.GetParameters();

                int tag = 1;
                foreach (string parameter in parameters)
                {
                    string param_to_replace = "%" + tag;
                    int pos_to_replace = rule_text.IndexOf(param_to_replace);
                    // A missing placeholder ends the method at once, leaving the name unchanged
                    // and IsValid not re-raised.
                    if (pos_to_replace < 0) return;
                                            
                    string prefix = rule_text.Substring(0, pos_to_replace);
                    rule_text = rule_text.Substring(pos_to_replace + param_to_replace.Length);
                    name_builder.Append(prefix);
                    name_builder.Append(parameter);
                    ++tag;
                }

                // Appends whatever text follows the last replaced placeholder.
                name_builder.Append(rule_text);

                using (m_name_update.Lock())
                {
                    Name = name_builder.ToString();
                }
            }
            OnPropertyChanged("IsValid");
        }
    }
}

/*
 * Presents a list of rules and carries out the edit, enable-toggle and delete commands on them.
 * Each RuleVM wraps one Rule and reads or writes its state directly, while RulesVM holds the list,
 * the current and multiple selection, and a callback for editing. Every command resolves its
 * targets the same way: a RuleVM passed as the command parameter, as from a context menu, wins;
 * otherwise the list selection stored in SelectedItems is used. Results leave through the edit
 * callback and the EnabledRulesChanged and RulesDeleted events, and UpdateRules rebuilds the list
 * from a RuleCollection while trying to keep the selected position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;

namespace Autodesk.Pelvotor.Roamer.UI
{
    public class RuleVM : BaseVM
    {
        private Rule m_rule;

        public Rule Rule { get { return m_rule; } }

        /// <summary>
        /// Writes straight through to the rule and raises no property change of its own.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return m_rule.IsEnabled;
            }
            set
            {
                m_rule.IsEnabled = value;
            }
        }

        public string RuleName
        {
            get
            {
                return m_rule.DisplayName;
            }
        }

        /// <summary>
        /// False when the rule's plugin isn't implemented; the command checks use it to decide
        /// which rules can be acted on.
        /// </summary>
        public bool PluginLoaded
        {
            get
            {
                return m_rule.IsImplemented;
            }
        }

        public RuleVM(Rule rule)
            : base("RuleVM")
        {
            m_rule = rule;
        }
    }

    /// <summary>
    /// Reports the rules picked for deletion and whether any of them was enabled.
    /// </summary>
    public class RulesDeletedEventArgs : EventArgs
    {
        public bool WereSomeDeletedRulesEnabled { get; set; }
        public List<Rule> DeletedRules { get; set; }
    }

    public class RulesVM : BaseVM
    {
        /// <summary>
        /// Receives the index in Rules of the rule to edit.
        /// </summary>
        public delegate void DoEdit(int rule_idx);

        private ObservableCollection<RuleVM> m_rule_vms;

        private RuleVM m_current_vm;
        private DoEdit m_do_edit;

        public event EventHandler<EventArgs> EnabledRulesChanged;
        public event EventHandler<RulesDeletedEventArgs> RulesDeleted;

        public RulesVM()
            : base("RulesVM")
        {

        }

        /// <summary>
        /// Created on first use, so the list is never null.
        /// </summary>
        public ObservableCollection<RuleVM> Rules { get { if (m_rule_vms == null) m_rule_vms = new ObservableCollection<RuleVM>(); return m_rule_vms; } }

        public RuleVM CurrentSelection
        {
            get { return m_current_vm; }
            set
            {
                if (value != m_current_vm)
                {
                    m_current_vm = value;
                    OnPropertyChanged("CurrentSelection");
                }
            }
        }

        /// <summary>
        /// Set by the view from the list box selection; when it is null or empty, only a command
        /// parameter can pick targets.
        /// </summary>
        public IEnumerable<RuleVM> SelectedItems { get; set; } 

        /// <summary>
        /// Hook the edit command to a callback
        /// </summary>
        public void SetDoEditCallback(DoEdit do_edit)
        {
            m_do_edit = do_edit;
        }

        /// <summary>
        /// Refresh the list
        /// </summary>
        public void UpdateRules(RuleCollection rules)
        {
            // Remembers the selected position so it can be reselected after rebuilding. For
            // example, with index 3 selected and only two rules after the update, the last rule,
            // index 1, is selected; if the new list is empty, nothing is.
            int selection_idx = -1;
            if (CurrentSelection != null)
                selection_idx = Rules.IndexOf(CurrentSelection);
            
            // Rebuilding creates new RuleVM objects, so the old selection reference can't be kept
            // and is cleared.
            Rules.Clear();
            CurrentSelection = null;

            foreach (Rule rule in rules)
            {
                Rules.Add(new RuleVM(rule));
            }
            if (selection_idx != -1 && Rules.Count > 0)
            {
                if (selection_idx < Rules.Count)
                    CurrentSelection = Rules[selection_idx];
                else
                    CurrentSelection = Rules[Rules.Count - 1];
            }
        }

        /// <summary>
        /// Edit the selected rule
        /// </summary>
        public void ExecuteEdit(object sender, ExecutedRoutedEventArgs e)
        {
            // Edits one rule only: passing false means a multiple selection is not used, and the
            // callback gets the rule's index.
            ExecuteCommandWithArg(e.Parameter, 
                (int idx) => 
                {
                    m_do_edit(idx);
                    return true;
                }, false);
        }

        public void CanExecuteEdit(object sender, CanExecuteRoutedEventArgs e)
        {
            // Disabled until SetDoEditCallback has supplied a callback.
            e.CanExecute = m_do_edit != null && CanExecuteCommandWithArg(e.Parameter, false);
        }

        /// <summary>
        /// Toggle the enabled state of the selected rules and notify listeners
        /// </summary>
        public void ExecuteSelect(object sender, ExecutedRoutedEventArgs e)
        {
            // Toggles each target; the event is raised only if at least one rule was processed.
            if (ExecuteCommandWithArg(e.Parameter,
                (int idx) => 
                { 
                    Rules[idx].Enabled = !Rules[idx].Enabled; 
                    return true;
                }))
            {
                if (EnabledRulesChanged != null)
                    EnabledRulesChanged(this, EventArgs.Empty);
            }
        }

        public void CanExecuteSelect(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanExecuteCommandWithArg(e.Parameter, true);
        }

        /// <summary>
        /// Delete selected rule
        /// </summary>
        public void ExecuteDelete(object sender, ExecutedRoutedEventArgs e)
        {
            // Only collects the targets and does not remove the rules from Rules. RulesDeleted is
            // raised even if no rule was chosen, with an empty list.
            RulesDeletedEventArgs event_args = new RulesDeletedEventArgs();
            event_args.DeletedRules = new List<Rule>();

            ExecuteCommandWithArg(e.Parameter,
                (int idx) =>
                {
                    event_args.DeletedRules.Add(Rules[idx].Rule);
                    if (Rules[idx].Enabled)
                        event_args.WereSomeDeletedRulesEnabled = true;
                    return true;
                });

            RulesDeleted?.Invoke(this, event_args);
        }

        public void CanExecuteDelete(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanExecuteCommandWithArg(e.Parameter);
        }


        /// <summary>
        /// Build a list of selection items from either the CommandParameter or the ListBox selection
        /// </summary>
        /// <param name="func"></param>
        private bool ExecuteCommandWithArg(object cmd_arg, Func<int, bool> func, bool can_use_multi_selection = true)
        {
            bool some_processed = false;

            // A command parameter takes precedence over the list selection.
            RuleVM rule_vm = cmd_arg as RuleVM;
            if (rule_vm != null) // Context menu clicked
            {
                some_processed = func(Rules.IndexOf(rule_vm));
            }
            else if (SelectedItems != null && SelectedItems.Any())
            { 
                if (can_use_multi_selection)
                {
                    // In the multi-selection path, rules whose plugin isn't loaded are skipped,
                    // and all indices are worked out before any callback runs.
                    foreach (int rule_idx in SelectedItems.Where(r => r.PluginLoaded).Select(r => Rules.IndexOf(r)).ToList())
                    {
                        bool result = func(rule_idx);
                        some_processed |= result;
                    }
                }
                else if (SelectedItems.Exactly(1))
                    some_processed = func(Rules.IndexOf(SelectedItems.First()));
            }
            // True if any callback returned true; false when there were no targets.
            return some_processed;
        }

        /// <summary>
        /// Mirrors ExecuteCommandWithArg: a parameter rule is enabled only if its plugin is loaded,
        /// a multiple selection needs at least one loaded rule, and the single-selection case
        /// checks the first selected rule.
        /// </summary>
        private bool CanExecuteCommandWithArg(object cmd_arg, bool can_use_multi_selection = true)
        {
            RuleVM rule_vm = cmd_arg as RuleVM;
            if (rule_vm != null)
                return rule_vm.PluginLoaded;
            if (SelectedItems != null && SelectedItems.Any())
            {
                if (can_use_multi_selection)
                {
                    foreach (RuleVM rule in SelectedItems)
                        if (rule.PluginLoaded)
                            return true;
                }
                else if (SelectedItems.Exactly(1))
                return SelectedItems.First().PluginLoaded;
            }
            return false;
        }
    }
}

/*
 * Shows the clash ignore rules in a tab and keeps three sets in step: the local rule collection,
 * the stored default rules and the current test's ignore rules. The view gets its view model from
 * the Unity container and routes the edit and delete commands to the inner rules list view model.
 * Adding, editing, enabling or deleting a rule ends in SaveAndRefreshRules, which writes the
 * defaults and redisplays the list. When enabled rules change, UpdateTestRules also writes a copy
 * of them into the current test inside a transaction. Events about the current test or added tests
 * merge those tests' rules back into the local collection, and the m_user_update flag keeps a
 * rules-changed event raised during our own update from merging back.
 */
using Autodesk.Pelvotor.Clash.Properties;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Roamer;
using Autodesk.Pelvotor.Roamer.Interop;
using Autodesk.Pelvotor.Roamer.UI;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Unity;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Autodesk.Pelvotor.Clash
{
  using LcUCIP = PelvoTor.clr.LcUCIP;
    [ViewSortHint("1")]
    public partial class RulesTab : UserControl
    {
        public RulesTab(IUnityContainer container)
        {
            this.InitializeComponent();

            // The command bindings are added only when the view model and its rules list exist;
            // DataContext is set either way.
            RulesTabVM vm = container.Resolve<RulesTabVM>();

            if (vm != null && vm.RulesVM != null)
            {
                // Routes RulesControl's edit and delete commands raised inside this tab to the
                // rules list view model's handlers and can-execute checks.
                CommandBindings.Add(new CommandBinding(RulesControl.EditCmd, vm.RulesVM.ExecuteEdit, vm.RulesVM.CanExecuteEdit));
                CommandBindings.Add(new CommandBinding(RulesControl.DeleteCmd, vm.RulesVM.ExecuteDelete, vm.RulesVM.CanExecuteDelete));
            }

            DataContext = vm;
        }
    }

    public class RulesTabVM : ClashBaseVM
    {
        public RulesVM RulesVM { get; }
        public string Header
        {
            get
            {
                // Appends the enabled count, e.g. with three enabled rules the base header gets "
                // (3)" added; with none, the base header is returned unchanged.
                int enabled_rule_count = m_rules.Where(r => r.IsEnabled).Count();

                if (enabled_rule_count > 0)
                    return base.Header + " (" + enabled_rule_count + ")";
                else
                    return base.Header;
            }
        }
        public RulesTabVM(IClashService service, IUIService uiService, IEventAggregator event_aggregator) : base(service, uiService, "RulesTab_Header", "Clash_Rules_tab", "RulesTabVM")
        {
            RulesVM = new RulesVM();
            RulesVM.PropertyChanged += RulesVM_PropertyChanged;
            RulesVM.EnabledRulesChanged += RulesVM_EnabledRulesChanged;
            RulesVM.RulesDeleted += RulesVM_RulesDeleted;
            // The rules list asks for edits through this callback, passing the row index to
            // EditRule.
            RulesVM.SetDoEditCallback(EditRule);

            m_rules = new RuleCollection();
            // Fills the local collection with the default rules stored for the main document's
            // state, then shows them in the list.
            LcClTestDefaultsStore.GetDefaultRules(Autodesk.Pelvotor.Api.Application.MainDocument.State, m_rules);
            RulesVM.UpdateRules(m_rules);

            event_aggregator.GetEvent<CurrentTestChanged>().Subscribe((ClashTestVM x) => { CurrentTestChanged(); });
            // Unlike the first subscription, this one is filtered so only the current test's rule
            // changes reach the handler.
            event_aggregator.GetEvent<TestIgnoreRulesChanged>().Subscribe((ClashTestVM x) => { CurrentTestRulesChanged(); }, x => x == UIService.CurrentTest);
            event_aggregator.GetEvent<AddTestFired>().Subscribe(TestAdded);

            // Records the test current at construction, so CurrentTestChanged reacts only to a
            // real switch of test.
            PreviousClashTest = UIService.CurrentTest;
        }

        public ICommand RuleNewCmd
        {
            get
            {
                // Created on first read and reused afterwards.
                if (m_rule_new_cmd == null)
                {
                    m_rule_new_cmd = new DelegateCommand<object>(delegate (object p)
                    {
                        var rule_editor = RuleEditor.ForNew(RuleType.Clash);
                        var result_ok = DialogHelper.ShowModal(rule_editor, ClashDockPane.RootVisual);

                        // Only an explicit true result adds the rule; the new rule is saved as a
                        // default but not written into the current test here.
                        if (result_ok == true)
                        {
                            m_rules.Add(rule_editor.Rule);
                            SaveAndRefreshRules();
                        }
                    });
                }

                return m_rule_new_cmd;
            }
        }

        private void RulesVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any property change in the list may change the enabled count, so the header is
            // raised again.
            OnPropertyChanged("Header");
        }

        private void RulesVM_EnabledRulesChanged(object sender, EventArgs e)
        {
            LcUCIP.BeginAction(RuleEnabledCIP, LcUCIPExecutionContext.eLcUIP_EXTERNAL);

            SaveAndRefreshRules();
            UpdateTestRules();

            LcUCIP.EndAction(RuleEnabledCIP);
        }

        private void RulesVM_RulesDeleted(object sender, RulesDeletedEventArgs e)
        {
            LcUCIP.BeginAction(RuleDeleteCIP, LcUCIPExecutionContext.eLcUIP_EXTERNAL);

            // Each deleted rule leaves the local collection before saving, so the stored defaults
            // no longer hold it.
            foreach (var deleted_rule in e.DeletedRules)
            {
                m_rules.Remove(deleted_rule);
            }

            SaveAndRefreshRules();

            // Disabled rules are never copied into the test, so the test is rewritten only when an
            // enabled rule was removed.
            if (e.WereSomeDeletedRulesEnabled)
                UpdateTestRules();

            LcUCIP.EndAction(RuleDeleteCIP);
        }

        private void EditRule(int rule_idx)
        {
            LcUCIP.BeginAction(RuleEditCIP, LcUCIPExecutionContext.eLcUIP_EXTERNAL);

            // rule_idx indexes both m_rules and RulesVM.Rules, so both must list the rules in the
            // same order.
            var rule_editor = RuleEditor.ForEdit(RuleType.Clash, m_rules[rule_idx]);
            var result_ok = DialogHelper.ShowModal(rule_editor, ClashDockPane.RootVisual);

            if (result_ok == true)
            {
                m_rules[rule_idx] = rule_editor.Rule;
                SaveAndRefreshRules();

                // This reads the list refreshed by SaveAndRefreshRules, so it sees the edited
                // rule's enabled state.
                if (RulesVM.Rules[rule_idx].Enabled)
                    UpdateTestRules();
            }

            LcUCIP.EndAction(RuleEditCIP);
        }

        private string RuleEditCIP { get { return "Clash_Rules_Edit_btn"; } }
        private string RuleDeleteCIP { get { return "Clash_Rules_Delete_btn"; } }
        private string RuleEnabledCIP { get { return "Clash_Rules_Enabled"; } }

        private ClashTestVM PreviousClashTest
        {
            get { return m_previous_clash_test; }
            set
            {
                if (m_previous_clash_test != value)
                {
                    m_previous_clash_test = value;
                }
            }
        }

        private void UpdateTestRules()
        {
            // Nothing is written without a current test or its underlying API test.
            if (UIService.CurrentTest == null)
                return;

            var apiTest = UIService.CurrentTest.ApiTest;
            if (apiTest != null)
            {
                // The previous flag value is kept and restored at the end, so a nested call leaves
                // the outer state intact.
                bool user_update = m_user_update;
                m_user_update = true;

                // A copy without children is changed and passed with the original test to
                // TestsEditTestFromCopy inside one named transaction, which is committed.
                var copy_test = (ClashTest)apiTest.CreateCopyWithoutChildren();
                CopyEnabledRules(copy_test);
                // Marks a test that has been run as out of date so its results are re-run; a New
                // test stays New.
                if (copy_test.Status != ClashTestStatus.New)
                    copy_test.Status = ClashTestStatus.Old;
                
                var edit_from_copy_transaction_name = ClashDockPane.GetLocalisedString("edit_test_rules_transaction");

                using (Transaction t = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(edit_from_copy_transaction_name))
                {
                    Service.TestsEditTestFromCopy(apiTest, copy_test);
                    t.Commit();
                }

                m_user_update = user_update;
            }
        }

        private void CopyEnabledRules(ClashTest copy_test)
        {
            // The copy's ignore rules are replaced as a whole by copies of the enabled rules, so
            // rules disabled since the last update drop out of the test.
            copy_test.IgnoreRules.Clear();

            foreach (var rule in m_rules)
            {
                if (rule.IsEnabled)
                {
                    copy_test.IgnoreRules.Add(rule.CreateCopy());
                }
            }
        }

        protected override void DisposeManaged()
        {
            base.DisposeManaged();
            PreviousClashTest = null;
        }

        private void CurrentTestChanged()
        {
            // Re-raised events for the same test are ignored; a new current test's ignore rules
            // are merged in and the result is saved as defaults.
            if (PreviousClashTest != UIService.CurrentTest)
            {
                PreviousClashTest = UIService.CurrentTest;
                if (UIService.CurrentTest != null)
                    RefreshRulesForTest(UIService.CurrentTest);
                SaveAndRefreshRules();
            }
        }

        private void CurrentTestRulesChanged()
        {
            // The header is raised even during our own update, but the merge is skipped then
            // because the test's rules came from m_rules.
            OnPropertyChanged("Header");
            if (m_user_update)
                return;

            if (UIService.CurrentTest != null)
                RefreshRulesForTest(UIService.CurrentTest);
            SaveAndRefreshRules();
        }

        private void TestAdded(bool isNew)
        {
            // When isNew is true nothing is merged; otherwise every test's rules are merged, the
            // other tests first and the current test last.
            if (isNew)
                return;

            foreach (var test in Service.Tests)
            {
                if (test != UIService.CurrentTest)
                    RefreshRulesForTest(test);
            }

            RefreshRulesForTest(UIService.CurrentTest);
            SaveAndRefreshRules();
        }

        private void RefreshRulesForTest(ClashTestVM test)
        {
            // A null test, such as no current test, merges nothing.
            if (test == null)
                return;
            m_rules.MergeInContents(test.IgnoreRules);
        }

        private void SaveAndRefreshRules()
        {
            // Order: the defaults are stored, the list is redisplayed, then the header is raised.
            LcClTestDefaultsStore.UpdateDefaultRules(m_rules);
            RulesVM.UpdateRules(m_rules);
            OnPropertyChanged("Header");
        }

        private ICommand m_rule_new_cmd;

        // All of the rules read from the defaults, and that we then pass for editing and deleting
        private RuleCollection m_rules;

        // Keep track of whether the current test has changed - so that we can tell
        // when we need to refresh the list of rules with the active set
        private ClashTestVM m_previous_clash_test;

        // Set this to true when we are updating Rules due to changes made to
        // the Rules tab options, rather than due to changes in the current test
        private bool m_user_update;
    }
}

/*
 * Keeps the working rule collection behind the TimeLiner rules dialog and mirrors it into a
 * RulesVM list. Construction reads the rules from a fixed XML file under the user data search
 * directory and falls back to the main document's default rules when that read fails. New, edit,
 * delete and import all change m_rules first, then call RulesControl.UpdateRules to refresh the
 * list, then re-evaluate the apply and export commands whose enabled state can change. Closing the
 * dialog writes the collection back to the same file. Enable, delete and edit steps are each
 * bracketed by LcUCIP.BeginAction and EndAction with the same fixed id string.
 */
using System.IO;
using System.Linq.Expressions;
using System.Windows.Input;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.OdViewDll;
using Autodesk.Pelvotor.Roamer.Interop;
using Autodesk.Pelvotor.Roamer.UI;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Win32;
using Plugin = Autodesk.Pelvotor.Api.Plugins.Plugin;

namespace Autodesk.Pelvotor.Timeliner.VM
{
    using Bridge = PelvoTor.OdViewDll.Bridge;
    using LcOpState = PelvoTor.clr.LcOpState;
    using LcRmRules = Autodesk.Pelvotor.Roamer.Interop.LcRmRules;
    using LcUCIP = PelvoTor.clr.LcUCIP;
    using LcUResource = PelvoTor.clr.LcUResource;

    /// <summary>
    /// Implements a VM for the rules modal dialog.
    /// </summary>
    public class RulesDialogVM : BaseVM, IModalCloseVM
    {
        #region Class data members

        /// <summary>
        /// Pelvotor command for creating new rules
        /// </summary>
        private ICommand m_rule_new_cmd;

        /// <summary>
        /// Pelvotor command for applying local rules
        /// </summary>
        private ICommand m_rule_apply_cmd;

        /// <summary>
        /// Seen to other VM to import rules
        /// </summary>
        private ICommand m_rules_import_cmd;

        /// <summary>
        /// Seen to other VM to export rules
        /// </summary>
        private ICommand m_rules_export_cmd;

        /// <summary>
        /// Name of external rules default file
        /// </summary>
        private const string m_content_file_name = "TimeLinerRules.xml";

        /// <summary>
        /// Name of external sub folder
        /// </summary>
        private const string m_timeliner_sub_folder = "TimeLiner";

        /// <summary>
        /// Path to NWF external rules
        /// </summary>
        private readonly string m_timeliner_dir;

        /// <summary>
        /// Path to NWF external rules file
        /// </summary>
        private readonly string m_content_file_path;

        /// <summary>
        /// Initial rules extracted from the application
        /// </summary>
        private RuleCollection m_rules;

        /// <summary>
        /// IsOverridden property holder.
        /// </summary>
        private bool m_is_overridden;

        #endregion

        #region Construction

        /// <inheritdoc />
        public RulesDialogVM () : base ("RulesDialogVM")
        {
            // RulesControl is get-only, so this is its one assignment; every later change flows
            // through m_rules and is pushed back with UpdateRules.
            RulesControl = new RulesVM ();
            // The list raises events for enable changes and deletions, and calls back into
            // RuleEdit for edits, so all three paths end up in handlers of this class.
            RulesControl.EnabledRulesChanged += RulesVM_EnabledRulesChanged;
            RulesControl.RulesDeleted += RulesVM_RulesDeleted;
            RulesControl.SetDoEditCallback (RuleEdit);
            // This collection object is kept for the lifetime of the VM; import clears and refills
            // it rather than replacing it.
            m_rules = new RuleCollection ();

            // The file path is built as the user data directory, then the TimeLiner subfolder,
            // then TimeLinerRules.xml; open and close use this same path.
            string content_dir = LcUResource.GetDataSearchDir (LcUResource.SearchDir.eDIR_USER);
            m_timeliner_dir = Path.Combine (content_dir, m_timeliner_sub_folder);

            m_content_file_path = Path.Combine (m_timeliner_dir, m_content_file_name);
            // When ReadFromXml returns false, the default rules are loaded from the main document
            // state into the same collection instead.
            if (!LcRmRules.ReadFromXml (m_rules, m_content_file_path))
            {
                LcTlTimelinerManager.LoadDefaultRules (Autodesk.Pelvotor.Api.Application.MainDocument.State, m_rules);
            }
            // The list is filled only after one of the two load paths has run.
            RulesControl.UpdateRules (m_rules);
        }

        #endregion

        #region Public Access

        /// <summary>
        /// Gets or sets the flag selecting the appearance mode used when applying rules.
        /// </summary>
        public bool IsOverridden
        {
            get => m_is_overridden;
            set
            {
                // The equality guard keeps PropertyChanged from firing when the value is set to
                // what it already holds.
                if (m_is_overridden == value) return;
                m_is_overridden = value;
                OnPropertyChanged(PropertyUtils.GetName(() => IsOverridden));
            }
        }

        #endregion

        #region IDialogVM Interface

        /// <inheritdoc />
        public void OnDialogShowing (object param)
        {
        }

        /// <inheritdoc />
        public void OnDialogClosed (object param)
        {
            // The TimeLiner subfolder is created before writing because the write targets a path
            // inside it.
            if (!Directory.Exists(m_timeliner_dir))
            {
                Directory.CreateDirectory(m_timeliner_dir);
            }
            // The whole collection is saved on every close, including rules that were only loaded
            // from the defaults.
            LcRmRules.WriteToXml(m_rules, m_content_file_path);

            // Clearing the selection leaves the list with no selected rule once the dialog has
            // closed.
            RulesControl.CurrentSelection = null;
        }

        #endregion

        #region Rules VM

        public RulesVM RulesControl { get; }

        #endregion

        #region Rule edition

        /// <summary>
        /// New rule command.
        /// </summary>
        public ICommand RuleNewCmd => m_rule_new_cmd ?? (m_rule_new_cmd =
                                      new DelegateCommand<object>
                                      (
                                          p =>
                                          {
                                              // The editor is opened for a new TimeLiner rule; the
                                              // rule is appended only when ShowModal returns true,
                                              // so a cancel or a null result leaves m_rules
                                              // untouched.
                                              var dialog = RuleEditor.ForNew(RuleType.RuleTypeTimeliner);
                                              if (DialogHelper.ShowModal(dialog) == true)
                                              {
                                                  m_rules.Add(dialog.Rule);
                                                  // Export is re-evaluated because adding a rule can
                                                  // take the count from 0 to 1, which its CanExecute
                                                  // tests.
                                                  RulesControl.UpdateRules(m_rules);
                                                  (RulesExportCmd as DelegateCommand<object>)?.RaiseCanExecuteChanged();
                                              }
                                          }
                                      ));

        /// <summary>
        /// Command to set rule enable.
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event data</param>
        private void RulesVM_EnabledRulesChanged (object sender, System.EventArgs e)
        {
            // The enabled flags live on the rule objects themselves, so no collection change is
            // needed; only the list refresh and the apply check run inside the bracket.
            LcUCIP.BeginAction (SetRuleEnabledCommandCIP);
            // Apply is re-evaluated because its CanExecute looks for any enabled rule, e.g.
            // disabling the only enabled rule turns it off.
            RulesControl.UpdateRules (m_rules);
            (RuleApplyCmd as DelegateCommand<object>)?.RaiseCanExecuteChanged();
            LcUCIP.EndAction (SetRuleEnabledCommandCIP);
        }

        /// <summary>
        /// Command to delete a rule
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event data</param>
        private void RulesVM_RulesDeleted (object sender, RulesDeletedEventArgs e)
        {
            // Each rule reported by the list is removed from m_rules before a single refresh of
            // the list.
            LcUCIP.BeginAction (DeleteRuleCommandCIP);
            foreach (var rule in e.DeletedRules)
            {
                m_rules.Remove (rule);
            }
            // Both commands are re-evaluated: deleting can remove the last enabled rule, which
            // disables apply, or the last rule of all, which disables export.
            RulesControl.UpdateRules (m_rules);
            (RuleApplyCmd as DelegateCommand<object>)?.RaiseCanExecuteChanged();
            (RulesExportCmd as DelegateCommand<object>)?.RaiseCanExecuteChanged();
            LcUCIP.EndAction (DeleteRuleCommandCIP);
        }

        /// <summary>
        /// Callback to edit a rule.
        /// </summary>
        /// <param name="rule_idx">index o the rule to edit</param>
        public void RuleEdit (int rule_idx)
        {
            // The action bracket opens before the modal editor, so it spans the whole edit,
            // including a cancelled one.
            LcUCIP.BeginAction (EditRuleCommandCIP);

            // rule_idx is used directly as an index into m_rules, so it must refer to an existing
            // rule.
            var dialog = RuleEditor.ForEdit (RuleType.RuleTypeTimeliner, m_rules [rule_idx]);
            if (DialogHelper.ShowModal(dialog) == true)
            {
                // The edited rule replaces the old one at the same index, so the rule keeps its
                // position in the list.
                m_rules[rule_idx] = dialog.Rule;
                RulesControl.UpdateRules (m_rules);
            }
            
            LcUCIP.EndAction (EditRuleCommandCIP);
        }


        /// <summary>
        /// Command to set rule apply.
        /// </summary>
        public ICommand RuleApplyCmd => m_rule_apply_cmd ?? (m_rule_apply_cmd = new DelegateCommand<object>(
                                            p =>
                                            {
                                                // The whole collection is passed with a mode value
                                                // of 0 when IsOverridden is true and 1 otherwise.
                                                Bridge.ApplyRules(m_rules, IsOverridden ? 0 : 1);
                                            }, 
                                            p =>
                                            {
                                                // The loop returns true at the first enabled rule;
                                                // an empty collection, or one with every rule
                                                // disabled, returns false.
                                                foreach (var rule in m_rules)
                                                {
                                                    if (rule.IsEnabled)
                                                    {
                                                        return true;
                                                    }
                                                }
                                                return false;
                                            }));
        #endregion

        #region IEE rules handling

        /// <summary>
        /// Command to import rules.
        /// </summary>
        public ICommand RulesImportCmd => m_rules_import_cmd ?? (m_rules_import_cmd = new DelegateCommand<object>
                                              (
                                                  p =>
                                                  {
                                                      // Only one existing XML file can be picked, and the
                                                      // title comes from the plugin's string resources.
                                                      var dialog = new OpenFileDialog();
                                                      var plugin = (Plugin)TimelinerDockPanePlugin.MyPlugin;
                                                      dialog.Title = plugin.TryGetString("RULES_IMPORT");
                                                      dialog.CheckFileExists =  true;
                                                      dialog.Multiselect = false;
                                                      dialog.Filter = "XML (*.xml)|*.xml";
                                                      bool? result = dialog.ShowDialog();
                                                      if (result == true)
                                                      {
                                                          // This records whether the collection was empty
                                                          // before the import; export is re-evaluated only in
                                                          // that case.
                                                          bool initially_empty = default;

                                                          if (m_rules.Count == 0)
                                                          {
                                                              initially_empty = true;
                                                          }

                                                          // Importing replaces all current rules rather than
                                                          // merging; a file that cannot be read as rules leaves
                                                          // the current rules as they are.
                                                          var imported = new RuleCollection ();
                                                          if (!LcRmRules.ReadFromXml (imported, dialog.FileName))
                                                          {
                                                              return;
                                                          }
                                                          // The rules are copied into the existing m_rules
                                                          // object, so the other commands and the close-time
                                                          // save see the new set; e.g. 5 current rules and a
                                                          // file of 2 leave 2 rules.
                                                          m_rules.Clear();
                                                          foreach (var rule in imported)
                                                          {
                                                              m_rules.Add (rule);
                                                          }
                                                          // The list refresh runs only after a successful
                                                          // read, since a failed read returns before Clear.
                                                          RulesControl.UpdateRules (m_rules);

                                                          if (initially_empty)
                                                          {
                                                              (RulesExportCmd as DelegateCommand<object>)?.RaiseCanExecuteChanged();
                                                          }
                                                          (RuleApplyCmd as DelegateCommand<object>)?.RaiseCanExecuteChanged();
                                                      }
                                                  }
                                              ));

        /// <summary>
        /// Command to export rules.
        /// </summary>
        public ICommand RulesExportCmd => m_rules_export_cmd ?? (m_rules_export_cmd = new DelegateCommand<object>
                                              (
                                                  p =>
                                                  {
                                                      // The save dialog filters for XML only, and the
                                                      // whole collection is written whether or not each
                                                      // rule is enabled.
                                                      var dialog = new SaveFileDialog();
                                                      var plugin = (Plugin) TimelinerDockPanePlugin.MyPlugin;
                                                      dialog.Title = plugin.TryGetString("RULES_EXPORT");
                                                      dialog.Filter = "XML (*.xml)|*.xml";
                                                      var result = dialog.ShowDialog();
                                                      if (result == true)
                                                      {
                                                          LcRmRules.WriteToXml(m_rules, dialog.FileName);
                                                      }
                                                  },
                                                  p =>
                                                  {
                                                      // Export is only enabled while at least one rule
                                                      // exists; the commands above re-evaluate this after
                                                      // each change to the count.
                                                      return m_rules.Count > 0;
                                                  }));

        #endregion

        #region Analytics

        /// <summary>
        /// CIP GUID for SetRuleEnabledCommand
        /// </summary>
        private string SetRuleEnabledCommandCIP => "timeliner_rules_enabled";

        /// <summary>
        /// CIP GUID for EditRuleCommand
        /// </summary>
        private string EditRuleCommandCIP => "timeliner_rules_edit";
        
        /// <summary>
        /// CIP GUID for DeleteRuleCommand
        /// </summary>
        private string DeleteRuleCommandCIP => "timeliner_rules_delete";

        #endregion
    }
}

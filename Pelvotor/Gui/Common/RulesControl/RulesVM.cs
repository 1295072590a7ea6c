/*
 * Holds a list of RuleVM wrappers built from an Api.RuleCollection and tracks which one is
 * selected. Three inner commands (double-click, set-enabled, delete) are meant for the view to
 * bind. Each forwards to an outer ICommand supplied through a Set...Command method and passes the
 * index of the target rule in Rules. When an outer command raises CanExecuteChanged, a stored
 * handler re-raises it on the matching inner command. UpdateRules rebuilds the list and tries to
 * keep the selection at the same position.
 */
using Autodesk.Pelvotor.Api.Interop;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows.Input;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.Gui.Common.RulesControl
{
   using PelvoTor.clr;
   public class RulesVM : BaseVM
   {

      /// <summary>
      /// The handlers are built once and kept in fields so that the Set...Command methods can
      /// remove the same delegate instance they added.
      /// </summary>
      public RulesVM()
         : base("RulesVM")
      {
         m_doubleclick_canexecutechanged_handler = new EventHandler(this.DoubleClickCommand_CanExecuteChanged);
         m_setruleenabled_canexecutechanged_handler = new EventHandler(this.SetRuleEnabled_CanExecuteChanged);
         m_deleterule_canexecutechanged_handler = new EventHandler(this.DeleteRuleCommand_CanExecuteChanged);
      }

      /// <summary>
      /// Created on first access, so callers never see null.
      /// </summary>
      public ObservableCollection<RuleVM> Rules
      {
         get
         {
            if ( m_rule_vms == null )
            {
               m_rule_vms = new ObservableCollection<RuleVM>();
            }

            return m_rule_vms;
         }
      }

      /// <summary>
      /// PropertyChanged is raised only when the reference actually changes.
      /// </summary>
      public RuleVM CurrentSelection
      {
         get
         {
            return m_current_vm;
         }
         set
         {
            if ( value != m_current_vm )
            {
               m_current_vm = value;
               OnPropertyChanged(PropertyUtils.GetName(() => this.CurrentSelection));
            }
         }
      }

      /// <summary>
      /// Every RuleVM is rebuilt from rules, so the selection is restored by its position in the
      /// list rather than by identity.
      /// </summary>
      public void UpdateRules(Api.RuleCollection rules)
      {
         // Stays -1 when nothing is selected; IndexOf also returns -1 if the selection is not in
         // Rules.
         int selected_index = -1;
         if ( CurrentSelection != null )
         {
            selected_index = this.Rules.IndexOf(CurrentSelection);
         }
         this.Rules.Clear();
         // Clearing the selection keeps it from pointing at a removed RuleVM while the list is
         // refilled.
         CurrentSelection = null;

         foreach ( Api.Rule rule in rules )
         {
            this.Rules.Add(new RuleVM(rule));
         }

        
         // The old index is clamped to the new length. For example, index 4 with 3 new rules fails
         // 4 < 3, so index 2 is selected. An empty collection leaves the selection null.
         if ( selected_index != -1 && this.Rules.Count > 0 )
         {
            if ( selected_index < Rules.Count )
            {
               CurrentSelection = this.Rules[selected_index];
            }
            else
            {
               CurrentSelection = this.Rules[Rules.Count-1];
            }
         }
      }

      /// <summary>
      /// The forwarding handler references are released after the base cleanup.
      /// </summary>
      protected override void DisposeManaged()
      {
         base.DisposeManaged();
         m_doubleclick_canexecutechanged_handler = null;
         m_setruleenabled_canexecutechanged_handler = null;
         m_deleterule_canexecutechanged_handler = null;
      }

      #region Commands

      /// <summary>
      /// Built lazily. CanExecute requires a selection whose PluginLoaded is true, a set outer
      /// command, and that command's CanExecute for the selection's index in Rules.
      /// </summary>
      public ICommand InnerDoubleClickCmd
      {
         get
         {
            if ( m_inner_double_click_cmd == null )
            {
               m_inner_double_click_cmd = new DelegateCommand<object>(p => 
               {
                  if ( this.CurrentSelection.PluginLoaded && m_double_click_cmd != null )
                  {
                     // When DoubleClickCIP is set, LcUCIP.BeginAction and EndAction are called
                     // with it before the outer command runs.
                     if ( !string.IsNullOrEmpty(DoubleClickCIP) )
                     {
                        LcUCIP.BeginAction(DoubleClickCIP, LcUCIPExecutionContext.eExecuteNow);
                        LcUCIP.EndAction(DoubleClickCIP);
                     }
                     m_double_click_cmd.Execute(this.Rules.IndexOf(CurrentSelection));
                  }
               }, 
               p => 
               {
                 return (CurrentSelection != null) && this.CurrentSelection.PluginLoaded && m_double_click_cmd != null && m_double_click_cmd.CanExecute(this.Rules.IndexOf(CurrentSelection));
               });
            }

            return m_inner_double_click_cmd;
         }
      }

      /// <summary>
      /// Moves the CanExecuteChanged subscription from the old outer command to the new one.
      /// Passing the same instance returns early so the handler is not attached twice. Passing null
      /// only detaches.
      /// </summary>
      public void SetDoubleClickCommand(ICommand command)
      {
         if ( m_double_click_cmd == command )
         {
            return;
         }

         if ( m_double_click_cmd != null )
         {
            m_double_click_cmd.CanExecuteChanged -= m_doubleclick_canexecutechanged_handler;
         }

         m_double_click_cmd = command;

         if ( m_double_click_cmd != null )
         {
            m_double_click_cmd.CanExecuteChanged += m_doubleclick_canexecutechanged_handler;
         }
      }

      /// <summary>
      /// PropertyChanged is raised only when the value changes.
      /// </summary>
      public string DoubleClickCIP
      {
         get
         {
            return m_double_click_cmd_cip;
         }
         set
         {
            if ( m_double_click_cmd_cip != value )
            {
               m_double_click_cmd_cip = value;
               OnPropertyChanged("DoubleClickCIP");
            }
         }
      }

      /// <summary>
      /// Relays the outer command's change to the inner command so bound controls query CanExecute
      /// again. The cast holds because InnerDoubleClickCmd always builds a
      /// DelegateCommand&lt;object&gt;.
      /// </summary>
      private void DoubleClickCommand_CanExecuteChanged(object sender, EventArgs agrs)
      {
         ( (DelegateCommandBase)InnerDoubleClickCmd ).RaiseCanExecuteChanged();
      }

      /// <summary>
      /// The target RuleVM arrives as the command parameter rather than CurrentSelection, so a row
      /// other than the selected one can be toggled. There is no PluginLoaded check here.
      /// </summary>
      public ICommand InnerSetRuleEnabledCmd
      {
         get
         {
            if ( m_inner_set_rule_enabled_cmd == null )
            {
               m_inner_set_rule_enabled_cmd = new DelegateCommand<RuleVM>(p =>
               {
                  if ( p != null && m_set_rule_enabled_cmd != null )
                  {
                     // A RuleVM not found in Rules reaches the outer command as index -1.
                     m_set_rule_enabled_cmd.Execute(Rules.IndexOf(p));
                  }
               },
               p =>
               {
                  return p != null && m_set_rule_enabled_cmd != null && m_set_rule_enabled_cmd.CanExecute(Rules.IndexOf(p));
               });
            }

            return m_inner_set_rule_enabled_cmd;
         }
      }

      /// <summary>
      /// Uses the same swap pattern as SetDoubleClickCommand: early return on the same instance,
      /// unsubscribe the old command, subscribe the new one.
      /// </summary>
      public void SetRuleEnabledCommand(ICommand command)
      {
         if ( m_set_rule_enabled_cmd == command )
         {
            return;
         }

         if ( m_set_rule_enabled_cmd != null )
         {
            m_set_rule_enabled_cmd.CanExecuteChanged -= m_setruleenabled_canexecutechanged_handler;
         }

         m_set_rule_enabled_cmd = command;

         if ( m_set_rule_enabled_cmd != null )
         {
            m_set_rule_enabled_cmd.CanExecuteChanged += m_setruleenabled_canexecutechanged_handler;
         }
      }

      public string RuleEnabledCIP
      {
         get
         {
            return m_set_rule_enabled_cmd_cip;
         }
         set
         {
            if ( m_set_rule_enabled_cmd_cip != value )
            {
               m_set_rule_enabled_cmd_cip = value;
               OnPropertyChanged("RuleEnabledCIP");
            }
         }
      }

      /// <summary>
      /// Reading InnerSetRuleEnabledCmd creates the inner command if needed, so the cast to
      /// DelegateCommandBase always has a target.
      /// </summary>
      private void SetRuleEnabled_CanExecuteChanged(object sender, EventArgs args)
      {
         ( (DelegateCommandBase)InnerSetRuleEnabledCmd ).RaiseCanExecuteChanged();
      }

      /// <summary>
      /// Has the same shape as InnerDoubleClickCmd but uses DeleteRuleCIP and the outer delete
      /// command, with the selection's index as the argument.
      /// </summary>
      public ICommand InnerDeleteRuleCmd
      {
         get
         {
            if ( m_inner_delete_rule_cmd == null )
            {
               m_inner_delete_rule_cmd = new DelegateCommand<object>(p =>
               {
                  if ( this.CurrentSelection.PluginLoaded && m_delete_rule_cmd != null )
                  {
                     // The DeleteRuleCIP action is begun and ended immediately, before the outer
                     // delete runs.
                     if ( !string.IsNullOrEmpty(DeleteRuleCIP) )
                     {
                        LcUCIP.BeginAction(DeleteRuleCIP, LcUCIPExecutionContext.eExecuteNow);
                        LcUCIP.EndAction(DeleteRuleCIP);
                     }
                     m_delete_rule_cmd.Execute(this.Rules.IndexOf(CurrentSelection));
                  }
               },
               p =>
               {
                  return (CurrentSelection != null) && this.CurrentSelection.PluginLoaded && m_delete_rule_cmd != null && m_delete_rule_cmd.CanExecute(this.Rules.IndexOf(CurrentSelection));
               });
            }

            return m_inner_delete_rule_cmd;
         }
      }

      public void SetDeleteRuleCommand(ICommand command)
      {
         if ( m_delete_rule_cmd == command )
         {
            return;
         }

         if ( m_delete_rule_cmd != null )
         {
            m_delete_rule_cmd.CanExecuteChanged -= m_deleterule_canexecutechanged_handler;
         }

         m_delete_rule_cmd = command;

         if ( m_delete_rule_cmd != null )
         {
            m_delete_rule_cmd.CanExecuteChanged += m_deleterule_canexecutechanged_handler;
         }
      }

      public string DeleteRuleCIP
      {
         get
         {
            return m_delete_rule_cmd_cip;
         }
         set
         {
            if ( m_delete_rule_cmd_cip != value )
            {
               m_delete_rule_cmd_cip = value;
               OnPropertyChanged("DeleteRuleCIP");
            }
         }
      }

      private void DeleteRuleCommand_CanExecuteChanged(object sender, EventArgs args)
      {
         ( (DelegateCommandBase)InnerDeleteRuleCmd ).RaiseCanExecuteChanged();
      }

      #endregion

      #region Private Members

      /// <summary>
      /// The view binds the inner commands. The owner supplies the outer commands, which receive
      /// rule indices.
      /// </summary>
      private ICommand m_inner_double_click_cmd;
      private ICommand m_inner_set_rule_enabled_cmd;
      private ICommand m_inner_delete_rule_cmd;
      private ICommand m_double_click_cmd;
      private ICommand m_set_rule_enabled_cmd;
      private ICommand m_delete_rule_cmd;
      /// <summary>
      /// Kept in fields because -= only removes a handler equal to the one added with +=.
      /// </summary>
      private EventHandler m_doubleclick_canexecutechanged_handler;
      private EventHandler m_setruleenabled_canexecutechanged_handler;
      private EventHandler m_deleterule_canexecutechanged_handler;
      private string m_double_click_cmd_cip;
      private string m_set_rule_enabled_cmd_cip;
      private string m_delete_rule_cmd_cip;
      private ObservableCollection<RuleVM> m_rule_vms;
      private RuleVM m_current_vm;
      #endregion
   }
}

/*
 * Wraps a menu item as its own WPF ICommand and passes CanExecute and Execute on to the command
 * that CommandManager finds by the item's Id. The item's enabled state is cached in IsEnabled and
 * refreshed only when CanExecute gets a non-null parameter. When the item is initialized, empty
 * text is filled from that command's DisplayText, and a tooltip is chosen through a chain of
 * fallbacks.
 */
using System;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using LorravexApp = Autodesk.Pelvotor.Api.Application;

namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook 
{
    public class ExportImportMenuItem : NWApplicationMenuItem, System.Windows.Input.ICommand
    {
        /// <summary>
        /// Backing delegate for CanExecuteChanged; it is invoked only by RaiseCanExecuteChanged.
        /// </summary>
        EventHandler m_handlers;
        public ExportImportMenuItem()
        {
            // Setting CommandHandler to this routes the item's command handling through this
            // class's ICommand members.
            CommandHandler = this;
            Initialized += new EventHandler(ExportImportMenuItem_Initialized);
        }

        public bool CanExecute(object parameter)
        {
            // A null parameter answers from the cached IsEnabled without querying the base
            // command; a non-null one queries it and updates the cache.
            if (parameter == null)
            {
                return IsEnabled;
            }

            ICommand baseCommand = CommandManager.FindCommand(Id) as ICommand;
            if (baseCommand == null)
            {
                return false;
            }

            bool visible;
            bool enabled = baseCommand.CanExecute(this, out visible);
            // When the queried state differs from the cache, WPF is asked to requery all commands
            // before the cache is updated; the visible flag is ignored.
            if (enabled != IsEnabled)
            {
                System.Windows.Input.CommandManager.InvalidateRequerySuggested();
                IsEnabled = enabled;
            }
            return enabled;
        }

        public void RaiseCanExecuteChanged()
        {
           if (m_handlers != null)
              m_handlers(this, new EventArgs());
        }

        public void Execute(object parameter)
        {
           // Calls with a null parameter follow the cached state, matching CanExecute, which treats
           // null as a query of the cached state only.
           if (parameter == null && !IsEnabled)
              return;

           ICommand cmd = CommandManager.FindCommand(Id) as ICommand;
           if (cmd == null)
              return;

           cmd.Execute(this);
        }
        

        void ExportImportMenuItem_Initialized(object sender, EventArgs e)
        {
            // A single space counts as empty text, so such items take the base command's
            // DisplayText.
            if (String.IsNullOrEmpty(Text) || (Text.Equals(" ")))
            {
                ICommand baseCommand = CommandManager.FindCommand(Id) as ICommand;
                if (baseCommand != null)
                {
                    Text = baseCommand.DisplayText;
                }
            }

            // Use the command's own tooltip if there is one
            if (ToolTip == null)
            {
                ToolTip = NWRibbonUtil.Resources["cmd_" + Id] as Autodesk.Windows.RibbonToolTip;
            }
            // Otherwise fall back to the generic plugin tooltip
            if (ToolTip == null)
            {
                ToolTip = NWRibbonUtil.Resources["cmd_dynamic_COMAPI_PLUGIN"] as Autodesk.Windows.RibbonToolTip;
            }
            // As a last resort, the tooltip becomes plain text that shows the item's text.
            if (ToolTip == null)
            {
                ToolTip = "MISSING TOOLTIP\n(" + Text + ")";
            }
        }

        #region ICommand Members

        public event EventHandler CanExecuteChanged
        {
           add
           {
              m_handlers += value;
           }
           remove
           {
              m_handlers -= value;
           }
        }

        #endregion
    }
}

using System;
using System.Windows;
using System.Windows.Input;
using Autodesk.Windows;
using ICommand = System.Windows.Input.ICommand;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Api.Interop;
using CommandManager = Autodesk.Pelvotor.Gui.Command.CommandManager;

namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{
    /// <summary>
    /// Checklist button whose enabled state is derived from its toggle items; executing the button
    /// itself does nothing.
    /// </summary>
    public class NWRibbonChecklistButton : RibbonChecklistButton, ICommand, IIdleUpdate
    {

        #region Constructor.

        public NWRibbonChecklistButton()
        {
            CommandHandler = this;

            Initialized += new EventHandler(NWRibbonChecklistButton_Initialized);
        }
        #endregion

        #region Public Functions.

        public void IdleUpdate()
        {
            CanExecute(this);
        }

        public bool CanExecute(object parameter)
        {
            // A null parameter returns the cached state without requerying the items.
            if (parameter == null)
            {
                return IsEnabled;
            }

            Boolean button_enabled = false;
            Boolean checked_value = false;
            foreach (RibbonItem child in Items)
            {
                RibbonCommandItem cmd_item = child as RibbonCommandItem;
                if (cmd_item != null)
                {
                    //Need to force this IToggleCommand as the item may be disabled. As such, it's style will be wrong.
                    IToggleCommand toggleCmd = CommandManager.FindCommand(cmd_item.Id) as IToggleCommand;
                    if (toggleCmd != null)
                    {
                        Int32 temp;
                        // checked_value is reused for every item, so it holds only the last item's
                        // checked state after the loop.
                        cmd_item.IsEnabled = toggleCmd.CanExecute(this, out checked_value, out temp);
                        cmd_item.IsChecked = checked_value;

                        IIdleUpdate ii = cmd_item as IIdleUpdate;
                        if (ii != null)
                        {
                            ii.IdleUpdate();
                        }

                        // The button is enabled if at least one item is enabled; with no items or
                        // none enabled it is disabled.
                        if (button_enabled == false)
                        {
                            if (cmd_item.IsEnabled)
                            {
                                button_enabled = true;
                            }
                        }
                    }
                }
            }

            if (button_enabled != IsEnabled)
            {
                // CanExecute is called from the deepest visual element first to the window last. So, we have no way of knowing which needs to be
                // checked first. As such, we need to refresh the window, because IsChecked (which depends on IsEnabled) can be wrong due to a child
                // being disabled and the window not knowing.
                System.Windows.Input.CommandManager.InvalidateRequerySuggested();
                IsEnabled = button_enabled;
            }

            return button_enabled;
        }

        public void Execute(object parameter)
        {
        }

        public void RaiseCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
            {
                //Signal to the menu box that the EVENT FIRED
                CanExecuteChanged(this, new EventArgs());
            }
        }
        #endregion

        #region Event Handlers.

        private void NWRibbonChecklistButton_Initialized(object sender, EventArgs e)
        {
            NWRibbonUtil.InitializeRibbonItem(this);
        }
        #endregion

        #region Events.

        public event EventHandler CanExecuteChanged;
        #endregion
    }
}

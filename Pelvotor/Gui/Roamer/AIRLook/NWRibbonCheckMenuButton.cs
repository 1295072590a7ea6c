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
    /// Menu button whose items are toggle commands and whose own state follows the toggle command
    /// registered under its Id.
    /// </summary>
    public class NWRibbonCheckMenuButton : RibbonMenuButton, ICommand, IIdleUpdate
    {
        #region Constructor.
        public NWRibbonCheckMenuButton()
        {
            CommandHandler = this;

            Initialized += new EventHandler(NWRibbonMenuButton_Initialized);

            //Retrieve the font style and push it into the style setup
            string sFont = global::PelvoTor.clr.LcUResource.FindString("GenericGUI_DialogFont_FontFamily", "");

            // The dialog font is applied to menu items only when the resource gives a font family.
            if (!String.IsNullOrEmpty(sFont))
            {
                this.MenuItemStyle = new System.Windows.Style(typeof(System.Windows.Controls.MenuItem));

                this.MenuItemStyle.Setters.Add(
                    new System.Windows.Setter(System.Windows.Controls.MenuItem.FontFamilyProperty, new System.Windows.Media.FontFamily(sFont))
                );
           }
        }
        #endregion Constructor.

        #region Public Functions.

        public void IdleUpdate()
        {
            CanExecute(this);
        }

        public bool CanExecute(object parameter)
        {
            //Check for a roamer - invalid combinations were grabbing a null reference
            if (MainWindow.GetInstance() == null)
            {
                return false;
            }

            if (parameter == null)
            {
                return IsEnabled;
            }

            // Items are refreshed first so Current tracks the checked visible item before the
            // button's own state is read.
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
                        cmd_item.IsEnabled = toggleCmd.CanExecute(this, out checked_value, out temp);

                        IIdleUpdate ii = cmd_item as IIdleUpdate;
                        if (ii != null)
                        {
                            ii.IdleUpdate();
                        }
                        if (button_enabled == false)
                        {
                            if (cmd_item.IsEnabled)
                            {
                                button_enabled = true;
                            }
                        }
                        // Need to sync the Checkmenu button's current and active state with each item's.
                        // This will synchronize the icon shown in the checkmenu button with the current selected item and
                        // update the checkmenu button if we executed one of its items.
                        // We used to do this with a ChangeHandler from the menu button side.
                        if (cmd_item.IsVisible)
                        {
                            // With no current item the first visible one becomes current, whether
                            // checked or not.
                            if (Current == null)
                            {
                                Current = cmd_item;
                            }
                            else
                            {

                                // A checked visible item replaces a different current item; when
                                // several are checked the last one wins.
                                if (checked_value && !Current.Id.Equals(cmd_item.Id))
                                {
                                    Current = cmd_item;
                                }
                            }
                        }
                    }
                }
            }
            // The item-derived enabled state is discarded; the button's own command decides it
            // below.
            button_enabled = true;
            IToggleCommand cmd = CommandManager.FindCommand(Id) as IToggleCommand;

            if (cmd == null)
            {
                return false;
            }

            Int32 not_used;

            button_enabled = cmd.CanExecute(this, out checked_value, out not_used);

            // All three properties are written together whenever any differs, so the second block
            // below never finds a difference.
            if (button_enabled != IsEnabled || checked_value != IsActive || cmd.Visible != IsVisible)
            {
                IsEnabled = button_enabled;
                IsActive = checked_value;
                IsVisible = cmd.Visible;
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
            // A null parameter does nothing, matching CanExecute's cached-state path.
            if (parameter == null)
            {
                return;
            }

            IToggleCommand cmd = CommandManager.FindCommand(Id) as IToggleCommand;

            if (cmd == null)
            {
                return;
            }

            cmd.Execute(this, LcUCIPExecutionContext.EU_UCIP_CONTEXT_RIBBON);
        }

        public void RaiseCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
            {
                //Signal to the menu box that the EVENT FIRED
                CanExecuteChanged(this, new System.EventArgs());
            }
        }
        #endregion

        #region Event Handlers.
        private void NWRibbonMenuButton_Initialized(object sender, EventArgs e)
        {
            NWRibbonUtil.InitializeRibbonItem(this);

        }
        #endregion
        #region Events.
        public event EventHandler CanExecuteChanged;
        #endregion
    }
}

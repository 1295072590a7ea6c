/*
 * A ribbon menu button that is its own WPF ICommand handler and refreshes on idle. CanExecute
 * walks the menu items and enables each RibbonCommandItem from the IToggleCommand found under its
 * Id. It also chooses the Current item, and the button is enabled when any mapped item is. Execute
 * runs the IToggleCommand registered under the button's own Id.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Windows;
using CommandManager = Autodesk.Pelvotor.Gui.Command.CommandManager;
using ICommand = System.Windows.Input.ICommand;

namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{
    [System.Diagnostics.DebuggerDisplay("[{GetType().Name},nq]")]
    public class NWRibbonMenuButton : RibbonMenuButton, ICommand, IIdleUpdate
    {
        public NWRibbonMenuButton()
        {
            // Assigning itself as CommandHandler makes the ribbon call this class's Execute and
            // CanExecute.
            this.CommandHandler = this;
            this.Initialized += NWRibbonMenuButton_Initialized;
        }
        #region Command Interface

        public event EventHandler CanExecuteChanged;

        #endregion Command Interface

        #region IIdleUpdate

        public void IdleUpdate()
        {
            // Passing a non-null parameter forces the full item scan instead of just returning
            // IsEnabled.
            this.CanExecute(this);
        }

        #endregion IIdleUpdate

        public bool CanExecute(object parameter)
        {
            if (MainWindow.GetInstance() == null)
            {
                // Without a main window the button reports disabled and no item is touched.
                return false;
            }

            if (parameter == null)
            {
                return this.IsEnabled;
            }

            var bEnabled = false;
            var bCheck = false;
            foreach (var item in this.Items)
            {
                if (item is RibbonCommandItem ritem)
                {
                    if (CommandManager.FindCommand(ritem.Id) is IToggleCommand tcmd)
                    {
                        // bCheck receives this toggle's checked state, and the second output is
                        // discarded.
                        ritem.IsEnabled = tcmd.CanExecute(this, out bCheck, out _);
                        if (ritem is IIdleUpdate ii)
                        {
                            ii.IdleUpdate();
                        }

                        // This is an OR across items: one enabled mapped item enables the whole
                        // button.
                        bEnabled = bEnabled || ritem.IsEnabled;
                        if (ritem.IsVisible)
                        {
                            // The first visible item becomes Current when none is set. After that,
                            // any visible checked item with another Id replaces it, so the last
                            // checked one in the scan wins.
                            if (this.Current == null)
                            {
                                this.Current = ritem;
                            }
                            else if (bCheck && !this.Current.Id.Equals(ritem.Id))
                            {
                                this.Current = ritem;
                            }
                        }
                    }
                }
            }

            if (bEnabled != this.IsEnabled)
            {
                // WPF is told to re-query command states only when the enabled state actually
                // flips.
                System.Windows.Input.CommandManager.InvalidateRequerySuggested();
                this.IsEnabled = bEnabled;
            }

            return bEnabled;
        }

        public void Execute(object parameter)
        {
            // A null parameter runs nothing.
            if (parameter == null)
            {
                return;
            }

            if (!(CommandManager.FindCommand(this.Id) is IToggleCommand cmd))
            {
                return;
            }

            cmd.Execute(this, LcUCIPExecutionContext.eGUI);
        }

        public void RaiseCanExecuteChanged()
        {
            // Listeners are notified only when RaiseCanExecuteChanged is called explicitly.
            if (this.CanExecuteChanged != null)
            {
                this.CanExecuteChanged(this, new EventArgs());
            }
        }

        private void NWRibbonMenuButton_Initialized(object sender, EventArgs e)
        {
            NWRibbonUtil.InitializeRibbonItem(this);
        }
    }
}

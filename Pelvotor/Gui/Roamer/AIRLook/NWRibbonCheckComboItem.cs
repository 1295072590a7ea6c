/*
 * Ribbon combo item with a checkbox, driven by the toggle command whose Id matches the item's Id.
 * Each instance creates its own routed command and registers a class-wide binding for it on
 * RibbonItemControl. When that command fires, OnCheckItem raises the private CheckComboItem event,
 * whose handler runs the toggle command. CanCheckItem refreshes the bound item's enabled and
 * checked state from the same toggle command.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using Autodesk.Pelvotor.Gui.Generic;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Windows;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{
    public class NWRibbonCheckComboItem : NWRibbonComboItem
    {
        #region Public Properties.
        /// <summary>
        /// Text shown for the item; the owning check combo writes it either from its command's
        /// display text or from Text.
        /// </summary>
        public String DisplayText
        {
            get;
            set;
        }

        /// <summary>
        /// Have check box images to true or false state
        /// </summary>
        public bool HaveToggleImages { get; set; }


        /// <summary>
        /// The check box image for true state
        /// </summary>
        public String ToggleOnImage { get; set; }

        /// <summary>
        /// The check box image for false state
        /// </summary>
        public String ToggleOffImage { get; set; }


        /// <summary>
        /// The command for check check combo item
        /// </summary>
        public RoutedCommand ComboCheckItemCheck
        {
            get
            {
                return m_itemCheck;
            }
        }

        /// <summary>
        /// One RoutedCommand per item instance; the binding made in the constructor ties this
        /// command to this instance's handlers.
        /// </summary>
        private RoutedCommand m_itemCheck = new RoutedCommand();

        #endregion
        /// <summary>
        /// Constructor
        /// </summary>
        public NWRibbonCheckComboItem()
        {
            CommandBinding cb = new CommandBinding(ComboCheckItemCheck, OnCheckItem, CanCheckItem);

            // A class binding on RibbonItemControl applies to every such control the command
            // routes through, not only to this item.
            CommandManager.RegisterClassCommandBinding(typeof(Autodesk.Windows.RibbonItemControl), cb);
            Initialized += new EventHandler(NWRibbonCheckComboItem_Initialized);
            CheckComboItem += new EventHandler<ExecutedRoutedEventArgs>(NWRibbonCheckComboItem_CheckComboItem);
        }

        /// <summary>
        /// Runs the toggle command named by this item's Id, with this item as sender, only when
        /// that command exists and the clicked element's DataContext is a check combo item.
        /// </summary>
        private void NWRibbonCheckComboItem_CheckComboItem(object sender, ExecutedRoutedEventArgs e)
        {
            IToggleCommand toggleCmd = Autodesk.Pelvotor.Gui.Command.CommandManager.FindCommand(Id) as IToggleCommand;

            if (toggleCmd == null)
            {
                return;
            }

            FrameworkElement source = e.OriginalSource as FrameworkElement;

            NWRibbonCheckComboItem item = source.DataContext as NWRibbonCheckComboItem;

            if (item != null)
            {
                toggleCmd.Execute(this, LcUCIPExecutionContext.EU_UCIP_CONTEXT_RIBBON);
            }
        }

        #region Private Functions.

        private void NWRibbonCheckComboItem_Initialized(object sender, EventArgs e)
        {
            NWRibbonUtil.InitializeRibbonItem(this);
        }
        #region Event Handlers.

        private void OnCheckItem(object sender, ExecutedRoutedEventArgs args)
        {
            if (CheckComboItem != null)
            {
                CheckComboItem(sender, args);
            }
        }

        private void CanCheckItem(object sender, CanExecuteRoutedEventArgs e)
        {
            FrameworkElement source = e.OriginalSource as FrameworkElement;
            // The item refreshed is the one bound to the clicked element, which need not be this
            // instance.
            NWRibbonCheckComboItem item = source.DataContext as NWRibbonCheckComboItem;
            if (item != null)
            {
                item.CanExecute();
            }
            // Always answers true; whether the item can be used is carried by its IsEnabled, set
            // in CanExecute.
            e.CanExecute = true;
        }

        private void CanExecute() //Used for the items in the combo
        {
            IToggleCommand toggleCmd = Autodesk.Pelvotor.Gui.Command.CommandManager.FindCommand(this.Id) as IToggleCommand;
            if (toggleCmd == null)
            {
                // Without a toggle command of this Id the item is disabled and its checked state
                // is left as it was.
                IsEnabled = false;
                return;
            }

            bool checked_state;
            Int32 temp;
            bool isEnabled = toggleCmd.CanExecute(this, out checked_state, out temp);
            // Each property is written only when it differs from the command's state, so an
            // unchanged command leaves both untouched.
            if (isEnabled != IsEnabled)
            {
                IsEnabled = isEnabled;
            }

            if (checked_state != IsChecked)
            {
                IsChecked = checked_state;
            }
        }
        #endregion

        #endregion
        #region Events

        /// <summary>
        /// Event of a cheffck combo item gets checked
        /// </summary>
        private event EventHandler<ExecutedRoutedEventArgs> CheckComboItem;

        #endregion
    }
}

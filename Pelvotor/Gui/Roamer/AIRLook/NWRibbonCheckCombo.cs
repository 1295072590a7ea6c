using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Microsoft.Win32;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Generic;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Windows;
using CommandManager = Autodesk.Pelvotor.Gui.Command.CommandManager;

namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{
    /// <summary>
    /// A check combo where each item has a checkbox
    /// </summary>
    public class NWRibbonCheckCombo : NWRibbonCombo, IIdleUpdate
    {

        /// <summary>
        /// Wether to use the command display text when combo is updated or closed
        /// </summary>
        public Boolean UseCommandDisplayTextWhenClosed
        {
            get;
            set;
        }

        /// <summary>
        /// Whether the combo holds items other than the dummy item
        /// </summary>
        public Boolean HasContent
        {
            get;
            private set;
        }

        /// <summary>
        /// The check box image for true state
        /// </summary>
        public String ToggleOnImage
        {
            get;
            set;
        }

        /// <summary>
        /// The check box image for false state
        /// </summary>
        public String ToggleOffImage
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public NWRibbonCheckCombo()
        {
            ItemTemplate = (DataTemplate)System.Windows.Application.Current.Resources["AIRLook_NWRibbonCheckComboItemTemplate"];

            m_dummy_item = new NWRibbonCheckComboItem();
            m_dummy_item.IsVisible = false;
        }

        /// <summary>
        /// OnCanExecute overridden
        /// </summary>
        protected override void CanExecute()
        {
            // Any command that is missing or is not a combo command disables the whole combo.
            IComboCommand cmd = CommandManager.FindCommand(this.Id) as IComboCommand;
            if (cmd == null)
            {
                IsEnabled = false;
                return;
            }

            int checked_index;
            Int32 temp;
            bool isEnabled = cmd.CanExecute(this, out checked_index, out temp);
            IsEnabled = isEnabled;

            // Items are rebuilt only when the command reports a new configuration id, so idle
            // updates don't clear the list each time. The first update always builds the list.
            if (!m_configSet || (temp != m_configId))
            {
                RebuildGUI(cmd);
                m_configId = temp;
                m_configSet = true;
            }


            NWRibbonCheckComboItem current_item = null;

            // The index the command reports is trusted only while real items exist; out of range
            // or negative falls back to the hidden dummy item.
            if (HasContent)
            {
                if (checked_index >= 0 && checked_index < Items.Count)
                {
                    current_item = Items[checked_index] as NWRibbonCheckComboItem;
                }
                else
                {
                    current_item = m_dummy_item;
                }

            }
            else
            {
                current_item = m_dummy_item;
            }


            // The closed combo shows the command's own text when it has one, otherwise the default
            // text of the chosen item, with any accelerator marker removed.
            if (UseCommandDisplayTextWhenClosed)
            {

                string text = !string.IsNullOrEmpty(cmd.DisplayText) ? cmd.DisplayText : NWRibbonUtil.GetItemDefaultText(current_item);
                current_item.DisplayText = CommandManager.RemoveAccelerator(text);

            }
            else
            {

                current_item.DisplayText = current_item.Text;

            }


            // Current is always set, even when nothing is checked, because the dummy item stands
            // in for "no selection".
            Current = current_item;

        }

        /// <summary>
        /// Handles the System.Windows.Controls.Control.Initialized event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void NWRibbonCombo_Initialized(object sender, EventArgs e)
        {
            base.NWRibbonCombo_Initialized(sender, e);

            if (UseCommandDisplayTextWhenClosed)
            {
                // The selection box template is swapped only here, so changing
                // UseCommandDisplayTextWhenClosed after initialization has no effect on it.
                SelectionBoxItemTemplate = (DataTemplate)System.Windows.Application.Current.Resources["AIRLook_NWRibbonGenericComboSelectionBoxItemTemplate"];
            }

        }
        #region Private Functions.

        /// <summary>
        /// Repopulates the items from the command's valid values, then appends the dummy item last
        /// so real item indices match the command's checked index.
        /// </summary>
        private void RebuildGUI(IComboCommand cmd)
        {

            if (cmd == null)
            {

                return;
            }

            // clear the combo
            Items.Clear();

            IEnumerable<string> valid_values = cmd.GetValidValues();

            // HasContent stays false when the command returns no values, leaving only the dummy
            // item.
            HasContent = false;

            foreach (string val in valid_values)
            {
                IToggleCommand toggleCmd = CommandManager.FindCommand(val) as IToggleCommand;

                NWRibbonCheckComboItem item = new NWRibbonCheckComboItem();
                item.Text = toggleCmd.Text;
                item.Id = val;
                // Both images must be set for items to use toggle images; one alone counts as
                // none.
                if (string.IsNullOrEmpty(ToggleOnImage) || string.IsNullOrEmpty(ToggleOffImage))
                {
                    item.HaveToggleImages = false;
                }
                else
                {
                    item.ToggleOffImage = this.ToggleOffImage;
                    item.ToggleOnImage = this.ToggleOnImage;
                    item.HaveToggleImages = true;

                }

                Items.Add(item);

                HasContent = true;



            }

            Items.Add(m_dummy_item);

        }
        #endregion
        #region Mebers
        private int m_configId; // To track if we need to rebuild the gui
        private bool m_configSet;
        private NWRibbonCheckComboItem m_dummy_item;//For action when nothing is selected.
        #endregion

    }
}

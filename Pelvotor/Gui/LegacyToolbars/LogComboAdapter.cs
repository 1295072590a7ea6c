/*
 * Connects a combo command to a LogCombo control. Initialize subscribes to the control's selection
 * event. Update asks the command for the selected index and a configuration id, and refills the
 * list from the command's valid values when that id changes. A user selection executes the command
 * with the combo's selected index. A guard flag set during Update keeps its own selection writes
 * from executing the command again.
 */
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Api.Automation;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using System.Collections;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;

namespace Autodesk.Pelvotor.Gui.LegacyToolbars
{
    public class LogComboAdapter : IToolbarControlAdapter
    {
        private IComboCommand m_logCmd = null;
        private LogCombo m_combo = null;
            
        private int m_configId;
        /// <summary>
        /// True only while Update sets the selection, so SelectionUpdated events raised by that
        /// write are ignored instead of executing the command.
        /// </summary>
        private bool m_change_guard = false;

        /// <summary>
        /// acquires reference to command and control
        /// </summary>
        /// <param name="toolbarCommand"></param>
        /// <param name="logicalCommand"></param>
        public void Initialize(IToolbarCommand toolbarCommand, IBaseCommand logicalCommand)
        {
            m_logCmd = logicalCommand as IComboCommand;
            m_combo = toolbarCommand.InputControl as LogCombo;
            m_combo.SelectionUpdated += m_combo_SelectionUpdated;
        }

        /// <summary>
        /// this is called when the ui commands are enabled
        /// </summary>
        public void Update()
        {
            m_change_guard = true;

            int result;
            int configId;
            m_logCmd.CanExecute( this, out result, out configId);
            // The list is rebuilt only when the reported configuration id differs from the last
            // one stored. m_configId starts at 0, so a first report of 0 does not rebuild.
            if (configId != m_configId)
            {
                RebuildGUI();
                m_configId = configId;
            }

            // A result of -1 clears the selection; any other value is used as an index into
            // ListItems.
            if (result == -1)
                m_combo.SelectedItem = null;
            else
            {
                // With an empty list, the current selection is left as it is.
                if( m_combo.ListItems.Count > 0)
                    m_combo.SelectedItem = m_combo.ListItems[result];
            }

            m_change_guard = false;
        }

        private void m_combo_SelectionUpdated(Logic.IListItem listItem, bool selected)
        {
            if (m_change_guard)
                return;

            if( m_logCmd != null)
                m_logCmd.Execute( this ,m_combo.SelectedIndex, LcUCIPExecutionContext.LcUCIPExecutionContext_Ribbon );
        }

        /// <summary>
        /// called when there is a change in configuration
        /// </summary>
        private void RebuildGUI()
        {
            IList<string> valueList = m_logCmd.GetValidValues();

            // The list is cleared before adding, so it holds only the command's current valid
            // values, in their returned order.
            m_combo.Clear();

            foreach (string item in valueList)
            {
                NWListItem listItem = new NWListItem( item );
                m_combo.AddItem( listItem );
            }
        }
    }
}

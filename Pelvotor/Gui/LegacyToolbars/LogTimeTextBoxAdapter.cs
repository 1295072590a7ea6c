/*
 * Keeps a LogTimeTextBox in step with a float command in both directions. Update pulls the
 * command's current value into the box, and the box's ValueChanged event pushes the typed value
 * back through Execute as an EndChange from the UI. Initialize must run first, since it sets both
 * fields and attaches the handler.
 */
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.LegacyToolbars
{
    public class LogTimeTextBoxAdapter : IToolbarControlAdapter
    {
        public LogTimeTextBoxAdapter () : base ()
        {
        }

        #region IControlAdapter Members

        public void Initialize( IToolbarCommand toolbarCommand, IBaseCommand logicalCommand )
        {
            m_logCmd = logicalCommand as IFloatCommand;
            m_textBox = toolbarCommand.InputControl as LogTimeTextBox;
            m_textBox.ValueChanged += OnValueChanged;
        }

        public void Update()
        {
            // Skipping while the box has focus keeps polling from overwriting what the user is
            // typing; m_force_update lets ExecuteCommand bypass this.
            if ( m_textBox.HasFocus() && !m_force_update )
            {
                return;
            }

            double val;
            int config_id;
            m_logCmd.CanExecute( this, out val, out config_id );

            if ( config_id != m_configId )
            {
                m_configId = config_id;
            }

            if ( m_textBox.Value != val )
            {
                m_textBox.Value = val;
            }
        }
        #endregion
        #region Event Handlers
        private void OnValueChanged ( object sender, EventArgs e )
        {
            ExecuteCommand();
        }
        #endregion
        #region Private Methods
        void ExecuteCommand()
        {
            double val = m_textBox.Value;

            // A NaN value is not executed; instead Update runs with the focus check bypassed, so
            // the box is reset to the command's current value.
            if ( double.IsNaN( val ) )
            {
                m_force_update = true;
                Update();
                m_force_update = false;
                return;
            }

            if ( m_logCmd != null )
            {
                m_logCmd.Execute( this, val, NumericCommandEventType.EndChange, LcUCIPExecutionContext.LcUCIPExecutionContext_UI );
            }
        }
        #endregion

        #region Fields
        private IFloatCommand m_logCmd;
        private LogTimeTextBox m_textBox;
        private int m_configId;
        bool m_force_update;
        #endregion
    }
}

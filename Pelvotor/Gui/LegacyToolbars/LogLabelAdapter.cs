/*
 * Binds a toggle command to a LogLabel on a toolbar. Initialize casts both to their concrete
 * types, and each Update call asks the command whether it can run, copies that onto the label's
 * Enabled flag and refreshes the label text only when the command reports a new config id.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.LegacyToolbars
{
    public class LogLabelAdapter : IToolbarControlAdapter
    {
        public LogLabelAdapter () : base ()
        {
        }
		
        #region IControlAdapter Members

        public void Initialize( IToolbarCommand toolbarCommand, IBaseCommand logicalCommand )
        {
            m_logCmd = logicalCommand as IToggleCommand;
            m_label = toolbarCommand.InputControl as LogLabel;          
        }

        public void Update()
        {
            bool active;
            int config_id;
            bool enabled = m_logCmd.CanExecute( this, out active, out config_id );
            m_label.Enabled = enabled;

            // The text is re-read only when the config id differs from the last one seen; since
            // m_config_id starts at 0, an Update whose config id is 0 leaves the text unset.
            if ( config_id != m_config_id )
            {
                if (!string.IsNullOrEmpty(m_logCmd.DisplayText))
                    m_label.Text = m_logCmd.DisplayText;
                else
                    m_label.Text = m_logCmd.Text;
                m_config_id = config_id; 
            }
        }
        #endregion

        #region Fields
        private IToggleCommand m_logCmd;
        private LogLabel m_label;
        private int m_config_id;
        #endregion
    }
}

/*
 * Carries a label and an enabled flag that a control's Refresh can fill in for its caller; Enabled
 * starts true.
 */
namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    public class RefreshState
    {
        private string m_label;
        public string Label
        {
            get { return m_label; }
            set { m_label = value; }
        }
        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }
        private bool m_enabled = true;
    }
}

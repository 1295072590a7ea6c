/*
 * Passes a label and an enabled flag between a parent and a child during refresh. The parent seeds
 * the label, the child may change either value, and the parent then applies both.
 */
namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    public class RefreshState
    {
        /// <summary>
        /// Stays enabled unless a child's refresh turns it off.
        /// </summary>
        private bool m_enabled = true;
        private string m_label;

        public string Label
        {
            set
            {
                this.m_label = value;
            }
            get
            {
                return this.m_label;
            }
        }

        public bool Enabled
        {
            set
            {
                this.m_enabled = value;
            }
            get
            {
                return this.m_enabled;
            }
        }
    }
}

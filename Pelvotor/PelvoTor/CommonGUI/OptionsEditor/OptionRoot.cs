/*
 * Supplies an option set root: a set given to the constructor is returned as is, and otherwise the
 * global root is fetched through LcUOption.GetRoot.
 */
using PelvoTor.Gui.Interface;
using PelvoTor.clr;

namespace PelvoTor.CommonGUI.OptionsEditor
{
    public class OptionRoot
    {
        public OptionRoot(LcUOptionSet root)
        {
            m_root = root;
        }

        public LcUOptionSet Root(LcUOptionLock olock)
        {
            if (m_root != null)
                return m_root;

            return LcUOption.GetRoot(olock);
        }

        public LcUOptionSet Root()
        {
            if (m_root != null)
                return m_root;

            // A lock is created only when no set was supplied, and it is disposed once Root(olock)
            // returns.
            using (LcUOptionLock olock = new LcUOptionLock())
            {
                return Root(olock);
            }
        }

        public bool IsMapped
        {
            get
            {
                return m_root != null;
            }
        }

        private LcUOptionSet m_root;
    }
}

/*
 * A popup menu layout that takes its container behaviour from NWCommandContainerLayout and adds
 * only an accelerator character and an icon file name, both plain unchecked properties.
 */
namespace PelvoTor.Gui.Command
{
    public class NWPopupMenuLayout : NWCommandContainerLayout, Interface.IPopupMenuLayout
    {
        // accelerator character
        private char acc;
        // icon file name
        private string icon;

        public NWPopupMenuLayout(string id)
        {
            // Id comes from the base class; the constructor sets it because this class declares no
            // id field of its own.
            Id = id;
        }

        #region IPopupMenuLayout
        public char Accelerator
        {
            get
            {
                return (acc);
            }
            set
            {
                acc = value;
            }
        }

        public string Icon
        {
            get
            {
                return (icon);
            }
            set
            {
                icon = value;
            }
        }
        #endregion
    }
}

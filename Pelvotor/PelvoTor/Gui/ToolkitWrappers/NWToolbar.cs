/*
 * A Janus toolbar built on the shared container logic. It adds only its setup and a Dock property
 * that converts between DockPosition and the Janus dock style through NWCommandManager.
 */
using Janus.Windows.UI.CommandBars;
using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui.ToolkitWrappers
{
    public class NWToolbar : NWCommandContainer, IToolbar 
    {
        public NWToolbar(string uniqueName)
            : base(uniqueName)
        {
            Init();
            this.Text = "";
        }

        public NWToolbar (string title, string uniqueName)
            : base(uniqueName)
        {
            Init();
            this.Text = title;
        }

        /// <summary>
        /// Unlike the menu bar, items show text only. The bar starts docked at the top, and its
        /// control Name mirrors Key.
        /// </summary>
        private void Init()
        {
            this.CommandBarType = CommandBarType.ToolBar;
            this.CommandsStyle = CommandStyle.Text;
            this.DockStyle = BarsDockStyle.Top;
            this.Name = this.Key;
        }

        public DockPosition Dock
        {
            get
            {
                return NWCommandManager.GetDockPos(DockStyle);
            }
            set
            {
                DockStyle = NWCommandManager.GetDockStyle(value);
            }
        }

        #region ICommandContainer Members

        bool ICommandContainer.Enabled
        {
            get
            {
                return this.Enabled;
            }
            set
            {
                this.Enabled = value;
            }
        }

        bool ICommandContainer.Visible
        {
            get
            {
                return this.Visible;
            }
            set
            {
                this.Visible = value;
            }
        }
        #endregion ICommandContainer Members
    }
}

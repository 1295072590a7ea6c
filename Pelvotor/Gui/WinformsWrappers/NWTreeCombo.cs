// The program's own missing class NWTreeCombo (no file held it), written from its caller
// (PhysTreeCombo): a combo box whose drop-down shows a tree view.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Gui.WinformsWrappers
{
    /// <summary>
    /// A combo box that drops down a tree. Choosing a node closes the drop-down and shows the
    /// node's text; closing it with no node chosen raises NullSelection.
    /// </summary>
    public class NWTreeCombo : ComboBox
    {
        private readonly ToolStripDropDown m_drop_down = new ToolStripDropDown();
        private ToolStripControlHost m_host;
        private TreeView m_tree;
        private int m_drop_down_height = 200;
        private bool m_node_chosen;

        public NWTreeCombo()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            m_drop_down.AutoSize = false;
            m_drop_down.Padding = Padding.Empty;
            m_drop_down.Closed += OnDropDownClosed;
        }

        /// <summary>Raised before the tree drops down; set Cancel to keep it closed.</summary>
        public event CancelEventHandler BeforeDropDown;

        /// <summary>Raised when the drop-down closes without a node chosen.</summary>
        public event EventHandler NullSelection;

        /// <summary>The tree shown in the drop-down.</summary>
        public TreeView TreeView
        {
            get { return m_tree; }
            set
            {
                if (m_tree != null)
                {
                    m_tree.NodeMouseClick -= OnNodeClicked;
                }
                m_drop_down.Items.Clear();
                m_tree = value;
                if (m_tree != null)
                {
                    m_tree.BorderStyle = BorderStyle.None;
                    m_tree.NodeMouseClick += OnNodeClicked;
                    m_host = new ToolStripControlHost(m_tree) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false };
                    m_drop_down.Items.Add(m_host);
                }
            }
        }

        public new int DropDownHeight
        {
            get { return m_drop_down_height; }
            set { m_drop_down_height = value; }
        }

        /// <summary>Shows the node's text as the combo's only item.</summary>
        public override string Text
        {
            get { return base.Text; }
            set
            {
                Items.Clear();
                if (!string.IsNullOrEmpty(value))
                {
                    Items.Add(value);
                    SelectedIndex = 0;
                }
            }
        }

        protected override void OnDropDown(EventArgs e)
        {
            CancelEventArgs cancel = new CancelEventArgs();
            if (BeforeDropDown != null)
            {
                BeforeDropDown(this, cancel);
            }
            // The tree drops down in place of the combo's own list.
            DroppedDown = false;
            if (cancel.Cancel || m_tree == null)
            {
                return;
            }
            base.OnDropDown(e);
            m_node_chosen = false;
            Size size = new Size(Math.Max(Width, DropDownWidth), m_drop_down_height);
            m_host.Size = size;
            m_tree.Size = size;
            m_drop_down.Size = size;
            m_drop_down.Show(this, new Point(0, Height));
        }

        private void OnNodeClicked(object sender, TreeNodeMouseClickEventArgs e)
        {
            m_node_chosen = true;
            Text = e.Node.Text;
            m_drop_down.Close();
        }

        private void OnDropDownClosed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            if (!m_node_chosen && NullSelection != null)
            {
                NullSelection(this, new EventArgs());
            }
        }
    }
}

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.WinformsWrappers;

namespace Autodesk.Pelvotor.Gui.Physical
{
    /// <summary>
    /// Implements a physical tree control.
    /// </summary>
    public class PhysTreeControl : PhysControl
    {
        #region Construction

        /// <summary>
        /// Define the basic behavior of the physical control. This is the
        /// underlying tree view control.
        /// </summary>
        protected override void SetBaseControl()
        {
            TreeView tree_control = new TreeView();
            // HideSelection is off so the selected row stays highlighted while focus is elsewhere.
            tree_control.FullRowSelect = true;
            tree_control.HideSelection = false;
            tree_control.ShowLines = true;
            tree_control.ShowRootLines = true;
            this.baseControl = tree_control;
        }

        /// <summary>
        /// Mouse down event intercept.
        /// </summary>
        /// <param name="sender">
        /// The object that raised the event.
        /// </param>
        /// <param name="e">
        /// Event arguments.
        /// </param>
        protected override void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Right-clicking a node selects it first, so that a context menu opened from the base
            // handler acts on the node under the pointer. Right-clicking empty space keeps the
            // current selection.
            if (e.Button == MouseButtons.Right)
            {
                TreeView tree_control = this.baseControl as TreeView;
                if (tree_control.GetNodeAt(e.Location) != null)
                {
                    tree_control.SelectedNode = tree_control.GetNodeAt(e.Location);
                }
            }

            base.OnMouseDown(sender, e);
        }

        /// <summary>
        /// Set the control style of the tree control to be usable at any
        /// size.
        /// </summary>
        protected override void SetControlStyle()
        {
            this.baseControl.AutoSize = false;
            // The minimum height is half of the preferred height, and the control starts at that
            // minimum size.
            this.baseControl.MinimumSize =
                new Size(this.baseControl.PreferredSize.Width,
                this.baseControl.PreferredSize.Height / 2);
            this.baseControl.Size = this.baseControl.MinimumSize;
        }

        /// <summary>
        /// Connect the base control so that it can send relevant events on.
        /// </summary>
        protected override void ConnectBaseControl()
        {
            TreeView base_control = this.baseControl as TreeView;

            // Events for the tree structure
            base_control.BeforeExpand +=
                new TreeViewCancelEventHandler(this.OnBeforeExpand);
            base_control.AfterExpand +=
                new TreeViewEventHandler(this.OnExpandItem);
            base_control.BeforeCollapse +=
                new TreeViewCancelEventHandler(this.OnBeforeCollapse);
            base_control.AfterCollapse +=
                new TreeViewEventHandler(this.OnCollapseItem);

            // Events for the check box
            base_control.BeforeCheck +=
                new TreeViewCancelEventHandler(this.OnBeforeCheck);
            base_control.AfterCheck +=
                new TreeViewEventHandler(this.OnCheckItem);

            // Events for the tree selection
            base_control.BeforeSelect +=
                new TreeViewCancelEventHandler(this.OnBeforeSelectItem);
            base_control.AfterSelect +=
                new TreeViewEventHandler(this.OnSelectItem);

            // Events for the label editing
            base_control.BeforeLabelEdit +=
                new NodeLabelEditEventHandler(this.OnBeforeEditItemText);
            base_control.AfterLabelEdit +=
                new NodeLabelEditEventHandler(this.OnEditItemText);

            base.ConnectBaseControl();
        }

        #endregion

        #region Handlers

        /// <summary>
        /// Called before a tree node expands.
        /// </summary>
        /// <param name="sender">
        /// The TreeView that raised the event.
        /// </param>
        /// <param name="e">
        /// The arguments passed with the event.
        /// </param>
        private void OnBeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Cast the node to the local version
            NWTreeNode nwNode = (NWTreeNode)e.Node;

            // Get control to be able to make changes without screen updates
            TreeView tree_control = this.baseControl as TreeView;
            // Updates are paused while the logical layer reacts, so any changes it makes to nodes
            // are drawn in a single pass.
            tree_control.BeginUpdate();

            // Pass the event to the logial layer
            this.OnBaseControlEvent(this,
                new TreeControlArgs(TreeControlArgs.EventType.BeforeExpand,
                nwNode, -1));

            // Check if the item expansion should be cancelled
            if (this.CancelExpand)
            {
                e.Cancel = true;
            }

            // Make the ani touchee
            tree_control.EndUpdate();

            // Set the state back to the default
            this.CancelExpand = false;
        }

        /// <summary>
        /// Called when an item is expanded.
        /// </summary>
        /// <param name="sender">
        /// The TreeView that raised the event.
        /// </param>
        /// <param name="e">
        /// The arguments passed with the event.
        /// </param>
        private void OnExpandItem(object sender, TreeViewEventArgs e)
        {
            // Cast the node to the local version
            NWTreeNode nwNode = (NWTreeNode)e.Node;

            this.OnBaseControlEvent(this,
                new TreeControlArgs(TreeControlArgs.EventType.AfterExpand,
                nwNode, -1));
        }

        /// <summary>
        /// Called before a tree node collapses.
        /// </summary>
        /// <param name="sender">
        /// The TreeView that raised the event.
        /// </param>
        /// <param name="e">
        /// The arguments passed with the event.
        /// </param>
        private void OnBeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            // Cast the node to the local version
            NWTreeNode nwNode = (NWTreeNode)e.Node;

            // Get control to be able to make changes without screen updates
            TreeView tree_control = this.baseControl as TreeView;
            tree_control.BeginUpdate();

            // Pass the event to the logial layer
            this.OnBaseControlEvent(this,
                new TreeControlArgs(TreeControlArgs.EventType.BeforeCollapse,
                nwNode, -1));

            // Check if the item collapse should be cancelled
            if (this.CancelCollapse)
            {
                e.Cancel = true;
            }

            // Make the ani touchee
            tree_control.EndUpdate();

            // Set the state back to the default
            this.CancelCollapse = false;
        }

        /// <summary>
        /// Called when an item is collapsed.
        /// </summary>
        /// <param name="sender">
        /// The TreeView that raised the event.
        /// </param>
        /// <param name="e">
        /// The arguments passed with the event.
        /// </param>
        private void OnCollapseItem(object sender, TreeViewEventArgs e)
        {
            // Cast the node to the local version
            NWTreeNode nwNode = (NWTreeNode)e.Node;

            this.OnBaseControlEvent(this,
                new TreeControlArgs(TreeControlArgs.EventType.AfterCollapse,
                nwNode, -1));
        }

        /// <summary>
        /// Called before a tree node is checked.
        /// </summary>
        /// <param name="sender">
        /// The TreeView that raised the event.
        /// </param>
        /// <param name="e">
        /// The arguments passed with the event.
        /// </param>
        private void OnBeforeCheck(object sender,
                                   TreeViewCancelEventArgs e)
        {
            // Cast the node to the local version
            NWTreeNode nwNode = (NWTreeNode)e.Node;

            // Get control to be able to make changes without screen updates
            TreeView tree_control = this.baseControl as TreeView;
            tree_control.BeginUpdate();

            // Pass the event to the logial layer
            this.OnBaseControlEvent(this,
                new TreeControlArgs(TreeControlArgs.EventType.BeforeCheck,
                nwNode, -1));

            // Check if the item check state should be cancelled
            if (this.CancelCheck)
            {
                e.Cancel = true;
            }

            // Make the ani touchee
            tree_control.EndUpdate();

            // Set the state back to the default
            this.CancelCheck = false;
        }

        /// <summary>
        /// Called when an item is checked.
        /// </summary>
        /// <param name="sender">
        /// The TreeView that raised the event.
        /// </param>
        /// <param name="e">
        /// The arguments passed with the event.
        /// </param>
        private void OnCheckItem(object sender, TreeViewEventArgs e)
        {
            // Cast the node to the local version
            NWTreeNode nwNode = (NWTreeNode)e.Node;

            this.OnBaseControlEvent(this,
                new TreeControlArgs(TreeControlArgs.EventType.AfterCheck,
                nwNode, -1));
        }

        /// <summary>
        /// Called before an item is selected.
        /// </summary>
        /// <param name="sender">
        /// The TreeView that raised the event.
        /// </param>
        /// <param name="e">
        /// The arguments passed with the event.
        /// </param>
        private void OnBeforeSelectItem(object sender,
                                        TreeViewCancelEventArgs e)
        {
            // Cast the node to the local version
            NWTreeNode nwNode = (NWTreeNode)e.Node;

            // Get control to be able to make changes without screen updates
            TreeView tree_control = this.baseControl as TreeView;
            tree_control.BeginUpdate();

            // Pass the event to the logial layer
            this.OnBaseControlEvent(this,
                new TreeControlArgs(TreeControlArgs.EventType.BeforeSelect,
                nwNode, -1));

            // Check if the item selection should be cancelled
            if (this.CancelSelect)
            {
                e.Cancel = true;
            }

            // Make the ani touchee
            tree_control.EndUpdate();

            // Set the state back to the default
            this.CancelSelect = false;
        }

        /// <summary>
        /// Called when a node gets selected.
        /// </summary>
        /// <param name="sender">
        /// The TreeView that raised the event.
        /// </param>
        /// <param name="e">
        /// The arguments passed with the event.
        /// </param>
        private void OnSelectItem(object sender, TreeViewEventArgs e)
        {
            // This is set while a SelectNode event is running, so a selection made by code is not
            // reported back to the logical layer that asked for it.
            if (this.m_no_feedback)
            {
                // Set programmatically - return control to avoid recursion
                return;
            }

            // Cast the node to the local version
            NWTreeNode nwNode = (NWTreeNode)e.Node;

            this.OnBaseControlEvent(this,
                new TreeControlArgs(TreeControlArgs.EventType.AfterSelect,
                nwNode, -1));
        }

        /// <summary>
        /// Called before a node goes into label edit mode.
        /// </summary>
        /// <param name="sender">
        /// The TreeView that raised the event.
        /// </param>
        /// <param name="e">
        /// The arguments passed with the event.
        /// </param>
        private void OnBeforeEditItemText(object sender,
                                          NodeLabelEditEventArgs e)
        {
            // Cast the node to the local version
            NWTreeNode nwNode = (NWTreeNode)e.Node;

            // Get control to be able to make changes without screen updates
            TreeView tree_control = this.baseControl as TreeView;
            tree_control.BeginUpdate();

            // Pass the event to the logial layer
            this.OnBaseControlEvent(this,
                new TreeControlArgs(TreeControlArgs.EventType.BeforeEdit,
                nwNode, -1));

            // Check if the label edit should be cancelled
            if (this.CancelEdit)
            {
                // Label edits are cancelled through CancelEdit, not Cancel.
                e.CancelEdit = true;
            }

            // Make the ani touchee
            tree_control.EndUpdate();

            // Set the state back to the default
            this.CancelEdit = false;
        }

        /// <summary>
        /// Called when a node's label is edited.
        /// </summary>
        /// <param name="sender">
        /// The TreeView that raised the event.
        /// </param>
        /// <param name="e">
        /// The arguments passed with the event.
        /// </param>
        private void OnEditItemText(object sender, NodeLabelEditEventArgs e)
        {
            // Cast the node to the local version
            NWTreeNode nwNode = (NWTreeNode)e.Node;

            this.OnBaseControlEvent(this,
                new TreeControlArgs(TreeControlArgs.EventType.AfterEdit,
                nwNode, -1));
        }

        #endregion

        #region Interface

        /// <summary>
        /// Called to Load the control.
        /// </summary>
        /// <param name="logic">
        /// The logical control.
        /// </param>
        public override void Init(ILogicalControl logic)
        {
            base.Init(logic);

            // Specialise for the tree control
            if (logic != null)
            {
                LogTreeControl logTree = logic as LogTreeControl;
                if (logTree != null)
                {
                    TreeView phyTree = this.baseControl as TreeView;

                    // Start making updates - no flicker!
                    phyTree.BeginUpdate();

                    // Each node type's images are added to the shared image list under their keys,
                    // and the control subscribes so that later image changes are passed on.
                    NWNodeType[] nodeTypes = logTree.NodeTypes;
                    foreach (NWNodeType nodeType in nodeTypes)
                    {
                        if (nodeType.Image != null)
                        {
                            this.ImageList.Images.Add(nodeType.ImageKey,
                                nodeType.Image);
                        }

                        if (nodeType.SelectedImage != null)
                        {
                            this.ImageList.Images.Add(nodeType.SelectedImageKey,
                                nodeType.SelectedImage);
                        }

                        // Listen out for any changes to an image!
                        nodeType.NodeTypeChanged +=
                            new EventHandler(this.UpdateNodeType);
                    }

                    ITreeNode[] rootNodes = logTree.RootNodes;
                    // Each root node is inserted at its position in the array, so the physical
                    // order matches the logical order.
                    for (int i = 0; i < rootNodes.Length; i++)
                    {
                        this.InsertNode(rootNodes[i], i);
                    }

                    if (logTree.SelectedNode != null)
                    {
                        // A selection made here is not guarded by m_no_feedback, so the logical
                        // layer receives an AfterSelect for it.
                        phyTree.SelectedNode = logTree.SelectedNode as NWTreeNode;
                    }
                }
            }
        }

        /// <summary>
        /// Entry point for event messages.
        /// </summary>
        /// <param name="sender">
        /// The sender of the event message.
        /// </param>
        /// <param name="e">
        /// The event arguments. This must be or derive from our NWEvents
        /// argument type.
        /// </param>
        public override void EventReceiver(object sender, EventArgs e)
        {
            // Check parameters
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            TreeView phyTree = this.baseControl as TreeView;

            TreeControlArgs nwEvents = e as TreeControlArgs;
            if (nwEvents != null)
            {
                switch (nwEvents.Type)
                {
                    // All these are handled internally!
                    case TreeControlArgs.EventType.BeforeExpand:
                    case TreeControlArgs.EventType.AfterExpand:
                    case TreeControlArgs.EventType.BeforeCollapse:
                    case TreeControlArgs.EventType.AfterCollapse:
                    case TreeControlArgs.EventType.BeforeSelect:
                    case TreeControlArgs.EventType.AfterSelect:
                    case TreeControlArgs.EventType.BeforeCheck:
                    case TreeControlArgs.EventType.AfterCheck:
                    case TreeControlArgs.EventType.BeforeEdit:
                    case TreeControlArgs.EventType.AfterEdit:
                        break;

                    // Handle in event
                    case TreeControlArgs.EventType.AddNodeType:
                        {
                            NWNodeType newNodeType = (NWNodeType)nwEvents.Value;

                            if (newNodeType.Image != null)
                            {
                                this.ImageList.Images.Add(newNodeType.ImageKey,
                                    newNodeType.Image);
                            }

                            if (newNodeType.SelectedImage != null)
                            {
                                this.ImageList.Images.Add(newNodeType.SelectedImageKey,
                                    newNodeType.SelectedImage);
                            }

                            newNodeType.NodeTypeChanged +=
                                new EventHandler(this.UpdateNodeType);
                        }
                        break;

                    case TreeControlArgs.EventType.DefaultNodeType:
                        NWNodeType defaultType = (NWNodeType)nwEvents.Value;
                        phyTree.ImageKey = defaultType.ImageKey;
                        phyTree.SelectedImageKey = defaultType.SelectedImageKey;
                        break;

                    case TreeControlArgs.EventType.Edit:
                        // True pauses drawing and false resumes it, so the logical side must send
                        // these in matched pairs.
                        if ((bool)nwEvents.Value)
                        {
                            phyTree.BeginUpdate();
                        }
                        else
                        {
                            phyTree.EndUpdate();
                        }
                        break;

                    case TreeControlArgs.EventType.AddNode:
                        phyTree.BeginUpdate();
                        this.InsertNode((ITreeNode)nwEvents.Value, nwEvents.Index);
                        // A node inserted at an index is sorted again when the tree is sorted, so
                        // its final position may differ from the index it was given.
                        if (phyTree.Sorted)
                        {
                            phyTree.Sort();
                        }
                        phyTree.EndUpdate();
                        break;

                    case TreeControlArgs.EventType.RemoveNode:
                        this.RemoveNode((ITreeNode)nwEvents.Value);
                        break;

                    case TreeControlArgs.EventType.Clear:
                        // Clears only the physical nodes; image list entries stay.
                        phyTree.Nodes.Clear();
                        break;

                    case TreeControlArgs.EventType.CheckBoxes:
                        phyTree.CheckBoxes = (bool)nwEvents.Value;
                        break;

                    case TreeControlArgs.EventType.ShowPlusSigns:
                        phyTree.ShowPlusMinus = (bool)nwEvents.Value;
                        break;

                    case TreeControlArgs.EventType.Sorted:
                        phyTree.Sorted = (bool)nwEvents.Value;
                        break;

                    case TreeControlArgs.EventType.CancelExpand:
                        this.CancelExpand = (bool)nwEvents.Value;
                        break;

                    case TreeControlArgs.EventType.CancelCollapse:
                        this.CancelCollapse = (bool)nwEvents.Value;
                        break;

                    case TreeControlArgs.EventType.CancelSelect:
                        this.CancelSelect = (bool)nwEvents.Value;
                        break;

                    case TreeControlArgs.EventType.CancelCheck:
                        this.CancelCheck = (bool)nwEvents.Value;
                        break;

                    case TreeControlArgs.EventType.CancelEdit:
                        this.CancelEdit = (bool)nwEvents.Value;
                        break;

                    case TreeControlArgs.EventType.NodeAtPoint:
                        // A query event: the answer is written back into the same argument object
                        // for the sender to read once this call returns. The value changes from a
                        // Point into an ITreeNode, which is null where no node lies under the
                        // point.
                        nwEvents.Value = this.GetNodeAt((Point)nwEvents.Value);
                        break;

                    case TreeControlArgs.EventType.LocationOnNode:
                        nwEvents.Value = this.GetNodeLocation((Point)nwEvents.Value);
                        break;

                    case TreeControlArgs.EventType.SelectNode:
                        {
                            // The guard stops OnSelectItem from sending this selection back; its
                            // BeforeSelect still runs, so the logical side can cancel it.
                            this.m_no_feedback = true;
                            TreeNode current = phyTree.SelectedNode;
                            phyTree.SelectedNode = nwEvents.Value as TreeNode;
                            // When the node could not be selected (for example it was cancelled,
                            // or it is not in this tree), the old selection is restored and the
                            // failure is reported by setting Index to 0.
                            if (phyTree.SelectedNode != (TreeNode)nwEvents.Value)
                            {
                                // Restore
                                phyTree.SelectedNode = current;
                                // Notify of failure
                                nwEvents.Index = 0;
                            }
                            this.m_no_feedback = false;
                        }
                        break;

                    case TreeControlArgs.EventType.FindNodes:
                        {
                            string fragment = nwEvents.Value as string;
                            // A null or empty search string leaves Value as it was, so the caller
                            // gets its own input back and not a list.
                            if (String.IsNullOrEmpty(fragment) == false)
                            {
                                // Nodes.Find matches node keys (Name), not their text, and
                                // searches every level of the tree.
                                TreeNode[] nodes = phyTree.Nodes.Find(fragment, true);
                                List<ITreeNode> returnable = new List<ITreeNode>();
                                foreach (TreeNode current in nodes)
                                {
                                    returnable.Add(current as ITreeNode);
                                }
                                nwEvents.Value = returnable;
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
            else
            {
                // Pass all other messages to the base!
                base.EventReceiver(sender, e);
            }
        }

        #endregion

        #region Support

        /// <summary>
        /// Gets the image list which is defined in the physical tree control.
        /// </summary>
        public ImageList ImageList
        {
            get
            {
                TreeView phyTree = this.baseControl as TreeView;
                if (phyTree == null)
                {
                    return null;
                }
                else
                {
                    if (phyTree.ImageList == null)
                    {
                        // The image list is created the first time it is asked for, so callers
                        // always get a list once the control exists.
                        phyTree.ImageList = new ImageList();
                    }

                    return phyTree.ImageList;
                }
            }
        }

        /// <summary>
        /// This inserts a new node at the required index.
        /// </summary>
        /// <param name="newNode">
        /// The new node to be added.
        /// </param>
        /// <param name="index">
        /// The index for insertion.
        /// </param>
        public void InsertNode(ITreeNode newNode, int index)
        {
            TreeView phyTree = this.baseControl as TreeView;

            TreeNode treeNode = newNode as TreeNode;
            if (treeNode != null)
            {
                // A TreeNode can belong to only one collection at a time, so a node that is
                // already placed is detached first. This turns the insert into a move, even within
                // the same tree.
                if (treeNode.TreeView != null)
                {
                    if (treeNode.Parent != null)
                    {
                        treeNode.Parent.Nodes.Remove(treeNode);
                    }
                    else
                    {
                        treeNode.TreeView.Nodes.Remove(treeNode);
                    }
                }

                // The index must be between 0 and the current count of root nodes, or Insert
                // throws.
                phyTree.Nodes.Insert(index, treeNode);
            }
        }

        /// <summary>
        /// Removes a root node from the physical tree control.
        /// </summary>
        /// <param name="removeNode">
        /// The node to be removed.
        /// </param>
        public void RemoveNode(ITreeNode removeNode)
        {
            TreeView phyTree = this.baseControl as TreeView;

            TreeNode treeNode = removeNode as TreeNode;
            if (treeNode != null)
            {
                // Only root nodes are removed here; a child node is not in this collection.
                phyTree.Nodes.Remove(treeNode);
            }
        }

        /// <summary>
        /// Called when a node type gets updated.
        /// </summary>
        /// <param name="sender">
        /// The sender of the event message.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void UpdateNodeType(object sender, EventArgs e)
        {
            NWNodeType changedType = sender as NWNodeType;
            if (changedType != null)
            {
                TreeView phyTree = this.baseControl as TreeView;

                // The old image is removed by key before the new one is added, so a key is not
                // left holding more than one image.
                this.ImageList.Images.RemoveByKey(changedType.ImageKey);
                if (changedType.Image != null)
                {
                    this.ImageList.Images.Add(changedType.ImageKey,
                        changedType.Image);
                }

                this.ImageList.Images.RemoveByKey(changedType.SelectedImageKey);
                if (changedType.SelectedImage != null)
                {
                    this.ImageList.Images.Add(changedType.SelectedImageKey,
                        changedType.SelectedImage);
                }
            }
        }

        /// <summary>
        /// Gets the node at the required point.
        /// </summary>
        /// <param name="p">
        /// The point to be tested.
        /// </param>
        private ITreeNode GetNodeAt(Point p)
        {
            TreeView phyTree = this.baseControl as TreeView;
            TreeNode result = phyTree.GetNodeAt(p);
            return result as ITreeNode;
        }

        private NWLocation GetNodeLocation(Point p)
        {
            TreeView phyTree = this.baseControl as TreeView;
            TreeViewHitTestInfo result = phyTree.HitTest(p);
            switch (result.Location)
            {
                case TreeViewHitTestLocations.AboveClientArea:
                    return NWLocation.AboveClientArea;
                case TreeViewHitTestLocations.BelowClientArea:
                    return NWLocation.BelowClientArea;
                case TreeViewHitTestLocations.Image:
                    return NWLocation.Image;
                case TreeViewHitTestLocations.Indent:
                    return NWLocation.Indent;
                case TreeViewHitTestLocations.Label:
                    return NWLocation.Label;
                case TreeViewHitTestLocations.LeftOfClientArea:
                    return NWLocation.LeftOfClientArea;
                case TreeViewHitTestLocations.None:
                    return NWLocation.None;
                case TreeViewHitTestLocations.PlusMinus:
                    return NWLocation.PlusMinus;
                case TreeViewHitTestLocations.RightOfClientArea:
                    return NWLocation.RightOfClientArea;
                case TreeViewHitTestLocations.RightOfLabel:
                    return NWLocation.RightOfLabel;
                case TreeViewHitTestLocations.StateImage:
                    return NWLocation.StateImage;
                default:
                    break;
            }

            // Hit locations with no match, including combined flags, are reported as None.
            return NWLocation.None;
        }

        #endregion

        #region Framework

        private bool CancelExpand = false;
        private bool CancelCollapse = false;
        private bool CancelCheck = false;
        private bool CancelSelect = false;
        private bool CancelEdit = false;
        private bool m_no_feedback = false;

        #endregion
    }
}

/*
 * Physical WinForms TreeView behind a logical tree control. Init copies node-type images into the
 * tree's image list and inserts the root nodes. After that, the logic drives the tree through
 * TreeControlArgs sent to EventReceiver, and user actions on the TreeView go back as
 * TreeControlArgs through OnBaseControlEvent. A Before* event can be vetoed only if a matching
 * Cancel* event arrives while OnBaseControlEvent is still running, because the handler reads the
 * flag right after that call and then clears it. Query events such as NodeAtPoint, LocationOnNode,
 * FindNodes and SelectNode return their result in the same argument object.
 */
namespace PelvoTor.Gui.Physical
{
  using System.Collections.Generic;
  using System.Drawing;
  using System.Windows.Forms;

  using PelvoTor.Gui.Events;
  using PelvoTor.Gui.Logic;
  using PelvoTor.Gui.WinformsWrappers;

  public class PhysTreeControl : PhysControl
  {
    /// <summary>
    /// One-shot veto flags: each is set by its Cancel* event in EventReceiver, then read and reset
    /// by the matching Before* handler.
    /// </summary>
    private bool
      CancelExpand, CancelCollapse, CancelCheck, CancelSelect, CancelEdit;
    /// <summary>
    /// True only while EventReceiver selects a node for the logic, so OnSelectItem does not echo
    /// that selection back as AfterSelect.
    /// </summary>
    private bool m_no_feedback;

    protected override void SetBaseControl()
    {
      // FullRowSelect with HideSelection off keeps the selected row highlighted across its width
      // even when the tree loses focus.
      baseControl = new TreeView
        {
          FullRowSelect = true, HideSelection = false,
          ShowLines = true, ShowRootLines = true
        };
    }

    protected override void OnMouseDown
      (object sender, MouseEventArgs e)
    {
      // A right click first selects the node under the pointer, so later mouse handlers see that
      // node as selected; a click on empty space leaves the selection as it was.
      if (e.Button == MouseButtons.Right)
      {
        TreeView tree = baseControl as TreeView;
        if (tree.GetNodeAt(e.Location) != null)
          tree.SelectedNode = tree.GetNodeAt(e.Location);
      }
      base.OnMouseDown(sender, e);
    }

    protected override void SetControlStyle()
    {
      baseControl.AutoSize = false;
      // Minimum height is half the preferred height, so a preferred size of 120x96 gives a minimum
      // and starting size of 120x48.
      baseControl.MinimumSize
        = new Size(
          baseControl.PreferredSize.Width,
          baseControl.PreferredSize.Height / 2);
      baseControl.Size = baseControl.MinimumSize;
    }

    protected override void ConnectBaseControl()
    {
      TreeView tree = baseControl as TreeView;

      tree.BeforeExpand += OnBeforeExpand;
      tree.AfterExpand += OnExpandItem;
      tree.BeforeCollapse += OnBeforeCollapse;
      tree.AfterCollapse += OnCollapseItem;

      tree.BeforeCheck += OnBeforeCheck;
      tree.AfterCheck += OnCheckItem;

      tree.BeforeSelect += OnBeforeSelectItem;
      tree.AfterSelect += OnSelectItem;

      tree.BeforeLabelEdit += OnBeforeEditItemText;
      tree.AfterLabelEdit += OnEditItemText;

      base.ConnectBaseControl();
    }

    private void OnBeforeExpand
      (object sender, TreeViewCancelEventArgs e)
    {
      NWTreeNode node = (NWTreeNode)e.Node;
      TreeView tree = baseControl as TreeView;

      // Redraw is suspended while the logic reacts, so any node changes it makes are painted once
      // at EndUpdate.
      tree.BeginUpdate();
      OnBaseControlEvent(this, 
        new TreeControlArgs(
          TreeControlArgs.EventType.BeforeExpand, node, -1));
      if (CancelExpand)
        e.Cancel = true;
      tree.EndUpdate();
      // Cleared after every event so a veto applies to this one expansion only.
      CancelExpand = false;
    }

    private void OnExpandItem(object sender, TreeViewEventArgs e)
    {
      NWTreeNode node = (NWTreeNode)e.Node;
      OnBaseControlEvent(this, 
        new TreeControlArgs(
          TreeControlArgs.EventType.AfterExpand, node, -1));
    }

    private void OnBeforeCollapse
      (object sender, TreeViewCancelEventArgs e)
    {
      NWTreeNode node = (NWTreeNode)e.Node;
      TreeView tree = baseControl as TreeView;

      // Same pattern as OnBeforeExpand, using CancelCollapse.
      tree.BeginUpdate();
      OnBaseControlEvent(this, 
        new TreeControlArgs(
          TreeControlArgs.EventType.BeforeCollapse, node, -1));
      if (CancelCollapse)
        e.Cancel = true;
      tree.EndUpdate();
      CancelCollapse = false;
    }

    private void OnCollapseItem(object sender, TreeViewEventArgs e)
    {
      NWTreeNode node = (NWTreeNode)e.Node;
      OnBaseControlEvent(this, 
        new TreeControlArgs(
          TreeControlArgs.EventType.AfterCollapse, node, -1));
    }

    private void OnBeforeCheck
      (object sender, TreeViewCancelEventArgs e)
    {
      NWTreeNode node = (NWTreeNode)e.Node;
      TreeView tree = baseControl as TreeView;

      // Setting e.Cancel here leaves the check box in its old state.
      tree.BeginUpdate();
      OnBaseControlEvent(this, 
        new TreeControlArgs(
          TreeControlArgs.EventType.BeforeCheck, node, -1));
      if (CancelCheck)
        e.Cancel = true;
      tree.EndUpdate();
      CancelCheck = false;
    }

    private void OnCheckItem(object sender, TreeViewEventArgs e)
    {
      NWTreeNode node = (NWTreeNode)e.Node;
      OnBaseControlEvent(this, 
        new TreeControlArgs(
          TreeControlArgs.EventType.AfterCheck, node, -1));
    }

    private void OnBeforeSelectItem
      (object sender, TreeViewCancelEventArgs e)
    {
      NWTreeNode node = (NWTreeNode)e.Node;
      TreeView tree = baseControl as TreeView;

      // A veto here keeps the old selection; SelectNode relies on this when it checks whether its
      // request took effect.
      tree.BeginUpdate();
      OnBaseControlEvent(this, 
        new TreeControlArgs(
          TreeControlArgs.EventType.BeforeSelect, node, -1));
      if (CancelSelect)
        e.Cancel = true;
      tree.EndUpdate();
      CancelSelect = false;
    }

    private void OnSelectItem(object sender, TreeViewEventArgs e)
    {
      // Selections made by the SelectNode event are not reported back to the logic.
      if (m_no_feedback)
        return;

      NWTreeNode node = (NWTreeNode)e.Node;
      OnBaseControlEvent(this, 
        new TreeControlArgs(
          TreeControlArgs.EventType.AfterSelect, node, -1));
    }

    private void OnBeforeEditItemText
      (object sender, NodeLabelEditEventArgs e)
    {
      NWTreeNode node = (NWTreeNode)e.Node;
      TreeView tree = baseControl as TreeView;

      tree.BeginUpdate();
      OnBaseControlEvent(this, 
        new TreeControlArgs(
          TreeControlArgs.EventType.BeforeEdit, node, -1));
      // Label edits use CancelEdit rather than Cancel, which stops the edit box from opening.
      if (CancelEdit)
        e.CancelEdit = true;
      tree.EndUpdate();
      CancelEdit = false;
    }

    private void OnEditItemText
      (object sender, NodeLabelEditEventArgs e)
    {
      // Only the node is passed; during AfterLabelEdit WinForms still holds the old text on the
      // node, and e.Label holds the new text or null if nothing changed.
      NWTreeNode node = (NWTreeNode)e.Node;
      OnBaseControlEvent(this, 
        new TreeControlArgs(
          TreeControlArgs.EventType.AfterEdit, node, -1));
    }

    public override void
      Init(Interface.ILogicalControl logic)
    {
      base.Init(logic);

      if (logic != null)
      {
        LogTreeControl tree = logic as LogTreeControl;
        if (tree != null)
        {
          TreeView ntree = baseControl as TreeView;

          ntree.BeginUpdate();

          // Each node type puts its normal and selected images into the list under their keys and
          // is watched so later image changes reach UpdateNodeType.
          NWNodeType[] nodeTypeArr = tree.NodeTypes;
          for (int i = 0; i < nodeTypeArr.Length; i++)
          {
            // A null image is skipped, so its key has no entry.
            if (nodeTypeArr[i].Image != null)
              ImageList.Images.Add(nodeTypeArr[i].ImageKey,
                nodeTypeArr[i].Image);
            if (nodeTypeArr[i].SelectedImage != null)
              ImageList.Images.Add(nodeTypeArr[i].SelectedImageKey,
                nodeTypeArr[i].SelectedImage);

            nodeTypeArr[i].NodeTypeChanged += UpdateNodeType;
          }

          // Roots go in at indexes 0, 1, 2 and so on, so the TreeView order matches RootNodes.
          ITreeNode[] rnodes = tree.RootNodes;
          for (int i = 0; i < rnodes.Length; i++)
            InsertNode(rnodes[i], i);

          // A selected node that is not an NWTreeNode becomes null here, which leaves no node
          // selected.
          if (tree.SelectedNode != null)
            ntree.SelectedNode = tree.SelectedNode as NWTreeNode;
        }
      }
    }

    public override void EventReceiver(object sender, System.EventArgs e)
    {
      if (e == null)
        throw new System.ArgumentNullException("e");

      TreeView tree = baseControl as TreeView;
      TreeControlArgs ea = e as TreeControlArgs;
      if (ea != null)
      {
        switch (ea.Type)
        {
          // Same image registration and change subscription that Init applies to each node type.
          case TreeControlArgs.EventType.AddNodeType:
          {
            NWNodeType nodeType = (NWNodeType)ea.Value;
            if (nodeType.Image != null)
              ImageList.Images.Add(nodeType.ImageKey, nodeType.Image);
            if (nodeType.SelectedImage != null)
              ImageList.Images.Add(nodeType.SelectedImageKey,
                nodeType.SelectedImage);
            nodeType.NodeTypeChanged += UpdateNodeType;
          }
            break;
          
          // Default image keys apply to nodes that set no key of their own.
          case TreeControlArgs.EventType.DefaultNodeType:
          {
            NWNodeType nodeType = (NWNodeType)ea.Value;
            tree.ImageKey = nodeType.ImageKey;
            tree.SelectedImageKey = nodeType.SelectedImageKey;
            break;
          }

          // Brackets a batch of changes: true calls BeginUpdate and false calls EndUpdate, so the
          // logic has to send them in pairs.
          case TreeControlArgs.EventType.Edit:
          {
            if ((bool)ea.Value)
              tree.BeginUpdate();
            else
              tree.EndUpdate();
            break;
          }

          // When Sorted is on, Sort() runs after the index-based insert, so the new node ends up
          // in sort order.
          case TreeControlArgs.EventType.AddNode:
            tree.BeginUpdate();
            InsertNode((ITreeNode)ea.Value, ea.Index);
            if (tree.Sorted)
              tree.Sort();
            tree.EndUpdate();
            break;

          case TreeControlArgs.EventType.RemoveNode:
            RemoveNode((ITreeNode)ea.Value);
            break;

          case TreeControlArgs.EventType.Clear:
            tree.Nodes.Clear();
            break;

          case TreeControlArgs.EventType.CheckBoxes:
            tree.CheckBoxes = (bool)ea.Value;
            break;

          case TreeControlArgs.EventType.ShowPlusSigns:
            tree.ShowPlusMinus = (bool)ea.Value;
            break;

          case TreeControlArgs.EventType.Sorted:
            tree.Sorted = (bool)ea.Value;
            break;

          // Each Cancel* event only stores its flag; the matching Before* handler consumes it.
          case TreeControlArgs.EventType.CancelExpand:
            CancelExpand = (bool)ea.Value;
            break;

          case TreeControlArgs.EventType.CancelCollapse:
            CancelCollapse = (bool)ea.Value;
            break;

          case TreeControlArgs.EventType.CancelSelect:
            CancelSelect = (bool)ea.Value;
            break;

          case TreeControlArgs.EventType.CancelCheck:
            CancelCheck = (bool)ea.Value;
            break;

          case TreeControlArgs.EventType.CancelEdit:
            CancelEdit = (bool)ea.Value;
            break;

          // Value comes in as a client-area Point and goes out as the ITreeNode there, or null.
          case TreeControlArgs.EventType.NodeAtPoint:
            ea.Value = GetNodeAt((Point)ea.Value);
            break;

          // Value comes in as a Point and goes out as the NWLocation hit there.
          case TreeControlArgs.EventType.LocationOnNode:
            ea.Value = GetNodeLocation((Point)ea.Value);
            break;

          // Feedback is muted while the node is set. If the TreeView refuses it, for example
          // because BeforeSelect was vetoed, the previous node is selected again and Index is set
          // to 0; otherwise Index keeps the value it was sent with.
          case TreeControlArgs.EventType.SelectNode:
            m_no_feedback = true;
            TreeNode tn = tree.SelectedNode;
            tree.SelectedNode = (TreeNode) ea.Value;
            if (tree.SelectedNode != (TreeNode) ea.Value)
            {
              tree.SelectedNode = tn;
              ea.Index = 0;
            }
            m_no_feedback = false;
            break;

          // Find matches node Name keys, not Text, at every depth. Nodes that are not ITreeNode
          // become null entries. An empty or non-string Value is left as it was.
          case TreeControlArgs.EventType.FindNodes:
            string text = ea.Value as string;
            if (!string.IsNullOrEmpty(text))
            {
              TreeNode[] nodes = tree.Nodes.Find(text, true);
              List<ITreeNode> lookups = new List<ITreeNode>();
              foreach (TreeNode node in nodes)
                lookups.Add(node as ITreeNode);

              ea.Value = lookups;
            }
            break;

        default:
          break;
        } 
      }
      else
        base.EventReceiver(sender, e);
    }

    /// <summary>
    /// Creates and attaches an ImageList the first time it is needed; returns null only if the base
    /// control is not a TreeView.
    /// </summary>
    public ImageList ImageList
    {
      get
      {
        TreeView tree = baseControl as TreeView;

        if (tree == null)
          return null;

        if (tree.ImageList == null)
          tree.ImageList = new ImageList();

        return tree.ImageList;
      }
    }

    /// <summary>
    /// Adds the node at the top level at the given index and ignores values that are not TreeNodes.
    /// A node still attached elsewhere is detached first, because WinForms will not add a node that
    /// already belongs to a tree.
    /// </summary>
    public void InsertNode(ITreeNode newNode,
      int index)
    {
      TreeView tree = baseControl as TreeView;

      TreeNode node_new = newNode as TreeNode;

      if (node_new != null)
      {
        // A child is taken out of its parent's collection and a root out of its tree's root
        // collection.
        if (node_new.TreeView != null)
        {
          if (node_new.Parent != null)
            node_new.Parent.Nodes.Remove(node_new);
          else
            node_new.TreeView.Nodes.Remove(node_new);
        }
        tree.Nodes.Insert(index, node_new);
      }
    }

    /// <summary>
    /// Values that are not TreeNodes are ignored.
    /// </summary>
    public void RemoveNode(ITreeNode removeNode)
    {
      TreeView tree = baseControl as TreeView;

      TreeNode node_remove = removeNode as TreeNode;

      if (node_remove != null)
        tree.Nodes.Remove(node_remove);
    }

    /// <summary>
    /// Replaces both images of a changed node type by key. Old entries are removed first, so a new
    /// image does not sit beside the old one, and an image set to null leaves its key empty.
    /// </summary>
    private void UpdateNodeType(object sender, System.EventArgs e)
    {
      NWNodeType nodeType = sender as NWNodeType;

      if (nodeType != null)
      {
        ImageList.Images.RemoveByKey(nodeType.ImageKey);
        if (nodeType.Image != null)
          ImageList.Images.Add(nodeType.ImageKey, nodeType.Image);
        ImageList.Images.RemoveByKey(nodeType.SelectedImageKey);
        if (nodeType.SelectedImage != null)
          ImageList.Images.Add(nodeType.SelectedImageKey,
            nodeType.SelectedImage);
      }
    }

    /// <summary>
    /// Returns null when no node is under the point or the node is not an ITreeNode.
    /// </summary>
    private ITreeNode GetNodeAt(Point p)
    {
      TreeView tree = baseControl as TreeView;
      TreeNode node = tree.GetNodeAt(p);

      return node as ITreeNode;
    }

    /// <summary>
    /// Maps each single hit-test area onto the NWLocation of the same name; combined or unlisted
    /// flag values fall through to None.
    /// </summary>
    private NWLocation GetNodeLocation(Point p)
    {
      TreeView tree = baseControl as TreeView;
      TreeViewHitTestInfo hitinfo = tree.HitTest(p);
      switch (hitinfo.Location)
      {
        case TreeViewHitTestLocations.None:
          return NWLocation.None;

        case TreeViewHitTestLocations.Image:
          return NWLocation.Image;

        case TreeViewHitTestLocations.Label:
          return NWLocation.Label;

        case TreeViewHitTestLocations.Indent:
          return NWLocation.Indent;

        case TreeViewHitTestLocations.PlusMinus:
          return NWLocation.PlusMinus;

        case TreeViewHitTestLocations.RightOfLabel:
          return NWLocation.RightOfLabel;

        case TreeViewHitTestLocations.StateImage:
          return NWLocation.StateImage;

        case TreeViewHitTestLocations.AboveClientArea:
          return NWLocation.AboveClientArea;

        case TreeViewHitTestLocations.BelowClientArea:
          return NWLocation.BelowClientArea;

        case TreeViewHitTestLocations.RightOfClientArea:
          return NWLocation.RightOfClientArea;

        case TreeViewHitTestLocations.LeftOfClientArea:
          return NWLocation.LeftOfClientArea;
      }

      return NWLocation.None;
    }
  }
}

using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Logic 
{
   /// <summary>
   /// 	<para>Defines a tree node.</para>
   /// </summary>
   ///
   /// <remarks>
   /// 	<para>Interface declaration.</para>
   /// </remarks>

   public interface ITreeNode
   {
      /// <summary>
      /// Gets or sets the node text for the UI.
      /// </summary>
      ///
      /// <value>  The node text. </value>

      string Text
      {
         // Text is the label shown in the tree; NodeName is a separate property, so the two need
         // not match.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the CheckState of the node.
      /// </summary>
      ///
      /// <value>  The state of the check. </value>

      NWCheckState CheckState
      {
         get;
         set;
      }

      /// <summary>
      /// Sets or reads a flag to determine whether the node is selected.
      /// </summary>
      ///
      /// <value>  True if selected, false if not. </value>

      bool Selected
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the node type.
      /// </summary>
      ///
      /// <value>  The type of the node. </value>

      NWNodeType NodeType
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the data.
      /// </summary>
      ///
      /// <value>  The data. </value>

      object Data
      {
         get;
         // Data is untyped; the node and its users must agree on its concrete type.
         set;
      }

      /// <summary>
      /// Gets or sets a value indicating whether the node is expanded.
      /// </summary>
      ///
      /// <value>  True if expanded, false if not. </value>

      bool Expanded
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the name of the node.
      /// </summary>
      ///
      /// <value>  The name of the node. </value>

      string NodeName
      {
         get;
         set;
      }

      /// <summary>
      /// Gets the parent node.
      /// </summary>
      ///
      /// <value>  The parent node. </value>

      ITreeNode ParentNode
      {
         // Read-only: a node's parent is set by the collection that holds it, and it is null for a
         // root node.
         get;
      }

      /// <summary>
      /// Gets the child nodes.
      /// </summary>
      ///
      /// <value>  The child nodes. </value>
      ///
      ///
      ITreeNodeCollection ChildNodes
      {
         // Read-only: the collection itself is fixed, and children are changed only through its
         // methods.
         get;
      }
   }
}

using System.Windows.Forms;
using PelvoTor.clr;
using PelvoTor.Gui;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.WinformsWrappers;

namespace PelvoTor.CommonGUI
{
	/// <summary>
	/// This class contains the value of the tree node.
	/// </summary>
	public class SavedItemTreeNode : NWTreeNodeData<SavedItemPathInt>
	{
		public SavedItemTreeNode(string displayName)
			: base(displayName)
		{
		}

		public SavedItemTreeNode(string displayName, NWNodeType nodetype)
			: base(displayName, nodetype)
		{
		}

		public bool Show
		{
			get { return m_show; }
			set { m_show = value; }
		}

		private bool m_show;
	}
	
	/// <summary>
	/// Implements an IEnumerator for a container.
	/// </summary>
	public abstract partial class SavedItemEnumerator<SavedType> : System.Collections.Generic.IEnumerator<SavedType>
		where SavedType : LcOpSavedItem
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public SavedItemEnumerator()
		{
		}


		/// <summary>
		/// Implements IEnumerator. Gets the current item in the enumerable.
		/// </summary>
		public SavedType Current
		{
			get
			{
				return CurrentI;
			}
		}

		/// <summary>
		/// Disposes resources.
		/// </summary>
		public void Dispose() {}
		
		/// <summary>
		/// Implements IEnumerator. Gets the current item in the enumerable.
		/// </summary>
		object System.Collections.IEnumerator.Current
		{
			get
			{
				return CurrentI;
			}
		}

		/// <summary>
		/// Implements IEnumerator. Advances to the next item in the enumeration.
		/// This method uses GetRoot to find the current level of enumeration. If
		/// the level is no longer valid, the Enumerator is exhausted. If the next
		/// item in the enumeration is valid, the method returns true. When the items
		/// in the current level are exhausted, false is returned.
		/// </summary>
		public virtual bool MoveNext()
		{
			// The position starts at -1 after Reset, so the first MoveNext moves to index 0.
			++m_pos;

			// The root is fetched again on every step; a null root ends the enumeration and so
			// does a position past its current child count.
			LcOpFolderItem root = GetRoot();
			if (root == null)
			{
				return false;
			}
			
			int num = root.GetNumChildren();
			return m_pos < num;
		}

		/// <summary>
		/// Implements IEnumerator. Resets the enumerator.
		/// </summary>
		public virtual void Reset()
		{
			m_pos = -1;
		}
		
		/// <summary>
		/// Implement to provide the group being enumerated. This is the group that
		/// gives feedback to enter of the current group. The current group must have
		/// a integer index as a member function.
		/// </summary>
		public abstract LcOpFolderItem GetRoot();

		/// <summary>
		/// The position in the items.
		/// </summary>
		private int m_pos = -1;
	}
}

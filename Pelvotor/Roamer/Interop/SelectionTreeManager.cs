/*
 * Bridges the selection tree manager to .NET: as an ISelectionTreeListener it receives change
 * callbacks and re-raises them as the SelectionChanged and TreeInterfacesChanged events, with
 * itself as sender. It also reads and writes the manager's selection as SelectionInfo snapshots,
 * stamping each snapshot with its ImplicitSelectAll flag. It creates SelectionTree wrappers that
 * share the same manager. Dispose(true) hands cleanup to bqf.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Roamer.Interop
{
    public partial class SelectionTreeManager : ISelectionTreeListener, IDisposable
    {
        private EventHandler selectionChanged;
        private EventHandler treeInterfacesChanged;
        private unsafe SelectionTreeListener* m_listener;
        /// <summary>
        /// Defaults to false, unlike a fresh SelectionInfo whose flag starts true;
        /// GetSelectionState overwrites each snapshot's flag with this value.
        /// </summary>
        private bool m_implict_select_all;

        public event EventHandler SelectionChanged
        {
            // Synchronized locks this instance, so concurrent subscribe and unsubscribe calls
            // cannot lose a handler while the delegate is recombined.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.selectionChanged += value;
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.selectionChanged -= value;
                GC.KeepAlive(this);
            }
        }

        [SpecialName]
        protected void raise_SelectionChanged(object sender, EventArgs e)
        {
            // Reading the field into a local first means a handler removed after the null check
            // still leaves a non-null delegate to invoke.
            EventHandler eventHandler = this.selectionChanged;
            if (eventHandler == null)
                return;
            eventHandler(sender, e);
        }

        public event EventHandler TreeInterfacesChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.treeInterfacesChanged += value;
                GC.KeepAlive(this);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.treeInterfacesChanged -= value;
                GC.KeepAlive(this);
            }
        }

        [SpecialName]
        protected void raise_TreeInterfacesChanged(object sender, EventArgs e)
        {
            EventHandler eventHandler = this.treeInterfacesChanged;
            if (eventHandler == null)
                return;
            eventHandler(sender, e);
        }

        public bool ImplicitSelectAll
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.m_implict_select_all;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.m_implict_select_all = value;
            }
        }

        /* public method */   
        public Roamer.UI.SelectionInfo GetSelectionState()
        {
            Roamer.UI.SelectionInfo UI_sel;
            Autodesk.Pelvotor.Api.SelectionSourceCollection sources = this.m_tree_man.GetLocator();
            Autodesk.Pelvotor.Api.ModelItemCollection selection = this.m_tree_man.GetSelection();

            UI_sel = new Roamer.UI.SelectionInfo();
            UI_sel.SetImpliticSelectAll(this.m_implict_select_all);
            // Empty collections are left as null rather than wrapped, so a snapshot never carries
            // an empty collection. Example: no sources and 3 items gives Locator null and a
            // Selection of 3 items.
            if (sources != null && sources.Count > 0)
                UI_sel.Locator = new Autodesk.Pelvotor.Api.SelectionSourceCollection(sources);
            if (selection != null && selection.Count > 0)
                UI_sel.Selection = new Autodesk.Pelvotor.Api.ModelItemCollection(selection);
            // When nothing is selected the result is null, not an empty snapshot, and the flag set
            // above is dropped with it.
            if (UI_sel.Locator == null && UI_sel.Selection == null)
                return null;
            return UI_sel;
        }

        public void SetSelectionState(Roamer.UI.SelectionInfo sel)
        {
            // Passes no tree, unlike SelectionTree.SetSelectionState, which passes its own; a null
            // snapshot clears both items and sources.
            if (sel != null)
                this.m_tree_man.SetSelectionState((LcRmSelectionTree)null, sel.Selection, sel.Locator);
            else
                this.m_tree_man.SetSelectionState((LcRmSelectionTree)null, (Autodesk.Pelvotor.Api.ModelItemCollection)null, (Autodesk.Pelvotor.Api.SelectionSourceCollection)null);
            GC.KeepAlive(this);
        }

        public LcRmSelectionTreeInterfaces GetTreeInterfaces()
        {
            LcRmSelectionTreeInterfaces treeInterfaces = this.m_tree_man.GetTreeInterfaces();
            GC.KeepAlive(this);
            return treeInterfaces;
        }

        public SelectionTree CreateTree(IntPtr parent, LcRmSelectionTreeInterface tree_interface)
        {
            LcRmSelectionTreeManagerEx tree_man = this.m_tree_man;
            // The new wrapper keeps this manager, and disposing it calls DestroyTree here. The
            // caller owns the returned tree and should dispose it.
            return new SelectionTree(tree_man.CreateTree(parent, tree_interface), tree_man);
        }

        /* private method */
        void Autodesk.Pelvotor.Roamer.Interop.ISelectionTreeListener.OnSelectionChanged()
        {
            // Callback from the manager side; raises SelectionChanged with this as sender and
            // EventArgs.Empty, and does nothing when there are no subscribers.
            EventHandler eventHandler = this.selectionChanged;
            EventArgs e = EventArgs.Empty;
            if (eventHandler == null)
                return;
            eventHandler(this, e);
        }

        void Autodesk.Pelvotor.Roamer.Interop.ISelectionTreeListener.OnTreeInterfacesChanged()
        {
            EventHandler eventHandler = this.treeInterfacesChanged;
            EventArgs e = EventArgs.Empty;
            if (eventHandler == null)
                return;
            eventHandler(this, e);
        }

        /* protected method */
        [HandleProcessCorruptedStateExceptions]
      protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
      {
        if (disposing)
          bqf();
      }

        /* public method */
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}

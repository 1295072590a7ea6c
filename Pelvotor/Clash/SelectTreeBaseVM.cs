// The program's own SelectTreeBaseVM (no file held it), written from its callers (ItemDetailsVM,
// SelectTabVM, the views that host the engine's selection trees, ClashTabTreeObserver): a clash
// view model with the two (left, right) selection tree proxies its view creates and the two
// observers that tell it when a tree's selection changed; it tells its observers when it goes.
using System;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Clash
{
    public abstract class SelectTreeBaseVM : ClashBaseVM
    {
        internal Stereo<LcOdpClashSelectTreesProxy> m_trees = new Stereo<LcOdpClashSelectTreesProxy>();
        internal Stereo<ClashTabTreeObserver> m_tree_observers = new Stereo<ClashTabTreeObserver>();

        public event EventHandler OnDisposing;

        protected SelectTreeBaseVM(IClashService service, IUIService uiService, string plugin_name_entry, string help_id)
            : base(service, uiService, plugin_name_entry, help_id, plugin_name_entry)
        {
            m_tree_observers.Left = new ClashTabTreeObserver(this);
            m_tree_observers.Right = new ClashTabTreeObserver(this);
            m_tree_observers.Left.Update += m_tree_OnUpdateLeft;
            m_tree_observers.Right.Update += m_tree_OnUpdateRight;
        }

        protected abstract void m_tree_OnUpdateLeft(object sender, EventArgs e);

        protected abstract void m_tree_OnUpdateRight(object sender, EventArgs e);

        protected override void DisposeManaged()
        {
            m_tree_observers.Left.Update -= m_tree_OnUpdateLeft;
            m_tree_observers.Right.Update -= m_tree_OnUpdateRight;
            OnDisposing?.Invoke(this, EventArgs.Empty);
            base.DisposeManaged();
        }
    }
}

// Engine stand-in: the clash selection trees (Api.Interop LcOdpClashSelectTrees*): the engine's native
// tree controls of the Select tab and the items panel, their proxies, creators and observer. No
// native window here: a proxy keeps the items put in it and hands back copies.
using System;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOdpClashSelectTreesObserver
    {
        public virtual void PostUpdate() { }
        public virtual void GroupResultsByItem(ModelItemCollection selection) { }
    }

    public class LcOdpClashSelectTreesProxy
    {
        private readonly ModelItemCollection m_items = new ModelItemCollection();

        public void CopySelectionFrom(Selection selection) { m_items.Clear(); if (selection != null) m_items.AddRange(selection.GetSelectedItems(null)); }
        public void CopyModelItemCollectionFrom(ModelItemCollection items) { m_items.Clear(); if (items != null) m_items.AddRange(items); }
        public void CopyModelItemCollectionFromDisplayItem(ModelItemCollection items, ModelItem displayItem) { CopyModelItemCollectionFrom(items); }
        public ModelItemCollection GetModelItemCollectionCopy() { var copy = new ModelItemCollection(); copy.AddRange(m_items); return copy; }
        public Selection GetSelectionCopy() { return new Selection(m_items); }
        public void ForceRedraw() { }
    }

    public enum LcOdpClashSelectTreesProxyCreatorEnum { Left, Right }

    public class LcOdpClashSelectTreesPropertySheetCreator
    {
        private readonly LcOdpClashSelectTreesProxy[] m_proxies = new LcOdpClashSelectTreesProxy[2];
        public LcOdpClashSelectTreesProxy Create(LcOdpClashSelectTreesProxyCreatorEnum which) { return m_proxies[(int)which] = new LcOdpClashSelectTreesProxy(); }
        public void Destroy(LcOdpClashSelectTreesProxyCreatorEnum which) { m_proxies[(int)which] = null; }
    }

    public class LcOdpClashSelectTreeCtrlCreator : LcOdpClashSelectTreesPropertySheetCreator { }
}

/*
 * Snapshot of a selection, held either as explicit model items or as selection sources (the
 * locator), plus an implicit select-all flag that starts true. FromSelection builds one from a
 * live Selection, preferring explicit items and returning null when there is nothing to keep.
 * ToSelection and ToSelections turn it back, using the locator when it qualifies and falling back
 * to the items. Equals compares the two collections element by element in order and ignores the
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Roamer.UI
{
    public class SelectionInfo
    {
        private ModelItemCollection m_selection; // selection may be null
        private SelectionSourceCollection m_locator; // it may be null
        /// <summary>
        /// Changed only through SetImpliticSelectAll. It decides whether a locator whose first
        /// source prints as an empty string is still used by ToSelection and ToSelections.
        /// </summary>
        private bool m_implict_select_all;

        public ModelItemCollection Selection
        {
            get { return m_selection; }
            set { m_selection = value; }
        }

        public SelectionSourceCollection Locator
        {
            get { return m_locator; }
            set { m_locator = value; }
        }

        public SelectionInfo()
        {
            m_implict_select_all = true;
        }


        /* public method */
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals(object o)
        {
            try {
                SelectionInfo selectionInfo = o as SelectionInfo;
                if (null == selectionInfo) {
                    return false;
                }
                // Covers both sides being null, and whatever equality the collections themselves
                // define, before falling back to comparing elements.
                if (object.Equals(m_selection, selectionInfo.m_selection) &&
                    object.Equals(m_locator, selectionInfo.m_locator)) {
                     return true;
                }
                // If either collection is null on exactly one side, the snapshots are unequal;
                // after this, each pair is either both null or both set.
                if (((null == m_selection) != (null == selectionInfo.m_selection)) || ((null == m_locator) != (null == selectionInfo.m_locator))) {
                    return false;
                }
                // SequenceEqual is order-sensitive: items [A, B] compared with [B, A] are unequal.
                if (m_selection != null && selectionInfo.m_selection != null &&
                    !Enumerable.SequenceEqual<ModelItem>((IEnumerable<ModelItem>)m_selection, (IEnumerable<ModelItem>)selectionInfo.m_selection)) {
                    return false;
                }
                if (m_locator != null && selectionInfo.m_locator != null &&
                    !Enumerable.SequenceEqual((IEnumerable<SelectionSource>)m_locator, (IEnumerable<SelectionSource>)selectionInfo.m_locator)) {
                    return false;
                }
                return true;
                }
            finally {
                GC.KeepAlive(this);
                }
        }

        // Create the item from the selection
        public static SelectionInfo FromSelection(Selection s)
        {
            SelectionInfo selectionInfo;
            selectionInfo = new SelectionInfo();
            if (s.IsClear)
                return (SelectionInfo)null;
            // Explicit items win; the locator is not stored even when the selection also has
            // sources.
            if (s.HasExplicitSelection) {
                selectionInfo.m_selection = new ModelItemCollection(s.ExplicitSelection);
                return selectionInfo;
            }
            if (!s.HasSelectionSources)
                return (SelectionInfo)null;
            selectionInfo.m_locator = new SelectionSourceCollection(s.SelectionSources);
            return selectionInfo;
        }

        // Fill a Selection object with item's value
        public Selection ToSelection()
        {
            Selection sel = new Selection();
            ToSelection(sel);
            return sel;
        }

        // Fill a Selection object with item's value
        public void ToSelection(Selection sel)
        {
            // The locator is used when it has at least one source and either the flag is set or
            // its first source has a non-empty string form. Example: with the flag false, a first
            // source that prints empty and two items, the two items are copied; with no items
            // either, the whole model is selected.
            if (m_locator != null && Enumerable.Any<SelectionSource>((IEnumerable<SelectionSource>)m_locator) &&
                (m_implict_select_all || !string.IsNullOrEmpty(m_locator[0].ToString())))
                sel.CopyFrom(m_locator);
            else if (m_selection != null && Enumerable.Any<ModelItem>((IEnumerable<ModelItem>)m_selection))
                sel.CopyFrom(m_selection);
            else
                sel.SelectAll();
        }

        // Fills a new list of Selection objects from the item, each object only having one item at most.
        public IEnumerable<Selection> ToSelections()
        {
            List<Selection> selections = new List<Selection>();
            // Same choice as ToSelection, but an empty snapshot yields an empty list here, whereas
            // ToSelection selects everything.
            if (m_locator != null && Enumerable.Any<SelectionSource>((IEnumerable<SelectionSource>)m_locator) &&
                (m_implict_select_all || !string.IsNullOrEmpty(m_locator[0].ToString())))
            {
                // Results follow the locator's enumeration order, one entry per source; no items
                // are added once the locator is chosen.
                foreach (SelectionSource selectionSource in m_locator)
                {
                    SelectionSourceCollection sources = new SelectionSourceCollection();
                    sources.Add(selectionSource);
                    selections.Add(new Selection(sources));
                }
            }
            else if (m_selection != null && Enumerable.Any<ModelItem>((IEnumerable<ModelItem>)m_selection))
            {
                foreach (ModelItem modelItem in m_selection)
                {
                    ModelItemCollection items = new ModelItemCollection();
                    items.Add(modelItem);
                    selections.Add(new Selection(items));
                }
            }
            GC.KeepAlive(this);
            return (IEnumerable<Selection>)selections;
        }

        /* internal method */
        internal void SetImpliticSelectAll([MarshalAs(UnmanagedType.U1)] bool val)
        {
            m_implict_select_all = val;
        }
    }
}

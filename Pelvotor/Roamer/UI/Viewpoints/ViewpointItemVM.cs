/*
 * Supplies the viewpoint-specific behaviour for a generic saved-item representation, which it is
 * attached to through Connect. Connect must run before any member that uses m_item. Tree edits
 * such as move, rename and replace go to the main document's saved viewpoints collection.
 * EditFromResolvedSavedItem refreshes the animation flags and the override flags from the resolved
 * item, and the override flags raise PropertyChanged only when their value changes. Select makes
 * the item current and, inside an animation, moves the animation's key frame to this viewpoint's
 * position in a flattened list of the animation's viewpoints.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Roamer.Interop;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Autodesk.Pelvotor.Roamer.UI.Viewpoints
{
    //
    // This class is to support data binding over the SavedViewpoint class in Pelvotor
    //
    public class ViewpointItemVM : ISavedItemVMImpl, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised only for the two override flags; IsAnimation and IsInAnimation change without
        /// notice.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        public bool IsInAnimation { get; private set; }
        public bool IsAnimation { get; private set; }
        public bool HasVisibilityOverrides
        {
            get { return m_vis_ovrds; }
            private set
            {
                if (m_vis_ovrds != value)
                {
                    m_vis_ovrds = value;
                    // The handler is copied to a local so it cannot become null between the check
                    // and the call.
                    var del = PropertyChanged;
                    if (del != null)
                    {
                        del(this, new PropertyChangedEventArgs("HasVisibilityOverrides"));
                    }
                }
            }
        }
        public bool HasAppearanceOverrides
        {
            get { return m_mat_ovrds; }
            private set
            {
                if (m_mat_ovrds != value)
                {
                    m_mat_ovrds = value;
                    var del = PropertyChanged;
                    if (del != null)
                    {
                        del(this, new PropertyChangedEventArgs("HasAppearanceOverrides"));
                    }
                }
            }
        }
        public ViewpointItemVM()
        { }
        void ISavedItemVMImpl.Connect(SavedItemVM item)
        {
            // Yields null if the item is not a SavedItemRep of this type, which makes later uses
            // of m_item fail.
            m_item = item as SavedItemRep<ViewpointItemVM>;
        }
        void ISavedItemVMImpl.PreDispose()
        {
        }
        void ISavedItemVMImpl.MoveItem(GroupItem oldParent, int oldIndex, GroupItem newParent, int newIndex)
        {
            Application.MainDocument.SavedViewpoints.Move(oldParent, oldIndex, newParent, newIndex);
        }
        void ISavedItemVMImpl.EditDisplayName(SavedItem item, string name)
        {
            Application.MainDocument.SavedViewpoints.EditDisplayName(item, name);
        }
        void ISavedItemVMImpl.EditFromResolvedSavedItem(bool identity_changed, bool full_change)
        {
            // A group records whether it is itself an animation, and a leaf records whether its
            // parent is one; each call updates only one of the two flags.
            if (m_item.IsGroup)
            {
                IsAnimation = m_item.ResolvedSavedItem is SavedViewpointAnimation;
            }
            else
            {
                IsInAnimation = m_item.ResolvedSavedItem.Parent is SavedViewpointAnimation;
            }
            // For items that are not viewpoints, such as groups, the override flags keep their
            // previous values.
            SavedViewpoint vp = m_item.ResolvedSavedItem as SavedViewpoint;
            if (vp != null)
            {
                HasVisibilityOverrides = vp.ContainsVisibilityOverrides;
                HasAppearanceOverrides = vp.ContainsAppearanceOverrides;
            }
        }
        private SavedItemRep<ViewpointItemVM> m_item;
        private bool m_vis_ovrds;
        private bool m_mat_ovrds;

        //
        // Exported public interface
        //
        public void Select()
        {
            var m = Application.MainDocument.SavedViewpoints;

            // Clearing first makes the next assignment go from null to the item, even when this
            // viewpoint was already current.
            m.CurrentSavedViewpoint = null;
            m.CurrentSavedViewpoint = m_item.ResolvedSavedItem;
            if (IsInAnimation)
            {
                // The parent representation's Impl is the view-model of the enclosing animation.
                var anim = ((SavedItemRep<ViewpointItemVM>)m_item.GetParent())?.Impl;
                // The key frame is not moved while the tree's update-propagation suppression is
                // locked.
                if (anim != null &&
                    !anim.m_item.TreeVM.SuppressPropagateUpdate.IsLocked)
                {
                    // The position is taken in flattened order: for an animation with A, subgroup
                    // {B, C}, then D, viewpoint C has index 2.
                    int index = anim.FlattenAnimationViews().IndexOf(m_item);
                    if (index >= 0)
                    {
                        Animation.SetCurrentKeyFrame(
                            anim.m_item.ResolvedSavedItem as SavedViewpointAnimation,
                            m_item.ResolvedSavedItem as SavedViewpoint, index);
                    }
                }
            }
        }
        public void Update()
        {
            var vp = m_item.ResolvedSavedItem as SavedViewpoint;
            // Builds an updated viewpoint from the document's current state, then puts it in the
            // original's place within the same parent.
            var new_vp = Roamer.Interop.Viewpoints.CreateUpdated(vp, Application.MainDocument);
            Application.MainDocument.SavedViewpoints.ReplaceWithCopy(
                vp.Parent, vp.Parent.Children.IndexOf(vp), new_vp);
        }
        public void Modify(Action<SavedItem> action)
        {
            // The action edits a copy, which then replaces the original at the same position in
            // its parent.
            var item = m_item.ResolvedSavedItem;
            var copy = item.CreateCopy();
            action.Invoke(copy);
            Application.MainDocument.SavedViewpoints.ReplaceWithCopy(
                item.Parent, item.Parent.Children.IndexOf(item), copy);
        }
        /// <summary>
        /// Returns an empty list for an item that is not a group.
        /// </summary>
        public List<SavedItemRep<ViewpointItemVM>> FlattenAnimationViews()
        {
            var vps = new List<SavedItemRep<ViewpointItemVM>>();
            if (m_item.IsGroup)
            {
                FlattenAnimationViews(m_item as SavedItemNodeVM<ViewpointItemVM>, vps);
            }
            return vps;
        }
        /// <summary>
        /// Walks depth first in child order, skipping empty subgroups and any leaf that is not a
        /// viewpoint.
        /// </summary>
        private static void FlattenAnimationViews(SavedItemNodeVM<ViewpointItemVM> vm, List<SavedItemRep<ViewpointItemVM>> vps)
        {
            foreach (var kid in vm.Children)
            {
                if (kid.IsGroup)
                {
                    var kid_group = kid as SavedItemNodeVM<ViewpointItemVM>;
                    if (kid_group.Children.Any())
                    {
                        FlattenAnimationViews(kid_group, vps);
                    }
                }
                else if (kid.ResolvedSavedItem is SavedViewpoint)
                {
                    vps.Add(kid);
                }
            }
        }
    }
} // namespace Autodesk.Pelvotor.Roamer.UI.Viewpoints

/*
 * Identifies a saved item so that a view model can find it again after the document changes. Each
 * instance holds one of three keys, chosen when it is built: a root flag, the item's Guid, or a
 * reference made by the subclass. It resolves that key through the subclass's abstract methods on
 * every read. Equality and hashing compare the resolved items while both resolve, and fall back to
 * the stored Guid and then the stored reference when they do not.
 */
using System;

namespace Autodesk.Pelvotor.Gui.Common.VM
{
    public abstract class SavedItemUID
    {
        public SavedItemUID(Autodesk.Pelvotor.Api.SavedItem item)
        {
            if (item == RootItem)
            {
                m_is_root = true;
                
                m_reference = null;
                m_guid = Guid.Empty;
                m_is_guid = false;
            }
            else if (item.Guid != Guid.Empty)
            {
                // A Guid item still tries to build a reference; if that throws, the error is
                // swallowed and m_reference stays null.
                try
                {
                    m_reference = CreateReference(item);
                }
                catch
                {

                }

                m_is_guid = true;
                m_guid = item.Guid;
                m_is_root = false;
            }
            else
            {
                m_guid = Guid.Empty;
                m_is_guid = false;
                m_is_root = false;
                
                // Here the reference is the only key. If CreateReference throws, the UID holds no
                // key, and Equals or GetHashCode throw whenever they cannot use resolved items.
                try
                {
                    m_reference = CreateReference(item);
                }
                catch
                {

                }
            }
        }

        public bool IsRoot
        {
            get
            {
                return m_is_root;
            }
        }

        public bool IsValid
        {
            get
            {
                return ResolvedSavedItem != null;
            }
        }

        public Autodesk.Pelvotor.Api.SavedItem ResolvedSavedItem
        {
            get
            {
                // Resolution runs again on every read, in the order root, Guid, reference; a Guid
                // UID never falls back to its reference.
                if (m_is_root)
                    return RootItem;
                if (m_is_guid)
                    return ResolveGuid(m_guid);
                return ResolveReference(m_reference);
            }
        }
    
        public override bool Equals(Object rhs)
        {
            // A null or non-UID argument is never equal.
            var rhs_uid = rhs as SavedItemUID;
            if ((object)rhs_uid == null)
                return false;

            var item = ResolvedSavedItem;
            var rhs_item = rhs_uid.ResolvedSavedItem;

            if (m_is_root && rhs_uid.m_is_root)
                return true;

            if (item != null && rhs_item != null)
                return item.Equals(rhs_item);

            // When either side no longer resolves, the stored keys decide: two UIDs whose item was
            // removed are still equal if both were built from the same Guid.
            if (m_guid != Guid.Empty && rhs_uid.m_guid != Guid.Empty)
                return m_guid.Equals(rhs_uid.m_guid);

            if (m_reference != null && rhs_uid.m_reference != null)
                return m_reference.Equals(rhs_uid.m_reference);

            // Reached when the items cannot be compared and the two UIDs share no stored key; this
            // throws rather than returning false.
            throw new InvalidOperationException("No valid way to Equals saved item UID found");
        }

        /// <summary>
        /// Hashes in the order Equals compares: the resolved item while it resolves, then the
        /// stored keys, so UIDs that compare equal through their resolved items hash alike. The
        /// item's hash is kept from the first time it resolves, so a stored key still finds its
        /// entry after the item is removed.
        /// </summary>
        public override int GetHashCode()
        {
            if (m_is_root)
                return RootItem.GetHashCode();

            if (m_item_hash == null)
                m_item_hash = ResolvedSavedItem?.GetHashCode();
            if (m_item_hash != null)
                return m_item_hash.Value;

            if (m_guid != Guid.Empty)
                return m_guid.GetHashCode();

            if (m_reference != null)
                return m_reference.GetHashCode();

            throw new InvalidOperationException("No valid way to hash saved item UID found");
        }

        /// <summary>
        /// Follows the same order as Equals but compares items, Guids and references with ==, and
        /// returns false instead of throwing when no key is shared.
        /// </summary>
        public static bool operator==(SavedItemUID a, SavedItemUID b)
        {
            if ((object)a == (object)b)
                return true;

            if ((object)a == null || (object)b == null)
                return false;

            var a_item = a.ResolvedSavedItem;
            var b_item = b.ResolvedSavedItem;

            if (a.m_is_root && b.m_is_root)
                return true;

            if (a_item != null && b_item != null)
                return a_item == b_item;

            if (a.m_guid != Guid.Empty && b.m_guid != Guid.Empty)
                return a.m_guid == b.m_guid;

            if (a.m_reference != null && b.m_reference != null)
                return a.m_reference == b.m_reference;

            return false;
        }

        public static bool operator!=(SavedItemUID a, SavedItemUID b)
        {
            return !(a == b);
        }

        #region Member Variables

        private readonly bool m_is_root;

        private readonly bool m_is_guid;
        private readonly Guid m_guid;

        private readonly Autodesk.Pelvotor.Api.SavedItemReference m_reference;

        /// <summary>
        /// Null until the item first resolves during GetHashCode.
        /// </summary>
        private int? m_item_hash;

        #endregion // Member Variables

        #region Abstract Methods

        public abstract Autodesk.Pelvotor.Api.SavedItemReference CreateReference(Autodesk.Pelvotor.Api.SavedItem item);
        public abstract Autodesk.Pelvotor.Api.SavedItem ResolveGuid(Guid guid);
        public abstract Autodesk.Pelvotor.Api.SavedItem ResolveReference(
            Autodesk.Pelvotor.Api.SavedItemReference reference);

        public abstract Autodesk.Pelvotor.Api.SavedItem RootItem { get; }

        #endregion // Abstract Methods
    }
}

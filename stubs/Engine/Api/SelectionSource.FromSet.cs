// Host API stand-in: Autodesk.Pelvotor.Api.SelectionSource (partial): a source made from a selection set
// (the set it stands for, the items it selects in a document) and the root of its locator.
namespace Autodesk.Pelvotor.Api
{
    public partial class SelectionSource
    {
        internal SelectionSource(SavedItem set)
            : this(set?.DisplayName)
        {
            Set = set;
        }

        internal SavedItem Set { get; private set; }

        public ModelItemCollection TryGetSelectedItems(Document document)
        {
            var set = Set as SelectionSet;
            if (set == null)
                return new ModelItemCollection();
            return set.HasSearch ? set.Search.FindAll(document) : set.GetSelectedItems(document);
        }

        /// <summary>The first part of the locator ("root/…"), or empty.</summary>
        public string GetRoot()
        {
            string text = ToString();
            int slash = text.IndexOf('/');
            return Set != null ? string.Empty : (slash < 0 ? text : text.Substring(0, slash));
        }

        public override bool Equals(object obj)
        {
            var other = obj as SelectionSource;
            if (other == null)
                return false;
            if (Set != null || other.Set != null)
                return Set != null && other.Set != null && Set.Guid == other.Set.Guid;
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return Set != null ? Set.Guid.GetHashCode() : base.GetHashCode();
        }
    }
}

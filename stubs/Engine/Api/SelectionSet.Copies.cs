// Host API stand-in: Autodesk.Pelvotor.Api.SelectionSet (partial): a new empty set, a set taking a search
// or items, and a copy that keeps its items or search.
namespace Autodesk.Pelvotor.Api
{
    public partial class SelectionSet
    {
        public SelectionSet()
            : this(new ModelItemCollection())
        {
        }

        /// <summary>The set becomes a search set over a copy of the search.</summary>
        public void CopyFrom(Search search)
        {
            ExplicitModelItems.Clear();
            HasSearch = true;
            Search = search?.CreateCopy() ?? new Search();
        }

        /// <summary>The set becomes a set of these items.</summary>
        public void CopyFrom(ModelItemCollection items)
        {
            HasSearch = false;
            Search = null;
            ExplicitModelItems.Clear();
            ExplicitModelItems.AddRange(items);
        }

        public override SavedItem CreateCopy()
        {
            var copy = (SelectionSet)base.CreateCopy();
            if (HasSearch)
                copy.CopyFrom(Search);
            else
                copy.CopyFrom(ExplicitModelItems);
            return copy;
        }
    }
}

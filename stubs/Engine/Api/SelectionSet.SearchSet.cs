// Host API stand-in: Autodesk.Pelvotor.Api.SelectionSet (partial): a search set.
namespace Autodesk.Pelvotor.Api
{
    public partial class SelectionSet
    {
        public SelectionSet(Search search)
            : this(new ModelItemCollection())
        {
            HasSearch = true;
            Search = search.CreateCopy();
        }

        public Search Search { get { return Side.Search; } private set { Side.Search = value; } }
    }
}

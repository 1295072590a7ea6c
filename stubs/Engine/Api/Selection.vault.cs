// Engine stand-in: Autodesk.Pelvotor.Api.Selection.Add, one more item chosen explicitly.
namespace Autodesk.Pelvotor.Api
{
    public partial class Selection
    {
        /// <summary>Adds the item to the explicit selection (an item already chosen is not added twice).</summary>
        public void Add(ModelItem item)
        {
            State.All = false;
            if (!State.Items.Contains(item))
                State.Items.Add(item);
        }
    }
}

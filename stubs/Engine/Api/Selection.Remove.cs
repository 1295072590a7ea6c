// Host API stand-in: taking one item out of the explicit selection (Autodesk.Pelvotor.Api.Selection,
// partial), as the selection inspector's deselect button does.
namespace Autodesk.Pelvotor.Api
{
    public partial class Selection
    {
        public void Remove(ModelItem item)
        {
            if (State.Items.Remove(item))
                RaiseChanged();
        }
    }
}

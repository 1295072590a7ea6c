// Engine stand-in: Autodesk.Pelvotor.Api.SavedItemCollection (partial): the index of the first item of a
// display name, -1 if none has it (the Animator's unique scene names).
namespace Autodesk.Pelvotor.Api
{
    public partial class SavedItemCollection
    {
        public int IndexOfDisplayName(string name)
        {
            for (int i = 0; i < Count; ++i)
            {
                if (this[i] != null && this[i].DisplayName == name)
                    return i;
            }
            return -1;
        }
    }
}

// Engine stand-in: host API SavedItemCollection members the clash grouping uses.
using System;

namespace Autodesk.Pelvotor.Api
{
    public partial class SavedItemCollection
    {
        public int IndexOfGuid(Guid guid)
        {
            for (int i = 0; i < Count; ++i)
                if (this[i].Guid == guid)
                    return i;
            return -1;
        }
    }
}

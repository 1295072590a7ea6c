// Stand-in for Prism 4's Microsoft.Practices.Prism.IActiveAware: an object that knows whether it is
// the active one (a region sets IsActive on the views it activates).
using System;

namespace Microsoft.Practices.Prism
{
    public interface IActiveAware
    {
        bool IsActive { get; set; }
        event EventHandler IsActiveChanged;
    }
}

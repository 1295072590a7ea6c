// Engine stand-in: Autodesk.Pelvotor.Api.Timeliner.TimelinerTaskCollection, the child tasks of a task
// (or the document's root tasks); a task put in it joins the group, one taken out leaves it
// (GroupChildCollection).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Api.Timeliner
{
    public class TimelinerTaskCollection : GroupChildCollection<TimelinerTask>
    {
        internal TimelinerTaskCollection(GroupItem owner)
            : base(owner, owner.Children.Cast<TimelinerTask>().ToList())
        {
        }
    }
}

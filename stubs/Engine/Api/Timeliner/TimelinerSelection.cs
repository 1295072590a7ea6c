// Engine stand-in: Autodesk.Pelvotor.Api.Timeliner.TimelinerSelection, the model items (or selection
// sets) a task is attached to, with the text the task list shows for it.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Api.Timeliner
{
    public class TimelinerSelection : Selection
    {
        public TimelinerSelection()
        {
        }

        public void CopyFrom(Search search)
        {
            Clear();
            if (search != null)
                ExplicitSelection.AddRange(search.FindAll(Application.MainDocument));
        }

        public void CopyFrom(TimelinerSelection other)
        {
            CopyFrom((Selection)other);
        }

        /// <summary>The attached items' names (the sets' names for selection sources), comma separated; empty when clear.</summary>
        public string DisplayString
        {
            get
            {
                var names = new List<string>();
                foreach (var source in SelectionSources)
                    names.Add(source.ToString());
                foreach (var item in ExplicitSelection)
                    names.Add(item.DisplayName);
                return string.Join(", ", names.Where(n => !string.IsNullOrEmpty(n)));
            }
        }

        public override bool Equals(object obj)
        {
            var other = obj as TimelinerSelection;
            if (other == null)
                return false;
            return IsSelectAll == other.IsSelectAll
                && ExplicitSelection.SequenceEqual(other.ExplicitSelection)
                && SelectionSources.SequenceEqual(other.SelectionSources);
        }

        public override int GetHashCode()
        {
            return ExplicitSelection.Count ^ SelectionSources.Count;
        }
    }
}

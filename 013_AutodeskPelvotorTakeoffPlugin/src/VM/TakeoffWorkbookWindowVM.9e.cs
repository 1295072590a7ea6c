// Written from its callers (the model and virtual takeoff): the workbook selects a new takeoff's rows: an
// entity in the item view tree, and the new objects as the document's takeoff selection, which the
// objects pane follows.
#if TAKEOFF_CYCLE // in the build with the takeoff workbook cycle only (as t9c2's files; see the csproj 013 section)
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    public partial class TakeoffWorkbookWindowVM
    {
        public void SelectRowinItemViewTree(long rowID, LcTkTableEnum entity_type)
        {
            Collection<KeyValuePair<long, LcTkTableEnum>> path = new Collection<KeyValuePair<long, LcTkTableEnum>>();
            path.Add(new KeyValuePair<long, LcTkTableEnum>(rowID, entity_type));
            SelectRowsinItemViewTree(path);
        }

        public void SelectRowsinObjectViewPanel(List<long> object_ids, LcTkTableEnum parent_type, long parent_id)
        {
            TakeoffSelection selection = Autodesk.Pelvotor.Api.Application.MainDocument.GetTakeoff().CurrentSelection;
            using (TakeoffSelectionHelper.PerformEdit(selection))
            {
                selection.Objects.Clear();
                foreach (long id in object_ids)
                    selection.Objects.Add(id);
            }
        }
    }
}
#endif

/*
 * When the dialog is accepted, this replaces the main document's current takeoff selection with
 * only the chosen entity. If nothing was chosen, the selection is left as it was.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    public class WorkbookItemSelectionDialogVM : WorkbookSelectionDialogBaseVM
    {
        public override void OnDialogAccepted(object param)
        {
            if(this.SelectedAvailableEntity == null)
                return;
            TakeoffSelection selection = DocumentTakeoff.TakeoffInstance(Autodesk.Pelvotor.Api.Application.MainDocument).CurrentSelection;
            selection.BeginEdit();
            // Items, groups, step resources and steps are all emptied, so the one item ID added
            // next is all that stays selected.
            selection.Items.Clear();
            selection.ItemGroups.Clear();
            selection.StepResources.Clear();
            selection.Steps.Clear();
            selection.Items.Add(this.SelectedAvailableEntity.EntityId);
            selection.EndEdit(); 
        }
    }
}

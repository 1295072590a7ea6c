/*
 * When the dialog is accepted with an entity selected, the current takeoff selection is replaced
 * by that entity alone, as a step resource.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    using Autodesk.Pelvotor.Api.Takeoff;

    public class WorkbookResourceSelectionDialogVM : WorkbookSelectionDialogBaseVM
    {
        #region implementation
        public override void OnDialogAccepted(object param)
        {
            if (SelectedAvailableEntity == null)
            {
                return;
            }
            TakeoffSelection selection = DocumentTakeoff.TakeoffInstance(Pelvotor.Api.Application.MainDocument).CurrentSelection;
            // All six collections are cleared inside one edit so the new selection holds nothing
            // but the chosen step resource.
            selection.BeginEdit();
            selection.Resources.Clear();
            selection.ResourceGroups.Clear();
            selection.Items.Clear();
            selection.ItemGroups.Clear();
            selection.StepResources.Clear();
            selection.Steps.Clear();

            selection.StepResources.Add(SelectedAvailableEntity.EntityId);
            selection.EndEdit();  // Must end this edit transaction to trigger selection result down the calling stack.
        }
        #endregion
    }
}

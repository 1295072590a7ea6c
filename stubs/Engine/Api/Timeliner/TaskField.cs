// Engine stand-in: Autodesk.Pelvotor.Api.Timeliner.TaskField, the fields of a TimeLiner task (what a
// Gantt column shows).
namespace Autodesk.Pelvotor.Api.Timeliner
{
    public enum TaskField
    {
        IsEnabled,
        DisplayName,
        DisplayId,
        TaskStatus,
        PlannedStartDate,
        PlannedEndDate,
        ActualStartDate,
        ActualEndDate,
        SimulationTaskTypeName,
        Selection,
        MaterialCost,
        LaborCost,
        EquipmentCost,
        SubcontractorCost,
        TotalCost,
        ScriptPath,
        AnimationPath,
        AnimationBehavior,
        Comments,
        DataSourceName,
        ProgressPercent,
        User1,
        User2,
        User3,
        User4,
        User5,
        User6,
        User7,
        User8,
        User9,
        User10,
    }
}

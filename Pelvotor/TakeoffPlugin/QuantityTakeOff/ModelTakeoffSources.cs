/*
 * Holds the inputs chosen for a takeoff: the selected model items, the operation type and the
 * target takeoff, given once and read-only afterwards.
 */
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.TakeoffPlugin.QuantityTakeOff
{
  public class ModelTakeoffSources
  {
    //if selection is null, means takeoff all
    public readonly ModelItemCollection SelectionSet;

    public ModelTakeoffSources(ModelItemCollection selection, ModelTakeoffOperationType opType,
      bool isGroupTarget, long? targetTakeoffID, string targetTakeoffName, string caption)
    {
      SelectionSet = selection;
      OperationType = opType;
      IsGroupTarget = isGroupTarget;
      TargetTakeoffID = targetTakeoffID;
      TargetTakeoffName = targetTakeoffName;
      Caption = caption;
    }

    public ModelTakeoffOperationType OperationType { get; private set; }

    /// <summary>
    /// These initial values are replaced by the constructor, which sets every property from its
    /// arguments.
    /// </summary>
    public bool IsGroupTarget { get; private set; } = false;

    public long? TargetTakeoffID { get; private set; } = null;

    public string TargetTakeoffName { get; private set; } = null;

    public string Caption { get; private set; }
  }
}

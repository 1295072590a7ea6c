/*
 * Carries the state of one takeoff pass: connection, command, parent target and the gathered model
 * items, seeded from ModelTakeoffSources and then copied into new contexts that keep the same item
 * collection.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;

namespace Autodesk.Pelvotor.TakeoffPlugin.QuantityTakeOff
{
  internal class ModelTakeoffContext
  {
    public ModelTakeoffContext(ModelTakeoffSources sources)
    {
      Connection = null;
      UpdateWBSCmd = null;

      IgnoreExistingObjects = null;
      CurrentParentId = sources.TargetTakeoffID;
      CurrentParentIsGroup = sources.IsGroupTarget;

      ModelItems = new ModelItemCollection();
    }

    /// <summary>
    /// Copies every field, so a copy can change CurrentParentId or CurrentParentIsGroup without
    /// touching the original, while ModelItems is taken over from the source context rather than
    /// recreated.
    /// </summary>
    public ModelTakeoffContext(ModelTakeoffContext context)
    {
      Connection = context.Connection;
      UpdateWBSCmd = context.UpdateWBSCmd;

      IgnoreExistingObjects = context.IgnoreExistingObjects;
      CurrentParentId = context.CurrentParentId;
      CurrentParentIsGroup = context.CurrentParentIsGroup;

      ModelItems = context.ModelItems;
    }

    public PelvotorConnection Connection { get; set; }

    public PelvotorCommand UpdateWBSCmd { get; set; }

    public bool? IgnoreExistingObjects { get; set; }

    public long? CurrentParentId { get; set; }

    public bool CurrentParentIsGroup { get; set; }

    public ModelItemCollection ModelItems { get; private set; }
  }
}

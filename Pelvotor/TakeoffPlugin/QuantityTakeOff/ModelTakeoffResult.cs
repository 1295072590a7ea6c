/*
 * Collects what a takeoff run produced: ids of new groups, items and objects, item child counts, a
 * count of items not taken off and a cancel flag.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.TakeoffPlugin.QuantityTakeOff
{
  public class ModelTakeoffResult
  {
    public ModelTakeoffResult()
    {
      IsCanceled = false;

      NotTakeoffCount = 0;

      NewGroupIDs = new List<long>();
      NewItemIDs = new Dictionary<ModelItemPathIdWrapper, long>();
      NewItemsChildCount = new Dictionary<long, long>();
      NewObjectIDs = new List<long>();
    }

    public bool IsCanceled { get; set; }

    public int NotTakeoffCount { get; private set; }

    public List<long> NewGroupIDs { get; private set; }

    public Dictionary<ModelItemPathIdWrapper, long> NewItemIDs { get; private set; }

    public Dictionary<long, long> NewItemsChildCount { get; private set; }

    public List<long> NewObjectIDs { get; private set; }

    /// <summary>
    /// True when at least one group, item or object id was recorded; NotTakeoffCount and
    /// NewItemsChildCount do not affect it.
    /// </summary>
    public bool IsTakenoff { get { return (NewGroupIDs.Count + NewItemIDs.Count + NewObjectIDs.Count) > 0; } }

    public void IncrementNotTakeoffCount()
    {
      NotTakeoffCount++;
    }
  }
}

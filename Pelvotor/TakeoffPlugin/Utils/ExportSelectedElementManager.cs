/*
 * Classifies item groups for exporting the current selection. Selected groups are marked Seleted,
 * and ancestors of selected items or groups are marked SeletedParent unless they already have an
 * entry. Parent links come from the relations SelectedElementBuilder holds when created, and a
 * null parent ends each upward walk.
 */
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Excel;

namespace Autodesk.Pelvotor.TakeoffPlugin.Utils
{
  public class ExportSelectedElementManager
  {
    private static DocumentTakeoff DocTakeoff
    {
      get { return Application.MainDocument.GetTakeoff(); }
    }

    /// <summary>
    /// Gets the object ids of selected groups.
    /// </summary>
    public Dictionary<long, SelectedStatus> GetSelectedGroups()
    {
      SelectedElementBuilder selectedElementBuilder = new SelectedElementBuilder();

      // Both relations map an id to its parent group id, with null for a group at the top.
      Dictionary<long, long?> selectedGroupRelation = selectedElementBuilder.SelectedGroupRelation;
      Dictionary<long, long?> selectedItemRelation = selectedElementBuilder.SelectedItemRelation;
      Dictionary<long, SelectedStatus> objectIdsStatus = new Dictionary<long, SelectedStatus>();
      // Items are handled first, so their ancestors go in as SeletedParent and the group loop
      // below can upgrade any that are themselves selected.
      foreach (long itemId in DocTakeoff.CurrentSelection.Items)
      {
        // The indexer throws if a selected item is missing from the relation loaded when the
        // builder was created.
        long? parentGroupId = selectedItemRelation[itemId];
        //add the parent groups status to SeletedParent 
        while (parentGroupId != null)
        {
          if (!objectIdsStatus.ContainsKey((long)parentGroupId))
          {
            objectIdsStatus.Add((long)parentGroupId, SelectedStatus.SeletedParent);
          }
          parentGroupId = selectedGroupRelation[(long)parentGroupId];
        }
      }

      foreach (long groupId in DocTakeoff.CurrentSelection.ItemGroups)
      {
        if (objectIdsStatus.ContainsKey(groupId))
        {
          // Only SeletedParent is upgraded, so an entry never moves from Seleted back to
          // SeletedParent. If an item sits under B under A and A is also selected, A ends up
          // Seleted and B SeletedParent.
          if (objectIdsStatus[groupId] == SelectedStatus.SeletedParent)
          {
            objectIdsStatus[groupId] = SelectedStatus.Seleted;
          }
        }
        else
        {
          objectIdsStatus.Add(groupId, SelectedStatus.Seleted);
        }
        long? parentGroupId = selectedGroupRelation[groupId];
        while (parentGroupId != null)
        {
          // Ancestors that already have an entry keep their status, so a selected ancestor stays
          // Seleted.
          if (!objectIdsStatus.ContainsKey((long)parentGroupId))
          {
            objectIdsStatus.Add((long)parentGroupId, SelectedStatus.SeletedParent);
          }
          parentGroupId = selectedGroupRelation[(long)parentGroupId];
        }
      }
      // The keys are group ids from the relations and the values hold each group's selection
      // status.
      return objectIdsStatus;
    }
  }
}

/*
 * Maps a takeoff table kind to the matching per-table selection on a TakeoffSelection, and
 * brackets BeginEdit and EndEdit in a disposable object. Both are extension methods, so callers
 * write selection.GetTableSelection(table) or using (selection.PerformEdit()) { ... }.
 */
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using System;

namespace Autodesk.Pelvotor.TakeoffPlugin.Utils
{
  public static class TakeoffSelectionHelper
  {
    // Helper method for ease of checking/updating selections based on a row's LcTkTableEnum
    public static TakeoffTableSelection GetTableSelection(this TakeoffSelection takeoffSelection, LcTkTableEnum table)
    {
      // Stays null for any table not listed below, so callers must check for null before using the
      // result.
      TakeoffTableSelection selection = null;

      // Covers nine tables, unlike the three-table mapping in SelectTakeoffs.
      switch (table)
      {
        case LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE:
          selection = takeoffSelection.ObjectResources;
          break;
        case LcTkTableEnum.LCTKTABLE_OBJECT_STEP:
          selection = takeoffSelection.ObjectSteps;
          break;
        case LcTkTableEnum.eOBJECTS:
          selection = takeoffSelection.Objects;
          break;
        case LcTkTableEnum.LcTkTableStep:
          selection = takeoffSelection.Steps;
          break;
        case LcTkTableEnum.eITEMS:
          selection = takeoffSelection.Items;
          break;
        case LcTkTableEnum.eITEM_GROUPS:
          selection = takeoffSelection.ItemGroups;
          break;
        case LcTkTableEnum.StepResource:
          selection = takeoffSelection.StepResources;
          break;
        case LcTkTableEnum.eRESOURCES:
          selection = takeoffSelection.Resources;
          break;
        case LcTkTableEnum.eRESOURCE_GROUPS:
          selection = takeoffSelection.ResourceGroups;
          break;
      }

      return selection;
    }

    /// <summary>
    /// Wraps BeginEdit and EndEdit so that a using block always closes the edit, even when an
    /// exception is thrown.
    /// </summary>
    public static IDisposable PerformEdit(this TakeoffSelection takeoffSelection)
    {
      // BeginEdit runs here in the constructor. EndEdit runs only when the returned object is
      // disposed, so calling this without disposing leaves the edit open.
      return new PerformingEdit(takeoffSelection);
    }

    class PerformingEdit : IDisposable
    {
      TakeoffSelection m_takeoffSelection = null;
      public PerformingEdit(TakeoffSelection takeoffSelection)
      {
        m_takeoffSelection = takeoffSelection;
        m_takeoffSelection.BeginEdit();
      }
      public void Dispose()
      {
        // There is no guard here, so disposing twice calls EndEdit twice.
        m_takeoffSelection.EndEdit();
      }
    }

  }

}

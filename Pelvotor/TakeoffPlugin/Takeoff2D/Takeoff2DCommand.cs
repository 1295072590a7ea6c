/*
 * Base class for 2D takeoff commands. It holds the tool handle and markup manager that subclasses
 * use, supplies default EndCommand and render hooks, compares doubles relatively, and can make one
 * item the sole selection.
 */
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
  public class Takeoff2DCommand 
  {
    protected Takeoff2DToolHandle m_handle;
    protected TakeoffMarkupManager m_manager;

    /// <summary>The relative tolerance within which two 2D coordinates are one point.</summary>
    public const double TAKEOFF_TWO_DIMENSION_TOL = 1e-9;

    public static bool AlmostEqualRelative(double first, double second, double maxRelDiff = 1e-9)
    {
      // Calculate the difference.
      var diff = Math.Abs(first - second);
      first = Math.Abs(first);
      second = Math.Abs(second);
      // Find the largest
      var largest = (second > first) ? second : first;

      // The tolerance scales with the larger magnitude: 1000 and 1000.0000005 differ by 5e-7,
      // which is within 1000 × 1e-9 = 1e-6, so they match. A non-zero value never matches 0.
      return (diff <= largest * maxRelDiff);
    }

    /// <summary>
    /// Every base GetRenderMarkups call returns this same static list, so callers must not add to
    /// it.
    /// </summary>
    private static List<Takeoff2DMarkup> Empty = new List<Takeoff2DMarkup>();
    public Takeoff2DCommand(Takeoff2DToolHandle handle, TakeoffMarkupManager manager)
    {
      m_handle = handle;
      m_manager = manager;
    }

    public void SelectItem(long itemId)
    {
      Autodesk.Pelvotor.Api.Takeoff.TakeoffSelection currentSelection = Autodesk.Pelvotor.Api.Takeoff.DocumentExtensions.GetTakeoff(Application.MainDocument).CurrentSelection;
      using(TakeoffSelectionHelper.PerformEdit(currentSelection))
      {
        // All selection categories are cleared inside the edit scope, so the given item ends up as
        // the only selection.
        currentSelection.ItemGroups.Clear();
        currentSelection.Items.Clear();
        currentSelection.Steps.Clear();
        currentSelection.StepResources.Clear();
        currentSelection.Items.Add(itemId);
      }
    }

    public virtual bool EndCommand(bool complete)
    {
      return false;
    }

    public virtual List<Takeoff2DMarkup> GetRenderMarkups()
    {
      return Empty;
    }

    public virtual Takeoff2DMarkup GetRenderMarkup()
    {
      return null;
    }
  }
}

/*
 * Declares the Prism aggregator events used across the clash UI; each class only fixes a payload
 * type, and publishers and subscribers reach an event by its type through
 * IEventAggregator.GetEvent.
 */
using Microsoft.Practices.Prism.Events;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Clash
{
  public class DockPaneVisibilityChange : CompositePresentationEvent<bool> { }
  public class DockPaneActivityChange : CompositePresentationEvent<bool> { }  

  public class EndCellEdit : CompositePresentationEvent<string> { }

  public class ExpandCurrentItem: CompositePresentationEvent<object> { }
  public class FilteringModeChanged : CompositePresentationEvent<object> { }
  public class ForceCancelEdit : CompositePresentationEvent<bool> { }
  public class ForceIntoView : CompositePresentationEvent<ClashIssueVM> { }
  public class ForceSelectionEvent : CompositePresentationEvent<IEnumerable<ClashIssueVM>> { }
  public class ForceDeselectionEvent : CompositePresentationEvent<IEnumerable<ClashIssueVM>> { }
  public class ForceNodeRefresh : CompositePresentationEvent<bool> { }
  /// <summary>
  /// DisplayOptionsVM subscribes only to re-raise its colour properties and ignores the payload.
  /// </summary>
  public class GlobalPropsChanged : CompositePresentationEvent<bool?> {}
}

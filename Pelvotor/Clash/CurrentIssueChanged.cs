using System;
using Microsoft.Practices.Prism.Events;

namespace Autodesk.Pelvotor.Clash {
  /// <summary>
  /// Event published when the current issue changes.
  /// </summary>
  public class CurrentIssueChanged : CompositePresentationEvent<CurrentIssueChangedArgs> { }

  /// <summary>
  /// Carries the details of a current issue change.
  /// </summary>
  public class CurrentIssueChangedArgs : EventArgs {
    /// <summary>
    /// ClearFilter starts false and must be set after construction when the filter should be
    /// cleared.
    /// </summary>
    public CurrentIssueChangedArgs(ClashIssueVM issue) {
      NewIssue = issue;
    }

    /// <summary>
    /// Gets the newly current issue.
    /// </summary>
    public ClashIssueVM NewIssue { get; private set; }

    /// <summary>
    /// Gets or sets a boolean value indicating whether the filter is to be cleared.
    /// </summary>
    public bool ClearFilter { get; set; }
  }
}

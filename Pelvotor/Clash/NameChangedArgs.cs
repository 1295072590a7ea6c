using System;

namespace Autodesk.Pelvotor.Clash {
  /// <summary>
  /// Carries the details of an item rename.
  /// </summary>
  public class NameChangedArgs : EventArgs {
    /// <summary>
    /// Describes one rename with the item and its names before and after the change.
    /// </summary>
    public NameChangedArgs(object item, string oldName, string newName) {
      Item = item;
      OldName = oldName;
      NewName = newName;
    }

    /// <summary>
    /// Gets or sets the renamed item.
    /// </summary>
    public object Item { get; set; }

    /// <summary>
    /// Gets or sets the name before the change.
    /// </summary>
    public string OldName { get; set; }

    /// <summary>
    /// Gets or sets the name after the change.
    /// </summary>
    public string NewName { get; set; }
  }
}

using System;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Command
{
  /// <summary>
  /// Event information to send to event handlers which are notifying of changes to the combobox
  /// tree.
  /// </summary>

  public class TreeComboCommandEventArgs : EventArgs
  {
    /// <summary>
    /// Initialize a new instance of the TreeComboCommandEventArgs class.
    /// </summary>

    public TreeComboCommandEventArgs()
    {
    }

    /// <summary>
    /// Initialize a new instance of the TreeComboCommandEventArgs class.
    /// </summary>
    ///
    /// <param name="newValue">   New node. </param>

    public TreeComboCommandEventArgs(ITreeIterator newValue)
    {
      // NewValue may be null, and the parameterless constructor also leaves it null; handlers
      // should allow for that.
      NewValue = newValue;
    }

    /// <summary>
    /// Gets or sets the new tree node selection.
    /// </summary>
    /// 
    /// <value>   New node. </value>

    public ITreeIterator NewValue { get; set; }
  }
}

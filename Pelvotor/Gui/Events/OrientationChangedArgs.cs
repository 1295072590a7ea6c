using System;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Events
{
  /// <summary>
  /// Defines the Event argument for an orientation changed event. This is a wrapper for the
  /// enumeration field <see cref="NWOrientation" />.
  /// </summary>
  ///
  /// <remarks>Used by some of the UI elements.</remarks>
  public class OrientationChangedArgs : EventArgs
  {
    /// <summary>
    /// Stored orientation
    /// </summary>
    private NWOrientation m_orientation;

    /// <summary>
    /// Constructor, taking the new orientation
    /// </summary>
    ///
    /// <param name="newOrientation">
    /// The new orientation, as enumerated in NWOrientation.
    /// </param>
    public OrientationChangedArgs(NWOrientation newOrientation)
    {
      // Only the new orientation is carried; the old value is not recorded.
      Orientation = newOrientation;
    }

    /// <summary>
    /// Read/write access to the orientation
    /// </summary>
    public NWOrientation Orientation
    {
      get { return m_orientation; }
      // Writable; no validation of the enumeration value.
      set { m_orientation = value; }
    }
  }
}

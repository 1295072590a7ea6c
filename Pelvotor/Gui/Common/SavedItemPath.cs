using System;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Common
{
  using PelvoTor.clr;
  // ------------------------------------------------------- SavedItemPathInt

  /// <summary>
  /// A sub-class of LcUInt32Vector that stores the path to a SavedItem -
  /// as an array of indexes. I had to write this to sidestep lack of
  /// inheritence problems with writing an Operator in C#, as I was being
  /// unable to pass instances of LcUInt32Vector in C# to Op-side methods.
  /// </summary>
  public class SavedItemPathInt : LcUInt32Vector,IComparable
  {
    // ------------------------------------------------------- Constructors

    public SavedItemPathInt() {}

    /// <summary>
    /// Copies the indexes from the given vector into this new path.
    /// </summary>
    public SavedItemPathInt(LcUInt32Vector from) { SetFrom(from); }

    // ------------------------------------------------------- Diagnostics

    public override string ToString()
    {
      string ret = "";
      int num_entries = Size();
      for(int entry_no = 0; entry_no != num_entries; entry_no++)
      {
        // Indexes are joined with "->", e.g. [2, 0, 5] gives "SavedItemPathInt: 2->0->5".
        ret += ItemAt(entry_no);
        if(entry_no != num_entries-1)
          ret += "->";
      }

      return "SavedItemPathInt: "+ret;
    }

    // ------------------------------------------------------- Copying

    public SavedItemPathInt Copy()
    {
      SavedItemPathInt ret = new SavedItemPathInt();
      ret.SetFrom(this);
      return ret;
    }

    // ------------------------------------------------------- CompareTo Interface

    public Int32 CompareTo(object obj)
    {
      // The object must be an LcUInt32Vector, otherwise the cast throws InvalidCastException.
      return Compare((LcUInt32Vector)obj);
    }
  }

    public class SavedItemPath : LcOpElementItemPath
    {
        /// <summary>
        /// Adds a fixed label so the path stands out in logs.
        /// </summary>
        public override string ToString()
        {
            string path = base.GetPath();
            // Newlines become commas so the whole path prints on a single line.
            path = path.Replace('\n', ',');
            return "SavedItemPath: " + path;
        }
    } 
}

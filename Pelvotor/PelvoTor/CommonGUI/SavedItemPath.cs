using System;
using PelvoTor.clr;

namespace PelvoTor.CommonGUI
{
  // ------------------------------------------------------- SavedItemPath

  /// <summary>
  /// Compatible sub-class of LcOpElementItemPath used to allow comparison and
  /// debug of item paths from the managed side
  /// </summary>
  public class SavedItemPath : LcOpElementItemPath
  {
    public override string ToString()
    {
      string st = GetPath();
      // Newlines in the path are turned into commas so the path fits on one line.
      st = st.Replace('\n', ',');
      return "SavedItemPath: "+st;
    }
  }
}

using System;
using System.Linq.Expressions;

namespace Autodesk.Pelvotor.Clash
{
  /// <summary>
  /// Pairs a column mapping name with a visibility switch and a check for whether the column can
  /// hold data at all.
  /// </summary>
  internal abstract class ColumnVisOverride
  {
    public string Key { get; }    // this is the MappingName identifying the DataBindingName
    public bool IsVisible { get; set; }   // the switch that is bound to the the row in Visibility tab
    /// <summary>
    /// Called on demand rather than stored as a value, so validity can change after construction.
    /// </summary>
    public Func<bool> GetIsValid { get; }    // is it permanently invalid (as in CreatedTime or ApprovedDate when there are no
    // comments)?

    public ColumnVisOverride(string mappingName, Func<bool> validFunc)
    {
      Key = mappingName;
      GetIsValid = validFunc;
    }
  }

  internal class ResultsColumnVisOverride : ColumnVisOverride
  {
    public ResultsColumnVisOverride(string mappingName, Func<bool> validFunc) : base(mappingName, validFunc)
    {
      // Starts from the saved results-tab visibility of this column, which defines the results
      // options on first use.
      IsVisible = ResultsTabOptions.GetColumnVisible(Key);
    }
  }
}

/*
 * Supplies the fixed strings that name the grid's columns. Each field is set once, at type
 * initialisation, through ColumnMappingName.Build, which returns its argument unchanged. Because
 * every call passes a string explicitly, no value comes from the caller member name attribute.
 */
using System.Runtime.CompilerServices;

namespace Autodesk.Pelvotor.Clash {
  internal static class ColumnMappingName {
    /// <summary>
    /// Called without an argument, the compiler fills name with the calling member's name, so a
    /// call inside a getter named Status would return "Status"; given an argument, that argument is
    /// returned as is.
    /// </summary>
    public static string Build([CallerMemberName] string name = "") {
      return name;
    }
  }

  /// <summary>
  /// Holds the mapping names of the grid columns.
  /// </summary>
  public static class ColumnMappingNames {
    public static readonly string Name = ColumnMappingName.Build("Name");
    public static readonly string Viewpoint = ColumnMappingName.Build("Viewpoint");
    public static readonly string CommentCount = ColumnMappingName.Build("CommentCount");
    public static readonly string Status = ColumnMappingName.Build("Status");
    public static readonly string AssignedTo = ColumnMappingName.Build("AssignedTo");
    public static readonly string ApprovedTime = ColumnMappingName.Build("ApprovedTime");
    public static readonly string ApprovedBy = ColumnMappingName.Build("ApprovedBy");
    public static readonly string CreatedTime = ColumnMappingName.Build("CreatedTime");
    public static readonly string Description = ColumnMappingName.Build("Description");
    public static readonly string Distance = ColumnMappingName.Build("Distance");
    public static readonly string SimulationEndTime = ColumnMappingName.Build("SimulationEndTime");
    public static readonly string SimulationName = ColumnMappingName.Build("SimulationName");
    public static readonly string SimulationStartTime = ColumnMappingName.Build("SimulationStartTime");
    public static readonly string GridLevel = ColumnMappingName.Build("GridLevel");
    public static readonly string GridIntersection = ColumnMappingName.Build("GridIntersection");
    public static readonly string Center = ColumnMappingName.Build("Center");
    /// <summary>
    /// This value and ChildCount's differ from their field names and hold dotted paths,
    /// IssueData.Label and Children.Count, so code that matches columns must use the value, not the
    /// field name.
    /// </summary>
    public static readonly string IssueExtras = ColumnMappingName.Build("IssueData.Label");
    public static readonly string ChildCount = ColumnMappingName.Build("Children.Count");
    public static readonly string ResolvedTime = ColumnMappingName.Build("ResolvedTime");
    public static readonly string ResolvedBy = ColumnMappingName.Build("ResolvedBy");
    public static readonly string TestType = ColumnMappingName.Build("TestType");
    public static readonly string Priority = ColumnMappingName.Build("Priority");
  }
}

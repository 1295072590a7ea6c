/*
 * CompareToolSelections gathers the option flags, a linear tolerance and a detail limit chosen for
 * a comparison, and CompareTool has a public parameterless constructor that does no work.
 */
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.Interop
{
  public class CompareToolSelections
  {
    public bool compare_type;
    public bool unique_ids;
    public bool name;
    public bool properties;
    public bool path;
    public bool geometry;
    public bool tree;
    public bool overridden_material;
    public bool overridden_transform;
    public bool save_as_sets;
    public bool save_diffs;
    public bool remove_old_results;
    public bool hide_matches;
    public bool highlight_results;
    public bool ignore_filenames;
    public double linear_tolerance;
    public int max_details;
  }

  public partial class CompareTool
  {
    public CompareTool()
    {
    }
  }
}

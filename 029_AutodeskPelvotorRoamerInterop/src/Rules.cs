using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.NamedConstants.Details.DataTools;
using Autodesk.Pelvotor.NamedConstants.Details.DataTools.Filters;
using Autodesk.Pelvotor.NamedConstants.Details.DataTools.Filters.Comparisons;
using Autodesk.Pelvotor.ParameterTypes;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.Interop
{
  /// <summary>
  /// Has no members beyond the default constructor.
  /// </summary>
  public class Rules
  {
    public Rules()
    {
    }
  }
}

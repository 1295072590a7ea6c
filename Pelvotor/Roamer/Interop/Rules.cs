/*
 * Declares Rules with a public parameterless constructor that does no work.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.Interop
{
  public partial class Rules
  {
    public Rules()
    {
    }
  }
}

/*
 * Declares one method that fills a result selector and returns the outcome as a bool.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Clash
{
  public interface IResultsProvider
  {
    bool GetResults(LcClashReportResultSelector results);
  }

}

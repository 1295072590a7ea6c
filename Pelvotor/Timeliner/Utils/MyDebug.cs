/*
 * WriteLine has an empty body and carries Conditional("DEBUG"), so calls are dropped in builds
 * without that symbol and do nothing otherwise.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api.Timeliner;
using Autodesk.Pelvotor.Api.Interop.ComApi;
using Autodesk.Pelvotor.Api.Controls;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Timeliner.Utils
{
  internal class MyDebug
  {
    [System.Diagnostics.Conditional("DEBUG")]
    static public void WriteLine(string message)
    {
    }

    static bool m_debug_output;
  }
}

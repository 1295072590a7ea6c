using Autodesk.Pelvotor.Timeliner.PrimaveraP6;

using System.Web.Services.Protocols;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    /// <summary>
    /// This class derives from the Web Service Proxy.
    /// </summary>
    public class ActivityPortBinding : Primavera.Ws.P6.Activity.ActivityService
    {
    }
}

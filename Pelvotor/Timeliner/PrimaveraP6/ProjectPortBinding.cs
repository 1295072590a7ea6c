using System.Web.Services.Protocols;
using System.Xml.Serialization;

using Autodesk.Pelvotor.Timeliner.PrimaveraP6;

namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    /// <summary>
    /// This class derives from the Web Service Proxy.
    /// </summary>
    public class ProjectPortBinding : Primavera.Ws.P6.Project.ProjectService
    {
    }
}

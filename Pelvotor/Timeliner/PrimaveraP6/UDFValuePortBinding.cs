using Autodesk.Pelvotor.Timeliner.PrimaveraP6;

using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    /// <summary>
    /// This class derives from the Web Service Proxy.
    /// </summary>
    public class UDFValuePortBinding : Primavera.Ws.P6.UDFValue.UDFValueService
    {
    }
}

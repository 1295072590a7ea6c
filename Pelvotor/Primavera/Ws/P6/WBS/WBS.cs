// Client proxy of the P6 web services' WBS service (SOAP 1.1, document/literal), written on
// System.Web.Services in the form 009's callers use: the service class (the *PortBinding classes derive
// from it), its request and response types, and its completed events. The server is the P6 web services,
// or its local stand-in (stubs/P6Server) in the tests; the URL is set by the caller.
using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Primavera.Ws.P6.WBS
{
    [WebServiceBinding(Name = "WBSPortBinding", Namespace = Ns)]
    public class WBSService : SoapHttpClientProtocol
    {
        public const string Ns = "urn:p6ws:WBS";

        [SoapDocumentMethod("", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("ReadWBSResponse", Namespace = Ns)]
        public ReadWBSResponse ReadWBS([XmlElement("ReadWBS", Namespace = Ns)] ReadWBS request)
        {
            return (ReadWBSResponse)Invoke("ReadWBS", new object[] { request })[0];
        }

        public void ReadWBSAsync(ReadWBS request)
        {
            InvokeAsync("ReadWBS", new object[] { request }, arg =>
            {
                var a = (InvokeCompletedEventArgs)arg;
                ReadWBSCompleted?.Invoke(this, new ReadWBSCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
            }, null);
        }

        public event ReadWBSCompletedEventHandler ReadWBSCompleted;
    }

    /// <summary>The request: a filter (e.g. "ProjectObjectId=12") and the fields wanted.</summary>
    [XmlType(Namespace = WBSService.Ns)]
    public class ReadWBS
    {
        public string Filter { get; set; }

        [XmlElement("Field")]
        public WBSFieldType[] Field { get; set; }
    }

    [XmlType(Namespace = WBSService.Ns)]
    public class ReadWBSResponse
    {
        [XmlElement("WBS")]
        public WBS[] WBS { get; set; }
    }

    [XmlType(Namespace = WBSService.Ns)]
    public class WBS
    {
        public int ObjectId { get; set; }
        public string Name { get; set; }
        public int? ParentObjectId { get; set; }
    }

    [XmlType(Namespace = WBSService.Ns)]
    public enum WBSFieldType
    {
        ObjectId,
        Name,
        ParentObjectId,
    }

    public delegate void ReadWBSCompletedEventHandler(object sender, ReadWBSCompletedEventArgs e);

    public class ReadWBSCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] m_results;

        internal ReadWBSCompletedEventArgs(object[] results, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            m_results = results;
        }

        public WBS[] Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return ((ReadWBSResponse)m_results[0]).WBS ?? new WBS[0];
            }
        }
    }
}

// Client proxy of the P6 web services' Project service (SOAP 1.1, document/literal), written on
// System.Web.Services in the form 009's callers use: the service class (the *PortBinding classes derive
// from it), its request and response types, and its completed events. The server is the P6 web services,
// or its local stand-in (stubs/P6Server) in the tests; the URL is set by the caller.
using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Primavera.Ws.P6.Project
{
    [WebServiceBinding(Name = "ProjectPortBinding", Namespace = Ns)]
    public class ProjectService : SoapHttpClientProtocol
    {
        public const string Ns = "urn:p6ws:Project";

        [SoapDocumentMethod("", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("ReadProjectsResponse", Namespace = Ns)]
        public ReadProjectsResponse ReadProjects([XmlElement("ReadProjects", Namespace = Ns)] ReadProjects request)
        {
            return (ReadProjectsResponse)Invoke("ReadProjects", new object[] { request })[0];
        }

        public void ReadProjectsAsync(ReadProjects request)
        {
            InvokeAsync("ReadProjects", new object[] { request }, arg =>
            {
                var a = (InvokeCompletedEventArgs)arg;
                ReadProjectsCompleted?.Invoke(this, new ReadProjectsCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
            }, null);
        }

        public event ReadProjectsCompletedEventHandler ReadProjectsCompleted;
    }

    /// <summary>The request: a filter (e.g. "ProjectObjectId=12") and the fields wanted.</summary>
    [XmlType(Namespace = ProjectService.Ns)]
    public class ReadProjects
    {
        public string Filter { get; set; }

        [XmlElement("Field")]
        public ProjectFieldType[] Field { get; set; }
    }

    [XmlType(Namespace = ProjectService.Ns)]
    public class ReadProjectsResponse
    {
        [XmlElement("Project")]
        public Project[] Project { get; set; }
    }

    [XmlType(Namespace = ProjectService.Ns)]
    public class Project
    {
        public int ObjectId { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public string GUID { get; set; }
    }

    [XmlType(Namespace = ProjectService.Ns)]
    public enum ProjectFieldType
    {
        ObjectId,
        Id,
        [XmlEnum("GUID")]
        Guid,
        Name,
        ActivityId,
    }

    public delegate void ReadProjectsCompletedEventHandler(object sender, ReadProjectsCompletedEventArgs e);

    public class ReadProjectsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] m_results;

        internal ReadProjectsCompletedEventArgs(object[] results, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            m_results = results;
        }

        public Project[] Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return ((ReadProjectsResponse)m_results[0]).Project ?? new Project[0];
            }
        }
    }
}

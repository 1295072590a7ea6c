// Client proxy of the P6 web services' UDFType service (SOAP 1.1, document/literal), written on
// System.Web.Services in the form 009's callers use: the service class (the *PortBinding classes derive
// from it), its request and response types, and its completed events. The server is the P6 web services,
// or its local stand-in (stubs/P6Server) in the tests; the URL is set by the caller.
using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Primavera.Ws.P6.UDFType
{
    [WebServiceBinding(Name = "UDFTypePortBinding", Namespace = Ns)]
    public class UDFTypeService : SoapHttpClientProtocol
    {
        public const string Ns = "urn:p6ws:UDFType";

        [SoapDocumentMethod("", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("ReadUDFTypesResponse", Namespace = Ns)]
        public ReadUDFTypesResponse ReadUDFTypes([XmlElement("ReadUDFTypes", Namespace = Ns)] ReadUDFTypes request)
        {
            return (ReadUDFTypesResponse)Invoke("ReadUDFTypes", new object[] { request })[0];
        }

        public void ReadUDFTypesAsync(ReadUDFTypes request)
        {
            InvokeAsync("ReadUDFTypes", new object[] { request }, arg =>
            {
                var a = (InvokeCompletedEventArgs)arg;
                ReadUDFTypesCompleted?.Invoke(this, new ReadUDFTypesCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
            }, null);
        }

        public event ReadUDFTypesCompletedEventHandler ReadUDFTypesCompleted;
    }

    /// <summary>The request: a filter (e.g. "ProjectObjectId=12") and the fields wanted.</summary>
    [XmlType(Namespace = UDFTypeService.Ns)]
    public class ReadUDFTypes
    {
        public string Filter { get; set; }

        [XmlElement("Field")]
        public UDFTypeFieldType[] Field { get; set; }
    }

    [XmlType(Namespace = UDFTypeService.Ns)]
    public class ReadUDFTypesResponse
    {
        [XmlElement("UDFType")]
        public UDFType[] UDFType { get; set; }
    }

    [XmlType(Namespace = UDFTypeService.Ns)]
    public class UDFType
    {
        public int ObjectId { get; set; }
        public string Title { get; set; }
        public UDFTypeDataType DataType { get; set; }
    }

    [XmlType(Namespace = UDFTypeService.Ns)]
    public enum UDFTypeFieldType
    {
        ObjectId,
        Title,
        DataType,
        Id,
        AlwaysSave,
        Indicators,
    }

    /// <summary>The kind of value a user-defined field holds.</summary>
    [XmlType(Namespace = UDFTypeService.Ns)]
    public enum UDFTypeDataType
    {
        [XmlEnum("Text")]
        TEXT,
        [XmlEnum("Start Date")]
        START_DATE,
        [XmlEnum("Finish Date")]
        FINISH_DATE,
        [XmlEnum("Cost")]
        COST,
        [XmlEnum("Double")]
        DOUBLE,
        [XmlEnum("Integer")]
        INTEGER,
        [XmlEnum("Indicator")]
        INDICATOR,
        [XmlEnum("Code")]
        CODE,
    }

    public delegate void ReadUDFTypesCompletedEventHandler(object sender, ReadUDFTypesCompletedEventArgs e);

    public class ReadUDFTypesCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] m_results;

        internal ReadUDFTypesCompletedEventArgs(object[] results, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            m_results = results;
        }

        public UDFType[] Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return ((ReadUDFTypesResponse)m_results[0]).UDFType ?? new UDFType[0];
            }
        }
    }
}

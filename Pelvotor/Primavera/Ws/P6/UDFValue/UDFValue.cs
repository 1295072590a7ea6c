// Client proxy of the P6 web services' UDFValue service (SOAP 1.1, document/literal), written on
// System.Web.Services in the form 009's callers use: the service class (the *PortBinding classes derive
// from it), its request and response types, and its completed events. The server is the P6 web services,
// or its local stand-in (stubs/P6Server) in the tests; the URL is set by the caller.
using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Primavera.Ws.P6.UDFValue
{
    [WebServiceBinding(Name = "UDFValuePortBinding", Namespace = Ns)]
    public class UDFValueService : SoapHttpClientProtocol
    {
        public const string Ns = "urn:p6ws:UDFValue";

        [SoapDocumentMethod("", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("ReadUDFValuesResponse", Namespace = Ns)]
        public ReadUDFValuesResponse ReadUDFValues([XmlElement("ReadUDFValues", Namespace = Ns)] ReadUDFValues request)
        {
            return (ReadUDFValuesResponse)Invoke("ReadUDFValues", new object[] { request })[0];
        }

        public void ReadUDFValuesAsync(ReadUDFValues request)
        {
            InvokeAsync("ReadUDFValues", new object[] { request }, arg =>
            {
                var a = (InvokeCompletedEventArgs)arg;
                ReadUDFValuesCompleted?.Invoke(this, new ReadUDFValuesCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
            }, null);
        }

        public event ReadUDFValuesCompletedEventHandler ReadUDFValuesCompleted;
    }

    /// <summary>The request: a filter (e.g. "ProjectObjectId=12") and the fields wanted.</summary>
    [XmlType(Namespace = UDFValueService.Ns)]
    public class ReadUDFValues
    {
        public string Filter { get; set; }

        [XmlElement("Field")]
        public UDFValueFieldType[] Field { get; set; }
    }

    [XmlType(Namespace = UDFValueService.Ns)]
    public class ReadUDFValuesResponse
    {
        [XmlElement("UDFValue")]
        public UDFValue[] UDFValue { get; set; }
    }

    [XmlType(Namespace = UDFValueService.Ns)]
    public class UDFValue
    {
        public int ForeignObjectId { get; set; }
        public int UDFTypeObjectId { get; set; }
        public double? Cost { get; set; }
        public double? Double { get; set; }
        public int? Integer { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? FinishDate { get; set; }
        public string Text { get; set; }
    }

    [XmlType(Namespace = UDFValueService.Ns)]
    public enum UDFValueFieldType
    {
        ForeignObjectId,
        UDFTypeObjectId,
        UDFTypeTitle,
        UDFTypeSubjectArea,
        UDFCodeObjectId,
        UDFCodeValue,
        CostValue,
        DoubleValue,
        IntegerValue,
        IndicatorValue,
        StartDateValue,
        FinishDateValue,
        Text,
    }

    public delegate void ReadUDFValuesCompletedEventHandler(object sender, ReadUDFValuesCompletedEventArgs e);

    public class ReadUDFValuesCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] m_results;

        internal ReadUDFValuesCompletedEventArgs(object[] results, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            m_results = results;
        }

        public UDFValue[] Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return ((ReadUDFValuesResponse)m_results[0]).UDFValue ?? new UDFValue[0];
            }
        }
    }
}

// Client proxy of the P6 web services' Authentication service (SOAP 1.1, document/literal), written on
// System.Web.Services in the form 009's callers use: login (the session cookie comes back in the caller's
// CookieContainer), logout, the database instances, their request and response types and completed
// events. The server is the P6 web services, or its local stand-in (stubs/P6Server) in the tests.
using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Primavera.Ws.P6.Authentication
{
    [WebServiceBinding(Name = "AuthenticationServicePortBinding", Namespace = Ns)]
    public class AuthenticationService : SoapHttpClientProtocol
    {
        public const string Ns = "urn:p6ws:Authentication";

        /// <summary>
        /// An empty SOAPAction and bare style make the Login object itself the body element, in
        /// namespace Ns.
        /// </summary>
        [SoapDocumentMethod("", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("LoginResponse", Namespace = Ns)]
        public LoginResponse Login([XmlElement("Login", Namespace = Ns)] Login request)
        {
            // Rejected credentials come back as Return false. A transport or SOAP fault throws
            // instead.
            return (LoginResponse)Invoke("Login", new object[] { request })[0];
        }

        public void LoginAsync(Login request)
        {
            InvokeAsync("Login", new object[] { request }, arg =>
            {
                var a = (InvokeCompletedEventArgs)arg;
                LoginCompleted?.Invoke(this, new LoginCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
            }, null);
        }

        public event LoginCompletedEventHandler LoginCompleted;

        [SoapDocumentMethod("", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("LogoutResponse", Namespace = Ns)]
        public LogoutResponse Logout([XmlElement("Logout", Namespace = Ns)] string request)
        {
            return (LogoutResponse)Invoke("Logout", new object[] { request })[0];
        }

        public event LogoutCompletedEventHandler LogoutCompleted;

        [SoapDocumentMethod("", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElement("ReadDatabaseInstancesResponse", Namespace = Ns)]
        public ReadDatabaseInstancesResponse ReadDatabaseInstances([XmlElement("ReadDatabaseInstances", Namespace = Ns)] string request)
        {
            return (ReadDatabaseInstancesResponse)Invoke("ReadDatabaseInstances", new object[] { request })[0];
        }

        public void ReadDatabaseInstancesAsync(string request)
        {
            InvokeAsync("ReadDatabaseInstances", new object[] { request }, arg =>
            {
                var a = (InvokeCompletedEventArgs)arg;
                ReadDatabaseInstancesCompleted?.Invoke(this, new ReadDatabaseInstancesCompletedEventArgs(a.Results, a.Error, a.Cancelled, a.UserState));
            }, null);
        }

        public event ReadDatabaseInstancesCompletedEventHandler ReadDatabaseInstancesCompleted;

        /// <summary>Cancels the asynchronous call started with userState.</summary>
        public new void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }
    }

    [XmlType(Namespace = AuthenticationService.Ns)]
    public class Login
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public int DatabaseInstanceId { get; set; }
        /// <summary>
        /// The serializer writes DatabaseInstanceId only while this is true. Left false, the
        /// element is omitted rather than sent as 0.
        /// </summary>
        [XmlIgnore]
        public bool DatabaseInstanceIdSpecified { get; set; }
    }

    /// <summary>Return: whether the server accepted the user name and password.</summary>
    [XmlType(Namespace = AuthenticationService.Ns)]
    public class LoginResponse
    {
        /// <summary>
        /// The lower-case "return" is the wire name; the property name is not used by the
        /// serializer.
        /// </summary>
        [XmlElement("return")]
        public bool Return { get; set; }
    }

    [XmlType(Namespace = AuthenticationService.Ns)]
    public class LogoutResponse
    {
        [XmlElement("return")]
        public bool Return { get; set; }
    }

    [XmlType(Namespace = AuthenticationService.Ns)]
    public class ReadDatabaseInstancesResponse
    {
        [XmlElement("DatabaseInstance")]
        public ReadDatabaseInstancesResponseDatabaseInstance[] DatabaseInstance { get; set; }
    }

    [XmlType(Namespace = AuthenticationService.Ns)]
    public class ReadDatabaseInstancesResponseDatabaseInstance
    {
        public int DatabaseInstanceId { get; set; }
        public string DatabaseName { get; set; }
        public string DatabaseType { get; set; }
        public string DatabaseUrl { get; set; }
        public string DatabaseEncoding { get; set; }
    }

    public delegate void LoginCompletedEventHandler(object sender, LoginCompletedEventArgs e);

    public class LoginCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] m_results;

        internal LoginCompletedEventArgs(object[] results, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            m_results = results;
        }

        public LoginResponse Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                // Throws if the call failed or was cancelled. Otherwise the response object is
                // returned as received.
                return (LoginResponse)m_results[0];
            }
        }
    }

    public delegate void LogoutCompletedEventHandler(object sender, LogoutCompletedEventArgs e);

    public class LogoutCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Carries no result, only the error, the cancellation flag and the user state.
        /// </summary>
        internal LogoutCompletedEventArgs(Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }

    public delegate void ReadDatabaseInstancesCompletedEventHandler(object sender, ReadDatabaseInstancesCompletedEventArgs e);

    public class ReadDatabaseInstancesCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] m_results;

        internal ReadDatabaseInstancesCompletedEventArgs(object[] results, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            m_results = results;
        }

        public ReadDatabaseInstancesResponseDatabaseInstance[] Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                // An empty instance list comes back as an empty array, never null.
                return ((ReadDatabaseInstancesResponse)m_results[0]).DatabaseInstance ?? new ReadDatabaseInstancesResponseDatabaseInstance[0];
            }
        }
    }
}

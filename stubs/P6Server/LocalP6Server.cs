// Stand-in for the Primavera P6 web services (the server, which can't be had here): a small local HTTP
// server on 127.0.0.1, at a port the caller chooses, that answers the SOAP calls 009's proxies make
// (/p6ws/services/<Name>Service: Login, Logout, ReadDatabaseInstances, ReadProjects, ReadWBS, ReadActivities,
// ReadUDFTypes, ReadUDFValues) from the records it is given. A login with the user name and password it
// was given gets a session cookie; the reads need that cookie (else a SOAP fault), a wrong password gets
// "false". A read returns the records of its kind that match the filter ("Field=Value" or
// "Field='Value'"), with all their fields. Compiled into the tests; Program.cs makes it a program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace P6Server
{
    /// <summary>
    /// Answers SOAP calls on a background thread from an HttpListener, serving each read from the
    /// records added under its kind and guarding most reads with session cookies that Login hands
    /// out; records, sessions and Calls are locked because that thread shares them with the caller.
    /// </summary>
    public sealed class LocalP6Server : IDisposable
    {
        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly Dictionary<string, string> s_kinds = new Dictionary<string, string>
        {
            { "ReadDatabaseInstances", "DatabaseInstance" }, { "ReadProjects", "Project" }, { "ReadWBS", "WBS" },
            { "ReadActivities", "Activity" }, { "ReadUDFTypes", "UDFType" }, { "ReadUDFValues", "UDFValue" },
        };

        private readonly HttpListener m_listener = new HttpListener();
        private readonly Thread m_thread;
        private readonly string m_userName;
        private readonly string m_password;
        private readonly List<KeyValuePair<string, Dictionary<string, string>>> m_records = new List<KeyValuePair<string, Dictionary<string, string>>>();
        private readonly HashSet<string> m_sessions = new HashSet<string>();

        public LocalP6Server(int port, string userName, string password)
        {
            m_userName = userName;
            m_password = password;
            m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            m_listener.Start();
            m_thread = new Thread(Serve) { IsBackground = true };
            m_thread.Start();
        }

        /// <summary>The calls answered, by operation name, in order.</summary>
        public List<string> Calls { get; } = new List<string>();

        /// <summary>Adds a record of a kind (DatabaseInstance, Project, WBS, Activity, UDFType, UDFValue); its fields are the
        /// public properties of values (dates as xsd:dateTime).</summary>
        public void Add(string kind, object values)
        {
            var fields = new Dictionary<string, string>();
            foreach (var property in values.GetType().GetProperties())
            {
                object value = property.GetValue(values, null);
                fields[property.Name] = value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture)
                    : value is bool ? value.ToString().ToLowerInvariant() : Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            Add(kind, fields);
        }

        /// <summary>Adds a record of a kind with its fields as text (dates as xsd:dateTime).</summary>
        public void Add(string kind, Dictionary<string, string> fields)
        {
            lock (m_records)
                m_records.Add(new KeyValuePair<string, Dictionary<string, string>>(kind, fields));
        }

        private void Serve()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    Write(context.Response, 500, Fault(e.Message));
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            XDocument request;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                request = XDocument.Parse(reader.ReadToEnd());
            XElement call = request.Root.Element(XName.Get("Body", SoapNs)).Elements().First();
            string op = call.Name.LocalName;
            string ns = call.Name.NamespaceName;
            lock (Calls)
                Calls.Add(op);

            Cookie cookie = context.Request.Cookies["JSESSIONID"];
            bool inSession;
            lock (m_sessions)
                inSession = cookie != null && m_sessions.Contains(cookie.Value);

            var body = new StringBuilder();
            if (op == "Login")
            {
                bool accepted = Value(call, "UserName") == m_userName && Value(call, "Password") == m_password;
                if (accepted)
                {
                    string session = Guid.NewGuid().ToString("N");
                    lock (m_sessions)
                        m_sessions.Add(session);
                    context.Response.AppendHeader("Set-Cookie", "JSESSIONID=" + session + "; Path=/");
                }
                body.Append("<return>").Append(accepted ? "true" : "false").Append("</return>");
            }
            else if (op == "Logout")
            {
                if (cookie != null)
                    lock (m_sessions)
                        m_sessions.Remove(cookie.Value);
                body.Append("<return>true</return>");
            }
            else if (s_kinds.ContainsKey(op))
            {
                if (op != "ReadDatabaseInstances" && !inSession)
                {
                    Write(context.Response, 500, Fault("Not logged in"));
                    return;
                }
                string kind = s_kinds[op];
                Func<Dictionary<string, string>, bool> match = Filter(Value(call, "Filter"));
                lock (m_records)
                {
                    foreach (var record in m_records.Where(r => r.Key == kind && match(r.Value)))
                    {
                        body.Append('<').Append(kind).Append('>');
                        // Every field of a matching record is returned, unlike P6, which returns
                        // only the fields the request names.
                        foreach (var field in record.Value)
                            body.Append('<').Append(field.Key).Append('>').Append(SecurityElement.Escape(field.Value)).Append("</").Append(field.Key).Append('>');
                        body.Append("</").Append(kind).Append('>');
                    }
                }
            }
            else
            {
                Write(context.Response, 500, Fault("Unknown operation " + op));
                return;
            }
            Write(context.Response, 200, "<" + op + "Response xmlns=\"" + ns + "\">" + body + "</" + op + "Response>");
        }

        private static string Value(XElement call, string name)
        {
            XElement element = call.Elements().FirstOrDefault(e => e.Name.LocalName == name);
            return element == null ? null : element.Value;
        }

        private static Func<Dictionary<string, string>, bool> Filter(string filter)
        {
            if (string.IsNullOrEmpty(filter))
                return r => true;
            // Only a single Field=Value equality is understood here, unlike P6, whose filters are
            // SQL-style where clauses that can join conditions with and/or.
            string[] parts = filter.Split(new[] { '=' }, 2);
            string field = parts[0].Trim();
            string value = parts[1].Trim().Trim('\'');
            return r => r.ContainsKey(field) && r[field] == value;
        }

        private static string Fault(string message)
        {
            return "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>" + SecurityElement.Escape(message) + "</faultstring></soap:Fault>";
        }

        private static void Write(HttpListenerResponse response, int status, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + SoapNs + "\"><soap:Body>"
                + body + "</soap:Body></soap:Envelope>");
            response.StatusCode = status;
            response.ContentType = "text/xml; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.OutputStream.Close();
        }

        public void Dispose()
        {
            m_listener.Stop();
            m_listener.Close();
        }
    }
}

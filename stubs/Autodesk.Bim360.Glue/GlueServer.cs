// Stand-in for the BIM 360 Glue REST server, for the calls the program makes over HTTP itself rather
// than through the client (008's view_delete, 015's client info): a small local server on 127.0.0.1
// answering from GlueStore (a GET by path from GlueStore.Resources). Start(port) serves and points
// GlueStore.BaseUrl (the clients' mURLBase) at it; port 0 takes a free port.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;

namespace Autodesk.Bim360.Glue
{
    public sealed class GlueServer : IDisposable
    {
        private readonly HttpListener m_listener = new HttpListener();
        private readonly Thread m_thread;

        public GlueServer(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            m_listener.Start();
            GlueStore.BaseUrl = "http://127.0.0.1:" + port;
            m_thread = new Thread(Serve) { IsBackground = true };
            m_thread.Start();
        }

        public int Port { get; private set; }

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
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                var form = HttpUtility.ParseQueryString(body);
                string path = context.Request.Url.AbsolutePath;
                GlueStore.Log(path.TrimStart('/'));
                object answer = null;
                if (path == "/model/v1/view_delete.json")
                {
                    var deleted = (form["view_ids"] ?? "").Split(',').Where(id => id.Length > 0 && GlueStore.DeleteView(id)).ToArray();
                    answer = new { view_ids = deleted };
                }
                else
                {
                    lock (GlueStore.Sync) { GlueStore.Resources.TryGetValue(path.TrimStart('/'), out answer); }
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer == null ? "{}" : JsonConvert.SerializeObject(answer));
                context.Response.StatusCode = answer == null ? 404 : 200;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            m_listener.Stop();
            m_listener.Close();
        }
    }
}

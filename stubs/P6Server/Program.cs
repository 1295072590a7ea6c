// Stand-in for the Primavera P6 web services server, as a program: serves LocalP6Server on 127.0.0.1 at
// the port given, for the user and password given, with the records read from an XML file (each element
// under the root is a record: its name the kind, its attributes the fields). Runs until stopped.
using System;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace P6Server
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port;
            if (args.Length != 4 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: P6Server.exe <port> <user> <password> <records.xml>");
                return 2;
            }
            var server = new LocalP6Server(port, args[1], args[2]);
            var records = XDocument.Load(args[3]).Root.Elements().ToList();
            foreach (XElement record in records)
                server.Add(record.Name.LocalName, record.Attributes().ToDictionary(a => a.Name.LocalName, a => a.Value));
            Console.WriteLine("P6 web services stand-in: http://127.0.0.1:" + port + "/p6ws/services, " + records.Count + " records from " + args[3]);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}

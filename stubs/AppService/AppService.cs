// Stand-in for the program's web service (Program.BaseURL), which these machines cannot reach.
// Written from the program's callers (CheckerThread and License through Web.Request): a small HTTP
// server on 127.0.0.1 that the program reaches as its proxy, http_proxy=http://127.0.0.1:PORT.
//   /version/ANAME/<app>                                 <Data><AVER>VERSION</AVER></Data>
//   /version/method/set/ANAME/<app>/AVER/<ver>/HID/<id>  <ver>, the version that was reported
//   /license/...                                         403: a licence request is always refused
//   anything else                                        404
// Start: mono AppService.exe VERSION [PORT]; VERSION is the version offered, PORT 0 or none takes a
// free port. The port is printed, then one line per request.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace AppService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string sVersion = args.Length > 0 ? args[0] : "";
            TcpListener listener = new TcpListener(IPAddress.Loopback, args.Length > 1 ? int.Parse(args[1]) : 0);
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client, sVersion)) { IsBackground = true }.Start();
            }
        }

        private static void Serve(TcpClient client, string sVersion)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                // A proxied request line names the whole address: GET http://host/path HTTP/1.1
                string[] asRequest = (reader.ReadLine() ?? "").Split(' ');
                while (!String.IsNullOrEmpty(reader.ReadLine())) { }
                string sPath = asRequest.Length > 1 ? new Uri(new Uri("http://localhost"), asRequest[1]).AbsolutePath : "";
                string[] asParts = sPath.Trim('/').Split('/');
                for (int i = 0; i < asParts.Length; i++)
                    asParts[i] = Uri.UnescapeDataString(asParts[i]);

                int iStatus = 404;
                string sBody = "";
                if (asParts[0] == "version" && asParts.Length >= 3 && asParts[1] == "method" && asParts[2] == "set")
                {
                    int iVer = Array.IndexOf(asParts, "AVER");
                    if (iVer > 0 && iVer + 1 < asParts.Length)
                    {
                        iStatus = 200;
                        sBody = asParts[iVer + 1];
                    }
                }
                else if (asParts[0] == "version" && asParts.Length == 3 && asParts[1] == "ANAME")
                {
                    iStatus = 200;
                    sBody = "<Data><AVER>" + System.Security.SecurityElement.Escape(sVersion) + "</AVER></Data>";
                }
                else if (asParts[0] == "license")
                {
                    iStatus = 403;
                }
                Console.WriteLine(asRequest[0] + " " + sPath + " -> " + iStatus);

                byte[] abBody = Encoding.UTF8.GetBytes(sBody);
                string sHead = "HTTP/1.1 " + iStatus + " " + (iStatus == 200 ? "OK" : iStatus == 403 ? "Forbidden" : "Not Found") + "\r\n"
                    + "Content-Type: text/xml; charset=utf-8\r\nContent-Length: " + abBody.Length + "\r\nConnection: close\r\n\r\n";
                byte[] abHead = Encoding.ASCII.GetBytes(sHead);
                stream.Write(abHead, 0, abHead.Length);
                stream.Write(abBody, 0, abBody.Length);
            }
        }
    }
}

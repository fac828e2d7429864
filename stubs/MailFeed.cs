// Stand-in of the mail provider's inbox feed (an Atom feed behind Basic authentication), which these
// machines can't reach. It serves one inbox on 127.0.0.1 for the tests; it is not the provider's server.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;

namespace Stubs
{
    public class MailFeed : IDisposable
    {
        private HttpListener listener = new HttpListener();
        private List<string[]> messages = new List<string[]>();
        private string authorization;

        public string Url;

        public MailFeed(string username, string password)
        {
            authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + password));
            TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            int port = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();
            Url = "http://127.0.0.1:" + port + "/mail/feed/atom/";
            listener.Prefixes.Add(Url);
            listener.Start();
            Thread thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Add(string title, string summary)
        {
            messages.Add(new string[] { title, summary });
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                HttpListenerResponse response = context.Response;
                if (context.Request.Headers["Authorization"] != authorization)
                {
                    response.StatusCode = 401;
                    response.AddHeader("WWW-Authenticate", "Basic");
                    response.Close();
                    continue;
                }
                StringBuilder sb = new StringBuilder("<feed xmlns=\"http://purl.org/atom/ns#\">");
                foreach (string[] message in messages)
                {
                    sb.Append("<entry><title>" + SecurityElement.Escape(message[0]) + "</title>");
                    sb.Append("<summary>" + SecurityElement.Escape(message[1]) + "</summary></entry>");
                }
                sb.Append("</feed>");
                response.ContentType = "application/atom+xml";
                response.Close(Encoding.UTF8.GetBytes(sb.ToString()), false);
            }
        }
    }
}

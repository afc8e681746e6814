// Stand-in for the ip138 page http://1212.ip138.com/ic.asp that ClientHelper.GetFullIpCity reads, since
// these machines reach no such server. It listens on 127.0.0.1 only and answers GET /ic.asp, also in the
// absolute form that a proxied request carries, with the caller's address and its place; any other path
// gets 404. Run: mono ip138.exe [PORT], then the caller with http_proxy=http://127.0.0.1:PORT.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Ip138
{
    public class Program
    {
        public const int DefaultPort = 8138;

        public static void Main(string[] args)
        {
            TcpListener listener = Start(args.Length > 0 ? int.Parse(args[0]) : DefaultPort);
            Console.WriteLine("ip138 stand-in on http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/ic.asp");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Listens on 127.0.0.1 at the port (0 takes a free one) and answers callers until the
        /// listener is stopped.
        /// </summary>
        public static TcpListener Start(int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Thread accept = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        ThreadPool.QueueUserWorkItem(_ => Answer(client));
                    }
                }
                catch (SocketException) { }
                catch (ObjectDisposedException) { }
            });
            accept.IsBackground = true;
            accept.Start();
            return listener;
        }

        /// <summary>The place of an address: this machine for loopback, unknown for any other.</summary>
        private static string Place(IPAddress address)
        {
            return IPAddress.IsLoopback(address) ? "本机地址" : "未知";
        }

        private static void Answer(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string[] requestLine = (reader.ReadLine() ?? "").Split(' ');
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                Uri url;
                bool found = requestLine.Length > 1 && requestLine[0] == "GET"
                    && Uri.TryCreate(new Uri("http://1212.ip138.com"), requestLine[1], out url) && url.AbsolutePath == "/ic.asp";

                IPAddress caller = ((IPEndPoint)client.Client.RemoteEndPoint).Address;
                string body = found
                    ? "<html><head><title>ip138</title></head><body><center>您的IP是：[" + caller + "] 来自：" + Place(caller) + "</center></body></html>"
                    : "<html><body>Not Found</body></html>";
                byte[] content = Encoding.UTF8.GetBytes(body);
                byte[] head = Encoding.ASCII.GetBytes((found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found")
                    + "\r\nContent-Type: text/html; charset=utf-8\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(content, 0, content.Length);
            }
        }
    }
}

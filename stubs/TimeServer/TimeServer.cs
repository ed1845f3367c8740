// Stand-in for the time server that DailyRewardLoader asks: GET .../GetTime.php -> local clock as dd.MM.yyyy/HH:mm:ss.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class TimeServer
{
    // Port 0 picks a free port; read it back with Port(listener).
    public static TcpListener Start(int port)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(() => AcceptLoop(listener));
        return listener;
    }

    public static int Port(TcpListener listener)
    {
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    public static void Stop(TcpListener listener)
    {
        listener.Stop();
    }

    public static string Now()
    {
        return DateTime.Now.ToString("dd'.'MM'.'yyyy'/'HH':'mm':'ss", CultureInfo.InvariantCulture);
    }

    static async Task AcceptLoop(TcpListener listener)
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = await listener.AcceptTcpClientAsync();
            }
            catch (Exception)
            {
                return;
            }
            _ = Task.Run(() => Serve(client));
        }
    }

    static void Serve(TcpClient client)
    {
        using (client)
        {
            try
            {
                var stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                string requestLine = reader.ReadLine();
                if (requestLine == null)
                    return;
                string line;
                while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                {
                }

                string[] parts = requestLine.Split(' ');
                string path = parts.Length > 1 ? parts[1] : "";
                int query = path.IndexOf('?');
                if (query >= 0)
                    path = path.Substring(0, query);

                bool found = parts[0] == "GET" && path.EndsWith("GetTime.php", StringComparison.Ordinal);
                string body = found ? Now() : "Not Found";
                string status = found ? "200 OK" : "404 Not Found";
                byte[] bodyBytes = Encoding.ASCII.GetBytes(body);
                string head = "HTTP/1.1 " + status + "\r\nContent-Type: text/plain\r\nContent-Length: " + bodyBytes.Length + "\r\nConnection: close\r\n\r\n";
                byte[] headBytes = Encoding.ASCII.GetBytes(head);
                stream.Write(headBytes, 0, headBytes.Length);
                stream.Write(bodyBytes, 0, bodyBytes.Length);
                stream.Flush();
            }
            catch (IOException)
            {
            }
        }
    }
}

static class Program
{
    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8085;
        var listener = TimeServer.Start(port);
        Console.WriteLine("Time server on http://127.0.0.1:" + TimeServer.Port(listener) + "/GetTime.php");
        System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
    }
}

// Stand-in for the maker's cross-promotion ad server: a small HTTP server on 127.0.0.1 that answers
// /myAppAd/pushHandsIconAd, /myAppAd/pushHandsAd (lang=ja for the Japanese promo) and the images
// that its answers name, from the files in data/. Runs reach it as their http_proxy, so the game's
// own address stays as it is.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class AdServer
{
    public static int Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8077;
        Console.WriteLine("ad server on 127.0.0.1:" + port);
        Start(port).Wait();
        return 0;
    }

    /// <summary>Serves until the process ends.</summary>
    public static Task Start(int port)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        return Task.Run(async () =>
        {
            while (true)
            {
                var client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Answer(client));
            }
        });
    }

    static void Answer(TcpClient client)
    {
        using (client)
        using (var stream = client.GetStream())
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            string request = reader.ReadLine() ?? "";
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            // A proxy request names the whole URL; a direct one only the path.
            string target = request.Split(' ').ElementAtOrDefault(1) ?? "/";
            var uri = new Uri(new Uri("http://ads.example"), target);
            string file = uri.AbsolutePath switch
            {
                "/myAppAd/pushHandsIconAd" => "iconAd.json",
                "/myAppAd/pushHandsAd" => uri.Query.Contains("lang=ja") ? "promo_ja.json" : "promo.json",
                var path when path.StartsWith("/myAppAd/img/") => Path.GetFileName(path),
                _ => null,
            };
            string full = file == null ? null : Path.Combine(AppContext.BaseDirectory, "data", file);
            byte[] body = full != null && File.Exists(full) ? File.ReadAllBytes(full) : Encoding.ASCII.GetBytes("not found");
            string status = full != null && File.Exists(full) ? "200 OK" : "404 Not Found";
            string type = file?.EndsWith(".png") == true ? "image/png" : "application/json";
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head);
            stream.Write(body);
        }
    }
}

// Stand-in for the game's leaderboard server: a small HTTP program on 127.0.0.1 keeping its boards in memory; see README.md.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace LeaderboardServer
{
    public static class Program
    {
        private const string Usage = "usage: LeaderboardServer [--port N (0: any free)] [--board-seconds S] [--bots N] [--seed N]";

        public static int Main(string[] args)
        {
            int port = 5080, bots = 29, seed = Environment.TickCount;
            long boardSeconds = 7 * 24 * 3600;
            try
            {
                for (var i = 0; i < args.Length; i += 2)
                {
                    var value = i + 1 < args.Length ? args[i + 1] : throw new FormatException();
                    switch (args[i])
                    {
                        case "--port": port = int.Parse(value); break;
                        case "--board-seconds": boardSeconds = long.Parse(value); break;
                        case "--bots": bots = int.Parse(value); break;
                        case "--seed": seed = int.Parse(value); break;
                        default: throw new FormatException();
                    }
                }
            }
            catch (Exception e) when (e is FormatException || e is OverflowException)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }

            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }

            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            var store = new LeaderboardStore(boardSeconds, bots, seed);
            new Thread(() => Serve(listener, store)) { IsBackground = true }.Start();
            Console.WriteLine($"listening on http://127.0.0.1:{port}/");

            // Runs until standard input ends (or Ctrl+C ends the process).
            while (Console.In.ReadLine() != null)
            {
            }

            return 0;
        }

        private static void Serve(HttpListener listener, LeaderboardStore store)
        {
            while (true)
            {
                var context = listener.GetContext();
                var request = context.Request;
                var status = 200;
                string body;
                try
                {
                    body = Handle(request, store, ref status);
                }
                catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException || e is JsonException)
                {
                    status = 400;
                    body = JsonSerializer.Serialize(new { error = e.Message });
                }
                catch (Exception e)
                {
                    status = 500;
                    body = JsonSerializer.Serialize(new { error = e.Message });
                }

                Console.Error.WriteLine($"{request.HttpMethod} {request.Url.PathAndQuery} -> {status}");
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private static string Handle(HttpListenerRequest request, LeaderboardStore store, ref int status)
        {
            var path = request.Url.AbsolutePath.TrimEnd('/');
            if (request.HttpMethod == "GET" && path == "/leaderboard/init")
            {
                return store.Init(long.Parse(request.QueryString["playerId"] ?? throw new FormatException("playerId is missing")));
            }

            if (request.HttpMethod == "POST" && path == "/leaderboard/increaseScore")
            {
                NameValueCollection form;
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    form = HttpUtility.ParseQueryString(reader.ReadToEnd());
                }

                return store.IncreaseScore(long.Parse(form["playerId"] ?? throw new FormatException("playerId is missing")),
                    form["leaderboards"] ?? "", form["playerData"],
                    long.Parse(form["deltaScore"] ?? throw new FormatException("deltaScore is missing")));
            }

            status = 404;
            return JsonSerializer.Serialize(new { error = "not found" });
        }
    }
}

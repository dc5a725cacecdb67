// Stand-in for the game's score server: answers the three pages src/Sys.cs asks for, from memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

static class ScoreServer
{
    sealed class Row { public string Game, Name; public int Score; public DateTime When; }
    static readonly List<Row> rows = new List<Row>();

    static int Main(string[] args)
    {
        int port;
        if (args.Length != 1 || !int.TryParse(args[0], out port) || port < 1 || port > 65535)
        {
            Console.Error.WriteLine("usage: dotnet run --project stubs/ScoreServer -- PORT");
            return 2;
        }
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("ScoreServer listening on 127.0.0.1:" + port);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            Task.Run(() => Serve(client, port));
        }
    }

    static void Serve(TcpClient client, int port)
    {
        using (client)
        {
            try
            {
                client.ReceiveTimeout = 10000;
                NetworkStream net = client.GetStream();
                var reader = new StreamReader(net, Encoding.Latin1);
                string[] line = (reader.ReadLine() ?? "").Split(' ');
                string host = null, header;
                while (!string.IsNullOrEmpty(header = reader.ReadLine()))
                    if (header.StartsWith("Host:", StringComparison.OrdinalIgnoreCase)) host = header.Substring(5).Trim();
                int status = 200;
                string body;
                if (line.Length != 3) { status = 400; body = "bad request"; }
                else body = Answer(line[1], host ?? "127.0.0.1:" + port, ref status);
                byte[] content = Encoding.UTF8.GetBytes(body);
                string reason = status == 200 ? "OK" : status == 404 ? "Not Found" : "Bad Request";
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + " " + reason + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: "
                    + content.Length + "\r\nConnection: close\r\n\r\n");
                net.Write(head, 0, head.Length);
                net.Write(content, 0, content.Length);
            }
            catch (Exception e) when (e is IOException || e is SocketException) { }
        }
    }

    static string Answer(string target, string host, ref int status)
    {
        if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
        {
            int slash = target.IndexOf('/', 7);
            host = slash < 0 ? target.Substring(7) : target.Substring(7, slash - 7);
            target = slash < 0 ? "/" : target.Substring(slash);
        }
        int q = target.IndexOf('?');
        string path = q < 0 ? target : target.Substring(0, q);
        var query = new Dictionary<string, string>();
        foreach (string pair in (q < 0 ? "" : target.Substring(q + 1)).Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            query[WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
        }
        string game = query.GetValueOrDefault("game", ""), name = query.GetValueOrDefault("name", "").Trim();
        DateTime now = DateTime.Now;
        switch (path)
        {
            case "/adduserstats.php":
                int score;
                if (name.Length == 0 || !int.TryParse(query.GetValueOrDefault("score"), out score)) { status = 400; return "false"; }
                lock (rows) rows.Add(new Row { Game = game, Name = name, Score = score, When = now });
                return "true01";
            case "/showuserstats.php":
                string show = query.GetValueOrDefault("show", "");
                Func<Row, bool> inPeriod = show == "gametoday" ? r => r.When.Date == now.Date
                    : show == "gamemonth" ? r => r.When.Year == now.Year && r.When.Month == now.Month
                    : show == "gamealltime" ? r => true : (Func<Row, bool>)null;
                if (inPeriod == null) { status = 400; return "false"; }
                List<Row> table;
                lock (rows) table = rows.Where(r => r.Game == game && inPeriod(r)).OrderByDescending(r => r.Score).ToList(); // stable: ties keep upload order
                var text = new StringBuilder("true01");
                for (int i = 0; i < table.Count; i++) text.Append('\n').Append(i + 1).Append('#').Append(table[i].Name).Append('#').Append(table[i].Score);
                return text.ToString();
            case "/getimage.php":
                return "http://" + host + "/img/" + Uri.EscapeDataString(game.Length > 0 ? game : "game") + ".png";
            default:
                status = 404;
                return "not found";
        }
    }
}

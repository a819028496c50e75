// Stand-in for the game's gift-code server (not the real service): a small HTTP server on 127.0.0.1 that
// checks a posted code against a table of codes and answers the JSON that GiftCode.cs reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

public class GiftCodeServer : IDisposable
{
    public class Code { public int value { get; set; } public string message { get; set; } public string cost { get; set; } public string currency_code { get; set; } }

    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, Code> codes;
    readonly HashSet<string> used = new HashSet<string>();
    public int Port { get; }

    /// <summary>Serves the codes of the file on 127.0.0.1 at the port given (0: a free one).</summary>
    public GiftCodeServer(string codesFile, int port = 0)
    {
        codes = JsonSerializer.Deserialize<Dictionary<string, Code>>(File.ReadAllText(codesFile));
        Port = port != 0 ? port : FreePort();
        listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
        listener.Start();
        Task.Run(Serve);
    }

    static int FreePort()
    {
        var l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await listener.GetContextAsync(); } catch (Exception) { return; }
            string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
            byte[] reply = Encoding.UTF8.GetBytes(Answer(body));
            ctx.Response.ContentType = "application/json; charset=UTF-8";
            ctx.Response.OutputStream.Write(reply, 0, reply.Length);
            ctx.Response.Close();
        }
    }

    /// <summary>Status 1 with the code's gems for a good code, used once; status 0 with a message otherwise.</summary>
    public string Answer(string requestBody)
    {
        string code = null;
        try
        {
            using (var doc = JsonDocument.Parse(requestBody))
                if (doc.RootElement.TryGetProperty("code", out var c)) code = c.GetString();
        }
        catch (JsonException) { return Refuse("The request could not be read."); }
        if (string.IsNullOrWhiteSpace(code)) return Refuse("Please enter a gift code.");
        lock (used)
        {
            if (!codes.TryGetValue(code, out var found)) return Refuse("This gift code does not exist.");
            if (!used.Add(code)) return Refuse("This gift code has already been used.");
            Console.WriteLine("Gift code " + code + " redeemed");
            return JsonSerializer.Serialize(new { status = 1, found.value, found.message, found.cost, found.currency_code });
        }
    }

    static string Refuse(string message) { return JsonSerializer.Serialize(new { status = 0, message }); }

    public void Dispose() { listener.Close(); }

    public static void Main(string[] args)
    {
        int port = 5057;
        string file = Path.Combine(AppContext.BaseDirectory, "codes.json");
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--codes") file = args[i + 1];
        }
        using (var server = new GiftCodeServer(file, port))
        {
            Console.WriteLine("Gift-code server stand-in on http://127.0.0.1:" + server.Port + "/ (codes from " + file + "); Ctrl+C stops it.");
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
        }
    }
}

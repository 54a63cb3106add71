// Stands in for the shop's server program: listens on 127.0.0.1 and answers myNetwork's requests from Store.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIn
{
    public static class Program
    {
        /// <summary>Server [--port N] [--data FILE]</summary>
        public static void Main(string[] args)
        {
            int port = 5080;
            string data = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--data") data = args[++i];
            }
            using (var server = StandInServer.Start(port, data))
            {
                Console.WriteLine("Stand-in server listening on " + server.Url + (data == null ? "" : " with " + data));
                new ManualResetEvent(false).WaitOne();
            }
        }
    }

    /// <summary>The stand-in, started in-process (tests) or by Main. Port 0 picks a free loopback port.</summary>
    public sealed class StandInServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public Store Store { get; }
        public int Port { get; }
        /// <summary>http://127.0.0.1:port (no trailing '/'), for global_Set's server address.</summary>
        public string Url => "http://127.0.0.1:" + Port;

        StandInServer(int port, Store store)
        {
            Port = port;
            Store = store;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(Loop) { IsBackground = true, Name = "StandInServer" }.Start();
        }

        public static StandInServer Start(int port, string dataFile)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            return new StandInServer(port, Store.Load(dataFile));
        }

        void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                try { Serve(ctx); }
                catch (Exception) { }
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            string body;
            using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();
            string name = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath.Trim('/'));
            JObject answer;
            try
            {
                var parameters = string.IsNullOrWhiteSpace(body) ? new JObject() : Store.Parse(body);
                answer = Store.Handle(name, parameters);
            }
            catch (JsonException ex)
            {
                answer = Store.Answer("请求格式错误：" + ex.Message, null);
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
            ctx.Response.StatusCode = 200;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}

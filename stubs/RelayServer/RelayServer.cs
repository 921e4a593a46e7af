// Stand-in for the relay service that WebUrl names, and for the course site whose pages the
// m3u8json, ketangm3u8json and lem3u8json analyses read first: neither can be had here. Every
// reply is computed from the request and catalog.json (the service's version and change text,
// and its courses with their videos). The sign-in service is not rebuilt: the member check
// answers "no" unless a test's own call sets LoggedIn.
// Start: mono RelayServer.exe [port]   (port 8900 unless given)
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RelayServer
{
    public class Relay
    {
        readonly HttpListener listener = new HttpListener();
        readonly JObject catalog;
        public readonly int Port;
        public string Version;
        public bool LoggedIn;

        /// <summary>Port 0 takes a free one.</summary>
        public Relay(int port)
        {
            catalog = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "catalog.json")));
            Version = (string)catalog["version"];
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            listener.Prefixes.Add(BaseUrl);
        }

        public string BaseUrl
        {
            get { return "http://127.0.0.1:" + Port + "/"; }
        }

        static void Main(string[] args)
        {
            Relay relay = new Relay(args.Length > 0 ? int.Parse(args[0]) : 8900);
            relay.Start();
            Console.WriteLine("relay stand-in on " + relay.BaseUrl);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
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
                    ThreadPool.QueueUserWorkItem(x => Answer(context));
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        void Answer(HttpListenerContext context)
        {
            // The program writes both "GetUpdate.ashx" and "/videojson?...": "//json" arrives too.
            string path = context.Request.RawUrl.Split('?')[0].TrimStart('/');
            string query = context.Request.Url.Query;
            NameValueCollection values = context.Request.QueryString;
            string own = "http://" + context.Request.Url.Authority + "/";
            string text;
            if (path == "GetUpdate.ashx")
            {
                JObject entry = new JObject { ["number"] = Version, ["change"] = catalog["change"] };
                text = new JObject { ["Error"] = "NoErr", ["data"] = new JArray(entry) }.ToString(Formatting.None);
            }
            else if (path == "OldData/APPAPI.aspx")
            {
                text = LoggedIn ? "ok" : "no";
            }
            else if (path == "Data/Products.aspx")
            {
                text = "下载地址：" + own + "setup.exe";
            }
            else if ((path == "videojson" || path == "json") && values["key"] == "0")
            {
                SendVideo(context, values["videoid"] ?? values["levideoid"]);
                return;
            }
            else if (path == "videojson" || path == "json")
            {
                text = LookUp(values, own);
            }
            else if (path == "m3u8json" || path == "ketangm3u8json" || path == "lem3u8json")
            {
                text = CoursePage(path, Courses().FirstOrDefault(c => query.Contains((string)c["id"])));
            }
            else
            {
                // The supported-site list: this stand-in is the one site it serves.
                text = context.Request.Url.Authority;
            }
            Send(context, 200, Encoding.UTF8.GetBytes(text));
        }

        IEnumerable<JObject> Courses()
        {
            return catalog["courses"].Children<JObject>();
        }

        /// <summary>
        /// The course or video that the parameters name: by id inside the url, geturl or notadd
        /// parameter where one is "notjson", else by the id's MD5 (or its first ten digits).
        /// </summary>
        string LookUp(NameValueCollection values, string own)
        {
            bool notjson = values.AllKeys.Any(k => values[k] == "notjson");
            string named = values["url"] + values["geturl"] + values["notadd"];
            foreach (JObject item in Courses().Concat(Courses().SelectMany(c => c["videos"].Children<JObject>())))
            {
                string id = (string)item["id"];
                string md5 = Md5(id);
                bool match = notjson
                    ? named.Contains(id)
                    : values.AllKeys.Any(k => values[k] == md5 || (values[k].Length == 10 && md5.StartsWith(values[k])));
                if (!match)
                {
                    continue;
                }
                List<JObject> videos = item["videos"] == null ? new List<JObject> { item } : item["videos"].Children<JObject>().ToList();
                if (values["method"] == "notencodegkp10")
                {
                    return "title=" + Base64((string)videos[0]["title"]) + "^|" + Base64(own + "json?key=0&videoid=" + videos[0]["id"]);
                }
                JArray array = new JArray(videos.Select(v => new JObject
                {
                    ["title"] = v["title"],
                    ["videoid"] = v["id"],
                    ["levideoid"] = v["id"],
                    ["playurl"] = own + "json?key=0&videoid=" + v["id"]
                }));
                return new JObject { ["status"] = "success", ["videoarray"] = array }.ToString(Formatting.None);
            }
            return "";
        }

        /// <summary>The course site's page for the analyses that read it.</summary>
        static string CoursePage(string path, JObject course)
        {
            if (course == null)
            {
                return "<html><body><p>video</p></body></html>";
            }
            if (path == "ketangm3u8json")
            {
                return "<html><head><meta http-equiv=\"refresh\" content=\"0; url=" + course["id"] + "\" /></head></html>";
            }
            if (path == "lem3u8json")
            {
                return "<html><body><div data-levid=\"" + course["id"] + "/1\"></div></body></html>";
            }
            StringBuilder page = new StringBuilder("<html><body><div class=\"user-ucenter\"></div>");
            page.Append("<ul class=\"CmCourseCatalog panel-collapse collapse in\">");
            foreach (JObject video in course["videos"].Children<JObject>())
            {
                page.Append("<li class=\"lesson\"><div class=\"item item-count-icon\"><a class=\"catalogue\" data-tenvideoclassid=\""
                    + video["id"] + "\">" + video["title"] + "</a></div></li>");
            }
            return page.Append("</ul></body></html>").ToString();
        }

        /// <summary>A video's bytes, made from its id: 40 KiB, streamed on as a relay does, with no length given.</summary>
        void SendVideo(HttpListenerContext context, string id)
        {
            bool known = Courses().SelectMany(c => c["videos"]).Any(v => (string)v["id"] == id);
            byte[] pattern = Encoding.UTF8.GetBytes(id + "\n");
            byte[] bytes = new byte[known ? 40 * 1024 : 0];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = pattern[i % pattern.Length];
            }
            context.Response.SendChunked = known;
            Send(context, known ? 200 : 404, bytes);
        }

        static void Send(HttpListenerContext context, int status, byte[] body)
        {
            context.Response.StatusCode = status;
            if (!context.Response.SendChunked)
            {
                context.Response.ContentLength64 = body.Length;
            }
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        static string Md5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }

        static string Base64(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }
    }
}

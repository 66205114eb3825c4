// Stand-in of the game's API server (the real one is not rebuilt): answers each posted scene
// with a reply file from a folder; it computes nothing.
//
// Every request is a form POST (application/x-www-form-urlencoded) carrying a field "scene",
// e.g. "user/create". The reply is the text of <replyFolder>/user/create.txt, read fresh on
// each request. Anything else (no such file, no scene, a non-POST request) gets a 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    /// <summary>One request the server received: its scene and all posted fields.</summary>
    public class StubRequest
    {
        public string Scene;
        public Dictionary<string, string> Fields;
    }

    /// <summary>Answers posted scenes with reply files; listens on 127.0.0.1 only.</summary>
    public class StubServer : IDisposable
    {
        private static readonly Encoding Utf8 = new UTF8Encoding(false);

        private readonly string replyFolder;
        private readonly object requestsLock = new object();
        private readonly List<StubRequest> requests = new List<StubRequest>();
        private HttpListener listener;
        private Thread loopThread;

        /// <param name="port">Port to listen on; 0 picks a free one.</param>
        /// <param name="replyFolder">Folder holding the reply files (scene "a/b" reads "a/b.txt").</param>
        public StubServer(int port, string replyFolder)
        {
            Port = port == 0 ? FindFreePort() : port;
            this.replyFolder = Path.GetFullPath(replyFolder);
        }

        public int Port { get; private set; }

        public string ReplyFolder { get { return replyFolder; } }

        /// <summary>Base URL the client posts to, like "http://127.0.0.1:18123/".</summary>
        public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

        /// <summary>Called once per request with a line like "user/create 200" (may be null).</summary>
        public Action<string> Log { get; set; }

        /// <summary>A copy of every request received so far, oldest first.</summary>
        public List<StubRequest> Requests
        {
            get
            {
                lock (requestsLock)
                {
                    return new List<StubRequest>(requests);
                }
            }
        }

        public void ClearRequests()
        {
            lock (requestsLock)
            {
                requests.Clear();
            }
        }

        public void Start()
        {
            if (listener != null)
            {
                throw new InvalidOperationException("The server is already started.");
            }
            listener = new HttpListener();
            listener.Prefixes.Add(Url);
            listener.Start();
            loopThread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
            loopThread.Start();
        }

        public void Stop()
        {
            if (listener == null)
            {
                return;
            }
            HttpListener stopping = listener;
            listener = null;
            try
            {
                stopping.Stop();
                stopping.Close();
            }
            catch (ObjectDisposedException)
            {
            }
            if (loopThread != null && loopThread != Thread.CurrentThread)
            {
                loopThread.Join(5000);
            }
            loopThread = null;
        }

        public void Dispose()
        {
            Stop();
        }

        private static int FindFreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void Loop()
        {
            HttpListener current = listener;
            while (current != null && current.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = current.GetContext();
                }
                catch (HttpListenerException)
                {
                    break; // stopped
                }
                catch (ObjectDisposedException)
                {
                    break; // stopped
                }
                catch (InvalidOperationException)
                {
                    break; // stopped
                }

                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    WriteLog("error: " + e.Message);
                    try
                    {
                        context.Response.Abort();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            bool isPost = string.Equals(request.HttpMethod, "POST", StringComparison.OrdinalIgnoreCase);

            Dictionary<string, string> fields = new Dictionary<string, string>();
            if (isPost && request.HasEntityBody)
            {
                using (StreamReader reader = new StreamReader(request.InputStream, Utf8))
                {
                    fields = ParseForm(reader.ReadToEnd());
                }
            }

            string scene;
            fields.TryGetValue("scene", out scene);
            lock (requestsLock)
            {
                requests.Add(new StubRequest { Scene = scene, Fields = fields });
            }

            string label = isPost ? (scene ?? "(no scene)") : request.HttpMethod + " " + request.Url.AbsolutePath;
            string replyPath = isPost ? FindReplyFile(scene) : null;
            if (replyPath == null)
            {
                string message = !isPost ? "Only POST is answered."
                    : string.IsNullOrEmpty(scene) ? "No scene was posted."
                    : "No reply file for scene '" + scene + "'.";
                Answer(context.Response, 404, message);
                WriteLog(label + " 404");
                return;
            }

            Answer(context.Response, 200, File.ReadAllText(replyPath, Utf8));
            WriteLog(label + " 200");
        }

        /// <summary>The reply file of a scene, or null when there is none or the scene is not allowed.</summary>
        private string FindReplyFile(string scene)
        {
            if (string.IsNullOrEmpty(scene) || scene.Contains("..") || scene.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                return null;
            }
            string relative = scene.Replace('/', Path.DirectorySeparatorChar) + ".txt";
            if (Path.IsPathRooted(relative))
            {
                return null; // e.g. "/etc/passwd"
            }
            string path = Path.GetFullPath(Path.Combine(replyFolder, relative));
            string folderPrefix = replyFolder.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!path.StartsWith(folderPrefix, StringComparison.Ordinal))
            {
                return null; // outside the reply folder
            }
            return File.Exists(path) ? path : null;
        }

        private static void Answer(HttpListenerResponse response, int status, string text)
        {
            byte[] body = Utf8.GetBytes(text);
            response.StatusCode = status;
            response.ContentType = "text/plain; charset=utf-8";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.OutputStream.Close();
            response.Close();
        }

        /// <summary>Parses "a=1&amp;b=x+y" into fields; a repeated name keeps its last value.</summary>
        public static Dictionary<string, string> ParseForm(string body)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (string pair in body.Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }
                int equals = pair.IndexOf('=');
                string name = equals < 0 ? pair : pair.Substring(0, equals);
                string value = equals < 0 ? string.Empty : pair.Substring(equals + 1);
                fields[Unescape(name)] = Unescape(value);
            }
            return fields;
        }

        private static string Unescape(string text)
        {
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }

        private void WriteLog(string line)
        {
            Action<string> log = Log;
            if (log != null)
            {
                log(line);
            }
        }
    }
}

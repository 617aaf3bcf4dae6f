// STAND-IN, not the vendor's server. It replaces, on 127.0.0.1, the two servers that PathPick talks to:
// - the update server: GET serves files (updates.json) from the folder it is given;
// - the licence server: every POST is refused with an error text that LicenseService knows ("license key not found").
// It never grants a licence. Run: PathPickStandIn.exe PORT FOLDER, then set
// PATHPICK_UPDATES_URL=http://127.0.0.1:PORT/updates.json and PATHPICK_LICENSE_URL=http://127.0.0.1:PORT/api/license.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace PathPickStandIn {
    public sealed class StandInServer : IDisposable {
        private readonly HttpListener listener = new HttpListener();
        private readonly string folder;

        public StandInServer(
            int port,
            string folder) {
            this.folder = folder;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve() {
            while (listener.IsListening) {
                HttpListenerContext context;
                try {
                    context = listener.GetContext();
                } catch (Exception) {
                    return;
                }

                try {
                    Answer(context);
                } catch (Exception) {
                    context.Response.Abort();
                }
            }
        }

        private void Answer(
            HttpListenerContext context) {
            int status;
            byte[] body;
            if (context.Request.HttpMethod == "POST") {
                status = 404;
                body = Encoding.UTF8.GetBytes("{\"success\":false,\"valid\":false,\"active\":false,\"error\":\"license key not found\"}");
            } else {
                var file = Path.Combine(folder, Path.GetFileName(context.Request.Url.AbsolutePath));
                status = File.Exists(file) ? 200 : 404;
                body = status == 200 ? File.ReadAllBytes(file) : Encoding.UTF8.GetBytes("not found");
            }

            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        public void Dispose() => listener.Close();

        public static void Main(
            string[] args) {
            if (args.Length != 2) {
                Console.Error.WriteLine("usage: PathPickStandIn PORT FOLDER");
                Environment.Exit(2);
            }

            using (new StandInServer(int.Parse(args[0]), args[1])) {
                Console.WriteLine("stand-in listening on http://127.0.0.1:" + args[0] + "/ (Ctrl+C ends it)");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}

// The stand-in program: starts, on 127.0.0.1 only, the HTTP stand-ins (enquiry service, lead-post
// URL, six portals) on port 8085 and the SQL Server stand-in on port 14330, for LeadCaptureTool runs
// with stubs/run/LeadCaptureTool.exe.config. It prints one line for each request it answers.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace LeadCaptureStubs
{
    public static class StandIns
    {
        public const string HttpPrefix = "http://127.0.0.1:8085/";

        public static void Main(string[] args)
        {
            string data = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "data");
            Start(Path.GetFullPath(data));
            Console.WriteLine("Stand-ins listening on " + HttpPrefix + " and 127.0.0.1," + TdsServer.Port + ", data from " + Path.GetFullPath(data));
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Starts the stand-ins, serving the data files of the given folder.</summary>
        public static void Start(string dataFolder)
        {
            Portals.DataFolder = dataFolder;
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(HttpPrefix);
            listener.Start();
            TdsServer.Start(new PeltabexFB(Path.Combine(dataFolder, "PeltabexFB.json")));
            new Thread(() =>
            {
                while (true)
                {
                    Handle(listener.GetContext());
                }
            }) { IsBackground = true }.Start();
        }

        private static void Handle(HttpListenerContext ctx)
        {
            try
            {
                switch (ctx.Request.Url.AbsolutePath)
                {
                    case "/enquiry": EnquiryService.Soap(ctx); break;
                    case "/leadpost": EnquiryService.LeadPost(ctx); break;
                    case "/housing/get-builder-leads": Portals.Housing(ctx); break;
                    case "/commonfloor/pull-leads": Portals.CommonFloor(ctx); break;
                    case "/99acres/getmy99Response/": Portals.Acres99(ctx); break;
                    case "/quikr/getLeadSharedDetails": Portals.Quikr(ctx); break;
                    case "/fendetor/api.php": Portals.Fendetor(ctx); break;
                    case "/crm/api.php": Portals.FollowUps(ctx); break;
                    default: Reply(ctx, 404, "text/plain", "Not served here"); break;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ctx.Request.Url.AbsolutePath + ": failed: " + ex.Message);
                Reply(ctx, 500, "text/plain", ex.Message);
            }
        }

        public static void Reply(HttpListenerContext ctx, int status, string contentType, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = contentType;
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }
    }
}

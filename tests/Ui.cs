/*
 * Every UI test class derives from this base. A static constructor starts a small HTTP server on a
 * free loopback port and a background STA thread that runs a WinForms message loop. On, Post, Run
 * and WaitFor move test code onto that loop through its synchronization context. Start rebuilds
 * the form from scratch for each test, and the dialog hook records every dialog message in
 * Dialogs. Because the server's counters and the UI thread are static and shared, the assembly
 * attribute runs the tests one at a time.
 */
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Obsalin.Tests
{
    /// <summary>
    /// Serves stubs/site on 127.0.0.1 (each answer sets a cookie), runs a UI thread, and builds the
    /// form there as the host stand-in does. Each test closes the forms it opened.
    /// </summary>
    public abstract class Ui : IDisposable
    {
        /// <summary>
        /// Set once in the static constructor to the address of the local server, including its
        /// port.
        /// </summary>
        public static readonly string Site;
        public static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Counts answered requests and is raised with Interlocked because requests are served on
        /// pool threads; tests compare it before and after an action to see that a new request
        /// arrived.
        /// </summary>
        public static int Requests;
        /// <summary>
        /// Holds the Cookie header of the most recent request, or null if that request sent none.
        /// </summary>
        public static string LastCookie;
        /// <summary>
        /// The WindowsFormsSynchronizationContext of the UI thread; every On, Post and Run goes
        /// through it.
        /// </summary>
        static SynchronizationContext Context;
        public readonly List<string> Dialogs = new List<string>();
        /// <summary>
        /// Given back to every confirmation dialog as its result; a test sets it to false to
        /// decline.
        /// </summary>
        public bool Answer = true;

        static Ui()
        {
            // Port 0 lets the system pick a free port, which is then read back into Site.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Site = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            // A background thread, so the endless accept loop does not keep the test process
            // alive.
            new Thread(() => Serve(listener, Path.Combine(Folder, "../../../../stubs/site"))) { IsBackground = true }.Start();
            // Puts the server address into the URL_UTAMA environment variable before any form is
            // built.
            Environment.SetEnvironmentVariable("URL_UTAMA", Site);
            var ready = new ManualResetEventSlim();
            SynchronizationContext context = null;
            var thread = new Thread(() =>
            {
                // The context must be created on the thread that will run the loop; ready holds
                // the constructor until it exists, so Context is never read as null.
                context = new WindowsFormsSynchronizationContext();
                SynchronizationContext.SetSynchronizationContext(context);
                ready.Set();
                // Runs a message loop with no main form, so it keeps running while forms are
                // opened and closed across tests.
                Application.Run();
            });
            // WinForms controls need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.Wait();
            Context = context;
        }

        static void Serve(TcpListener listener, string root)
        {
            while (true)
            {
                var client = listener.AcceptTcpClient();
                // Each connection is answered on the thread pool, so a slow client does not hold
                // up the accept loop.
                ThreadPool.QueueUserWorkItem(_ => Reply(client, root));
            }
        }

        static void Reply(TcpClient client, string root)
        {
            using (client)
            {
                var stream = client.GetStream();
                var reader = new StreamReader(stream);
                string request = reader.ReadLine();
                // A connection closed before sending a request line is dropped without an answer.
                if (request == null) return;
                // Takes the path from the request line and removes the query string and leading
                // slash; for example, GET /biz/a1.html?x=1 HTTP/1.1 maps to root/biz/a1.html.
                string path = Path.Combine(root, request.Split(' ')[1].Split('?')[0].TrimStart('/'));
                string cookie = null;
                // Reads header lines until the blank line that ends them, keeping only the Cookie
                // value.
                for (string line; !string.IsNullOrEmpty(line = reader.ReadLine());)
                {
                    if (line.StartsWith("Cookie:")) cookie = line.Substring(7).Trim();
                }
                // A folder is served through its index.html; a missing file gets a 404 with an
                // empty body.
                if (Directory.Exists(path)) path = Path.Combine(path, "index.html");
                byte[] page = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
                byte[] head = Encoding.ASCII.GetBytes((File.Exists(path) ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found")
                    + "\r\nContent-Type: text/html\r\nContent-Length: " + page.Length + "\r\nSet-Cookie: visit=1; Path=/\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(page, 0, page.Length);
                // LastCookie is set before the counter rises, so a test that waits for Requests to
                // grow reads the cookie of that same request.
                LastCookie = cookie;
                Interlocked.Increment(ref Requests);
            }
        }

        public static T On<T>(Func<T> func)
        {
            T result = default;
            // Send blocks the test thread until the function has run on the UI thread, so the
            // result is ready when it returns.
            Context.Send(_ => result = func(), null);
            return result;
        }

        public static void On(Action action) => Context.Send(_ => action(), null);

        /// <summary>
        /// Does not wait; this is used for clicks that open a dialog, followed by WaitFor.
        /// </summary>
        public static void Post(Action action) => Context.Post(_ => action(), null);

        /// <summary>
        /// The task is started on the UI thread but waited on from the test thread, so its
        /// continuations can still run on the UI loop without a deadlock.
        /// </summary>
        public static T Run<T>(Func<Task<T>> func) => On(func).Result;

        public static void Run(Func<Task> func) => On(func).Wait();

        /// <summary>Waits for the condition on the UI thread; the bound only ends a failing test.</summary>
        public static void WaitFor(Func<bool> condition)
        {
            // The bound is 1200 tries 100 ms apart, about two minutes; the final assert then fails
            // the test if the condition still does not hold.
            for (int i = 0; i < 1200 && !On(condition); i++) Thread.Sleep(100);
            Assert.True(On(condition));
        }

        /// <summary>Builds and shows the form as the host does, over the given saved session or none.</summary>
        public FrmBusinesslistComNg Start(AppSession saved = null, bool waitReady = true)
        {
            string file = Path.Combine(Folder, "BusinesslistComNg.json");
            // Removes the saved session file so each test starts without state left by an earlier
            // one.
            File.Delete(file);
            if (saved != null) File.WriteAllText(file, Newtonsoft.Json.JsonConvert.SerializeObject(saved));
            // Every dialog shown by the form is recorded in Dialogs and answered with the current
            // value of Answer.
            UIForm.Answer = message => { Dialogs.Add(message); return Answer; };
            var form = On(() =>
            {
                var created = Host.Program.Create();
                created.Show();
                return created;
            });
            // A form is taken as ready once Start is enabled and the browser has a page; skip this
            // wait where a dialog comes up during startup.
            if (waitReady) WaitFor(() => form.BtnProses.Enabled && form.Browser.WebView.Source != null);
            return form;
        }

        /// <summary>
        /// Copies the list first, because closing a form removes it from Application.OpenForms.
        /// </summary>
        public void Dispose() => On(() => Application.OpenForms.Cast<Form>().ToList().ForEach(f => f.Close()));
    }
}

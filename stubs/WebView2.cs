// Stand-in for Microsoft.Web.WebView2 (the Edge WebView2 runtime, bound through Windows COM, is not on
// this machine). It loads a page with HttpClient, parses it with AngleSharp, runs no script and draws
// no page: the control shows the address and the page's text.
using AngleSharp.Html.Dom;
using AngleSharp.Html.Parser;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : System.Windows.Forms.Label
    {
        public Core.CoreWebView2 CoreWebView2 { get; private set; }

        public Uri Source => CoreWebView2?.Source == null ? null : new Uri(CoreWebView2.Source);

        TaskCompletionSource<bool> Initialized;

        /// <summary>Before the control's handle is created, initialization waits for it.</summary>
        public Task EnsureCoreWebView2Async()
        {
            if (Initialized == null)
            {
                Initialized = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                if (IsHandleCreated) Initialize();
                else HandleCreated += (s, e) => Initialize();
            }
            return Initialized.Task;
        }

        void Initialize()
        {
            if (CoreWebView2 != null) return;
            CoreWebView2 = new Core.CoreWebView2();
            CoreWebView2.NavigationCompleted += (s, e) => Text = CoreWebView2.Source + Environment.NewLine + CoreWebView2.Document?.Body?.TextContent;
            Initialized.SetResult(true);
        }

        public Task<string> ExecuteScriptAsync(string script) => CoreWebView2.ExecuteScriptAsync(script);

        public void Stop() => CoreWebView2?.Stop();
    }
}

namespace Microsoft.Web.WebView2.Core
{
    public enum CoreWebView2WebResourceContext { All }

    public class CoreWebView2NavigationCompletedEventArgs : EventArgs
    {
        public bool IsSuccess { get; internal set; }
        public int HttpStatusCode { get; internal set; }
    }

    public class CoreWebView2WebResourceRequest
    {
        public string Uri { get; internal set; }
    }

    public class CoreWebView2WebResourceResponse
    {
        public Stream Content { get; internal set; }
        public int StatusCode { get; internal set; }
    }

    public class CoreWebView2WebResourceRequestedEventArgs : EventArgs
    {
        public CoreWebView2WebResourceRequest Request { get; internal set; }
        public CoreWebView2WebResourceResponse Response { get; set; }
    }

    public class CoreWebView2Environment
    {
        /// <summary>
        /// The reason phrase and headers are ignored here; WebView2 sends them with the response.
        /// </summary>
        public CoreWebView2WebResourceResponse CreateWebResourceResponse(Stream content, int statusCode, string reasonPhrase, string headers)
            => new CoreWebView2WebResourceResponse { Content = content, StatusCode = statusCode };
    }

    public class CoreWebView2CookieManager
    {
        internal CookieContainer Cookies = new CookieContainer();

        public void DeleteAllCookies() => Cookies = new CookieContainer();
    }

    public class CoreWebView2Profile
    {
        internal CoreWebView2CookieManager CookieManager;

        /// <summary>
        /// Only cookies are cleared here, whereas WebView2 clears every kind of browsing data of
        /// the profile.
        /// </summary>
        public Task ClearBrowsingDataAsync()
        {
            CookieManager.DeleteAllCookies();
            return Task.CompletedTask;
        }
    }

    public class CoreWebView2
    {
        static readonly HttpClient Client = new HttpClient(new HttpClientHandler { UseCookies = false });
        readonly List<Regex> Filters = new List<Regex>();
        int Navigation;

        public CoreWebView2()
        {
            Profile = new CoreWebView2Profile { CookieManager = CookieManager };
        }

        public string Source { get; private set; }
        public CoreWebView2Environment Environment { get; } = new CoreWebView2Environment();
        public CoreWebView2CookieManager CookieManager { get; } = new CoreWebView2CookieManager();
        public CoreWebView2Profile Profile { get; }
        internal IHtmlDocument Document { get; private set; }

        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;
        public event EventHandler<CoreWebView2WebResourceRequestedEventArgs> WebResourceRequested;

        public void AddWebResourceRequestedFilter(string uri, CoreWebView2WebResourceContext context)
            => Filters.Add(new Regex("^" + Regex.Escape(uri).Replace("\\*", ".*") + "$"));

        /// <summary>
        /// This only marks the running navigation as stale so that its result is dropped; the HTTP
        /// request still completes, whereas WebView2 stops the navigation itself.
        /// </summary>
        public void Stop() => Navigation++;

        /// <summary>
        /// The stub runs nothing and always returns the JSON text null, whereas WebView2 runs the
        /// script and returns its result as JSON.
        /// </summary>
        public Task<string> ExecuteScriptAsync(string script) => Task.FromResult("null");

        /// <summary>Starts loading the page; NavigationCompleted tells when it is there.</summary>
        public async void Navigate(string uri)
        {
            int navigation = ++Navigation;
            string html = "";
            int status = 0;
            var requested = new CoreWebView2WebResourceRequestedEventArgs { Request = new CoreWebView2WebResourceRequest { Uri = uri } };
            if (Filters.Any(f => f.IsMatch(uri)))
            {
                WebResourceRequested?.Invoke(this, requested);
            }
            if (requested.Response != null)
            {
                status = requested.Response.StatusCode;
                if (requested.Response.Content != null)
                {
                    html = new StreamReader(requested.Response.Content).ReadToEnd();
                }
            }
            else
            {
                try
                {
                    var request = new HttpRequestMessage(HttpMethod.Get, uri);
                    request.Headers.Add("Cookie", CookieManager.Cookies.GetCookieHeader(request.RequestUri));
                    var response = await Client.SendAsync(request);
                    if (response.Headers.TryGetValues("Set-Cookie", out var cookies))
                    {
                        foreach (var cookie in cookies) CookieManager.Cookies.SetCookies(request.RequestUri, cookie);
                    }
                    status = (int)response.StatusCode;
                    html = await response.Content.ReadAsStringAsync();
                }
                catch (HttpRequestException)
                {
                }
            }
            if (navigation != Navigation) return;
            Source = uri;
            Document = new HtmlParser().ParseDocument(html);
            NavigationCompleted?.Invoke(this, new CoreWebView2NavigationCompletedEventArgs { IsSuccess = status >= 200 && status < 400, HttpStatusCode = status });
        }
    }
}

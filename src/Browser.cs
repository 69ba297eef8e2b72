/*
 * Wraps a WinForms WebView2 control and a DevTools DOM context over it. InitBrowser only starts
 * the core and raises BrowserReady. InitDriver also creates Driver, opens an optional page and
 * then raises DriverInitiated. CoreWebView2 stays null until EnsureCoreWebView2Async has finished,
 * so one of the init methods must be awaited before any navigation, filter or query here.
 */
using Microsoft.Web.WebView2.Core;
using System;
using System.Threading.Tasks;
using WebView2.DevTools.Dom;

namespace Obsalin
{
    public class BrowserConfig
    {
        /// <summary>Milliseconds to wait for elements.</summary>
        public int DefaultTimeout { get; set; } = 10000;
    }

    /// <summary>The embedded browser and the driver that reads its pages.</summary>
    public class Browser
    {
        public Microsoft.Web.WebView2.WinForms.WebView2 WebView { get; } = new Microsoft.Web.WebView2.WinForms.WebView2();

        public BrowserConfig Cfg { get; } = new BrowserConfig();

        /// <summary>
        /// Null until InitDriver runs; each InitDriver call replaces it with a new context.
        /// </summary>
        public WebView2DevToolsContext Driver { get; private set; }

        public event Action BrowserReady;

        public event Action DriverInitiated;

        public async Task InitBrowser()
        {
            await WebView.EnsureCoreWebView2Async();
            BrowserReady?.Invoke();
        }

        public async Task InitDriver(string url = "")
        {
            await WebView.EnsureCoreWebView2Async();
            Driver = await WebView.CoreWebView2.CreateDevToolsContextAsync();
            // Waits at most Cfg.DefaultTimeout (10000 ms unless changed), so DriverInitiated can
            // fire before a slow page has loaded.
            if (!string.IsNullOrEmpty(url)) await NavigateAndWaitAsync(url, Cfg.DefaultTimeout);
            DriverInitiated?.Invoke();
        }

        /// <summary>Opens url and waits until it has loaded, or at most timeout milliseconds.</summary>
        public async Task NavigateAndWaitAsync(string url, int timeout)
        {
            var loaded = new TaskCompletionSource<bool>();
            // TrySetResult does not throw when NavigationCompleted fires again before the handler
            // is removed. IsSuccess is never read, so a failed load ends the wait just like a good
            // one.
            EventHandler<CoreWebView2NavigationCompletedEventArgs> completed = (s, e) => loaded.TrySetResult(e.IsSuccess);
            // Attached before Navigate so that a fast completion is not missed.
            WebView.CoreWebView2.NavigationCompleted += completed;
            try
            {
                WebView.CoreWebView2.Navigate(url);
                // WhenAny does not throw on a timeout, so the method ends normally either way;
                // with a timeout of 30000 it returns after about 30 s at most, and the caller
                // can't tell a load from a timeout.
                await Task.WhenAny(loaded.Task, Task.Delay(timeout));
            }
            finally
            {
                // Removed in finally so handlers don't pile up over calls, even when Navigate
                // throws.
                WebView.CoreWebView2.NavigationCompleted -= completed;
            }
        }

        /// <summary>
        /// Starts the navigation and returns an already completed task, before the page loads.
        /// </summary>
        public Task NavigateToAsync(string url)
        {
            WebView.CoreWebView2.Navigate(url);
            return Task.CompletedTask;
        }

        /// <summary>Answers each address that a filter matches with a blocked, empty response.</summary>
        public void InitFilterUrl(string[] filterUrls, CoreWebView2WebResourceContext context)
        {
            foreach (var filterUrl in filterUrls)
            {
                WebView.CoreWebView2.AddWebResourceRequestedFilter(filterUrl, context);
            }
            // Each call adds one more handler. The handler answers every filtered request with
            // 403, whichever filter matched.
            WebView.CoreWebView2.WebResourceRequested += (s, e) => e.Response = WebView.CoreWebView2.Environment.CreateWebResourceResponse(null, 403, "Blocked", "");
        }

        public void DisposeBrowser() => WebView.Dispose();

        /// <summary>
        /// Makes a new DevTools context on each call instead of using Driver.
        /// </summary>
        public async Task<HtmlElement[]> GetElementsAsync(string selector)
            => await (await WebView.CoreWebView2.CreateDevToolsContextAsync()).QuerySelectorAllAsync(selector);

        public Task<string> ExecuteScriptAsync(string script) => WebView.ExecuteScriptAsync(script);
    }
}

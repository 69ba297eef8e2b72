// Stand-in for WebView2.DevTools.Dom (not served): elements over the browser stand-in's AngleSharp
// document. It has no script engine (EvaluateFunctionAsync throws) and no XPath engine.
using AngleSharp.Dom;
using Microsoft.Web.WebView2.Core;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace WebView2.DevTools.Dom
{
    public static class CoreWebView2Extensions
    {
        public static Task<WebView2DevToolsContext> CreateDevToolsContextAsync(this CoreWebView2 coreWebView2)
            => Task.FromResult(new WebView2DevToolsContext(coreWebView2));
    }

    public class WebView2DevToolsContext
    {
        readonly CoreWebView2 CoreWebView2;

        internal WebView2DevToolsContext(CoreWebView2 coreWebView2) => CoreWebView2 = coreWebView2;

        public Task<HtmlElement> QuerySelectorAsync(string selector) => Element.Wrap(CoreWebView2.Document?.QuerySelector(selector));

        public Task<HtmlElement[]> QuerySelectorAllAsync(string selector) => Element.WrapAll(CoreWebView2.Document?.QuerySelectorAll(selector));

        /// <summary>The empty expression selects nothing; other expressions need an XPath engine.</summary>
        public Task<HtmlElement> WaitForXPathAsync(string xpath)
            => xpath == "" ? Task.FromResult<HtmlElement>(null) : throw new NotSupportedException("XPath");

        public Task DisposeAsync() => Task.CompletedTask;
    }

    public class Element
    {
        internal IElement Node;

        internal static Task<HtmlElement> Wrap(IElement node)
            => Task.FromResult(node == null ? null : new HtmlElement { Node = node, OuterHtml = node.OuterHtml });

        internal static Task<HtmlElement[]> WrapAll(IHtmlCollection<IElement> nodes)
            => Task.FromResult((nodes ?? Enumerable.Empty<IElement>()).Select(n => new HtmlElement { Node = n, OuterHtml = n.OuterHtml }).ToArray());

        public Task<string> GetOuterHtmlAsync() => Task.FromResult(Node.OuterHtml);

        public Task<string> GetInnerTextAsync() => Task.FromResult(Node.TextContent);

        public Task<HtmlElement> QuerySelectorAsync(string selector) => Wrap(Node.QuerySelector(selector));

        public Task<HtmlElement[]> QuerySelectorAllAsync(string selector) => WrapAll(Node.QuerySelectorAll(selector));

        /// <summary>Nothing is laid out, so nothing scrolls.</summary>
        public Task ScrollIntoViewIfNeededAsync(object options = null) => Task.CompletedTask;

        /// <summary>
        /// Always throws in this stub, unlike the library, where it runs the script in the page and
        /// returns the result.
        /// </summary>
        public Task<T> EvaluateFunctionAsync<T>(string script, params object[] args)
            => throw new NotSupportedException("script");
    }

    public class HtmlElement : Element
    {
        public string OuterHtml { get; set; }
    }
}

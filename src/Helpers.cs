using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TreeNode = System.Windows.Forms.TreeNode;
using TreeNodeCollection = System.Windows.Forms.TreeNodeCollection;
using WebView2.DevTools.Dom;

namespace Obsalin
{
    public static class StringHelper
    {
        /// <summary>The text between the first start mark and the end mark after it; "" when a mark is missing.</summary>
        public static string GetBetween(string text, string start, string end)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(start) || string.IsNullOrEmpty(end)) return "";
            int from = text.IndexOf(start, StringComparison.Ordinal);
            if (from < 0) return "";
            from += start.Length;
            int to = text.IndexOf(end, from, StringComparison.Ordinal);
            return to < 0 ? "" : text.Substring(from, to - from);
        }

        /// <summary>
        /// Keeps the phone's digits, drops the filtered initial (the local trunk prefix) and puts the
        /// rest in the format's {0}, or after the format when it has none.
        /// </summary>
        public static string FormatPhone(string phone, string format, string filterInitial)
        {
            string digits = new string(phone.Where(char.IsDigit).ToArray());
            if (!string.IsNullOrEmpty(filterInitial) && digits.StartsWith(filterInitial)) digits = digits.Substring(filterInitial.Length);
            if (digits == "") return "";
            format = format ?? "";
            return format.Contains("{0}") ? string.Format(format, digits) : format + digits;
        }
    }

    public static class WebView2Helper
    {
        /// <summary>The first element that the selector finds, or null, also for a selector that can't be read.</summary>
        public static async Task<HtmlElement> FindElementSafe(this WebView2DevToolsContext driver, string selector, bool scrollIntoView)
        {
            try
            {
                var element = await driver.QuerySelectorAsync(selector);
                if (element != null && scrollIntoView) await element.ScrollIntoViewIfNeededAsync();
                return element;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>Waits up to timeout milliseconds for the selector to find elements; none when it never does.</summary>
        public static async Task<HtmlElement[]> WaitElementsSafe(this WebView2DevToolsContext driver, string selector, bool scrollIntoView, int timeout)
        {
            for (int waited = 0; ; waited += 250)
            {
                HtmlElement[] elements;
                try
                {
                    elements = await driver.QuerySelectorAllAsync(selector);
                }
                catch (Exception)
                {
                    elements = new HtmlElement[0];
                }
                if (elements.Length > 0 || waited >= timeout)
                {
                    if (scrollIntoView && elements.Length > 0) await elements[0].ScrollIntoViewIfNeededAsync();
                    return elements;
                }
                await Task.Delay(250);
            }
        }

        public static async Task<string> GetText(Element element, string defaultText)
        {
            string text = (await element.GetInnerTextAsync())?.Trim();
            return string.IsNullOrEmpty(text) ? defaultText : text;
        }

        /// <summary>Clears the browsing data, cookies among them; gives back the page to open again.</summary>
        public static async Task<string> ClearCache(Microsoft.Web.WebView2.WinForms.WebView2 webView)
        {
            await webView.CoreWebView2.Profile.ClearBrowsingDataAsync();
            return webView.Source?.ToString();
        }
    }

    public class RandomGenerator
    {
        static readonly Random Random = new Random();

        /// <summary>A whole number from min to max, both included.</summary>
        public int RandomNumber(int min, int max) => Random.Next(min, max + 1);
    }

    public static class TreeviewHelper
    {
        public static IEnumerable<TreeNode> Descendants(TreeNodeCollection nodes)
            => nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Descendants(n.Nodes)));
    }
}

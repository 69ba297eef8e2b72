/*
 * Handles a cache-clear menu command and scrapes merchant listing items from the loaded page into
 * the session's lead targets. UpdateAndRetrieveElements first copies each matching element's outer
 * HTML into LstStr, then walks the kept elements in the same order. For each one it builds a URL
 * from the first link and reads its heading text. It adds a LeadTarget, skipping duplicates by
 * external id, until Session.TargetLimit is reached.
 */
using AngleSharp.Dom;
using AngleSharp.Html.Dom;
using Microsoft.Web.WebView2.WinForms;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WebView2.DevTools.Dom;
using Element = WebView2.DevTools.Dom.Element;
using HtmlElement = WebView2.DevTools.Dom.HtmlElement;

namespace Obsalin
{
    public partial class FrmBusinesslistComNg : FrmWithCallBack
    {
        /// <summary>
        /// Navigation runs only when the user confirms and the cache helper returns a non-empty
        /// URL; the success tip appears before the page reloads.
        /// </summary>
        private async void MnClearCache_Click(object sender, EventArgs e)
        {
            bool confirm = ShowAskDialog("", "", Sunny.UI.UIStyle.Orange, false);
            if (confirm)
            {
                string url = await WebView2Helper.ClearCache(Browser.WebView);
                if (!string.IsNullOrEmpty(url))
                {
                    UIMessageTip.ShowOk(BaseConfig<TranslationTexts>.Current.Successfully, -1, null, null, false);
                    await Browser.NavigateToAsync(url);
                }
            }
        }

        private async Task<List<HtmlElement>> UpdateAndRetrieveElements()
        {
            // step records the last stage reached, so the exception log can show where the failure
            // happened.
            int step = 0;
            List<HtmlElement> selectedElementSafe = new List<HtmlElement>();
            try
            {
                step = 1;

                Session.LastProcess = "";
                // LstStr is cleared so its indexes line up with selectedElementSafe; the second
                // loop reads LstStr[i] for the i-th kept element.
                LstStr.Clear();

                step = 2;

                HtmlElement[] res = await Driver.WaitElementsSafe("#merchant-grid ul > li[data-href]", false, Browser.Cfg.DefaultTimeout);
                if (res.Length > 0)
                {
                    foreach (HtmlElement element in res)
                    {
                        string html = await element.GetOuterHtmlAsync();
                        if (!string.IsNullOrEmpty(html))
                        {
                            LstStr.Add(html);
                            selectedElementSafe.Add(element);
                        }
                    }
                }

                step = 3;

                // With no items it logs and returns the empty list, leaving Session.LastUpdate
                // unchanged.
                if (selectedElementSafe.Count() == 0)
                {
                    AddLog(Sunny.UI.BaseConfig<TranslationTexts>.Current.NoResultStop, "", true);
                    return selectedElementSafe;
                }

                step = 4;

                int i = 0;
                foreach (HtmlElement element in selectedElementSafe)
                {
                    step = 5;
                    // The limit check runs before each item, e.g. with a limit of 10 and 9 stored
                    // targets, at most one more is added.
                    if (Session.Targets.Count >= Session.TargetLimit) break;

                    step = 6;

                    string url = "";
                    string nama = "";
                    string html2 = LstStr[i];
                    IHtmlDocument doc = Parser.ParseDocument(html2);
                    i++;
                    step = 7;
                    IHtmlCollection<IElement> elements = doc.GetElementsByTagName("a");
                    if (elements.Length > 0)
                    {
                        step = 8;
                        // The first anchor's href is appended to UrlUtama, so "/m/1" becomes
                        // UrlUtama + "/m/1".
                        url = UrlUtama + elements[0].GetAttribute("href");

                        step = 9;
                        Element elementname = await element.QuerySelectorAsync("h3");

                        if (elementname != null)
                        {
                            nama = await WebView2Helper.GetText(elementname, "");
                        }

                        step = 10;

                        if (!string.IsNullOrEmpty(nama))
                        {
                            // The id is cut from the HTML-escaped data-biz attribute, hence the
                            // &quot; markers.
                            string extId = StringHelper.GetBetween(html2, " data-biz=\"{&quot;_key&quot;:&quot;", "&quot");

                            // Targets already stored with the same ExtId are skipped.
                            if (Session.Targets.Where(x => x.ExtId == extId).Count() == 0)
                            {
                                Session.Targets.Add(
                                    new LeadTarget(extId, nama, url, ToolCode, Session.SearchKeyword)
                                );
                            }
                        }
                    }
                }

                Session.LastUpdate = DateTime.UtcNow;
            }
            catch (Exception ex)
            {
                // On any exception the method logs the step and still returns the elements
                // collected so far.
                AddLog(string.Format("[ts:{0}] [msg:{1}]", step, ex.Message), "臬臛臛臆臛", true);
            }
            return selectedElementSafe;
        }
    }
}

/*
 * Walks a results page in the shared WebView2 browser and clicks listings that show a
 * business-profile marker. GetList copies each result's outer HTML, runs one injected click
 * script, waits, and then calls ScrollAndNextPage. ScrollAndNextPage repeats GetList and scrolls
 * the page until the browser is gone or no results remain. The IsScrolling flag is shared state
 * that keeps the two methods from starting a second loop. The rest maps category labels to ids,
 * applies translated captions, logs messages and shows a countdown.
 */
using Mapster;
using Newtonsoft.Json;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using WebView2.DevTools.Dom;
using HtmlElement = WebView2.DevTools.Dom.HtmlElement;
using Module = global::Module1;

namespace Obsalin
{
    public partial class FrmBusinesslistComNg : FrmWithCallBack
    {
        /// <summary>
        /// Tests the label against each pair in order, and the first match returns its id. A label
        /// that matches nothing, including null, returns the empty string.
        /// </summary>
        private string GetCategoryId(string Category)
        {
            var ret = "";
            if (Category == Module.SERT("", 865814121)) ret = Module.SERT("", 67918341);
            else if (Category == Module.SERT("⸨⸜⸝⸆⸄⸆⸝⸀⸟⸌", 1607413353)) ret = Module.SERT("", 1902757624);
            else if (Category == Module.SERT("", 980869995)) ret = Module.SERT("", 593061422);
            else if (Category == Module.SERT("ദദഡ", 2018352898)) ret = Module.SERT("color", 487836252);
            else if (Category == Module.SERT("", 700409094)) ret = Module.SERT("", 1923464139);
            else if (Category == Module.SERT("", 1443794699)) ret = Module.SERT("", 1741525661);
            else if (Category == Module.SERT("", 1308114862)) ret = Module.SERT("", 446210359);
            else if (Category == Module.SERT("", 478470029)) ret = Module.SERT("", 1034632017);
            else if (Category == Module.SERT("⣚⣪⣡⣦⣦⣥⣺", 730671241)) ret = Module.SERT("೸೰೗೹೤೹", 1439380942);
            else if (Category == Module.SERT("", 726767377)) ret = Module.SERT("", 453319798);
            else if (Category == Module.SERT("", 920381283)) ret = Module.SERT("", 1239710758);
            else if (Category == Module.SERT("ꬴ", 169858454)) ret = Module.SERT("머絃", 1059533863);
            else if (Category == Module.SERT("́͘͜͡͠", 1109842939)) ret = Module.SERT("ѝ畷", 1977652030);
            else if (Category == Module.SERT("笪", 1384284148)) ret = Module.SERT("佇ક", 1004794671);
            else if (Category == Module.SERT("", 614742348)) ret = Module.SERT("", 530245885);
            else if (Category == Module.SERT("", 694051123)) ret = Module.SERT("", 2129308975);
            else if (Category == Module.SERT("៵៙៖៍\u17DE៙៛៌៍៊៑៖\u17DFមឞម៱៖ៜ៍់៌៊េ", 1970739128)) ret = Module.SERT("", 268024295);
            else if (Category == Module.SERT("ਡਦਦਨ", 263058472)) ret = Module.SERT("୵loye", 1882214710);
            else if (Category == Module.SERT("", 1689169022)) ret = Module.SERT("", 991026583);
            else if (Category == Module.SERT("", 405592924)) ret = Module.SERT("ｭｯｺｫｩ｡ｼｷＡｺｼｯ｠ｽｾ｡ｼｺＣ｣｡ｺ｡ｼｧ｠ｩ", 310574862);
            else if (Category == Module.SERT("", 1091705791)) ret = Module.SERT("ⱸerts亰Ｌ", 517180857);
            else if (Category == Module.SERT("", 275370065)) ret = Module.SERT("", 1597077449);
            return ret;
        }

        /// <summary>
        /// Invoke takes the async lambda as a plain Action, so Invoke returns at the first await
        /// and the caller does not wait for the countdown. An input of 3 logs 3, 2 and 1 one second
        /// apart. Zero or a negative input logs nothing.
        /// </summary>
        public void ShowWaiting(int inSecond) { Invoke(new Action(async () => { while (inSecond > 0) { AddLog($"Delay => {inSecond}"); await Task.Delay(1000); inSecond--; } })); }
        /// <summary>
        /// Messages are dropped without notice while Log is unset.
        /// </summary>
        public void AddLog(string Message, string Category = "Info", bool AddToDebug = true) { if (Log != null) Log.AddData(ToolName, Message, Category, AddToDebug); }

        public void TranslateForm()
        {
            // Log and Result use null-conditional calls because either may not exist yet.
            var T = BaseConfig<TranslationTexts>.Current;
            LblCategory.Text = T.Category;
            LblLimitResults.Text = T.LimitResults;
            LblData.Text = T.Data;
            LblSaveToList.Text = T.SaveToList;
            LblOptions.Text = T.Options;
            IsDebug.Text = T.IsDebug;
            IsLoadImages.Text = T.IsLoadImages;
            BtnProses.Text = T.Start;
            BtnContinue.Text = T.Continue;
            BtnExportToExcel.Text = T.ExportToExcel;
            BtnOtherOptions.Text = T.OtherOptions;
            BtnActions.Text = T.Actions;
            MnClearCache.Text = T.ClearCache;
            MnTest.Text = T.Test;
            TabProcess.Text = T.Process;
            TabResult.Text = T.Results;
            TabLogs.Text = T.Logs;
            Log?.Translate();
            Result?.Translate();
        }

        /// <summary>
        /// Allows only one scroll loop at a time. While a loop is running, the ScrollAndNextPage
        /// call at the end of GetList returns at once.
        /// </summary>
        private bool IsScrolling;

        /// <summary>
        /// Callers cannot await this method. Each pass waits 2 seconds, runs GetList (which may add
        /// a 20-second wait after a click), and then scrolls down 300 pixels.
        /// </summary>
        public async void ScrollAndNextPage()
        {
            if (IsScrolling) return;
            IsScrolling = true;
            while (true)
            {
                await Task.Delay(2000);
                // Leaving here still resets IsScrolling below, so a later call can start a new
                // loop.
                if (Module.Browser == null) break;
                var Next = await GetList();

                await Module.Browser.ExecuteScriptAsync("window.scrollBy(0 ,300);");
                // The scroll runs before this check, so the last pass still scrolls once.
                if (Next.Count == 0) break;
            }
            IsScrolling = false;
        }

        /// <summary>
        /// Results are copied as outer-HTML strings into detached HtmlElement objects, so later
        /// matching compares text instead of live DOM handles.
        /// </summary>
        public async Task<List<HtmlElement>> GetList()
        {
            var Next = new List<HtmlElement>();
            var Elements = await Module.Browser.GetElementsAsync(".search-results-list-container .search-results-list .search-results-result");
            foreach (var E in Elements) Next.Add(new HtmlElement() { OuterHtml = await E.GetOuterHtmlAsync() });

            var Click = new List<string>();
            foreach (var E in Next)
            {
                // The profile marker is checked in both English and Japanese. Entries whose HTML
                // already holds a businesslist.com link are skipped.
                if (E.OuterHtml.Contains("Business Profile") || E.OuterHtml.Contains("ビジネスプロフィール"))
                {
                    if (E.OuterHtml.Contains(".businesslist.com/")) continue;
                    await Task.Delay(10);
                    // JSON encoding turns the HTML into a quoted JavaScript string literal with
                    // non-ASCII characters escaped, so the script can compare it directly with
                    // outerHTML.
                    var Html = JsonConvert.SerializeObject(E.OuterHtml, new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeNonAscii });
                    // The script scans the live result nodes for the one whose outerHTML equals
                    // the copy, then clicks it. It assigns JCall strings to x and c along the way.
                    Click.Add($@"
var Data = document.querySelector('.search-results-list-container .search-results-list').querySelectorAll('.search-results-result');
var i = 0; var x = '{JCall("ClickAndReturnLoad", "ThisToolId")}';
while (Data[i].outerHTML != {Html}) {{ i++; x = '{JCall("ClickAndReturnFalse", "ThisToolId")}';
    if (Data[i].outerHTML == {Html}) break;
}} if (Data[i].outerHTML == {Html}) {{ Data[i].click(); c = '{JCall("ClickAndReturnTrue", "ThisToolId")}'; }}");
                }
            }

            // Because of the break, at most one script runs per call. It is followed by a
            // 20-second pause before the scroll loop is asked to continue.
            foreach (var Cl in Click) { await Module.Browser.ExecuteScriptAsync(Cl); await Task.Delay(20000); ScrollAndNextPage(); break; }
            // Returns every copied result, clicked or not, so the scroll loop stops only when the
            // page lists no results.
            return Next;
        }

    }
}

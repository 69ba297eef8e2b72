/*
 * Loads the saved session from a JSON file next to the program, or makes a new one, and writes
 * result and log data back to that file. Builds the browser and puts it on the process tab.
 * InitializeComponent must run first in the constructor, because session loading and browser setup
 * use the controls it creates. StartScrape opens the category page, collects the targets and then
 * either stops or goes on to the details.
 */
using AngleSharp.Html.Parser;
using Newtonsoft.Json;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using WebView2.DevTools.Dom;

namespace Obsalin
{
    public partial class FrmBusinesslistComNg : FrmWithCallBack
    {
        public string ToolName => "Businesslist";

        public string ToolCode => "BusinesslistComNg";

        /// <summary>
        /// The URL_UTAMA environment variable, when it is set, replaces the site address. It is
        /// read once per form.
        /// </summary>
        public string UrlUtama { get; set; } = Environment.GetEnvironmentVariable("URL_UTAMA") ?? "https://www.businesslist.com.ng";

        public AppSession Session { get; set; }

        /// <summary>The saved session was still processing when the tool last stopped.</summary>
        public bool IsLastSessionNotCompleted { get; set; }

        public Browser Browser { get; set; }

        public WebView2DevToolsContext Driver => Browser?.Driver;

        public List<string> LstStr { get; } = new List<string>();

        public HtmlParser Parser { get; } = new HtmlParser();

        /// <summary>
        /// Named after ToolCode, so the file is BusinesslistComNg.json in the program's base
        /// folder.
        /// </summary>
        string SessionFile => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ToolCode + ".json");

        public FrmBusinesslistComNg()
        {
            InitializeComponent();
            // A missing file gives a fresh session with default settings.
            Session = File.Exists(SessionFile)
                ? JsonConvert.DeserializeObject<AppSession>(File.ReadAllText(SessionFile))
                : new AppSession(ToolCode, ToolName, new AppSettings());
            // Read straight after loading, so it keeps the IsProcessing state that was saved in
            // the file.
            IsLastSessionNotCompleted = Session.IsProcessing;
            TranslateForm();
            SetupBrowser();
        }

        public void SaveSession(bool showTip)
        {
            // Copies the current result and log lists into the session first, so the file holds
            // what the grids show.
            Session.SetData(Result.Datas, Log.Datas);
            File.WriteAllText(SessionFile, JsonConvert.SerializeObject(Session));
            if (showTip) UIMessageTip.ShowOk(BaseConfig<TranslationTexts>.Current.Successfully);
        }

        /// <summary>Fills SaveToList from the lists file that ships with the program.</summary>
        public async Task SetDataList(bool showTip)
        {
            // Reads the file on a worker thread; the code after the await goes on in the caller's
            // context and fills the tree.
            string json = await Task.Run(() => File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lists.json")));
            SaveToList.Nodes.Clear();
            foreach (var list in JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(json))
            {
                // Every entry needs both an Id and a Name key; if one is missing, the dictionary
                // indexer throws KeyNotFoundException.
                SaveToList.Nodes.Add(list["Id"], list["Name"]);
            }
            if (showTip) UIMessageTip.ShowOk(BaseConfig<TranslationTexts>.Current.Successfully);
        }

        public void SetupBrowser()
        {
            Browser = new Browser();
            // A static reference, so the last form that was set up wins.
            Module1.Browser = Browser;
            Browser.WebView.Dock = DockStyle.Fill;
            TabProcess.Controls.Add(Browser.WebView);
            // The web view fills the space that the left-docked settings panel leaves free.
            Browser.WebView.BringToFront();
            // Must be attached before InitBrowser or InitDriver runs, or the events are missed.
            Browser.BrowserReady += OnBrowserReady;
            Browser.DriverInitiated += OnDriverInitiated;
        }

        public void AsyncRun()
        {
            ApplyUrlFilter();
            TimerWaiting.Start();
            BtnProses.Enabled = true;
            BtnActions.Enabled = true;
            // Not awaited; the page loads after AsyncRun has returned.
            Browser.NavigateToAsync(UrlUtama);
        }

        /// <summary>While processing: collects the targets of the category's list page and gets their details.</summary>
        public void StartScrape(ref int step)
        {
            // Set at once, so the caller sees 1 even when nothing is processing.
            step = 1;
            if (Session.IsProcessing) Scrape();

            // Async void: StartScrape returns at the first await, and no exception from here
            // reaches its caller.
            async void Scrape()
            {
                // The category page is UrlUtama, then "/", then the category id; the wait is up to
                // 30 s.
                await Browser.NavigateAndWaitAsync(UrlUtama + "/" + GetCategoryId(Session.Category), 30000);
                await UpdateAndRetrieveElements();
                // No targets on the page ends the run.
                if (Session.Targets.Count == 0) StopScrape();
                else await GetDetail();
            }
        }

        /// <summary>The callback's name for a script, with no quotes in it.</summary>
        public string JCall(string name, string toolId) => (name + "_" + toolId).Replace("'", "").Replace("\"", "");

        /// <summary>
        /// Form must be set first; Total becomes the bar's maximum and the bar starts at 0.
        /// </summary>
        private class ScrapeProgress
        {
            public FrmBusinesslistComNg Form;
            public int Total;

            public void ShowProgressBar()
            {
                Form.Progres.Maximum = Total;
                Form.Progres.Value = 0;
                Form.Progres.Visible = true;
            }
        }

        /// <summary>
        /// Match a target by Url and a lead by ExtId against Dt, which must be set before either
        /// call.
        /// </summary>
        private class LeadProcessor
        {
            public Lead Dt;

            public bool HasSameUrl(LeadTarget target) => target.Url == Dt.Url;
            public bool HasSameExtId(Lead lead) => lead.ExtId == Dt.ExtId;
        }

        private static class BinderCallSites
        {
            public static CallSite<Action<CallSite, object, Account, string>> TagSite;
        }

        private static class NoteCallSites
        {
            public static CallSite<Action<CallSite, object, Account, string>> NoteSite;
        }
    }
}

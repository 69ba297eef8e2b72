/*
 * These UI tests click the form's settings dialog, cache menu and list refresh on the UI thread,
 * then check the session, the saved settings file and what the local site receives next. The
 * helpers open the settings dialog with a posted click, press a dialog button by its caption, and
 * count the h1 elements on a page after navigating to it.
 */
using Sunny.UI;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Obsalin.Tests
{
    public class ActionsTests : Ui
    {
        static FrmBusinesslistComNgSetting OpenSettings(FrmBusinesslistComNg form)
        {
            // The click is posted rather than sent, so the test thread does not wait inside the
            // handler; if the dialog is shown modally, a sent click would return only after the
            // dialog closed.
            Post(() => form.BtnOtherOptions.PerformClick());
            WaitFor(() => Application.OpenForms.OfType<FrmBusinesslistComNgSetting>().Any());
            return On(() => Application.OpenForms.OfType<FrmBusinesslistComNgSetting>().First());
        }

        static void Press(Form dialog, string button)
        {
            // Clicks the first button whose text equals the caption, then waits until the dialog
            // is hidden, which both OK and Cancel are expected to cause.
            Post(() => dialog.Controls.OfType<Button>().First(b => b.Text == button).PerformClick());
            WaitFor(() => !dialog.Visible);
        }

        static int Headings(FrmBusinesslistComNg form, string page)
        {
            Run(() => form.Browser.NavigateAndWaitAsync(Site + page, 30000));
            // A page whose load is filtered is expected to show no h1 elements.
            return Run(() => form.Browser.GetElementsAsync("h1")).Length;
        }

        [Fact]
        public void SettingsOkKeepsTheEditAndItsUrlFilterBlocks()
        {
            var form = Start();
            var browser = form.Browser;
            var settings = OpenSettings(form);
            On(() => ((AppSettings)settings.Controls.OfType<PropertyGrid>().First().SelectedObject).FilterUrls = "*/biz/b2.html");
            Press(settings, "OK");
            // OK is expected to replace the browser, so the wait holds until the new browser has a
            // page and Start is enabled again.
            WaitFor(() => form.Browser != browser && form.BtnProses.Enabled && form.Browser.WebView.Source != null);
            Assert.Equal("*/biz/b2.html", form.Session.Cfg.FilterUrls);
            // The edit must reach the settings file on disk as well as the in-memory config.
            Assert.Contains("*/biz/b2.html", File.ReadAllText(Path.Combine(Folder, "BusinesslistComNg.json")));
            // The filtered page gives no heading, while an unfiltered page on the same site still
            // gives its one.
            Assert.Equal(0, Headings(form, "/biz/b2.html"));
            Assert.Equal(1, Headings(form, "/biz/a1.html"));
        }

        [Fact]
        public void SettingsCancelChangesNothing()
        {
            var form = Start();
            var browser = form.Browser;
            var settings = OpenSettings(form);
            On(() => ((AppSettings)settings.Controls.OfType<PropertyGrid>().First().SelectedObject).IntervalDetailMax = 99);
            Press(settings, "Cancel");
            // 5 is the default value; the edit to 99 in the grid is discarded and the same browser
            // object is kept.
            Assert.Equal(5, form.Session.Cfg.IntervalDetailMax);
            Assert.Same(browser, form.Browser);
        }

        [Fact]
        public void ClearCacheAsksThenDropsTheCookiesAndReopensThePage()
        {
            var form = Start();
            Headings(form, "/");
            // The first load receives visit=1 from the server, and the second load sends it back.
            Assert.Equal("visit=1", LastCookie);
            // When the confirmation is answered no, clearing is skipped and the cookie is still
            // sent.
            Answer = false;
            On(() => form.MnClearCache.PerformClick());
            Headings(form, "/");
            Assert.Equal("visit=1", LastCookie);
            Answer = true;
            // The current request count lets the wait see the reload that follows clearing.
            int requests = Requests;
            On(() => form.MnClearCache.PerformClick());
            WaitFor(() => Requests > requests);
            // After clearing, the reload carries no Cookie header.
            Assert.True(string.IsNullOrEmpty(LastCookie));
            // Each of the two clicks asked for confirmation once.
            Assert.Equal(2, Dialogs.Count);
        }

        [Fact]
        public void RefreshShowsAListAddedToTheFile()
        {
            var form = Start();
            string file = Path.Combine(Folder, "lists.json");
            string lists = File.ReadAllText(file);
            try
            {
                // Adds a third list with Id 3 by inserting it before the closing bracket of the
                // JSON array.
                File.WriteAllText(file, lists.Replace("]", ", { \"Id\": \"3\", \"Name\": \"Suppliers\" } ]"));
                On(() => form.BtnRefreshList.PerformClick());
                WaitFor(() => form.SaveToList.Nodes.Count == 3);
                // Nodes are looked up by key, which is the list Id.
                On(() => Assert.Equal("Suppliers", form.SaveToList.Nodes["3"].Text));
            }
            finally
            {
                // The file is restored so other tests still see only the two original lists.
                File.WriteAllText(file, lists);
            }
        }
    }
}

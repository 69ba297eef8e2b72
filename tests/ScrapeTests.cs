/*
 * These tests cover a scrape run and the private helpers it relies on. StartChecked sets up the
 * ready form with no delay between detail visits and with the first list checked, which is the
 * state a run needs. The tests then press Start and wait until the session stops processing and
 * the button is enabled again. Private methods are called through reflection and awaited on the UI
 * thread, and the StringHelper functions are called directly.
 */
using Sunny.UI;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;

namespace Obsalin.Tests
{
    public class ScrapeTests : Ui
    {
        FrmBusinesslistComNg StartChecked(out Host.Menu menu)
        {
            var form = Start();
            menu = (Host.Menu)form.FrmMenu;
            On(() =>
            {
                // A zero minimum and maximum interval remove the pause between business visits, so
                // a run ends quickly.
                form.Session.Cfg.IntervalDetailMin = 0;
                form.Session.Cfg.IntervalDetailMax = 0;
                // A checked list is required; otherwise Start only shows a warning, as the no-list
                // test shows.
                form.SaveToList.Nodes[0].Checked = true;
            });
            return form;
        }

        [Fact]
        public void StartCollectsTargetsVisitsEachAndReturnsToIdle()
        {
            var form = StartChecked(out var menu);
            On(() => form.BtnProses.PerformClick());
            // Starting a run makes exactly one call to the host menu.
            Assert.Single(menu.Calls);
            // While the run is going, the Start button reads Stop.
            On(() => Assert.Equal(BaseConfig<TranslationTexts>.Current.Stop, form.BtnProses.Text));
            WaitFor(() => !form.Session.IsProcessing && form.BtnProses.Enabled);
            On(() =>
            {
                // The local home page gives three targets, so the progress maximum is 3; the queue
                // is empty afterwards and the last page visited is c3.
                Assert.Equal(3, form.Progres.Maximum);
                Assert.Empty(form.Session.Targets);
                // ListIds holds the Id of the first node, the one that was checked.
                Assert.Equal(new List<string> { "1" }, form.Session.ListIds);
                Assert.Equal(Site + "/biz/c3.html", form.Browser.WebView.Source.ToString());
                Assert.Equal(BaseConfig<TranslationTexts>.Current.Start, form.BtnProses.Text);
                Assert.True(form.Category.Enabled && form.SaveToList.Enabled && form.BtnOtherOptions.Enabled);
            });
            // The session saved on disk is marked as not processing, so reopening the form would
            // not offer to resume it.
            Assert.Contains("\"IsProcessing\":false", System.IO.File.ReadAllText(System.IO.Path.Combine(Folder, "BusinesslistComNg.json")));
        }

        [Fact]
        public void StartWithNoBusinessListedLogsItAndReturnsToIdle()
        {
            var form = StartChecked(out _);
            On(() =>
            {
                // Pointing the main address at /biz with a zero timeout gives a page where no
                // business is found, without a long wait.
                form.UrlUtama = Site + "/biz";
                form.Browser.Cfg.DefaultTimeout = 0;
                form.BtnProses.PerformClick();
            });
            WaitFor(() => !form.Session.IsProcessing && form.BtnProses.Enabled);
            On(() => Assert.Contains(form.Log.Datas, l => l.Message == BaseConfig<TranslationTexts>.Current.NoResultStop));
        }

        [Fact]
        public void StartWithNoListCheckedWarnsAndStartsNothing()
        {
            var form = Start();
            On(() => form.BtnProses.PerformClick());
            // The only dialog is the warning, and the host menu receives no call.
            Assert.Equal(new[] { BaseConfig<TranslationTexts>.Current.SelectListBeforeStart }, Dialogs);
            Assert.Empty(((Host.Menu)form.FrmMenu).Calls);
            On(() => Assert.True(!form.Session.IsProcessing && form.BtnProses.Enabled));
        }

        [Fact]
        public void CountdownBetweenBusinessesLeavesTheFormFree()
        {
            var form = Start();
            // ShowWaiting returns before the countdown runs out: the log already has the first
            // step, 30, but not the last, 1, so the UI thread is not held for the delay.
            On(() => form.ShowWaiting(30));
            On(() =>
            {
                Assert.Contains(form.Log.Datas, l => l.Message == "Delay => 30");
                Assert.DoesNotContain(form.Log.Datas, l => l.Message == "Delay => 1");
            });
        }

        [Fact]
        public void CollectsUpToTheLimitAndEachBusinessOnce()
        {
            var form = Start();
            // UpdateAndRetrieveElements returns a Task, which is awaited on the UI thread once the
            // browser is started and the page has loaded.
            var collect = typeof(FrmBusinesslistComNg).GetMethod("UpdateAndRetrieveElements", BindingFlags.NonPublic | BindingFlags.Instance);
            string[] Collect(string page, int limit)
            {
                // Each collection starts from an empty target list with the given limit.
                On(() => { form.Session.Targets.Clear(); form.Session.TargetLimit = limit; });
                Run(async () =>
                {
                    await form.Browser.InitDriver();
                    await form.Browser.NavigateAndWaitAsync(Site + page, 30000);
                    await (Task)collect.Invoke(form, null);
                });
                // Each target is written as id, name and URL, for example a1 Ade Bakery followed
                // by its full page address.
                return On(() => form.Session.Targets.Select(t => t.ExtId + " " + t.Name + " " + t.Url).ToArray());
            }
            // With a limit of 2, collection on the home page stops after a1 and b2.
            Assert.Equal(new[] { "a1 Ade Bakery " + Site + "/biz/a1.html", "b2 Bola Motors " + Site + "/biz/b2.html" }, Collect("/", 2));
            // On /color, with room for ten, b2 and c3 each appear once.
            Assert.Equal(new[] { "b2", "c3" }, Collect("/color", 10).Select(t => t.Split(' ')[0]));
        }

        [Fact]
        public void GetCategoryIdMapsKnownCategoriesOnly()
        {
            // The form is built but not shown, which is enough for the category mapping.
            var form = On(() => new FrmBusinesslistComNg());
            var categoryId = typeof(FrmBusinesslistComNg).GetMethod("GetCategoryId", BindingFlags.NonPublic | BindingFlags.Instance);
            string Id(string category) => (string)categoryId.Invoke(form, new object[] { category });
            // A known category name gives its id; an empty or unknown name gives an empty string.
            Assert.Equal("color", Id("ദദഡ"));
            Assert.Equal("", Id(""));
            Assert.Equal("", Id("unknown"));
            On(() => form.Dispose());
        }

        [Fact]
        public void StringHelperCutsBetweenMarksAndFormatsPhones()
        {
            // Takes the text between the start mark and the end mark that follows it, here the id
            // inside the HTML-escaped JSON attribute.
            Assert.Equal("a1", StringHelper.GetBetween("<li data-biz=\"{&quot;_key&quot;:&quot;a1&quot;}\">", "&quot;_key&quot;:&quot;", "&quot"));
            // A missing start or end mark, or an empty start mark, gives an empty string.
            Assert.Equal("", StringHelper.GetBetween("abc", "x", "c"));
            Assert.Equal("", StringHelper.GetBetween("abc", "a", "x"));
            Assert.Equal("", StringHelper.GetBetween("abc", "", "c"));
            // The expected phone values follow these rules: 0803-123 4567 keeps its digits
            // 08031234567, drops the leading 0 and gets +234 in front; a prefix containing {0}
            // puts the digits in that place; text with no digits gives an empty string.
            Assert.Equal("+2348031234567", StringHelper.FormatPhone("0803-123 4567", "+234", "0"));
            Assert.Equal("+234 8031234567", StringHelper.FormatPhone("(803) 123 4567", "+234 {0}", "0"));
            Assert.Equal("", StringHelper.FormatPhone("n/a", "+234", "0"));
        }
    }
}

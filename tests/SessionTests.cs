/*
 * These tests check how the form treats a session saved to disk: an unfinished session is offered
 * for resuming, and a finished one is not. Saved builds the session content, and Start writes it
 * before building the form. These starts skip the readiness wait, because the offer is shown while
 * the form opens.
 */
using Sunny.UI;
using System.Collections.Generic;
using Xunit;

namespace Obsalin.Tests
{
    public class SessionTests : Ui
    {
        static AppSession Saved(bool processing)
        {
            // Page 3 with a target, a lead and a log makes a restored session easy to tell apart
            // from a fresh one, which starts on page 1 with nothing.
            var saved = new AppSession("BusinesslistComNg", "Businesslist", new AppSettings()) { IsProcessing = processing, Page = 3 };
            saved.Targets.Add(new LeadTarget("b2", "Bola Motors", "u", "BusinesslistComNg", ""));
            saved.SetData(new List<Lead> { new Lead { Name = "Ade Bakery" } }, new List<Log> { new Log { Message = "saved log" } });
            return saved;
        }

        [Fact]
        public void UnfinishedSessionIsOfferedAndYesBringsItBack()
        {
            var form = Start(Saved(true), waitReady: false);
            // The offer names the crawl by the display name given to the session.
            Assert.Equal(new[] { Core.Current.SessionNotCompleted.Replace("[NamaCrawl]", "Businesslist") }, Dialogs);
            On(() =>
            {
                Assert.Equal("saved log", form.Log.Datas[0].Message);
                Assert.Equal("Ade Bakery", Assert.Single(form.Result.Datas).Name);
                Assert.True(form.BtnContinue.Visible);
            });
            // After resuming, the driver is still set up, and the host is asked to show the
            // balance.
            WaitFor(() => form.Driver != null);
            Assert.Contains("ShowBalance(Obsalin.Account, 1)", ((Host.Menu)form.FrmMenu).Calls);
            // Continue hides itself and leaves the form idle, ready to start.
            On(() => form.BtnContinue.PerformClick());
            On(() => Assert.True(!form.BtnContinue.Visible && form.BtnProses.Text == BaseConfig<TranslationTexts>.Current.Start));
        }

        [Fact]
        public void NoStartsAfreshAndFinishedSessionIsNotOffered()
        {
            Answer = false;
            var form = Start(Saved(true), waitReady: false);
            Assert.Single(Dialogs);
            On(() =>
            {
                Assert.Empty(form.Log.Datas);
                Assert.Empty(form.Result.Datas);
                Assert.Empty(form.Session.Targets);
                Assert.Equal(1, form.Session.Page);
                Assert.False(form.BtnContinue.Visible || form.Session.IsProcessing);
            });
            // Closes the first form before the second start in the same test.
            Dispose();
            Dialogs.Clear();
            form = Start(Saved(false));
            // A session that is not processing brings no dialog.
            Assert.Empty(Dialogs);
            On(() => Assert.False(form.BtnContinue.Visible));
        }
    }
}

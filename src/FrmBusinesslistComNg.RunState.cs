/*
 * Switches the scraping form between a running and an idle state by toggling its controls, the
 * processing flags on Session and the two save timers. RestoreSessionControls resumes a saved run:
 * it locks the inputs, sets the button to Stop and calls GetDetail. StopScrape reverses those
 * settings and then saves the session. ApplyUrlFilter passes configured URL filters to the
 * browser, and IncreaseProgress advances the progress bar.
 */
using Microsoft.Web.WebView2.Core;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows.Forms;

namespace Obsalin
{
    public partial class FrmBusinesslistComNg : FrmWithCallBack
    {
        private void RestoreSessionControls()
        {
            BtnContinue.Visible = false;
            // A run resumes only when the saved last process equals the value from Module1.SERT;
            // otherwise the form stays idle with the continue button hidden.
            if (Session.LastProcess == Module1.SERT("ᐴᐖᐇᐷᐖᐇᐒᐚᐟ", 1380193395))
            {
                Category.Enabled = false;
                LimitResults.Enabled = false;
                SaveToList.Enabled = false;
                BtnOtherOptions.Enabled = false;
                BtnActions.Enabled = false;
                Progres.Visible = true;
                BtnExportToExcel.Visible = false;
                // Both flags are set before GetDetail runs, so the resumed work sees the running
                // state.
                Session.IsProcessing = true;
                Session.IsStopScroll = true;
                BtnProses.Text = Sunny.UI.BaseConfig<TranslationTexts>.Current.Stop;
                BtnProses.Enabled = true;
                timerSaveSetting.Enabled = true;
                timerSaveToDb.Enabled = true;
                GetDetail();
            }
        }

        private void HideWaitingIndicator()
        {
            TimerWaiting.Stop();
            Waiting.Visible = false;
        }

        private void ApplyUrlFilter()
        {
            // A null or empty filter setting skips filter setup.
            if (!string.IsNullOrEmpty(Session.Cfg.FilterUrls))
            {
                // StringSplitOptions.None keeps empty entries, so two adjacent separators produce
                // an empty pattern.
                var FilterUrls = Session.Cfg.FilterUrls.Split(Module1.SERT("⠍", 10299505), StringSplitOptions.None);
                Browser.InitFilterUrl(FilterUrls, CoreWebView2WebResourceContext.All);
            }
        }

        private void StopScrape()
        {
            Session.IsStopScroll = true;
            Session.IsProcessing = false;
            Category.Enabled = true;
            LimitResults.Enabled = true;
            SaveToList.Enabled = true;
            BtnAddList.Enabled = true;
            BtnRefreshList.Enabled = true;
            BtnOtherOptions.Enabled = true;
            BtnActions.Enabled = true;
            BtnProses.Text = Sunny.UI.BaseConfig<TranslationTexts>.Current.Start;
            BtnProses.Enabled = true;
            Progres.Visible = false;
            // Export is offered only when at least one result exists.
            BtnExportToExcel.Visible = Result.Datas.Count > 0;
            timerSaveSetting.Enabled = false;
            timerSaveToDb.Enabled = false;
            // The stop time is stored in UTC before SaveSession(false), so the saved session
            // includes it.
            Session.LastUpdate = DateTime.UtcNow;
            SaveSession(false);
        }

        private void IncreaseProgress()
        {
            // Each call advances the bar by one step.
            Progres.Value += 1;
        }
    }
}

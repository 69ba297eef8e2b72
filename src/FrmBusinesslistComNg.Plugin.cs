/*
 * Prepares a crawl form's session and browser. LoadPlugin disables the action buttons and logs a
 * start message. When the last session is flagged incomplete, it asks the user whether to
 * continue: continuing reloads the saved logs and results, and declining resets the session.
 * Either way it starts the save timer and initializes the driver. FormOpened shows the settings
 * dialog, saves on OK, and rebuilds the browser when FilterUrls changed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Obsalin
{
	public partial class FrmBusinesslistComNg : FrmWithCallBack
	{
		public async void LoadPlugin()
		{
            try
            {
				BtnProses.Enabled = false;
				BtnActions.Enabled = false;
				this.AddLog(Core.Current.ReadyToStart, "Loading engine", false);
				if (IsLastSessionNotCompleted)
				{
					// The flag is cleared before asking, so a later call does not prompt again.
					IsLastSessionNotCompleted = false;
					var continueSession = this.ShowAskDialog("", Core.Current.SessionNotCompleted.Replace("[NamaCrawl]", ToolName));
					if (continueSession)
					{
						BtnContinue.Visible = true;
						Log.Datas = Session.Logs;
						Log.AdaPerubahan = true;
						Result.Datas = Session.Results;
						Result.AdaPerubahan = true;
						// The balance is shown with the number of restored results.
						FrmMenu.ShowBalance(Account, Result.Datas.Count.ToString());

						timerSaveSetting.Enabled = true;
						await Browser.InitDriver();
					}
					else
					{
						BtnContinue.Visible = false;
						// Paging and scrolling restart from 1, with empty target, log and result
						// lists.
						Session.Page = 1;
						Session.ScrollKe = 1;
						Session.IsProcessing = false;
						Session.IsStopScroll = false;
						Session.Targets = new List<LeadTarget>();
						Session.Logs = new List<Log>();
						Session.Results = new List<Lead>();
						Log.Datas = Session.Logs;
						Log.AdaPerubahan = true;
						Result.Datas = Session.Results;
						Result.AdaPerubahan = true;
						Session.LastUpdate = DateTime.UtcNow;
						timerSaveSetting.Enabled = true;
						await Browser.InitDriver();
					}
				}
			}
			catch (Exception)
            {
				throw;
            }
		}

		public async void FormOpened(object sender,EventArgs e){
			// The old value is captured before the dialog can change it, for the comparison below.
			string FilterUrls=Session.Cfg.FilterUrls;
			var frm=new FrmBusinesslistComNgSetting(Session);
			frm.Render();
			frm.ShowDialog();
			if (frm.IsOK)
			{
				SaveSession(true);
				if (FilterUrls != Session.Cfg.FilterUrls)
				{
					Driver?.DisposeAsync();
					Browser?.DisposeBrowser();

					// The browser is set up again so that it uses the new FilterUrls.
					this.SetupBrowser();
					await this.Browser.InitBrowser();
				}
			}
			frm.Dispose();
		}
    }
}

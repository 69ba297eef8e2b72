/*
 * Two async event handlers run the form's startup and its start action. On load, the list data is
 * fetched, then the code polls for up to about ten seconds for Browser to be set before
 * initializing it. The start button copies the form's inputs into the shared Session, resets
 * counters and results, and locks the input controls. It then enables the save timers, saves the
 * session and finally initializes the driver. Both handlers track a step number, so a failure is
 * logged with the stage it reached.
 */
using Microsoft.CSharp.RuntimeBinder;
using Sunny.UI;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Obsalin
{
	public partial class FrmBusinesslistComNg : FrmWithCallBack
	{
		private async void FrmBusinesslistComNg_Load(object sender, EventArgs e)
		{
			// Set before each stage so the catch block can report where the exception occurred.
			int stepIndex = 0;
			try
			{
				stepIndex = 1;
				await this.SetDataList(false);
				stepIndex = 2;
				int totalItems = 10000;
				// totalItems / 100 gives 100 iterations of a 100 ms delay, so the wait ends after
				// roughly 10 seconds or as soon as Browser is assigned.
				for (int itemIndex = 0; itemIndex < totalItems / 100; itemIndex++)
				{
					if (this.Browser != null)
					{
						break;
					}
					await Task.Delay(100);
				}
				stepIndex = 3;
				await this.Browser.InitBrowser();
			}
			catch (Exception ex)
			{
				// The handler is async void, so no caller can observe its exceptions; each failure
				// is logged here instead.
				this.AddLog(string.Format(Module1.SERT("", 1348572660), stepIndex, ex.Message), Module1.SERT("\uE28E\uE2A9\uE2A1\uE2A8", 344646343), true);
			}
		}

		private async void BtnProses_ClickAsync(object sender, EventArgs e)
		{
			int stepIndex = 0;
			try
			{
				stepIndex = 1;
				// When no list is chosen, the user only gets a warning and nothing is changed or
				// disabled.
				if (string.IsNullOrEmpty(this.SaveToList.Text))
				{
					this.ShowWarningDialog(BaseConfig<TranslationTexts>.Current.SelectListBeforeStart, false);
				}
				else
				{
					stepIndex = 2;
					this.BtnProses.Enabled = false;
					stepIndex = 3;
					this.Session.Category = this.Category.Text;
					// Convert.ToInt32 throws FormatException on non-numeric text, which reaches
					// the catch with step 3.
					this.Session.TargetLimit = Convert.ToInt32(this.LimitResults.Text);
					this.Session.IsDebug = this.IsDebug.Checked;
					this.Session.IsLoadImage = this.IsLoadImages.Checked;
					stepIndex = 4;
					this.Session.LastProcess = "";
					this.AddLog(BaseConfig<TranslationTexts>.Current.Starting, Module1.SERT("", 132465504), true);
					if (NoteCallSites.NoteSite == null)
					{
						// The runtime-bound call site is built once, cached in a static field and
						// reused on later clicks; the result of the dynamic call is discarded.
						NoteCallSites.NoteSite = CallSite<Action<CallSite, object, Account, string>>.Create(Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, Module1.SERT("\ueec5\ueebb\ueebc\ueeb9\ueeab\ueeb1\ueebd\ueebd\ueeb7\ueeb1\ueeae\ueebf\ueebb", 2011449627), null, typeof(FrmBusinesslistComNg), new CSharpArgumentInfo[]
						{
								CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
								CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
								CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
						}));
					}
					NoteCallSites.NoteSite.Target(NoteCallSites.NoteSite, this.FrmMenu, this.Account, Module1.SERT("橰", 692087360));
					this.Log.ClearData();
					this.Result.ClearData();
					this.Session.Targets.Clear();
					if (this.LimitResults.Text == Module1.SERT("\uF89D", 1045887149))
					{
						this.LimitResults.Text = Module1.SERT("撗撖", 1548379302);
					}
					this.Session.SearchKeyword = "";
					this.Session.Category = this.Category.Text;
					this.Session.TargetLimit = Convert.ToInt32(this.LimitResults.Text);
					// Both lists come from the same checked-node filter: ListIds takes each node's
					// Name and ListIdsStr takes its Text.
					this.Session.ListIds = TreeviewHelper.Descendants(this.SaveToList.Nodes).Where((TreeNode n) => n.Checked).Select((TreeNode n) => n.Name).ToList<string>();
					this.Session.ListIdsStr = TreeviewHelper.Descendants(this.SaveToList.Nodes).Where((TreeNode n) => n.Checked).Select((TreeNode n) => n.Text).ToList<string>();
					this.Session.IsDebug = this.IsDebug.Checked;
					this.Category.Enabled = false;
					this.LimitResults.Enabled = false;
					this.SaveToList.Enabled = false;
					this.BtnAddList.Enabled = false;
					this.BtnRefreshList.Enabled = false;
					this.BtnOtherOptions.Enabled = false;
					this.BtnActions.Enabled = false;
					this.Progres.Visible = false;
					this.BtnExportToExcel.Visible = this.Result.Datas.Count > 0;
					this.Session.Page = 1;
					this.Session.ScrollKe = 1;
					this.Session.IsProcessing = true;
					this.Session.IsStopScroll = false;
					this.BtnProses.Text = BaseConfig<TranslationTexts>.Current.Stop;
					this.Session.JmlInsert = 0;
					this.Session.JmlUpdate = 0;
					this.Session.JmlIgnored = 0;
					stepIndex = 5;
					// The timers are enabled only after the Session fields above have been set for
					// the new run.
					this.timerSaveSetting.Enabled = true;
					this.timerSaveToDb.Enabled = true;
					this.Session.LastUpdate = DateTime.UtcNow;
					this.SaveSession(false);
					stepIndex = 6;
					// This is the last stage, so the driver starts only after the session has been
					// saved.
					await this.Browser.InitDriver("");
				}
			}
			catch (Exception ex)
			{
				this.AddLog(string.Format(Module1.SERT("", 778031538), stepIndex, ex.Message), Module1.SERT("趬趛趛趆趛", 1257082345), true);
			}
		}
	}
}

/*
 * Both callbacks run their work on the form's UI thread through Invoke and log any exception with
 * AddLog instead of letting it escape.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Obsalin
{
	public partial class FrmBusinesslistComNg : FrmWithCallBack
	{
		public async void OnBrowserReady()
		{
			try
			{
				this.Invoke(new Action(AsyncRun));
			}
			catch (Exception ex)
			{
				this.AddLog("" + ex.Message, "ಋ಼಼ಡ಼", true);
			}
		}

		public async void OnDriverInitiated()
		{
			int step = 0;
			try
			{
				// Passing step by ref lets the catch report how far StartScrape advanced before it
				// failed.
				this.Invoke(new Action(() => StartScrape(ref step)));
			}
			catch (Exception ex)
			{
				this.AddLog(string.Format("", step, ex.Message), "뻴뻃뻃뻞뻃", true);
			}
		}
	}
}

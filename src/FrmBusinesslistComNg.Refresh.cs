/*
 * Reloads the form's data: the refresh button rebuilds the data list, while each timer tick turns
 * the selected category into a category id, builds a URL from it and navigates the embedded
 * browser there, logging the step reached if anything throws.
 */
using AngleSharp;
using AngleSharp.Dom;
using Mapster;
using Microsoft.Web.WebView2.Core;
using Obsalin;
using System;
using System.ComponentModel;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using WebView2.DevTools.Dom;


namespace Obsalin
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public partial class FrmBusinesslistComNg : FrmWithCallBack
    {

        private async void BtnRefresh_Click(object sender, EventArgs e)
        {
            await SetDataList(true);
        }

        private async void TimResult_Tick(object sender, EventArgs e)
        {
            // n is raised before each step so the log shows where the tick failed; for example 3
            // means the URL was being built.
            int n = 0;
            try
            {
                n++;
                Session.Category = Category.Text;
                n++;
                string catid = GetCategoryId(Session.Category);
                n++;
                string url = $"{this.UrlUtama}המuid={catid}";
                n++;
                if (Browser!=null)
                {
                    // Stops any navigation still running before starting the new one, which is
                    // bounded by a 30000 ms timeout.
                    Browser.WebView.Stop();
                    await Browser.NavigateAndWaitAsync(url, 30000);
                }
            }
            catch (Exception ex)
            {
                AddLog(string.Format("TimResult_Tick {0} ERROR={1}", n, ex.Message), $"홪홬홬홭홬", true);
            }
        }
    }

}

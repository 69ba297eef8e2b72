using AngleSharp;
using Microsoft.Web.WebView2.Core;
using Mapster;
using Obsalin;
using Obsalin.Core;
using Serenity;
using System;
using System.Threading;
using System.Windows.Forms;
using Z.ExtensionMethods;
using Microsoft.Web.WebView2.DevToolsProtocolExtension;

namespace Obsalin
{
    public partial class FrmBusinesslistComNg : FrmWithCallBack
    {
        public async void GetDetail()
        {
            if (cmbShops.Text.IsNullOrWhiteSpace() || textBoxUrl.Text.IsNullOrWhiteSpace())
            {
                MsgBoxEx.ShowError("公司名称和链接不能为空呀,公司名称非常重要的，请一定要输入！！");
                return;
            }
            // CoreWebView2 must be initialized before the script and DevTools calls below, which
            // need it.
            await webView21.EnsureCoreWebView2Async();
            await webView21.ExecuteScriptAsync("window.scroll(1,document.body.scrollHeight)");
            // ServerConfigNg.Timeout is read as minutes, so a value of 2 waits up to two minutes.
            await webView21.WaitingLoading(TimeSpan.FromMinutes(Obsalin.Service.ServerConfigNg.Timeout));
            var rs2 = await webView21.CallDevToolsProtocolMethodAsync("DOM.getDocument", "{}");
            var r2 = await QueryAll();
            var r1 = await ExtractDetail();
            // An empty result creates no follow-up forms.
            foreach (var q in r2)
            {
                FrmBusinesslistOperationCom frmBusinesslistOperationCom = new FrmBusinesslistOperationCom();
                // Each row needs at least ten entries; a shorter row throws, and so does a null
                // entry.
                frmBusinesslistOperationCom.Kgx(q[0].ToString(), q[1].ToString(), q[2].ToString(), q[3].ToString(), q[4].ToString(), q[5].ToString(), q[6].ToString(), q[7].ToString(), q[8].ToString(), q[9].ToString());
                frmBusinesslistOperationCom.BusinessNumber1 = cmbShops.Text;
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

/*
 * Checks the form the host builds once it is ready: the translated captions, the two lists, the
 * ready log entry, the browser on the site's home page, and Continue hidden.
 */
using Sunny.UI;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Obsalin.Tests
{
    public class StartTests : Ui
    {
        [Fact]
        public void HostStartsTheFormReadyToStart()
        {
            var form = Start();
            var texts = BaseConfig<TranslationTexts>.Current;
            On(() =>
            {
                Assert.Equal(new[] { texts.Process, texts.Results, texts.Logs }, new[] { form.TabProcess.Text, form.TabResult.Text, form.TabLogs.Text });
                Assert.Equal(new[] { texts.Category, texts.SaveToList, texts.Start, texts.OtherOptions }, new[] { form.LblCategory.Text, form.LblSaveToList.Text, form.BtnProses.Text, form.BtnOtherOptions.Text });
                // Each node is written as key:text, and the keys are the list ids.
                Assert.Equal(new[] { "1:Prospects", "2:Customers" }, form.SaveToList.Nodes.Cast<TreeNode>().Select(n => n.Name + ":" + n.Text));
                Assert.Contains(form.Log.Datas, l => l.Message == Core.Current.ReadyToStart);
                Assert.Equal(Site + "/", form.Browser.WebView.Source.ToString());
                Assert.True(form.BtnActions.Enabled);
                Assert.False(form.BtnContinue.Visible);
            });
        }
    }
}

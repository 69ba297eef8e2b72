/*
 * Checks the form's public GetList call against the local search page, and how OlxUser reads its
 * JSON.
 */
using Newtonsoft.Json;
using System.Linq;
using Xunit;

namespace Obsalin.Tests
{
    public class PublicCallsTests : Ui
    {
        [Fact]
        public void GetListReturnsEachSearchResult()
        {
            var form = Start();
            Run(() => form.Browser.NavigateAndWaitAsync(Site + "/search.html", 30000));
            var results = Run(() => form.GetList());
            Assert.Equal(2, results.Count);
            // Each result is the outer HTML of one search-results-result div, and this page has
            // two.
            Assert.All(results, r => Assert.StartsWith("<div class=\"search-results-result\">", r.OuterHtml));
            Assert.Contains("Bola Motors", results[1].OuterHtml);
        }

        [Fact]
        public void OlxUserReadsTheDataKeyOrStaysNull()
        {
            var user = JsonConvert.DeserializeObject<OlxUser>("{\"data\":{\"id\":7,\"name\":\"Ade\",\"has_phone\":true,"
                + "\"images\":[{\"id\":5000000000,\"url\":\"u\"}],\"showroom_address\":{\"city\":\"Ikeja\",\"latitude\":\"6.6\"}}}");
            Assert.Equal(7, user.UserData.id);
            Assert.True(user.UserData.has_phone);
            // 5000000000 is beyond the int range, so the image id must hold a 64-bit value.
            Assert.Equal(5000000000, user.UserData.images.Single().id);
            Assert.Equal("Ikeja", user.UserData.showroom_address.city);
            // Without a data key, UserData stays null.
            Assert.Null(JsonConvert.DeserializeObject<OlxUser>("{\"user\":{}}").UserData);
        }
    }
}

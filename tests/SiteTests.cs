using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace RadTreeViewWithWCFWeb.Tests
{
    // Talks to the site that ./start.sh runs on http://localhost:8080.
    public class SiteTests
    {
        private readonly HttpClient client = new HttpClient { BaseAddress = new System.Uri("http://localhost:8080/") };

        [Fact]
        public async Task DefaultPageRendersItsForm()
        {
            HttpResponseMessage response = await this.client.GetAsync("RadTreeViewWithWCF/Default.aspx");
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Contains("id=\"form1\"", await response.Content.ReadAsStringAsync());
        }
    }
}

/*
 * Runs end-to-end HTTP checks against the running site. The first fetches Default.aspx and looks
 * for its form. The second overwrites the table through MariaDB, calls the GetTVSerie operation of
 * Service1.svc with a hand-written SOAP envelope, and compares the returned items with the seeded
 * rows. Both the site and the database must be up.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using MySqlConnector;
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
            HttpResponseMessage response = await this.client.GetAsync("Default.aspx");
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Contains("id=\"form1\"", await response.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task GetTVSerieReturnsEveryRowOfFoxTVSeries()
        {
            using (MySqlConnection connection = new MySqlConnection("Server=localhost;User ID=tvseries;Password=tvseries;Database=dbo"))
            {
                connection.Open();
                // One row has a NULL parent and one holds a non-ASCII character, so the final
                // check also covers null handling and text encoding on the way back.
                new MySqlCommand("DELETE FROM FoxTVSeries; INSERT INTO FoxTVSeries VALUES (1, NULL, 'Fox'), (2, 1, 'The Simpsons'), (3, 1, 'Glee é')", connection).ExecuteNonQuery();
            }
            StringContent request = new StringContent("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><GetTVSerie xmlns=\"http://tempuri.org/\" /></s:Body></s:Envelope>", Encoding.UTF8, "text/xml");
            request.Headers.Add("SOAPAction", "\"http://tempuri.org/IService1/GetTVSerie\"");
            HttpResponseMessage response = await this.client.PostAsync("Service1.svc", request);
            XNamespace d = "http://schemas.datacontract.org/2004/07/RadTreeViewWithWCFWeb";
            XNamespace i = "http://www.w3.org/2001/XMLSchema-instance";
            // Each item becomes NodeID|ParentID|NodeText, with nil for a ParentID marked xsi:nil,
            // so the seeded row (1, NULL, ...) is expected to start with 1|nil.
            string[] items = XDocument.Parse(await response.Content.ReadAsStringAsync()).Descendants(d + "FoxTVSery")
                .Select(item => item.Element(d + "NodeID").Value + "|" + ((string)item.Element(d + "ParentID").Attribute(i + "nil") == "true" ? "nil" : item.Element(d + "ParentID").Value) + "|" + item.Element(d + "NodeText").Value)
                .ToArray();
            Assert.Equal(new[] { "1|nil|Fox", "2|1|The Simpsons", "3|1|Glee é" }, items);
        }
    }
}

/*
 * Checks POTestRoomSettingsPrintView.aspx for exam session 21 with two rooms inserted in reverse
 * order. The page must print one sheet per room in room-number order, HTML-escape the location,
 * write the date dd/MM/yyyy and session 2 as Chiều, and show the site addresses. It must also put
 * one page break between the sheets and offer a button back to the room settings page.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class RoomSettingsPrintViewTests : IClassFixture<Site>
    {
        private readonly Site site;

        public RoomSettingsPrintViewTests(Site site)
        {
            this.site = site;
        }

        [Fact]
        public void PrintsOneSheetPerRoomInRoomOrder()
        {
            site.Query("insert into PaperBasedTest (pbt_id, subj_id, pbt_description, pbt_date, pbt_session) values (21, 7, 'Ca 1', '2026-12-13', 2)");
            // Room 2 goes in first, so the expected order can only come from the page's sorting.
            // Its location "Khu <B>" is bound as a parameter and must come out escaped.
            site.Query("insert into TestRoomSettings values (21, 2, @p0, 'KEY2'), (21, 1, 'Tầng 2', 'KEY1')", "Khu <B>");
            // The sign-in gives a lecturer with usage_right 1.
            string body = site.Get("/Sites3/POTestRoomSettingsPrintView.aspx?pbt_id=21", site.SignIn("lecturer_id=2&usage_right=1")).Body;
            // The trailing space keeps "1" from also matching a room 10 or above.
            int first = body.IndexOf("Phòng thi số: 1 "), second = body.IndexOf("Phòng thi số: 2 ");
            Assert.True(0 < first && first < second);
            Assert.Contains("Địa điểm: Tầng 2 <br />\r\n       Mã giám sát: <span>KEY1</span>", body);
            Assert.Contains("Địa điểm: Khu &lt;B&gt; <br />\r\n       Mã giám sát: <span>KEY2</span>", body);
            Assert.Contains("Ngày thi: 13/12/2026", body);
            Assert.Contains("Buổi thi: Chiều", body);
            Assert.Matches("<span>http://[^/<]+</span>\\s+rồi đăng nhập", body);
            Assert.Matches("<span>http://[^/<]+/testmonitor</span>", body);
            // Two rooms give exactly one break, placed between the sheets, so none follows the
            // last one.
            Assert.Single(Regex.Matches(body, "page-break-after"));
            Assert.True(body.IndexOf("page-break-after") > first && body.IndexOf("page-break-after") < second);
            Assert.Contains("<button onclick=\"goback();\">", body);
            Assert.Contains("POTestRoomSettings.aspx?pbt_id=21\"; }", body);
            Assert.EndsWith("</body></html>", body);
        }
    }
}

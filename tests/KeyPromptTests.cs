/*
 * Renders testmonitor/keypromt.aspx on three site copies: the licensed default, one with
 * showMarkToTester=1 and one without a licence. The tests check the key input and its scripts,
 * whether the print button is hidden, and that only the licence notice is written when there is no
 * licence.
 */
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit creates each fixture once for the class and passes it to the constructor by its
    /// parameter type.
    /// </summary>
    public class KeyPromptTests : IClassFixture<Site>, IClassFixture<MarksShownSite>, IClassFixture<UnlicensedSite>
    {
        private readonly Site site, marksShown, unlicensed;

        public KeyPromptTests(Site site, MarksShownSite marksShown, UnlicensedSite unlicensed)
        {
            this.site = site;
            this.marksShown = marksShown;
            this.unlicensed = unlicensed;
        }

        [Fact]
        public void RendersTheKeyPromptWithItsScriptsAndTheHiddenPrintButton()
        {
            Answer answer = site.Get("/testmonitor/keypromt.aspx");
            Assert.Equal(200, answer.Status);
            Assert.Contains("Nhập mã giám sát: </font><input type=\"text\" id=\"mkey\"", answer.Body);
            Assert.Contains("function dokeyup(e)", answer.Body);
            Assert.Contains("/Sites3/POTestMonitorDirect.aspx?room_secretKey=", answer.Body);
            // With marks hidden, the button is written with display:none and an extra space before
            // the style.
            Assert.Contains("<button onclick=\"printTestResult();\"  style=\"display:none;\">In kết quả thi</button>", answer.Body);
            Assert.EndsWith("</body></html>", answer.Body.TrimEnd());
        }

        [Fact]
        public void PrintButtonShowsWhenMarksAreShown()
        {
            Assert.Contains("<button onclick=\"printTestResult();\" >In kết quả thi</button>", marksShown.Get("/testmonitor/keypromt.aspx").Body);
        }

        [Fact]
        public void WithoutTheLicenceWritesOnlyTheLicenceNotice()
        {
            string body = unlicensed.Get("/testmonitor/keypromt.aspx").Body;
            Assert.Contains("chưa được cấp giấy phép", body);
            // The absence of the key input's id shows that the prompt form was not written at all.
            Assert.DoesNotContain("mkey", body);
            // Even the notice-only page must still close its body and html tags.
            Assert.EndsWith("</body></html>", body);
        }
    }
}

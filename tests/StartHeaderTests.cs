/*
 * Checks the start header page of a paper-based test session against two site fixtures, the plain
 * site and the QbManager one. Each test relies on two seeded sessions of subject 7 and fetches the
 * page as a signed-in lecturer through Header. The tests then assert on fragments of the returned
 * HTML: which tab is bold, which tabs are links calling Switch, which buttons exist or are
 * disabled, and how lock state and bad or unauthenticated requests are shown.
 */
using Xunit;

namespace Tests
{
    public class StartHeaderTests : IClassFixture<Site>, IClassFixture<QbManagerSite>
    {
        private readonly Site site, qbManager;

        public StartHeaderTests(Site site, QbManagerSite qbManager)
        {
            this.site = site;
            this.qbManager = qbManager;
            // xUnit builds a new instance for each test while the fixtures are shared, so "insert
            // or ignore" lets rows 11 and 12 be seeded again without a duplicate-key failure.
            foreach (Site s in new[] { site, qbManager }) {
                // Session 11 is locked and gets its description through @p0 as "Ca <1>", which the
                // page must escape. Session 12 is unlocked.
                s.Query("insert or ignore into PaperBasedTest (pbt_id, subj_id, pbt_description, pbt_locked) values (11, 7, @p0, 1), (12, 7, 'Ca 2', 0)", "Ca <1>");
            }
        }

        private string Header(Site s, string query)
        {
            return s.Get("/Sites3/POTestStartHeader.aspx?" + query, s.SignIn("lecturer_id=2&usage_right=1")).Body;
        }

        [Fact]
        public void ShowsTheChosenTabAndItsButtons()
        {
            string body = Header(site, "pbt_id=11&subj_id=7&pbt_year=2026&semester=1&iOption=6");
            Assert.Contains("Ca &lt;1&gt;", body);
            Assert.Contains("<b>Phân công chấm tự luận</b>", body);
            Assert.Contains("<a href=\"javascript:Switch(7, 11, 2026, 1, 1);\" style=\"text-decoration:none\">Thí sinh dự thi</a>", body);
            Assert.Contains("onclick=\"TAEStat();\"", body);
            Assert.Contains("parent.frames[1].location.href = \"TAEStat.aspx?subj_id=7&pbt_id=11&pbt_year=2026&semester=1\";", body);
            Assert.Contains("function Switch(Subj_ID, pbt_id, pbt_year, semester, iOption)", body);
            // Session 11 is locked, so the yellow background used for unlocked sessions must be
            // absent.
            Assert.DoesNotContain("#fffd00", body);
            Assert.DoesNotContain("Đề thi", body);
            Assert.DoesNotContain("Thêm thí sinh", body);
        }

        [Fact]
        public void ShowsTheFirstTabWhenNoneIsChosen()
        {
            // iOption 9 matches no tab, so the first tab is expected in bold, and disabledCmds=1
            // must render the add-examinee button as disabled.
            string body = Header(site, "pbt_id=11&subj_id=7&pbt_year=2026&semester=1&iOption=9&disabledCmds=1");
            Assert.Contains("<b>Thí sinh dự thi</b>", body);
            Assert.Contains("onclick=\"javascript:AddExamneeCmd(7, 11, 2026, 1);\" disabled", body);
            Assert.Contains("window.open(\"POTestAdmissionCards.aspx?pbt_id=11\");", body);
            Assert.DoesNotContain("In thẻ dự thi", body);
        }

        [Fact]
        public void QbManagerAddsTheQuestionsTabAndItsButtons()
        {
            // With no iOption, the QbManager site still offers the tab whose Switch call passes
            // option 2.
            string body = Header(qbManager, "pbt_id=11&subj_id=7&pbt_year=2026&semester=1");
            Assert.Contains("Switch(7, 11, 2026, 1, 2);", body);
            Assert.Contains("In thẻ dự thi", body);
            Assert.Contains("Thống kê điểm", Header(qbManager, "pbt_id=11&subj_id=7&pbt_year=2026&semester=1&iOption=3"));
        }

        [Fact]
        public void UnlockedSessionIsYellow()
        {
            Assert.Contains("style=\"background-color:#fffd00;\"", Header(site, "pbt_id=12&subj_id=7&pbt_year=2026&semester=1"));
        }

        [Fact]
        public void RefusesAQueryWithoutPbtId()
        {
            string body = Header(site, "subj_id=7&pbt_year=2026&semester=1");
            Assert.Contains("Yêu cầu không hợp lệ.", body);
            // A missing pbt_id must yield only the error message, with no table rendered.
            Assert.DoesNotContain("<table", body);
        }

        [Fact]
        public void SendsAVisitorWithoutSessionToSignIn()
        {
            // No sign-in result is passed here, so a 302 redirect to sto.aspx is expected instead
            // of the page.
            Answer answer = site.Get("/Sites3/POTestStartHeader.aspx?pbt_id=11&subj_id=7&pbt_year=2026&semester=1");
            Assert.Equal(302, answer.Status);
            Assert.Equal("/Sites3/sto.aspx", answer.Headers["Location"]);
        }
    }
}

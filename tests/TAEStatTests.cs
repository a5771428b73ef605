/*
 * Seeds essay answers and lecturers, then checks the per-question, per-examiner and total counts
 * that TAEStat.aspx shows for session 31, with rows of session 32 left out.
 */
using Xunit;

namespace Tests
{
    public class TAEStatTests : IClassFixture<Site>
    {
        private readonly Site site;

        public TAEStatTests(Site site)
        {
            this.site = site;
        }

        [Fact]
        public void CountsAssignedReceivedAndLockedAnswers()
        {
            // Examiner 0 or null counts as unassigned. For question 15, the two session-31 rows
            // give first examiner 2/2/2, second 1/2/2 (one score is null), third 0/0/2 and locked
            // 1/2.
            site.Query("insert into ThesisAnswer (pbt_id, tq_id, question_id, ta_examiner1, ta_scored1, ta_examiner2, ta_scored2, ta_examiner3, ta_scored3, ta_locked) values "
                + "(31, 2, 15, 5, 7, 6, null, 0, null, 1), (31, 2, 15, 5, 8, 6, 6, null, null, 0), (31, 2, 16, 7, 9, 5, 4, 6, 5, 1), (32, 2, 15, 8, 1, 0, null, 0, null, 1)");
            site.Query("insert into Lecturer values (5, 'Em Hoa'), (6, 'Đức Anh'), (7, 'an Bảo'), (8, 'Bà Ba')");
            // Line endings are normalised so the multi-line expectations match whatever endings
            // the page emits.
            string body = site.Get("/Sites3/TAEStat.aspx?pbt_id=31", site.SignIn("lecturer_id=2&usage_right=1")).Body.Replace("\r\n", "\n");
            Assert.Contains("<td>1</td>\n                        <td>215</td>\n                        <td >2/2/2</td>\n"
                + "                        <td class=\"m\">1/2/2</td>\n                        <td class=\"e\">0/0/2</td>\n"
                + "                        <td class=\"l\">1/2</td>", body);
            Assert.Contains("<td>2</td>\n            <td>216</td>\n            <td >1/1/1</td>\n            <td >1/1/1</td>\n"
                + "            <td >1/1/1</td>\n            <td >1/1</td>", body);
            Assert.Contains("<td>TỔNG</td>\n            <td >3/3/3</td>\n            <td class=\"m\">2/3/3</td>\n"
                + "            <td class=\"e\">1/1/3</td>\n            <td class=\"l\">2/3</td>", body);
            // The expected order an Bảo, Đức Anh, Em Hoa is not ordinal order, which would put
            // "Em" first.
            int an = body.IndexOf(">an Bảo<"), duc = body.IndexOf(">Đức Anh<"), em = body.IndexOf(">Em Hoa<");
            Assert.True(0 < an && an < duc && duc < em, body);
            // Lecturer 8 appears only in a session-32 row.
            Assert.DoesNotContain("Bà Ba", body);
            // Em Hoa is first examiner twice and second examiner once, all scored, giving 3/3. Đức
            // Anh has one null score out of three, giving 2/3. Adding an Bảo's 1/1 makes the total
            // 6/7.
            Assert.Contains("<td >Em Hoa</td>\n            <td >3/3</td>", body);
            Assert.Contains("<td class=\"m\">Đức Anh</td>\n            <td class=\"m\">2/3</td>", body);
            Assert.Contains("<td>TỔNG</td>\n            <td class=\"m\">6/7</td>", body);
        }
    }
}

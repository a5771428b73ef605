/*
 * Checks that the DataSanitizer page, opened by a signed-in lecturer, strips HTML comments from
 * every column of Question, TQQuestion, QGroup and TQQGroup, including a comment that spans a line
 * break, and reports that it is done.
 */
using System.Data;
using Xunit;

namespace Tests
{
    public class DataSanitizerTests : IClassFixture<Site>
    {
        private readonly Site site;

        public DataSanitizerTests(Site site)
        {
            this.site = site;
        }

        [Fact]
        public void StripsCommentsFromAllFourTables()
        {
            // Holds an apostrophe, a comment with a newline inside and a second comment, so a
            // correct strip leaves exactly "It's fine".
            string text = "It's <!-- a\nnote -->fine<!--x-->";
            site.Query("insert into Question values (1, @p0, @p0, @p0, @p0, @p0)", text);
            // The second row carries a comment with only a space inside, which must reduce to "b".
            site.Query("insert into TQQuestion (tq_id, question_id, question_problem, question_solution, question_mix1, question_mix2, question_mix3) values (1, 1, @p0, @p0, @p0, @p0, @p0), (2, 1, 'b<!-- -->', '', '', '', '')", text);
            site.Query("insert into QGroup values (1, @p0)", text);
            // "<!---->" has nothing between its dashes and must still be removed, leaving "c".
            site.Query("insert into TQQGroup (tq_id, qgroup_id, qgroup_text) values (1, 1, @p0), (2, 1, 'c<!---->')", text);
            string body = site.Get("/Sites3/DataSanitizer.aspx", site.SignIn("lecturer_id=2")).Body;
            Assert.Contains("123 456 789", body);
            Assert.Contains("Xong!", body);
            foreach (string table in new[] { "Question", "TQQuestion", "QGroup", "TQQGroup" }) {
                foreach (DataRow row in site.Query("select * from " + table + " order by 1, 2").Rows) {
                    // Checks every column of every row, not just the text columns the inserts
                    // filled.
                    foreach (object value in row.ItemArray) Assert.DoesNotContain("<!--", value.ToString());
                }
            }
            Assert.Equal("It's fine", site.Query("select question_mix3 from Question").Rows[0][0]);
            Assert.Equal("b", site.Query("select question_problem from TQQuestion where tq_id = 2").Rows[0][0]);
            Assert.Equal("c", site.Query("select qgroup_text from TQQGroup where tq_id = 2").Rows[0][0]);
        }
    }
}

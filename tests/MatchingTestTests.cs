/*
 * Tests MatchingTest.aspx, the page showing one candidate's marked paper, on a seeded
 * MatchingTestSite, where marks are shown, and on a plain Site, where they are hidden. Each test
 * signs in through SignIn as a lecturer, a candidate or a room monitor and looks for fragments of
 * the rendered HTML. The tests cover per-question marking and the total, wildcard letters in
 * options, the conversion rule, penalty and category, headers and footers chosen in the query
 * string and saved, and the access refusals.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One paper of five questions (four options, two options, fill-in, essay, matching) taken by
    /// candidates 100 to 103, in exam sessions 41 (no rules), 42 (conversion and category rules,
    /// custom score-sheet footer) and 43.
    /// </summary>
    public class MatchingTestSite : MarksShownSite
    {
        public MatchingTestSite()
        {
            // Subject 10 carries the two rule fields used by session 42. With its category ranges
            // 0 to 4.99 Yếu and 5 to 10 Đạt, 7.22 falls in Đạt; 7.22 is 6.5 × 10 ÷ 9 rounded to
            // two places.
            Query("insert into Subject values (9, 'Văn', '', ''), (10, 'Sử', '0:t:c;', '0:4.99:Yếu;5:10:Đạt;')");
            // Session 42 has footer 2, the News template that
            // ConversionRulePenaltyAndCategoryGiveTheFinalMark expects filled as
            // converted|category|raw/maximum. The session numbers 2 and 3 appear on the pages as
            // Chiều and Tối.
            Query("insert into PaperBasedTest (pbt_id, subj_id, pbt_description, pbt_date, pbt_session, pbt_customSBFooter) values (41, 9, 'Ca 41', '2026-12-13', 1, 0), (42, 10, 'Ca 42', '2026-12-13', 2, 2), (43, 9, 'Ca 43', '2026-12-14', 3, 0)");
            // Template 3 is the header that CustomHeadersAndFootersAreChosenSavedAndFilled
            // selects. Each brace name is replaced, the upper-case ones with upper-case values.
            Query("insert into News values (2, 'Cuối phiếu', '{diemquydoi}|{phanloai}|{diemgoc}/{diemtoida}'), (3, 'Đầu phiếu', '{TENCOQUAN}-{hotents}-{masots}-{cathi}-{phongthi}-{ngaythi}-{buoithi}-{monthi}-{dethi}-{HOTENTS}')");
            // The tests expect punishment 1 to read as 10 percent off and punishment 2 as one
            // point off.
            Query("insert into Punishment values (1, 0, 10), (2, 1, 1)");
            Query("insert into Student (std_id, std_firstName, std_lastName, std_userName) values (100, 'Bình', 'Đỗ Thị', 'sv100'), (101, 'Minh', 'Lý', 'sv101'), (102, 'Nam', 'Vũ', 'sv102'), (103, 'Sơn', 'Tô', 'sv103')");
            // Answer key and marks for paper 500, read question by question and matching the
            // marking rows: C with mark 1, B with 1, fill-in F{paris;pari} with 2, essay T{4} with
            // 3, and matching M{a,b} with marks 1,2. The maximum is 1+1+2+3+2 = 9.
            Query("insert into PB_TQ values (500, 50, 'CBF{paris;pari}T{4}M{a,b}', '11F{2}T{3}M{1,2}')");
            // The essay's mark, 2.5, is taken from here, so the total does not depend on the T{}
            // part of the answer string.
            Query("insert into ThesisAnswer (pbt_id, std_id, question_sn, ta_scored, ta_textAnswer) values (41, 100, 4, 2.5, 'Bức <thư>'), (42, 101, 4, 2.5, ''), (42, 102, 4, 2.5, ''), (42, 103, 4, 2.5, ''), (43, 100, 4, 2.5, '')");
            // Each entry gives pbt_id, std_id, test_room and punishment_id; every candidate sits
            // in room 1. The shared answer scores C right (1), A wrong (0), " Paris " accepted for
            // paris despite the spaces and case (2), the essay (2.5) and matching a,a (1), so the
            // total is 6.5 of 9.
            foreach (string tester in new[] { "41, 100, 1, null", "42, 101, 1, 1", "42, 102, 1, 2", "42, 103, 1, null", "43, 100, 1, null" }) {
                Query("insert into PBT_Tester (pbt_id, std_id, test_room, punishment_id, tester_sn, pb_TQID, answerOfTester) values (" + tester + ", 1, 500, @p0)", "CAF{ Paris }T{4}M{a,a}");
            }
            // Quotes inside the fill-in answer of session 43 check that the page escapes them in
            // its script string.
            Query("update PBT_Tester set answerOfTester = @p0 where pbt_id = 43", "CAF{ \"Paris\" }T{4}M{a,a}");
            Query("insert into TestQuestion values (50)");
            Query("insert into TQReqFormatGroup values (50, 1, 1, 'Khối 1', 0)");
            Query("insert into TQReqFormat values (50, 1, 1, 1, 'Phần 1')");
            // Each row holds id, type, solution, mix1 to mix3 and the permutation. For question 1,
            // 2413 shows m1 at a, the wildcard answer at b, sol at c and m2 at d. {A} (sol) shown
            // at c and {B} (m1) shown at a give "Cả C và A". For question 2, 2134 puts Sai at a
            // and Đúng at b, and the rows of the "&nbsp;" and empty answers at c and d are hidden.
            string[][] questions = {
                new[] { "1", "QT_ONEFOURTH", "sol", "m1", "m2", "Cả {A} và {B}", "2413" },
                new[] { "2", "QT_ONEFOURTH", "Đúng", "Sai", "&nbsp;", "", "2134" },
                new[] { "3", "QT_THESIS", "{paris;pari}", "", "", "", "" },
                new[] { "4", "QT_THESIS", " ", "", "", "", "" },
                new[] { "5", "QT_MATCHING", "Nối cột#####táo#####cam#####đỏ#####vàng", "2", "2", "", "1,2" },
            };
            foreach (string[] q in questions) {
                Query("insert into TQQuestion (tq_id, question_id, qgroup_id, rf_id, question_type, question_problem, question_solution, question_mix1, question_mix2, question_mix3) values (50, @p0, -1, 1, @p1, 'Câu hỏi ' || @p0, @p2, @p3, @p4, @p5)", q[0], q[1], q[2], q[3], q[4], q[5]);
                // Attaches each question to paper 500 with its option permutation from the last
                // column.
                Query("insert into PB_TQ_Question values (500, @p0, @p0, @p1)", q[0], q[6]);
            }
        }

        public string Lecturer()
        {
            // The university name reaches the header's {TENCOQUAN} as "TRUONG Y".
            return SignIn("lecturer_id=1&usage_right=1&UniversityName=Truong Y&ProvinceName=Tinh Z");
        }
    }

    public class MatchingTestTests : IClassFixture<MatchingTestSite>, IClassFixture<Site>
    {
        private readonly MatchingTestSite site;
        private readonly Site marksHidden;

        public MatchingTestTests(MatchingTestSite site, Site marksHidden)
        {
            this.site = site;
            this.marksHidden = marksHidden;
        }

        /// <summary>
        /// Builds one row of the page's marking table, each cell centred, in the order question,
        /// key, mark, answer, mark earned.
        /// </summary>
        private static string Row(params string[] cells)
        {
            return "<tr><td align=\"center\">" + string.Join("</td><td align=\"center\">", cells) + "</td></tr>";
        }

        [Fact]
        public void LecturerSeesEachAnswerMarkedTheTotalAndTheAnswerSheet()
        {
            string body = site.Get("/Sites3/MatchingTest.aspx?pbt_id=41&std_id=100", site.Lecturer()).Body;
            Assert.Contains("<th>Câu</th><th>Đáp án</th><th>Điểm</th><th>Trả lời</th><th>Điểm đạt</th>", body);
            // Row 3 earns the full 2 for " Paris " and row 5 earns 1 of "1,2" for a,a. The five
            // earned marks add up to the 6.5 shown below.
            Assert.Contains(Row("1", "C", "1", "C", "1") + Row("2", "B", "1", "A", "0") + Row("3", "paris;pari", "2", "paris", "2")
                + Row("4", "4", "3", "4", "2.5") + Row("5", "a,b", "1,2", "a,a", "1"), body);
            Assert.Contains("<p>Điểm: 6.5</p>", body);
            Assert.Contains("CÁN BỘ CHẤM THI 1", body);
            Assert.Contains("PHIẾU CHẤM ĐIỂM", body);
            // The option answers are replayed on the answer sheet by script, question number then
            // letter.
            Assert.Contains("SelectAnswer(1,'C');SelectAnswer(2,'A');", body);
            Assert.Contains("document.getElementById(\"shortAnswer3\").value = \" Paris \";", body);
            Assert.Contains("<pre id=\"textanswer4\"></pre>", body);
            Assert.Contains("document.getElementById(\"textanswer4\").innerHTML = \"Bức &lt;thư&gt;\";", body);
            Assert.Contains("mysas = \"M{a,a}\";", body);
            Assert.Contains("<select id=\"sl5_1\" style=\"width:200px;\" disabled=\"disabled\"><option value=''></option><option value='a'>a. táo</option>", body);
            // The page must end with the language script followed by the closing tags.
            Assert.EndsWith("<script type=\"text/javascript\" src=\"/js/lang/vi.js\"></script>\r\n</body></html>", body);
            // Wildcards name where each stored answer is shown; a two-option question hides C and D.
            body = Regex.Replace(body, "\\s+", " ");
            Assert.Contains("<span id=\"span1a\" style=\"background-color:#FFFFFF;\"> m1</span>", body);
            Assert.Contains("<span id=\"span1b\" style=\"background-color:#FFFFFF;\"> Cả C và A</span>", body);
            Assert.Contains("<span id=\"span1c\" style=\"background-color:#FFFFFF;\"> sol</span>", body);
            Assert.Contains("<span id=\"span2b\" style=\"background-color:#FFFFFF;\"> Đúng</span>", body);
            // Question 1's fourth option has text, so its row stays visible.
            Assert.Matches("<tr style=\"display:\"> <td valign=\"top\" align=\"center\"> <label id=\"label1d\">", body);
            Assert.Matches("<tr style=\"display:none\"> <td valign=\"top\" align=\"center\"> <label id=\"label2c\">", body);
            Assert.Matches("<tr style=\"display:none\"> <td valign=\"top\" align=\"center\"> <label id=\"label2d\">", body);
            // A fill-in answer with quotes stays inside its script string.
            Assert.Contains("document.getElementById(\"shortAnswer3\").value = \" \\\"Paris\\\" \";", site.Get("/Sites3/MatchingTest.aspx?pbt_id=43&std_id=100", site.Lecturer()).Body);
        }

        [Fact]
        public void ConversionRulePenaltyAndCategoryGiveTheFinalMark()
        {
            string lecturer = site.Lecturer();
            // Converted 7.22 less 10 percent gives 6.5, while the raw mark stays 6.5 out of 9.
            Assert.Contains("<div>6.5 (<i>Đã trừ 10% số điểm do vi phạm quy chế thi</i>)|Đạt|6.5/9</div>", site.Get("/Sites3/MatchingTest.aspx?pbt_id=42&std_id=101", lecturer).Body);
            // Converted 7.22 less one point gives 6.22, shown as 6.2.
            Assert.Contains("<div>6.2 (<i>Đã trừ 1 điểm do vi phạm quy chế thi</i>)|Đạt|6.5/9</div>", site.Get("/Sites3/MatchingTest.aspx?pbt_id=42&std_id=102", lecturer).Body);
            // Candidate 103 has no punishment, so the converted mark stands unchanged.
            Assert.Contains("<div>7.22|Đạt|6.5/9</div>", site.Get("/Sites3/MatchingTest.aspx?pbt_id=42&std_id=103", lecturer).Body);
        }

        [Fact]
        public void CustomHeadersAndFootersAreChosenSavedAndFilled()
        {
            // sbh, sbf, tsh and tsf choose the score-sheet and test-sheet headers and footers, and
            // the page writes them back to the session's row.
            string body = site.Get("/Sites3/MatchingTest.aspx?pbt_id=43&std_id=100&sbh=3&sbf=0&tsh=3&tsf=0", site.Lecturer()).Body;
            Assert.Equal(new object[] { 3, 0, 3, 0 }, site.Query("select pbt_customSBHeader, pbt_customSBFooter, pbt_customTSHeader, pbt_customTSFooter from PaperBasedTest where pbt_id = 43").Rows[0].ItemArray);
            // Header 3 serves both sheets, so its filled text appears twice: session 43 in room 1
            // on 14/12/2026, session 3 as Tối, subject Văn, paper 500 and the name in both cases.
            Assert.Equal(2, Regex.Matches(body, "<div>TRUONG Y-Đỗ Thị Bình-sv100-Ca 43-1-14/12/2026-Tối-Văn-500-ĐỖ THỊ BÌNH</div>").Count);
            Assert.Contains("<option value=\"3\" selected>", body);
            Assert.Contains("<tr><td>Cuối phiếu chấm điểm: </td><td><select name=\"sbf\"", body);
            Assert.Contains("<input type=\"hidden\" name=\"pbt_id\" value=\"43\" />", body);
            Assert.Contains("onclick=\"changeCustomHFs();\"", body);
        }

        [Fact]
        public void CandidateSeesOnlyTheirOwnPaperAndOnlyWhenMarksAreShown()
        {
            // A candidate signs in with only std_id and may open only a paper whose std_id
            // matches.
            string candidate = site.SignIn("std_id=100&UniversityName=Truong Y&ProvinceName=Tinh Z");
            string body = site.Get("/Sites3/MatchingTest.aspx?pbt_id=41&std_id=100", candidate).Body;
            Assert.Contains("PHIẾU GHI NHẬN BÀI LÀM", body);
            // The candidate's copy keeps the score sheet hidden, shows the mark in bold and omits
            // the controls for choosing headers and footers.
            Assert.Contains("<div id=\"scoresheet\"  style=\"display:none;\">", body);
            Assert.Contains("<p><br/><b>Điểm: 6.5</b></p>", body);
            Assert.DoesNotContain("changeCustomHFs();\"", body);
            Assert.Contains("Bạn không có quyền xem bài thi của thí sinh khác.", site.Get("/Sites3/MatchingTest.aspx?pbt_id=42&std_id=101", candidate).Body);
            // On the copy that hides marks, even the candidate's own paper is refused, and no mark
            // leaks into the page.
            string hidden = marksHidden.Get("/Sites3/MatchingTest.aspx?pbt_id=41&std_id=100", marksHidden.SignIn("std_id=100")).Body;
            Assert.Contains("Truy cập không được phép.", hidden);
            Assert.DoesNotContain("Điểm", hidden);
        }

        [Fact]
        public void VisitorWithoutSessionIsRefused()
        {
            string body = site.Get("/Sites3/MatchingTest.aspx?pbt_id=41&std_id=100").Body;
            Assert.Contains("Truy cập không được phép.", body);
            Assert.DoesNotContain("Điểm", body);
        }

        [Fact]
        public void RoomMonitorIsRefusedACandidateOfAnotherRoom()
        {
            // A room monitor signs in with an exam session and a room; candidate 100 sat session
            // 41 in room 1, so only the room-1 monitor may view the paper.
            string otherRoom = site.SignIn("pbt_id=41&room=2&UniversityName=Truong Y&ProvinceName=Tinh Z");
            Assert.Contains("Thí sinh không thuộc phòng thi thầy (cô) đang giám sát.", site.Get("/Sites3/MatchingTest.aspx?pbt_id=41&std_id=100", otherRoom).Body);
            string sameRoom = site.SignIn("pbt_id=41&room=1&UniversityName=Truong Y&ProvinceName=Tinh Z");
            Assert.Contains("PHIẾU GHI NHẬN BÀI LÀM", site.Get("/Sites3/MatchingTest.aspx?pbt_id=41&std_id=100", sameRoom).Body);
        }
    }
}

/*
 * Renders a read-only, printable record of one student's paper-based test. It has a scoresheet
 * that re-marks the stored answers against the key, then a rebuilt copy of the question paper
 * whose fields are filled in by script from the same answers. The constructor and
 * FrameworkInitialize install __Render__control1 as the only render delegate, and all database
 * work, grading and HTML output happen inside it in one top-to-bottom pass. That pass checks
 * std_id and pbt_id and the session role, loads the tester row, key, marks, student, test and
 * subject, and computes a raw, converted and classified mark that both footers reuse. Each failed
 * check writes a short message and ends the response, and later steps assume the earlier queries
 * returned a row.
 */
using System;

namespace ASP {
    
    
    /// <summary>
    /// sites3_matchingtest_aspx class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    [global::System.Runtime.CompilerServices.CompilerGlobalScope()]
    public class sites3_matchingtest_aspx : global::System.Web.UI.Page, global::System.Web.SessionState.IRequiresSessionState, global::System.Web.IHttpHandler {
        /// <summary>
        /// Static, so the string resource and dependency list below are loaded by the first
        /// instance only and shared by later requests in the same AppDomain.
        /// </summary>
        private static bool __initialized;

        /// <summary>
        /// Resource object handed to SetStringResourcePointer; every WriteUTF8ResourceString call
        /// in the render method reads a slice of it by offset and length.
        /// </summary>
        private static object @__stringResource;

        /// <summary>
        /// Dependency list built from this page's own virtual path and attached to each instance in
        /// FrameworkInitialize.
        /// </summary>
        private static object @__fileDependencies;

        /// <summary>
        /// The first construction fills the shared static fields. Every construction sets the
        /// virtual path and the script timeout, so these two apply to each request.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public sites3_matchingtest_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/Sites3/MatchingTest.aspx";
            if ((ASP.sites3_matchingtest_aspx.__initialized == false)) {
                ASP.sites3_matchingtest_aspx.@__stringResource = this.ReadStringResource();
                dependencies = new string[1];
                dependencies[0] = "~/Sites3/MatchingTest.aspx";
                ASP.sites3_matchingtest_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                ASP.sites3_matchingtest_aspx.__initialized = true;
            }
            // ScriptTimeout is in seconds and is set per instance, so every request to this page
            // gets the long limit.
            this.Server.ScriptTimeout = 30000000;
        }
        
        /// <summary>
        /// Direct cast of the context profile; it throws InvalidCastException if the configured
        /// profile is not a DefaultProfile.
        /// </summary>
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Returning false stops ASP.NET from wiring Page_Load-style handlers by name; nothing here
        /// needs them because all work runs during render.
        /// </summary>
        protected override bool SupportAutoEvents {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Casts the running application object to global_asax, so a different application type
        /// would throw here.
        /// </summary>
        protected global::ASP.global_asax ApplicationInstance {
            get {
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// Adds no child controls; it only sets the render delegate, so the page's whole output is
        /// whatever __Render__control1 writes. InitializeCulture runs first, before any rendering.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControlTree(global::ASP.sites3_matchingtest_aspx @__ctrl) {
            this.InitializeCulture();
            @__ctrl.SetRenderMethodDelegate(new global::System.Web.UI.RenderMethod(this.@__Render__control1));
        }
        
        /// <summary>
        /// Runs as one long script: access checks, loading, grading, mark conversion, the
        /// scoresheet, the testsheet, then a replay script. Locals such as grade_mark, max_mark,
        /// tt_s_mk and xtype carry results from the grading part into both footers, so the sections
        /// must stay in this order.
        /// </summary>
        private void @__Render__control1(global::System.Web.UI.HtmlTextWriter @__w, global::System.Web.UI.Control parameterContainer) {
            @__w.Write("<!DOCTYPE html><html><head>");
            // The shared helper's header markup goes straight after the opening head tag.
            @__w.Write(global::Jaldelor.JaldeloriTest.PageHeaders());

// Each WriteUTF8ResourceString call copies a fixed byte range of the shared resource, so the calls
// must stay in their current order relative to the dynamic writes around them.
this.WriteUTF8ResourceString(@__w, 89658, 9487, true);
 Response.Write("<script type=\"text/javascript\" ");
                                // The setting value "1" selects the MathJax script; any other
                                // value selects the ASCIIMathML script. If the key is missing,
                                // ToString is called on null and throws.
                                if (System.Configuration.ConfigurationManager.AppSettings["useMathJax"].ToString() == "1") {
                                    Response.Write(" src=\"/mathjax/MathJax.js?config=AM_HTMLorMML-full\"");
                                } else {
                                    Response.Write(" src=\"/js/ASCIIMathML.js\"");
                                }
                                Response.Write("></script>");
            @__w.Write("\r\n<style type=\"text/css\">label{font-weight:normal;}</style>\r\n</head><body>");


// Response.End aborts the request thread, so nothing below runs once it is called; every guard in
// this method relies on that.
if (Jaldelor.JaldeloriTest.cfg_hasLicence != "1") {
	Response.Write(Jaldelor.JaldeloriTest.licence());
	Response.Write("</body></html>");
	Response.End();
}


//========= gan noi dung cho cac bien==========================================

int tempInt;
// Both ids must be present and parse as Int32, and tempInt is only a throwaway target. The raw
// strings, not parsed numbers, are reused in every query below, so "12" and "-5" pass while "" or
// "12a" stop here.
if (Request.QueryString.Get("std_id") == null || Request.QueryString.Get("pbt_id") == null ||
	!int.TryParse(Request.QueryString.Get("std_id"), out tempInt) || !int.TryParse(Request.QueryString.Get("pbt_id"), out tempInt)) {
	Response.Write("Yêu cầu không hợp lệ.");
	Response.Write("</body></html>");
	Response.End();
}

string pbt_id = Request.QueryString.Get("pbt_id");
string std_id = Request.QueryString.Get("std_id");

// A lecturer session needs lecturer_id exactly "1" and a non-empty usage_right; any other value,
// including a missing key, counts as not a lecturer.
bool isLecturer = Session["lecturer_id"] != null && Session["lecturer_id"].ToString() == "1" && Session["usage_right"] != null && Session["usage_right"].ToString() != "";
// A student session is one with a non-empty std_id in the session.
bool isStudent = Session["std_id"] != null && Session["std_id"].ToString() != "";
// A room session needs both a pbt_id and a room in the session; the room value is checked against
// the tester's room further down.
bool isStudentInPlace = Session["pbt_id"] != null && Session["pbt_id"].ToString() != "" && Session["room"] != null && Session["room"].ToString() != "";

// Non-lecturers are let through only when the showMarkToTester setting is "1" and they hold a
// student or room session.
if (!isLecturer) {
	if (System.Configuration.ConfigurationManager.AppSettings["showMarkToTester"].ToString() != "1" || (!isStudent && !isStudentInPlace)) {
		Response.Write("Truy cập không được phép.");
		Response.Write("</body></html>");
		Response.End();
	}

	// A student may open only their own std_id. Room sessions without a std_id skip this check and
	// are limited by the room test below.
	if (isStudent && Session["std_id"].ToString() != std_id) {
		Response.Write("Bạn không có quyền xem bài thi của thí sinh khác.");
		Response.Write("</body></html>");
		Response.End();
	}
}


// One HtmlCodec instance encodes the database text that goes into HTML: names, titles and some
// answers.
Owasp.Esapi.Codecs.HtmlCodec encoder = new Owasp.Esapi.Codecs.HtmlCodec();
//================ Tim bai thi =================================================
Jaldelor.DBCommon dbConn = new Jaldelor.DBCommon();
// Reads the single tester row for this test and student. The two subselects pull the deduction
// type and amount from Punishment; with no matching punishment they are null, so ToString gives ""
// and neither deduction branch applies later.
System.Data.DataTable rs = dbConn.OpenRS("Select test_room, tester_sn, pb_TQID, answerOfTester, answer_sheet, ta_orgMark, (select mark_substractionType from Punishment where punishment_id = PBT_Tester.punishment_id) as mark_substractionType, (select mark_substractionAmount from Punishment where punishment_id = PBT_Tester.punishment_id) as mark_substractionAmount  from PBT_Tester where pbt_id=" + pbt_id + " and std_id=" + std_id);
// No tester row means this student did not sit this test, so the page stops.
if (rs.Rows.Count == 0) {
	Response.Write("Yêu cầu không hợp lệ.");
	Response.Write("</body></html>");
	Response.End();
}

// Only the first row is read. The table is cleared and disposed right after, and the variable rs
// is reused for every later query.
string tester_sn = rs.Rows[0]["tester_sn"].ToString();
string tq_id = rs.Rows[0]["pb_TQID"].ToString();
string answerOfTester = rs.Rows[0]["answerOfTester"].ToString();
string answerSheet = rs.Rows[0]["answer_sheet"].ToString();
string mark_substractionType = rs.Rows[0]["mark_substractionType"].ToString();
string mark_substractionAmount = rs.Rows[0]["mark_substractionAmount"].ToString();
string test_room = rs.Rows[0]["test_room"].ToString();
rs.Clear();
rs.Dispose();

// The room check also applies to lecturers whenever their session carries a room, so a proctor
// sees only students seated in that room.
if (Session["room"] != null && Session["room"].ToString() != "" && Session["room"].ToString() != test_room) {
	Response.Write("Thí sinh không thuộc phòng thi thầy (cô) đang giám sát.");
	Response.Write("</body></html>");
	Response.End();
}


// tq_id holds the PB_TQ id from the tester row. The answerString and markString from that row
// drive the grading loop, and the query expects exactly one row.
rs = dbConn.OpenRS("Select answerString, markString from PB_TQ where pb_TQID=" + tq_id);

string answerString = rs.Rows[0]["answerString"].ToString();
string markString = rs.Rows[0]["markString"].ToString();

rs.Clear();
rs.Dispose();

rs = dbConn.OpenRS("Select * from Student where std_id=" + std_id);
// Student fields are HTML-encoded once here; the placeholder replacement and the default headers
// insert these encoded values as they are.
string std_firstName = encoder.Encode(rs.Rows[0]["std_firstName"].ToString());
string std_lastName = encoder.Encode(rs.Rows[0]["std_lastName"].ToString());
string std_userName = encoder.Encode(rs.Rows[0]["std_userName"].ToString());
string std_dob = encoder.Encode(rs.Rows[0]["std_dob"].ToString());
string std_gender = encoder.Encode(rs.Rows[0]["std_gender"].ToString());
string std_cid = encoder.Encode(rs.Rows[0]["std_cid"].ToString());
string std_occupation = encoder.Encode(rs.Rows[0]["std_occupation"].ToString());
string std_jobTitle = encoder.Encode(rs.Rows[0]["std_jobTitle"].ToString());

rs.Clear();
rs.Dispose();

// "0" stands for the built-in layout in each of the four header/footer slots. These defaults are
// always replaced by the PaperBasedTest read below.
string customSBHeader, customSBFooter, customTSHeader, customTSFooter;
customSBHeader = "0";
customSBFooter = "0";
customTSHeader = "0";
customTSFooter = "0";

// Lecturers can set all four custom slots through the query string, but only when all four
// parameters are present and parse as integers. The UPDATE runs before the PaperBasedTest read, so
// this same response already uses the new values.
if (isLecturer && Request.QueryString.Get("sbh") != null && Request.QueryString.Get("sbf") != null
	&& Request.QueryString.Get("tsh") != null && Request.QueryString.Get("tsf") != null
	&& int.TryParse(Request.QueryString.Get("sbh"), out tempInt) && int.TryParse(Request.QueryString.Get("sbf"), out tempInt)
	&& int.TryParse(Request.QueryString.Get("tsh"), out tempInt) && int.TryParse(Request.QueryString.Get("tsf"), out tempInt)) {

	dbConn.DoSQL("update PaperBasedTest set pbt_customSBHeader = " + Request.QueryString.Get("sbh")
		+ ", pbt_customSBFooter = " + Request.QueryString.Get("sbf")
		+ ", pbt_customTSHeader = " + Request.QueryString.Get("tsh")
		+ ", pbt_customTSFooter = " + Request.QueryString.Get("tsf")
		+ " Where pbt_id= " + pbt_id);
}

// Re-reads the test row, which also picks up any slot change just written.
rs = dbConn.OpenRS("Select * From PaperBasedTest Where pbt_id= " + pbt_id);
int NOR = int.Parse(rs.Rows[0]["pbt_NOR"].ToString());
string pbt_Name = encoder.Encode(rs.Rows[0]["pbt_description"].ToString());
// pbt_date is passed through the shared DateToString helper before display.
string pbt_date = Jaldelor.JaldeloriTest.DateToString(rs.Rows[0]["pbt_date"].ToString());
string pbt_session = "";
// Session code "1", "2" or "3" maps to one of three labels; any other value leaves pbt_session
// empty in headers and placeholders.
if (rs.Rows[0]["pbt_session"].ToString() == "1") {
	pbt_session = "Sáng";
} else if (rs.Rows[0]["pbt_session"].ToString() == "2") {
	pbt_session = "Chiều";
} else if (rs.Rows[0]["pbt_session"].ToString() == "3") {
	pbt_session = "Tối";
}
// Each slot holds either "0" or a News id, and later sections compare them as strings.
customSBHeader = rs.Rows[0]["pbt_customSBHeader"].ToString();
customSBFooter = rs.Rows[0]["pbt_customSBFooter"].ToString();
customTSHeader = rs.Rows[0]["pbt_customTSHeader"].ToString();
customTSFooter = rs.Rows[0]["pbt_customTSFooter"].ToString();
string subj_id = rs.Rows[0]["subj_id"].ToString();

rs.Clear();
rs.Dispose();
// Subject name for the {monthi} placeholders; like the other lookups, it reads the first row
// without a count check.
rs = dbConn.OpenRS("select subj_name from [Subject] where subj_id = " + subj_id);
string subj_name = encoder.Encode(rs.Rows[0]["subj_name"].ToString());
rs.Clear();
rs.Dispose();

// One News list, sorted by title, feeds all four slot dropdowns and is disposed after the fourth.
System.Data.DataTable rs2 = dbConn.OpenRS("select * from News order by news_title;");
//cho chon bai thi để chấm, in ấn


@__w.Write("\r\n<div id=\"idToolPrint\" style=\"background-color:#CCE4FF; padding-top:2px; padding-bottom:2px; position:fixed; top:0px; width:100%; ");
 // The toolbar is still written for students but hidden with display:none.
 @__w.Write(isStudent ? "display:none;" : ""); 

@__w.Write("\">\r\n    ");
 
    // Only lecturers get the button that calls changeCustomHFs().
    if (isLecturer) {
    
@__w.Write("\r\n    <button class=\"btn btn-xs btn-info\" onclick=\"changeCustomHFs();\">Thay đổi đầu đề và chân đề</button>\r\n    ");

}

this.WriteUTF8ResourceString(@__w, 99145, 561, true);
 // The hidden pbt_id and std_id fields, together with selects named sbh, sbf, tsh and tsf, carry
 // the same parameter names that the slot-update check above reads.
 @__w.Write(pbt_id); 

@__w.Write("\" />\r\n            <input type=\"hidden\" name=\"std_id\" value=\"");
 @__w.Write(std_id); 

@__w.Write("\" />\r\n            <table>\r\n                <tr><td>Đầu phiếu chấm điểm: </td><td><select name=\"sbh\" class=\"form-control\"><option value=\"0\">Mặc định</option>\r\n                ");
 // Each option's value is a news_id and its text is the encoded news_title. The option equal to
 // the current slot id gets "selected", and value "0" is the default entry written before the
 // loop.
 for (int i = 0; i < rs2.Rows.Count; i++) { Response.Write("<option value=\"" + rs2.Rows[i]["news_id"].ToString() + "\"");
                    if (rs2.Rows[i]["news_id"].ToString() == customSBHeader) { Response.Write(" selected"); } Response.Write(">"); Response.Write(encoder.Encode(rs2.Rows[i]["news_title"].ToString())); Response.Write("</option>"); }
// The same option loop repeats for the second slot, with customSBFooter deciding which option is
// selected.
this.WriteUTF8ResourceString(@__w, 99706, 298, false);
 for (int i = 0; i < rs2.Rows.Count; i++) { Response.Write("<option value=\"" + rs2.Rows[i]["news_id"].ToString() + "\"");
                    if (rs2.Rows[i]["news_id"].ToString() == customSBFooter) { Response.Write(" selected"); } Response.Write(">"); Response.Write(encoder.Encode(rs2.Rows[i]["news_title"].ToString())); Response.Write("</option>"); }
 @__w.Write("</select></td></tr>\r\n                <tr><td>Đầu bài làm: </td><td><select name=\"tsh\" class=\"form-control\"><option value=\"0\">Mặc định</option>\r\n                 ");
 for (int i = 0; i < rs2.Rows.Count; i++) { Response.Write("<option value=\"" + rs2.Rows[i]["news_id"].ToString() + "\"");
                    if (rs2.Rows[i]["news_id"].ToString() == customTSHeader) { Response.Write(" selected"); } Response.Write(">"); Response.Write(encoder.Encode(rs2.Rows[i]["news_title"].ToString())); Response.Write("</option>"); }
 @__w.Write("</select></td></tr>\r\n                <tr><td>Cuối bài làm: </td><td><select name=\"tsf\" class=\"form-control\"><option value=\"0\">Mặc định</option>\r\n                 ");
 for (int i = 0; i < rs2.Rows.Count; i++) { Response.Write("<option value=\"" + rs2.Rows[i]["news_id"].ToString() + "\"");
                    if (rs2.Rows[i]["news_id"].ToString() == customTSFooter) { Response.Write(" selected"); } Response.Write(">"); Response.Write(encoder.Encode(rs2.Rows[i]["news_title"].ToString())); Response.Write("</option>"); }
this.WriteUTF8ResourceString(@__w, 100004, 421, false);

// The News list is no longer needed once the four dropdowns are written.
rs2.Clear();
rs2.Dispose();


@__w.Write("\r\n    <div id=\"scoresheet\" ");
 // Students get the scoresheet markup, but it is hidden.
 @__w.Write(isStudent ? " style=\"display:none;\"" : ""); 
@__w.Write(">\r\n        ");


// A non-"0" slot loads that News row. The id is quoted as a string in the SQL, and a missing row
// leaves the template empty, so only the wrapping div is written.
if (customSBHeader != "0") {
	rs2 = dbConn.OpenRS("select * from News where news_id = '" + customSBHeader + "'");
	string customHeader = "";
	if (rs2.Rows.Count > 0) {
		customHeader = rs2.Rows[0]["news_content"].ToString();
	}
	rs2.Clear();
	rs2.Dispose();

	// Each token includes its braces, so "{tencoquan}" cannot match inside "{tencoquancaptren}".
	// Replace is case-sensitive, so lower- and upper-case tokens are separate. Session
	// UniversityName and ProvinceName must exist, or ToString throws.
	customHeader = customHeader.Replace("{tencoquan}", encoder.Encode(Session["UniversityName"].ToString()));
	customHeader = customHeader.Replace("{TENCOQUAN}", encoder.Encode(Session["UniversityName"].ToString().ToUpper()));
	customHeader = customHeader.Replace("{tencoquancaptren}", encoder.Encode(Session["ProvinceName"].ToString()));
	customHeader = customHeader.Replace("{TENCOQUANCAPTREN}", encoder.Encode(Session["ProvinceName"].ToString().ToUpper()));
	// The names are already encoded, so the upper-case forms are the encoded text passed through
	// ToUpper.
	customHeader = customHeader.Replace("{hotents}", std_lastName + " " + std_firstName);
	customHeader = customHeader.Replace("{HOTENTS}", std_lastName.ToUpper() + " " + std_firstName.ToUpper());
	customHeader = customHeader.Replace("{masots}", std_userName);
	customHeader = customHeader.Replace("{MASOTS}", std_userName.ToUpper());
	customHeader = customHeader.Replace("{ngaysinh}", std_dob);
	customHeader = customHeader.Replace("{gioitinh}", std_gender);
	customHeader = customHeader.Replace("{GIOITINH}", std_gender.ToUpper());
	customHeader = customHeader.Replace("{socccd}", std_cid);
	customHeader = customHeader.Replace("{nghenghiep}", std_occupation);
	customHeader = customHeader.Replace("{NGHENGHIEP}", std_occupation.ToUpper());
	customHeader = customHeader.Replace("{chucvu}", std_jobTitle);
	customHeader = customHeader.Replace("{CHUCVU}", std_jobTitle.ToUpper());
	customHeader = customHeader.Replace("{cathi}", pbt_Name);
	customHeader = customHeader.Replace("{CATHI}", pbt_Name.ToUpper());
	customHeader = customHeader.Replace("{phongthi}", test_room);
	customHeader = customHeader.Replace("{ngaythi}", pbt_date);
	customHeader = customHeader.Replace("{buoithi}", pbt_session);
	customHeader = customHeader.Replace("{BUOITHI}", pbt_session.ToUpper());
	customHeader = customHeader.Replace("{monthi}", subj_name);
	customHeader = customHeader.Replace("{MONTHI}", subj_name.ToUpper());
	// {dethi} receives the PB_TQ id, not the TestQuestion id used for the paper further down.
	customHeader = customHeader.Replace("{dethi}", tq_id);
	
	// news_content is written as HTML, so markup in the template renders as markup.
	Response.Write("<div>" + customHeader + "</div>");
} else {


// Built-in header: a two-column table with the session's province and university names, followed
// by a title block with the student and test details.
@__w.Write("\r\n            <div><table  width=\"100%\"><tr>\r\n\t\t\t            <td width=\"40%\" align=\"center\">");
 @__w.Write(encoder.Encode(Session["ProvinceName"].ToString())); 
@__w.Write("</td>\r\n\t\t\t            <td width=\"60%\" align=\"center\"><b>CỘNG HÒA XÃ HỘI CHỦ NGHĨA VIỆT NAM</b></td>\r\n\t\t            </tr><tr>\r\n\t\t\t            <td align=\"center\"><b>");
 @__w.Write(encoder.Encode(Session["UniversityName"].ToString())); 
@__w.Write("</b><br/>-------*-------</td>\r\n\t\t\t            <td align=\"center\">Độc lập - Tự do - Hạnh phúc<br/>---------*---------</td>\r\n            </tr></table>\r\n\t\t     <p style=\"text-align:center;\">\r\n\t\t        <strong>");
 // The heading and the trailing caption differ between lecturers and everyone else.
 @__w.Write(isLecturer ? "PHIẾU CHẤM ĐIỂM" : "PHIẾU GHI NHẬN BÀI LÀM"); 
@__w.Write("</strong><br />\r\n\t\t        Họ và tên thí sinh:&nbsp;");
 @__w.Write(std_lastName); 
@__w.Write("&nbsp;");
 @__w.Write(std_firstName); 
@__w.Write(".&nbsp;&nbsp;&nbsp;&nbsp;Mã số:&nbsp;");
 @__w.Write(std_userName); 
@__w.Write("<br />\r\n\t\t     Ca thi: ");
 @__w.Write(pbt_Name); 
@__w.Write("&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;Phòng thi số: ");
 @__w.Write(test_room); 
@__w.Write(" &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;Ngày thi: ");
 @__w.Write(pbt_date); 
@__w.Write(" &nbsp;&nbsp;&nbsp;&nbsp;&nbsp; Buổi thi: ");
 @__w.Write(pbt_session); 
@__w.Write("   &nbsp;&nbsp;&nbsp;&nbsp;&nbsp; Mã đề: ");
 @__w.Write(tq_id); 
@__w.Write("\r\n\t\t     ");
 @__w.Write(isLecturer ? "" : "<br/><br/>TRẢ LỜI CỦA THÍ SINH"); 
@__w.Write("\r\n\t\t     </p></div>\r\n\t\t     ");


}

// The result table itself is hidden for student sessions.
@__w.Write("\r\n         \r\n\t\t<table class=\"table table-bordered\" ");
 @__w.Write(isStudent ? " style=\"display:none;\"" : ""); 
@__w.Write(">");


// Only lecturers get this resource slice before tbody; their rows below each have five cells.
if (isLecturer) this.WriteUTF8ResourceString(@__w, 100425, 331, false);


@__w.Write("<tbody>\r\n\t\t\t");


// Non-lecturers get one cell that holds an inline list of answers, closed after mark conversion.
if (!isLecturer) {
	Response.Write("<tr><td>");
}
//cho in ket qua

int sl_ans = answerString.Length;
// Three independent cursors walk answerString (cpos), answerOfTester (apos) and markString (mpos),
// because each question takes a different number of characters in each string. num is the question
// number shown.
int cpos = 0;
int apos = 0;
int mpos = 0;
int num = 0;
double max_mark = 0;
double grade_mark = 0;

string ch;
string ans, mark;
string s2;
int j;
string answer_key, tester_answer;

// Each pass reads one type character from the key. num rises even for characters that match no
// branch, and such characters move neither apos nor mpos.
while (cpos < sl_ans) {
	ch = answerString.Substring(cpos, 1);
	cpos++;
	num++;
	// Choice questions take exactly one character in each of the three strings, and the mark is a
	// single digit. Example: key "B", answer "B", mark "2" gives max_mark += 2 and grade_mark +=
	// 2; answer "-" gives max_mark += 2 only.
	if ((ch == "A") || (ch == "B") || (ch == "C") || (ch == "D")) {
		ans = answerOfTester.Substring(apos, 1);
		apos++;
		mark = markString.Substring(mpos, 1);
		mpos++;
		max_mark += int.Parse(mark);
		string thisMark = "0";
		if (ans == ch) {
			grade_mark += int.Parse(mark); thisMark = mark;
		}
		// Choice rows are written only when the session has no std_id: a table row for lecturers,
		// inline text for room sessions, and nothing for students.
		if (Session["std_id"] == null || Session["std_id"].ToString() == "") {
			if (isLecturer) {
				Response.Write("<tr>");
				Response.Write("<td align=\"center\">" + num.ToString() + "</td>");
				Response.Write("<td align=\"center\">" + ch + "</td>");
				Response.Write("<td align=\"center\">" + mark + "</td>");
				Response.Write("<td align=\"center\">" + ans + "</td>");
				Response.Write("<td align=\"center\">" + thisMark + "</td>");
				Response.Write("</tr>");
			} else {
				Response.Write(num.ToString() + ". " + ans + " &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;");
			}
		}

	} else if (ch == "F") {
		// The fill-in key has the form F{...}. The first read skips the opening brace, the loop
		// collects up to and including "}", and the trailing "}" is then cut. Example: "F{Ha
		// Noi;hanoi}" gives "ha noi;hanoi" after ToLower.
		answer_key = "";
		ch = answerString.Substring(cpos, 1);
		cpos++;
		while (ch != "}") {
			ch = answerString.Substring(cpos, 1);
			cpos++;
			answer_key = answer_key + ch;
		}
		answer_key = answer_key.Substring(0, answer_key.Length - 1);
		answer_key = answer_key.ToLower();
		tester_answer = "";
		bool correct_answer = false;
		// If the student's token does not start with "F", for example "-", only that one character
		// is used up, tester_answer stays "", and the question scores zero.
		ans = answerOfTester.Substring(apos, 1);
		apos++;
		if (ans == "F") {
			ans = answerOfTester.Substring(apos, 1);
			apos++;
			while (ans != "}") {
				ans = answerOfTester.Substring(apos, 1);
				apos++;
				tester_answer = tester_answer + ans;
			}
			tester_answer = tester_answer.Substring(0, tester_answer.Length - 1);
			tester_answer = tester_answer.ToLower().Trim();

			// The key is split on ";" into accepted answers, and each is trimmed before comparing
			// with the trimmed, lower-cased answer. Example: " HaNoi " becomes "hanoi", which
			// matches the second entry of "ha noi; hanoi".
			string[] all_answers = System.Text.RegularExpressions.Regex.Split(answer_key, ";");
			foreach (string temp in all_answers) {
				if (temp.Trim() == tester_answer) {
					correct_answer = true;
					break;
				}
			}
		}
		// A mark segment skips its first two characters, then collects up to "}". Example: "x{12}"
		// gives question_mark "12", which is parsed as an integer.
		string question_mark = "";
		mark = markString.Substring(mpos, 1);
		mpos++;
		mark = markString.Substring(mpos, 1);
		mpos++;
		while (mark != "}") {
			mark = markString.Substring(mpos, 1);
			mpos++;
			question_mark = question_mark + mark;
		}
		question_mark = question_mark.Substring(0, question_mark.Length - 1);
		max_mark += int.Parse(question_mark);
		if (correct_answer) {
			grade_mark += int.Parse(question_mark);
		}
		// Key and answer are encoded here because they are free text; an empty answer is shown as
		// "-".
		if (isLecturer) {
			Response.Write("<tr>");
			Response.Write("<td align=\"center\">" + num.ToString() + "</td>");
			Response.Write("<td align=\"center\">" + encoder.Encode(answer_key) + "</td>");
			Response.Write("<td align=\"center\">" + question_mark + "</td>");
			Response.Write("<td align=\"center\">" + (tester_answer == "" ? "-" : encoder.Encode(tester_answer)) + "</td>");
			Response.Write("<td align=\"center\">" + (correct_answer ? question_mark : "0") + "</td>");
			Response.Write("</tr>");
		} else {
			Response.Write(num.ToString() + ". " + (tester_answer == "" ? "-" : encoder.Encode(tester_answer)) + " &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;");
		}
	} else if ((ch == "T") || (ch == "V")) {
		// Essay and video keys are parsed like fill-in keys but are not lower-cased.
		answer_key = "";
		ch = answerString.Substring(cpos, 1);
		cpos++;
		while (ch != "}") {
			ch = answerString.Substring(cpos, 1);
			cpos++;
			answer_key = answer_key + ch;
		}
		answer_key = answer_key.Substring(0, answer_key.Length - 1);
		tester_answer = "";
		ans = answerOfTester.Substring(apos, 1);
		apos++;
		// The student token may start with "T" or "V" in either case; its content is used as a
		// question serial number below.
		if ((ans == "T") || (ans == "V")) {
			ans = answerOfTester.Substring(apos, 1);
			apos++;
			while (ans != "}") {
				ans = answerOfTester.Substring(apos, 1);
				apos++;
				tester_answer = tester_answer + ans;
			}
			tester_answer = tester_answer.Substring(0, tester_answer.Length - 1);
		}

		string question_mark = "";
		mark = markString.Substring(mpos, 1);
		mpos++;
		mark = markString.Substring(mpos, 1);
		mpos++;
		while (mark != "}") {
			mark = markString.Substring(mpos, 1);
			mpos++;
			question_mark = question_mark + mark;
		}
		question_mark = question_mark.Substring(0, question_mark.Length - 1);
		max_mark += int.Parse(question_mark);
		string scored = "0";
		// The score comes from the separate ThesisAnswer table, not the key. Example: answer
		// "T{3}" looks up question_sn 3 and adds its ta_scored as a double. An empty or
		// non-numeric answer, or a blank score, contributes 0.
		if (tester_answer != "" && int.TryParse(tester_answer, out tempInt)) {
			rs = dbConn.OpenRS("select ta_scored from  ThesisAnswer where pbt_id = " + pbt_id + " and std_id = " + std_id + " and question_sn = " + tester_answer);
			if (rs != null && rs.Rows.Count > 0 && rs.Rows[0]["ta_scored"] != null && rs.Rows[0]["ta_scored"].ToString() != "") {
				scored = rs.Rows[0]["ta_scored"].ToString();
				grade_mark += double.Parse(scored);
			}
			rs.Clear();
			rs.Dispose();
		}

		// Unlike choice rows, essay and video rows are written for every viewer; students do not
		// see them because the table is hidden.
		if (isLecturer) {
			Response.Write("<tr>");
			Response.Write("<td align=\"center\">" + num.ToString() + "</td>");
			Response.Write("<td align=\"center\">" + answer_key + "</td>");
			Response.Write("<td align=\"center\">" + question_mark + "</td>");
			Response.Write("<td align=\"center\">" + (tester_answer == "" ? "-" : tester_answer) + "</td>");
			Response.Write("<td align=\"center\">" + scored + "</td>");
			Response.Write("</tr>");
		} else {
			Response.Write(num.ToString() + ". " + (tester_answer == "" ? "-" : tester_answer) + " &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;");
		}
	} else if (ch == "M") {
		// The matching key collects everything up to "}" but leaves the brace out. Example:
		// "M{b,a,c}" gives t = "b,a,c" and three pairs.
		ch = answerString.Substring(cpos, 1);
		cpos++;
		string t = "";
		while (ch.CompareTo("}") != 0) {
			ch = answerString.Substring(cpos, 1);
			cpos++;
			if (ch.CompareTo("}") != 0) t = t + ch;
		}

		string[] answer = t.Split(',');
		int matching_length = answer.Length;

		// The mark segment is a comma list, and entry k is the score for k+1 correct pairs. Only
		// the last entry, the full-match score, is added to max_mark. Example: "x{1,2,3}" adds 3.
		string mark_list = "";
		mark = markString.Substring(mpos, 1);
		mpos++;
		mark = markString.Substring(mpos, 1);
		mpos++;
		while (mark.CompareTo("}") != 0) {
			mark = markString.Substring(mpos, 1);
			mpos++;
			if (mark.CompareTo("}") != 0) mark_list = mark_list + mark;
		}

		string[] mark_arr = mark_list.Split(',');
		max_mark += int.Parse(mark_arr[matching_length - 1]);
		// kq starts at -1 and rises once per position where the student's pair equals the key's.
		// Example: key "b,a,c" with answer "b,c,a" gives kq 0, so +1; "b,a,c" gives kq 2, so +3;
		// no matches leaves -1 and adds nothing. The answer list must have at least as many
		// entries as the key.
		int kq = -1;
		string m_t = "";
		ans = answerOfTester.Substring(apos, 1);
		apos++;
		if (ans == "M") {
			ans = answerOfTester.Substring(apos, 1);
			apos++;
			while (ans.CompareTo("}") != 0) {
				ans = answerOfTester.Substring(apos, 1);
				apos++;
				if (ans.CompareTo("}") != 0) m_t = m_t + ans;
			}

			string[] m_t_arr = m_t.Split(',');
			// chia thanh tung cap doi mot ket qua
			for (j = 0; j < matching_length; j++) {
				if (m_t_arr[j].CompareTo(answer[j]) == 0) kq = kq + 1;
			}

			if (kq >= 0) grade_mark += int.Parse(mark_arr[kq]);
		}
		if (isLecturer) {
			Response.Write("<tr>");
			Response.Write("<td align=\"center\">" + num.ToString() + "</td>");
			Response.Write("<td align=\"center\">" + t + "</td>");
			Response.Write("<td align=\"center\">" + mark_list + "</td>");
			Response.Write("<td align=\"center\">" + (m_t == "" ? "-" : m_t) + "</td>");
			Response.Write("<td align=\"center\">" + (kq >= 0 ? mark_arr[kq] : "0") + "</td>");
			Response.Write("</tr>");
		} else {
			Response.Write(num.ToString() + ". " + (m_t == "" ? "-" : m_t) + " &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;");
		}
	}
}
rs.Clear();
rs.Dispose();

//mark_substraction
string scr;
string fmark_sheet = "";
int int_val;
// Reads the subject's conversion and classification rules through the test's subj_id; with no row,
// both stay "" and the raw mark is kept.
rs = dbConn.OpenRS("select subj_markConversionRule, subj_catRule from Subject where subj_id in (select  subj_id from PaperBasedTest where pbt_id = " + pbt_id + ")");
if (rs.Rows.Count > 0 && rs.Rows[0]["subj_markConversionRule"] != null) {
	fmark_sheet = rs.Rows[0]["subj_markConversionRule"].ToString();
}
string subj_catrule = "";
if (rs.Rows.Count > 0 && rs.Rows[0]["subj_catRule"] != null) {
	subj_catrule = rs.Rows[0]["subj_catRule"].ToString();
}
rs.Clear();
rs.Dispose();

// scr starts as the raw grade and is kept when no conversion range matches.
scr = grade_mark.ToString();
double gr_m = double.Parse(grade_mark.ToString());
double max_m = double.Parse(max_mark.ToString());
// Letters in the lower-cased rule are replaced by numbers, so a rule can use the grade (g), the
// maximum (t) or scaled scores. Example: grade 14 of 20 gives a = 0.7, b = 2.8, c = 7, d = 70, e =
// 700.
string fmk = fmark_sheet.ToLower();
fmk = fmk.Replace("g", gr_m.ToString());
fmk = fmk.Replace("t", max_m.ToString());
fmk = fmk.Replace("a", (Math.Round(gr_m * 1 / max_m, 2)).ToString());
fmk = fmk.Replace("b", (Math.Round(gr_m * 4 / max_m, 2)).ToString());
fmk = fmk.Replace("c", (Math.Round(gr_m * 10 / max_m, 2)).ToString());
fmk = fmk.Replace("d", (Math.Round(gr_m * 100 / max_m, 2)).ToString());
fmk = fmk.Replace("e", (Math.Round(gr_m * 1000 / max_m, 0)).ToString());
string[] fmark;
string[] arr;
// Rules take the form "low:high:result;". The loop skips the last split element, so each rule must
// end with ";". The first range that contains the raw grade wins. Example: "0:t:c;" becomes
// "0:20:7;", so scr is "7".
fmark = System.Text.RegularExpressions.Regex.Split(fmk, ";");
for (int f = 0; f < fmark.Length - 1; f++) {
	arr = System.Text.RegularExpressions.Regex.Split(fmark[f], ":");
	if (double.Parse(arr[0]) <= gr_m && gr_m <= double.Parse(arr[1])) {
		scr = arr[2];
		break;
	}
}
string tt_s_mk;
tt_s_mk = "";
int len_mk;
len_mk = 1;

// Deduction type "0" takes a percentage off and type "1" subtracts points, both rounded to len_mk
// (one) decimal. Example: scr 8 with amount 25 under type "0" gives 6, and 8 with 1.5 under type
// "1" gives 6.5. Any other type keeps scr unrounded.
if (mark_substractionType == "0") {
	tt_s_mk = Math.Round((100 - double.Parse(mark_substractionAmount)) * double.Parse(scr) / 100, len_mk).ToString();
} else if (mark_substractionType == "1") {
	tt_s_mk = Math.Round(double.Parse(scr) - double.Parse(mark_substractionAmount), len_mk).ToString();
} else {
	tt_s_mk = scr;
}
string xtype;
xtype = "";
// Classification uses the same "low:high:label;" shape on the final mark. Only the upper bound has
// "t" replaced by the maximum, and the first match sets xtype. Empty rules or a final mark of "-"
// leave xtype empty.
if (subj_catrule != "" && tt_s_mk != "-") {
	gr_m = double.Parse(tt_s_mk);
	arr = System.Text.RegularExpressions.Regex.Split(subj_catrule, ";");
	for (int f = 0; f < arr.Length - 1; f++) {
		fmark = System.Text.RegularExpressions.Regex.Split(arr[f], ":");

		if (double.Parse(fmark[0]) <= gr_m && gr_m <= double.Parse(fmark[1].ToLower().Replace("t", max_m.ToString()))) {
			xtype = fmark[2];
			break;
		}
	}
}

// Closes the single cell opened for non-lecturers before the grading loop.
if (!isLecturer) Response.Write("</td></tr>");


@__w.Write("\r\n\t\t</tbody></table>\r\n\t\t\r\n\t\r\n\t\t");


// The scoresheet footer template supports the header tokens plus four result tokens: raw mark,
// maximum, final mark and classification.
if (customSBFooter != "0") {
	rs2 = dbConn.OpenRS("select * from News where news_id = '" + customSBFooter + "'");
	string customFooter = "";
	if (rs2.Rows.Count > 0) {
		customFooter = rs2.Rows[0]["news_content"].ToString();
	}
	rs2.Clear();
	rs2.Dispose();

	customFooter = customFooter.Replace("{tencoquan}", encoder.Encode(Session["UniversityName"].ToString()));
	customFooter = customFooter.Replace("{TENCOQUAN}", encoder.Encode(Session["UniversityName"].ToString().ToUpper()));
	customFooter = customFooter.Replace("{tencoquancaptren}", encoder.Encode(Session["ProvinceName"].ToString()));
	customFooter = customFooter.Replace("{TENCOQUANCAPTREN}", encoder.Encode(Session["ProvinceName"].ToString().ToUpper()));
	customFooter = customFooter.Replace("{hotents}", std_lastName + " " + std_firstName);
	customFooter = customFooter.Replace("{HOTENTS}", std_lastName.ToUpper() + " " + std_firstName.ToUpper());
	customFooter = customFooter.Replace("{masots}", std_userName);
	customFooter = customFooter.Replace("{MASOTS}", std_userName.ToUpper());
	customFooter = customFooter.Replace("{ngaysinh}", std_dob);
	customFooter = customFooter.Replace("{gioitinh}", std_gender);
	customFooter = customFooter.Replace("{GIOITINH}", std_gender.ToUpper());
	customFooter = customFooter.Replace("{socccd}", std_cid);
	customFooter = customFooter.Replace("{nghenghiep}", std_occupation);
	customFooter = customFooter.Replace("{NGHENGHIEP}", std_occupation.ToUpper());
	customFooter = customFooter.Replace("{chucvu}", std_jobTitle);
	customFooter = customFooter.Replace("{CHUCVU}", std_jobTitle.ToUpper());
	customFooter = customFooter.Replace("{cathi}", pbt_Name);
	customFooter = customFooter.Replace("{CATHI}", pbt_Name.ToUpper());
	customFooter = customFooter.Replace("{phongthi}", test_room);
	customFooter = customFooter.Replace("{ngaythi}", pbt_date);
	customFooter = customFooter.Replace("{buoithi}", pbt_session);
	customFooter = customFooter.Replace("{BUOITHI}", pbt_session.ToUpper());
	customFooter = customFooter.Replace("{diemgoc}", grade_mark.ToString());
	customFooter = customFooter.Replace("{diemtoida}", max_mark.ToString());
	// The final-mark token appends the deduction note for types "0" and "1"; under type "0" the
	// amount is followed by a percent phrase.
	customFooter = customFooter.Replace("{diemquydoi}", tt_s_mk + (mark_substractionType == "0" || mark_substractionType == "1" ? " (<i>Đã trừ " + (mark_substractionAmount + (mark_substractionType == "0" ? "% số" : "")) + " điểm do vi phạm quy chế thi</i>)" : ""));
	customFooter = customFooter.Replace("{phanloai}", xtype);
	customFooter = customFooter.Replace("{monthi}", subj_name);
	customFooter = customFooter.Replace("{MONTHI}", subj_name.ToUpper());
	customFooter = customFooter.Replace("{dethi}", tq_id);

	Response.Write("<div>" + customFooter + "</div>");
} else {
	Response.Write("<div>");
	// Built-in footer: the mark line appears for lecturers or when showMarkToTester is "1",
	// followed by a fixed resource slice.
	if (isLecturer || System.Configuration.ConfigurationManager.AppSettings["showMarkToTester"].ToString() == "1") {
		Response.Write("<p>Điểm: ");
		Response.Write(tt_s_mk);
		if (mark_substractionType == "0" || mark_substractionType == "1") {
			Response.Write(" (<i>Đã trừ ");
			Response.Write(mark_substractionAmount);
			if (mark_substractionType == "0") {
				Response.Write("% số");
			}
			Response.Write(" điểm do vi phạm quy chế thi</i>)");
		}
		Response.Write("</p>");
	}
	

this.WriteUTF8ResourceString(@__w, 100756, 412, false);
 Response.Write("</div>"); 

}

// The forced page break puts the testsheet on a new printed page after the scoresheet.
@__w.Write("\r\n    <br /><br /><br /><br /><br /><br />&nbsp;\r\n\t\t</div><!--scoresheet-->\r\n\t\t<p style=\"page-break-before:always;\"></p>\r\n\t\t<div id=\"testsheet\">\t\t\r\n");
 
//cho in bai lam bai thi
if (customTSHeader != "0") {
	// The testsheet header slot uses the same lookup and the same token set as the scoresheet
	// header.
	rs2 = dbConn.OpenRS("select * from News where news_id = '" + customTSHeader + "'");
	string customHeader = "";
	if (rs2.Rows.Count > 0) {
		customHeader = rs2.Rows[0]["news_content"].ToString();
	}
	rs2.Clear();
	rs2.Dispose();

	customHeader = customHeader.Replace("{tencoquan}", encoder.Encode(Session["UniversityName"].ToString()));
	customHeader = customHeader.Replace("{TENCOQUAN}", encoder.Encode(Session["UniversityName"].ToString().ToUpper()));
	customHeader = customHeader.Replace("{tencoquancaptren}", encoder.Encode(Session["ProvinceName"].ToString()));
	customHeader = customHeader.Replace("{TENCOQUANCAPTREN}", encoder.Encode(Session["ProvinceName"].ToString().ToUpper()));
	customHeader = customHeader.Replace("{hotents}", std_lastName + " " + std_firstName);
	customHeader = customHeader.Replace("{HOTENTS}", std_lastName.ToUpper() + " " + std_firstName.ToUpper());
	customHeader = customHeader.Replace("{masots}", std_userName);
	customHeader = customHeader.Replace("{MASOTS}", std_userName.ToUpper());
	customHeader = customHeader.Replace("{ngaysinh}", std_dob);
	customHeader = customHeader.Replace("{gioitinh}", std_gender);
	customHeader = customHeader.Replace("{GIOITINH}", std_gender.ToUpper());
	customHeader = customHeader.Replace("{socccd}", std_cid);
	customHeader = customHeader.Replace("{nghenghiep}", std_occupation);
	customHeader = customHeader.Replace("{NGHENGHIEP}", std_occupation.ToUpper());
	customHeader = customHeader.Replace("{chucvu}", std_jobTitle);
	customHeader = customHeader.Replace("{CHUCVU}", std_jobTitle.ToUpper());
	customHeader = customHeader.Replace("{cathi}", pbt_Name);
	customHeader = customHeader.Replace("{CATHI}", pbt_Name.ToUpper());
	customHeader = customHeader.Replace("{phongthi}", test_room);
	customHeader = customHeader.Replace("{ngaythi}", pbt_date);
	customHeader = customHeader.Replace("{buoithi}", pbt_session);
	customHeader = customHeader.Replace("{BUOITHI}", pbt_session.ToUpper());
	customHeader = customHeader.Replace("{monthi}", subj_name);
	customHeader = customHeader.Replace("{MONTHI}", subj_name.ToUpper());
	customHeader = customHeader.Replace("{dethi}", tq_id);

	Response.Write("<div>" + customHeader + "</div>");
} else {

// Built-in testsheet heading with student and test details plus a signing note.
@__w.Write("\r\n\t\t <div><p style=\"text-align:center;\">\r\n\t\t    <b>BÀI LÀM CỦA THÍ SINH</b><br />\r\n\t\t    Họ và tên thí sinh:&nbsp;");
 @__w.Write(std_lastName); 
@__w.Write("&nbsp;");
 @__w.Write(std_firstName); 
@__w.Write(".&nbsp;&nbsp;&nbsp;&nbsp;Mã số:&nbsp;");
 @__w.Write(std_userName); 
@__w.Write("<br />\r\n\t\t Ca thi: ");
 @__w.Write(pbt_Name); 
@__w.Write("&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;Phòng thi số: ");
 @__w.Write(test_room); 
@__w.Write(" &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;Ngày thi: ");
 @__w.Write(pbt_date); 
@__w.Write(" &nbsp;&nbsp;&nbsp;&nbsp;&nbsp; Buổi thi: ");
 @__w.Write(pbt_session); 
@__w.Write(" &nbsp;&nbsp;&nbsp;&nbsp;&nbsp; Mã đề: ");
 @__w.Write(tq_id); 
@__w.Write("<br /><font size=\"1\">(Thí sinh ký tại góc trên phải tất cả các trang in của bài làm.)</font></p></div>\r\n\t");

}




//cho lam bai
int cursor = 0;

// Row labels a–z for category, multiselection and matching items, so those questions can have at
// most 26 rows.
string[] alphaBet = new string[26];
alphaBet[0] = "a";
alphaBet[1] = "b";
alphaBet[2] = "c";
alphaBet[3] = "d";
alphaBet[4] = "e";
alphaBet[5] = "f";
alphaBet[6] = "g";
alphaBet[7] = "h";
alphaBet[8] = "i";
alphaBet[9] = "j";
alphaBet[10] = "k";
alphaBet[11] = "l";
alphaBet[12] = "m";
alphaBet[13] = "n";
alphaBet[14] = "o";
alphaBet[15] = "p";
alphaBet[16] = "q";
alphaBet[17] = "r";
alphaBet[18] = "s";
alphaBet[19] = "t";
alphaBet[20] = "u";
alphaBet[21] = "v";
alphaBet[22] = "w";
alphaBet[23] = "x";
alphaBet[24] = "y";
alphaBet[25] = "z";

// tq_id and answerOfTester are cleared and then reloaded from PBT_Tester below. The replay script
// at the end reads the reloaded answerOfTester, because the grading loop only read its own cursor
// position. test_tq_id will hold the TestQuestion id.
string test_tq_id = "";
tq_id = "";
answerOfTester = "";
int time_left = 0;
//Lay thong tin ve bai thi cua thi sinh
rs = dbConn.OpenRS("select * from PaperBasedTest where pbt_id = " + pbt_id);
// Unlike the earlier checks, these paths close the connection before ending the response.
if (rs.Rows.Count == 0) {
	Response.Write("Không tìm thấy bài thi -------.");
	Response.Write("</body></html>");
	rs.Clear();
	rs.Dispose();
	dbConn.CloseConn();
	Response.End();
} else {
	rs.Clear();
	rs.Dispose();
}


// Reloads the tester row. time_left must be a non-empty integer or int.Parse throws; n_login is
// parsed only when present.
rs = dbConn.OpenRS("select * from PBT_Tester where pbt_id = " + pbt_id + " and std_id = " + std_id);

if (rs.Rows.Count > 0) {
	answerOfTester = rs.Rows[0]["answerOfTester"].ToString();
	time_left = int.Parse(rs.Rows[0]["time_left"].ToString());
	tq_id = rs.Rows[0]["pb_TQID"].ToString();
	if (rs.Rows[0]["n_login"].ToString() != "") int_val = int.Parse(rs.Rows[0]["n_login"].ToString());
	rs.Clear();
	rs.Dispose();
} else {
	Response.Write("Không tìm thấy bài thi -------.");
	Response.Write("</body></html>");
	rs.Clear();
	rs.Dispose();
	dbConn.CloseConn();
	Response.End();

}

rs = dbConn.OpenRS("select * from Student where std_id = " + std_id);
string std_username = rs.Rows[0]["std_username"].ToString();
string std_name = rs.Rows[0]["std_lastname"].ToString() + " " + rs.Rows[0]["std_firstname"].ToString();
rs.Clear();
rs.Dispose();

// Client-side sec_part and sec_c start empty here and get one entry per group written below.
@__w.Write("\r\n\t <script type=\"text/javascript\">\r\n\t     var sec_part = new Array();\r\n\t     var sec_c = 0;\r\n\t</script>\r\n\t\r\n    <div>\r\n\t\t    <input type=\"hidden\" id=\"std_id\" value=\"");
 @__w.Write(std_id); 
@__w.Write("\"/>\r\n\t\t    <input type=\"hidden\" id=\"pbt_id\" value=\"");
 @__w.Write(pbt_id); 
@__w.Write("\"/>\t\r\n\t");


//truy van bang TestQuestion
rs = dbConn.OpenRS("Select * from TestQuestion where tq_id in (select tq_id from PB_TQ where pb_TQID = " + tq_id + ")");
//kiem tra dude hay khong
if (rs.Rows.Count == 0) {
	rs.Clear();
	rs.Dispose();
	dbConn.CloseConn();
	Response.Write("Không tìm thấy bài thi.");
	Response.Write("</body></html>");
	Response.End();
}

// Only the first TestQuestion row is used. test_tq_id filters the format, group and question
// tables, while tq_id (the PB_TQ id) filters PB_TQ_Question and PB_TQ_QGroup.
test_tq_id = rs.Rows[0]["tq_id"].ToString();
rs.Clear();
rs.Dispose();

Response.Write("<div  >");
// Only indexes 1–4 are filled: solution and three mixes. Permutation digits index straight into
// this array.
string[] x_answer = new string[6];

cursor = 0;
// pos1 and pos2 are overwritten from each choice question's permutation before use.
int pos1 = 1234, pos2 = pos1;
string rf_id = "-1";

System.Data.DataTable rs_f;
System.Data.DataTable rs3;
System.Data.DataTable rs4;
int section_number, rfg_number, sec_pos = 0;

//truy van bang TQReqFormat
//truy van voi dieu kien tq_id = tq_id, sx theo rfg_order, rf_order
rs_f = dbConn.OpenRS("select *, (select top 1 rfg_title " +
 " from TQReqFormatGroup where tq_id = " + test_tq_id + " and rfg_id = TQReqFormat.rfg_id) as rfg_title, " +
 "(select top 1 rfg_order from TQReqFormatGroup where tq_id = " + test_tq_id + " and rfg_id = TQReqFormat.rfg_id) as rfg_order, " +
 "(select top 1 rfg_selective from TQReqFormatGroup where tq_id = " + test_tq_id + " and rfg_id = TQReqFormat.rfg_id) as rfg_selective " +
 "from TQReqFormat where tq_id = " + test_tq_id + " order by rfg_order, rf_order");
//Kiem tra so luong phan tu tra ve >0
section_number = 0;
// "-1" means no group div is open yet. The format query is ordered by group order and then part
// order, so parts of one group arrive next to each other, which the group-change test relies on.
string s_group = "-1";
cursor = 0;
// Each format row is one part. cursor keeps counting questions across all parts and groups.
for (rfg_number = 0; rfg_number < rs_f.Rows.Count; rfg_number++) {
	// Standalone questions of this part (qgroup_id -1) in this paper's display order.
	rs = dbConn.OpenRS("Select TQQuestion.question_id, "
	+ "question_problem, question_solution, question_mix1, question_mix2, question_mix3, question_mix4, question_type, question_video, permutation, rf_id "
	+ " from TQQuestion inner join PB_TQ_Question on TQQuestion.question_id = PB_TQ_Question.question_id "
	+ " and TQQuestion.qgroup_id = -1 and TQQuestion.rf_id = " + rs_f.Rows[rfg_number]["rf_id"] + " and TQQuestion.tq_id = " + test_tq_id + " and  PB_TQ_Question.pb_TQID = " + tq_id + " "
	+ "order by PB_TQ_Question.display_order");
	// Question groups of this part in display order; each group's questions are loaded inside the
	// section loop.
	rs3 = dbConn.OpenRS("Select TQQGroup.qgroup_id as qgroup_id, "
	+ "qgroup_text, qgroup_img, rf_id "
	+ " from PB_TQ_QGroup inner join TQQGroup on PB_TQ_QGroup.qgroup_id  = TQQGroup.qgroup_id "
	+ " and TQQGroup.tq_id = " + test_tq_id + " and PB_TQ_QGroup.pb_TQID = " + tq_id + " and TQQGroup.rf_id = " + rs_f.Rows[rfg_number]["rf_id"] + " "
	+ "order by PB_TQ_QGroup.display_order");

	// A part with neither standalone questions nor groups writes nothing at all, not even its
	// title.
	if (rs.Rows.Count > 0 || rs3.Rows.Count > 0) {

		// When the group changes, the previous group's div is closed, the group title is written,
		// and a client entry is added. Example: group 5 gives sec_part[sec_c] = [5, 0], where
		// index 1 counts parts.
		if (s_group != rs_f.Rows[rfg_number]["rfg_id"].ToString()) {
			if (s_group != "-1") Response.Write("</div>");
			s_group = rs_f.Rows[rfg_number]["rfg_id"].ToString();
			string rfg_selective = rs_f.Rows[rfg_number]["rfg_selective"].ToString();


@__w.Write("\r\n\t\t\t\t\t<span  id=\"rfg_");
 @__w.Write(s_group); 
@__w.Write("_title\" style=\"font-weight:bold; color:#ff0000;\"> \r\n\t\t\t\t\t\t\t");
 @__w.Write(encoder.Encode(rs_f.Rows[rfg_number]["rfg_title"].ToString().ToUpper())); 
@__w.Write(" \r\n\t\t\t\t\t</span><br/>\r\n\t\t\t\t\t<script type=\"text/javascript\">\r\n\t\t\t\t\t\tsec_c = sec_c + 1; //khoi moi, bat dau tu 1\r\n\t\t\t\t\t\tsec_part[sec_c] = new Array();\r\n\t\t\t\t\t\tsec_part[sec_c][0] = ");
 @__w.Write(s_group); 
@__w.Write("; //ma khoi\r\n\t\t\t\t\t\tsec_part[sec_c][1] = 0; //so phan thuoc khoi\r\n\t\t\t\t\t</script>\r\n\t\t\t\t\t<div id=\"rfg_");
 @__w.Write(s_group); 
@__w.Write("\">\r\n\t\t\t\t");

		}
		sec_pos++;
		rf_id = rs_f.Rows[rfg_number]["rf_id"].ToString();


// Client code increases the part count and stores rf_id at index count+1. Example: the first part
// 12 of group 5 leaves sec_part[sec_c] = [5, 1, 12].
@__w.Write("\r\n                <script type=\"text/javascript\">\r\n\t\t\t\t\t\tsec_part[sec_c][1]++; //phan moi\r\n\t\t\t\t\t\tsec_part[sec_c][sec_part[sec_c][1]+1] = ");
 @__w.Write(rf_id); 
@__w.Write(";\r\n\t\t\t\t</script>\r\n\t\t\t\t<span  id=\"rf_");
 @__w.Write(rf_id); 
@__w.Write("_title\" style=\"font-weight:bold; color:#0000ff;\">\r\n\t\t\t\t\t");
 @__w.Write(encoder.Encode(rs_f.Rows[rfg_number]["rf_title"].ToString().ToUpper())); 
@__w.Write("\r\n\t\t\t\t</span>\t\t\t    \r\n\t\t\t\t");

		//hien thi tieu de
		Response.Write("<br/>"); //&nbsp;
		// The rf_ div wraps this part's sections and is closed after the section loop.
		Response.Write("<div id=\"rf_" + rf_id + "\">");
		// Index -1 renders the standalone questions already in rs; each index from 0 renders one
		// group, then swaps rs for that group's questions.
		for (section_number = -1; section_number < rs3.Rows.Count; section_number++) {
			if (section_number == -1) {

@__w.Write("\r\n                    <table><tr><td valign=\"top\" style=\"width:0px;\">\r\n              ");
			} else {
				//vòng lặp nhóm (nếu có)
				//hiển thị tiêu đề nhóm và nội dung nhóm (nếu có)				
				rs4 = dbConn.OpenRS("Select count(*) as num from TQQuestion where tq_id = " + test_tq_id + " and qgroup_id = " + rs3.Rows[section_number]["qgroup_id"]);
				int numQuestion = int.Parse(rs4.Rows[0]["num"].ToString());
				rs4.Clear();
				rs4.Dispose();


@__w.Write("\t<table><tr><td valign=\"top\" style=\"width:350px; background-color:#DFDFFF; padding-left:5px; padding-right:5px;\">\r\n\t\t\t\t\t\t<div id=\"qgroup_text_");
 @__w.Write(rs3.Rows[section_number]["qgroup_id"]); 
@__w.Write("\" ");
 if (rs3.Rows[section_number]["qgroup_img"].ToString().Length > 0) { 
@__w.Write(" style=\"width:440px;\" ");
 } 
@__w.Write(">\r\n\t\t\t\t\t\t\t<i>Câu ");
 // The label gives the question range. Example: cursor 4 and 3 questions show "Câu 5 - 7"; a
 // single question shows "Câu 5".
 @__w.Write(cursor + 1); 
@__w.Write(numQuestion > 1 ? " - " + (cursor + numQuestion).ToString() : ""); 
@__w.Write(":</i>\r\n\t\t\t\t        ");

					if (rs3.Rows[section_number]["qgroup_img"].ToString().Length > 0) {

@__w.Write("\r\n\t\t\t\t\t\t\t<iframe name=\"rf_");
 @__w.Write(rf_id); 
@__w.Write("_media\" scrolling=\"no\" frameborder=\"0\" width=\"430px\" height=\"360px\" src=\"MediaWelcome.aspx?filename=");
 @__w.Write(rs3.Rows[section_number]["qgroup_img"]); 
@__w.Write("&play_once=0\"></iframe>\r\n\t\t\t\t\t\t");

					}


// Group text and the media file name are written without encoding, so stored markup renders as
// markup.
@__w.Write(rs3.Rows[section_number]["qgroup_text"]);
@__w.Write("\r\n\t\t\t\t\t\t</div>\r\n\t\t\t\t\t");

					// rs now points at this group's questions; the question loop below reads
					// whichever rs is current.
					rs = dbConn.OpenRS("Select TQQuestion.question_id, "
					+ "question_problem, question_solution, question_mix1, question_mix2, question_mix3, question_video, question_type, permutation"
					+ " from TQQuestion inner join PB_TQ_Question on TQQuestion.question_id = PB_TQ_Question.question_id"
					+ " where TQQuestion.qgroup_id = " + rs3.Rows[section_number]["qgroup_id"].ToString() + " and TQQuestion.tq_id = " + test_tq_id + " and  PB_TQ_Question.pb_TQID = " + tq_id + " "
					+ "order by PB_TQ_Question.display_order");

			}

@__w.Write("\r\n            </td><td valign=\"top\" style=\"padding-left:5px; padding-right:5px;\"><table>\r\n            ");

				//hien thị câu hỏi trong group
				for (int i = 0; i < rs.Rows.Count; i++) {
					cursor++;

					// For choice questions these are the four option texts. For grid types,
					// solution holds the "#####"-joined parts, mix1 holds the row count and mix2
					// the column count.
					x_answer[1] = rs.Rows[i]["question_solution"].ToString();
					x_answer[2] = rs.Rows[i]["question_mix1"].ToString();
					x_answer[3] = rs.Rows[i]["question_mix2"].ToString();
					x_answer[4] = rs.Rows[i]["question_mix3"].ToString();

					// radio
					if (rs.Rows[i]["question_type"].ToString().CompareTo("QT_ONEFOURTH") == 0) {

						// Each of the four decimal digits of the permutation picks the x_answer
						// index shown as A, B, C and D. Example: 3142 shows mix2, solution, mix3,
						// mix1.
						pos1 = int.Parse(rs.Rows[i]["permutation"].ToString());

						// pos2 keeps the full permutation for replaceWildCard while pos1 is cut
						// down digit by digit.
						pos2 = pos1;

						// When all three distractors are blank after removing &nbsp;, every
						// option, including the solution, shows "-----".
						if (x_answer[2].Replace("&nbsp;", "").Trim().Length == 0 && x_answer[3].Replace("&nbsp;", "").Trim().Length == 0 && x_answer[4].Replace("&nbsp;", "").Trim().Length == 0) {
							x_answer[1] = "-----";
							x_answer[2] = "-----";
							x_answer[3] = "-----";
							x_answer[4] = "-----";
						}


@__w.Write("\r\n\t\t\t\t\t\t\t\t\t\t  <tr> \r\n\t\t\t\t\t\t\t\t\t\t\t<td valign=\"top\" width=\"65\"><span id=\"qlink");
 @__w.Write(cursor); 
@__w.Write("\"><b>Câu ");
 @__w.Write(cursor); 
@__w.Write(".</b></span><input type=\"hidden\" name=\"question_group\" value=\"rf_");
 @__w.Write(rf_id); 
@__w.Write("\"/></td>\r\n\t\t\t\t\t\t\t\t\t\t\t<td  valign=\"top\">\r\n\t\t\t\t\t\t\t\t\t\t\t\t");
 // The problem text is hidden when it reduces to "-" after removing &nbsp; and trimming.
 @__w.Write(rs.Rows[i]["question_problem"].ToString().Replace("&nbsp;", "").Trim().CompareTo("-") != 0 ? "" + rs.Rows[i]["question_problem"].ToString() + "" : "");
@__w.Write("\r\n\t\t\t\t\t\t\t\t\t\t\t</td>\r\n\t\t\t\t\t\t\t\t\t\t  </tr><tr> \r\n\t\t\t\t\t\t\t\t\t\t\t<td valign=\"top\" align=\"center\">\r\n\t\t\t\t\t\t\t\t\t\t\t<label id=\"label");
 @__w.Write(cursor); 
@__w.Write("a\">(A)</label>\r\n\t\t\t\t\t\t\t\t\t\t\t<input type=\"radio\" name=\"radio");
 @__w.Write(cursor); 
@__w.Write("\" disabled=\"disabled\" />\r\n\t\t\t\t\t\t\t\t\t\t\t</td>\r\n\t\t\t\t\t\t\t\t\t\t\t<td valign=\"top\"><span id=\"span");
 @__w.Write(cursor); 
@__w.Write("a\" style=\"background-color:#FFFFFF;\">\r\n\t\t\t\t\t\t\t\t\t\t\t\t");
 @__w.Write(Jaldelor.JaldeloriTest.replaceWildCard(x_answer[pos1 / 1000], pos2)); 
@__w.Write("</span>\r\n\t\t\t\t\t\t\t\t\t\t\t </td>\r\n\t\t\t\t\t\t\t\t\t\t  </tr><tr> \r\n\t\t\t\t\t\t\t\t\t\t\t<td valign=\"top\" align=\"center\">\r\n\t\t\t\t\t\t\t\t\t\t\t<label id=\"label");
 @__w.Write(cursor); 
@__w.Write("b\">(B)</label>\r\n\t\t\t\t\t\t\t\t\t\t\t<input type=\"radio\" name=\"radio");
 @__w.Write(cursor); 
@__w.Write("\" disabled=\"disabled\"/>\r\n\t\t\t\t\t\t\t\t\t\t\t</td>\r\n\t\t\t\t\t\t\t\t\t\t\t<td valign=\"top\"><span id=\"span");
 @__w.Write(cursor); 
@__w.Write("b\" style=\"background-color:#FFFFFF;\">\r\n\t\t\t\t\t\t\t\t\t\t\t\t");
 // Dropping the leading digit leaves 142 for the B, C and D lookups.
 pos1 = pos1 % 1000; 
@__w.Write(Jaldelor.JaldeloriTest.replaceWildCard(x_answer[pos1 / 100], pos2)); 
@__w.Write("</span>\r\n\t\t\t\t\t\t\t\t\t\t\t</td>\r\n\t\t\t\t\t\t\t\t\t\t  </tr>\r\n\t\t\t\t\t\t\t\t\t\t  ");
 pos1 = pos1 % 100; 
@__w.Write("\r\n\t\t\t\t\t\t\t\t\t\t  <tr style=\"display:");
 // The display style of rows C and D comes from the shared displayDecision helper applied to their
 // option text.
 @__w.Write(Jaldelor.JaldeloriTest.displayDecision(x_answer[pos1 / 10])); 
@__w.Write("\"> \r\n\t\t\t\t\t\t\t\t\t\t\t<td valign=\"top\" align=\"center\">\r\n\t\t\t\t\t\t\t\t\t\t\t<label id=\"label");
 @__w.Write(cursor); 
@__w.Write("c\">(C)</label>\r\n\t\t\t\t\t\t\t\t\t\t\t<input type=\"radio\" name=\"radio");
 @__w.Write(cursor); 
@__w.Write("\" disabled=\"disabled\" />\r\n\t\t\t\t\t\t\t\t\t\t\t</td>\r\n\t\t\t\t\t\t\t\t\t\t\t<td valign=\"top\"><span id=\"span");
 @__w.Write(cursor); 
@__w.Write("c\" style=\"background-color:#FFFFFF;\">\r\n\t\t\t\t\t\t\t\t\t\t\t\t");
 @__w.Write(Jaldelor.JaldeloriTest.replaceWildCard(x_answer[pos1 / 10], pos2)); 
@__w.Write("</span>\r\n\t\t\t\t\t\t\t\t\t\t\t</td>\r\n\t\t\t\t\t\t\t\t\t\t  </tr>\r\n\t\t\t\t\t\t\t\t\t\t  ");
 pos1 = pos1 % 10; 
@__w.Write("\r\n\t\t\t\t\t\t\t\t\t\t  <tr style=\"display:");
 @__w.Write(Jaldelor.JaldeloriTest.displayDecision(x_answer[pos1])); 
@__w.Write("\"> \r\n\t\t\t\t\t\t\t\t\t\t\t<td valign=\"top\" align=\"center\">\r\n\t\t\t\t\t\t\t\t\t\t\t<label id=\"label");
 @__w.Write(cursor); 
@__w.Write("d\">(D)</label>\r\n\t\t\t\t\t\t\t\t\t\t\t<input type=\"radio\" name=\"radio");
 @__w.Write(cursor); 
@__w.Write("\" disabled=\"disabled\" />\r\n\t\t\t\t\t\t\t\t\t\t\t</td>\r\n\t\t\t\t\t\t\t\t\t\t\t<td valign=\"top\"><span id=\"span");
 @__w.Write(cursor); 
@__w.Write("d\" style=\"background-color:#FFFFFF;\">\r\n\t\t\t\t\t\t\t\t\t\t\t\t");
 @__w.Write(Jaldelor.JaldeloriTest.replaceWildCard(x_answer[pos1], pos2)); 
@__w.Write("</span>\r\n\t\t\t\t\t\t\t\t\t\t\t</td>\r\n\t\t\t\t\t\t\t\t\t\t  </tr>\r\n\t");

					} else if (rs.Rows[i]["question_type"].ToString().CompareTo("QT_THESIS") == 0) {

						// Essay questions: one row with the problem text and an answer area whose
						// kind depends on the solution text.
						Response.Write("<tr>");
						Response.Write("<td valign=\"top\" width=\"65\">");
						Response.Write("<span id=\"qlink" + cursor.ToString() + "\"><b><span name=\"questionlabel\"></span> " + cursor.ToString() + ".</b></span>");
						Response.Write("<input type=\"hidden\" name=\"question_group\" value=\"rf_" + rf_id + "\"/>");
						Response.Write("</td>");
						Response.Write("<td  valign=\"top\">");
						Response.Write(rs.Rows[i]["question_problem"]);
						Response.Write("<br/>");
						// A solution wrapped in braces gives a short text box, "[video]" gives the
						// recorded video, and anything else gives an empty pre that the replay
						// script fills.
						string subtypeoftq = rs.Rows[i]["question_solution"].ToString().ToLower().Replace("&nbsp;", "").Trim();
						//{luôn luôn là dãy ký tự}
						if (subtypeoftq.StartsWith("{") && subtypeoftq.EndsWith("}")) {
							Response.Write("<input type=\"text\" id=\"shortAnswer" + cursor.ToString() + "\" style=\"width:300px;\" disabled=\"disabled\"/>");
						} else if (subtypeoftq == "[video]") { //hiển thị video
							// The recorded video is found by question_sn equal to cursor; with no
							// row, nothing is written.
							rs4 = dbConn.OpenRS("select ta_videoAnswer from ThesisAnswer where pbt_id = " + pbt_id + " and std_id = " + std_id + " and question_sn = " + cursor.ToString());
							if (rs4 != null && rs4.Rows.Count > 0) {
								Response.Write("<iframe scrolling=\"no\" frameborder=\"0\" width=\"430px\" height=\"360px\" src=\"MediaWelcome.aspx?filename=" + rs4.Rows[0]["ta_videoAnswer"].ToString() + "&play_once=0\"></iframe>");
							}
							rs4.Clear();
							rs4.Dispose();
						} else { //tự luận bình thường
							Response.Write("<pre id=\"textanswer" + cursor.ToString() + "\"></pre>");
						}
						Response.Write("</td></tr>");
					} else {
						// Split on "#####": part 0 is the stem, parts 1..rows are row statements,
						// and parts rows+1..rows+cols are column items. Example: rows 2 and cols 3
						// put column items at indexes 3–5. Both counts must be integers or
						// int.Parse throws.
						string[] x_parts = x_answer[1].Split(new string[] { "#####" }, StringSplitOptions.None);
						int question_numOfRows = int.Parse(x_answer[2]);
						int question_numOfColumns = int.Parse(x_answer[3]);

						// Permutation entry x is the x_parts index shown as row x. Example: "2,1"
						// shows statement 2 as "a" and statement 1 as "b".
						string[] permutationArray = rs.Rows[i]["permutation"].ToString().Split(new string[] { "," }, StringSplitOptions.None);

						// scan is the last x_parts index holding a column item.
						int scan = question_numOfRows + question_numOfColumns;

@__w.Write("\r\n\t\t\t\t\t\t\t\t<tr> \r\n\t\t\t\t\t\t\t\t\t<td valign=\"top\" width=\"65\"><span id=\"qlink");
 @__w.Write(cursor); 
@__w.Write("\"><b>Câu ");
 @__w.Write(cursor); 
@__w.Write(".</b></span><input type=\"hidden\" name=\"question_group\" value=\"rf_");
 @__w.Write(rf_id); 
@__w.Write("\"/></td>\r\n\t\t\t\t\t\t\t\t\t<td  valign=\"top\"> ");
 @__w.Write(x_parts[0]);
@__w.Write("</td>\r\n\t\t\t\t\t\t\t\t</tr>\r\n\t\t\t\t\t\t\t\t<tr>\r\n\t\t\t\t\t\t\t\t\t<td style=\"padding-left:55px\" colspan=\"2\">\r\n\t\t\t\t\t\t\t\t\t\t<table style=\"border-collapse:collapse;\" id=\"catq");
 @__w.Write(cursor); 
@__w.Write("\" cellpadding=\"4\" >\r\n\t\t\t\t\t\t\t\t\t\t");

							// Category grid: a header row of column items, then one row per
							// statement with an empty bordered cell per column. The catqN table id
							// lets the replay script find it.
							if (rs.Rows[i]["question_type"].ToString().CompareTo("QT_CATEGORY") == 0) {

@__w.Write("\r\n\t\t\t\t\t\t\t\t\t\t\t<tr><td></td><td></td>\r\n\t\t\t\t\t\t\t\t\t\t\t");

								for (int x_int = question_numOfRows + 1; x_int <= scan; x_int++) {

@__w.Write("\r\n\t\t\t\t\t\t\t\t\t\t\t\t<td style=\"border-bottom:solid 1px #000000; border-top:solid 1px #000000; border-left:solid 1px #000000; border-right:solid 1px #000000; text-align:center;\"><b>");
 @__w.Write(x_parts[x_int]); 
@__w.Write("</b></td>\r\n\t\t\t\t\t\t\t\t\t\t\t");

								}


@__w.Write("\r\n\t\t\t\t\t\t\t\t\t\t\t</tr>\r\n\t\t\t\t\t\t\t\t\t\t\t");

								for (int x_int = 0; x_int <= question_numOfRows - 1; x_int++) {
									Response.Write("<tr><td>");
									// With a single row, both the letter and the statement are
									// left out.
									if (question_numOfRows > 1) {
										Response.Write(alphaBet[x_int] + ".&nbsp;");
									}
									Response.Write("</td><td style=\"padding-right:30px;\">");
									if (question_numOfRows > 1) {
										Response.Write(x_parts[int.Parse(permutationArray[x_int])]);
									}
									Response.Write("</td>");


									for (int x_int2 = 1; x_int2 <= question_numOfColumns; x_int2++) {

@__w.Write("\r\n\t\t\t\t\t\t\t\t\t\t\t\t\t <td style=\"border-bottom:solid 1px #000000; border-top:solid 1px #000000; border-left:solid 1px #000000; border-right:solid 1px #000000; text-align:center;\">&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;</td>\r\n\t\t\t\t\t\t\t\t\t\t\t\t");

									}


@__w.Write("\r\n\t\t\t\t\t\t\t\t\t\t\t\t</tr>\r\n\t\t\t\t\t\t\t\t\t\t\t");

								}
							} else if (rs.Rows[i]["question_type"].ToString().CompareTo("QT_MULTISELECTION") == 0) {
								// Multiselection lists each permuted statement with a letter and a
								// disabled checkbox.
								for (int x_int = 0; x_int <= question_numOfRows - 1; x_int++) {

@__w.Write("\r\n\t\t\t\t\t\t\t\t\t\t\t\t<tr><td><label id=\"label");
 @__w.Write(cursor); 
@__w.Write("_");
 @__w.Write(x_int); 
@__w.Write("\">");
 @__w.Write(alphaBet[x_int]); 
@__w.Write("</label>.&nbsp;<input type=\"checkbox\" disabled=\"disabled\" /></td><td><span id=\"span");
 @__w.Write(cursor); 
@__w.Write("_");
 @__w.Write(x_int); 
@__w.Write("\">");
 @__w.Write(x_parts[int.Parse(permutationArray[x_int])]); 
@__w.Write("</span></td></tr>\r\n\t\t\t\t\t\t\t\t\t\t\t");

								}
							} else if (rs.Rows[i]["question_type"].ToString().CompareTo("QT_MATCHING") == 0) {
								// Matching builds one option list, reused in every select, and one
								// reference list of lettered statements. The leading empty option
								// means letter index k sits at selectedIndex k+1.
								string listOfStatement = "";
								string optionOfStatement = "<option value=''></option>";
								for (int x_int = 0; x_int <= question_numOfRows - 1; x_int++) {
									optionOfStatement += "<option value='" + alphaBet[x_int] + "'>" + alphaBet[x_int] + ". " + x_parts[int.Parse(permutationArray[x_int])] + "</option>";
									listOfStatement += alphaBet[x_int] + ".&nbsp;" + x_parts[int.Parse(permutationArray[x_int])] + "<br/>";
								}

@__w.Write("\r\n\t\t\t\t\t\t\t\t\t\t\t\t<tr><td colspan=\"3\" valign=\"top\">\r\n\t\t\t\t\t\t\t\t\t\t\t\t\t\t<table border=\"1\" bordercolor=\"#999999\" bgcolor=\"#eeeeee\" style=\"border-collapse:collapse;\" cellpadding=\"3px\"><tr><td>");
 @__w.Write(listOfStatement); 
@__w.Write("</td></tr></table>\r\n\t\t\t\t\t\t\t\t\t\t\t\t\t</td>\r\n\t\t\t\t\t\t\t\t\t\t\t\t</tr>\r\n\t\t\t\t\t\t\t\t\t\t\t\t");

								for (int x_int = 0; x_int <= question_numOfRows - 1; x_int++) {

@__w.Write("\r\n\t\t\t\t\t\t\t\t\t\t\t\t<tr><td>");
 @__w.Write(x_int + 1); 
@__w.Write(".&nbsp;</td><td style=\"padding-right:5px;\">\r\n\t\t\t\t\t\t\t\t\t\t\t\t\t");

								// The left side of each matching row is its column item when
								// columns exist, otherwise just the row number.
								if (question_numOfColumns > 0) {

@__w.Write(x_parts[question_numOfRows + x_int + 1]);


									}
									else {
							
 @__w.Write(x_int + 1); 

										}
										

// Select ids take the form sl{cursor}_{row}, the pattern the replay script builds.
@__w.Write("</td><td style=\"padding-right:5px;\"><select id=\"sl");
 @__w.Write(cursor);
@__w.Write("_");
 @__w.Write(x_int); 
@__w.Write("\" style=\"width:200px;\" disabled=\"disabled\">");
 @__w.Write(optionOfStatement); 
@__w.Write("</select></td></tr>\r\n\t\t\t\t\t\t\t\t\t\t\t\t");
 
						}
					}

@__w.Write("\r\n\t\t\t\t\t\t\t\t\t\t</table>\r\n\t\t\t\t\t\t\t\t\t</td>\r\n\t\t\t\t\t\t\t\t</tr>\r\n\t\t\t\t\t\t");

					}

				}
				// Disposes whichever question table was just listed: the part's standalone set or
				// one group's set.
				rs.Clear();
				rs.Dispose();

@__w.Write("\r\n               </table></td></tr></table><br />\r\n                ");

		}

		rs3.Clear();
		rs3.Dispose();
		// Closes the rf_ div of this part, which was opened before the section loop.
		Response.Write("</div>"); //END div --group
	}

}
rs_f.Clear();
rs_f.Dispose();
Response.Write("</div>");

// The testsheet footer slot supports the same tokens as the scoresheet footer.
if (customTSFooter != "0") {
	rs2 = dbConn.OpenRS("select * from News where news_id = '" + customTSFooter + "';");
	string customFooter = "";
	if (rs2.Rows.Count > 0) {
		customFooter = rs2.Rows[0]["news_content"].ToString();
	}
	rs2.Clear();
	rs2.Dispose();

	customFooter = customFooter.Replace("{tencoquan}", encoder.Encode(Session["UniversityName"].ToString()));
	customFooter = customFooter.Replace("{TENCOQUAN}", encoder.Encode(Session["UniversityName"].ToString().ToUpper()));
	customFooter = customFooter.Replace("{tencoquancaptren}", encoder.Encode(Session["ProvinceName"].ToString()));
	customFooter = customFooter.Replace("{TENCOQUANCAPTREN}", encoder.Encode(Session["ProvinceName"].ToString().ToUpper()));
	customFooter = customFooter.Replace("{hotents}", std_lastName + " " + std_firstName);
	customFooter = customFooter.Replace("{HOTENTS}", std_lastName.ToUpper() + " " + std_firstName.ToUpper());
	customFooter = customFooter.Replace("{masots}", std_userName);
	customFooter = customFooter.Replace("{MASOTS}", std_userName.ToUpper());
	customFooter = customFooter.Replace("{ngaysinh}", std_dob);
	customFooter = customFooter.Replace("{gioitinh}", std_gender);
	customFooter = customFooter.Replace("{GIOITINH}", std_gender.ToUpper());
	customFooter = customFooter.Replace("{socccd}", std_cid);
	customFooter = customFooter.Replace("{nghenghiep}", std_occupation);
	customFooter = customFooter.Replace("{NGHENGHIEP}", std_occupation.ToUpper());
	customFooter = customFooter.Replace("{chucvu}", std_jobTitle);
	customFooter = customFooter.Replace("{CHUCVU}", std_jobTitle.ToUpper());
	customFooter = customFooter.Replace("{cathi}", pbt_Name);
	customFooter = customFooter.Replace("{CATHI}", pbt_Name.ToUpper());
	customFooter = customFooter.Replace("{phongthi}", test_room);
	customFooter = customFooter.Replace("{ngaythi}", pbt_date);
	customFooter = customFooter.Replace("{buoithi}", pbt_session);
	customFooter = customFooter.Replace("{BUOITHI}", pbt_session.ToUpper());
	customFooter = customFooter.Replace("{diemgoc}", grade_mark.ToString());
	customFooter = customFooter.Replace("{diemtoida}", max_mark.ToString());
	customFooter = customFooter.Replace("{diemquydoi}", tt_s_mk + (mark_substractionType == "0" || mark_substractionType == "1" ? " (<i>Đã trừ " + (mark_substractionAmount + (mark_substractionType == "0" ? "% số" : "")) + " điểm do vi phạm quy chế thi</i>)" : ""));
	customFooter = customFooter.Replace("{phanloai}", xtype);
	customFooter = customFooter.Replace("{monthi}", subj_name);
	customFooter = customFooter.Replace("{MONTHI}", subj_name.ToUpper());
	customFooter = customFooter.Replace("{dethi}", tq_id);

	Response.Write("<div>" + customFooter + "</div>");
} else {
	Response.Write("<div>");
	// Built-in footer: an optional bold mark line, then signature columns for the student and two
	// proctors.
	if (isLecturer || System.Configuration.ConfigurationManager.AppSettings["showMarkToTester"].ToString() == "1") {
		Response.Write("<p><br/><b>Điểm: ");
		Response.Write(tt_s_mk);
		if (mark_substractionType == "0" || mark_substractionType == "1") {
			Response.Write(" (<i>Đã trừ ");
			Response.Write(mark_substractionAmount);
			if (mark_substractionType == "0") {
				Response.Write("% số");
			}
			Response.Write(" điểm do vi phạm quy chế thi</i>)");
		}
		Response.Write("</b></p><br/><br/>");
	}


	Response.Write("<table  width=\"100%\"><tr>");
	Response.Write("<td width=\"30%\" align=\"center\"><b>THÍ SINH</b><br/><font size=\"1\">(Chữ ký, họ và tên)</font></td>");
	Response.Write("<td width=\"30%\" align=\"center\"><b>CBCT 1</b><br/><font size=\"1\">(Chữ ký, họ và tên)</font></td>");
	Response.Write("<td width=\"30%\" align=\"center\"><b>CBCT 2</b><br/><font size=\"1\">(Chữ ký, họ và tên)</font></td>");
	Response.Write("</tr></table>");

	Response.Write("<br/><br/><br/><br/><br/>&nbsp;</div>");
}
//END div --answer
Response.Write("</div>");

// Hidden answer panel with one entry per question, 1..cursor. Each aN input starts as "-" and the
// replay script overwrites it.
Response.Write("<div id=\"UAS\" style=\"display:none;\" >");
Response.Write("<font color=\"#999933\"><br/><span id=\"answerspanel_title\"></span><br/>------</font><br/>");

//question_group hide/show fix
int tempcursor = 0;
while (tempcursor < cursor) {
	tempcursor++;
	Response.Write("<div id=\"question_group_" + tempcursor.ToString() + "\" style=\"display:none;\">");
	Response.Write("<a href=\"#qlink" + tempcursor.ToString() + "\" style=\"text-decoration:none;\" name=\"answerspanel_qlink\" >" + tempcursor.ToString() + ".</a>");
	Response.Write("<span id=\"a" + tempcursor.ToString() + "_precedence\" class=\"tester-answer-precedence\"></span>");
	Response.Write("<input type=\"text\" id=\"a" + tempcursor.ToString() + "\" value=\"-\"  size=\"1\" class=\"tester-answer\" readonly=\"readonly\" />");
	Response.Write("</div>");
}
// NOAnswers holds the total question count so client script knows how many aN fields exist.
Response.Write("<input type=\"hidden\" id=\"NOAnswers\" value=\"" + cursor.ToString() + "\"/>");
Response.Write("<br/>&nbsp;</div>");


@__w.Write("\r\n</div>\r\n\t");


// Opens the script block that replays the stored answers; the matching branch closes and reopens
// it.
Response.Write("<script type=\"text/javascript\">");

int question_number = 0;


// Consumes answerOfTester from the front. Unlike the grading loop, "-" here moves the question
// number on, and any unknown character is dropped without moving it.
while (answerOfTester.Length > 0) {
	ans = answerOfTester.Substring(0, 1);
	answerOfTester = answerOfTester.Substring(1);
	if (ans.CompareTo("-") == 0) {
		question_number++;
	} else if ((ans.CompareTo("A") == 0) || (ans.CompareTo("B") == 0) || (ans.CompareTo("C") == 0) || (ans.CompareTo("D") == 0)) {
		question_number++;

		// SelectAnswer receives the question number and the chosen letter.
		Response.Write("SelectAnswer(" + question_number.ToString() + ",'" + ans + "');");

	} else if (ans.CompareTo("F") == 0) {
		// The collected s2 keeps the whole token, for example "F{abc}". The short-answer box gets
		// Substring(2, Length-3), which is "abc".
		question_number++;
		s2 = ans;
		while (ans.CompareTo("}") != 0) {
			ans = answerOfTester.Substring(0, 1);
			answerOfTester = answerOfTester.Substring(1);
			s2 = s2 + ans;
		}



		Response.Write("document.getElementById(\"a" + question_number.ToString() + "_precedence\").innerHTML = \"X\";");
		// Both the panel value and the short-answer value go through JavaScriptStringEncode
		// because they are placed inside quoted script strings.
		Response.Write("document.getElementById(\"a" + question_number.ToString() + "\").value = \"" + System.Web.HttpUtility.JavaScriptStringEncode(s2) + "\";");
		Response.Write("document.getElementById(\"a" + question_number.ToString() + "\").style.display = \"none\";");

		Response.Write("document.getElementById(\"shortAnswer" + question_number.ToString() + "\").value = \"" + System.Web.HttpUtility.JavaScriptStringEncode(s2.Substring(2, s2.Length - 3)) + "\";");
		Response.Write("document.getElementById(\"shortAnswer" + question_number.ToString() + "\").style.background=\"#fffd00\";");


	} else if (ans.CompareTo("T") == 0) {
		// The essay token goes into the panel, and the text from ThesisAnswer for this question
		// number fills textanswerN.
		question_number++;
		s2 = ans;
		while (ans.CompareTo("}") != 0) {
			ans = answerOfTester.Substring(0, 1);
			answerOfTester = answerOfTester.Substring(1);
			s2 = s2 + ans;
		}



		Response.Write("document.getElementById(\"a" + question_number.ToString() + "\").value = \"" + s2 
            + "\";");
		rs3 = dbConn.OpenRS("select ta_textAnswer from  ThesisAnswer where pbt_id = " + pbt_id + " and std_id = " + std_id + " and question_sn =" + question_number.ToString());
		if (rs3.Rows.Count > 0) {
			// The text is HTML-encoded first and the stored marker token is swapped for <br/>
			// afterwards, so the inserted tag is not escaped.
			Response.Write("document.getElementById(\"textanswer" + question_number.ToString() + "\").innerHTML = \"" + encoder.Encode(rs3.Rows[0]["ta_textAnswer"].ToString()).Replace("{jaldelor}","<br/>") + "\";");
			Response.Write("document.getElementById(\"textanswer" + question_number.ToString() + "\").style.background=\"#fffd00\";");
		}
		rs3.Clear();
		rs3.Dispose();
	} else if (ans.CompareTo("V") == 0) {
		// A video token only sets the panel value; the video itself was already placed by question
		// number.
		question_number++;
		s2 = ans;
		while (ans.CompareTo("}") != 0) {
			ans = answerOfTester.Substring(0, 1);
			answerOfTester = answerOfTester.Substring(1);
			s2 = s2 + ans;
		}



		Response.Write("document.getElementById(\"a" + question_number.ToString() + "\").value = \"" + s2 + "\";");
	} else if (ans.CompareTo("M") == 0) {
		question_number++;
		s2 = ans;
		while (ans.CompareTo("}") != 0) {
			ans = answerOfTester.Substring(0, 1);
			answerOfTester = answerOfTester.Substring(1);
			s2 = s2 + ans;
		}


		// A matching token needs script built around resource slices, so the open block is closed,
		// a separate block is written, and a new block is opened at the end.
		Response.Write("</script>");

@__w.Write("\r\n\t\t\t\t    <script type=\"text/javascript\">\r\n\t\t\t\t\t\tdocument.getElementById(\"a");
 @__w.Write(question_number); 
@__w.Write("\").value = \"");
 @__w.Write(s2); 
@__w.Write("\";\r\n\t\t\t\t\t\tmytbl = document.getElementById(\"catq");
 @__w.Write(question_number); 
@__w.Write("\");\r\n\t\t\t\t\t\tif (mytbl) {\r\n\t\t\t\t\t\t\tmysas = \"");
 @__w.Write(s2); 

this.WriteUTF8ResourceString(@__w, 101168, 265, true);
 @__w.Write(question_number); 

this.WriteUTF8ResourceString(@__w, 101433, 737, true);
 @__w.Write(question_number); 

// The +1 skips the empty first option that every matching select starts with.
@__w.Write("_\"+(vvv-1)); \r\n\t\t\t\t\t\t\t\t\t\tif (mysel) {\r\n\t\t\t\t\t\t\t\t\t\t    mysel.selectedIndex = kkk+1;\r\n\t\t\t\t\t\t\t\t\t\t    mysel.style.background=\"#fffd00\";\r\n\t\t\t\t\t\t\t\t\t\t}\r\n\t\t\t\t\t\t\t\t\t}\r\n\t\t\t\t\t\t\t\t}\r\n\t\t\t\t\t\t\t}\r\n\t\t\t\t\t\t}\r\n\t\t\t\t\t\t</script>\r\n\t\t\t\t");


		Response.Write("<script type=\"text/javascript\">");

	}
}

Response.Write("</script>");
// The connection is closed once all queries are done, before the final slice and the language
// script.
dbConn.CloseConn();


this.WriteUTF8ResourceString(@__w, 102170, 362, true);
 // The language script name is the session's lang value, or "vi" when it is missing.
 @__w.Write(Session["lang"] == null ? "vi" : Session["lang"]); 
@__w.Write(".js\"></script>\r\n</body></html>");
 }
        
        /// <summary>
        /// The order matters: the string resource pointer must be set before the control tree
        /// installs the render delegate that reads resource slices.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.SetStringResourcePointer(ASP.sites3_matchingtest_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(ASP.sites3_matchingtest_aspx.@__fileDependencies);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public override int GetTypeHashCode() {
            return 1191874517;
        }
        
        /// <summary>
        /// Delegates to the base Page pipeline, which ends up calling the render delegate set in
        /// __BuildControlTree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public override void ProcessRequest(global::System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}

/*
 * Serves two pages of an exam-management site, each a Page subclass whose whole response comes
 * from one render method instead of a control tree. The first draws the header of a paper-based
 * test. It checks the licence flag, the session and four integer query values, loads the test row,
 * and then writes a tab bar, an action bar for the chosen tab and a script block that links to
 * sibling pages. The second saves uploaded image files into a folder named in the query string and
 * redirects to a gallery page. In both, the first instance constructed loads the string resource
 * and the file dependency list into static fields, which FrameworkInitialize later reads.
 */
namespace ASP
{
    public class sites3_poteststartheader_aspx : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
    {
        /// <summary>
        /// Becomes true once the first instance has loaded the shared resource and dependency list,
        /// so later constructors skip that work.
        /// </summary>
        private static bool __initialized;
        private static object __fileDependencies;
        
        protected System.Web.Profile.DefaultProfile Profile 
        { [System.Diagnostics.DebuggerNonUserCode]
            get { return ((System.Web.Profile.DefaultProfile)(this.Context.Profile)); }
        }
        
        /// <summary>
        /// Returning false turns off automatic wiring of handlers named in the Page_Load pattern,
        /// so the page's work happens in its render method.
        /// </summary>
        protected override bool SupportAutoEvents 
        { get { return false; }  }
        
        protected global_asax ApplicationInstance 
        { [System.Diagnostics.DebuggerNonUserCode]
            get { return ((global_asax)(this.Context.ApplicationInstance)); }
        }
        
        [System.Diagnostics.DebuggerNonUserCode]
        public sites3_poteststartheader_aspx()
        { 
            this.AppRelativeVirtualPath = "~/Sites3/POTestStartHeader.aspx";
            if ((sites3_poteststartheader_aspx.__initialized == false))
            { 
                // The string resource must be loaded before FrameworkInitialize calls
                // SetStringResourcePointer, because the render method writes spans of it by
                // offset.
                sites3_poteststartheader_aspx.__stringResource = this.ReadStringResource();
                string[] fileDependencies = new string[1];
                fileDependencies[0] = "~/Sites3/POTestStartHeader.aspx";
                sites3_poteststartheader_aspx.__fileDependencies = this.GetWrappedFileDependencies(fileDependencies);
                sites3_poteststartheader_aspx.__initialized = true;
            } 
            // ScriptTimeout is in seconds, so 30000000 allows about 347 days (30000000 / 86400).
            // It is set on every construction, not only the first.
            this.Server.ScriptTimeout = 30000000;
        }
        
        [System.Diagnostics.DebuggerNonUserCode]
        private void __BuildControlTree(sites3_poteststartheader_aspx __ctrl)
        { 
            this.InitializeCulture();
            // With a render delegate set and no child controls added, the whole page output comes
            // from __Render__control1.
            __ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.__Render__control1));
        }
        
        /// <summary>
        /// Emits the response in order. Response.End and Response.Redirect both stop the request by
        /// aborting the thread, so the checks near the top decide whether any later markup is
        /// written.
        /// </summary>
        private void __Render__control1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer)
        { 
            __w.Write("<!DOCTYPE html><html><head>");
            __w.Write(Jaldelor.JaldeloriTest.PageHeaders());
            __w.Write("</head><body style=\"margin-top:0px;\">\r\n");
// Unless the licence flag is exactly "1", only the licence text is written and the request ends
// here.
if (Jaldelor.JaldeloriTest.cfg_hasLicence != "1") {
Response.Write(Jaldelor.JaldeloriTest.licence());
Response.Write("</body></html>");
Response.End();
}
// Both session values must be present and non-empty, or the browser is sent to sto.aspx. This also
// lets the later lecturer_id comparison call ToString without a null test.
if (Session["lecturer_id"] == null || Session["lecturer_id"].ToString() == "") {
Response.Redirect("sto.aspx");
}
if (Session["usage_right"] == null || Session["usage_right"].ToString() == "") {
Response.Redirect("sto.aspx");
}
// a only receives TryParse results, which are discarded. All four values must be present and parse
// as Int32: pbt_id=12 passes, but pbt_id=12a or a missing semester ends the request with the
// invalid-request message.
int a = 0;
if (Request.QueryString.Get("pbt_id") == null ||
Request.QueryString.Get("subj_id") == null ||
Request.QueryString.Get("pbt_year") == null ||
Request.QueryString.Get("semester") == null ||
!(int.TryParse(Request.QueryString.Get("pbt_id"), out a)) ||
!(int.TryParse(Request.QueryString.Get("subj_id"), out a)) ||
!(int.TryParse(Request.QueryString.Get("pbt_year"), out a)) ||
!(int.TryParse(Request.QueryString.Get("semester"), out a))) {
Response.Write("Yêu cầu không hợp lệ.");
Response.Write("</body></html>");
Response.End();
}
// Query-string keys are matched without regard to case, so Subj_ID and PBT_Year read the same
// values that were validated as subj_id and pbt_year.
string subjid = Request.QueryString.Get("Subj_ID");
string pbtid = Request.QueryString.Get("pbt_id");
string pbtyear = Request.QueryString.Get("PBT_Year");
string semester = Request.QueryString.Get("semester");
string curiOpton = Request.QueryString.Get("iOption");
// Any iOption other than 2 to 6, including a missing one, becomes "1". For example, iOption=7 or
// no iOption selects the first tab and its action bar.
if (curiOpton != "2" && curiOpton != "3" && curiOpton != "4" && curiOpton != "5" && curiOpton != "6") {
curiOpton = "1";
}

Owasp.Esapi.Codecs.HtmlCodec codec = new Owasp.Esapi.Codecs.HtmlCodec();
Jaldelor.DBCommon db = new Jaldelor.DBCommon();
// Loads the test row by its id. If no row matches, the invalid-request message is written and the
// request ends, so Rows[0] below exists whenever rendering continues.
System.Data.DataTable dtPBT = db.OpenRS("SELECT * FROM PaperBasedTest Where pbt_id = " + pbtid);
if (dtPBT.Rows.Count == 0) {
Response.Write("Yêu cầu không hợp lệ.");
Response.Write("</body></html>");
Response.End();
}

             __w.Write("\r\n\r\n    <table width=\"100%\"  border=\"0\" cellspacing=\"1\" cellpadding=\"1\" ");
 // A pbt_locked value of "0" paints both header tables yellow; any other value leaves the default
 // background.
 if (dtPBT.Rows[0]["pbt_locked"].ToString() == "0") {
             __w.Write(" style=\"background-color:#fffd00;\" ");
 }
             __w.Write(">\r\n      <tr>\r\n        <td  style=\"text-align:center;\">\r\n          <font color=\"#003399\"><i>");
 // The description comes from the database and goes through the ESAPI HTML codec before it is
 // written.
 __w.Write(codec.Encode(dtPBT.Rows[0]["pbt_description"].ToString())); 
             // GoUp takes subject, semester and year in that order. Switch differs: it also takes
             // the test id and puts year before semester.
             __w.Write("</i></font>\r\n        </td> \r\n\t\t<td align=\"right\" style=\"padding-right:20px; width:50px;\">\r\n\t\t    <img src=\"/Images/arrow_up.gif\" title=\"Danh sách ca thi\" onclick=\"javascript:GoUp(");
 __w.Write(subjid); 
             __w.Write(", ");
 __w.Write(semester); 
             __w.Write(", ");
 __w.Write(pbtyear); 
             __w.Write(");\" />\r\n\t\t</td> \r\n      </tr>\r\n    </table>\r\n  <table  width=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\" ");
 if (dtPBT.Rows[0]["pbt_locked"].ToString() == "0") {
             __w.Write(" style=\"background-color:#fffd00;\" ");
 }
             // Every tab cell follows one pattern. The tab matching curiOpton gets the light blue
             // background and a bold, unlinked label; every other tab is grey and links to Switch
             // with its own option number as the last argument.
             __w.Write(">\r\n      <tr height=\"25\">\r\n\t  \t<td width=\"10\" >&nbsp;</td>\r\n        <td  width=\"120\" ");
 if (curiOpton == "1") {
             __w.Write(" style=\"background-color: #CCE4FF;\"  ");
 }else {
             __w.Write(" bgcolor=\"#eeeeee\"  ");
 }
             __w.Write(" align=\"center\">\r\n\t\t\t");
 if (curiOpton == "1") { 
             __w.Write("\r\n\t\t\t\t<b>Thí sinh dự thi</b>\r\n\t\t\t");
 }else { 
             __w.Write("\r\n\t\t\t\t<a href=\"javascript:Switch(");
 __w.Write(subjid); 
             __w.Write(", ");
 __w.Write(pbtid); 
             __w.Write(", ");
 __w.Write(pbtyear); 
             __w.Write(", ");
 __w.Write(semester); 
             __w.Write(", 1);\" style=\"text-decoration:none\">Thí sinh dự thi</a>\r\n\t\t\t");
 } 
             __w.Write("\r\n\t\t</td>\r\n\t\t");
 // The option 2 tab appears only when cfg_qbManager is "1". If it is hidden and iOption=2 arrives,
 // no tab is highlighted, but the action bar still takes the option 2 branch.
 if (Jaldelor.JaldeloriTest.cfg_qbManager == "1") { 
             __w.Write("\r\n\t\t<td width=\"1\" >&nbsp;</td>\r\n        <td width=\"120\"  ");
 if (curiOpton == "2") {
             __w.Write(" style=\"background-color: #CCE4FF;\"  ");
 }else {
             __w.Write(" bgcolor=\"#eeeeee\"  ");
 }
             __w.Write(" align=\"center\">\r\n\t\t\t");
 if (curiOpton == "2") { 
             __w.Write("\r\n\t\t\t\t\t<b>Đề thi</b>\r\n\t\t\t");
 }else  { 
             __w.Write("\r\n\t\t\t\t<a href=\"javascript:Switch(");
 __w.Write(subjid); 
             __w.Write(", ");
 __w.Write(pbtid); 
             __w.Write(", ");
 __w.Write(pbtyear); 
             __w.Write(", ");
 __w.Write(semester); 
             __w.Write(", 2);\" style=\"text-decoration:none\">\r\n\t\t\t\t\tĐề thi\r\n\t\t\t\t</a>\r\n\t\t\t");
 } 
             __w.Write("\r\n\t\t</td>\r\n\t\t");
 } 
             // Tabs are laid out in the order 1, 2, 4, 5, 6, 3, so option numbers do not follow
             // screen position.
             __w.Write("\r\n\t\t<td width=\"1\" >&nbsp;</td>\r\n        <td width=\"140\" ");
 if (curiOpton == "4") {
             __w.Write(" style=\"background-color: #CCE4FF;\"  ");
 }else {
             __w.Write(" bgcolor=\"#eeeeee\"  ");
 }
             __w.Write(" align=\"center\">\r\n\t\t\t");
 if (curiOpton == "4") { 
             __w.Write("\r\n\t\t\t\t<b>Phân công coi thi</b>\r\n\t\t\t");
 }else { 
             __w.Write("\r\n\t\t\t\t<a href=\"javascript:Switch(");
 __w.Write(subjid); 
             __w.Write(", ");
 __w.Write(pbtid); 
             __w.Write(", ");
 __w.Write(pbtyear); 
             __w.Write(", ");
 __w.Write(semester); 
             __w.Write(", 4);\" style=\"text-decoration:none\">Phân công coi thi</a>\r\n\t\t\t");
 } 
             __w.Write("\r\n\t\t</td>\r\n\t\t<td width=\"1\"  >&nbsp;</td>\r\n        <td width=\"140\" ");
 if (curiOpton == "5") {
             __w.Write(" style=\"background-color: #CCE4FF;\"  ");
 }else {
             __w.Write(" bgcolor=\"#eeeeee\"  ");
 }
             __w.Write(" align=\"center\">\r\n\t\t\t");
 if (curiOpton == "5") { 
             __w.Write("\r\n\t\t\t\t<b>Theo dõi ca thi</b>\r\n\t\t\t");
 }else { 
             __w.Write("\r\n\t\t\t\t<a href=\"javascript:Switch(");
 __w.Write(subjid); 
             __w.Write(", ");
 __w.Write(pbtid); 
             __w.Write(", ");
 __w.Write(pbtyear); 
             __w.Write(", ");
 __w.Write(semester); 
             __w.Write(", 5);\" style=\"text-decoration:none\">Theo dõi ca thi</a>\r\n\t\t\t");
 } 
             __w.Write("\r\n\t\t</td>\r\n\t\t<td width=\"1\"  >&nbsp;</td>\r\n\t\t<td width=\"190\" ");
 if (curiOpton == "6") {
             __w.Write(" style=\"background-color:#CCE4FF;\"  ");
 } else {
             __w.Write(" style=\"background-color:#eeeeee;\"  ");
 }
             __w.Write(" align=\"center\">\r\n\t\t\t");
 if (curiOpton == "6") { 
             __w.Write("\r\n\t\t\t\t<b>Phân công chấm tự luận</b>\r\n\t\t\t");
 }else { 
             __w.Write("\r\n\t\t\t\t<a href=\"javascript:Switch(");
 __w.Write(subjid); 
             __w.Write(", ");
 __w.Write(pbtid); 
             __w.Write(", ");
 __w.Write(pbtyear); 
             __w.Write(", ");
 __w.Write(semester); 
             __w.Write(", 6);\" style=\"text-decoration:none;\">Phân công chấm tự luận</a>\r\n\t\t\t");
 } 
             __w.Write("\r\n\t\t</td>\r\n\t\t<td width=\"1\"  >&nbsp;</td>\r\n\t\t <td width=\"130\" ");
 if (curiOpton == "3") {
             __w.Write(" style=\"background-color: #CCE4FF;\"  ");
 }else {
             __w.Write(" bgcolor=\"#eeeeee\"  ");
 }
             __w.Write(" align=\"center\">\r\n\t\t\t");
 if (curiOpton == "3") { 
             __w.Write("\r\n\t\t\t\t<b>Kết quả thi</b>\r\n\t\t\t");
 }else { 
             __w.Write("\r\n\t\t\t\t<a href=\"javascript:Switch(");
 __w.Write(subjid); 
             __w.Write(", ");
 __w.Write(pbtid); 
             __w.Write(", ");
 __w.Write(pbtyear); 
             __w.Write(", ");
 __w.Write(semester); 
             __w.Write(", 3);\" style=\"text-decoration:none\">Kết quả thi</a>\r\n\t\t\t");
 } 
             __w.Write("\r\n\t\t</td>\r\n\t\t<td >&nbsp;</td>\r\n      </tr>\r\n  </table>\r\n  <table width=\"100%\" border=\"0\" style=\"background-color:#CCE4FF;\">\r\n  \t<tr height=\"25\">\r\n\t\t");
 // The action bar below the tabs holds a different set of buttons for each option.
 if (curiOpton == "1") {
// disabledCmds=1 adds the disabled attribute to every button in this cell; any other value, or
// none, leaves them enabled.
string disabledCmds = Request.QueryString.Get("disabledCmds");
             __w.Write("\r\n\t\t\t<td>\r\n\t\t\t\t<input type=\"button\"  name=\"addExamneeCmd\"  value=\"Thêm thí sinh\" \r\n\t\t\t\tonclick=\"javascript:AddExamneeCmd(");
 __w.Write(subjid); 
             __w.Write(", ");
 __w.Write(pbtid); 
             __w.Write(", ");
 __w.Write(pbtyear); 
             __w.Write(", ");
 __w.Write(semester); 
             __w.Write(");\" ");
 __w.Write(disabledCmds == "1" ? "disabled" : ""); 
             __w.Write(" class=\"btn btn-xs btn-info\" />\r\n\t\t\t\t<input type=\"button\" name=\"Button2\"   value=\"Chia phòng\" \r\n\t\t\t\tonclick=\"javascript:ChangeNOR(");
 __w.Write(subjid); 
             __w.Write(", ");
 __w.Write(pbtid); 
             __w.Write(", ");
 __w.Write(pbtyear); 
             __w.Write(", ");
 __w.Write(semester); 
             __w.Write(");\" ");
 __w.Write(disabledCmds == "1" ? "disabled" : ""); 
             __w.Write("  class=\"btn btn-xs btn-info\"  />\r\n\t\t\t\t<input type=\"button\"  name=\"PrintExamneeList\"  value=\"Xuất danh sách thí sinh\" \r\n\t\t\t\tonclick=\"javascript:PrintExamneeList(");
 __w.Write(pbtid); 
             __w.Write(");\" ");
 __w.Write(disabledCmds == "1" ? "disabled" : ""); 
             __w.Write(" class=\"btn btn-xs btn-info\" />\r\n\t\t\t\t");
 // The card-printing button shares the cfg_qbManager condition with the option 2 tab.
 if (Jaldelor.JaldeloriTest.cfg_qbManager == "1") { 
             __w.Write("\r\n\t\t\t\t<input type=\"button\" value=\"In thẻ dự thi\"  onclick=\"javascript:InTheDuthi();\"  ");
 __w.Write(disabledCmds == "1" ? "disabled" : ""); 
             __w.Write(" class=\"btn btn-xs btn-info\"  />\r\n\t\t\t\t");
 } 
             __w.Write("\r\n\t\t\t</td>\r\n\t\t");
 }else if (curiOpton == "2") { 
             __w.Write("\r\n\t\t\t\t<td></td>\r\n\t\t");
 }else if (curiOpton == "3") { 
             __w.Write("\r\n\t\t\t\t<td>\r\n\t\t\t\t");
 // Only a session lecturer_id of exactly "1" gets the export and backup buttons. The value cannot
 // be null here because of the session check at the top.
 if (Session["lecturer_id"].ToString() == "1") { 
             __w.Write("\r\n\t\t\t\t\t<button  onclick=\"javascript:PrintTestResult();\"  class=\"btn btn-xs btn-info\">Xuất bảng điểm</button>\r\n\t\t\t\t\t<button  class=\"btn btn-xs btn-info\" onclick=\"createBackup();\">Sao lưu bài thi</button>\r\n\t\t\t\t\t");
 } 
             if (Jaldelor.JaldeloriTest.cfg_qbManager == "1") { 
             __w.Write("\r\n\t\t\t\t\t<input type=\"button\" value=\"Thống kê điểm\" onclick=\"javascript:ThongkeDiem(");
 __w.Write(pbtid); 
             __w.Write(");\"  class=\"btn btn-xs btn-info\"  />\r\n\t\t\t\t\t<input type=\"button\" id=\"btnThongkeTraloi\" value=\"Thống kê trả lời\" onclick=\"javascript:ThongkeTraloi();\"  class=\"btn btn-xs btn-info\"  />\r\n\t\t\t\t\t");
 } 
             __w.Write("\r\n\t\t\t\t</td>\r\n\t\t");
 }else if (curiOpton == "4") {  
        // Options 4 to 6 write their cells through Response.Write rather than the render writer.
        // Option 4 gets an empty cell.
        Response.Write("<td>"); 
        Response.Write("</td>"); 
 }else if (curiOpton == "5") { 
        Response.Write("<td>"); 
        // The button prints whatever is loaded in frame index 1 of the parent window.
        Response.Write("<button class=\"btn btn-xs btn-info\" onclick=\"parent.frames[1].print();\">In theo dõi</button>"); 
        Response.Write("</td>"); 
 }else if (curiOpton == "6") {  
        Response.Write("<td>"); 
        Response.Write("<button class=\"btn btn-xs btn-info\" onclick=\"TAEStat();\">Thống kê phân công và theo dõi chấm</button>"); 
        Response.Write("</td>"); 
 }
             __w.Write("\r\n\t\t\r\n\t</tr>\r\n  </table>\r\n   ");
// The test row is not needed after the tables, so the table is released and the connection closed
// before the script block, which uses only the query values.
dtPBT.Clear();
dtPBT.Dispose();
db.CloseConn();
             // The script defines the client functions that the tab links and buttons call. The
             // visible ones build URLs to sibling pages from the query values and load them into
             // the parent window, its frame index 1, or a new window.
             __w.Write("\r\n\r\n<script type=\"text/javascript\">\r\n\tfunction GoUp(Subj_ID, semester, pbt_year) {\r\n\t    parent.document.location.href = \"POTestStart.aspx?Subj_ID=\" + Subj_ID + \"&semester=\" + semester + \"&pbt_year=\" + pbt_year + \"#pbt");
 __w.Write(pbtid); 
 // Writes a stored span of the page's string resource, given by start offset and length, as UTF-8
 // between the dynamic values.
 this.WriteUTF8ResourceString(__w, 12201, 517, true);
 __w.Write(pbtid); 
 this.WriteUTF8ResourceString(__w, 12718, 957, true);
 __w.Write(subjid); 
             __w.Write("&pbt_id=");
 __w.Write(pbtid); 
             __w.Write("&pbt_year=");
 __w.Write(pbtyear); 
             __w.Write("&semester=");
 __w.Write(semester); 
             __w.Write("\", 'Bangdiem', '');\r\n\t}\r\n\tfunction createBackup() {\r\n\t    window.open(\"PBTestResultBackup.aspx?pbt_id=");
 __w.Write(pbtid); 
 this.WriteUTF8ResourceString(__w, 13675, 1418, true);
 __w.Write(subjid); 
             __w.Write("&pbt_id=");
 __w.Write(pbtid); 
             __w.Write("&pbt_year=");
 __w.Write(pbtyear); 
             __w.Write("&semester=");
 __w.Write(semester); 
             __w.Write("\";\r\n\t}\r\n\tfunction ThongkeDiem(pbt_id) {\r\n\t    parent.frames[1].location.href = \"markstat.aspx?subj_id=");
 __w.Write(subjid); 
             __w.Write("&pbt_id=");
 __w.Write(pbtid); 
             __w.Write("&pbt_year=");
 __w.Write(pbtyear); 
             __w.Write("&semester=");
 __w.Write(semester); 
             __w.Write("\";\r\n\t}\r\n\tfunction ThongkeTraloi() {\r\n\t    parent.frames[1].location.href = \"QUSByPBT.aspx?subj_id=");
 __w.Write(subjid); 
             __w.Write("&pbt_id=");
 __w.Write(pbtid); 
             __w.Write("&pbt_year=");
 __w.Write(pbtyear); 
             __w.Write("&semester=");
 __w.Write(semester); 
             // The upload folder is named after the test id, under AnswersOfTesters.
             __w.Write("\";\r\n\t}\r\n\tfunction UploadAnswerSheet() {\r\n\t\twindow.open(\"/UploadUI/Default.aspx?du=100&curdir=Sites/AnswersOfTesters/");
 __w.Write(pbtid); 
             __w.Write("\");\r\n\t}\r\n</script></body></html>");
        }
        
        /// <summary>
        /// Order matters here. The resource pointer must be set before the tree is built so that
        /// the offsets used in rendering resolve; the .aspx file is then registered as a dependency
        /// of this page.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void FrameworkInitialize()
        { 
            base.FrameworkInitialize();
            this.SetStringResourcePointer(sites3_poteststartheader_aspx.@__stringResource, 0);
            this.__BuildControlTree(this);
            this.AddWrappedFileDependencies(sites3_poteststartheader_aspx.@__fileDependencies);
        }
        
        [System.Diagnostics.DebuggerNonUserCode]
        public override int GetTypeHashCode()
        { 
            // A fixed value for this page type, the same for every instance.
            return 735443394;
        }
        
        [System.Diagnostics.DebuggerNonUserCode]
        public override void ProcessRequest(System.Web.HttpContext context)
        { 
            base.ProcessRequest(context);
        }

        private static object __stringResource;
    }
    
    /// <summary>
    /// Accepts images posted with rif and cif in the query string, saves them under the folder
    /// named by cif, and then returns to the gallery page.
    /// </summary>
    public class sites3_processimagesupload_aspx : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
    {
        private static bool __initialized;
        private static object __fileDependencies;
        
        protected System.Web.Profile.DefaultProfile Profile 
        { [System.Diagnostics.DebuggerNonUserCode]
            get { return ((System.Web.Profile.DefaultProfile)(this.Context.Profile)); }
        }
        
        protected override bool SupportAutoEvents 
        { get { return false; }  }
        
        protected global_asax ApplicationInstance 
        { [System.Diagnostics.DebuggerNonUserCode]
            get { return ((global_asax)(this.Context.ApplicationInstance)); }
        }
        
        [System.Diagnostics.DebuggerNonUserCode]
        public sites3_processimagesupload_aspx()
        { 
            this.AppRelativeVirtualPath = "~/Sites3/processimagesupload.aspx";
            if ((sites3_processimagesupload_aspx.__initialized == false))
            { 
                sites3_processimagesupload_aspx.__stringResource = this.ReadStringResource();
                string[] fileDependencies = new string[1];
                fileDependencies[0] = "~/Sites3/processimagesupload.aspx";
                sites3_processimagesupload_aspx.__fileDependencies = this.GetWrappedFileDependencies(fileDependencies);
                sites3_processimagesupload_aspx.__initialized = true;
            } 
            this.Server.ScriptTimeout = 30000000;
        }
        
        [System.Diagnostics.DebuggerNonUserCode]
        private void __BuildControlTree(sites3_processimagesupload_aspx __ctrl)
        { 
            this.InitializeCulture();
            __ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.__Render__control1));
        }
        
        private void __Render__control1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer)
        { 
            __w.Write("<!DOCTYPE html><html><head></head><body>");
if (Jaldelor.JaldeloriTest.cfg_hasLicence != "1") {
Response.Write(Jaldelor.JaldeloriTest.licence());
Response.Write("</body></html>");
Response.End();
}

// Only lecturer_id is required in the session here.
if (Session["lecturer_id"] == null || Session["lecturer_id"].ToString() == "") {
    Response.Redirect("/sites3/sto.aspx");
}
// Both rif and cif must be present. rif is only passed on to the gallery redirect, while cif names
// the target folder.
if (Request.QueryString.Get("rif") == null || Request.QueryString.Get("cif") == null) {
Response.Write("Yêu cầu không hợp lệ.");
Response.Write("</body></html>");
Response.End();
}
// cif is treated as a virtual path and must map to an existing directory, since no directory is
// created here.
if (!(System.IO.Directory.Exists(Server.MapPath(Request.QueryString.Get("cif"))))) {
Response.Write("Yêu cầu không hợp lệ.");
Response.Write("</body></html>");
Response.End();
}
int i = 0;
// Posted files are handled by index. Files of zero length are skipped, and i becomes part of the
// new name.
for (i = 0; i < Request.Files.Count; i++) {
    if (Request.Files[i].ContentLength > 0) {
        string filename = Request.Files[i].FileName;
        // The extension is the last dot-separated piece of the client file name; for example,
        // photo.JPG gives JPG.
        string[] nameParts = filename.Split(new char[]{ '.' }, System.StringSplitOptions.RemoveEmptyEntries);
        // The lowercased extension is looked up as a substring of the comma-joined list, so jpg is
        // found at index 12 and the file is kept. Files whose extension is not found are skipped
        // without a message.
        if ("png,gif,bmp,jpg,jpeg".IndexOf(nameParts[nameParts.Length - 1].ToLower()) >= 0) {
            // The stored name is the current local time as year, two-digit month, day, hour,
            // minute and second, then the file index, then the original extension with its case
            // kept. The index keeps names apart for files saved in the same second of one request.
            string newfn = System.DateTime.Now.Year.ToString() + System.DateTime.Now.Month.ToString("00") + System.DateTime.Now.Day.ToString("00") + System.DateTime.Now.Hour.ToString("00") + System.DateTime.Now.Minute.ToString("00") + System.DateTime.Now.Second.ToString("00") + i.ToString() + "." + nameParts[nameParts.Length - 1];
            // Saves under cif joined with a slash, mapped to a physical path.
            Request.Files[i].SaveAs(Server.MapPath(Request.QueryString.Get("cif") + "/" + newfn));
        }
    }
}
// Runs whether or not any file was saved. It sends the browser to the gallery page with rif and
// cif echoed back and ftb fixed to txtNews, and the redirect ends the request.
Response.Redirect("/admin/ftb.imagegallery.aspx?rif=" + Request.QueryString.Get("rif") + "&cif=" + Request.QueryString.Get("cif") + "&ftb=txtNews");
             __w.Write("\r\n </body></html>");
        }
        
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void FrameworkInitialize()
        { 
            base.FrameworkInitialize();
            this.SetStringResourcePointer(sites3_processimagesupload_aspx.@__stringResource, 0);
            this.__BuildControlTree(this);
            this.AddWrappedFileDependencies(sites3_processimagesupload_aspx.@__fileDependencies);
        }
        
        [System.Diagnostics.DebuggerNonUserCode]
        public override int GetTypeHashCode()
        { 
            return 909526700;
        }
        
        [System.Diagnostics.DebuggerNonUserCode]
        public override void ProcessRequest(System.Web.HttpContext context)
        { 
            base.ProcessRequest(context);
        }

        private static object __stringResource;
    }
}
namespace __ASP
{
    /// <summary>
    /// Each static method builds a new instance of one page through its public constructor, with no
    /// caching. The private constructor keeps the factory itself from being instantiated.
    /// </summary>
    internal class FastObjectFactory_app_web_dmc74mfb
    {
        private FastObjectFactory_app_web_dmc74mfb()
        {
        }
        
        private static object Create_ASP_sites3_processimagesupload_aspx()
        { 
            return new ASP.sites3_processimagesupload_aspx();
        }
        
        private static object Create_ASP_sites3_poteststartheader_aspx()
        { 
            return new ASP.sites3_poteststartheader_aspx();
        }
    }
}

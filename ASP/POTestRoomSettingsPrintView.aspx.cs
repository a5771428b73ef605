/*
 * Renders a printable set of proctor instruction sheets, one per exam room, for the single
 * paper-based test chosen by the pbt_id query value. The constructor loads the shared string
 * resource once per class. FrameworkInitialize hands that resource to the page and registers the
 * render delegate, and ProcessRequest runs the normal page lifecycle that ends in that delegate.
 * Rendering checks the licence flag and the lecturer session before touching the database. It then
 * reads the test's header row and its room rows in room_sn order and writes one block per room,
 * separated by print page breaks, before closing the DBCommon connection.
 */
namespace ASP {
    
    #line 1 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
    using System;
    
    #line default
    #line hidden
    
    #line 3 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
    using System.Data;
    
    #line default
    #line hidden
    
    #line 4 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
    using Owasp.Esapi.Codecs;
    
    #line default
    #line hidden
    
    #line 5 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
    using Jaldelor;
    
    #line default
    #line hidden
    
    #line 6 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
    using System.Data.SqlClient;
    
    #line default
    #line hidden
    using System.Web;
    
    
    [System.Runtime.CompilerServices.CompilerGlobalScope()]
    public class sites3_potestroomsettingsprintview_aspx : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        /// <summary>
        /// Set by the first constructed instance so the string resource and file dependencies below
        /// are read only once and then shared by every later instance of the page.
        /// </summary>
        private static bool @__initialized;
        
        /// <summary>
        /// Static markup for the page, read once by the constructor and passed to
        /// SetStringResourcePointer; WriteUTF8ResourceString copies slices of it into the output by
        /// offset and length.
        /// </summary>
        private static object @__stringResource;

        /// <summary>
        /// Dependency list for the .aspx file, attached to each instance in FrameworkInitialize.
        /// </summary>
        private static object @__fileDependencies;

        #line 1 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
[System.Diagnostics.DebuggerNonUserCode()]
public sites3_potestroomsettingsprintview_aspx() {
            this.AppRelativeVirtualPath = "~/Sites3/POTestRoomSettingsPrintView.aspx";
            // Only the first instance takes this branch; later instances reuse the static values
            // it stored.
            if ((global::ASP.sites3_potestroomsettingsprintview_aspx.@__initialized == false)) {
                global::ASP.sites3_potestroomsettingsprintview_aspx.@__stringResource = this.ReadStringResource();
                global::ASP.sites3_potestroomsettingsprintview_aspx.@__fileDependencies = this.GetWrappedFileDependencies(new string[] {
                        "~/Sites3/POTestRoomSettingsPrintView.aspx"});
                global::ASP.sites3_potestroomsettingsprintview_aspx.@__initialized = true;
            }
            // ScriptTimeout is measured in seconds, and it is set on every instance, not only the
            // first.
            this.Server.ScriptTimeout = 30000000;
        }

        #line default
        #line hidden
        
        #line 1 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
protected System.Web.Profile.DefaultProfile Profile {
            get {
                // Typed view of the current request's profile, obtained by casting the context's
                // profile.
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }

        #line default
        #line hidden
        
        #line 1 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
/// <summary>
/// Returning false stops the page from wiring Page_Load-style handlers by name, so all the work
/// happens in the render delegate.
/// </summary>
protected override bool SupportAutoEvents {
            get {
                return false;
            }
        }

        #line default
        #line hidden
        
        #line 1 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
protected global_asax ApplicationInstance {
            get {
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }

        #line default
        #line hidden
        
        #line hidden
        [System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControlTree(sites3_potestroomsettingsprintview_aspx @__ctrl) {
            // Runs before the render delegate is attached, so the culture is settled before any
            // text is written.
            this.InitializeCulture();
            @__ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.@__Render__control1));
        }

        /// <summary>
        /// Writes the entire response body, including the early exits that end the response through
        /// Response.End or Response.Redirect.
        /// </summary>
        private void @__Render__control1(System.Web.UI.HtmlTextWriter @__w, System.Web.UI.Control parameterContainer) {

        
        #line 1 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
@__w.Write("<!DOCTYPE html><html><head>");

        #line default
        #line hidden
        
        #line 8 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
                            @__w.Write(Jaldelor.JaldeloriTest.PageHeaders());

        #line default
        #line hidden
        
        #line 8 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
                                                                           
        @__w.Write("\r\n<style>\r\ndiv label {font-weight:bold; font-size:xx-large;}\r\ndiv span {font-weight:bold;}\r\ndiv, ol li {font-size:x-large;}\r\ndiv p { text-align:center;}\r\n</style>\r\n</head><body style=\"padding:20px;\">");

        
        #line 14 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
 // Unless the licence flag is exactly "1", the licence text is written, the document is closed,
 // and Response.End stops the request, so nothing below runs.
 if (Jaldelor.JaldeloriTest.cfg_hasLicence != "1") { Response.Write(Jaldelor.JaldeloriTest.licence());Response.Write("</body></html>");Response.End(); } 

        #line default
        #line hidden
        
        #line 16 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
    // Both session values must be present and non-empty; otherwise Response.Redirect sends the
    // user to sto.aspx and ends the response before any query runs.
    if (Session["lecturer_id"] == null || Session["lecturer_id"].ToString() == "") { Response.Redirect("sto.aspx"); }
    if (Session["usage_right"]==null  || Session["usage_right"].ToString() == ""){Response.Redirect("sto.aspx");}

        #line default
        #line hidden
        
        #line 18 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
        int pbt_id;

        #line default
        #line hidden
        
        #line 19 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
// A missing or non-integer pbt_id ends the response with an invalid-request message; only values
// that parse as an int reach the queries below.
if (Request.QueryString.Get("pbt_id") == null || !int.TryParse(Request.QueryString.Get("pbt_id"), out pbt_id))
{
    Response.Write("Yêu cầu không hợp lệ.");
    Response.Write("</body></html>");
    Response.End();
}

// Both queries and the back link use this raw query text rather than the parsed pbt_id; it has
// already passed the int check above.
string pbtID_request = Request.QueryString.Get("pbt_id");

// Encodes text for HTML output; it is applied to the test description and to each room location.
HtmlCodec hc = new HtmlCodec();

Jaldelor.DBCommon dbCommon = new Jaldelor.DBCommon();

DataTable dtPBT = dbCommon.OpenRS("SELECT * FROM PaperBasedTest Where pbt_id = " + pbtID_request);
// If no test row matches, the response ends with the same invalid-request message, so Rows[0]
// below always exists.
if (dtPBT.Rows.Count == 0)
{
    Response.Write("Yêu cầu không hợp lệ.");
    Response.Write("</body></html>");
    Response.End();
}

string pbtDescription = hc.Encode(dtPBT.Rows[0]["pbt_description"].ToString());
string pbtDate = Jaldelor.JaldeloriTest.DateToString(dtPBT.Rows[0]["pbt_date"].ToString());
// Maps the session code to a Vietnamese label: "1" is morning, "2" is afternoon and "3" is
// evening; any other value, including an empty one, yields an empty string.
string pbtSession = dtPBT.Rows[0]["pbt_session"].ToString() == "1" ? "Sáng" : (dtPBT.Rows[0]["pbt_session"].ToString() == "2" ? "Chiều" : (dtPBT.Rows[0]["pbt_session"].ToString() == "3" ? "Tối" : ""));

// The three header values have already been copied into strings, so the table can be released
// before the room query runs.
dtPBT.Clear();
dtPBT.Dispose();


// Rows come back ordered by room_sn, which fixes the order of the printed sheets; with no rows, no
// sheets are written but the rest of the page still renders.
DataTable dtRoomSetting = dbCommon.OpenRS("select * from TestRoomSettings where pbt_id = '" + pbtID_request + "' order by room_sn;");

        
        #line default
        #line hidden
        
        #line 57 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
// Writes a fixed block of static markup from the string resource, selected by offset and length.
this.WriteUTF8ResourceString(@__w, 58481, 259, false);

        
        #line default
        #line hidden
        
        #line 61 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
string pageUrl = System.Web.HttpContext.Current.Request.Url.AbsoluteUri;
               
                   // Splits the current URL at the page's own path, matched case-insensitively,
                   // and keeps the part before it. For example, an address ending in
                   // /exam/Sites3/POTestRoomSettingsPrintView.aspx?pbt_id=7 yields everything up
                   // to /exam. If the path isn't found, Split returns the whole URL as element 0.
                   string baseUrl = System.Text.RegularExpressions.Regex.Split(pageUrl, "/Sites3/POTestRoomSettingsPrintView\\.aspx", System.Text.RegularExpressions.RegexOptions.IgnoreCase)[0]; 
               

        #line default
        #line hidden
        
        #line 64 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
 // Writes one instruction sheet per room row; every sheet repeats the same test description,
 // session and date.
 for (int i = 0; i < dtRoomSetting.Rows.Count; i++)
{

        
        #line default
        #line hidden
        
        #line 67 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
@__w.Write("\r\n    <div>\r\n        <p>\r\n        <label>Thông tin dành cho cán bộ coi th" +
"i</label><br />\r\n      Ca thi: ");

        
        #line default
        #line hidden
        
        #line 71 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
       @__w.Write(pbtDescription);

        
        #line default
        #line hidden
        
        #line 71 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
                           
        @__w.Write("&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;\r\n      Buổi thi:" +
" ");

        
        #line default
        #line hidden
        
        #line 72 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
       @__w.Write(pbtSession);

        
        #line default
        #line hidden
        
        #line 72 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
                         
        @__w.Write("&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;\r\n      Ngày thi" +
": ");

        
        #line default
        #line hidden
        
        #line 73 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
       @__w.Write(pbtDate);

        
        #line default
        #line hidden
        
        #line 73 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
               
        @__w.Write(" <br />\r\n      Phòng thi số: ");

        
        #line default
        #line hidden
        
        #line 74 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
               @__w.Write(dtRoomSetting.Rows[i]["room_sn"]);

        
        #line default
        #line hidden
        
        #line 74 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
                                                     
        @__w.Write("  &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;\r\n   " +
"    Địa điểm: ");

        
        #line default
        #line hidden
        
        #line 75 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
               @__w.Write(hc.Encode(dtRoomSetting.Rows[i]["room_location"].ToString()));

        
        #line default
        #line hidden
        
        #line 76 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
                                                                          
        @__w.Write(" <br />\r\n       Mã giám sát: <span>");

        
        #line default
        #line hidden
        
        #line 77 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
                       // The supervision code shown in bold on each sheet is that room's
                       // room_secretKey column.
                       @__w.Write(dtRoomSetting.Rows[i]["room_secretKey"]);

        
        #line default
        #line hidden
        
        #line 77 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
                                                                   
        @__w.Write("</span>\r\n       </p>\r\n        <ol>\r\n            <li>Hướng dẫn thí si" +
"nh sử dụng trình duyệt web (Firefox, Chrome, Edge, ...) để vào phần mềm làm b" +
"ài thi tại địa chỉ\r\n      <span>");

        
        #line default
        #line hidden
        
        #line 80 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
// First use of baseUrl: the address candidates are told to open in a web browser.
@__w.Write(baseUrl);

        
        #line default
        #line hidden
        
        #line 80 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
                                   this.WriteUTF8ResourceString(@__w, 58740, 327, false);

        
        #line default
        #line hidden
        
        #line 83 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
// Second use of baseUrl: the prefix of the /testmonitor address where the supervision code is
// entered.
@__w.Write(baseUrl);

        
        #line default
        #line hidden
        
        #line 83 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
                                                                                                @__w.Write("/testmonitor</span>\r\n            rồi nhập mã giám sát để " +
"thực hiện giám sát.</li>\r\n        </ol> \r\n      </div>\r\n      ");

        
        #line default
        #line hidden
        
        #line 86 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
 // A page break follows every sheet except the last. For three rooms, breaks follow sheets 0 and 1
 // only, so no trailing break is written.
 if (i < dtRoomSetting.Rows.Count - 1){
          
        #line default
        #line hidden
        
        #line 87 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
@__w.Write("<br style=\"page-break-after:always;\"/> ");

        
        #line default
        #line hidden
        
        #line 87 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
                                               
        }
      }
      

        #line default
        #line hidden
        
        #line 89 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
// Releases the room table and then closes DBCommon's connection once both queries are done.
dtRoomSetting.Clear();
dtRoomSetting.Dispose();
dbCommon.CloseConn();
      
        
        #line default
        #line hidden
        
        #line 93 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
// Emits a goback script that returns to POTestRoomSettings.aspx for the same pbt_id.
@__w.Write("  \r\n<script type=\"text/javascript\">\r\nfunction goback() { document.location.href" +
" = \"POTestRoomSettings.aspx?pbt_id=");

        
        #line default
        #line hidden
        
        #line 96 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
                                                       @__w.Write(Request.QueryString.Get("pbt_id"));

        
        #line default
        #line hidden
        
        #line 96 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
                                                                                           // The final true argument is
                                                                                           // WriteUTF8ResourceString's ASCII-only flag for this
                                                                                           // closing block.
                                                                                           this.WriteUTF8ResourceString(@__w, 59067, 309, true);

        }

        #line default
        #line hidden
        
        #line 1 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.SetStringResourcePointer(global::ASP.sites3_potestroomsettingsprintview_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.sites3_potestroomsettingsprintview_aspx.@__fileDependencies);
        }

        #line default
        #line hidden
        [System.Diagnostics.DebuggerNonUserCode()]
        public override int GetTypeHashCode() {
            return 492426376;
        }


        #line 1 "D:\Dropbox\Dropbox\Projects\JaldeLor_iTest\Sites3\POTestRoomSettingsPrintView.aspx"
    [System.Diagnostics.DebuggerNonUserCode()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            // Delegates to the standard Page pipeline, which ends by calling the render delegate
            // registered in __BuildControlTree.
            base.ProcessRequest(context);
        }

        #line default
        #line hidden
    }
}

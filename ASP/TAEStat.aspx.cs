/*
 * Renders two progress tables for the pbt_id given in the query string. It checks the licence, the
 * session's lecturer_id and usage_right, and that pbt_id parses as an integer. It then reads that
 * pbt_id's ThesisAnswer rows, sorted by tq_id and question_id. The first table merges adjacent
 * rows with the same tq_id/question_id pair into one line. Each line shows, for each of three
 * examiner slots, scored rows over assigned rows over all rows, plus locked rows, and a
 * grand-total line follows. The second table lists, by name, every lecturer found in any slot,
 * with scored rows over rows assigned to them; it runs one extra query per lecturer.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Jaldelor;
using Owasp.Esapi;
using Owasp.Esapi.Codecs;

namespace ASP
{
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class sites3_taestat_aspx : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler
    {
      protected System.Web.Profile.DefaultProfile Profile
      {
        get
        {
          return ((System.Web.Profile.DefaultProfile) this.Context.Profile);
        }
      }
      protected override bool SupportAutoEvents
      {
        get
        {
          return false;
        }
      }
      protected global_asax ApplicationInstance
      {
        get
        {
          return ((global_asax) this.Context.ApplicationInstance);
        }
      }

        private static bool __initialized;
        
        private static object __stringResource;
        
        private static object __fileDependencies;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sites3_taestat_aspx()
        {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/Sites3/TAEStat.aspx";
            if ((ASP.sites3_taestat_aspx.__initialized == false))
            {
                ASP.sites3_taestat_aspx.__stringResource = this.ReadStringResource();
                dependencies = new string[1];
                dependencies[0] = "~/Sites3/TAEStat.aspx";
                ASP.sites3_taestat_aspx.__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                ASP.sites3_taestat_aspx.__initialized = true;
            }
					  // ScriptTimeout is in seconds; the large limit covers the per-lecturer query
					  // loop further down.
					  this.Server.ScriptTimeout = 30000000;
        }


        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(sites3_taestat_aspx __ctrl)
        {
            this.InitializeCulture();
            __ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.__Render__control1));
        }
        
        private void __Render__control1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer)
        {

    __w.Write("<!DOCTYPE html><html><head>");
__w.Write( Jaldelor.JaldeloriTest.PageHeaders() );
__w.Write("\r\n");
__w.Write("   <title>THỐNG KÊ TRANG THÁI KIỂM DUYỆT CỦA CÁC CÁN BỘ CHẤM THẲM ĐỊNH ĐỀ TÀI</title>");
__w.Write("\r\n");
__w.Write("   <link href=\"css/s1grid.css\" rel=\"stylesheet\" type=\"text/css\" />");
__w.Write("\r\n");
__w.Write("   <style>");
__w.Write("\r\n");
__w.Write("      #frmChamThamDinh { width: 500px;}");
__w.Write("\r\n");
__w.Write("      .e { color: red; }");
__w.Write("\r\n");
__w.Write("      .m { color: darkmagenta; }");
__w.Write("\r\n");
__w.Write("      .l { color: blue; }");
__w.Write("\r\n");
__w.Write("   </style>");
__w.Write("   \r\n");
__w.Write("</head>");
__w.Write("\r\n");
__w.Write("<body>");
__w.Write("\r\n");


   // The head and body start tags are already written at this point, so the closing tags are added
   // before Response.End stops the request.
   if(Jaldelor.JaldeloriTest.cfg_hasLicence != "1")
   {
   	   Response.Write(Jaldelor.JaldeloriTest.licence());
   	   Response.Write("</body></html>");
   	   Response.End();
   }


   // Both lecturer_id and usage_right must be non-empty. Response.Redirect ends the request, so
   // the checks run in this order.
   if(Convert.ToString(Session["lecturer_id"]) == "")
   {
		Response.Redirect("sto.aspx");
   }

   if(Convert.ToString(Session["usage_right"]) == "")
   {
		Response.Redirect("sto.aspx");
   }


   int numcheck; // must be an integer
   // A missing value or one that fails int.TryParse gets an error message and Response.End. Later
   // code uses the raw query string, not numcheck. That string is whatever passed TryParse, which
   // accepts a leading sign and surrounding whitespace.
   if (Request.QueryString.Get("pbt_id") == null ||
	   	!int.TryParse(Request.QueryString.Get("pbt_id"), out numcheck)) 
   {
       Response.Write("Yêu cầu không hợp lệ.");
       Response.Write("</body></html>");
       Response.End();
   } 
   
   String pbt_id = Request.QueryString.Get("pbt_id");
    
   // Used only to HTML-encode lecturer names in the second table.
   HtmlCodec hc = new HtmlCodec();

   DBCommon dbo = new DBCommon();

   // The grouping loop below relies on this ORDER BY. Rows with the same tq_id/question_id must be
   // adjacent, otherwise one pair would show up as several table lines.
   System.Data.DataTable dt = dbo.OpenRS("select * from ThesisAnswer where pbt_id = '" + pbt_id + "' order by tq_id, question_id;");
   System.Data.DataTable dt2 = null;


  // ta_* count within the current tq_id/question_id group and are reset at each new group. total*
  // count over all rows for this pbt_id.
  int total = 0, ta_examiner1 = 0, ta_examiner2 = 0, ta_examiner3 = 0, ta_locked = 0, ta_scored1 = 0, ta_scored2 = 0, ta_scored3 = 0;
  int total_reg1 = 0, total_reg2 = 0, total_reg3 = 0, total_scored1 = 0, total_scored2 = 0, total_scored3 = 0, total_locked = 0;

  // question is the row count of the current group, tq_id/question_id hold the current group's
  // key, and i is the 1-based group number. i stays 0 until the first group starts.
  int question = 0;
  string tq_id = "", question_id = "";
  int i = 0;

__w.Write("\r\n");
__w.Write("   <table id=\"frmChamThamDinh\" class=\"jaldelorgrid\" align=\"center\">");
__w.Write("\r\n");
__w.Write("      <caption>\r\n");
__w.Write("         THỐNG KÊ TRANG THÁI KIỂM DUYỆT CỦA CÁC CÁN BỘ CHẤM THẨM ĐỊNH ĐỀ TÀI<br />\r\n");
__w.Write("         (số lượng bài nhận được / số lượng bài được gán chấm thẩm định / tổng số bài)<br />\r\n");
__w.Write("         CHÚ THÍCH: MÀU <span class=\"e\">đỏ</span> -  bài được gán/ không nhận được bài | MÀU <span class=\"m\">tím</span> - nhận được bài chưa hoàn thành\r\n");
__w.Write("      </caption>");
__w.Write("\r\n");
__w.Write("          <thead>");
__w.Write("\r\n");
__w.Write("            <tr>\r\n");
__w.Write("              <td width=\"30\">STT</td>       \r\n");
__w.Write("              <td width=\"50\">Câu hỏi</td>\r\n");
__w.Write("              <td>Examiner 1</td>\r\n");
__w.Write("              <td>Examiner 2</td>\r\n");
__w.Write("              <td>Examiner 3</td>\r\n");
__w.Write("              <td>Số phiếu đã kiểm duyệt</td>\r\n");
__w.Write("            </tr>\r\n");
__w.Write("          </thead>\r\n");
__w.Write("         <tbody id=\"taexaminingassignmentbody\">");
__w.Write("\r\n");

// When a row's key differs from the current one, the previous group is printed (if there is one),
// then a new group starts. The last group is printed after the loop. For rows (A,1),(A,1),(A,2):
// z=0 starts group 1; z=2 prints group 1 with question=2, then starts group 2; after the loop,
// group 2 prints with question=1.
for (int z = 0;z < dt.Rows.Count; z++)
{

 	if(dt.Rows[z]["tq_id"].ToString() != tq_id ||
 		dt.Rows[z]["question_id"].ToString() != question_id)
	{
	   if(i > 0){

__w.Write("\r\n                       <tr>\r\n");
__w.Write("                        <td>");
__w.Write( i );
__w.Write("</td>\r\n");
__w.Write("                        <td>");
// The key is shown as tq_id immediately followed by question_id, with no separator.
__w.Write( tq_id );
__w.Write( question_id );
__w.Write("</td>\r\n");
__w.Write("                        <td ");
// "e" when fewer rows are assigned than exist; otherwise "m" when fewer are scored than
// assigned-and-existing; otherwise no class. For example, question=4, examiner=4 and scored=3
// gives "m".
__w.Write( ta_examiner1 < question ? "class=\"e\"" : ta_scored1 < question ? "class=\"m\"" : "" );
__w.Write(">");
__w.Write( ta_scored1 );
__w.Write("/");
__w.Write( ta_examiner1 );
__w.Write("/");
__w.Write( question );
__w.Write("</td>\r\n");
__w.Write("                        <td ");
__w.Write( ta_examiner2 < question ? "class=\"e\"" : ta_scored2 < question ? "class=\"m\"" : "" );
__w.Write(">");
__w.Write( ta_scored2 );
__w.Write("/");
__w.Write( ta_examiner2 );
__w.Write("/");
__w.Write( question );
__w.Write("</td>\r\n");
__w.Write("                        <td ");
__w.Write( ta_examiner3 < question ? "class=\"e\"" : ta_scored3 < question ? "class=\"m\"" : "" );
__w.Write(">");
__w.Write( ta_scored3 );
__w.Write("/");
__w.Write( ta_examiner3 );
__w.Write("/");
__w.Write( question );
__w.Write("</td>\r\n");
__w.Write("                        <td ");
// Locked cells only get the "l" class when some rows in the group are unlocked.
__w.Write( ta_locked < question ? "class=\"l\"" : "" );
__w.Write(">");
__w.Write( ta_locked );
__w.Write("/");
__w.Write( question );
__w.Write("</td>\r\n");
__w.Write("                      </tr>\r\n");
__w.Write("                      ");

	   }
          
           i++;
  		   tq_id = dt.Rows[z]["tq_id"].ToString();
 		   question_id = dt.Rows[z]["question_id"].ToString();
 		   // Reset happens only after the previous group was printed, so its counts are not lost.
 		   question = ta_examiner1 = ta_examiner2 = ta_examiner3 = ta_locked = ta_scored1 = ta_scored2 = ta_scored3 = 0;
    }


	// Every row counts toward its group and toward the grand total, whatever its examiner slots
	// hold.
	question++;
    total++;


	// A slot counts as assigned when its value is neither empty nor "0". Scored is checked only
	// inside an assigned slot and only for emptiness, so a stored score of 0 still counts as
	// scored.
	if( dt.Rows[z]["ta_examiner1"].ToString() != "" &&
		dt.Rows[z]["ta_examiner1"].ToString() != "0") {

		ta_examiner1++;
		total_reg1++;
  	   
  	   if(dt.Rows[z]["ta_scored1"].ToString() != ""){
    	  	ta_scored1++;
    	  	total_scored1++;
       }
  	}  

	if( dt.Rows[z]["ta_examiner2"].ToString() != "" &&
		dt.Rows[z]["ta_examiner2"].ToString() != "0") {

		ta_examiner2++;
		total_reg2++;

  	   if(dt.Rows[z]["ta_scored2"].ToString() != ""){
    	  	ta_scored2++;
    	  	total_scored2++;
       }
  	}  

	if( dt.Rows[z]["ta_examiner3"].ToString() != "" &&
		dt.Rows[z]["ta_examiner3"].ToString() != "0") {

		ta_examiner3++;
		total_reg3++;

  	   if(dt.Rows[z]["ta_scored3"].ToString() != ""){
    	  	ta_scored3++;
    	  	total_scored3++;
       }
  	}

    // Only the exact text "1" counts as locked.
    if(dt.Rows[z]["ta_locked"].ToString() == "1")
    {
    	ta_locked++;		
    	total_locked++;
    }

}

dt.Clear();
dt.Dispose();

// Prints the final group, which the loop never flushes. With no rows at all, this line still
// appears, numbered 0 with all counts 0.
__w.Write("\r\n");
__w.Write("          <tr>\r\n");
__w.Write("            <td>");
__w.Write( i );
__w.Write("</td>\r\n");
__w.Write("            <td>");
__w.Write( tq_id );
__w.Write( question_id );
__w.Write("</td>\r\n");
__w.Write("            <td ");
__w.Write( ta_examiner1 < question ? "class=\"e\"" : ta_scored1 < question ? "class=\"m\"" : "" );
__w.Write(">");
__w.Write( ta_scored1 );
__w.Write("/");
__w.Write( ta_examiner1 );
__w.Write("/");
__w.Write( question );
__w.Write("</td>\r\n");
__w.Write("            <td ");
__w.Write( ta_examiner2 < question ? "class=\"e\"" : ta_scored2 < question ? "class=\"m\"" : "" );
__w.Write(">");
__w.Write( ta_scored2 );
__w.Write("/");
__w.Write( ta_examiner2 );
__w.Write("/");
__w.Write( question );
__w.Write("</td>\r\n");
__w.Write("            <td ");
__w.Write( ta_examiner3 < question ? "class=\"e\"" : ta_scored3 < question ? "class=\"m\"" : "" );
__w.Write(">");
__w.Write( ta_scored3 );
__w.Write("/");
__w.Write( ta_examiner3 );
__w.Write("/");
__w.Write( question );
__w.Write("</td>\r\n");
__w.Write("            <td ");
__w.Write( ta_locked < question ? "class=\"l\"" : "" );
__w.Write(">");
__w.Write( ta_locked );
__w.Write("/");
__w.Write( question );
__w.Write("</td>\r\n");
__w.Write("          </tr>\r\n");
__w.Write("         <tr class=\"ft\">\r\n");
__w.Write("            <td></td>\r\n");
__w.Write("            <td>TỔNG</td>\r\n");
__w.Write("            <td ");
// The totals use the same colour rule as the group lines, compared against the overall row count.
__w.Write( total_reg1 < total ? "class=\"e\"" : total_scored1 < total ? "class=\"m\"" : "" );
__w.Write(">");
__w.Write( total_scored1 );
__w.Write("/");
__w.Write( total_reg1 );
__w.Write("/");
__w.Write( total );
__w.Write("</td>\r\n");
__w.Write("            <td ");
__w.Write( total_reg2 < total ? "class=\"e\"" : total_scored2 < total ? "class=\"m\"" : "" );
__w.Write(">");
__w.Write( total_scored2 );
__w.Write("/");
__w.Write( total_reg2 );
__w.Write("/");
__w.Write( total );
__w.Write("</td>\r\n");
__w.Write("            <td ");
__w.Write( total_reg3 < total ? "class=\"e\"" : total_scored3 < total ? "class=\"m\"" : "" );
__w.Write(">");
__w.Write( total_scored3 );
__w.Write("/");
__w.Write( total_reg3 );
__w.Write("/");
__w.Write( total );
__w.Write("</td>\r\n");
__w.Write("            <td ");
__w.Write( total_locked < total ? "class=\"l\"" : "" );
__w.Write(">");
__w.Write( total_locked );
__w.Write("/");
__w.Write( total );
__w.Write("</td>\r\n");
__w.Write("          </tr>\r\n");
__w.Write("         </tbody>\r\n");
__w.Write("   </table>\r\n");
__w.Write("   <br /><br />\r\n");
__w.Write("   ");

   // Resets the totals for the second table. Only total and total_scored1 are added to below.
   total = total_reg1 = total_reg2 = total_reg3 = total_locked = total_scored1 = total_scored2 = total_scored3 = 0;
   // Takes lecturer ids from all three slots, using the same non-empty, non-"0" filter as above.
   // UNION removes duplicates, so a lecturer in several slots appears once. Names are sorted with
   // a case-insensitive Vietnamese collation.
   dt = dbo.OpenRS("select lecturer_id, lecturer_realName from Lecturer where lecturer_id in ((select distinct ta_examiner1 as lecturer_id from ThesisAnswer where pbt_id = '" + pbt_id + "' and ta_examiner1 <> '' and ta_examiner1 <> '0') union (select distinct ta_examiner2 as lecturer_id from ThesisAnswer where pbt_id = '" + pbt_id + "' and ta_examiner2 <> '' and ta_examiner2 <> '0') union (select distinct ta_examiner3 as lecturer_id from ThesisAnswer where pbt_id = '" + pbt_id + "' and ta_examiner3 <> '' and ta_examiner3 <> '0')) order by lecturer_realName COLLATE Vietnamese_CI_AS;");
  
    
__w.Write("\r\n");
__w.Write("   <table id=\"frmChamThamDinh\" class=\"jaldelorgrid\" align=\"center\">");
__w.Write("\r\n");
__w.Write("      <caption>\r\n");
__w.Write("         THỐNG KÊ TRANG THÁI KIỂM DUYỆT CỦA CÁC CÁN BỘ CHẤM THẨM ĐỊNH ĐỀ TÀI<br />\r\n");
__w.Write("         (số lượng bài nhận được / số lượng bài được gán chấm thẩm định / tổng số bài)\r\n");
__w.Write("      </caption>");
__w.Write("\r\n");
__w.Write("          <thead>");
__w.Write("\r\n");
__w.Write("            <tr>\r\n");
__w.Write("              <td width=\"30\">STT</td> \r\n");
__w.Write("              <td>Examiner</td>\r\n");
__w.Write("              <td>Số phiếu đã kiểm duyệt</td>\r\n");
__w.Write("            </tr>\r\n");
__w.Write("          </thead>\r\n");
__w.Write("         <tbody id=\"taexaminingassignmentbody\">");
__w.Write("\r\n");

   for (int y = 0;y < dt.Rows.Count; y++)
    {
      
      // Fetches this pbt_id's rows that have the lecturer in any slot. The row count becomes the
      // lecturer's assigned count (question).
      dt2 = dbo.OpenRS("select * from ThesisAnswer where pbt_id = " + pbt_id + " and (ta_examiner1 = " + dt.Rows[y]["lecturer_id"].ToString() + " or ta_examiner2 = " + dt.Rows[y]["lecturer_id"].ToString() + " or  ta_examiner3 = " + dt.Rows[y]["lecturer_id"].ToString() + ");");
      // ta_scored1 is reused here as this lecturer's scored count and is reset for each lecturer.
      ta_scored1 = 0;
      
      question = dt2.Rows.Count;

     for (int z = 0; z < dt2.Rows.Count; z++)
     {
  	    // Slots are checked in order 1, 2, 3, and only the first slot matching the lecturer is
  	    // used. If a lecturer is in slots 1 and 3 of one row, with ta_scored1 empty and ta_scored3
  	    // set, that row is not counted as scored.
  	    if(dt2.Rows[z]["ta_examiner1"].ToString() == dt.Rows[y]["lecturer_id"].ToString())
  	    {
  	   
  	   	if(dt2.Rows[z]["ta_scored1"].ToString() != "")
  	   	{    	  	  
    	  	ta_scored1++;
       }
  
  	   } else if(dt2.Rows[z]["ta_examiner2"].ToString() == dt.Rows[y]["lecturer_id"].ToString())
  	   {
  	   	if(dt2.Rows[z]["ta_scored2"].ToString() != "")
  	   	{    	  	  
    	  	ta_scored1++;
       }

  	   } else if(dt2.Rows[z]["ta_examiner3"].ToString() == dt.Rows[y]["lecturer_id"].ToString())
  	   {
  	   	if(dt2.Rows[z]["ta_scored3"].ToString() != "")
  	   	{    	  	  
    	  	ta_scored1++;
       }		
  	  }
	}

	dt2.Clear();
	dt2.Dispose();
	// Added per lecturer, so a row shared by two different lecturers counts once for each of them
	// in this total.
	total += question;
    total_scored1 += ta_scored1;

__w.Write("\r\n");
__w.Write("         <tr>\r\n");
__w.Write("            <td>");
__w.Write( y+1 );
__w.Write("</td>\r\n");
__w.Write("            <td ");
// This table uses only the "m" class, set when the lecturer has unscored assigned rows.
__w.Write( ta_scored1 < question ? "class=\"m\"" : "" );
__w.Write(">");
// The name is the only text cell, so it is the only value encoded; the other cells are integers.
__w.Write(  hc.Encode(dt.Rows[y]["lecturer_realName"].ToString()) );
__w.Write("</td>\r\n");
__w.Write("            <td ");
__w.Write( ta_scored1 < question ? "class=\"m\"" : "" );
__w.Write(">");
__w.Write( ta_scored1 );
__w.Write("/");
__w.Write( question );
__w.Write("</td>\r\n");
__w.Write("         </tr>\r\n");
__w.Write("     ");

     }

__w.Write("\r\n");
__w.Write("       <tr class=\"ft\">\r\n");
__w.Write("            <td></td>\r\n");
__w.Write("            <td>TỔNG</td>\r\n");
__w.Write("            <td ");
// The total line uses the same rule as the lecturer lines above it.
__w.Write( total_scored1 < total ? "class=\"m\"" : "" );
__w.Write(">");
__w.Write( total_scored1 );
__w.Write("/");
__w.Write( total );
__w.Write("</td>\r\n");
__w.Write("         </tr>\r\n");
__w.Write("      </tbody>\r\n");
__w.Write("   </table>\r\n");
__w.Write("   ");

    dt.Clear();
    dt.Dispose();
    // The connection is closed before the trailing script; the script needs only pbt_id.
    dbo.CloseConn();

    

__w.Write("\r\n");
__w.Write("<script type=\"text/javascript\">\r\n");
// goback returns to TAExaminingAssignment.aspx with the same pbt_id. That value is the string that
// passed the int.TryParse check above.
__w.Write("    function goback() { document.location.href = \"TAExaminingAssignment.aspx?pbt_id=");
__w.Write( pbt_id );
__w.Write("\"; }\r\n");
__w.Write("    var submitok, mixed;\r\n");
__w.Write("</script>\r\n");
__w.Write("</body>");
__w.Write("\r\n");
__w.Write("</html>");
__w.Write("\r\n");


        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize()
        {
            // The string resource pointer is set before the tree is built, and the file
            // dependencies are added after it.
            base.FrameworkInitialize();
            this.SetStringResourcePointer(ASP.sites3_taestat_aspx.__stringResource, 0);
            this.__BuildControlTree(this);
            this.AddWrappedFileDependencies(ASP.sites3_taestat_aspx.__fileDependencies);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode()
        {
            return 699977000;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context)
        {
            base.ProcessRequest(context);
        }
    }
}

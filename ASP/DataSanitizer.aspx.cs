/*
 * Rewrites stored question text in place, and runs on every request to the page. After a licence
 * check and a login check, it loads every row of Question, TQQuestion, QGroup and TQQGroup. Each
 * text column is passed through JaldeloriTest.StringSanitize and written back with one UPDATE per
 * row, keyed on the row's id, plus tq_id for the two TQ tables. The response is only a short page
 * with a completion message. The constructor fills the static fields once per process, and
 * FrameworkInitialize reads them on every request.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Jaldelor;
namespace ASP
{
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class sites3_datasanitizer_aspx : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler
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

        /// <summary>
        /// Becomes true only after both the string resource and the file dependencies below have
        /// been read, so later instances skip that work.
        /// </summary>
        private static bool __initialized;
        
        private static object __stringResource;
        
        private static object __fileDependencies;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sites3_datasanitizer_aspx()
        {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/Sites3/DataSanitizer.aspx";
            if ((ASP.sites3_datasanitizer_aspx.__initialized == false))
            {
                ASP.sites3_datasanitizer_aspx.__stringResource = this.ReadStringResource();
                dependencies = new string[1];
                dependencies[0] = "~/Sites3/DataSanitizer.aspx";
                ASP.sites3_datasanitizer_aspx.__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                ASP.sites3_datasanitizer_aspx.__initialized = true;
            }
					  // ScriptTimeout is in seconds; this very large limit keeps the four
					  // full-table passes from being cut off partway.
					  this.Server.ScriptTimeout = 30000000;
        }


        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal, e.g. O'Brien
        /// becomes O''Brien. Convert.ToString turns null into an empty string.
        /// </summary>
        private static string SqlLiteral(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(sites3_datasanitizer_aspx __ctrl)
        {
            // The render delegate makes __Render__control1 produce all of this page's output.
            this.InitializeCulture();
            __ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.__Render__control1));
        }
        
        private void __Render__control1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer)
        {

    // Response.End stops the request here, so no database work happens without a licence.
    if(Jaldelor.JaldeloriTest.cfg_hasLicence != "1")
    {
    	Response.Write(Jaldelor.JaldeloriTest.licence());
    	Response.End();
    }

    // A missing session value also converts to "", and Response.Redirect ends the request, so
    // anonymous callers never reach the updates.
    if(Convert.ToString(Session["lecturer_id"]) == "")
    {
	Response.Redirect("sto.aspx");
    }

    __w.Write("<!DOCTYPE html><html><head>");
__w.Write( Jaldelor.JaldeloriTest.PageHeaders() );
__w.Write("</head><body>");

   DBCommon dbo = new DBCommon();

   // The whole table is read into memory first, and each UPDATE below is built from these
   // in-memory values.
   System.Data.DataTable dt = dbo.OpenRS("select * from Question");

   // Writes the sanitizer's result for a fixed sample holding two HTML comment blocks, so its
   // behaviour can be seen on the page before the tables are rewritten.
   Response.Write(Jaldelor.JaldeloriTest.StringSanitize("123<!-- sjsds ssdsdddssdsjds--> 456 <!-- sjs sddsjasas asasasa dsjds-->789"));
     
   for (int i = 0;i < dt.Rows.Count; i++)
   {
	// DBNull.ToString() gives "", so a NULL column is written back as an empty string.
	string newproblem = Jaldelor.JaldeloriTest.StringSanitize(dt.Rows[i]["question_problem"].ToString());
	string newsolution = Jaldelor.JaldeloriTest.StringSanitize(dt.Rows[i]["question_solution"].ToString());
	string newmixchoice1 = Jaldelor.JaldeloriTest.StringSanitize(dt.Rows[i]["question_mix1"].ToString());
	string newmixchoice2 = Jaldelor.JaldeloriTest.StringSanitize(dt.Rows[i]["question_mix2"].ToString());
	string newmixchoice3 = Jaldelor.JaldeloriTest.StringSanitize(dt.Rows[i]["question_mix3"].ToString());

	    // The N prefix keeps the text Unicode. Each row is updated on its own, so if a later row
	    // fails, earlier rows are already rewritten.
	    dbo.DoSQL("update Question set question_problem = N'" + SqlLiteral(newproblem) + "', " +
	       "question_solution = N'" + SqlLiteral(newsolution) + "', " +
	       "question_mix1 = N'" + SqlLiteral(newmixchoice1) + "', " +
	       "question_mix2 = N'" + SqlLiteral(newmixchoice2) + "', " +
	       "question_mix3 = N'" + SqlLiteral(newmixchoice3) + "' " +
	       "where question_id = '" + SqlLiteral(dt.Rows[i]["question_id"]) + "'");
   }

   // Cleared and disposed before dt is reused for the next table.
   dt.Clear();
   dt.Dispose();


   // TQQuestion rows are identified by question_id together with tq_id, so both appear in the
   // WHERE clause.
   dt = dbo.OpenRS("select * from TQQuestion");
   for (int i = 0;i < dt.Rows.Count; i++)
   {
	string newproblem = Jaldelor.JaldeloriTest.StringSanitize(dt.Rows[i]["question_problem"].ToString());
	string newsolution = Jaldelor.JaldeloriTest.StringSanitize(dt.Rows[i]["question_solution"].ToString());
	string newmixchoice1 = Jaldelor.JaldeloriTest.StringSanitize(dt.Rows[i]["question_mix1"].ToString());
	string newmixchoice2 = Jaldelor.JaldeloriTest.StringSanitize(dt.Rows[i]["question_mix2"].ToString());
	string newmixchoice3 = Jaldelor.JaldeloriTest.StringSanitize(dt.Rows[i]["question_mix3"].ToString());

	    dbo.DoSQL("update TQQuestion set question_problem = N'" + SqlLiteral(newproblem) + "', " +
	       "question_solution = N'" + SqlLiteral(newsolution) + "', " +
	       "question_mix1 = N'" + SqlLiteral(newmixchoice1) + "', " +
	       "question_mix2 = N'" + SqlLiteral(newmixchoice2) + "', " +
	       "question_mix3 = N'" + SqlLiteral(newmixchoice3) + "' " +
	       "where question_id = '" + SqlLiteral(dt.Rows[i]["question_id"]) + "' and " +
	       "tq_id = '" + SqlLiteral(dt.Rows[i]["tq_id"]) + "'");
   }

   dt.Clear();
   dt.Dispose();



   // QGroup has only one text column to sanitize.
   dt = dbo.OpenRS("select * from QGroup");
   for (int i = 0;i < dt.Rows.Count; i++)
   {
	string newgrouptext = Jaldelor.JaldeloriTest.StringSanitize(dt.Rows[i]["qgroup_text"].ToString());

	    dbo.DoSQL("update QGroup set qgroup_text = N'" + SqlLiteral(newgrouptext) + "' " +
	       "where qgroup_id = '" + SqlLiteral(dt.Rows[i]["qgroup_id"]) + "'");
   }

   dt.Clear();
   dt.Dispose();

   // As with TQQuestion, TQQGroup rows need both qgroup_id and tq_id in the WHERE clause.
   dt = dbo.OpenRS("select * from TQQGroup");
   for (int i = 0;i < dt.Rows.Count; i++)
   {
	string newgrouptext = Jaldelor.JaldeloriTest.StringSanitize(dt.Rows[i]["qgroup_text"].ToString());

	    dbo.DoSQL("update TQQGroup set qgroup_text = N'" + SqlLiteral(newgrouptext) + "' " +
	       "where qgroup_id = '" + SqlLiteral(dt.Rows[i]["qgroup_id"]) + "' and " +
	       "tq_id = '" + SqlLiteral(dt.Rows[i]["tq_id"]) + "'");
   }

   dt.Clear();
   dt.Dispose();

   // Closed only after all four table passes have run.
   dbo.CloseConn();
    
__w.Write("\r\n");
// Plain completion message shown once every update has been issued.
__w.Write("    Xong!\r\n");
__w.Write(" </body></html>");


        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize()
        {
            // The string resource pointer is set before the tree is built, and the file
            // dependencies are added after it.
            base.FrameworkInitialize();
            this.SetStringResourcePointer(ASP.sites3_datasanitizer_aspx.__stringResource, 0);
            this.__BuildControlTree(this);
            this.AddWrappedFileDependencies(ASP.sites3_datasanitizer_aspx.__fileDependencies);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode()
        {
            return -1252864441;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context)
        {
            base.ProcessRequest(context);
        }
    }
}

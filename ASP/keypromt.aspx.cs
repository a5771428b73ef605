/*
 * Serves a prompt page for entering a monitoring key. The constructor loads a shared string
 * resource and file dependencies once. FrameworkInitialize attaches them and installs
 * __Render__control1 as the render method, which writes the head, checks the licence flag and then
 * writes the prompt markup. If JaldeloriTest.cfg_hasLicence is not "1", the licence text is sent
 * instead and the response ends. The showMarkToTester app setting decides whether the print button
 * is visible.
 */
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Jaldelor;

namespace ASP {
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class testmonitor_keypromt_aspx : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        /// <summary>
        /// Set after the first construction, so later instances reuse the resource and dependencies
        /// already read instead of reading them again.
        /// </summary>
        private static bool __initialized;
        
        private static object __stringResource;
        
        private static object __fileDependencies;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public testmonitor_keypromt_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/testmonitor/keypromt.aspx";
            if ((ASP.testmonitor_keypromt_aspx.__initialized == false)) {
                ASP.testmonitor_keypromt_aspx.__stringResource = this.ReadStringResource();
                dependencies = new string[1];
                dependencies[0] = "~/testmonitor/keypromt.aspx";
                ASP.testmonitor_keypromt_aspx.__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                ASP.testmonitor_keypromt_aspx.__initialized = true;
            }
            this.Server.ScriptTimeout = 30000000;
        }
        
        protected System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Returning false turns off automatic wiring of handlers by method name, so the page does
        /// its work only through the render delegate.
        /// </summary>
        protected override bool SupportAutoEvents {
            get {
                return false;
            }
        }
        
        protected global_asax ApplicationInstance {
            get {
                return ((global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(testmonitor_keypromt_aspx __ctrl) {
            this.InitializeCulture();
            // The page has no child controls; all of its output comes from this delegate.
            __ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.__Render__control1));
        }
        
        private void __Render__control1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer) {
            __w.Write("<!DOCTYPE html><html><head>");
            __w.Write(JaldeloriTest.PageHeaders());
            __w.Write("</head><body style=\"padding-left:20px; background-color:Navy;\">");
            // The licence text goes straight to Response, and Response.End stops the request, so
            // none of the prompt markup below it is sent.
            if ((JaldeloriTest.cfg_hasLicence != "1")) {
                Response.Write(JaldeloriTest.licence());
                Response.Write("</body></html>");
                Response.End();
            }
            __w.Write("<font color=\"#ffffff\">\r\n<h3>Giám sát phòng thi</h3>\r\nNhập mã giám sát: </font>" +
                    "<input type=\"text\" id=\"mkey\" onkeyup=\"dokeyup(event);\" />\r\n<button onclick=\"k" +
                    "eypromt();\">Thực hiện giám sát</button>\r\n<button onclick=\"printTestResult()" +
                    ";\" ");
            // When showMarkToTester is "1", nothing is added and the print button shows. Any other
            // value adds an inline display:none that hides it.
            __w.Write(((ConfigurationManager.AppSettings["showMarkToTester"].ToString() == "1") ? "" : " style=\"display:none;\""));
            // Writes 970 bytes from offset 0 of the attached string resource, which finishes the
            // button tag and the rest of the page.
            this.WriteUTF8ResourceString(__w, 0, 970, false);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // Points the page at the resource loaded in the constructor, which
            // WriteUTF8ResourceString reads from during rendering.
            this.SetStringResourcePointer(ASP.testmonitor_keypromt_aspx.__stringResource, 0);
            this.__BuildControlTree(this);
            this.AddWrappedFileDependencies(ASP.testmonitor_keypromt_aspx.__fileDependencies);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            // Returns a fixed value for this page type.
            return 369184611;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}

namespace __ASP {
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    internal class FastObjectFactory_app_web_iwojnmn_ {
        
        private FastObjectFactory_app_web_iwojnmn_() {
        }
        
        /// <summary>
        /// Returns a new page instance on each call; the factory itself cannot be constructed
        /// because its constructor is private.
        /// </summary>
        private static object Create_ASP_testmonitor_keypromt_aspx() {
            return new global::ASP.testmonitor_keypromt_aspx();
        }
    }
}

// Stand-in for the program's sign-in page (Sites3/sto.aspx), which is not part of this code: it
// copies each query-string value into the session under its own name (lecturer_id, usage_right,
// std_id, pbt_id, room, UniversityName, ProvinceName, lang).
namespace ASP
{
    public class sites3_sto_aspx : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
    {
        protected override void Render(System.Web.UI.HtmlTextWriter writer)
        {
            foreach (string name in Request.QueryString) {
                Session[name] = Request.QueryString[name];
            }
        }
    }
}

namespace ASP
{
    /// <summary>
    /// The compiled Global.asax: the site's application class (bin/App_global.asax.compiled).
    /// </summary>
    public class global_asax : System.Web.HttpApplication
    {
    }
}

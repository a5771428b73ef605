using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Web.Hosting;
using Mono.Data.Sqlite;

namespace Tests
{
    /// <summary>
    /// A copy of the site with its own settings and database (made from the schema), served in its
    /// own application domain behind the licence check.
    /// </summary>
    public class Site : IDisposable
    {
        public readonly string Root;
        private readonly SiteHost host;

        public Site() : this(true) { }

        /// <param name="settings">web.config settings that differ, as key=value.</param>
        protected Site(bool licensed, params string[] settings)
        {
            string source = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(source, "site", "web.config"))) source = Path.GetDirectoryName(source.TrimEnd('/'));
            source = Path.Combine(source, "site");
            Root = Path.Combine(Path.GetTempPath(), "site-" + Guid.NewGuid().ToString("N"));
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories)) {
                if (file.EndsWith(".db")) continue; // the start command's database
                string target = Root + file.Substring(source.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            File.Copy(typeof(Site).Assembly.Location, Path.Combine(Root, "bin", "Tests.dll"));
            string config = Path.Combine(Root, "web.config");
            string text = File.ReadAllText(config);
            foreach (string setting in settings) {
                string[] pair = setting.Split('=');
                text = Regex.Replace(text, "key=\"" + pair[0] + "\" value=\"[^\"]*\"", "key=\"" + pair[0] + "\" value=\"" + pair[1] + "\"");
            }
            File.WriteAllText(config, text);
            Query(File.ReadAllText(Path.Combine(Root, "App_Data", "schema.sql")));
            host = (SiteHost)ApplicationHost.CreateApplicationHost(typeof(SiteHost), "/", Root);
            if (licensed) host.GrantLicence();
        }

        /// <summary>
        /// Runs SQL on the site's database, its values bound as @p0, @p1, ...
        /// </summary>
        public DataTable Query(string sql, params object[] values)
        {
            using (SqliteConnection db = new SqliteConnection("Data Source=" + Path.Combine(Root, "App_Data", "exam.db")))
            using (SqliteCommand command = db.CreateCommand()) {
                db.Open();
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i]);
                DataTable table = new DataTable();
                table.Load(command.ExecuteReader());
                return table;
            }
        }

        /// <summary>
        /// Signs in through the sign-in stand-in with the session values given; returns the cookie.
        /// </summary>
        public string SignIn(string sessionValues)
        {
            return Get("/Sites3/sto.aspx?" + sessionValues).Headers["Set-Cookie"].Split(';')[0];
        }

        public Answer Get(string url, string cookie = null)
        {
            return Send(url, cookie, null, null);
        }

        public Answer Send(string url, string cookie, string contentType, byte[] body)
        {
            string[] parts = url.TrimStart('/').Split(new[] { '?' }, 2);
            return host.Process(parts[0], parts.Length > 1 ? parts[1] : "", cookie, contentType, body);
        }

        public void Dispose()
        {
            Directory.Delete(Root, true);
        }
    }

    /// <summary>The site with no licence granted, as it ships.</summary>
    public class UnlicensedSite : Site
    {
        public UnlicensedSite() : base(false) { }
    }

    /// <summary>The site that shows candidates their marks.</summary>
    public class MarksShownSite : Site
    {
        public MarksShownSite() : base(true, "showMarkToTester=1") { }
    }

    /// <summary>The site with the question-bank manager's tabs and buttons.</summary>
    public class QbManagerSite : Site
    {
        public QbManagerSite() : base(true, "qbManager=1") { }
    }
}

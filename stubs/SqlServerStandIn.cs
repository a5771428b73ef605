// Stand-in for Microsoft SQL Server and its ADO.NET provider (System.Data.SqlClient), which cannot
// run here: a provider, registered in web.config, that hands each statement to SQLite
// (Mono.Data.Sqlite) after turning the T-SQL forms the pages use and SQLite lacks into SQLite's
// own, and that registers the collation Vietnamese_CI_AS (vi-VN, case-insensitive).
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    public sealed class StandInFactory : DbProviderFactory
    {
        public static readonly StandInFactory Instance = new StandInFactory();

        public override DbConnection CreateConnection() { return new StandInConnection(); }
        public override DbDataAdapter CreateDataAdapter() { return new StandInDataAdapter(); }
    }

    public sealed class StandInDataAdapter : DbDataAdapter
    {
    }

    public sealed class StandInConnection : DbConnection
    {
        private readonly SqliteConnection inner = new SqliteConnection();

        static StandInConnection()
        {
            SqliteFunction.RegisterFunction(typeof(VietnameseCollation));
        }

        public override string ConnectionString { get { return inner.ConnectionString; } set { inner.ConnectionString = value; } }
        public override string Database { get { return inner.Database; } }
        public override string DataSource { get { return inner.DataSource; } }
        public override string ServerVersion { get { return inner.ServerVersion; } }
        public override ConnectionState State { get { return inner.State; } }
        public override void ChangeDatabase(string databaseName) { inner.ChangeDatabase(databaseName); }
        public override void Open() { inner.Open(); }
        public override void Close() { inner.Close(); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return inner.BeginTransaction(isolationLevel); }
        protected override DbCommand CreateDbCommand() { return new StandInCommand(inner.CreateCommand(), this); }
    }

    /// <summary>
    /// A command whose T-SQL text is turned into SQLite's when it is set.
    /// </summary>
    public sealed class StandInCommand : DbCommand
    {
        private readonly SqliteCommand inner;
        private DbConnection connection;

        public StandInCommand(SqliteCommand inner, DbConnection connection)
        {
            this.inner = inner;
            this.connection = connection;
        }

        private string commandText;

        /// <summary>
        /// Unlike SqlCommand, which sends its text to the server unchanged, this rewrites it
        /// through ToSqlite when it is set, while the getter still gives back the T-SQL as written.
        /// </summary>
        public override string CommandText { get { return commandText; } set { commandText = value; inner.CommandText = ToSqlite(value); } }
        public override int CommandTimeout { get { return inner.CommandTimeout; } set { inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return inner.CommandType; } set { inner.CommandType = value; } }
        /// <summary>
        /// Always false, and a value set is dropped; SqlCommand's DesignTimeVisible defaults to
        /// true and keeps what is set.
        /// </summary>
        public override bool DesignTimeVisible { get { return false; } set { } }
        public override UpdateRowSource UpdatedRowSource { get { return inner.UpdatedRowSource; } set { inner.UpdatedRowSource = value; } }
        protected override DbConnection DbConnection { get { return connection; } set { connection = value; } }
        protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }
        protected override DbTransaction DbTransaction { get { return inner.Transaction; } set { inner.Transaction = (SqliteTransaction)value; } }
        public override void Cancel() { inner.Cancel(); }
        /// <summary>
        /// Does nothing, whereas SqlCommand.Prepare creates a prepared version of the command on
        /// the server.
        /// </summary>
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return inner.CreateParameter(); }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return inner.ExecuteReader(behavior); }
        public override int ExecuteNonQuery() { return inner.ExecuteNonQuery(); }
        public override object ExecuteScalar() { return inner.ExecuteScalar(); }

        /// <summary>
        /// Turns the T-SQL forms SQLite lacks into its own: N'..' becomes '..', "select top n .."
        /// becomes ".. limit n" (sub-queries too) and the parentheses around the members of a
        /// union are dropped. String literals are left as they are.
        /// </summary>
        public static string ToSqlite(string sql)
        {
            StringBuilder text = new StringBuilder(sql);
            // shape is the text with the insides of its string literals blanked, edited alongside.
            StringBuilder shape = new StringBuilder(Regex.Replace(sql, "'(?:[^']|'')*'", m => "'" + new string('_', m.Length - 2) + "'"));
            Match match;
            while ((match = Regex.Match(shape.ToString(), @"\bN'")).Success) {
                Edit(text, shape, match.Index, 1, "");
            }
            while ((match = Regex.Match(shape.ToString(), @"\bselect\s+(top\s+(\d+)\s+)", RegexOptions.IgnoreCase)).Success) {
                Group top = match.Groups[1];
                Edit(text, shape, top.Index, top.Length, "");
                int end = top.Index;
                for (int depth = 0; end < shape.Length && !(depth == 0 && (shape[end] == ')' || shape[end] == ';')); end++) {
                    depth += shape[end] == '(' ? 1 : shape[end] == ')' ? -1 : 0;
                }
                Edit(text, shape, end, 0, " limit " + match.Groups[2].Value);
            }
            for (int start = 0; (match = Regex.Match(shape.ToString().Substring(start), @"\(\s*select\b", RegexOptions.IgnoreCase)).Success; ) {
                int open = start + match.Index, close = open + 1;
                for (int depth = 0; depth > 0 || shape[close] != ')'; close++) {
                    depth += shape[close] == '(' ? 1 : shape[close] == ')' ? -1 : 0;
                }
                string s = shape.ToString();
                if (Regex.IsMatch(s.Substring(close + 1), @"^\s*union\b", RegexOptions.IgnoreCase)
                    || Regex.IsMatch(s.Substring(0, open), @"\bunion\s*$", RegexOptions.IgnoreCase)) {
                    Edit(text, shape, close, 1, "");
                    Edit(text, shape, open, 1, "");
                } else {
                    start = open + 1;
                }
            }
            return text.ToString();
        }

        private static void Edit(StringBuilder text, StringBuilder shape, int index, int length, string replacement)
        {
            text.Remove(index, length).Insert(index, replacement);
            shape.Remove(index, length).Insert(index, replacement);
        }
    }

    [SqliteFunction(Name = "Vietnamese_CI_AS", FuncType = FunctionType.Collation)]
    public sealed class VietnameseCollation : SqliteFunction
    {
        private static readonly CompareInfo vietnamese = new CultureInfo("vi-VN").CompareInfo;

        public override int Compare(string param1, string param2)
        {
            return vietnamese.Compare(param1, param2, CompareOptions.IgnoreCase);
        }
    }
}

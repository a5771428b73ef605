/*
 * Wraps one database connection, picked by the DBCommon connection-string entry: the constructor
 * builds it through the provider factory that entry names and opens it at once. OpenRS fills a
 * DataTable through that provider's data adapter and DoSQL returns the affected-row count; both
 * reuse the open connection, so they must come before CloseConn.
 */
using System.Configuration;
using System.Data;
using System.Data.Common;

namespace Jaldelor
{
    /// <summary>
    /// One connection to the database that web.config names, through its provider.
    /// </summary>
    public class DBCommon
    {
        private DbProviderFactory factory;
        private DbConnection conn;

        public DBCommon()
        {
            // Without a DBCommon entry, settings is null and the next line throws a
            // NullReferenceException.
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["DBCommon"];
            factory = DbProviderFactories.GetFactory(settings.ProviderName);
            conn = factory.CreateConnection();
            conn.ConnectionString = settings.ConnectionString;
            conn.Open();
        }

        public DataTable OpenRS(string sql)
        {
            DbDataAdapter adapter = factory.CreateDataAdapter();
            adapter.SelectCommand = conn.CreateCommand();
            adapter.SelectCommand.CommandText = sql;
            DataTable table = new DataTable();
            adapter.Fill(table);
            return table;
        }

        public int DoSQL(string sql)
        {
            DbCommand command = conn.CreateCommand();
            command.CommandText = sql;
            return command.ExecuteNonQuery();
        }

        public void CloseConn()
        {
            conn.Close();
        }
    }
}

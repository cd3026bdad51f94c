// Stand-in for System.Data.SqlClient.SqlClientFactory and SQL Server: the provider the connection
// string entry "CalvaLin" names (invariant "CalvaLin.NpgsqlProvider"). Connections, parameters and
// readers are Npgsql's own; only the command is wrapped (see NpgsqlProviderCommand).
using System.Data.Common;
using Npgsql;

namespace CalvaLin.NpgsqlProvider
{
    /// <summary>
    /// DbProviderFactory that hands out Npgsql connections and parameters, and commands whose
    /// ExecuteNonQuery reports a function's row count the way SQL Server reports a procedure's
    /// </summary>
    public sealed class NpgsqlProviderFactory : DbProviderFactory
    {
        #region Fields

        /// <summary>
        /// The instance DbProviderFactories hands out
        /// </summary>
        public static readonly NpgsqlProviderFactory Instance = new NpgsqlProviderFactory();

        #endregion

        #region Methods

        public override DbCommand CreateCommand()
        {
            return new NpgsqlProviderCommand();
        }

        public override DbConnection CreateConnection()
        {
            return new NpgsqlConnection();
        }

        public override DbParameter CreateParameter()
        {
            return new NpgsqlParameter();
        }

        /// <summary>
        /// A plain DbDataAdapter: it fills through the SelectCommand, one of this provider's commands
        /// </summary>
        public override DbDataAdapter CreateDataAdapter()
        {
            return new NpgsqlProviderDataAdapter();
        }

        public override DbConnectionStringBuilder CreateConnectionStringBuilder()
        {
            return new NpgsqlConnectionStringBuilder();
        }

        #endregion
    }

    /// <summary>
    /// DbDataAdapter whose commands are NpgsqlProviderCommands (Npgsql's own adapter takes only its own)
    /// </summary>
    public sealed class NpgsqlProviderDataAdapter : DbDataAdapter
    {
    }
}

using System;
using System.Configuration;
using System.Data.Common;

namespace CalvaLin.Dal
{
    /// <summary>
    /// Reads the connection from the running program's config file. The connection string entry
    /// "CalvaLin" names its provider, which is obtained through DbProviderFactories.
    /// </summary>
    public static class AppConfiguration
    {
        #region Properties

        private static ConnectionStringSettings ConnectionSettings
        {
            get { return ConfigurationManager.ConnectionStrings["CalvaLin"]; }
        }

        public static string ConnectionString
        {
            get { return ConnectionSettings.ConnectionString; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a command whose connection is set but not opened; the caller opens and closes it,
        /// and disposing the command closes it too, so an exception between the two leaks nothing.
        /// </summary>
        public static DbCommand CreateCommand()
        {
            DbProviderFactory factory = DbProviderFactories.GetFactory(ConnectionSettings.ProviderName);
            DbConnection connection = factory.CreateConnection();
            connection.ConnectionString = ConnectionString;
            DbCommand command = factory.CreateCommand();
            command.Connection = connection;
            command.Disposed += delegate { connection.Dispose(); };
            return command;
        }

        /// <summary>
        /// Returns the provider's data adapter that fills through the given command.
        /// </summary>
        public static DbDataAdapter CreateDataAdapter(DbCommand selectCommand)
        {
            DbDataAdapter adapter = DbProviderFactories.GetFactory(ConnectionSettings.ProviderName).CreateDataAdapter();
            adapter.SelectCommand = selectCommand;
            return adapter;
        }

        #endregion
    }
}

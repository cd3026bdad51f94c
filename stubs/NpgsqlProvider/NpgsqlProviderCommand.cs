// Stand-in for System.Data.SqlClient.SqlCommand against SQL Server: every call goes on to an
// NpgsqlCommand. SQL Server answers ExecuteNonQuery of a procedure with the rows it changed, while
// Npgsql answers -1 for a function call; so for a stored procedure this command reads the
// function's first row and returns its "rows_affected" column. Before each call it resolves names
// as SQL Server does (see ResolveNames).
using System;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Npgsql;

namespace CalvaLin.NpgsqlProvider
{
    /// <summary>
    /// DbCommand over an NpgsqlCommand; only ExecuteNonQuery of a stored procedure differs
    /// </summary>
    public sealed class NpgsqlProviderCommand : DbCommand
    {
        #region Fields

        /// <summary>
        /// The column a function returns its count of changed rows in
        /// </summary>
        private const string myRowsAffectedColumn = "rows_affected";

        private readonly NpgsqlCommand myCommand = new NpgsqlCommand();

        /// <summary>
        /// The text and type as the caller set them; the NpgsqlCommand gets them resolved
        /// </summary>
        private string myCommandText = string.Empty;
        private CommandType myCommandType = CommandType.Text;

        #endregion

        #region Properties

        public override string CommandText
        {
            get { return myCommandText; }
            set { myCommandText = value; }
        }

        public override int CommandTimeout
        {
            get { return myCommand.CommandTimeout; }
            set { myCommand.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return myCommandType; }
            set { myCommandType = value; }
        }

        public override bool DesignTimeVisible
        {
            get { return myCommand.DesignTimeVisible; }
            set { myCommand.DesignTimeVisible = value; }
        }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return myCommand.UpdatedRowSource; }
            set { myCommand.UpdatedRowSource = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return myCommand.Connection; }
            set { myCommand.Connection = (NpgsqlConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return myCommand.Parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return myCommand.Transaction; }
            set { myCommand.Transaction = (NpgsqlTransaction)value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Hands the caller's text to the NpgsqlCommand with names resolved as SQL Server resolves
        /// them: [name] is name; Database.dbo.Object (another database on the same server) is the
        /// schema named after that database; dbo.Object is the object itself; a procedure name that
        /// is no plain identifier is quoted (in lower case, as PostgreSQL folds the others). A String
        /// parameter goes as text, as SqlClient converts a value to its parameter's type.
        /// </summary>
        private void ResolveNames()
        {
            string myText = Regex.Replace(myCommandText, @"\[([^\]]+)\]",
                m => Regex.IsMatch(m.Groups[1].Value, @"^\w+$") ? m.Groups[1].Value : "\"" + m.Groups[1].Value.ToLowerInvariant() + "\"");
            myText = Regex.Replace(myText, @"\b(\w+)\.dbo\.", "$1.");
            myText = Regex.Replace(myText, @"(?<![\w.""])dbo\.", "");
            Match myName = Regex.Match(myText, @"^\s*([\w.\-]+)\s*;?\s*$");
            if (myCommandType == CommandType.StoredProcedure && myName.Success)
            {
                myText = myName.Groups[1].Value;
                if (!Regex.IsMatch(myText, @"^[\w.]+$"))
                    myText = "\"" + myText.ToLowerInvariant() + "\"";
            }
            myCommand.CommandType = myCommandType;
            myCommand.CommandText = myText;
            foreach (NpgsqlParameter myParameter in myCommand.Parameters)
            {
                if (myParameter.DbType == DbType.String && myParameter.Value != null && !(myParameter.Value is string) && myParameter.Value != DBNull.Value)
                    myParameter.Value = Convert.ToString(myParameter.Value, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// For a stored procedure: the first row's "rows_affected" value, or -1 when there is none.
        /// Npgsql fills the Output and InputOutput parameters from that first row as it reads it.
        /// Any other command is Npgsql's own ExecuteNonQuery.
        /// </summary>
        public override int ExecuteNonQuery()
        {
            ResolveNames();
            if (myCommand.CommandType != CommandType.StoredProcedure)
                return myCommand.ExecuteNonQuery();

            int myRowsAffected = -1;
            using (NpgsqlDataReader myReader = myCommand.ExecuteReader())
            {
                if (myReader.Read())
                {
                    for (int i = 0; i < myReader.FieldCount; i++)
                    {
                        if (myReader.GetName(i) == myRowsAffectedColumn && !myReader.IsDBNull(i))
                            myRowsAffected = Convert.ToInt32(myReader.GetValue(i));
                    }
                }
            }
            return myRowsAffected;
        }

        public override object ExecuteScalar()
        {
            ResolveNames();
            return myCommand.ExecuteScalar();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            ResolveNames();
            return myCommand.ExecuteReader(behavior);
        }

        protected override DbParameter CreateDbParameter()
        {
            return myCommand.CreateParameter();
        }

        public override void Prepare()
        {
            ResolveNames();
            myCommand.Prepare();
        }

        public override void Cancel()
        {
            myCommand.Cancel();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                myCommand.Dispose();
            base.Dispose(disposing);
        }

        #endregion
    }
}

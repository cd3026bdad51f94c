/*
 * Reads, searches, counts, saves and deletes divisions through stored procedures and turns result
 * rows into Division objects. Each public method builds its own command from
 * AppConfiguration.CreateCommand, sets the procedure name, adds parameters with Helpers, opens the
 * command's connection, executes and closes it. Nothing is shared between calls, because each
 * command is created and disposed inside the method. GetList and SelectCountForGetList pass
 * identical filters to the same search procedure so that a count matches the list for that
 * criteria, and both GetItem and GetList map rows through FillDataRecord.
 */
using System;
using System.Linq;
using System.Text;
using CalvaLin.BusinessEntities;
using System.Data;
using System.Data.Common;
using CalvaLin.Validation;
using CalvaLin.BusinessEntities.SearchCriteria;

namespace CalvaLin.Dal
{
    /// <summary>
    /// The DB Helper class for the divisions
    /// </summary>
    public class DivisionDB
    {
        #region Methods

        /// <summary>
        /// Returns Division object as selected by a primary key of 'divisionID'
        /// </summary>
        /// <param name="divisionId">The division ID</param>
        /// <returns>Division object as selected by a primary key of 'divisionID'</returns>
        public static Division GetItem(int divisionId)
        {
            // Remains null when no row matches, which is how a missing division is reported to the
            // caller.
            Division d = null;

            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spDivisionSelectSingleItem";
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", divisionId);
                dbCommand.Connection.Open();
                using (DbDataReader dataReader = dbCommand.ExecuteReader())
                {
                    // Only the first returned row is mapped; any additional rows are not read.
                    if (dataReader.Read())
                    {
                        d = FillDataRecord(dataReader);
                    }
                    dataReader.Close();
                }
                dbCommand.Connection.Close();
            }

            return d;
        }


        /// <summary>
        /// Returns a list of Divisions from the Db
        /// </summary>
        /// <param name="divisionCriteria">Search criteria</param>
        /// <returns>DivisionCollection that contains Division objects. It returns zero element DivisionCollection if there are no matching items</returns>
        public static DivisionCollection GetList(DivisionCriteria divisionCriteria)
        {
            // Initialised empty so a search with no results hands back a zero-element collection
            // and never null.
            DivisionCollection colResults = new DivisionCollection();

            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spDivisionSearchList";

                // The code and name filters are sent only when non-empty; null and "" both leave
                // the parameter out of the call.
                if (!string.IsNullOrEmpty(divisionCriteria.mCode)) Helpers.CreateParameter(dbCommand, DbType.String, "@code", divisionCriteria.mCode);
                if (!string.IsNullOrEmpty(divisionCriteria.mName)) Helpers.CreateParameter(dbCommand, DbType.String, "@name", divisionCriteria.mName);
                // The id filter is added unconditionally, so a criteria id of 0 is still passed to
                // the procedure.
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", divisionCriteria.mId);

                dbCommand.Connection.Open();
                using (DbDataReader dataReader = dbCommand.ExecuteReader())
                {
                    // Rows are added in the order the reader returns them, each mapped by
                    // FillDataRecord.
                    if (dataReader.HasRows)
                    {
                        colResults = new DivisionCollection();

                        while (dataReader.Read())
                        {
                            colResults.Add(FillDataRecord(dataReader));
                        }

                        dataReader.Close();
                    }
                }
                dbCommand.Connection.Close();
            }

            return colResults;
        }


        public static int SelectCountForGetList(DivisionCriteria divisionCriteria)
        {
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spDivisionSearchList";

                // Declared InputOutput with a starting value of 0, so the procedure gets a defined
                // input and the method can read back what the procedure assigns.
                DbParameter recordCount = dbCommand.CreateParameter();
                recordCount.DbType = DbType.Int32;
                recordCount.Direction = ParameterDirection.InputOutput;
                recordCount.ParameterName = "@record_count";
                recordCount.Value = 0;
                dbCommand.Parameters.Add(recordCount);

                if (!string.IsNullOrEmpty(divisionCriteria.mCode)) Helpers.CreateParameter(dbCommand, DbType.String, "@code", divisionCriteria.mCode);
                if (!string.IsNullOrEmpty(divisionCriteria.mName)) Helpers.CreateParameter(dbCommand, DbType.String, "@name", divisionCriteria.mName);
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", divisionCriteria.mId);

                dbCommand.Connection.Open();
                // No reader is needed; the output parameter is populated once execution completes.
                dbCommand.ExecuteNonQuery();
                dbCommand.Connection.Close();

                // The returned value is unboxed directly to int, so the procedure has to set
                // @record_count to a non-null integer.
                return (int)dbCommand.Parameters["@record_count"].Value;
            }
        }


        /// <summary>
        /// Saves the division
        /// </summary>
        /// <param name="myDivision">The Division object that is being saved</param>
        /// <returns>Id for the saved Division</returns>
        public static int Save(Division myDivision)
        {
            // First do a validation
            if (!myDivision.Validate())
            {
                // The object's own validation is checked first, so an invalid division fails
                // before any connection is opened.
                throw new InvalidSaveOperationException("Can't save a division in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }

            int id = 0;

            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spDivisionInsertUpdateSingleItem";
                Helpers.CreateParameter(dbCommand, DbType.String, "@code", myDivision.mCode);
                Helpers.CreateParameter(dbCommand, DbType.String, "@name", myDivision.mName);
                Helpers.CreateParameter(dbCommand, DbType.Boolean, "@post", myDivision.mPost);
                // Helpers.SetSaveParameters appends the further save parameters drawn from the
                // division after code, name and post; the disable flag read back by FillDataRecord
                // is not added as a parameter here.
                Helpers.SetSaveParameters(dbCommand, myDivision);
                dbCommand.Connection.Open();
                // The finally block closes the connection whether the save succeeds, throws the
                // concurrency exception below, or fails inside ExecuteNonQuery or
                // GetBusinessBaseId.
                try
                {
                int noOfRows = dbCommand.ExecuteNonQuery();

                // Only a row count of exactly zero is taken as a conflicting update; other values,
                // including -1 when counts are not reported, continue to the id lookup.
                if (noOfRows == 0)
                {
                    throw new DBConcurrencyException("Can't update division as it has been updated by someone else");
                }

                // The id is read from the command after it has executed, so this must follow
                // ExecuteNonQuery.
                id = Helpers.GetBusinessBaseId(dbCommand);
                }
                finally
                {
                    dbCommand.Connection.Close();
                }
            }

            return id;
        }


        /// <summary>
        /// Deletes the division based on the id
        /// </summary>
        /// <param name="id">Id of the Division that is being deleted</param>
        /// <returns>Status as 'true' if successful, 'false' otherwise</returns>
        public static bool Delete(int id)
        {
            int noOfRows = 0;

            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spDivisionDeleteSingleItem";
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", id);
                dbCommand.Connection.Open();
                // The returned flag is true only when the count is above zero: 1 gives true, while
                // 0 or -1 give false.
                noOfRows = dbCommand.ExecuteNonQuery();
                dbCommand.Connection.Close();
            }

            return (noOfRows > 0);
        }


        /// <summary>
        /// Fills a Division object with values from the DataReader
        /// </summary>
        /// <param name="myDataRecord">The datareader that will be used to populate data</param>
        /// <returns>Division obejct with values</returns>
        private static Division FillDataRecord(IDataRecord myDataRecord)
        {
            // Each column is located by name, so result-set column order is irrelevant, though
            // GetOrdinal throws if a named column is absent.
            Division d = new Division();

            // The typed getters reject database nulls, so every row must carry non-null id, code,
            // name, post and disable values.
            d.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            d.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            d.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            d.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            d.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));

            return d;
        }

        #endregion
    }
}

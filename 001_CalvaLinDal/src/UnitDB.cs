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
    /// The DB Helper class for the units
    /// </summary>
    public class UnitDB
    {
        #region Methods

        /// <summary>
        /// Returns Unit object as selected by a primary key of 'unitID'
        /// </summary>
        /// <param name="unitId">The unit ID</param>
        /// <returns>Unit object as selected by a primary key of 'unitID'</returns>
        public static Unit GetItem(int unitId)
        {
            // Stays null when the procedure returns no row, so callers must treat null as "not
            // found".
            Unit d = null;

            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spUnitSelectSingleItem";
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", unitId);
                dbCommand.Connection.Open();
                // Only the first row is read; any further rows the procedure returns are ignored.
                using (DbDataReader dataReader = dbCommand.ExecuteReader())
                {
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
        /// Returns a list of Units from the Db
        /// </summary>
        /// <param name="unitCriteria">Search criteria</param>
        /// <returns>UnitCollection that contains Unit objects. It returns zero element UnitCollection if there are no matching items</returns>
        public static UnitCollection GetList(UnitCriteria unitCriteria)
        {
            // Created before the query so a search with no matches returns an empty collection
            // rather than null.
            UnitCollection colResults = new UnitCollection();

            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spUnitSearchList";

                // Empty or null code and name are left off the command entirely, so the procedure
                // falls back to its own defaults for them. The id is always sent, including zero.
                if (!string.IsNullOrEmpty(unitCriteria.mCode)) Helpers.CreateParameter(dbCommand, DbType.String, "@code", unitCriteria.mCode);
                if (!string.IsNullOrEmpty(unitCriteria.mName)) Helpers.CreateParameter(dbCommand, DbType.String, "@name", unitCriteria.mName);
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", unitCriteria.mId);

                dbCommand.Connection.Open();
                using (DbDataReader dataReader = dbCommand.ExecuteReader())
                {
                    if (dataReader.HasRows)
                    {
                        colResults = new UnitCollection();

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


        /// <summary>
        /// Counts the rows a GetList call with the same criteria would return. It calls the same
        /// procedure, so the criteria parameters here must stay in step with GetList or the count
        /// and the list will disagree.
        /// </summary>
        public static int SelectCountForGetList(UnitCriteria unitCriteria)
        {
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spUnitSearchList";

                // The procedure tells a count request apart from a list request by whether
                // @record_count is present. It is InputOutput and starts at 0 so the procedure can
                // both see it and write the total back.
                DbParameter recordCount = dbCommand.CreateParameter();
                recordCount.DbType = DbType.Int32;
                recordCount.Direction = ParameterDirection.InputOutput;
                recordCount.ParameterName = "@record_count";
                recordCount.Value = 0;
                dbCommand.Parameters.Add(recordCount);

                // Same rule as GetList: empty code or name is omitted, and the id is always
                // passed.
                if (!string.IsNullOrEmpty(unitCriteria.mCode)) Helpers.CreateParameter(dbCommand, DbType.String, "@code", unitCriteria.mCode);
                if (!string.IsNullOrEmpty(unitCriteria.mName)) Helpers.CreateParameter(dbCommand, DbType.String, "@name", unitCriteria.mName);
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", unitCriteria.mId);

                dbCommand.Connection.Open();
                dbCommand.ExecuteNonQuery();
                dbCommand.Connection.Close();

                // The output value is only available after execution. The cast expects the
                // procedure to have set an integer; a null value would make it throw.
                return (int)dbCommand.Parameters["@record_count"].Value;
            }
        }


        /// <summary>
        /// Saves the unit
        /// </summary>
        /// <param name="myUnit">The Unit object that is being saved</param>
        /// <returns>Id for the saved Unit</returns>
        public static int Save(Unit myUnit)
        {
            // First do a validation
            if (!myUnit.Validate())
            {
                throw new InvalidSaveOperationException("Can't save a unit in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }

            int id = 0;

            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spUnitInsertUpdateSingleItem";
                // Code, name and post are specific to units. Helpers.SetSaveParameters adds
                // the parameters common to every saved entity.
                Helpers.CreateParameter(dbCommand, DbType.String, "@code", myUnit.mCode);
                Helpers.CreateParameter(dbCommand, DbType.String, "@name", myUnit.mName);
                Helpers.CreateParameter(dbCommand, DbType.Boolean, "@post", myUnit.mPost);
                Helpers.SetSaveParameters(dbCommand, myUnit);
                dbCommand.Connection.Open();
                int noOfRows = dbCommand.ExecuteNonQuery();

                // The procedure affects no rows when the stored record no longer matches what this
                // object was loaded with. That case is reported as a concurrency conflict, not a
                // silent no-op.
                if (noOfRows == 0)
                {
                    dbCommand.Connection.Close();
                    throw new DBConcurrencyException("Can't update unit as it has been updated by someone else");
                }

                // Read after execution and before the connection closes. For an insert this is the
                // newly assigned id.
                id = Helpers.GetBusinessBaseId(dbCommand);

                dbCommand.Connection.Close();
            }

            return id;
        }


        /// <summary>
        /// Deletes the unit based on the id
        /// </summary>
        /// <param name="id">Id of the Unit that is being deleted</param>
        /// <returns>Status as 'true' if successful, 'false' otherwise</returns>
        public static bool Delete(int id)
        {
            int noOfRows = 0;

            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spUnitDeleteSingleItem";
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", id);
                dbCommand.Connection.Open();
                noOfRows = dbCommand.ExecuteNonQuery();
                dbCommand.Connection.Close();
            }

            // False when no row had this id, for example when it was already deleted.
            return (noOfRows > 0);
        }


        /// <summary>
        /// Fills a Unit object with values from the DataReader
        /// </summary>
        /// <param name="myDataRecord">The datareader that will be used to populate data</param>
        /// <returns>Unit obejct with values</returns>
        private static Unit FillDataRecord(IDataRecord myDataRecord)
        {
            // Columns are looked up by name, so their order in the result set does not matter.
            // GetString and GetBoolean throw on database nulls, so the procedures must return
            // non-null code, name and post.
            Unit d = new Unit();

            d.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            d.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            d.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            d.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));

            return d;
        }

        #endregion
    }
}

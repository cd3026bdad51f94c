/*
 * Moves issuance line rows between stored procedures and IssuanceDetail objects. Each public
 * method opens and closes its own command's connection around one stored procedure, so calls share
 * no state. Lists are filtered by parent issuance, product and id. SelectCountForGetList runs the
 * same search procedure with those filters and reads only an output count. Save validates, turns
 * null strings into empty ones, and wraps execution in try/finally so the connection closes
 * whether the call succeeds, hits a concurrency conflict or fails. FillDataRecord also reads
 * product code, product name and unit name returned with each line.
 */
using System.Data;
using System.Data.Common;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
    /// <summary>
    /// Handles database operations for managing IssuanceDetail.
    /// </summary>
    public class IssuanceDetailDB
    {
        /// <summary>
        /// Retrieves an IssuanceDetail object
        /// </summary>
        /// <returns>
        /// An IssuanceDetail object
        /// </returns>
        public static IssuanceDetail GetItem(int issuancedetailId)
        {
            // Remains null when no row matches the id, and that null is what the caller receives.
            IssuanceDetail issuancedetail = null;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spIssuanceDetailSelectSingleItem";
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", issuancedetailId);
                cmd.Connection.Open();
                using (DbDataReader rdr = cmd.ExecuteReader())
                {
                    // Only the first returned row is mapped; any others are ignored.
                    if (rdr.Read())
                    {
                        issuancedetail = FillDataRecord(rdr);
                    }
                    rdr.Close();
                }
                cmd.Connection.Close();
            }
            return issuancedetail;
        }


        /// <summary>
        /// Performs a search and returns an IssuanceDetailCollection of objects
        /// </summary>
        /// <returns>
        /// An IssuanceDetail collection of objects
        /// </returns>
        public static IssuanceDetailCollection GetList(IssuanceDetailCriteria issuancedetailCriteria)
        {
            // Returned unchanged, and therefore empty rather than null, when the search finds
            // nothing.
            IssuanceDetailCollection issuancedetailList = new IssuanceDetailCollection();
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spIssuanceDetailSearchList";
                // All three filters are always sent, including 0 values; unlike the code and name
                // or date filters in the other search methods, none is left off when unset.
                Helpers.CreateParameter(cmd, DbType.Int32, "@issuance_id", issuancedetailCriteria.mIssuanceId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@product_id", issuancedetailCriteria.mProductId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", issuancedetailCriteria.mId);
                cmd.Connection.Open();
                using (DbDataReader rdr = cmd.ExecuteReader())
                {
                    if (rdr.HasRows)
                    {
                        issuancedetailList = new IssuanceDetailCollection();
                        while (rdr.Read())
                        {
                            // FillDataRecord maps the current row, and lines are added in the
                            // order the procedure returns them.
                            issuancedetailList.Add(FillDataRecord(rdr));
                        }
                        rdr.Close();
                    }
                }

                cmd.Connection.Close();
            }

            return issuancedetailList;
        }

        /// <summary>
        /// This performs a search and returns the number of records that match the supplied criteria
        /// </summary>
        /// <returns>
        /// Integer with the number of matching records
        /// </returns>
        public static int SelectCountForGetList(IssuanceDetailCriteria issuancedetailCriteria)
        {
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spIssuanceDetailSearchList";
                // The count arrives through this InputOutput parameter, seeded with 0, so no
                // reader is needed and ExecuteNonQuery is enough.
                DbParameter outputParameter = cmd.CreateParameter();
                outputParameter.DbType = DbType.Int32;
                outputParameter.Direction = ParameterDirection.InputOutput;
                outputParameter.ParameterName = "@record_count";
                outputParameter.Value = 0;
                cmd.Parameters.Add(outputParameter);
                // These must match the filters in GetList exactly, or a count and a list built
                // from one criteria object would disagree.
                Helpers.CreateParameter(cmd, DbType.Int32, "@issuance_id", issuancedetailCriteria.mIssuanceId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@product_id", issuancedetailCriteria.mProductId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", issuancedetailCriteria.mId);
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                cmd.Connection.Close();

                // The output value is available once ExecuteNonQuery has returned, even after
                // Close. The cast unboxes, so it must come back as an Int32 and not DBNull.
                return (int)cmd.Parameters["@record_count"].Value;

            }
        }


        /// <summary>
        /// Persists an IssuanceDetail object
        /// </summary>
        /// <param name="myIssuanceDetail">
        /// the IssuanceDetail object to save
        /// </param>
        /// <returns>
        /// An integer with the id of the saved object.
        /// </returns>
        public static int Save(IssuanceDetail myIssuanceDetail)
        {
            // An object that fails validation is rejected before any parameter is built or
            // connection opened.
            if (!myIssuanceDetail.Validate())
            {
                throw new InvalidSaveOperationException("Can't save a issuancedetail in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }
            int newId = 0;

            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spIssuanceDetailInsertUpdateSingleItem";
                Helpers.CreateParameter(cmd, DbType.Int32, "@issuance_id", myIssuanceDetail.mIssuanceId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@search_barcode_id", myIssuanceDetail.mSearchBarcodeId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@product_id", myIssuanceDetail.mProductId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@receiving_detail_id", myIssuanceDetail.mReceivingDetailId);
                // Null strings become "" so the procedure always receives a string for the
                // receiving number, machine and remarks. If the procedure stores the value as
                // given, GetString in FillDataRecord can read it back, whereas a stored NULL would
                // make it throw.
                Helpers.CreateParameter(cmd, DbType.String, "@receiving_number", myIssuanceDetail.mRrNumber == null ? "" : myIssuanceDetail.mRrNumber);
                Helpers.CreateParameter(cmd, DbType.String, "@jo_machine", myIssuanceDetail.mJoMachine == null ? "" : myIssuanceDetail.mJoMachine);
                // Quantity is sent as Decimal and read back with GetDecimal, so a fractional
                // amount such as 2.5 round-trips without truncation.
                Helpers.CreateParameter(cmd, DbType.Decimal, "@quantity", myIssuanceDetail.mQuantity);
                Helpers.CreateParameter(cmd, DbType.String, "@remarks", myIssuanceDetail.mRemarks == null ? "" : myIssuanceDetail.mRemarks);
                // Helpers.SetSaveParameters adds further parameters taken from the object after
                // the line-specific ones.
                Helpers.SetSaveParameters(cmd, myIssuanceDetail);
                cmd.Connection.Open();
                // The connection is closed in finally, so it closes on every exit path: success,
                // the concurrency exception below, or an exception from ExecuteNonQuery itself.
                try
                {
                int i = cmd.ExecuteNonQuery();

                // Only exactly zero affected rows counts as a conflict; any other count, including
                // -1, goes on to read the id.
                if (i == 0)
                {
                    throw new DBConcurrencyException("Can't update issuancedetail as it has been updated by someone else");
                }
                // The returned id is read from the executed command by Helpers.GetBusinessBaseId.
                newId = Helpers.GetBusinessBaseId(cmd);
                }
                finally
                {
                    cmd.Connection.Close();
                }
            }

            return newId;
        }

        /// <summary>
        /// Deletes an IssuanceDetail object
        /// </summary>
        /// <param name="id">
        /// Paramter with the id of the object that is to be deleted
        /// </param>
        /// <returns>
        /// An Boolean which indicates if the delete was successful.
        /// </returns>
        public static bool Delete(int id)
        {
            int i = 0;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // Delete issuancedetail
                cmd.CommandText = "syBa_spIssuanceDetailDeleteSingleItem";
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", id);
                cmd.Connection.Open();
                i = cmd.ExecuteNonQuery();
                cmd.Connection.Close();
            }

            // True when the procedure reports at least one affected row; a count of 0 or -1 gives
            // false.
            return (i > 0);
        }

        /// <summary>
        /// Takes an IDataRecord and returns the populated object
        /// </summary>
        private static IssuanceDetail FillDataRecord(IDataRecord myDataRecord)
        {
            IssuanceDetail myIssuancedetail = new IssuanceDetail();
            // Columns are located by name, so their order in the result set does not matter. A
            // missing column name throws, and a NULL in any mapped column makes its typed getter
            // throw.
            myIssuancedetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myIssuancedetail.mIssuanceId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("issuance_id"));
            myIssuancedetail.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_id"));
            myIssuancedetail.mSearchBarcodeId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("search_barcode_id"));
            myIssuancedetail.mReceivingDetailId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("receiving_detail_id"));
            myIssuancedetail.mRrNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("receiving_number"));
            myIssuancedetail.mJoMachine = myDataRecord.GetString(myDataRecord.GetOrdinal("jo_machine"));
            myIssuancedetail.mQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("quantity"));
            // reserved_qty is read with GetInt32 while quantity uses GetDecimal, so the procedure
            // must return reserved_qty as an int column or this getter throws.
            myIssuancedetail.mReservedQty = myDataRecord.GetInt32(myDataRecord.GetOrdinal("reserved_qty"));
            myIssuancedetail.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            myIssuancedetail.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            // Product code, product name and unit name are read from the same row as the line, so
            // both read procedures must return these columns too.
            myIssuancedetail.mProductCode = myDataRecord.GetString(myDataRecord.GetOrdinal("product_code"));
            myIssuancedetail.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name"));
            myIssuancedetail.mUnitName = myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));

            return myIssuancedetail;
        }

    }
}

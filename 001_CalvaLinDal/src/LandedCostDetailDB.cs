/*
 * Stores and loads landed cost detail lines through stored procedures, plus one SQL statement that
 * flags every line of a landed cost. Reads map rows with FillDataRecord, and GetList and
 * SelectCountForGetList send the same two id filters to the same search procedure, the count
 * variant reading back @record_count. Save validates and writes through an insert-or-update
 * procedure inside a try/finally, and Delete removes one line by id. DeleteFromLandedCost sets
 * disable = 1 on every detail with the given landed_cost_id, so those rows stay in the table.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
    public class LandedCostDetailDB
    {
        /// <summary>
        /// Returns the first row for the id, or null when the select procedure yields none.
        /// </summary>
        public static LandedCostDetail GetItem(int landedcostdetailId)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spLandedCostDetailSelectSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", landedcostdetailId);
                LandedCostDetail myLandedCostDetail = null;
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.Read())
                    {
                        myLandedCostDetail = FillDataRecord(myDataReader);
                    }
                    myDataReader.Close();
                }
                myCommand.Connection.Close();
                return myLandedCostDetail;
            }
        }

        /// <summary>
        /// Returns an empty collection, not null, when nothing matches.
        /// </summary>
        public static LandedCostDetailCollection GetList(LandedCostDetailCriteria landedcostdetailCriteria)
        {
            LandedCostDetailCollection landedcostdetails = new LandedCostDetailCollection();
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spLandedCostDetailSearchList";
                // Both ids are always sent exactly as the criteria hold them, with no unset check
                // like the date filters in the other search methods have.
                Helpers.CreateParameter(myCommand, DbType.Int32, "@landed_cost_id", landedcostdetailCriteria.mLandedCostId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@receiving_detail_id", landedcostdetailCriteria.mReceivingDetailId);
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    // Start of populating landedcostdetail list
                    if (myDataReader.HasRows)
                    {
                        landedcostdetails = new LandedCostDetailCollection();
                        while (myDataReader.Read())
                        {
                            // Build the LandedCostDetail object using the data
                            landedcostdetails.Add(FillDataRecord(myDataReader));
                        }
                        myDataReader.Close();
                    }
                    // End of populating landedcostdetail list
                }
                myCommand.Connection.Close();
                return landedcostdetails;
            }
        }

        public static int SelectCountForGetList(LandedCostDetailCriteria landedcostdetailCriteria)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spLandedCostDetailSearchList";
                DbParameter dbParam_numRows = myCommand.CreateParameter();
                dbParam_numRows.DbType = DbType.Int32;
                dbParam_numRows.Direction = ParameterDirection.InputOutput;
                dbParam_numRows.ParameterName = "@record_count";
                dbParam_numRows.Value = 0;
                myCommand.Parameters.Add(dbParam_numRows);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@landed_cost_id", landedcostdetailCriteria.mLandedCostId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@receiving_detail_id", landedcostdetailCriteria.mReceivingDetailId);
                myCommand.Connection.Open();
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
                // The cast unboxes the output directly, so the procedure must set @record_count to
                // a non-null Int32.
                return (int)myCommand.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Inserts or updates a detail line and returns the id obtained by
        /// Helpers.GetBusinessBaseId after execution; validation failure throws before any database
        /// work.
        /// </summary>
        public static int Save(LandedCostDetail myLandedCostDetail)
        {
            if (myLandedCostDetail.Validate() == false)
            {
                throw new InvalidSaveOperationException("Can't save a landedcostdetail in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }
            int id = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spLandedCostDetailInsertUpdateSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@landed_cost_id", myLandedCostDetail.mLandedCostId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@receiving_detail_id", myLandedCostDetail.mReceivingDetailId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@product_id", myLandedCostDetail.mProductId);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@quantity", myLandedCostDetail.mQuantity);
                // A null description is sent as an empty string, so this path never stores a
                // database null in that column.
                Helpers.CreateParameter(myCommand, DbType.String, "@description", myLandedCostDetail.mDescription ?? "");

                Helpers.SetSaveParameters(myCommand, myLandedCostDetail);
                myCommand.Connection.Open();
                // The finally block closes the connection after success, after a failed execution
                // and after the concurrency exception below.
                try
                {
                    int rowAffected = myCommand.ExecuteNonQuery();
                    // Zero affected rows is treated as a concurrent change; the id is then not
                    // read and no value is returned.
                    if (rowAffected == 0)
                    {
                        throw new System.Data.DBConcurrencyException("Can't update landedcostdetail as it has been updated by someone else");
                    }
                    id = Helpers.GetBusinessBaseId(myCommand);
                }
                finally
                {
                    myCommand.Connection.Close();
                }
            }
            return id;
        }


        /// <summary>
        /// Returns true when the delete procedure reports at least one affected row, and false for
        /// zero.
        /// </summary>
        public static bool Delete(int id)
        {
            int rowAffected = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spLandedCostDetailDeleteSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);
                myCommand.Connection.Open();
                rowAffected = myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
            }
            return (rowAffected > 0);
        }

        /// <summary>
        /// Flags lines instead of removing them: every detail with the given landed_cost_id gets
        /// disable = 1, and the result is true when at least one line was flagged, so a landed cost
        /// with no detail lines returns false.
        /// </summary>
        public static bool DeleteFromLandedCost(int landed_cost_id)
        {
            int rowAffected = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                // This runs as a plain text command rather than a stored procedure, with the id
                // bound as the @landed_cost_id parameter instead of being joined into the SQL
                // string.
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "UPDATE syBa_LandedCostDetail SET disable = 1 WHERE landed_cost_id = @landed_cost_id";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@landed_cost_id", landed_cost_id);
                myCommand.Connection.Open();
                rowAffected = myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
            }
            return (rowAffected > 0);
        }

        /// <summary>
        /// No column is tested with IsDBNull, so product_name, unit_name, description and every
        /// other column read here must be non-null in each row returned by the select and search
        /// procedures.
        /// </summary>
        private static LandedCostDetail FillDataRecord(IDataRecord myDataRecord)
        {
            LandedCostDetail myLandedCostDetail = new LandedCostDetail();
            myLandedCostDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myLandedCostDetail.mLandedCostId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("landed_cost_id"));
            myLandedCostDetail.mReceivingDetailId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("receiving_detail_id"));
            myLandedCostDetail.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_id"));
            myLandedCostDetail.mQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("quantity"));
            myLandedCostDetail.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name"));
            myLandedCostDetail.mUnitName = myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));
            myLandedCostDetail.mDescription = myDataRecord.GetString(myDataRecord.GetOrdinal("description"));

            return myLandedCostDetail;
        }

    }
}

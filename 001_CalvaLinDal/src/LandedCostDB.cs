/*
 * Reads and writes landed cost records through stored procedures, using a fresh command and
 * connection for each call. GetItem and GetList turn reader rows into LandedCost objects with
 * FillDataRecord, while SelectCountForGetList calls the same search procedure as GetList only to
 * read back @record_count. Both search methods add a date parameter only when that criteria date
 * is set. Save validates the entity, sends the cost figures and the post flag, and throws a
 * concurrency exception when no row is affected; Delete returns whether any row was affected.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
    /// <summary>
    /// Static members only, with no fields, so the methods can be called in any order and share
    /// nothing between calls.
    /// </summary>
    public class LandedCostDB
    {
        /// <summary>
        /// Returns the first row the select procedure yields for the id, or null when it yields
        /// none.
        /// </summary>
        public static LandedCost GetItem(int landedcostId)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spLandedCostSelectSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", landedcostId);
                LandedCost myLandedCost = null;
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.Read())
                    {
                        myLandedCost = FillDataRecord(myDataReader);
                    }
                    myDataReader.Close();
                }
                myCommand.Connection.Close();
                return myLandedCost;
            }
        }

        /// <summary>
        /// Returns an empty collection, not null, when no rows come back, because the initial
        /// collection is replaced only when HasRows is true.
        /// </summary>
        public static LandedCostCollection GetList(LandedCostCriteria landedcostCriteria)
        {
            LandedCostCollection landedcosts = new LandedCostCollection();
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spLandedCostSearchList";
                // With neither date set, the procedure is called with no parameters at all; with
                // only mEndDate set, it receives just @end_date.
                if (landedcostCriteria.mStartDate != DateTime.MinValue)
                     Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", landedcostCriteria.mStartDate);
                if (landedcostCriteria.mEndDate != DateTime.MinValue)
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", landedcostCriteria.mEndDate);
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    // Start of populating landedcost list
                    if (myDataReader.HasRows)
                    {
                        landedcosts = new LandedCostCollection();
                        while (myDataReader.Read())
                        {
                            // Build the LandedCost object using the data
                            landedcosts.Add(FillDataRecord(myDataReader));
                        }
                        myDataReader.Close();
                    }
                    // End of populating landedcost list
                }
                myCommand.Connection.Close();
                return landedcosts;
            }
        }

        public static int SelectCountForGetList(LandedCostCriteria landedcostCriteria)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spLandedCostSearchList";
                DbParameter dbParam_numRows = myCommand.CreateParameter();
                dbParam_numRows.DbType = DbType.Int32;
                dbParam_numRows.Direction = ParameterDirection.InputOutput;
                dbParam_numRows.ParameterName = "@record_count";
                dbParam_numRows.Value = 0;
                myCommand.Parameters.Add(dbParam_numRows);
                // The date handling matches GetList exactly, so the count and the list are
                // computed from the same parameter set.
                if (landedcostCriteria.mStartDate != DateTime.MinValue) 
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", landedcostCriteria.mStartDate);
                if (landedcostCriteria.mEndDate != DateTime.MinValue) 
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", landedcostCriteria.mEndDate);
                myCommand.Connection.Open();
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
                // The direct (int) unboxing requires the procedure to leave @record_count holding
                // a non-null integer.
                return (int)myCommand.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Inserts or updates through one procedure and returns the id read by
        /// Helpers.GetBusinessBaseId after execution.
        /// </summary>
        public static int Save(LandedCost myLandedCost)
        {
            // An entity that fails Validate is rejected before any command is created.
            if (myLandedCost.Validate() == false)
            {
                throw new InvalidSaveOperationException("Can't save a landedcost in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }
            int id = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spLandedCostInsertUpdateSingleItem";
                Helpers.CreateParameter(myCommand, DbType.String,        "@number"       , myLandedCost.mNumber);
                Helpers.CreateParameter(myCommand, DbType.Int32,         "@receiving_id" , myLandedCost.mReceivingId);
                Helpers.CreateParameter(myCommand, DbType.Decimal,       "@freight"      , myLandedCost.mFreight);
                Helpers.CreateParameter(myCommand, DbType.Decimal,       "@insurance"    , myLandedCost.mInsurance);
                Helpers.CreateParameter(myCommand, DbType.Decimal,       "@brokerage"    , myLandedCost.mBrokerage);
                // @landed_cost and @foreign_cost are sent as stored on the entity; nothing here
                // derives them from freight, insurance or brokerage.
                Helpers.CreateParameter(myCommand, DbType.Decimal,       "@landed_cost"  , myLandedCost.mLandedCost);
                Helpers.CreateParameter(myCommand, DbType.Decimal,       "@foreign_cost" , myLandedCost.mForeignCost);
                Helpers.CreateParameter(myCommand, DbType.String,        "@remarks"      , myLandedCost.mRemarks);
                Helpers.CreateParameter(myCommand, DbType.Boolean,       "@post"         , myLandedCost.mPost);


                // Helpers.SetSaveParameters is called after the field parameters and before the
                // connection opens, so its parameters go out with the same call.
                Helpers.SetSaveParameters(myCommand, myLandedCost);
                myCommand.Connection.Open();
                int rowAffected = myCommand.ExecuteNonQuery();
                // Zero affected rows is treated as a concurrent change, and the connection is
                // closed before the exception is thrown, so the caller is not left with it open.
                if (rowAffected == 0)
                {
                    myCommand.Connection.Close();
                    throw new System.Data.DBConcurrencyException("Can't update landedcost as it has been updated by someone else");
                }
                id = Helpers.GetBusinessBaseId(myCommand);
                myCommand.Connection.Close();
            }
            return id;
        }


        /// <summary>
        /// Returns true when the delete procedure reports at least one affected row, and false
        /// otherwise.
        /// </summary>
        public static bool Delete(int id)
        {
            int rowAffected = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spLandedCostDeleteSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);
                myCommand.Connection.Open();
                rowAffected = myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
            }
            return (rowAffected > 0);
        }

        /// <summary>
        /// A null date_posted, as on an unposted record, leaves mDatePosted at its initial value.
        /// Only unit and date_posted are checked for DBNull; any other null column throws.
        /// </summary>
        private static LandedCost FillDataRecord(IDataRecord myDataRecord)
        {
            // Every column read without a null check must be present and non-null in each row, or
            // its typed getter throws.
            LandedCost myLandedCost = new LandedCost();
            myLandedCost.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myLandedCost.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            myLandedCost.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            myLandedCost.mReceivingId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("receiving_id"));
            myLandedCost.mFreight = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("freight"));
            myLandedCost.mInsurance = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("insurance"));
            myLandedCost.mBrokerage = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("brokerage"));
            myLandedCost.mLandedCost = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("landed_cost"));
            myLandedCost.mForeignCost = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("foreign_cost"));
            myLandedCost.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            myLandedCost.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            // The ordinal is tested with IsDBNull before GetDateTime, because reading a null
            // column as a date throws.
            if (!myDataRecord.IsDBNull(myDataRecord.GetOrdinal("date_posted")))
            myLandedCost.mDatePosted = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date_posted"));
            // mPurchaseOrderNo and mReceivingNumber both read the receiving_no column, so after
            // mapping they hold the same value.
            myLandedCost.mPurchaseOrderNo = myDataRecord.GetString(myDataRecord.GetOrdinal("receiving_no"));
            myLandedCost.mReceivingNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("receiving_no"));
            myLandedCost.mSupplierName = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier_name"));
            myLandedCost.mTinNo = myDataRecord.GetString(myDataRecord.GetOrdinal("tin_number"));
            myLandedCost.mInvoiceNo = myDataRecord.GetString(myDataRecord.GetOrdinal("invoice_no"));
            myLandedCost.mItemCode = myDataRecord.GetString(myDataRecord.GetOrdinal("item_code"));
            myLandedCost.mQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("quantity"));
            // The null test here compares the value from the name indexer with DBNull.Value, which
            // gives the same result as IsDBNull; a null unit leaves mUnitName at its initial
            // value.
            if (myDataRecord["unit"] != DBNull.Value)
            myLandedCost.mUnitName = myDataRecord.GetString(myDataRecord.GetOrdinal("unit"));


            return myLandedCost;
        }

    }
}

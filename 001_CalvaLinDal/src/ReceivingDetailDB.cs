/*
 * Reads and writes receiving detail rows. Each public static method builds a DbCommand from
 * AppConfiguration, runs a stored procedure or a table function, and turns each result row into a
 * ReceivingDetail through one of three private fill methods, each of which expects its own set of
 * columns. GetItem and GetList use FillDataRecord, the browse methods use
 * FillReceivingDetailDataRecord, and GetNonInventoryList uses FillNonInventoryDataRecord. Save
 * validates the entity before writing it, and Delete removes a row by id. Each call opens and
 * closes its own connection, and the class keeps no state between calls.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
    public class ReceivingDetailDB
    {
        /// <summary>
        /// Returns null when the procedure yields no row. If it yields several rows, only the first
        /// is mapped and the rest are discarded.
        /// </summary>
        public static ReceivingDetail GetItem(int receivingId)
        {
            ReceivingDetail myReceivingDetail=null;

            // The command comes back with a Connection already attached, so it is opened here
            // rather than created. The using block disposes the command when the method ends.
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spReceivingDetailSelectSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", receivingId);
                // The connection must be open before ExecuteReader, or the call fails.
                myCommand.Connection.Open();

                using (DbDataReader myReader = myCommand.ExecuteReader())
                {
                    //Load data
                    if (myReader.Read())
                    {
                        // FillDataRecord needs the full detail column set, including
                        // ordered_quantity, ongoing_quantity and a non-null remarks column.
                        myReceivingDetail = FillDataRecord(myReader);
                    }
                    myReader.Close();
                }
                myCommand.Connection.Close();
            }
            return myReceivingDetail;
        }

        /// <summary>
        /// Always returns a collection and never null. When the search matches nothing, the caller
        /// gets the empty collection created on the next line.
        /// </summary>
        public static ReceivingDetailCollection GetList(ReceivingDetailCriteria receivingCriteria)
        {
            ReceivingDetailCollection collection = new ReceivingDetailCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spReceivingDetailSearchList";

                // Both criteria ids are always sent as they are. No value is treated as "unset"
                // here, unlike the date filters in GetReceivingDetailData.
                Helpers.CreateParameter(myCommand, DbType.Int32, "@receiving_id", receivingCriteria.mReceivingId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@purchase_order_detail_id", receivingCriteria.mPurchaseOrderDetailId);

                myCommand.Connection.Open();

                using (DbDataReader dataReader = myCommand.ExecuteReader())
                {
                    // Load data
                    if (dataReader.HasRows)
                    {
                        // A fresh collection replaces the initial one only when rows exist, so the
                        // result is the same empty collection either way.
                        collection = new ReceivingDetailCollection();
                        while (dataReader.Read())
                        {
                            collection.Add(FillDataRecord(dataReader));
                        }

                        dataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }
            return collection;
        }

        /// <summary>
        /// Runs a plain text query against a table-valued function with no parameters. Like
        /// GetList, it returns an empty collection rather than null when nothing comes back.
        /// </summary>
        public static ReceivingDetailCollection GetNonInventoryList()
        {
            ReceivingDetailCollection collection = new ReceivingDetailCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "SELECT * FROM syBa_fnGetNonInventoryList()";


                myCommand.Connection.Open();

                using (DbDataReader dataReader = myCommand.ExecuteReader())
                {
                    // Load data
                    if (dataReader.HasRows)
                    {
                        collection = new ReceivingDetailCollection();
                        while (dataReader.Read())
                        {
                            // Uses the reduced mapper, so only id, receiving id, receiving number,
                            // quantity, product name and unit name are filled. Every other field
                            // keeps its default.
                            collection.Add(FillNonInventoryDataRecord(dataReader));
                        }

                        dataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }
            return collection;
        }


        //for browsing purpose

        public static ReceivingDetail GetItemReceivingDetail(int receivingdetailId)
        {
            // Browse lookup by detail id through a separate procedure. Its row has the browse
            // column set (r_id, po_number, rr_number and so on), so it is mapped with
            // FillReceivingDetailDataRecord. It returns null when no row is found.
            ReceivingDetail myReceivingDetail=null;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spReceivingDetailBrowseSelectSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", receivingdetailId);
                myCommand.Connection.Open();

                using (DbDataReader myReader = myCommand.ExecuteReader())
                {
                    //Load data
                    if (myReader.Read())
                    {
                        myReceivingDetail = FillReceivingDetailDataRecord(myReader);
                    }
                    myReader.Close();
                }
                myCommand.Connection.Close();
            }
            return myReceivingDetail;
        }

        public static ReceivingDetailCollection GetReceivingDetailData(ReceivingDetailCriteria criteria)
        {
            // Follows the same empty-collection rule as GetList.
            ReceivingDetailCollection collection = new ReceivingDetailCollection();
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spReceivingDetailBrowseSearchList";
                // DateTime.MinValue marks a date as not set, and the parameter is then left off
                // the command entirely. For example, a criteria with only mEndDate set sends
                // @end_date, @for_lc and @transaction_type, but not @start_date.
                if (criteria.mStartDate != DateTime.MinValue) Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", criteria.mStartDate);
                if (criteria.mEndDate != DateTime.MinValue) Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", criteria.mEndDate);
                // The lc flag and the transaction type are always sent, whatever their values.
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@for_lc", criteria.mForLc);
                Helpers.CreateParameter(myCommand, DbType.String, "@transaction_type", criteria.mTransactionType);
                myCommand.Connection.Open();

                using (DbDataReader myReader = myCommand.ExecuteReader())
                {
                    //Load data
                    if (myReader.HasRows)
                    {
                        collection = new ReceivingDetailCollection();
                        while (myReader.Read())
                        {
                            collection.Add(FillReceivingDetailDataRecord(myReader));
                        }
                        myReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }
            return collection;
        }


        //end for browsing purpose

        public static int SelectCountForGetList(ReceivingDetailCriteria receivingCriteria)
        {
            // Calls the same search procedure as GetList with the same two ids, plus an
            // @record_count parameter. It runs with ExecuteNonQuery, so no rows are read and only
            // the count comes back.
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spReceivingDetailSearchList";

                DbParameter recordCountParameter = myCommand.CreateParameter();
                recordCountParameter.DbType = DbType.Int32;
                // The parameter is InputOutput and starts at 0, so it carries an input value when
                // the procedure runs.
                recordCountParameter.Direction = ParameterDirection.InputOutput;
                recordCountParameter.ParameterName = "@record_count";
                recordCountParameter.Value = 0;
                myCommand.Parameters.Add(recordCountParameter);

                Helpers.CreateParameter(myCommand, DbType.Int32, "@receiving_id", receivingCriteria.mReceivingId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@purchase_order_detail_id", receivingCriteria.mPurchaseOrderDetailId);

                myCommand.Connection.Open();
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();

                // Output parameter values are available once ExecuteNonQuery has returned, so
                // reading after Close works. The (int) cast needs the procedure to leave an
                // integer there; a DBNull value would throw InvalidCastException.
                return (int)myCommand.Parameters["@record_count"].Value;
            }
        }

        public static int Save(ReceivingDetail myReceivingDetail)
        {
            // Validation runs before any database work. An invalid entity throws
            // InvalidSaveOperationException and no connection is opened.
            if (!myReceivingDetail.Validate())
            {
                throw new InvalidSaveOperationException("Can't save a receiving in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }
            // Stays 0 only if an exception leaves the method, because every normal path assigns it
            // from GetBusinessBaseId.
            int id = 0;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spReceivingDetailInsertUpdateSingleItem";

                // One procedure handles both insert and update. Which one happens is decided by
                // the procedure from the parameters, including those added by SetSaveParameters.
                Helpers.CreateParameter(myCommand, DbType.Int32, "@receiving_id", myReceivingDetail.mReceivingId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@purchase_order_detail_id", myReceivingDetail.mPurchaseOrderDetailId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@product_id", myReceivingDetail.mProductId);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@quantity", myReceivingDetail.mQuantity);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@price", myReceivingDetail.mPrice);
                // mUnitName is passed as is, while product name and remarks below send "" in place
                // of null.
                Helpers.CreateParameter(myCommand, DbType.String, "@unit_name", myReceivingDetail.mUnitName);
                Helpers.CreateParameter(myCommand, DbType.String, "@product_name", myReceivingDetail.mProductName == null ? "" : myReceivingDetail.mProductName);

                // A MinValue expire date is stored as DB NULL. FillDataRecord skips a NULL
                // expire_date and leaves the field at MinValue, so an empty date survives a
                // save-and-load round trip.
                if (myReceivingDetail.mExpireDate != DateTime.MinValue) Helpers.CreateParameter(myCommand, DbType.DateTime, "@expire_date", myReceivingDetail.mExpireDate);
                else Helpers.CreateParameter(myCommand, DbType.DateTime, "@expire_date", DBNull.Value);
                // The entity's mDescription is written to @remarks, and FillDataRecord reads the
                // remarks column back into mDescription.
                Helpers.CreateParameter(myCommand, DbType.String, "@remarks", myReceivingDetail.mDescription == null ? "" : myReceivingDetail.mDescription);
                // Must come after the explicit parameters and before execution, because the
                // command is run once with the whole parameter set. GetBusinessBaseId later reads
                // the id from this same command.
                Helpers.SetSaveParameters(myCommand, myReceivingDetail);

                myCommand.Connection.Open();
                // A non-zero row count counts as success. For example, 1 leads to the id being
                // read, while 0 takes the concurrency branch.
                int result = myCommand.ExecuteNonQuery();

                // ExecuteNonQuery reports the rows the procedure affected. Zero is read as a lost
                // concurrent update and raised as DBConcurrencyException, after the connection is
                // closed.
                if (result == 0)
                {
                    myCommand.Connection.Close();
                    throw new DBConcurrencyException("Can't update receiving as it has been updated by someone else");
                }
                else
                {
                    // The id is read from the command only after at least one row was affected.
                    id = Helpers.GetBusinessBaseId(myCommand);
                }
                myCommand.Connection.Close();
            }
            return id;
        }

        /// <summary>
        /// Returns true when the procedure reports at least one affected row. An id that matches
        /// nothing gives 0 and returns false, with no exception.
        /// </summary>
        public static bool Delete(int id)
        {
            int result = 0;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spReceivingDetailDeleteSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);

                myCommand.Connection.Open();
                result = myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
            }
            return result > 0 ? true : false;
        }

        /// <summary>
        /// Maps the full detail row. Only product_name, product_code, unit_name, inventory_qty and
        /// expire_date may be NULL; those are skipped and keep their defaults. Every other column
        /// is read with a typed getter, which throws on NULL, so inventory_unit and remarks must
        /// hold values.
        /// </summary>
        private static ReceivingDetail FillDataRecord(IDataRecord myDataRecord)
        {
            ReceivingDetail myReceivingDetail = new ReceivingDetail();
            myReceivingDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myReceivingDetail.mReceivingId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("receiving_id"));
            myReceivingDetail.mPurchaseOrderDetailId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("purchase_order_detail_id"));
            myReceivingDetail.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_id"));
            myReceivingDetail.mQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("quantity"));
            // The name indexer is compared with DBNull before the typed read. GetString on a NULL
            // column would throw instead of returning null.
            if (myDataRecord["product_name"] != DBNull.Value) myReceivingDetail.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name"));
            if (myDataRecord["product_code"] != DBNull.Value) myReceivingDetail.mProductCode = myDataRecord.GetString(myDataRecord.GetOrdinal("product_code"));
            if (myDataRecord["unit_name"] != DBNull.Value) myReceivingDetail.mUnitName = myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));
            myReceivingDetail.mPrice = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("price"));
            myReceivingDetail.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount"));
            if (myDataRecord["inventory_qty"] != DBNull.Value) myReceivingDetail.mInventoryQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("inventory_qty"));
            myReceivingDetail.mInventoryUnit = myDataRecord.GetString(myDataRecord.GetOrdinal("inventory_unit"));
            if (myDataRecord["expire_date"] != DBNull.Value) myReceivingDetail.mExpireDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("expire_date"));
            myReceivingDetail.mOrderedQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("ordered_quantity"));
            myReceivingDetail.mOngoingQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("ongoing_quantity"));
            myReceivingDetail.mDescription = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            return myReceivingDetail;
        }

        //for Browse Purpose
        private static ReceivingDetail FillReceivingDetailDataRecord(IDataRecord myDataRecord)
        {
            // Maps the browse row, whose names differ from the detail row: r_id for the receiving
            // id, item_code and item_name for the product. No column is checked for NULL, so the
            // query must return a value in every one.
            ReceivingDetail myReceivingDetail = new ReceivingDetail();
            myReceivingDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myReceivingDetail.mReceivingId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("r_id"));
            myReceivingDetail.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date_posted"));
            myReceivingDetail.mPurchaseOrderNo = myDataRecord.GetString(myDataRecord.GetOrdinal("po_number"));
            myReceivingDetail.mReceivingNo = myDataRecord.GetString(myDataRecord.GetOrdinal("rr_number"));
            myReceivingDetail.mSupplierName = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier_name"));
            myReceivingDetail.mTinNo = myDataRecord.GetString(myDataRecord.GetOrdinal("tin_no"));
            myReceivingDetail.mInvoiceNo = myDataRecord.GetString(myDataRecord.GetOrdinal("invoice_no"));
            myReceivingDetail.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_id"));
            myReceivingDetail.mProductCode = myDataRecord.GetString(myDataRecord.GetOrdinal("item_code"));
            myReceivingDetail.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("item_name"));
            myReceivingDetail.mQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("quantity"));
            myReceivingDetail.mUnitName = myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));
            return myReceivingDetail;
        }
        //end
        private static ReceivingDetail FillNonInventoryDataRecord(IDataRecord myDataRecord)
        {
            // Maps a row from the non-inventory function. The receiving number comes from the
            // "number" column, and unit_name is the only column that may be NULL.
            ReceivingDetail myReceivingDetail = new ReceivingDetail();
            myReceivingDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myReceivingDetail.mReceivingId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("receiving_id"));
            myReceivingDetail.mReceivingNo = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            myReceivingDetail.mQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("quantity"));
            myReceivingDetail.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name"));
            if (myDataRecord["unit_name"] != DBNull.Value) myReceivingDetail.mUnitName = myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));
            return myReceivingDetail;
        }
    }
}

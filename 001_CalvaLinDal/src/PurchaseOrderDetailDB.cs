/*
 * Maps purchase order detail rows to and from PurchaseOrderDetail objects through stored
 * procedures, and each operation opens and closes its own connection on a command from
 * AppConfiguration.CreateCommand. GetItem and GetList send each returned row through
 * FillDataRecord. SelectCountForGetList runs the search procedure again to get a row count. Save
 * checks the entity's Validate result first, then sends every field as a parameter and returns an
 * id through Helpers.GetBusinessBaseId. Delete reports whether any row was removed.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;


using CalvaLin.BusinessEntities;
using CalvaLin.Validation;



namespace CalvaLin.Dal
{
    /// <summary>
    /// Holds no state, so every call builds its own command and connection and calls can run
    /// independently.
    /// </summary>
    public class PurchaseOrderDetailDB
    {

        /// <summary>
        /// Returns the detail whose id matches, or null when the procedure returns no row; if it
        /// returns several rows, only the first is mapped.
        /// </summary>
        public static PurchaseOrderDetail GetItem(int purchaseorderdetailId)
        {
            // Stays null unless a row is read, and that null is what callers get for a missing id.
            PurchaseOrderDetail purchaseorderdetail = null;

            // create a database command
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spPurchaseOrderDetailSelectSingleItem";

                // create parameters individually by calling the create paramter helper
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", purchaseorderdetailId);

                // The connection has to be open before ExecuteReader, which runs the procedure.
                cmd.Connection.Open();

                // get a data reader back
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    // Read advances to the first row and returns false when the result is empty,
                    // so FillDataRecord is never called without a current row.
                    if(reader.Read())
                    {
                        purchaseorderdetail = FillDataRecord(reader);
                    }
                    // close the reader
                    reader.Close();
                }

                cmd.Connection.Close();
            }
            return purchaseorderdetail;
        }
        /// <summary>
        /// Returns one PurchaseOrderDetail per row that the search procedure returns for the order
        /// id and request detail id in the criteria.
        /// </summary>
        public static PurchaseOrderDetailCollection GetList(PurchaseOrderDetailCriteria purchaseorderdetailCriteria)
        {
            // Created here and never set to null, so callers get an empty collection, not null,
            // when no rows match.
            PurchaseOrderDetailCollection purchaseorderdetailCollection = new PurchaseOrderDetailCollection();

            // create a database command
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spPurchaseOrderDetailSearchList";

                // create parameters individually by calling the create paramter helper
                Helpers.CreateParameter(cmd, DbType.Int32, "@purchase_order_id", purchaseorderdetailCriteria.mPurchaseOrderId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@purchase_request_detail_id", purchaseorderdetailCriteria.mPurchaseRequestDetailId);

                cmd.Connection.Open();

                // get a data reader back
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    // With no rows the loop is skipped and the empty collection from above is
                    // returned.
                    if (reader.HasRows)
                    {
                        purchaseorderdetailCollection = new PurchaseOrderDetailCollection();

                        // Each Read moves to the next row, and FillDataRecord maps whichever row
                        // is current, so mapping has to finish before the next Read.
                        while (reader.Read())
                        {
                            PurchaseOrderDetail purchaseorderdetail = FillDataRecord(reader);
                            purchaseorderdetailCollection.Add(purchaseorderdetail);
                        }
                        // close the reader
                        reader.Close();
                    }
                }

                cmd.Connection.Close();
            }
            return purchaseorderdetailCollection;
        }

        public static int SelectCountForGetList(PurchaseOrderDetailCriteria purchaseorderdetailCriteria)
        {
            // create a database command
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // This uses the same procedure as GetList, with the same purchase order id and
                // request line id.
                cmd.CommandText = "syBa_spPurchaseOrderDetailSearchList";
                //output variable
                DbParameter output = cmd.CreateParameter();
                output.DbType = DbType.Int32;
                // InputOutput sends the starting value of 0 and lets the procedure overwrite it
                // with the count.
                output.Direction = ParameterDirection.InputOutput;
                output.ParameterName = "@record_count";
                output.Value = 0;
                // The output parameter is added first, before the two criteria parameters; the
                // procedure is still matched by parameter name.
                cmd.Parameters.Add(output);

                //input variable
                Helpers.CreateParameter(cmd, DbType.Int32, "@purchase_order_id", purchaseorderdetailCriteria.mPurchaseOrderId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@purchase_request_detail_id", purchaseorderdetailCriteria.mPurchaseRequestDetailId);

                cmd.Connection.Open();
                // ExecuteNonQuery is enough here because only the output parameter is needed, not
                // a result set.
                cmd.ExecuteNonQuery();
                cmd.Connection.Close();

                // Output values are filled in once the command has run, so the count can still be
                // read after the connection closes.
                return (int)cmd.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Inserts or updates one detail through a single procedure and returns the id from
        /// Helpers.GetBusinessBaseId.
        /// </summary>
        public static int Save(PurchaseOrderDetail myPurchaseOrderDetail)
        {
            // The check runs before any command is created, so an invalid entity never reaches the
            // database.
            if (!myPurchaseOrderDetail.Validate())
            {
                throw new InvalidSaveOperationException("Can't save a purchaseorderdetail in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }

            int result = 0;

            // create a database command
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spPurchaseOrderDetailInsertUpdateSingleItem";

                // create parameters individually by calling the create paramter helper
                Helpers.CreateParameter(cmd, DbType.Int32, "@purchase_order_id", myPurchaseOrderDetail.mPurchaseOrderId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@purchase_request_detail_id", myPurchaseOrderDetail.mPurchaseRequestDetailId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@product_id", myPurchaseOrderDetail.mProductId);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@quantity", myPurchaseOrderDetail.mQuantity);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@price", myPurchaseOrderDetail.mPrice);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@vat_amount", myPurchaseOrderDetail.mVat);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@discount_amount", myPurchaseOrderDetail.mDiscount);
                 Helpers.CreateParameter(cmd, DbType.Decimal, "@purchasecharge_amount", myPurchaseOrderDetail.mPurchaseCharge);
                Helpers.CreateParameter(cmd, DbType.String, "@remarks", myPurchaseOrderDetail.mRemarks);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@allowance", myPurchaseOrderDetail.mAllowance);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@is_close", myPurchaseOrderDetail.mIsClose);
                // A null closed-by name is sent as DBNull, so the database gets a NULL column, not
                // a parameter with no value.
                Helpers.CreateParameter(cmd, DbType.String, "@closed_by", myPurchaseOrderDetail.mClosedBy == null ? (object)DBNull.Value : myPurchaseOrderDetail.mClosedBy);
                // A closed date that is null, or outside the range SqlDateTime can hold, is sent
                // as DBNull. For example, the default DateTime value lies before
                // SqlDateTime.MinValue, so it is stored as NULL and does not make the call fail.
                Helpers.CreateParameter(cmd, DbType.DateTime, "@closed_date", myPurchaseOrderDetail.mClosedDate == null || (myPurchaseOrderDetail.mClosedDate >= SqlDateTime.MinValue.Value && myPurchaseOrderDetail.mClosedDate <= SqlDateTime.MaxValue.Value) == false ? (object)DBNull.Value : myPurchaseOrderDetail.mClosedDate);
                // Same null-to-DBNull rule as closed-by.
                Helpers.CreateParameter(cmd, DbType.String, "@closed_remarks", myPurchaseOrderDetail.mClosedRemarks == null ? (object)DBNull.Value : myPurchaseOrderDetail.mClosedRemarks);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@net_amount_vat", myPurchaseOrderDetail.mNetAmountVat);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@net_of_discount", myPurchaseOrderDetail.mNetOfDiscount);
                Helpers.CreateParameter(cmd, DbType.Int32, "@purchasecharge_id", myPurchaseOrderDetail.mPurchaseChargeId);
                 Helpers.CreateParameter(cmd, DbType.Int32, "@purchase_request_id", myPurchaseOrderDetail.mPurchaseRequestId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@atc_code_id", myPurchaseOrderDetail.mAtcCodeId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@canvass_detail_id", myPurchaseOrderDetail.mCanvassDetailId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@canvass_detail_supplier_id", myPurchaseOrderDetail.mCanvassDetailSupplierId);
                // Adds whatever parameters the helper supplies for this entity, after all the
                // field parameters above.
                Helpers.SetSaveParameters(cmd, myPurchaseOrderDetail);

                cmd.Connection.Open();

                // The count comes from the procedure's own statements, so its meaning depends on
                // how the procedure reports affected rows.
                int totalRowsAffected = cmd.ExecuteNonQuery();
                // Zero affected rows is treated as a concurrency conflict, so the stored procedure
                // must report at least one affected row for every successful insert or update. The
                // connection is closed before the exception is raised.
                if (totalRowsAffected == 0)
                {
                    cmd.Connection.Close();
                    throw new DBConcurrencyException("Can't update purchaseorderdetail as it has been updated by someone else");
                }

                // Read only after ExecuteNonQuery, while the command still holds the values the
                // procedure returned.
                result = Helpers.GetBusinessBaseId(cmd);

                cmd.Connection.Close();
            }
            return result;
        }

        /// <summary>
        /// Returns true when the delete procedure reports at least one affected row, and false when
        /// it reports zero, for example when no row has that id.
        /// </summary>
        public static bool Delete(int id)
        {
            // Stays 0 unless the execute returns a count, so the method can only return true after
            // a successful execute.
            int result=0;

            // create a database command
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spPurchaseOrderDetailDeleteSingleItem";

                // create parameters individually by calling the create paramter helper
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", id);

                cmd.Connection.Open();

                result = cmd.ExecuteNonQuery();

                cmd.Connection.Close();
            }
            return (result > 0);
        }

        #region Private Methods

        /// <summary>
        /// Builds a fresh entity from the reader's current row. Columns read without a DBNull check
        /// must never be NULL, because the typed getters throw on NULL. Columns that are checked
        /// keep the entity's default value when NULL.
        /// </summary>
        private static PurchaseOrderDetail FillDataRecord(IDataRecord myDataRecord)
        {
            PurchaseOrderDetail myPurchaseOrderDetail = new PurchaseOrderDetail();

            // GetOrdinal looks up each column by name, so the procedures' column order does not
            // matter, but a missing column name throws.
            myPurchaseOrderDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myPurchaseOrderDetail.mPurchaseOrderId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("purchase_order_id"));
            myPurchaseOrderDetail.mPurchaseRequestDetailId = myDataRecord.GetInt32( myDataRecord.GetOrdinal("purchase_request_detail_id"));
            myPurchaseOrderDetail.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name"));
            myPurchaseOrderDetail.mProductCode = myDataRecord.GetString(myDataRecord.GetOrdinal("product_code"));
            myPurchaseOrderDetail.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_id"));
            myPurchaseOrderDetail.mQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("quantity"));
            myPurchaseOrderDetail.mPrice = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("price"));
            myPurchaseOrderDetail.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            // The indexer returns DBNull.Value for a NULL column, and that is what this check
            // compares against before GetString is called.
            if (!(myDataRecord["unit_name"] == System.DBNull.Value)) myPurchaseOrderDetail.mUnitName = myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));
            if (!(myDataRecord["currency_name"] == DBNull.Value)) myPurchaseOrderDetail.mCurrencyName = myDataRecord.GetString(myDataRecord.GetOrdinal("currency_name"));
            myPurchaseOrderDetail.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount"));
            myPurchaseOrderDetail.mAllowance = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("allowance"));
            if (!(myDataRecord["purchase_charge_name"] == System.DBNull.Value)) myPurchaseOrderDetail.mPurchaseChargeName = myDataRecord.GetString(myDataRecord.GetOrdinal("purchase_charge_name"));
            // VAT, discount and charge amounts are only copied when they are not NULL.
            if (!(myDataRecord["vat_amount"] == System.DBNull.Value)) myPurchaseOrderDetail.mVat = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("vat_amount"));
            if (!(myDataRecord["discount_amount"] == System.DBNull.Value)) myPurchaseOrderDetail.mDiscount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("discount_amount"));
            if (!(myDataRecord["purchasecharge_amount"] == System.DBNull.Value)) myPurchaseOrderDetail.mPurchaseCharge = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("purchasecharge_amount"));
            if (!(myDataRecord["total_amount"] == System.DBNull.Value)) myPurchaseOrderDetail.mTotalAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("total_amount"));
            // Fills the charge net amount from the same purchasecharge_amount column as the line
            // above, under the same NULL check.
            if (!(myDataRecord["purchasecharge_amount"] == System.DBNull.Value)) myPurchaseOrderDetail.mPurchaseChargeNetAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("purchasecharge_amount"));
            if (!(myDataRecord["is_close"] == System.DBNull.Value)) myPurchaseOrderDetail.mIsClose = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_close"));
            if (!(myDataRecord["closed_by"] == System.DBNull.Value)) myPurchaseOrderDetail.mClosedBy = myDataRecord.GetString(myDataRecord.GetOrdinal("closed_by"));
            // GetDateTime runs only for a non-NULL closed_date; otherwise the field keeps the
            // value it got when the entity was constructed.
            if (!(myDataRecord["closed_date"] == System.DBNull.Value)) myPurchaseOrderDetail.mClosedDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("closed_date"));
            if (!(myDataRecord["closed_remarks"] == System.DBNull.Value)) myPurchaseOrderDetail.mClosedRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("closed_remarks"));
            myPurchaseOrderDetail.mNetAmountVat = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("net_amount_vat"));
            myPurchaseOrderDetail.mNetOfDiscount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("net_of_discount"));
            myPurchaseOrderDetail.mPurchaseChargeId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("purchasecharge_id"));
            // rr_quantity is read without a NULL check, so it must always be present.
            myPurchaseOrderDetail.mRrQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("rr_quantity"));
            myPurchaseOrderDetail.mPurchaseRequestId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("purchase_request_id"));
            // Reads remarks a second time, giving the same value that was set above.
            myPurchaseOrderDetail.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            myPurchaseOrderDetail.mPrNo = myDataRecord.GetString(myDataRecord.GetOrdinal("pr_no"));
            myPurchaseOrderDetail.mAtcCodeId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("atc_code_id"));
            myPurchaseOrderDetail.mCanvassDetailId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("canvass_detail_id"));
            myPurchaseOrderDetail.mCanvassDetailSupplierId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("canvass_detail_supplier_id"));
            // The entity has the row's id, so a later Save works on an existing record.
            return myPurchaseOrderDetail;
        }
        #endregion
    }
}

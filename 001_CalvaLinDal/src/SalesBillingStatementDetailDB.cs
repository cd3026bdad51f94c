/*
 * Reads and writes sales billing statement detail rows through stored procedures, turning each
 * result row into a SalesBillingStatementDetail entity. Every method takes a fresh command from
 * AppConfiguration.CreateCommand, adds parameters through Helpers.CreateParameter, opens the
 * command's connection, runs it and closes the connection again before returning. GetItem and
 * GetList share FillDataRecord, so a column change in the select procedures has to be mirrored
 * there. GetList and SelectCountForGetList call the same search procedure with the same three
 * filters; the count method only reads its @record_count output. Save checks Validate first and
 * treats a zero row count as a concurrency conflict.
 */
#region

using System;
using System.Data;
using System.Data.Common;
using System.Text;
using CalvaLin.BusinessEntities;

#endregion

namespace CalvaLin.Dal
{
    public class SalesBillingStatementDetailDB
    {
        /// <summary>
        /// Looks up one detail row by id. It returns null when the reader yields no row, for
        /// example GetItem(42) when id 42 does not exist. If more than one row comes back, only the
        /// first is mapped.
        /// </summary>
        public static SalesBillingStatementDetail GetItem(int salesbillingstatementdetailId)
        {
            #region Get Item

            SalesBillingStatementDetail salesbillingstatementdetail = null;

            using (var myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesBillingStatementDetailSelectSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", salesbillingstatementdetailId);

                // The using blocks cover only the command and the reader, so the connection is
                // closed by the explicit Close call after reading.
                myCommand.Connection.Open();
                using (var myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.Read())
                    {
                        salesbillingstatementdetail = FillDataRecord(myDataReader);
                    }
                    myDataReader.Close();
                }

                myCommand.Connection.Close();
            }

            return salesbillingstatementdetail;

            #endregion
        }

        /// <summary>
        /// Runs the search procedure with the statement, product and id filters and maps each
        /// returned row in reader order. When there are no rows, it returns the collection created
        /// at the start, which is empty and never null.
        /// </summary>
        public static SalesBillingStatementDetailCollection GetList(SalesBillingStatementDetailCriteria salesbillingstatementdetailCriteria)
        {
            var salesbillingstatementdetails = new SalesBillingStatementDetailCollection();

            using (var myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesBillingStatementDetailSearchList";

                // All three filters are always sent as Int32 values taken as they are from the
                // criteria. Any handling of an unset value happens inside the procedure, not here.
                Helpers.CreateParameter(myCommand, DbType.Int32, "@salesbilling_statement_id", salesbillingstatementdetailCriteria.mSalesbillingStatementId);

                Helpers.CreateParameter(myCommand, DbType.Int32, "@product_id", salesbillingstatementdetailCriteria.mProductId);

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", salesbillingstatementdetailCriteria.mId);

                myCommand.Connection.Open();
                using (var myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        salesbillingstatementdetails = new SalesBillingStatementDetailCollection();

                        while (myDataReader.Read())
                        {
                            salesbillingstatementdetails.Add(FillDataRecord(myDataReader));
                        }
                        myDataReader.Close();
                    }
                }

                myCommand.Connection.Close();
            }

            return salesbillingstatementdetails;
        }

        public static int SelectCountForGetList(SalesBillingStatementDetailCriteria salesbillingstatementdetailCriteria)
        {
            using (var myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesBillingStatementDetailSearchList";
                var myDbRecordCount = myCommand.CreateParameter();
                myDbRecordCount.DbType = DbType.Int32;
                myDbRecordCount.Direction = ParameterDirection.InputOutput;
                myDbRecordCount.ParameterName = "@record_count";
                // The parameter is seeded with 0 because InputOutput also sends a value in. The
                // procedure's output replaces it after execution.
                myDbRecordCount.Value = 0;
                myCommand.Parameters.Add(myDbRecordCount);

                Helpers.CreateParameter(myCommand, DbType.Int32, "@salesbilling_statement_id", salesbillingstatementdetailCriteria.mSalesbillingStatementId);

                Helpers.CreateParameter(myCommand, DbType.Int32, "@product_id", salesbillingstatementdetailCriteria.mProductId);

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", salesbillingstatementdetailCriteria.mId);

                myCommand.Connection.Open();
                // Any rows the procedure selects are discarded; only the output parameter is read.
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();

                // Output values are filled in once execution completes, so reading after Close
                // works. The unboxing cast throws if the parameter holds DBNull or a non-Int32
                // value.
                return (int) (myCommand.Parameters["@record_count"]).Value;
            }
        }

        /// <summary>
        /// Inserts or updates one detail through a single procedure and returns the id read back by
        /// Helpers.GetBusinessBaseId. If the entity fails Validate, it is rejected before any
        /// database call is made.
        /// </summary>
        public static int Save(SalesBillingStatementDetail mySalesBillingStatementDetail)
        {
            #region Save

            if (!mySalesBillingStatementDetail.Validate())
            {
                throw new Validation.InvalidSaveOperationException(
                    "Can't save a salesbillingstatementdetail in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }
            int salesbillingstatementdetailId = 0;
            using (var myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesBillingStatementDetailInsertUpdateSingleItem";

                // Parameter names must match the procedure's; note that mNetAmountVat goes to
                // @net_of_vat. The amount, total and name fields that FillDataRecord reads are not
                // sent.
                Helpers.CreateParameter(myCommand, DbType.Int32, "@salesbilling_statement_id", mySalesBillingStatementDetail.mSalesbillingStatementId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@deliveryreceipts_detail_id", mySalesBillingStatementDetail.mDeliveryreceiptsDetailId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@product_id", mySalesBillingStatementDetail.mProductId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@quantity", mySalesBillingStatementDetail.mQuantity);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@price", mySalesBillingStatementDetail.mPrice);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@discount_amount", mySalesBillingStatementDetail.mDiscountAmount);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@net_of_discount", mySalesBillingStatementDetail.mNetOfDiscount);
                Helpers.CreateParameter(myCommand, DbType.String, "@remarks", mySalesBillingStatementDetail.mRemarks);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@vat", mySalesBillingStatementDetail.mVat);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@net_of_vat", mySalesBillingStatementDetail.mNetAmountVat);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@salescharge_amount", mySalesBillingStatementDetail.mSalesChargeAmount);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@salescharge_id", mySalesBillingStatementDetail.mSalesChargeId);

                // This is added after the column parameters; which extra parameters it contributes
                // for the entity is up to Helpers.
                Helpers.SetSaveParameters(myCommand, mySalesBillingStatementDetail);

                myCommand.Connection.Open();
                // A count of 0 is raised as DBConcurrencyException. Any non-zero count passes,
                // including -1, which ADO.NET returns when a procedure suppresses row counts.
                int numberOfRecordAffected = myCommand.ExecuteNonQuery();
                if (numberOfRecordAffected == 0)
                {
                    // The connection is closed before throwing, because the throw skips the Close
                    // at the end of the block.
                    myCommand.Connection.Close();
                    throw new System.Data.DBConcurrencyException(
                        "Can't update salesbillingstatementdetail as it has been updated by someone else");
                }

                // The id is read only after ExecuteNonQuery, since it comes back from the command
                // that just ran.
                salesbillingstatementdetailId = Helpers.GetBusinessBaseId(myCommand);

                myCommand.Connection.Close();
            }

            return salesbillingstatementdetailId;

            #endregion
        }        

        /// <summary>
        /// Deletes by id and reports whether the procedure affected any rows. An affected count of
        /// 1 gives true; 0 for an unknown id, or -1 when counts are suppressed, gives false.
        /// </summary>
        public static bool Delete(int id)
        {
            #region Delete

            int intNoOfRowEffected = 0;

            using (var myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesBillingStatementDetailDeleteSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);

                myCommand.Connection.Open();
                intNoOfRowEffected = myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
            }

            return intNoOfRowEffected > 0;

            #endregion
        }

        /// <summary>
        /// Maps the current reader row onto a new entity by column name. GetOrdinal throws when a
        /// column is missing from the result set. Only unit_name and currency_name are checked for
        /// DBNull, so every other column read here must be non-null in every row, or its typed
        /// getter throws.
        /// </summary>
        private static SalesBillingStatementDetail FillDataRecord(IDataRecord myDataRecord)
        {
            var mySalesBillingStatementDetail = new SalesBillingStatementDetail();

            mySalesBillingStatementDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            mySalesBillingStatementDetail.mSalesbillingStatementId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("salesbilling_statement_id"));
            mySalesBillingStatementDetail.mDeliveryreceiptsDetailId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("deliveryreceipts_detail_id"));
            mySalesBillingStatementDetail.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_id"));
            
            mySalesBillingStatementDetail.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name"));                        
            // When these columns are null, the fields keep the values the entity was constructed
            // with.
            if (myDataRecord["unit_name"] != DBNull.Value)
                mySalesBillingStatementDetail.mUnitName = myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));
            if (myDataRecord["currency_name"] != DBNull.Value)
                mySalesBillingStatementDetail.mCurrency = myDataRecord.GetString(myDataRecord.GetOrdinal("currency_name"));

            mySalesBillingStatementDetail.mQuantity = myDataRecord.GetInt32(myDataRecord.GetOrdinal("quantity"));
            mySalesBillingStatementDetail.mPrice = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("price"));
            mySalesBillingStatementDetail.mDiscountAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("discount_amount"));
            mySalesBillingStatementDetail.mNetOfDiscount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("net_of_discount"));
            mySalesBillingStatementDetail.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            mySalesBillingStatementDetail.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            mySalesBillingStatementDetail.mVat = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("vat"));
            mySalesBillingStatementDetail.mNetAmountVat = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("net_of_vat"));
            mySalesBillingStatementDetail.mSalesChargeAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("salescharge_amount"));
            mySalesBillingStatementDetail.mSalesChargeId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("salescharge_id"));

            // amount, total_amount, salescharge_name and currency_id are only read here; Save
            // never writes them, so they must be supplied by the select procedures.
            mySalesBillingStatementDetail.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount"));
            mySalesBillingStatementDetail.mTotalAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("total_amount"));
            mySalesBillingStatementDetail.mSalesChargeName = myDataRecord.GetString(myDataRecord.GetOrdinal("salescharge_name"));

            mySalesBillingStatementDetail.mCurrencyId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("currency_id"));

            return mySalesBillingStatementDetail;
        }
    }
}

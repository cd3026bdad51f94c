/*
 * Stores and reads PurchaseCreditMemoDetail line items, each tied to a credit_memo_id and a
 * purchase_order_detail_id, through single-item, search, save and delete stored procedures. Each
 * static method creates its own command, opens the attached connection, executes, and closes it
 * before returning. Rows become entities through FillDataRecord. GetList and SelectCountForGetList
 * send the same two id filters to the same search procedure, with the count adding an in-out
 * @record_count. Save checks Validate first, then writes the line and returns the id obtained from
 * the command.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;

using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
    public class PurchaseCreditMemoDetailDB
    {
        #region GetItem()

        public static PurchaseCreditMemoDetail GetItem(int purchasecreditmemodetailId)
        {
            // Remains null when no row matches, so callers must handle a null result; extra rows
            // beyond the first are ignored.
            PurchaseCreditMemoDetail myPurchaseCreditMemoDetail = null;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseCreditMemoDetailSelectSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", purchasecreditmemodetailId);
                            
                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.Read())
                    {
                        myPurchaseCreditMemoDetail = FillDataRecord(myDataReader);
                    }

                    myDataReader.Close();
                }

                myCommand.Connection.Close();
            }

            return myPurchaseCreditMemoDetail;
        }

        #endregion

        #region GetList()

        public static PurchaseCreditMemoDetailCollection GetList(PurchaseCreditMemoDetailCriteria purchasecreditmemodetailCriteria)
        {
            // An empty collection comes back when nothing matches, not null.
            PurchaseCreditMemoDetailCollection myPurchaseCreditMemoDetailCollection = new PurchaseCreditMemoDetailCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseCreditMemoDetailSearchList";
							
                // Both ids are always sent, including 0; these criteria have no skip for unset
                // values.
                Helpers.CreateParameter(myCommand, DbType.Int32, "@credit_memo_id", purchasecreditmemodetailCriteria.mCreditMemoId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@purchase_order_detail_id", purchasecreditmemodetailCriteria.mPurchaseOrderDetailId);

                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        myPurchaseCreditMemoDetailCollection = new PurchaseCreditMemoDetailCollection();

                        while (myDataReader.Read())
                        {
                            // Each row is mapped by FillDataRecord and added in the order
                            // returned.
                            myPurchaseCreditMemoDetailCollection.Add(FillDataRecord(myDataReader));
                        }

                        myDataReader.Close();
                    }
                }

                myCommand.Connection.Close();
            }

            return myPurchaseCreditMemoDetailCollection;
        }

        #endregion

        #region SelectCountForGetList()

        public static int SelectCountForGetList(PurchaseCreditMemoDetailCriteria purchasecreditmemodetailCriteria)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseCreditMemoDetailSearchList";

                // In-out count parameter seeded with 0; its value is read after execution.
                DbParameter outParam = myCommand.CreateParameter();
                outParam.DbType = DbType.Int32;
                outParam.Direction = ParameterDirection.InputOutput;
                outParam.ParameterName = "@record_count";
                outParam.Value = 0;
                myCommand.Parameters.Add(outParam);

							
                // The same two filters as GetList, so the count is taken over the same criteria.
                Helpers.CreateParameter(myCommand, DbType.Int32, "@credit_memo_id", purchasecreditmemodetailCriteria.mCreditMemoId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@purchase_order_detail_id", purchasecreditmemodetailCriteria.mPurchaseOrderDetailId);

                myCommand.Connection.Open();
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();

                // The unboxing cast needs an Int32 in the parameter; a DBNull value would throw
                // InvalidCastException.
                return (int)myCommand.Parameters["@record_count"].Value;

            }
        }

        #endregion

        #region Save()

        public static int Save(PurchaseCreditMemoDetail myPurchaseCreditMemoDetail)
        {
            // Validation comes before any database work, so an invalid line never reaches the
            // procedure.
            if(!myPurchaseCreditMemoDetail.Validate())
            {
                throw new InvalidSaveOperationException("Can't save a purchasecreditmemodetail in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }       
            
            int resultId = 0;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseCreditMemoDetailInsertUpdateSingleItem";
                                                                    
                Helpers.CreateParameter(myCommand, DbType.Int32, "@credit_memo_id", myPurchaseCreditMemoDetail.mCreditMemoId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@purchase_order_detail_id", myPurchaseCreditMemoDetail.mPurchaseOrderDetailId);
                // Quantity goes as Int32 and price comes from mUnitPrice; amount is read back in
                // FillDataRecord but is not sent here.
                Helpers.CreateParameter(myCommand, DbType.Int32, "@quantity", myPurchaseCreditMemoDetail.mQuantity);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@price", myPurchaseCreditMemoDetail.mUnitPrice);
                // A null mRemarks is replaced with DBNull.Value.ToString(), so the parameter
                // always receives a string object.
                Helpers.CreateParameter(myCommand, DbType.String, "@remarks", myPurchaseCreditMemoDetail.mRemarks ?? DBNull.Value.ToString());
                              
                // Helpers.SetSaveParameters adds its parameters from the same line after the
                // field-specific ones.
                Helpers.SetSaveParameters(myCommand, myPurchaseCreditMemoDetail);

                myCommand.Connection.Open();
                // The try/finally closes the connection on success, on the zero-rows exception,
                // and on any execute failure.
                try
                {
                int rowsAffected = myCommand.ExecuteNonQuery();

                // Zero affected rows is reported as DBConcurrencyException instead of being
                // treated as a successful save.
                if (rowsAffected == 0)
                {
                    throw new DBConcurrencyException("Can't update purchasecreditmemodetail as it has been updated by someone else");
                }

                // The id is read from the command only after a successful execute.
                resultId = Helpers.GetBusinessBaseId(myCommand);
                }
                finally
                {
                    myCommand.Connection.Close();
                }
            }

            return resultId;
        }

        #endregion

        #region Delete()

        public static bool Delete(int id)
        {
            int rowsAffected = 0;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseCreditMemoDetailDeleteSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);
                              
                myCommand.Connection.Open();
                rowsAffected = myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
            }

            // True when at least one row was removed; an unknown id yields false.
            return (rowsAffected > 0);
        }

        #endregion

        #region FillDataRecord()

        private static PurchaseCreditMemoDetail FillDataRecord(IDataRecord myDataRecord)
        {       
            PurchaseCreditMemoDetail myPurchaseCreditMemoDetail = new PurchaseCreditMemoDetail();

            // Columns are located by name, so their order is irrelevant, but each must be present;
            // all except unit_name are read without a null check.
            myPurchaseCreditMemoDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));

            myPurchaseCreditMemoDetail.mCreditMemoId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("credit_memo_id"));
            myPurchaseCreditMemoDetail.mPurchaseOrderDetailId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("purchase_order_detail_id"));
            myPurchaseCreditMemoDetail.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name"));
            myPurchaseCreditMemoDetail.mQuantity = myDataRecord.GetInt32(myDataRecord.GetOrdinal("quantity"));
            myPurchaseCreditMemoDetail.mUnitPrice = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("price"));
            // unit_name is the only null-checked column; when it is null, mUnitName keeps its
            // initial value.
            if (myDataRecord["unit_name"] != DBNull.Value) myPurchaseCreditMemoDetail.mUnitName = myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));
            myPurchaseCreditMemoDetail.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount"));
            // remarks is read with GetString directly, so the column must hold a non-null string
            // here.
            myPurchaseCreditMemoDetail.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));

            myPurchaseCreditMemoDetail.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            return myPurchaseCreditMemoDetail;
        }

        #endregion
    }
}

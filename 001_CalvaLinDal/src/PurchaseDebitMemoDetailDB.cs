/*
 * Reads, counts, saves and deletes purchase debit memo detail lines through stored procedures,
 * using a new command and connection from AppConfiguration on every call. Searches filter by the
 * debit memo id and receiving detail id held in a PurchaseDebitMemoDetailCriteria and map rows
 * with FillDataRecord. The count method runs the same search procedure only for its @record_count
 * output. Save checks the entity's Validate() before touching the database, then binds its fields,
 * passes it to Helpers.SetSaveParameters and returns the id from Helpers.GetBusinessBaseId.
 */
using System;
using System.Data;
using System.Data.Common; // for DbParameter

namespace CalvaLin.Dal
{
    public class PurchaseDebitMemoDetailDB
    {
        /// <summary>
        /// Returns null when no row matches; if several come back, only the first is mapped.
        /// </summary>
        public static CalvaLin.BusinessEntities.PurchaseDebitMemoDetail GetItem(int purchasedebitmemodetailId)
        {
            CalvaLin.BusinessEntities.PurchaseDebitMemoDetail myPurchaseDebitMemoDetail = null;

            using (System.Data.Common.DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                // set the stored procedure
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseDebitMemoDetailSelectSingleItem";

                CalvaLin.Dal.Helpers.CreateParameter(myCommand,
                                                       System.Data.DbType.Int32,
                                                       "@id",
                                                       purchasedebitmemodetailId);
                // open the connection
                myCommand.Connection.Open();

                // execute and process the results 
                using (System.Data.Common.DbDataReader myReader = myCommand.ExecuteReader())
                {
                    // A single Read is enough because one id should select at most one detail
                    // line.
                    if (myReader.Read())
                    {
                        myPurchaseDebitMemoDetail = FillDataRecord(myReader);
                    }
                    myReader.Close();
                }

                // close the connection
                myCommand.Connection.Close();
            }
            return myPurchaseDebitMemoDetail;
        }

        public static CalvaLin.BusinessEntities.PurchaseDebitMemoDetailCollection
                        GetList(CalvaLin.BusinessEntities.PurchaseDebitMemoDetailCriteria purchasedebitmemodetailCriteria)
        {
            // Returned unchanged when nothing matches, so callers receive an empty collection
            // rather than null.
            CalvaLin.BusinessEntities.PurchaseDebitMemoDetailCollection myPurchaseDebitMemoDetailCollection = new CalvaLin.BusinessEntities.PurchaseDebitMemoDetailCollection();

            using (System.Data.Common.DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                // set the stored procedure
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseDebitMemoDetailSearchList";

                // Both ids are always bound, whatever values the criteria hold. This differs from
                // the debit memo search, which leaves out unset dates.
                CalvaLin.Dal.Helpers.CreateParameter(myCommand,
                                           System.Data.DbType.Int32,
                                           "@debit_memo_id",
                                           purchasedebitmemodetailCriteria.mDebitMemoId);

                CalvaLin.Dal.Helpers.CreateParameter(myCommand,
                                            System.Data.DbType.Int32,
                                            "@receiving_detail_id",
                                            purchasedebitmemodetailCriteria.mReceivingDetailId);

                // open the connection
                myCommand.Connection.Open();

                // execute and process the results 
                using (System.Data.Common.DbDataReader myReader = myCommand.ExecuteReader())
                {
                    // The collection is rebuilt only when the reader has at least one row;
                    // otherwise the empty one created above is returned.
                    if (myReader.HasRows)
                    {
                        myPurchaseDebitMemoDetailCollection = new CalvaLin.BusinessEntities.PurchaseDebitMemoDetailCollection();

                        while (myReader.Read())
                        {
                            myPurchaseDebitMemoDetailCollection.Add(FillDataRecord(myReader));
                        }

                        myReader.Close();
                    }
                }

                // close the connection
                myCommand.Connection.Close();
            }
            return myPurchaseDebitMemoDetailCollection;
        }

        public static int SelectCountForGetList(CalvaLin.BusinessEntities.PurchaseDebitMemoDetailCriteria purchasedebitmemodetailCriteria)
        {
            using (System.Data.Common.DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                // set the stored procedure
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                // Same procedure as GetList, run with ExecuteNonQuery only to obtain the
                // @record_count output; no rows are read.
                myCommand.CommandText = "syBa_spPurchaseDebitMemoDetailSearchList";

                // Create out params
                DbParameter myCountParam = myCommand.CreateParameter();
                // The count parameter is InputOutput and starts at 0; the procedure is expected to
                // overwrite it, and the value is read back after execution.
                myCountParam.DbType = DbType.Int32;
                myCountParam.Direction = System.Data.ParameterDirection.InputOutput;
                myCountParam.ParameterName = "@record_count";
                myCountParam.Value = 0;
                myCommand.Parameters.Add(myCountParam);

                CalvaLin.Dal.Helpers.CreateParameter(myCommand,
                                                           System.Data.DbType.Int32,
                                                           "@debit_memo_id",
                                                           purchasedebitmemodetailCriteria.mDebitMemoId);

                CalvaLin.Dal.Helpers.CreateParameter(myCommand,
                                            System.Data.DbType.Int32,
                                            "@receiving_detail_id",
                                            purchasedebitmemodetailCriteria.mReceivingDetailId);

                // open the connection
                myCommand.Connection.Open();
                // Output values are available on the parameter once execution completes, even
                // after the connection is closed.
                myCommand.ExecuteNonQuery();

                // close the connection
                myCommand.Connection.Close();

                // The cast unboxes the value and throws if the procedure leaves @record_count as
                // DBNull.
                return (int)myCommand.Parameters["@record_count"].Value;
            }
        }

        public static int Save(CalvaLin.BusinessEntities.PurchaseDebitMemoDetail myPurchaseDebitMemoDetail)
        {
            // Check the business rules
            if (!myPurchaseDebitMemoDetail.Validate())
            {
                // Validation runs before any command is created, so an invalid detail raises this
                // exception without opening a connection.
                throw new CalvaLin.Validation.InvalidSaveOperationException("Can't save a purchasedebitmemodetail in an Invalid state. " +
                                                        "Make sure that IsValid() returns true " +
                                                        "before you call Save().");
            }

            // Save purchasedebitmemodetail
            int myId = 0;

            using (System.Data.Common.DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                // set the stored procedure
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseDebitMemoDetailInsertUpdateSingleItem";

                // Quantity is bound as Int32, matching the integer that FillDataRecord reads back
                // from the quantity column.
                Helpers.CreateParameter(myCommand, DbType.Int32, "@debit_memo_id", myPurchaseDebitMemoDetail.mDebitMemoId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@receiving_detail_id", myPurchaseDebitMemoDetail.mReceivingDetailId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@quantity", myPurchaseDebitMemoDetail.mQuantity);
                Helpers.CreateParameter(myCommand, DbType.String, "@remarks", myPurchaseDebitMemoDetail.mRemarks == null ? DBNull.Value.ToString() : myPurchaseDebitMemoDetail.mRemarks);

                // Adds the remaining save parameters taken from the entity, after the field
                // parameters and before the connection opens.
                CalvaLin.Dal.Helpers.SetSaveParameters(myCommand, myPurchaseDebitMemoDetail);

                // open the connection
                myCommand.Connection.Open();

                int rowsaffected;

                rowsaffected = myCommand.ExecuteNonQuery();

                // Zero affected rows is treated as a concurrent change; the connection is closed
                // and DBConcurrencyException is thrown instead of returning an id.
                if (rowsaffected == 0)
                {
                    myCommand.Connection.Close();
                    throw new System.Data.DBConcurrencyException("Can't update purchasedebitmemodetail as it has been updated by someone else");
                }

                // Taken from the executed command, so it reflects whatever the procedure set
                // during this save.
                myId = CalvaLin.Dal.Helpers.GetBusinessBaseId(myCommand);

                // close the connection
                myCommand.Connection.Close();
            }
            return myId;
        }

        /// <summary>
        /// Returns whether the procedure reported at least one affected row; for example, 1 gives
        /// true and 0 gives false.
        /// </summary>
        public static bool Delete(int id)
        {
            // Delete purchasedebitmemodetail
            int myRowsAffected = 0;

            using (System.Data.Common.DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                // set the stored procedure
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseDebitMemoDetailDeleteSingleItem";

                CalvaLin.Dal.Helpers.CreateParameter(myCommand,
                                                           System.Data.DbType.Int32,
                                                           "@id",
                                                                id);

                myCommand.Connection.Open();
                myRowsAffected = myCommand.ExecuteNonQuery();

                myCommand.Connection.Close();
            }

            return myRowsAffected > 0;
        }

        /// <summary>
        /// Maps one detail row, where only unit_name may be NULL; without a value, mUnitName keeps
        /// the entity's default. The price column is stored in mUnitPrice, and product code and
        /// name, amount, remarks and disable must all be present and non-null, or the typed getter
        /// throws.
        /// </summary>
        private static CalvaLin.BusinessEntities.PurchaseDebitMemoDetail FillDataRecord(System.Data.IDataRecord myDataRecord)
        {
            CalvaLin.BusinessEntities.PurchaseDebitMemoDetail myPurchaseDebitMemoDetail = new CalvaLin.BusinessEntities.PurchaseDebitMemoDetail();

            myPurchaseDebitMemoDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myPurchaseDebitMemoDetail.mDebitMemoId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("debit_memo_id"));
            myPurchaseDebitMemoDetail.mReceivingDetailId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("receiving_detail_id"));
            myPurchaseDebitMemoDetail.mProductCode = myDataRecord.GetString(myDataRecord.GetOrdinal("product_code"));
            myPurchaseDebitMemoDetail.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name"));
            myPurchaseDebitMemoDetail.mQuantity = myDataRecord.GetInt32(myDataRecord.GetOrdinal("quantity"));
            myPurchaseDebitMemoDetail.mUnitPrice = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("price"));
            // The name indexer yields DBNull.Value for a NULL column, so this check keeps
            // GetString from throwing when a line has no unit.
            if (myDataRecord["unit_name"] != DBNull.Value)
                myPurchaseDebitMemoDetail.mUnitName = myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));
            myPurchaseDebitMemoDetail.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount"));
            // Read without a null check, so a row with NULL remarks makes GetString throw.
            myPurchaseDebitMemoDetail.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            myPurchaseDebitMemoDetail.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            

            return myPurchaseDebitMemoDetail;
        }
        
    } // end class PurchaseDebitMemoDetailDB
    
}

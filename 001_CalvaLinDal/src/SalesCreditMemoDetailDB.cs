/*
 * Reads and writes sales credit memo detail rows through stored procedures, each call on its own
 * DbCommand from AppConfiguration.CreateCommand. Every method opens the command's connection, runs
 * one procedure and closes the connection again, and no state is kept between calls. Reads hand
 * each row to FillDataRecord, which maps columns by name onto a new entity. Writes send the
 * entity's fields as parameters and reject a save that touched no row. In both directions the
 * detail is tied to its memo through the sales_debit_memo_id column.
 */
using System;
using System.Data;
using System.Data.Common;

namespace CalvaLin.Dal
{
    /// <summary>
    /// Holds only static methods and no fields, so calls share nothing but whatever
    /// AppConfiguration.CreateCommand hands out.
    /// </summary>
    public class SalesCreditMemoDetailDB
    {
        #region "Methods"
        /// <summary>
        /// Returns null when the procedure yields no row. When it yields several, only the first is
        /// read and mapped.
        /// </summary>
        public static BusinessEntities.SalesCreditMemoDetail GetItem(int salescreditmemodetailId)
        {
            BusinessEntities.SalesCreditMemoDetail mySalesCreditMemoDetail = null;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesCreditMemoDetailSelectSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", salescreditmemodetailId);

                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.Read())
                    {
                        mySalesCreditMemoDetail = FillDataRecord(myDataReader);
                    }
                    myDataReader.Close();
                }
                myCommand.Connection.Close();
            }

            return mySalesCreditMemoDetail;
        }

        /// <summary>
        /// Sends the memo's id as @sales_debit_memo_id, as Save does, so only its lines are listed.
        /// The result is never null: an empty collection comes back when there are no rows.
        /// </summary>
        public static BusinessEntities.SalesCreditMemoDetailCollection GetList(BusinessEntities.SalesCreditMemoDetailCriteria salescreditmemodetailCriteria)
        {
            BusinessEntities.SalesCreditMemoDetailCollection mySalesCreditMemoDetails = new BusinessEntities.SalesCreditMemoDetailCollection();
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesCreditMemoDetailSearchList";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@sales_debit_memo_id", salescreditmemodetailCriteria.mSalesCreditMemoId);

                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        mySalesCreditMemoDetails = new BusinessEntities.SalesCreditMemoDetailCollection();
                        while (myDataReader.Read())
                        {
                            mySalesCreditMemoDetails.Add(FillDataRecord(myDataReader));
                        }
                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return mySalesCreditMemoDetails;
        }

        public static int SelectCountForGetList(BusinessEntities.SalesCreditMemoDetail salescreditmemodetailCriteria)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesCreditMemoDetailSearchList";

                DbParameter myParameter = myCommand.CreateParameter();
                myParameter.DbType = DbType.Int32;
                myParameter.Direction = ParameterDirection.InputOutput;
                myParameter.ParameterName = "@record_count";
                // An InputOutput parameter sends a value in as well as out, so it is seeded with 0
                // before the call.
                myParameter.Value = 0;

                myCommand.Parameters.Add(myParameter);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@sales_debit_memo_id", salescreditmemodetailCriteria.mSalesCreditMemoId);

                myCommand.Connection.Open();
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();

                // Read once ExecuteNonQuery has finished, and unboxed straight to int, so any
                // value that is not a boxed Int32, such as DBNull, throws here.
                return (int)myCommand.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// One procedure serves both insert and update. This method adds the detail's own columns
        /// and then passes the whole entity to Helpers.SetSaveParameters for the remaining
        /// parameters. The result is the id taken from Helpers.GetBusinessBaseId after a successful
        /// execute.
        /// </summary>
        public static int Save(BusinessEntities.SalesCreditMemoDetail mySalesCreditMemoDetail)
        {
            int myReturn = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesCreditMemoDetailInsertUpdateSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@sales_debit_memo_id", mySalesCreditMemoDetail.mSalesCreditMemoId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@service_invoice_id", mySalesCreditMemoDetail.mServiceInvoiceId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@service_invoice_detail_id", mySalesCreditMemoDetail.mServiceInvoiceDetailId);
                // Quantity and the three money values go in as Decimal. The remaining ids go in as
                // Int32, matching how FillDataRecord reads them back.
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@quantity", mySalesCreditMemoDetail.mQuantity);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@unit_id", mySalesCreditMemoDetail.mUnitId);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@billed_at", mySalesCreditMemoDetail.mBilledAt);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@should_be", mySalesCreditMemoDetail.mShouldBe);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@amount", mySalesCreditMemoDetail.mAmount);
                
                
                Helpers.SetSaveParameters(myCommand, mySalesCreditMemoDetail);

                myCommand.Connection.Open();
                int myRowsAffected = myCommand.ExecuteNonQuery();

                // Zero affected rows is treated as a lost concurrent update. The connection is
                // closed before the exception leaves, and no id is returned.
                if (myRowsAffected == 0)
                {
                    myCommand.Connection.Close();
                    throw new System.Data.DBConcurrencyException("Can't update salescreditmemodetail as it has been updated by someone else");
                }

                // Taken from the command after execution, so it must follow ExecuteNonQuery.
                myReturn = Helpers.GetBusinessBaseId(myCommand);
                myCommand.Connection.Close();
            }

            return myReturn;
        }

        /// <summary>
        /// Returns true when the procedure reports at least one affected row. Zero affected rows
        /// gives false rather than an exception.
        /// </summary>
        public static bool Delete(int id)
        {
            int myReturn = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesCreditMemoDetailDeleteSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);

                myCommand.Connection.Open();
                myReturn = myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
            }
            return myReturn > 0;
        }

        /// <summary>
        /// Columns are located by name with GetOrdinal, so their order in the result set does not
        /// matter, but every named column must be present. None of them is checked for DBNull
        /// before its typed getter is called.
        /// </summary>
        private static BusinessEntities.SalesCreditMemoDetail FillDataRecord(IDataRecord myDataRecord)
        {
            BusinessEntities.SalesCreditMemoDetail mySalesCreditMemoDetail = new BusinessEntities.SalesCreditMemoDetail();
            // The row id is read here, but Save adds no @id of its own, so how the id reaches the
            // database on update is up to Helpers.SetSaveParameters.
            mySalesCreditMemoDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            mySalesCreditMemoDetail.mSalesCreditMemoId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("sales_debit_memo_id"));
            mySalesCreditMemoDetail.mServiceInvoiceId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("service_invoice_id"));
            mySalesCreditMemoDetail.mServiceInvoiceDetailId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("service_invoice_detail_id"));
            mySalesCreditMemoDetail.mQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("quantity"));
            mySalesCreditMemoDetail.mUnitId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("unit_id"));
            mySalesCreditMemoDetail.mBilledAt = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("billed_at"));
            mySalesCreditMemoDetail.mShouldBe = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("should_be"));
            mySalesCreditMemoDetail.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount"));
            
            mySalesCreditMemoDetail.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            return mySalesCreditMemoDetail;
        }
        #endregion
    }
}

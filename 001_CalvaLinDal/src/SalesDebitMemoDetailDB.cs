/*
 * Reads and writes sales debit memo detail rows through stored procedures, each call on its own
 * DbCommand from AppConfiguration.CreateCommand. Every method opens the connection, runs one
 * procedure and closes it again, keeping no state between calls. Reads pass each row to
 * FillDataRecord, which maps columns by name onto a new entity. Writes send entity fields as
 * parameters and treat a save that affected no row as a concurrency failure. A detail is tied to
 * its memo by mSalesDebitMemoId, sent and read as sales_debit_memo_id.
 */
using System;
using System.Data;
using System.Data.Common;

namespace CalvaLin.Dal
{
    /// <summary>
    /// Only static methods and no fields, so nothing is shared between calls except what
    /// AppConfiguration.CreateCommand provides.
    /// </summary>
    public class SalesDebitMemoDetailDB
    {
        #region "Methods"
        /// <summary>
        /// Returns null when the procedure yields no row; when several come back, only the first is
        /// mapped.
        /// </summary>
        public static BusinessEntities.SalesDebitMemoDetail GetItem(int salesdebitmemodetailId)
        {
            BusinessEntities.SalesDebitMemoDetail mySalesDebitMemoDetail = null;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesDebitMemoDetailSelectSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", salesdebitmemodetailId);

                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.Read())
                    {
                        mySalesDebitMemoDetail = FillDataRecord(myDataReader);
                    }
                    myDataReader.Close();
                }
                myCommand.Connection.Close();
            }

            return mySalesDebitMemoDetail;
        }

        /// <summary>
        /// Sends the memo's id, so only its lines are listed. An empty result is an empty
        /// collection, never null.
        /// </summary>
        public static BusinessEntities.SalesDebitMemoDetailCollection GetList(BusinessEntities.SalesDebitMemoDetailCriteria salesdebitmemodetailCriteria)
        {
            BusinessEntities.SalesDebitMemoDetailCollection mySalesDebitMemoDetails = new BusinessEntities.SalesDebitMemoDetailCollection();
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesDebitMemoDetailSearchList";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@sales_debit_memo_id", salesdebitmemodetailCriteria.mSalesDebitMemoId);

                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        mySalesDebitMemoDetails = new BusinessEntities.SalesDebitMemoDetailCollection();
                        while (myDataReader.Read())
                        {
                            mySalesDebitMemoDetails.Add(FillDataRecord(myDataReader));
                        }
                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return mySalesDebitMemoDetails;
        }

        public static int SelectCountForGetList(BusinessEntities.SalesDebitMemoDetail salesdebitmemodetailCriteria)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesDebitMemoDetailSearchList";

                DbParameter myParameter = myCommand.CreateParameter();
                myParameter.DbType = DbType.Int32;
                myParameter.Direction = ParameterDirection.InputOutput;
                myParameter.ParameterName = "@record_count";
                myParameter.Value = 0;

                myCommand.Parameters.Add(myParameter);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@sales_debit_memo_id", salesdebitmemodetailCriteria.mSalesDebitMemoId);

                myCommand.Connection.Open();
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();

                return (int)myCommand.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// One procedure serves both insert and update. The detail's columns are added here, the
        /// rest of the parameters come from Helpers.SetSaveParameters, and the id from
        /// Helpers.GetBusinessBaseId is returned after a successful execute.
        /// </summary>
        public static int Save(BusinessEntities.SalesDebitMemoDetail mySalesDebitMemoDetail)
        {
            int myReturn = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesDebitMemoDetailInsertUpdateSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@sales_debit_memo_id", mySalesDebitMemoDetail.mSalesDebitMemoId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@service_invoice_id", mySalesDebitMemoDetail.mServiceInvoiceId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@service_invoice_detail_id", mySalesDebitMemoDetail.mServiceInvoiceDetailId);
                // Quantity and the three money values are Decimal, and the ids are Int32, the same
                // types FillDataRecord uses when reading them back.
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@quantity", mySalesDebitMemoDetail.mQuantity);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@unit_id", mySalesDebitMemoDetail.mUnitId);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@billed_at", mySalesDebitMemoDetail.mBilledAt);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@should_be", mySalesDebitMemoDetail.mShouldBe);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@amount", mySalesDebitMemoDetail.mAmount);
                
                
                Helpers.SetSaveParameters(myCommand, mySalesDebitMemoDetail);

                myCommand.Connection.Open();
                int myRowsAffected = myCommand.ExecuteNonQuery();

                // No affected row is treated as a lost concurrent update. The connection is closed
                // before the exception is thrown, and no id is returned.
                if (myRowsAffected == 0)
                {
                    myCommand.Connection.Close();
                    throw new System.Data.DBConcurrencyException("Can't update salesdebitmemodetail as it has been updated by someone else");
                }

                // Taken from the command after execution, so it must follow ExecuteNonQuery.
                myReturn = Helpers.GetBusinessBaseId(myCommand);
                myCommand.Connection.Close();
            }

            return myReturn;
        }

        /// <summary>
        /// True when the procedure reports at least one affected row. Zero affected rows returns
        /// false rather than throwing.
        /// </summary>
        public static bool Delete(int id)
        {
            int myReturn = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSalesDebitMemoDetailDeleteSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);

                myCommand.Connection.Open();
                myReturn = myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
            }
            return myReturn > 0;
        }

        /// <summary>
        /// Each column is located by name with GetOrdinal, so result-set order does not matter, but
        /// every named column must be present. None is checked for DBNull before its typed getter
        /// runs.
        /// </summary>
        private static BusinessEntities.SalesDebitMemoDetail FillDataRecord(IDataRecord myDataRecord)
        {
            BusinessEntities.SalesDebitMemoDetail mySalesDebitMemoDetail = new BusinessEntities.SalesDebitMemoDetail();
            mySalesDebitMemoDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            mySalesDebitMemoDetail.mSalesDebitMemoId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("sales_debit_memo_id"));
            mySalesDebitMemoDetail.mServiceInvoiceId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("service_invoice_id"));
            mySalesDebitMemoDetail.mServiceInvoiceDetailId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("service_invoice_detail_id"));
            mySalesDebitMemoDetail.mQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("quantity"));
            mySalesDebitMemoDetail.mUnitId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("unit_id"));
            mySalesDebitMemoDetail.mBilledAt = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("billed_at"));
            mySalesDebitMemoDetail.mShouldBe = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("should_be"));
            mySalesDebitMemoDetail.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount"));
            
            mySalesDebitMemoDetail.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            return mySalesDebitMemoDetail;
        }
        #endregion
    }
}

/*
 * Reads the sales journal for a date range in two shapes. GetList runs one stored procedure and
 * maps each row into a SalesJournal object through FillDataRecord. GetSalesJournalData runs a
 * second, pivoting procedure and loads its result straight into a DataTable. Both build their
 * command from AppConfiguration, bind the same two date parameters and keep no state between
 * calls.
 */
using System;
using System.Data;
using System.Data.Common;

using System.Collections.Generic;
using CalvaLin.BusinessEntities;

namespace CalvaLin.Dal
{
    public static class SalesJournalDB
    {
        #region Methods

        /// <summary>
        /// Rows are added in the order the reader returns them, and an empty result yields an empty
        /// list, never null.
        /// </summary>
        public static List<SalesJournal> GetList(DateTime startDate, DateTime endDate)
        {
            List<SalesJournal> list = new List<SalesJournal>();
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                // The connection is opened first and then handed to the inner using, so it is
                // disposed when that block ends, even if the reader throws.
                cmd.Connection.Open();
                using (DbConnection conn = cmd.Connection)
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "dbo.usp_GetSalesJournal";
                    Helpers.CreateParameter(cmd, DbType.DateTime, "@start_date", startDate);
                    Helpers.CreateParameter(cmd, DbType.DateTime, "@end_date", endDate);
                   
                    using (DbDataReader dataReader = cmd.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            SalesJournal sj = FillDataRecord(dataReader);
                            list.Add(sj);
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Nothing is mapped by name here, unlike in GetList. DataAdapter.Fill creates one
        /// DataTable column for each column the procedure returns, so callers must look columns up
        /// by the names the procedure produces.
        /// </summary>
        public static DataTable GetSalesJournalData(DateTime startDate, DateTime endDate)
        {
            DataTable dt = new DataTable();
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.Connection.Open();
                using (DbConnection conn = cmd.Connection)
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "syBa_spPIVOTSalesJournal";
                    Helpers.CreateParameter(cmd, DbType.DateTime, "@start_date", startDate);
                    Helpers.CreateParameter(cmd, DbType.DateTime, "@end_date", endDate);

                    // The adapter is created around the command already configured above, so Fill
                    // executes that procedure with those two parameters.
                    using (DbDataAdapter dataAdapter = AppConfiguration.CreateDataAdapter(cmd))
                    {
                        dataAdapter.Fill(dt);
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// Every column is read without a DBNull check, so a null in any of these columns throws
        /// an exception; the procedure has to return non-null values or the read has to be
        /// guarded.
        /// </summary>
        private static SalesJournal FillDataRecord(IDataRecord myDataRecord)
        {
            SalesJournal sj = new SalesJournal();
            sj.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            sj.mCustomerTin = myDataRecord.GetString(myDataRecord.GetOrdinal("tin_no"));
            sj.mCustomerName = myDataRecord.GetString(myDataRecord.GetOrdinal("customer_name"));
            sj.mAddress = myDataRecord.GetString(myDataRecord.GetOrdinal("address"));
            sj.mDescription = myDataRecord.GetString(myDataRecord.GetOrdinal("description"));
            sj.mRefNo = myDataRecord.GetString(myDataRecord.GetOrdinal("ref_no"));
            sj.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount"));
            sj.mDiscount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("discount"));
            sj.mVat = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("vat"));
            sj.mNetSales = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("net_sales"));
            return sj;
        }

        #endregion
    }
}

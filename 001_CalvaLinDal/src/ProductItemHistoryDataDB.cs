/*
 * Reads several purchasing and inventory history lists from the database and turns each row into a
 * ProductItemHistoryData. Every public GetList method follows one pattern: get a command from
 * AppConfiguration.CreateCommand, name a stored procedure or build SQL text, add parameters from
 * the criteria, open the connection, map each row through the matching private FillData method,
 * then close. All mappers fill the same entity type but read different column sets, so a field
 * such as mName, mRequested or mOnGoing means different things depending on which list produced
 * it. The methods share no state, and each opens and closes its own connection, so they may be
 * called in any order.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using CalvaLin.BusinessEntities;
using CalvaLin.BusinessEntities.Collection;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
    /// <summary>
    /// Static-only data access for the history lists; nothing is held between calls.
    /// </summary>
    public class ProductItemHistoryDataDB
    {
        #region Private methods

        /// <summary>
        /// Maps one goods-in-transit row. Only unit may be NULL, and it becomes null in mUnit. The
        /// other columns are read with typed getters, so they must be non-NULL and of the expected
        /// type in every row or the read throws. mOnGoing takes git_quantity here.
        /// </summary>
        static ProductItemHistoryData FillDataGoodsIntransit(IDataRecord myDataRecord)
        {
            ProductItemHistoryData myProductItemHistory = new ProductItemHistoryData();

            myProductItemHistory.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            myProductItemHistory.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            myProductItemHistory.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            // quantity, git_quantity and received_quantity are read with GetDecimal, which does
            // not convert, so the procedure must return them as decimal columns.
            myProductItemHistory.mQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("quantity"));
            myProductItemHistory.mOnGoing = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("git_quantity"));
            myProductItemHistory.mReceivedQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("received_quantity"));
            myProductItemHistory.mUnit = myDataRecord.IsDBNull(myDataRecord.GetOrdinal("unit")) ? null : myDataRecord.GetString(myDataRecord.GetOrdinal("unit"));

            return myProductItemHistory;
        }

        /// <summary>
        /// Maps one issuance row. The date comes from date_issued, and the unit text comes from
        /// unit_name, with NULL becoming null. No on-going or received quantity is set, so those
        /// fields keep their defaults.
        /// </summary>
        static ProductItemHistoryData FillDataIssuanceHistory(IDataRecord myDataRecord)
        {
            ProductItemHistoryData myProductItemHistory = new ProductItemHistoryData();

            myProductItemHistory.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date_issued"));
            myProductItemHistory.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            myProductItemHistory.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            myProductItemHistory.mQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("quantity"));
            myProductItemHistory.mUnit = myDataRecord.IsDBNull(myDataRecord.GetOrdinal("unit_name")) ? null : myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));

            return myProductItemHistory;
        }

        /// <summary>
        /// Maps one purchase-history row. price is read with GetString into mUnitPriceWithCurrency,
        /// so the procedure must return it already formatted as text, because a numeric column
        /// would make GetString throw. description has no NULL check.
        /// </summary>
        static ProductItemHistoryData FillDataPurchaseItemHistory(IDataRecord myDataRecord)
        {
            ProductItemHistoryData myProductItemHistory = new ProductItemHistoryData();

            myProductItemHistory.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            myProductItemHistory.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            myProductItemHistory.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            myProductItemHistory.mDescription = myDataRecord.GetString(myDataRecord.GetOrdinal("description"));
            myProductItemHistory.mUnitPriceWithCurrency = myDataRecord.GetString(myDataRecord.GetOrdinal("price"));
            
            return myProductItemHistory;
        }

        /// <summary>
        /// Maps one transaction-viewer row. Only requested_by_name tolerates NULL, and it becomes
        /// string.Empty rather than null. mQty comes from request, mProductName from product_name,
        /// and mName holds checked_by_name, so callers read the checker through mName.
        /// </summary>
        static ProductItemHistoryData FillDataTransactionViewer(IDataRecord myDataRecord)
        {
            ProductItemHistoryData myProductItemHistory = new ProductItemHistoryData();

            myProductItemHistory.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            myProductItemHistory.mDateRequired = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date_required"));
            myProductItemHistory.mRequestedByName = myDataRecord.IsDBNull(myDataRecord.GetOrdinal("requested_by_name")) ? string.Empty : myDataRecord.GetString(myDataRecord.GetOrdinal("requested_by_name"));
            myProductItemHistory.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            myProductItemHistory.mProductCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            myProductItemHistory.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name"));
            myProductItemHistory.mQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("request"));
            myProductItemHistory.mOnGoing = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("on_going"));
            myProductItemHistory.mUnit = myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));
            myProductItemHistory.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("checked_by_name"));

            return myProductItemHistory;
        }

        /// <summary>
        /// Maps one status row into the three stage quantities pr_qty, po_qty and rr_qty, plus
        /// payment_terms. mProductName is taken from the name column. No date, number or id is set.
        /// </summary>
        static ProductItemHistoryData FillDataPurchasingTransactionStatus(IDataRecord myDataRecord)
        {
            ProductItemHistoryData myProductItemHistory = new ProductItemHistoryData();

            myProductItemHistory.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            myProductItemHistory.mPRQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("pr_qty"));
            myProductItemHistory.mPOQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("po_qty"));
            myProductItemHistory.mRRQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("rr_qty"));
            myProductItemHistory.mPaymentTerms = myDataRecord.GetString(myDataRecord.GetOrdinal("payment_terms"));

            return myProductItemHistory;
        }

        /// <summary>
        /// Maps one close-PR row. mRequested is read from rsm, mOrdered from requested, and mName
        /// holds closed_by. closed_remarks and closed_by are read with GetString, so the procedure
        /// must return non-NULL values for them even on rows that are still open.
        /// </summary>
        static ProductItemHistoryData FillDataClosePR(IDataRecord myDataRecord)
        {
            ProductItemHistoryData myProductItemHistory = new ProductItemHistoryData();

            myProductItemHistory.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myProductItemHistory.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            myProductItemHistory.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            myProductItemHistory.mDescription = myDataRecord.GetString(myDataRecord.GetOrdinal("description"));
            myProductItemHistory.mRequested = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("rsm"));
            myProductItemHistory.mOrdered = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("requested"));
            myProductItemHistory.mOnGoing = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("on_going"));
            myProductItemHistory.mUnit = myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));
            myProductItemHistory.mIsClose = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_close"));
            myProductItemHistory.mClosedRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("closed_remarks"));
            myProductItemHistory.mApprovedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("approved_by_id"));
            myProductItemHistory.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("closed_by"));

            return myProductItemHistory;
        }

        /// <summary>
        /// Same shape as FillDataClosePR, except that mRequested takes the received column,
        /// mOrdered takes the ordered column, and no date is read.
        /// </summary>
        static ProductItemHistoryData FillDataClosePO(IDataRecord myDataRecord)
        {
            ProductItemHistoryData myProductItemHistory = new ProductItemHistoryData();

            myProductItemHistory.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myProductItemHistory.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            myProductItemHistory.mDescription = myDataRecord.GetString(myDataRecord.GetOrdinal("description"));
            myProductItemHistory.mRequested = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("received"));
            myProductItemHistory.mOrdered = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("ordered"));
            myProductItemHistory.mOnGoing = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("on_going"));
            myProductItemHistory.mUnit = myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));
            myProductItemHistory.mIsClose = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_close"));
            myProductItemHistory.mClosedRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("closed_remarks"));
            myProductItemHistory.mApprovedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("approved_by_id"));
            myProductItemHistory.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("closed_by"));

            return myProductItemHistory;
        }

        /// <summary>
        /// Maps one print-detail row produced by the query in GetListCancelPO. mDate is the print
        /// time, mName is printed_by, and mStatus is the label computed by that query's CASE
        /// expression.
        /// </summary>
        static ProductItemHistoryData FillDataCancelPO(IDataRecord myDataRecord)
        {
            ProductItemHistoryData myProductItemHistory = new ProductItemHistoryData();

            myProductItemHistory.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myProductItemHistory.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            myProductItemHistory.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("datetime_printed"));
            myProductItemHistory.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("printed_by"));
            myProductItemHistory.mStatus = myDataRecord.GetString(myDataRecord.GetOrdinal("status"));

            return myProductItemHistory;
        }

        #endregion

        /// <summary>
        /// Returns goods-in-transit rows for criteria.mId. The result is never null: it starts as
        /// an empty collection and is replaced only when rows exist, so a read with no rows gives
        /// an empty list.
        /// </summary>
        public static ProductItemHistoryDataCollection GetListGoodsIntransit(ProductItemHistoryDataCriteria criteria)
        {
            ProductItemHistoryDataCollection myProductCollection = new ProductItemHistoryDataCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_GoodsIntransitSearchList";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", criteria.mId);

                // CreateCommand must hand back a command that already has a Connection attached,
                // since that connection is opened here directly.
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    // When HasRows is false, the loop is skipped and the initial empty collection
                    // is returned.
                    if (myDataReader.HasRows)
                    {
                        myProductCollection = new ProductItemHistoryDataCollection();
                        while (myDataReader.Read())
                        {
                            myProductCollection.Add(FillDataGoodsIntransit(myDataReader));
                        }
                        // This Close sits inside the HasRows branch. When there are no rows, the
                        // using block still disposes the reader.
                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return myProductCollection;
        }

        /// <summary>
        /// Returns issuance rows for criteria.mId. It uses the same open-read-close pattern as
        /// GetListGoodsIntransit and also returns an empty list, not null, when there are no rows.
        /// </summary>
        public static ProductItemHistoryDataCollection GetListIssuanceHistory(ProductItemHistoryDataCriteria criteria)
        {
            ProductItemHistoryDataCollection myProductCollection = new ProductItemHistoryDataCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_IssuanceHistorySearchList";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", criteria.mId);

                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        myProductCollection = new ProductItemHistoryDataCollection();
                        while (myDataReader.Read())
                        {
                            myProductCollection.Add(FillDataIssuanceHistory(myDataReader));
                        }
                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return myProductCollection;
        }

        /// <summary>
        /// No parameter is added to this command, so the rows returned depend only on the stored
        /// procedure. Every returned row is mapped by FillDataPurchaseItemHistory.
        /// </summary>
        public static ProductItemHistoryDataCollection GetListPurchaseItemHistory(ProductItemHistoryDataCriteria criteria)
        {
            ProductItemHistoryDataCollection myProductCollection = new ProductItemHistoryDataCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_PurchaseItemHistorySearchList";
            
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        myProductCollection = new ProductItemHistoryDataCollection();
                        while (myDataReader.Read())
                        {
                            myProductCollection.Add(FillDataPurchaseItemHistory(myDataReader));
                        }
                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return myProductCollection;
        }

        public static ProductItemHistoryDataCollection GetListTransactionViewer(ProductItemHistoryDataCriteria criteria)
        {
            ProductItemHistoryDataCollection myProductCollection = new ProductItemHistoryDataCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_TransactionViewerSearchList";

                // Sends criteria.ApprovedById as @approvedById. It is sent even when its value is
                // 0.
                Helpers.CreateParameter(myCommand, DbType.Int32, "@approvedById", criteria.ApprovedById);
            
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        myProductCollection = new ProductItemHistoryDataCollection();
                        while (myDataReader.Read())
                        {
                            myProductCollection.Add(FillDataTransactionViewer(myDataReader));
                        }
                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return myProductCollection;
        }

        /// <summary>
        /// Calls the status procedure without parameters and maps each row to its stage quantities
        /// and payment terms.
        /// </summary>
        public static ProductItemHistoryDataCollection GetListPurchasingTransactionStatus(ProductItemHistoryDataCriteria criteria)
        {
            ProductItemHistoryDataCollection myProductCollection = new ProductItemHistoryDataCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_PurchasingTransactionStatusSearchList";
            
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        myProductCollection = new ProductItemHistoryDataCollection();
                        while (myDataReader.Read())
                        {
                            myProductCollection.Add(FillDataPurchasingTransactionStatus(myDataReader));
                        }
                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return myProductCollection;
        }

        public static ProductItemHistoryDataCollection GetListClosePR(ProductItemHistoryDataCriteria criteria)
        {
            ProductItemHistoryDataCollection myProductCollection = new ProductItemHistoryDataCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_ClosePRSearchList";

                Helpers.CreateParameter(myCommand, DbType.Boolean, "@isClose", criteria.isClose);
                // DateTime.MinValue, the default of an unset DateTime, means no bound, so the
                // parameter is left off the command entirely. For example, a criteria with only
                // mEndDate set sends @isClose and @end_date but no @start_date.
                if (criteria.mStartDate != DateTime.MinValue) Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", criteria.mStartDate);
                if (criteria.mEndDate != DateTime.MinValue) Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", criteria.mEndDate);
            
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        myProductCollection = new ProductItemHistoryDataCollection();
                        while (myDataReader.Read())
                        {
                            myProductCollection.Add(FillDataClosePR(myDataReader));
                        }
                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return myProductCollection;
        }

        /// <summary>
        /// Lists purchase orders with the same filter rules as GetListClosePR, using the close-PO
        /// procedure, and maps rows with FillDataClosePO.
        /// </summary>
        public static ProductItemHistoryDataCollection GetListClosePO(ProductItemHistoryDataCriteria criteria)
        {
            ProductItemHistoryDataCollection myProductCollection = new ProductItemHistoryDataCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_ClosePOSearchList";

                Helpers.CreateParameter(myCommand, DbType.Boolean, "@isClose", criteria.isClose);
                if (criteria.mStartDate != DateTime.MinValue) Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", criteria.mStartDate);
                if (criteria.mEndDate != DateTime.MinValue) Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", criteria.mEndDate);
            
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        myProductCollection = new ProductItemHistoryDataCollection();
                        while (myDataReader.Read())
                        {
                            myProductCollection.Add(FillDataClosePO(myDataReader));
                        }
                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return myProductCollection;
        }

        /// <summary>
        /// Uses SQL text instead of a stored procedure. It lists purchase-order print records
        /// joined to their order and keeps only orders whose disable flag is 0. The returned status
        /// is computed in the query, not read from a column.
        /// </summary>
        public static ProductItemHistoryDataCollection GetListCancelPO(ProductItemHistoryDataCriteria criteria)
        {
            ProductItemHistoryDataCollection myProductCollection = new ProductItemHistoryDataCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.Text;
                // The CASE order decides precedence: a cancelled order is labelled Cancelled
                // Report even if it was reprinted. For example, is_reprinted = 1 with
                // printed_count 1 gives Active Report, while printed_count 2 gives the
                // reprinted-copy label. A cancelled_by that is NULL or an empty string counts as
                // not cancelled.
                string queryString = @"SELECT  
                                        popd.id,
                                        po.number,
                                        popd.datetime_printed,
                                        popd.printed_by,
	                                    popd.printed_count,
	                                    --popd.status
                                        CASE 
                                            WHEN po.cancelled_by IS NOT NULL AND po.cancelled_by != '' THEN 'Cancelled Report'
                                            WHEN po.is_reprinted = 1 AND popd.printed_count != 1 THEN 'Active Report - Reprinted Copy'
                                            ELSE 'Active Report'
                                        END AS status
                                    FROM syBa_PurchaseOrderPrintDetail popd 
                                    JOIN syBa_PurchaseOrder po ON po.id = popd.purchase_order_id 
                                    WHERE po.disable = 0  ";

                // ViewType chooses the extra WHERE clause and the ORDER BY, and the comparison is
                // exact and case-sensitive. The Cancelled and Active filters test the stored
                // popd.status column, not the computed label, so which rows match depends on what
                // popd.status holds. Any other ViewType, including null, appends nothing, which
                // returns every print record of a non-disabled order with no ORDER BY.
                if (criteria.ViewType == "Cancelled") queryString += " AND popd.status = 'Cancelled Report' ORDER BY popd.datetime_printed DESC";
                else if (criteria.ViewType == "Active") queryString += " AND popd.status = 'Active Report' ORDER BY popd.datetime_printed DESC";
                else if (criteria.ViewType == "All") queryString += " ORDER BY popd.datetime_printed DESC";

                myCommand.CommandText = queryString;

                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        myProductCollection = new ProductItemHistoryDataCollection();
                        while (myDataReader.Read())
                        {
                            myProductCollection.Add(FillDataCancelPO(myDataReader));
                        }
                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return myProductCollection;
        }
    }
}

/*
 * Reads and writes receiving inspection records, inventory tracking rows, product beginning
 * entries and report lists, using stored procedures, table functions and a few inline SQL
 * statements. Every public method builds a command from AppConfiguration.CreateCommand, adds named
 * parameters through Helpers.CreateParameter, opens the command's connection, executes, and closes
 * that connection itself before the using block disposes the command. Readers are turned into
 * Receipts objects by one private Fill method per result shape, so each Fill method's column names
 * must match the result set of the procedure that feeds it. List methods return a
 * ReceiptsCollection that is empty rather than null when nothing matches, and single-item methods
 * return null when no row comes back. The two save methods reject objects whose Validate fails and
 * treat zero affected rows as a concurrency conflict.
 */
using System;
using System.Data;
using System.Data.Common;
using CalvaLin.Validation;
using System.Globalization;
using CalvaLin.BusinessEntities;

namespace CalvaLin.Dal
{
    /// <summary>
    /// Holds no fields; each call opens and closes the connection of the command it creates, so the
    /// methods can be called in any order and each sees the database as it is at the time of the
    /// call.
    /// </summary>
    public static class ReceiptsDB
    {
        /// <summary>
        /// Loads one inspection record by id through a stored procedure and maps it with
        /// FillReceiptsMaterialsInspectionDataRecord. Returns null when the procedure yields no
        /// row; if it yields several, only the first is read.
        /// </summary>
        public static Receipts GetItem(int receiptsmaterialsinspectionId)
        {
            // Stays null unless a row is read, which is how callers learn that the id was not
            // found.
            Receipts myReceiptsMaterialsInspection = null;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReceiptsMaterialsInspectionSelectSingleItem";

                Helpers.CreateParameter(cmd, DbType.Int32, "@id", receiptsmaterialsinspectionId);

                // The connection must be open before ExecuteReader runs; it is closed explicitly
                // once the reader is done.
                cmd.Connection.Open();

                using (DbDataReader reader = cmd.ExecuteReader())
                {
                   
                        // Read moves to the first row; a false result leaves the method returning
                        // null.
                        if (reader.Read() == true)
                       {
                           myReceiptsMaterialsInspection = FillReceiptsMaterialsInspectionDataRecord(reader);
                       }

                       reader.Close();
                }
                cmd.Connection.Close();
            }
            return myReceiptsMaterialsInspection;
        }

        /// <summary>
        /// Inserts or updates one inspection record through a single procedure and returns the id
        /// obtained from Helpers.GetBusinessBaseId. Validate must return true first; otherwise
        /// InvalidSaveOperationException is thrown and nothing reaches the database.
        /// </summary>
        public static int SaveMaterialInspection(Receipts myReceiptsMaterialsInspection)
        {
            if (myReceiptsMaterialsInspection.Validate() == false)
            {
                throw new InvalidSaveOperationException("Can't save a receiptsmaterialsinspection in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }

            // Replaced by the id read after execution; every path that skips that assignment
            // throws instead of returning.
            int id = 0;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReceiptsMaterialsInspectionInsertUpdateSingleItem";

                
                // The parameter names must match the procedure's declared parameters; the
                // receiving keys, the three text fields and the two user ids are sent exactly as
                // they are stored on the object.
                Helpers.CreateParameter(cmd, DbType.Int32, "@receiving_id", myReceiptsMaterialsInspection.mReceivingId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@receiving_detail_id", myReceiptsMaterialsInspection.mReceivingDetailId);
                Helpers.CreateParameter(cmd, DbType.String, "@status", myReceiptsMaterialsInspection.mStatus);
                Helpers.CreateParameter(cmd, DbType.String, "@remarks", myReceiptsMaterialsInspection.mRemarks);
                Helpers.CreateParameter(cmd, DbType.String, "@recommendation", myReceiptsMaterialsInspection.mRecommendation);
                Helpers.CreateParameter(cmd, DbType.Int32, "@prepared_by_id", myReceiptsMaterialsInspection.mPreparedById);
                Helpers.CreateParameter(cmd, DbType.Int32, "@recommended_by_id", myReceiptsMaterialsInspection.mRecommendedById);
                // Helpers.SetSaveParameters adds further parameters from the same object. It is
                // called after the entity-specific parameters and before the connection opens, so
                // everything it adds is in place when the procedure runs.
                Helpers.SetSaveParameters(cmd, myReceiptsMaterialsInspection);

                cmd.Connection.Open();
                // ExecuteNonQuery reports the affected row count. Zero is treated as an update by
                // someone else, as the exception below states, and the save fails.
                int rowAffected = cmd.ExecuteNonQuery();
                if (rowAffected == 0)
                {
                    // The throw skips the Close further down, so the connection is closed here
                    // first; disposing a DbCommand does not close its connection.
                    cmd.Connection.Close();
                    throw new DBConcurrencyException(
                        "Can't update receiptsmaterialsinspection as it has been updated by someone else");
                }
                // Called only after a successful execute and on the same command, so whatever it
                // reads from the command reflects the procedure's run.
                id = Helpers.GetBusinessBaseId(cmd);
                cmd.Connection.Close();
            }

            return id;
        }

        public static int SaveInventoryTrackingLogs(Receipts myProductBeginningEntry)
        {
            if (myProductBeginningEntry.Validate() == false)
            {
                throw new InvalidSaveOperationException("Can't save a receiptsmaterialsinspection in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }

            int id = 0;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spProductBeginningEntryInsertUpdateSingleItem";

                Helpers.CreateParameter(cmd, DbType.Int32, "@product_id", myProductBeginningEntry.mProductId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@ref_year", myProductBeginningEntry.mSelectedYear);
                // @ref_month is sent with DbType.String, so AreProductBeginningEntriesExist must
                // be given the month in the same text form to find these rows.
                Helpers.CreateParameter(cmd, DbType.String, "@ref_month", myProductBeginningEntry.mSelectedMonth);
                // The parameter name says code and description; mCode is passed as it stands, with
                // no joining of code and name done here.
                Helpers.CreateParameter(cmd, DbType.String, "@item_codeanddescription", myProductBeginningEntry.mCode);
                // Every quantity and cost from here to the fg figures is sent as DbType.Decimal.
                Helpers.CreateParameter(cmd, DbType.Decimal, "@beginning_qty", myProductBeginningEntry.mBeginningQty);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@beginning_unit_cost", myProductBeginningEntry.mBeginningUnitCost);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@beginning_total_cost", myProductBeginningEntry.mBeginningTotalCost);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@received_qty", myProductBeginningEntry.mReceivedQty);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@received_unit_cost", myProductBeginningEntry.mReceivedUnitCost);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@received_total_cost", myProductBeginningEntry.mReceivedTotalCost);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@return_qty", myProductBeginningEntry.mReturnQty);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@return_total_cost", myProductBeginningEntry.mReturnTotalCost);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@net_purchase_qty", myProductBeginningEntry.mNetPurchaseQty);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@net_purchase_total_cost", myProductBeginningEntry.mNetPurchaseTotalCost);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@available_issuance_qty", myProductBeginningEntry.mAvailableIssuanceQty);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@available_issuance_unit_cost", myProductBeginningEntry.mAvailableIssuanceUnitCost);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@available_issuance_total_cost", myProductBeginningEntry.mAvailableIssuanceTotalCost);
                // Issued figures are taken from the mIssued* fields, which are separate fields
                // from the mIssuanceQty and mIssuanceTotalCost that
                // FillReceiptsInventoryDataRecord sets.
                Helpers.CreateParameter(cmd, DbType.Decimal, "@issued_qty", myProductBeginningEntry.mIssuedQty);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@issued_unit_cost", myProductBeginningEntry.mIssuedUnitCost);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@issued_total_cost", myProductBeginningEntry.mIssuedTotalCost);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@return_to_warehouse_qty", myProductBeginningEntry.mReturnToWarehouseQty);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@return_to_warehouse_unit_cost", myProductBeginningEntry.mReturnToWarehouseUnitCost);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@return_to_warehouse_total_cost", myProductBeginningEntry.mReturnToWarehouseTotalCost);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@net_issuance_qty", myProductBeginningEntry.mNetIssuanceQty);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@net_issuance_total_cost", myProductBeginningEntry.mNetIssuanceTotalCost);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@sales_qty", myProductBeginningEntry.mSalesQty);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@sales_unit_cost", myProductBeginningEntry.mSalesUnitCost);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@sales_total_cost", myProductBeginningEntry.mSalesTotalCost);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@ending_qty", myProductBeginningEntry.mEndingQty);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@ending_unit_cost", myProductBeginningEntry.mEndingUnitCost);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@ending_total_cost", myProductBeginningEntry.mEndingTotalCost);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@fg_qty", myProductBeginningEntry.mFgQuantityProduced);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@fg_unit_cost", myProductBeginningEntry.mFgUnitCost);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@fg_total_cost", myProductBeginningEntry.mFgTotalCost);
                Helpers.CreateParameter(cmd, DbType.String, "@remarks", myProductBeginningEntry.mRemarks);

                // Added last, as in SaveMaterialInspection, so its parameters exist before the
                // procedure runs.
                Helpers.SetSaveParameters(cmd, myProductBeginningEntry);

                cmd.Connection.Open();
                int rowAffected = cmd.ExecuteNonQuery();
                // Zero affected rows raises the same DBConcurrencyException, with the same message
                // text, as the inspection save.
                if (rowAffected == 0)
                {
                    // Closed before the throw because disposing the command alone would leave the
                    // connection open.
                    cmd.Connection.Close();
                    throw new DBConcurrencyException(
                        "Can't update receiptsmaterialsinspection as it has been updated by someone else");
                }
                id = Helpers.GetBusinessBaseId(cmd);
                cmd.Connection.Close();
            }

            return id;
        }

        /// <summary>
        /// Soft-deletes by setting disable = 1 instead of removing rows. The match is on
        /// receiving_detail_id, not on the table's own id, so every inspection row for that detail
        /// line is flagged. Detail id 15 with two rows gives rowAffected 2 and returns true, while
        /// an unknown id gives 0 and returns false. Calling it again for the same id still returns
        /// true, because rows that are already disabled are matched and counted again.
        /// </summary>
        public static bool Delete(int id)
        {
            int rowAffected = 0;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                // Inline SQL, with the id bound as a parameter rather than written into the text.
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE syBa_ReceiptsMaterialsInspection SET disable = 1 WHERE receiving_detail_id = @id"; ;
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", id);

                cmd.Connection.Open();
                rowAffected = cmd.ExecuteNonQuery();
                cmd.Connection.Close();
            }
            return (rowAffected > 0);
        }

        /// <summary>
        /// Lists inspection monitoring rows between two dates taken from the criteria, with each
        /// row mapped by FillDataRecord.
        /// </summary>
        public static ReceiptsCollection GetListMaterialInspectionMonitoring(ReceiptsCriteria criteria)
        {
            // Created up front so the method returns an empty collection, never null, when the
            // procedure yields no rows.
            ReceiptsCollection resultCollection = new ReceiptsCollection();
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReceiptsMaterialInspectionMonitoringSearchList";

                Helpers.CreateParameter(cmd, DbType.DateTime, "@start_date", criteria.mStartDate);
                Helpers.CreateParameter(cmd, DbType.DateTime, "@end_date", criteria.mEndDate);

                cmd.Connection.Open();

                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    // HasRows gates the loop; when it is false, the empty collection created above
                    // is what comes back.
                    if (reader.HasRows)
                    {
                        resultCollection = new ReceiptsCollection();

                        while (reader.Read() == true)
                        {
                            // Each row yields a new Receipts object; the reader's current row is
                            // passed as an IDataRecord and read only during this call.
                            resultCollection.Add(FillDataRecord(reader));
                        }

                        reader.Close();
                    }
                }

                cmd.Connection.Close();
            }
            return resultCollection;
        }

        /// <summary>
        /// Lists non-inventory item receipts between two dates and maps each row with
        /// FillNonInventoryItemsDataRecord.
        /// </summary>
        public static ReceiptsCollection GetListNonInventoryItems(ReceiptsCriteria criteria)
        {
            ReceiptsCollection resultCollection = new ReceiptsCollection();
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // The procedure is called directly, so the @start_date and @end_date parameters
                // are passed to it.
                cmd.CommandText = "syBa_GetListNonInventoryItems";

                Helpers.CreateParameter(cmd, DbType.DateTime, "@start_date", criteria.mStartDate);
                Helpers.CreateParameter(cmd, DbType.DateTime, "@end_date", criteria.mEndDate);

                cmd.Connection.Open();

                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.HasRows)
                    {
                        resultCollection = new ReceiptsCollection();

                        while (reader.Read() == true)
                        {
                            resultCollection.Add(FillNonInventoryItemsDataRecord(reader));
                        }

                        reader.Close();
                    }
                }

                cmd.Connection.Close();
            }
            return resultCollection;
        }

        /// <summary>
        /// Lists inventory tracking figures for one calendar month, chosen by year and month name.
        /// The month is parsed from its full English name in the invariant culture, so "March" in
        /// 2024 gives StartDate 2024-03-01 and EndDate 2024-03-31, and "February" in 2024 gives an
        /// EndDate of 2024-02-29. An abbreviation such as "Mar", or a month name in another
        /// language, makes ParseExact throw FormatException before any database work starts.
        /// </summary>
        public static ReceiptsCollection GetListReceiptsInventory(ReceiptsCriteria criteria)
        {
            ReceiptsCollection resultCollection = new ReceiptsCollection();
            // ParseExact with "MMMM" accepts only the full month name; only its Month value is
            // used, and the day is fixed to 1.
            var StartDate = new DateTime(criteria.mSelectedYear, DateTime.ParseExact(criteria.mSelectedMonth, "MMMM", CultureInfo.InvariantCulture).Month, 1); //FIRST DAY OF THE MONTH;
            // Adding one month and stepping back one day always lands on the month's last day,
            // whatever its length; the time part stays at midnight.
            var EndDate = StartDate.AddMonths(1).AddDays(-1); //LAST DAY OF THE MONTH;

            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spGetInventoryTrackingSearchList";

                // The computed dates are sent in place of criteria.mStartDate and mEndDate, which
                // this method does not read.
                Helpers.CreateParameter(cmd, DbType.DateTime, "@start_date", StartDate);
                Helpers.CreateParameter(cmd, DbType.DateTime, "@end_date", EndDate);

                cmd.Connection.Open();

                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.HasRows)
                    {
                        resultCollection = new ReceiptsCollection();

                        while (reader.Read() == true)
                        {
                            resultCollection.Add(FillReceiptsInventoryDataRecord(reader));
                        }

                        reader.Close();
                    }
                }

                cmd.Connection.Close();
            }
            return resultCollection;
        }

        public static ReceiptsCollection GetListReceiptsInventoryAndSaveForBeginning (ReceiptsCriteria criteria)
        {
            ReceiptsCollection resultCollection = new ReceiptsCollection();
            var StartDate = new DateTime(criteria.mSelectedYear, DateTime.ParseExact(criteria.mSelectedMonth, "MMMM", CultureInfo.InvariantCulture).Month, 1); //FIRST DAY OF THE MONTH;
            var EndDate = StartDate.AddMonths(1).AddDays(-1); //LAST DAY OF THE MONTH;

            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spGetInventoryTrackingInsertUpdateSelectSingleItemForBeginning";

                Helpers.CreateParameter(cmd, DbType.DateTime, "@start_date", StartDate);
                Helpers.CreateParameter(cmd, DbType.DateTime, "@end_date", EndDate);
                // The flag is sent as DbType.Boolean; what it changes is decided inside the
                // procedure.
                Helpers.CreateParameter(cmd, DbType.Boolean, "@is_insert_to_beginning", criteria.mIsInsertToBeginning);

                cmd.Connection.Open();

                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.HasRows)
                    {
                        resultCollection = new ReceiptsCollection();

                        while (reader.Read() == true)
                        {
                            resultCollection.Add(FillReceiptsInventoryDataRecord(reader));
                        }

                        reader.Close();
                    }
                }

                cmd.Connection.Close();
            }
            return resultCollection;
        }

        /// <summary>
        /// Lists items for reorder review. The procedure is called with no parameters, so the
        /// criteria argument has no effect on the result.
        /// </summary>
        public static ReceiptsCollection GetListReceiptsInventoryItemsForReorder(ReceiptsCriteria criteria)
        {
            ReceiptsCollection resultCollection = new ReceiptsCollection();

            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_GetInventoryItemsForReorderData";

                cmd.Connection.Open();

                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.HasRows)
                    {
                        resultCollection = new ReceiptsCollection();

                        while (reader.Read() == true)
                        {
                            resultCollection.Add(FillReceiptsInventoryItemsForReorderDataRecord(reader));
                        }

                        reader.Close();
                    }
                }

                cmd.Connection.Close();
            }
            return resultCollection;
        }

        /// <summary>
        /// Reads one row by id from the receipts inventory procedure but maps it with
        /// FillReceiptsMaterialsInspectionDataRecord. That procedure's first row must therefore
        /// carry the inspection columns, such as id, receiving_id, rr_no, status, recommendation
        /// and prepared_by_id. Returns null when there is no row.
        /// </summary>
        public static Receipts GetItemReceiptsInventory(int receiptsmaterialsinspectionId)
        {
            Receipts myReceiptsMaterialsInspection = null;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReceiptsInventorySearchList";

                Helpers.CreateParameter(cmd, DbType.Int32, "@id", receiptsmaterialsinspectionId);

                cmd.Connection.Open();

                using (DbDataReader reader = cmd.ExecuteReader())
                {

                    if (reader.Read() == true)
                    {
                        myReceiptsMaterialsInspection = FillReceiptsMaterialsInspectionDataRecord(reader);
                    }

                    reader.Close();
                }
                cmd.Connection.Close();
            }
            return myReceiptsMaterialsInspection;
        }

        /// <summary>
        /// Lists detailed inventory movements filtered by a date range, an inventory type and an
        /// item code, and maps each row with FillReceiptsInventoryDetailDataRecord.
        /// </summary>
        public static ReceiptsCollection GetListReceiptsInventoryDetail(ReceiptsCriteria criteria)
        {
            ReceiptsCollection resultCollection = new ReceiptsCollection();
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReceiptsInventoryDetailSearchList";

                Helpers.CreateParameter(cmd, DbType.DateTime, "@start_date", criteria.mStartDate);
                Helpers.CreateParameter(cmd, DbType.DateTime, "@end_date", criteria.mEndDate);
                // The names differ here: mInventoryType is sent as @inventory_data, and a column
                // of that name comes back into mInventoryData.
                Helpers.CreateParameter(cmd, DbType.String, "@inventory_data", criteria.mInventoryType);
                Helpers.CreateParameter(cmd, DbType.String, "@item_code", criteria.mItemCode);

                cmd.Connection.Open();

                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.HasRows)
                    {
                        resultCollection = new ReceiptsCollection();

                        while (reader.Read() == true)
                        {
                            resultCollection.Add(FillReceiptsInventoryDetailDataRecord(reader));
                        }

                        reader.Close();
                    }
                }

                cmd.Connection.Close();
            }
            return resultCollection;
        }

        /// <summary>
        /// Returns one Receipts per product, holding code, name and average cost. No parameters are
        /// sent, so the criteria argument is not read.
        /// </summary>
        public static ReceiptsCollection GetListReceiptSummary(ReceiptsCriteria criteria)
        {
            ReceiptsCollection resultCollection = new ReceiptsCollection();

            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "usp_GetReceiptsSummary";

                cmd.Connection.Open();

                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.HasRows)
                    {
                        resultCollection = new ReceiptsCollection();

                        while (reader.Read() == true)
                        {
                            resultCollection.Add(FillSummaryDataRecord(reader));
                        }

                        reader.Close();
                    }
                }

                cmd.Connection.Close();
            }
            return resultCollection;
        }

        /// <summary>
        /// Checks whether any beginning-entry row already exists for a year and month by counting
        /// matches. A count of 3 gives true and a count of 0 gives false. The month is compared as
        /// text, so it must be in the same form SaveInventoryTrackingLogs stored.
        /// </summary>
        public static bool AreProductBeginningEntriesExist(int year, string month)
        {
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "SELECT COUNT(*) FROM [dbo].[syBa_ProductBeginningEntry] WHERE [ref_year] = @year AND [ref_month] = @month";

                Helpers.CreateParameter(cmd, DbType.Int32, "@year", year);
                Helpers.CreateParameter(cmd, DbType.String, "@month", month);

                cmd.Connection.Open();
                // COUNT(*) always yields exactly one row, and ExecuteScalar returns its first
                // column, which Convert.ToInt32 turns into an int.
                int count = Convert.ToInt32(cmd.ExecuteScalar());
                cmd.Connection.Close();

                // Returning inside the using block, after the explicit Close, still disposes the
                // command on the way out.
                return count > 0;
            }
        }

        /// <summary>
        /// Runs a procedure that builds beginning entries from receipts inventory for a date range.
        /// Nothing is returned, and the affected row count is not checked.
        /// </summary>
        public static void ExecuteProductBeginningEntryStoredProcedure(DateTime startDate, DateTime endDate)
        {
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "dbo.syBa_spProductBeginningEntryInsertFromReceiptsInventory";

                // DbType.Date sends only the date part, so any time of day on startDate or endDate
                // does not reach the procedure.
                Helpers.CreateParameter(cmd, DbType.Date, "@start_date", startDate);
                Helpers.CreateParameter(cmd, DbType.Date, "@end_date", endDate);

                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                cmd.Connection.Close();
            }
        }

        /// <summary>
        /// Sets beginning_qty on every product row whose code, a " - " separator and name together
        /// equal the given text. For code "P-01" and name "Cement", the text must be "P-01 -
        /// Cement". No error is raised when no row matches.
        /// </summary>
        public static void UpdateProductBeginningEntryFromStoredProcedure(int beg_qty, string code)
        {
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE syBa_Product SET beginning_qty = @beginning_qty WHERE code + ' - ' + name = @item_code";

                // The beginning quantity goes as Int32 here, while SaveInventoryTrackingLogs sends
                // its beginning quantity as decimal.
                Helpers.CreateParameter(cmd, DbType.Int32, "@beginning_qty", beg_qty);
                Helpers.CreateParameter(cmd, DbType.String, "@item_code", code);

                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                cmd.Connection.Close();
            }
        }

        /// <summary>
        /// Lists receiving report rows between two dates and maps each row with
        /// FillReceivingReportDataRecord.
        /// </summary>
        public static ReceiptsCollection GetListReceivingReport(ReceiptsCriteria criteria)
        {
            ReceiptsCollection resultCollection = new ReceiptsCollection();
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_GetListReceivingReport";

                Helpers.CreateParameter(cmd, DbType.DateTime, "@start_date", criteria.mStartDate);
                Helpers.CreateParameter(cmd, DbType.DateTime, "@end_date", criteria.mEndDate);

                cmd.Connection.Open();

                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.HasRows)
                    {
                        resultCollection = new ReceiptsCollection();

                        while (reader.Read() == true)
                        {
                            resultCollection.Add(FillReceivingReportDataRecord(reader));
                        }

                        reader.Close();
                    }
                }

                cmd.Connection.Close();
            }
            return resultCollection;
        }

        public static ReceiptsCollection GetListIssuanceReport(ReceiptsCriteria criteria)
        {
            ReceiptsCollection resultCollection = new ReceiptsCollection();
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_GetListIssuanceReport";

                Helpers.CreateParameter(cmd, DbType.DateTime, "@start_date", criteria.mStartDate);
                Helpers.CreateParameter(cmd, DbType.DateTime, "@end_date", criteria.mEndDate);
                Helpers.CreateParameter(cmd, DbType.String, "@project_by_name", criteria.mName);

                cmd.Connection.Open();

                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.HasRows)
                    {
                        resultCollection = new ReceiptsCollection();

                        while (reader.Read() == true)
                        {
                            resultCollection.Add(FillIssuanceReportDataRecord(reader));
                        }

                        reader.Close();
                    }
                }

                cmd.Connection.Close();
            }
            return resultCollection;
        }

        /// <summary>
        /// Queries a table-valued function for inventory transaction counts. A criteria date left
        /// at DateTime.MinValue is treated as unset and sent as DBNull, so the function receives
        /// NULL for that bound; any other date is passed unchanged. The cast to object is needed
        /// because the conditional's two branches, DateTime and DBNull, otherwise share no common
        /// type.
        /// </summary>
        public static ReceiptsCollection GetTransactionCount(ReceiptsCriteria myReceiptsCriteria)
        {
            ReceiptsCollection resultCollection = new ReceiptsCollection();

            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                // The function is read with SELECT * as inline text and its three arguments are
                // bound as parameters, so the returned column names must match
                // FillDataRecordOfTransactionCount.
                cmd.CommandText = "SELECT * FROM syBa_fnGetListInventoryTransactionCount(@start_date, @end_date, @inventory_module_type)";

                Helpers.CreateParameter(cmd, DbType.DateTime, "@start_date", myReceiptsCriteria.mStartDate != DateTime.MinValue ? myReceiptsCriteria.mStartDate : (object)DBNull.Value);
                Helpers.CreateParameter(cmd, DbType.DateTime, "@end_date", myReceiptsCriteria.mEndDate != DateTime.MinValue ? myReceiptsCriteria.mEndDate : (object)DBNull.Value);
                Helpers.CreateParameter(cmd, DbType.String, "@inventory_module_type", myReceiptsCriteria.mInventoryModuleType);

                cmd.Connection.Open();
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.HasRows)
                    {
                        resultCollection = new ReceiptsCollection();

                        while (reader.Read() == true)
                        {
                            resultCollection.Add(FillDataRecordOfTransactionCount(reader));
                        }

                        reader.Close();
                    }
                }
                cmd.Connection.Close();
            }
            return resultCollection;
        }

        /// <summary>
        /// Applies the same MinValue-to-NULL rule as GetTransactionCount, but for the receipts
        /// count function, which takes only the two dates.
        /// </summary>
        public static ReceiptsCollection GetTransactionCountReceipts(ReceiptsCriteria myReceiptsCriteria)
        {
            ReceiptsCollection resultCollection = new ReceiptsCollection();

            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "SELECT * FROM syBa_fnGetListReceiptsTransactionCount(@start_date, @end_date)";

                // A start date of MinValue with a real end date sends NULL and that end date,
                // leaving the lower bound for the function to handle.
                Helpers.CreateParameter(cmd, DbType.DateTime, "@start_date", myReceiptsCriteria.mStartDate != DateTime.MinValue ? myReceiptsCriteria.mStartDate : (object)DBNull.Value);
                Helpers.CreateParameter(cmd, DbType.DateTime, "@end_date", myReceiptsCriteria.mEndDate != DateTime.MinValue ? myReceiptsCriteria.mEndDate : (object)DBNull.Value);

                cmd.Connection.Open();
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.HasRows)
                    {
                        resultCollection = new ReceiptsCollection();

                        while (reader.Read() == true)
                        {
                            resultCollection.Add(FillDataRecordOfTransactionCountReceipts(reader));
                        }

                        reader.Close();
                    }
                }
                cmd.Connection.Close();
            }
            return resultCollection;
        }

        /// <summary>
        /// Maps a monitoring row. Here mId takes receiving_id rather than an inspection id, so ids
        /// from this list identify the receiving record. Every column is read with a typed getter
        /// and no IsDBNull check, so a NULL in any of them makes the getter throw, and a missing
        /// column makes GetOrdinal throw.
        /// </summary>
        private static Receipts FillDataRecord(IDataRecord myDataRecord)
        {
            Receipts resultInfo = new Receipts();

            resultInfo.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("receiving_id"));
            resultInfo.mReceivingDetailId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("receiving_detail_id"));
            resultInfo.mStatus = myDataRecord.GetString(myDataRecord.GetOrdinal("status"));
            resultInfo.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            resultInfo.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            resultInfo.mRrNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("rr_no"));
            resultInfo.mPoNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("po_no"));
            resultInfo.mSupplier = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier"));
            resultInfo.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("item_code"));
            resultInfo.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("item_name"));
            // purchase_qty and inventory_qty must be decimal columns for GetDecimal to succeed.
            resultInfo.mQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("purchase_qty"));
            resultInfo.mUnit = myDataRecord.GetString(myDataRecord.GetOrdinal("purchase_unit"));
            resultInfo.mInventoryQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("inventory_qty"));
            resultInfo.mInventoryUnit = myDataRecord.GetString(myDataRecord.GetOrdinal("inventory_unit"));
            resultInfo.mInspection = myDataRecord.GetString(myDataRecord.GetOrdinal("inspection"));
            resultInfo.mPreparedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("prepared_by_name"));
            resultInfo.mInspectionTimeLimit = myDataRecord.GetString(myDataRecord.GetOrdinal("inspection_time_limit"));

            return resultInfo;
        }

        /// <summary>
        /// Maps a non-inventory row. purchase_qty and purchase_unit land in mInventoryQty and
        /// mInventoryUnit. purchase_qty is read with GetInt32, so it must be an integer column in
        /// this result set, although FillDataRecord reads a column of the same name as decimal.
        /// </summary>
        private static Receipts FillNonInventoryItemsDataRecord(IDataRecord myDataRecord)
        {
            Receipts resultInfo = new Receipts();

            resultInfo.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("receiving_id"));
            resultInfo.mReceivingDetailId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("receiving_detail_id"));
            resultInfo.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            resultInfo.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            resultInfo.mRrNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("rr_no"));
            resultInfo.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("item_code"));
            resultInfo.mInventoryQty = myDataRecord.GetInt32(myDataRecord.GetOrdinal("purchase_qty"));
            resultInfo.mInventoryUnit = myDataRecord.GetString(myDataRecord.GetOrdinal("purchase_unit"));

            return resultInfo;
        }

        /// <summary>
        /// Maps a summary row with only code, name and average cost; every other field keeps the
        /// default a new Receipts has.
        /// </summary>
        private static Receipts FillSummaryDataRecord(IDataRecord myDataRecord)
        {
            Receipts resultInfo = new Receipts();

            resultInfo.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("product_code"));
            resultInfo.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name"));
            resultInfo.mAverageCost = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("average_cost"));

            return resultInfo;
        }

        /// <summary>
        /// Maps an inspection row. Only the two user name columns are checked for NULL, and they
        /// become null when NULL. Every other column, including the two user ids, must be non-NULL
        /// or its getter throws.
        /// </summary>
        private static Receipts FillReceiptsMaterialsInspectionDataRecord(IDataRecord myDataRecord)
        {
            Receipts resultInfo = new Receipts();

            resultInfo.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            resultInfo.mReceivingId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("receiving_id"));
            resultInfo.mReceivingDetailId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("receiving_detail_id"));
            resultInfo.mRrNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("rr_no"));
            resultInfo.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("item_code"));
            resultInfo.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("item_name"));
            resultInfo.mStatus = myDataRecord.GetString(myDataRecord.GetOrdinal("status"));
            resultInfo.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            resultInfo.mRecommendation = myDataRecord.GetString(myDataRecord.GetOrdinal("recommendation"));
            resultInfo.mPreparedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("prepared_by_id"));
            resultInfo.mPreparedByName = myDataRecord.IsDBNull(myDataRecord.GetOrdinal("prepared_by_name")) ? null : myDataRecord.GetString(myDataRecord.GetOrdinal("prepared_by_name"));
            resultInfo.mRecommendedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("recommended_by_id"));
            resultInfo.mRecommendedByName = myDataRecord.IsDBNull(myDataRecord.GetOrdinal("recommended_by_name")) ? null : myDataRecord.GetString(myDataRecord.GetOrdinal("recommended_by_name"));

            return resultInfo;
        }

        /// <summary>
        /// Maps an inventory tracking row, using PascalCase column names unlike the other mappers.
        /// Several column and field names differ: ReturnToSupplierQty fills mReturnQty, the
        /// AvailableForIssuance columns fill the mAvailableIssuance fields, IssuanceQty fills
        /// mIssuanceQty, and FgQty fills mFgQuantityProduced. Every amount is a decimal read
        /// without a NULL check.
        /// </summary>
        private static Receipts FillReceiptsInventoryDataRecord(IDataRecord myDataRecord)
        {
            Receipts resultInfo = new Receipts();

            resultInfo.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            resultInfo.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ProductId"));
            resultInfo.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("ProductCode"));
            resultInfo.mUnit = myDataRecord.GetString(myDataRecord.GetOrdinal("ProductUnit"));
            resultInfo.mBeginningQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("BeginningQty"));
            resultInfo.mBeginningUnitCost = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("BeginningUnitCost"));
            resultInfo.mBeginningTotalCost = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("BeginningTotalCost"));
            resultInfo.mReceivedQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("ReceivedQty"));
            resultInfo.mReceivedUnitCost = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("ReceivedUnitCost"));
            resultInfo.mReceivedTotalCost = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("ReceivedTotalCost"));
            resultInfo.mReturnQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("ReturnToSupplierQty"));
            resultInfo.mReturnTotalCost = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("ReturnToSupplierTotalCost"));
            resultInfo.mNetPurchaseQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("NetPurchaseQty"));
            resultInfo.mNetPurchaseTotalCost = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("NetPurchaseTotalCost"));
            resultInfo.mAvailableIssuanceQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("AvailableForIssuanceQty"));
            resultInfo.mAvailableIssuanceUnitCost = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("AvailableForIssuanceUnitCost"));
            resultInfo.mAvailableIssuanceTotalCost = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("AvailableForIssuanceTotalCost"));
            resultInfo.mIssuanceQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("IssuanceQty"));
            resultInfo.mIssuanceTotalCost = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("IssuanceTotalCost"));
            resultInfo.mReturnToWarehouseQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("ReturnToWarehouseQty"));
            resultInfo.mReturnToWarehouseTotalCost = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("ReturnToWarehouseTotalCost"));
            resultInfo.mNetIssuanceQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("NetIssuanceQty"));
            resultInfo.mNetIssuanceTotalCost = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("NetIssuanceTotalCost"));
            resultInfo.mEndingQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("EndingQty"));
            resultInfo.mEndingUnitCost = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("EndingUnitCost"));
            resultInfo.mEndingTotalCost = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("EndingTotalCost"));
            resultInfo.mSalesQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("SalesQty"));
            resultInfo.mSalesUnitCost = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("SalesUnitCost"));
            resultInfo.mSalesTotalCost = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("SalesTotalCost"));
            resultInfo.mFgQuantityProduced = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("FgQty"));
            resultInfo.mFgUnitCost = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("FgUnitCost"));
            resultInfo.mFgTotalCost = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("FgTotalCost"));
            return resultInfo;
        }

        /// <summary>
        /// Maps an inventory detail row. mName is assigned twice, first from item_name and then
        /// from name, so the object keeps the name column's value. The item_name column must still
        /// exist, or GetOrdinal throws.
        /// </summary>
        private static Receipts FillReceiptsInventoryDetailDataRecord(IDataRecord myDataRecord)
        {
            Receipts resultInfo = new Receipts();

            resultInfo.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            resultInfo.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            resultInfo.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("item_code"));
            resultInfo.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("item_name"));
            resultInfo.mUnit = myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));
            resultInfo.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            resultInfo.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            resultInfo.mRrNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("rr_no"));
            resultInfo.mPoNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("po_no"));
            resultInfo.mDmNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("dm_no"));
            resultInfo.mReservationNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("reservation_no"));
            resultInfo.mJobOrderNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("joborder_no"));
            resultInfo.mIssuanceNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("issuance_no"));
            resultInfo.mReceivedQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("received_qty"));
            resultInfo.mReturnQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("return_qty"));
            resultInfo.mReservedQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("reserved_qty"));
            resultInfo.mIssuedQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("issued_qty"));
            resultInfo.mInventoryData = myDataRecord.GetString(myDataRecord.GetOrdinal("inventory_data"));

            return resultInfo;
        }

        /// <summary>
        /// Maps a receiving report row. The supplier comes from supplier_name and mRemainingStocks
        /// from remaining_stocks, and both must be non-NULL.
        /// </summary>
        private static Receipts FillReceivingReportDataRecord(IDataRecord myDataRecord)
        {
            Receipts resultInfo = new Receipts();
            resultInfo.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            resultInfo.mSupplier = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier_name"));
            resultInfo.mRrNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("rr_no"));
            resultInfo.mPoNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("po_no"));
            resultInfo.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            resultInfo.mUnit = myDataRecord.GetString(myDataRecord.GetOrdinal("unit"));
            resultInfo.mQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("quantity"));
            resultInfo.mRemainingStocks = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("remaining_stocks"));
            return resultInfo;
        }

        /// <summary>
        /// Maps an issuance report row. The issuance number comes from a column called number, and
        /// both requirement quantities are read as decimals.
        /// </summary>
        private static Receipts FillIssuanceReportDataRecord(IDataRecord myDataRecord)
        {
            Receipts resultInfo = new Receipts();
            resultInfo.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            resultInfo.mIssuanceNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            resultInfo.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            resultInfo.mQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("quantity"));
            resultInfo.mUnit = myDataRecord.GetString(myDataRecord.GetOrdinal("unit"));
            resultInfo.mQtyMaterialReq = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("qty_material_req"));
            resultInfo.mQtyOngoingReq = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("qty_ongoing_req"));
            resultInfo.mProjectByName = myDataRecord.GetString(myDataRecord.GetOrdinal("project_by_name"));
            return resultInfo;
        }

        /// <summary>
        /// Maps a reorder row holding reorder level and the minimum, on-hand, buffer and git
        /// quantities, all read as decimals.
        /// </summary>
        private static Receipts FillReceiptsInventoryItemsForReorderDataRecord(IDataRecord myDataRecord)
        {
            Receipts resultInfo = new Receipts();
            resultInfo.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            resultInfo.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("item_code"));
            resultInfo.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("item_name"));
            resultInfo.mReorderLevel = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("reorder_level"));
            resultInfo.mMinimumQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("minimum_qty"));
            resultInfo.mOnhandQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("onhand_qty"));
            resultInfo.mBufferQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("buffer_qty"));
            resultInfo.mGitQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("git_qty"));
            return resultInfo;
        }

        /// <summary>
        /// Maps one count row: AllInventory goes into mInventory and AllNonZeroInventory into
        /// mNonZeroInventory, and both must be int columns. The local named resultCollection holds
        /// a single Receipts.
        /// </summary>
        private static Receipts FillDataRecordOfTransactionCount(IDataRecord myDataRecord)
        {
            Receipts resultCollection = new Receipts();

            resultCollection.mInventory = myDataRecord.GetInt32(myDataRecord.GetOrdinal("AllInventory"));
            resultCollection.mNonZeroInventory = myDataRecord.GetInt32(myDataRecord.GetOrdinal("AllNonZeroInventory"));

            return resultCollection;
        }

        /// <summary>
        /// Maps the receipts count row. ForInspect goes to mForChecking, Passed to mApproved,
        /// Failed to mCancelled and Total to mTotal, so field names do not mirror column names.
        /// </summary>
        private static Receipts FillDataRecordOfTransactionCountReceipts(IDataRecord myDataRecord)
        {
            Receipts resultCollection = new Receipts();

            resultCollection.mForChecking = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForInspect"));
            resultCollection.mApproved = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Passed"));
            resultCollection.mCancelled = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Failed"));
            resultCollection.mTotal = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Total"));

            return resultCollection;
        }
    }
}

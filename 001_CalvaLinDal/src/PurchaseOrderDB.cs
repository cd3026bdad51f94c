/*
 * Reads and writes purchase orders through stored procedures, SQL text and table-valued functions,
 * turning result rows into PurchaseOrder objects and a PurchaseOrder's fields back into
 * parameters. Each public method builds its own command from AppConfiguration.CreateCommand, adds
 * parameters through Helpers, opens the command's connection, executes, and closes it, so calls
 * share no state and the class has no fields. Result rows go to one of three private mappers,
 * chosen by the query's shape: full order rows, per-status counts, or signature images. A DateTime
 * equal to DateTime.MinValue stands for "not set", both in search filters and in the cancelled
 * date on save.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
    /// <summary>
    /// Every member is static, so callers use it without an instance, and each call creates and
    /// disposes its own command.
    /// </summary>
    public class PurchaseOrderDB
    {
        /// <summary>
        /// Runs the signatories procedure with no parameters and maps each row through
        /// FillDataRecordSignatories, so each returned order carries only its id and up to four
        /// signature images. When the procedure returns no rows, the empty collection created first
        /// is returned, so the result is never null.
        /// </summary>
        public static PurchaseOrderCollection GetListPurchaseOrderSignatories()
        {
            PurchaseOrderCollection poc = new PurchaseOrderCollection();
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spPurchaseOrderSearchListSignatories";

                // The connection has to be open before ExecuteReader, and the reader's using block
                // ends before the Close below, so the reader is disposed while the connection is
                // still open.
                dbCommand.Connection.Open();
                using (DbDataReader dataReader = dbCommand.ExecuteReader())
                {
                    if (dataReader.HasRows)
                    {
                        poc = new PurchaseOrderCollection();
                        while (dataReader.Read())
                        {
                            poc.Add(FillDataRecordSignatories(dataReader));
                        }

                        dataReader.Close();
                    }
                }
                dbCommand.Connection.Close();
            }

            return poc;
        }

        /// <summary>
        /// Returns null when no row matches the id, so callers must check for null before using the
        /// result. For example, GetItem(42) with no order 42 gives null. If the procedure returns
        /// several rows, only the first is mapped.
        /// </summary>
        public static PurchaseOrder GetItem(int purchaseOrderId)
        {
            PurchaseOrder purchaseOrder = null;
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spPurchaseOrderSelectSingleItem";

                Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", purchaseOrderId);

                dbCommand.Connection.Open();
                using (DbDataReader dataReader = dbCommand.ExecuteReader())
                {
                    // A single Read rather than a loop, so any rows after the first are ignored.
                    if (dataReader.Read())
                    {
                        purchaseOrder = FillDataRecord(dataReader);
                    }
                    dataReader.Close();
                }
                dbCommand.Connection.Close();
            }
            return purchaseOrder;
        }

        /// <summary>
        /// Searches orders through the same procedure that SelectCountForGetList calls, and maps
        /// each row with FillDataRecord. With no matching rows it returns the empty collection
        /// created first.
        /// </summary>
        public static PurchaseOrderCollection GetList(PurchaseOrderCriteria purchaseOrderCriteria)
        {
            PurchaseOrderCollection purchaseOrderCollection = new PurchaseOrderCollection();

            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spPurchaseOrderSearchList";

                // Each date filter is added only when it has been set, so the procedure receives
                // no parameter at all for an unset date. For example, with mStartDate left at
                // DateTime.MinValue and mEndDate set, only @end_date is sent.
                if (purchaseOrderCriteria.mStartDate != DateTime.MinValue)
                    Helpers.CreateParameter(dbCommand, DbType.DateTime, "@start_date", purchaseOrderCriteria.mStartDate);

                if (purchaseOrderCriteria.mEndDate != DateTime.MinValue)
                    Helpers.CreateParameter(dbCommand, DbType.DateTime, "@end_date", purchaseOrderCriteria.mEndDate);

                if (purchaseOrderCriteria.mStartDeliveyDate != DateTime.MinValue)
                    Helpers.CreateParameter(dbCommand, DbType.DateTime, "@start_delivery_date", purchaseOrderCriteria.mStartDeliveyDate);

                if (purchaseOrderCriteria.mEndDeliveryDate != DateTime.MinValue)
                    Helpers.CreateParameter(dbCommand, DbType.DateTime, "@end_delivery_date", purchaseOrderCriteria.mEndDeliveryDate);

                // Unlike the dates, the two flags are always sent, even when they are false.
                Helpers.CreateParameter(dbCommand, DbType.Boolean, "@for_rr", purchaseOrderCriteria.mForRr);
                Helpers.CreateParameter(dbCommand, DbType.Boolean, "@for_cm", purchaseOrderCriteria.mForCm);

                Helpers.CreateParameter(dbCommand, DbType.Int32, "@current_user", purchaseOrderCriteria.mUserId);

                dbCommand.Connection.Open();
                using (DbDataReader dataReader = dbCommand.ExecuteReader())
                {
                    if (dataReader.HasRows)
                    {
                        purchaseOrderCollection = new PurchaseOrderCollection();

                        while (dataReader.Read())
                        {
                            purchaseOrderCollection.Add(
                                FillDataRecord(dataReader)
                                );
                        }

                        dataReader.Close();
                    }
                }
                dbCommand.Connection.Close();
            }

            return purchaseOrderCollection;
        }

        public static int SelectCountForGetList(PurchaseOrderCriteria purchaseOrderCriteria)
        {
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spPurchaseOrderSearchList";

                // The same search procedure is called as in GetList, but with @record_count added.
                // The four date filters and the @for_rr and @for_cm flags are passed as GetList
                // passes them.
                DbParameter dbParameter = dbCommand.CreateParameter();
                dbParameter.DbType = DbType.Int32;
                // InputOutput sends the starting value 0 into the procedure and lets the
                // procedure's value be read back after execution.
                dbParameter.Direction = ParameterDirection.InputOutput;
                dbParameter.ParameterName = "@record_count";
                dbParameter.Value = 0;
                dbCommand.Parameters.Add(dbParameter);

                if (purchaseOrderCriteria.mStartDate != DateTime.MinValue)
                    Helpers.CreateParameter(dbCommand, DbType.DateTime, "@start_date", purchaseOrderCriteria.mStartDate);

                if (purchaseOrderCriteria.mEndDate != DateTime.MinValue)
                    Helpers.CreateParameter(dbCommand, DbType.DateTime, "@end_date", purchaseOrderCriteria.mEndDate);

                if (purchaseOrderCriteria.mStartDeliveyDate != DateTime.MinValue)
                    Helpers.CreateParameter(dbCommand, DbType.DateTime, "@start_delivery_date", purchaseOrderCriteria.mStartDeliveyDate);

                if (purchaseOrderCriteria.mEndDeliveryDate != DateTime.MinValue)
                    Helpers.CreateParameter(dbCommand, DbType.DateTime, "@end_delivery_date", purchaseOrderCriteria.mEndDeliveryDate);

                Helpers.CreateParameter(dbCommand, DbType.Boolean, "@for_rr", purchaseOrderCriteria.mForRr);
                Helpers.CreateParameter(dbCommand, DbType.Boolean, "@for_cm", purchaseOrderCriteria.mForCm);

                dbCommand.Connection.Open();
                dbCommand.ExecuteNonQuery();
                dbCommand.Connection.Close();

                // The value is read after ExecuteNonQuery has finished, when output parameters are
                // filled in. If the procedure leaves it NULL, the unboxing cast to int throws
                // InvalidCastException. The return inside the using block still disposes the
                // command.
                return (int)dbCommand.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Validates first, so an invalid order throws before any command is built or connection
        /// opened. On success it returns the id that Helpers.GetBusinessBaseId reads from the
        /// command after the insert or update.
        /// </summary>
        public static int Save(PurchaseOrder myPurchaseOrder)
        {
            if (!myPurchaseOrder.Validate())
            {
                throw new InvalidSaveOperationException("Can't save a purchaseOrder in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }

            int businessBaseId = 0;
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spPurchaseOrderInsertUpdateSingleItem";

                Helpers.CreateParameter(dbCommand, DbType.DateTime, "@date", myPurchaseOrder.mDate);
                Helpers.CreateParameter(dbCommand, DbType.DateTime, "@delivery_date", myPurchaseOrder.mDeliveryDate);
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@purchase_request_id", myPurchaseOrder.mPurchaseRequestId);
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@supplier_id", myPurchaseOrder.mSupplierId);

                Helpers.CreateParameter(dbCommand, DbType.Int32, "@prepared_by_id", myPurchaseOrder.mPreparedById);
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@checked_by_id", myPurchaseOrder.mCheckedById);
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@approved_by_id", myPurchaseOrder.mApprovedById);
                
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@currency_by_id", myPurchaseOrder.mCurrencyId);
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@incoterms_by_id", myPurchaseOrder.mIncotermsId);
                
                Helpers.CreateParameter(dbCommand, DbType.DateTime, "@shipment_date", myPurchaseOrder.mShipmentDate);
                Helpers.CreateParameter(dbCommand, DbType.String, "@transaction_type", myPurchaseOrder.mTransactionType);
                Helpers.CreateParameter(dbCommand, DbType.String, "@category_type", myPurchaseOrder.mCategoryType);

                Helpers.CreateParameter(dbCommand, DbType.Int32, "@mode_of_payment_by_id", myPurchaseOrder.mModeOfPaymentById);
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@transaction_book_by_id", myPurchaseOrder.mTransactionBookById);
                Helpers.CreateParameter(dbCommand, DbType.String, "@purpose", myPurchaseOrder.mPurpose);
                Helpers.CreateParameter(dbCommand, DbType.String, "@payment_terms", myPurchaseOrder.mPaymentTerms);
                Helpers.CreateParameter(dbCommand, DbType.Boolean, "@post", myPurchaseOrder.mPost);
                // Always true, whatever state the order is in.
                Helpers.CreateParameter(dbCommand, DbType.Boolean, "@isBrowseAP", true);

                Helpers.CreateParameter(dbCommand, DbType.String, "@cancelled_by", myPurchaseOrder.mCancelledBy == null ? DBNull.Value.ToString() : myPurchaseOrder.mCancelledBy);
                // An order that was never cancelled keeps mCancelledDate at DateTime.MinValue,
                // which is stored as a database NULL. When the row is read back, the DBNull check
                // in FillDataRecord leaves mCancelledDate at its default.
                if (myPurchaseOrder.mCancelledDate != DateTime.MinValue)
                    Helpers.CreateParameter(dbCommand, DbType.DateTime, "@cancelled_date", myPurchaseOrder.mCancelledDate);
                else
                    Helpers.CreateParameter(dbCommand, DbType.DateTime, "@cancelled_date", DBNull.Value);
                Helpers.CreateParameter(dbCommand, DbType.String, "@cancelled_remarks", myPurchaseOrder.mCancelledRemarks == null ? DBNull.Value.ToString() : myPurchaseOrder.mCancelledRemarks);

                Helpers.CreateParameter(dbCommand, DbType.Boolean, "@is_vat_inclusive", myPurchaseOrder.mIsVatInclusive);
                Helpers.CreateParameter(dbCommand, DbType.Boolean, "@is_add_vat", myPurchaseOrder.mIsAddVat);
                Helpers.CreateParameter(dbCommand, DbType.Decimal, "@add_vat_value", myPurchaseOrder.mAddVatValue);
                Helpers.CreateParameter(dbCommand, DbType.Boolean, "@is_exempt", myPurchaseOrder.mIsExempt);

                Helpers.CreateParameter(dbCommand, DbType.Int32, "@department_id", myPurchaseOrder.mDepartmentId);
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@noted_by_id", myPurchaseOrder.mNotedById);

                Helpers.CreateParameter(dbCommand, DbType.Boolean, "@with_quote", myPurchaseOrder.mWithQuote);
                Helpers.CreateParameter(dbCommand, DbType.String, "@subject_for_email", myPurchaseOrder.mSubjectForEmail);
                Helpers.CreateParameter(dbCommand, DbType.String, "@notes", myPurchaseOrder.mNotes);

                Helpers.CreateParameter(dbCommand, DbType.DateTime, "@good_thru_date", myPurchaseOrder.mGoodThruDate);

                Helpers.CreateParameter(dbCommand, DbType.String, "@pr_number", myPurchaseOrder.mPrNumber);
                Helpers.CreateParameter(dbCommand, DbType.String, "@canvass_no", myPurchaseOrder.mCanvassNo);

                Helpers.CreateParameter(dbCommand, DbType.Int32, "@disapproved_by_id", myPurchaseOrder.mDisapprovedById);

                Helpers.CreateParameter(dbCommand, DbType.String, "@disapproved_remarks", myPurchaseOrder.mDisapprovedRemarks);

                Helpers.CreateParameter(dbCommand, DbType.Decimal, "@addtl_charges", myPurchaseOrder.mAddtlCharges);

                // Set save parameters.
                Helpers.SetSaveParameters(dbCommand, myPurchaseOrder);

                dbCommand.Connection.Open();
                // The affected-row count decides success. Zero rows is treated as a concurrent
                // change by another user rather than a missing record.
                int rowAffected = dbCommand.ExecuteNonQuery();

                if (rowAffected == 0)
                {
                    // The connection is closed here because the throw skips the Close at the end
                    // of the using block.
                    dbCommand.Connection.Close();
                    throw new DBConcurrencyException("Can't update purchaseOrder as it has been updated by someone else");
                }

                //get new inserted id
                businessBaseId = Helpers.GetBusinessBaseId(dbCommand);


                dbCommand.Connection.Close();
            }

            return businessBaseId;
        }

        /// <summary>
        /// Reads one integer per row from a table-valued function. With no rows the while loop
        /// never runs and an empty list is returned, so no HasRows check is needed.
        /// </summary>
        public static List<int> GetProcessedInRRIds()
        {
            List<int> result = new List<int>();
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.Text;
                dbCommand.CommandText = "SELECT processed_in_rr FROM dbo.syBa_fnGetProcessedInRRIds_PurchaseOrder()";

                dbCommand.Connection.Open();
                using (DbDataReader dataReader = dbCommand.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        // Unboxing to int requires a non-null integer column, and a NULL would
                        // throw InvalidCastException.
                        int purchaseOrderId = (int)dataReader["processed_in_rr"];
                        result.Add(purchaseOrderId);
                    }
                }
                dbCommand.Connection.Close();
            }

            return result;
        }

        /// <summary>
        /// Follows the same pattern as GetProcessedInRRIds against a different function, so an
        /// empty result gives an empty list and a NULL id throws on the cast.
        /// </summary>
        public static List<int> GetPartialReceivedProcessedInRRIds()
        {
            List<int> result = new List<int>();
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.Text;
                dbCommand.CommandText = "SELECT processed_in_rr FROM dbo.syBa_fnGetPartialReceivedProcessedInRRIds_PurchaseOrder()";

                dbCommand.Connection.Open();
                using (DbDataReader dataReader = dbCommand.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        int purchaseOrderId = (int)dataReader["processed_in_rr"];
                        result.Add(purchaseOrderId);
                    }
                }
                dbCommand.Connection.Close();
            }

            return result;
        }

        /// <summary>
        /// Returns per-status totals rather than orders. Each row becomes a PurchaseOrder whose
        /// only filled fields are the counters set in FillDataRecordOfTransactionCount.
        /// </summary>
        public static PurchaseOrderCollection GetTransactionCount(PurchaseOrderCriteria purchaseOrderCriteria)
        {
            PurchaseOrderCollection poc = new PurchaseOrderCollection();
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.Text;
                // The four parameters are passed by position, so their order here must match the
                // function's parameter order.
                dbCommand.CommandText = "SELECT * FROM syBa_fnGetListPurchaseOrderTransactionCount(@start_date, @end_date, @start_delivery_date, @end_delivery_date)";

                // Unlike GetList, every parameter is always added here, because the function call
                // names all four. An unset start or end order date becomes a database NULL. For
                // example, a criteria object with only mEndDate set sends NULL for @start_date.
                Helpers.CreateParameter(dbCommand, DbType.DateTime, "@start_date", purchaseOrderCriteria.mStartDate != DateTime.MinValue ? (object)purchaseOrderCriteria.mStartDate : DBNull.Value);
                Helpers.CreateParameter(dbCommand, DbType.DateTime, "@end_date", purchaseOrderCriteria.mEndDate != DateTime.MinValue ? (object)purchaseOrderCriteria.mEndDate : DBNull.Value);
                Helpers.CreateParameter(dbCommand, DbType.DateTime, "@start_delivery_date", (object)purchaseOrderCriteria.mStartDeliveyDate ?? DBNull.Value);
                Helpers.CreateParameter(dbCommand, DbType.DateTime, "@end_delivery_date", (object)purchaseOrderCriteria.mEndDeliveryDate ?? DBNull.Value);

                dbCommand.Connection.Open();
                using (DbDataReader dataReader = dbCommand.ExecuteReader())
                {
                    if (dataReader.HasRows)
                    {
                        poc = new PurchaseOrderCollection();
                        while (dataReader.Read())
                        {
                            poc.Add(FillDataRecordOfTransactionCount(dataReader));
                        }

                        dataReader.Close();
                    }
                }
                dbCommand.Connection.Close();
            }

            return poc;
        }

        /// <summary>
        /// Returns true when the delete procedure reports at least one affected row, and false when
        /// it reports zero, for example when no order has that id.
        /// </summary>
        public static bool Delete(int id)
        {
            int rowAffected = 0;

            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spPurchaseOrderDeleteSingleItem";

                Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", id);

                dbCommand.Connection.Open();
                rowAffected = dbCommand.ExecuteNonQuery();
                dbCommand.Connection.Close();
            }
            return rowAffected > 0;
        }

        /// <summary>
        /// Marks an order as reprinted and returns false when no row has the given id.
        /// </summary>
        public static bool PrintUpdate(int id)
        {
            int rowAffected = 0;

            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.Text;
                // The flag is only ever set to 1 here. Nothing in this class sets it back to 0,
                // and Save does not send it, so it survives later saves made through this class.
                dbCommand.CommandText = "UPDATE syBa_PurchaseOrder SET is_reprinted = 1 WHERE id = @id";

                Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", id);

                dbCommand.Connection.Open();
                rowAffected = dbCommand.ExecuteNonQuery();
                dbCommand.Connection.Close();
            }
            return rowAffected > 0;
        }

        /// <summary>
        /// Maps one full order row. Every column named here must be in the result set, or
        /// GetOrdinal throws. Apart from the four columns checked for DBNull, every column must be
        /// non-null, because the typed getters throw on NULL. GetItem and GetList share this
        /// mapper, so both procedures must return the same columns.
        /// </summary>
        private static PurchaseOrder FillDataRecord(IDataRecord myDataRecord)
        {
            PurchaseOrder purchaseOrder = new PurchaseOrder();

            purchaseOrder.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            purchaseOrder.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            purchaseOrder.mDeliveryDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("delivery_date"));
            purchaseOrder.mPurchaseRequestId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("purchase_request_id"));
            purchaseOrder.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            purchaseOrder.mSupplierName = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier_name"));
            purchaseOrder.mSupplierId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("supplier_id"));
            
            purchaseOrder.mPreparedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("prepared_by_name"));
            purchaseOrder.mPreparedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("prepared_by_id"));
            purchaseOrder.mCheckedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("checked_by_name"));
            purchaseOrder.mCheckedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("checked_by_id"));
            purchaseOrder.mApprovedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("approved_by_name"));
            purchaseOrder.mApprovedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("approved_by_id"));
            
            // The column names for currency and incoterms match the parameter names Save uses,
            // while the fields are mCurrencyId and mIncotermsId.
            purchaseOrder.mCurrencyId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("currency_by_id"));
            purchaseOrder.mIncotermsId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("incoterms_by_id"));
            
            purchaseOrder.mShipmentDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("shipment_date"));
            purchaseOrder.mTransactionType = myDataRecord.GetString(myDataRecord.GetOrdinal("transaction_type"));
            purchaseOrder.mCategoryType = myDataRecord.GetString(myDataRecord.GetOrdinal("category_type"));
            
            purchaseOrder.mModeOfPaymentByName = myDataRecord.GetString(myDataRecord.GetOrdinal("mode_of_payment_by_name"));
            purchaseOrder.mModeOfPaymentById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("mode_of_payment_by_id"));
            purchaseOrder.mTransactionBookByName = myDataRecord.GetString(myDataRecord.GetOrdinal("transaction_book_by_name"));
            purchaseOrder.mTransactionBookById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("transaction_book_by_id"));

            // mPurpose is filled from the concat_remarks column, while Save sends the same field
            // as @purpose. A read-then-save round trip therefore writes whatever the procedure
            // puts in concat_remarks back as the purpose.
            purchaseOrder.mPurpose = myDataRecord.GetString(myDataRecord.GetOrdinal("concat_remarks"));
            purchaseOrder.mPaymentTerms = myDataRecord.GetString(myDataRecord.GetOrdinal("payment_terms"));
            purchaseOrder.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));

            // Only the cancellation columns and approved_by_date are nullable here. When they are
            // NULL, the fields keep the defaults from new PurchaseOrder().
            if (myDataRecord["cancelled_by"] != DBNull.Value) purchaseOrder.mCancelledBy = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_by"));
            if (myDataRecord["cancelled_date"] != DBNull.Value) purchaseOrder.mCancelledDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("cancelled_date"));
            if (myDataRecord["cancelled_remarks"] != DBNull.Value) purchaseOrder.mCancelledRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_remarks"));
            purchaseOrder.mIsReprinted = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_reprinted"));

            purchaseOrder.mIsVatInclusive = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_vat_inclusive"));
            purchaseOrder.mIsAddVat = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_add_vat"));
            purchaseOrder.mAddVatValue = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("add_vat_value"));
            purchaseOrder.mIsExempt = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_exempt"));
            
            purchaseOrder.mDepartmentId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("department_id"));
            purchaseOrder.mNotedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("noted_by_id"));
            purchaseOrder.mNotedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("noted_by_name"));

            // The column is pr_no, while Save sends the same field as @pr_number.
            purchaseOrder.mPrNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("pr_no"));

            purchaseOrder.mWithQuote = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("with_quote"));
            purchaseOrder.mSubjectForEmail = myDataRecord.GetString(myDataRecord.GetOrdinal("subject_for_email"));
            purchaseOrder.mNotes = myDataRecord.GetString(myDataRecord.GetOrdinal("notes"));
            purchaseOrder.mGoodThruDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("good_thru_date"));

            purchaseOrder.mCanvassNo = myDataRecord.GetString(myDataRecord.GetOrdinal("canvass_no"));

            purchaseOrder.mDisapprovedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("disapproved_by_id"));
            purchaseOrder.mDisapprovedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("disapproved_by_name"));

            purchaseOrder.mDisapprovedRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("disapproved_remarks"));

            // GetDecimal requires the column to be a decimal type, since no conversion is done
            // here.
            purchaseOrder.mAddtlCharges = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("addtl_charges"));

            if (myDataRecord["approved_by_date"] != DBNull.Value) purchaseOrder.mApprovedByDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("approved_by_date"));

            return purchaseOrder;
        }

        /// <summary>
        /// Maps one row of status counts. The nine columns must all be present, non-null integers.
        /// No other PurchaseOrder fields are set, so ids and names stay at their defaults.
        /// </summary>
        private static PurchaseOrder FillDataRecordOfTransactionCount(IDataRecord myDataRecord)
        {
            PurchaseOrder purchaseOrder = new PurchaseOrder();

            purchaseOrder.mForChecking = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForChecking"));
            purchaseOrder.mForNotation = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForNotation"));
            purchaseOrder.mForApproval = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForApproval"));
            purchaseOrder.mApproved = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Approved"));
            purchaseOrder.mDisapproved = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Disapproved"));
            purchaseOrder.mCancelled = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Cancelled"));
            purchaseOrder.mPartiallyReceived = myDataRecord.GetInt32(myDataRecord.GetOrdinal("PartiallyReceived"));
            purchaseOrder.mReceived = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Received"));
            // The total is taken from the function's own column, not summed from the counts above,
            // so it can differ from their sum only if the function computes it that way.
            purchaseOrder.mTotal = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Total"));

            return purchaseOrder;
        }

        /// <summary>
        /// Maps only the id and the four signature images, which is why orders from
        /// GetListPurchaseOrderSignatories carry no other data.
        /// </summary>
        private static PurchaseOrder FillDataRecordSignatories(IDataRecord myDataRecord)
        {
            PurchaseOrder purchaseOrder = new PurchaseOrder();

            purchaseOrder.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            
            // A NULL signature leaves the field null rather than an empty array, so callers must
            // check for null before using an image. A non-null value must be binary data, or the
            // cast to byte[] throws.
            if (myDataRecord["prepared_by_signature"] != DBNull.Value) purchaseOrder.mPreparedBySignature = (byte[])myDataRecord.GetValue(myDataRecord.GetOrdinal("prepared_by_signature"));
            if (myDataRecord["approved_by_signature"] != DBNull.Value) purchaseOrder.mApprovedBySignature = (byte[])myDataRecord.GetValue(myDataRecord.GetOrdinal("approved_by_signature"));
            if (myDataRecord["checked_by_signature"] != DBNull.Value) purchaseOrder.mCheckedBySignature = (byte[])myDataRecord.GetValue(myDataRecord.GetOrdinal("checked_by_signature"));
            if (myDataRecord["noted_by_signature"] != DBNull.Value) purchaseOrder.mNotedBySignature = (byte[])myDataRecord.GetValue(myDataRecord.GetOrdinal("noted_by_signature"));

            return purchaseOrder;
        }
    }
}

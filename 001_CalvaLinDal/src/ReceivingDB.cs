/*
 * Reads and writes receiving records through stored procedures, SQL text and a table-valued
 * function, and maps each result row into a Receiving object. Each query method builds a command
 * with AppConfiguration.CreateCommand and adds parameters from a ReceivingCriteria through
 * Helpers.CreateParameter. It then opens the command's connection and hands each row to one of the
 * private Fill methods, which find columns by name. Different queries return different column
 * sets, so the Receiving objects they produce carry only the fields their Fill method sets. Write
 * methods run ExecuteNonQuery and turn the affected-row count into a bool, an int or an exception.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Data.Common;
using System.Data;
using CalvaLin.BusinessEntities;

namespace CalvaLin.Dal
{
 /// <summary>
 /// The class holds no fields, and every call builds, uses and disposes its own command, so the
 /// methods share no state and need no call order.
 /// </summary>
 public class ReceivingDB
 {
    /// <summary>
    /// Returns the receiving whose id matches, or null when the procedure returns no row. Only the
    /// first row is read, even if more come back.
    /// </summary>
    public static Receiving GetItem(int receivingId)
    {
        Debug.WriteLine(string.Format("DALDGet LevelId={0}", receivingId));
        Receiving receiving = null;
        using (DbCommand myCommand = AppConfiguration.CreateCommand())
        {
            myCommand.CommandType = CommandType.StoredProcedure;
            myCommand.CommandText = "syBa_spReceivingSelectSingleItem";

            Helpers.CreateParameter(myCommand,
                                        DbType.Int32,
                                        "@id",
                                        receivingId);

            // The connection belongs to the command made by AppConfiguration.CreateCommand and
            // must be opened before ExecuteReader. The using blocks dispose the reader and the
            // command even if reading throws.
            myCommand.Connection.Open();
            using (DbDataReader myDataReader = myCommand.ExecuteReader())
            {
                // Load first row
                if (myDataReader.Read())
                {
                    receiving = FillDataRecord(myDataReader);
                }
                myDataReader.Close();
            }

            myCommand.Connection.Close();
        }
        return receiving;
    }

    public static ReceivingCollection GetList(ReceivingCriteria receivingCriteria)
    {
        Debug.WriteLine(string.Format("DALGA BrandCriteria"));
        ReceivingCollection receivingCollection = new ReceivingCollection();

        using (DbCommand myCommand = AppConfiguration.CreateCommand())
        {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spReceivingSearchList";
                // With only mStartDate set, the command carries @start_date, @for_dm and
                // @current_user, and no @end_date.
                if (receivingCriteria.mStartDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand,
                                            DbType.DateTime,
                                            "@start_date",
                                            receivingCriteria.mStartDate);
                if (receivingCriteria.mEndDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand,
                                            DbType.DateTime,
                                            "@end_date",
                                            receivingCriteria.mEndDate);

				Helpers.CreateParameter(myCommand,
                                        DbType.Boolean,
                                        "@for_dm",
                                        receivingCriteria.mForDm);

				Helpers.CreateParameter(myCommand,
								        DbType.Int32,
								        "@current_user",
								        receivingCriteria.mUserId);

				myCommand.Connection.Open();
            using (DbDataReader myDataReader = myCommand.ExecuteReader())
            {
                if (myDataReader.HasRows)
                {
                    receivingCollection = new ReceivingCollection();
                    while (myDataReader.Read())
                    {
                        receivingCollection.Add(FillDataRecord(myDataReader));
                    }
                    myDataReader.Close();
                }
            }

            myCommand.Connection.Close();
        }

        return receivingCollection;
    }

    /// <summary>
    /// Returns rows from the inspection time-limit procedure, mapped by
    /// FillInspectionTimeLimitDataRecord into partial Receiving objects. These carry item, unit and
    /// quantity fields rather than the approval fields that FillDataRecord sets.
    /// </summary>
    public static ReceivingCollection GetInspectionTimeLimitData(ReceivingCriteria criteria)
    {
        ReceivingCollection receivingCollection = new ReceivingCollection();

        using (DbCommand myCommand = AppConfiguration.CreateCommand())
        {
            myCommand.CommandType = CommandType.StoredProcedure;
            myCommand.CommandText = "syBa_GetInspectionTimeLimitData";

            // Unlike GetList, both dates are always added: a date left at DateTime.MinValue is
            // passed as that value, not omitted.
            Helpers.CreateParameter(myCommand,
			                DbType.DateTime,
			                "@start_date",
			                criteria.mStartDate);

            Helpers.CreateParameter(myCommand,
			                DbType.DateTime,
			                "@end_date",
			                criteria.mEndDate);

            myCommand.Connection.Open();
            using (DbDataReader myDataReader = myCommand.ExecuteReader())
            {
                if (myDataReader.HasRows)
                {
                    receivingCollection = new ReceivingCollection();
                    while (myDataReader.Read())
                    {
                        receivingCollection.Add(FillInspectionTimeLimitDataRecord(myDataReader));
                    }
                    myDataReader.Close();
                }
            }

            myCommand.Connection.Close();
        }

        return receivingCollection;
    }

    /// <summary>
    /// Same pattern as GetInspectionTimeLimitData, but it adds a transaction type filter and maps
    /// rows with FillTransactionViewerDataRecord. An empty result still returns a non-null
    /// collection.
    /// </summary>
    public static ReceivingCollection GetTransactionViewerData(ReceivingCriteria criteria)
    {
        ReceivingCollection receivingCollection = new ReceivingCollection();

        using (DbCommand myCommand = AppConfiguration.CreateCommand())
        {
            myCommand.CommandType = CommandType.StoredProcedure;
            myCommand.CommandText = "syBa_GetTransactionViewerData";

            Helpers.CreateParameter(myCommand,
			                DbType.DateTime,
			                "@start_date",
                            criteria.mStartDate);

            Helpers.CreateParameter(myCommand,
			                DbType.DateTime,
			                "@end_date",
			                criteria.mEndDate);

            // A null mTransactionType is replaced so that this parameter always carries a non-null
            // string.
            Helpers.CreateParameter(myCommand,
                            DbType.String,
                            "@transaction_type",
                            criteria.mTransactionType != null ? criteria.mTransactionType : "");

            myCommand.Connection.Open();
            using (DbDataReader myDataReader = myCommand.ExecuteReader())
            {
                if (myDataReader.HasRows)
                {
                    receivingCollection = new ReceivingCollection();
                    while (myDataReader.Read())
                    {
                        receivingCollection.Add(FillTransactionViewerDataRecord(myDataReader));
                    }
                    myDataReader.Close();
                }
            }

            myCommand.Connection.Close();
        }

        return receivingCollection;
    }

    public static int SelectCountForGetList(ReceivingCriteria receivingCriteria)
    {
        using (DbCommand myCommand = AppConfiguration.CreateCommand())
        {
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.CommandText = "syBa_spReceivingSearchList";
            // @record_count is built by hand rather than through Helpers.CreateParameter because
            // it needs ParameterDirection.InputOutput. It starts at 0, and the procedure is
            // expected to overwrite it.
            DbParameter param = myCommand.CreateParameter();
            param.DbType = DbType.Int32;
            param.Direction = ParameterDirection.InputOutput;
            param.ParameterName = "@record_count";
            param.Value = 0;
            myCommand.Parameters.Add(param);

            // A date left at DateTime.MinValue means no bound, so the parameter is not added at
            // all and the procedure's default applies. GetList builds its dates and @for_dm the
            // same way, so the count and the list cover the same rows. @current_user is not sent
            // here.
            if (receivingCriteria.mStartDate != DateTime.MinValue)
				Helpers.CreateParameter(myCommand,
										DbType.DateTime,
										"@start_date",
										receivingCriteria.mStartDate);
            if (receivingCriteria.mEndDate != DateTime.MinValue)
				Helpers.CreateParameter(myCommand,
										DbType.DateTime,
										"@end_date",
										receivingCriteria.mEndDate);

			Helpers.CreateParameter(myCommand,
									DbType.Boolean,
									"@for_dm",
									receivingCriteria.mForDm);

            myCommand.Connection.Open();
            // ExecuteNonQuery runs the procedure without reading any rows it returns; only the
            // output parameter is used.
            myCommand.ExecuteNonQuery();
            myCommand.Connection.Close();
            
            // Output values stay on the parameter object after the command runs, so reading after
            // the connection closes still works. The value must be an integer for the cast to
            // succeed.
            return (int)myCommand.Parameters["@record_count"].Value;                        
        }
    }

	/// <summary>
	/// Returns rows of per-status counts from the table-valued function, each packed into a
	/// Receiving by FillDataRecordOfTransactionCount. These objects are not entity records.
	/// </summary>
	public static ReceivingCollection GetTransactionCount(ReceivingCriteria receivingCriteria)
	{
        Debug.WriteLine(string.Format("DALGA BrandCriteria"));
        ReceivingCollection receivingCollection = new ReceivingCollection();

        using (DbCommand myCommand = AppConfiguration.CreateCommand())
        {
                myCommand.CommandType = CommandType.Text;
                // The SQL text always passes both arguments to the function, so both parameters
                // must exist on the command even when a date is not set.
                myCommand.CommandText = "SELECT * FROM syBa_fnGetListReceivingTransactionCount(@start_date, @end_date)";
                
                // A date left at DateTime.MinValue becomes DBNull.Value here instead of being
                // omitted. For example, with no start date set, the function runs as (NULL,
                // @end_date). The (object) cast gives both branches of the conditional one type.
                Helpers.CreateParameter(myCommand,
                                        DbType.DateTime,
                                        "@start_date",
                                        receivingCriteria.mStartDate != DateTime.MinValue ? receivingCriteria.mStartDate : (object)DBNull.Value);
                
                Helpers.CreateParameter(myCommand,
                                        DbType.DateTime,
                                        "@end_date",
                                        receivingCriteria.mEndDate != DateTime.MinValue ? receivingCriteria.mEndDate : (object)DBNull.Value);


                myCommand.Connection.Open();
            using (DbDataReader myDataReader = myCommand.ExecuteReader())
            {
                if (myDataReader.HasRows)
                {
                    receivingCollection = new ReceivingCollection();
                    while (myDataReader.Read())
                    {
                        receivingCollection.Add(FillDataRecordOfTransactionCount(myDataReader));
                    }
                    myDataReader.Close();
                }
            }

            myCommand.Connection.Close();
        }

        return receivingCollection;	}

    /// <summary>
    /// Inserts or updates one receiving through the insert/update procedure and returns the value
    /// from Helpers.GetBusinessBaseId. It throws InvalidSaveOperationException before any database
    /// work when Validate fails, and DBConcurrencyException when no row is affected.
    /// </summary>
    public static int Save(Receiving myReceiving)
    {
        // Validation runs before the command is built, so an entity that fails Validate never
        // reaches the database.
        if (!myReceiving.Validate())
        {
            throw new Validation.InvalidSaveOperationException("Can't save a receiving in an Invalid state. Make sure that IsValid() returns true before you call Save().");
        }
   
		int affectedRows = 0;
		using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				myCommand.CommandText = "syBa_spReceivingInsertUpdateSingleItem";

				Helpers.CreateParameter(myCommand,
										DbType.Int32,
										"@purchase_order_id",
										myReceiving.mPurchaseOrderId);

				Helpers.CreateParameter(myCommand,
										DbType.String,
										"@invoice_no",
										myReceiving.mInvoiceNo);

				Helpers.CreateParameter(myCommand,
										DbType.String,
										"@dr_no",
										myReceiving.mDrNo);
            
				Helpers.CreateParameter(myCommand,
										DbType.String,
										"@ied_no",
										myReceiving.mIedNo);
            
				Helpers.CreateParameter(myCommand,
										DbType.Int32,
										"@prepared_by_id",
										myReceiving.mPreparedById);
                        
				Helpers.CreateParameter(myCommand,
										DbType.Int32,
										"@checked_by_id",
										myReceiving.mCheckedById);

				Helpers.CreateParameter(myCommand,
										DbType.Int32,
										"@approved_by_id",
										myReceiving.mApprovedById);

				Helpers.CreateParameter(myCommand,
										DbType.Int32,
										"@posted_by_id",
										myReceiving.mPostedById);

				Helpers.CreateParameter(myCommand,
										DbType.Int32,
										"@supplier_id",
										myReceiving.mSupplierId);

                Helpers.CreateParameter(myCommand,
                                        DbType.Boolean,
                                        "@post",
                                        myReceiving.mPost);

                Helpers.CreateParameter(myCommand,
										DbType.String,
										"@remarks",
										myReceiving.mRemarks);
                
                // A null mOtherStatus is replaced by DBNull.Value.ToString(), a string, so the
                // parameter is never null. @cancelled_by and @cancelled_remarks below are handled
                // the same way.
                Helpers.CreateParameter(myCommand,
                                        DbType.String,
                                        "@others_status",
                                        myReceiving.mOtherStatus ?? DBNull.Value.ToString());
                Helpers.CreateParameter(myCommand,
                                        DbType.String,
                                        "@cancelled_by",
                                        myReceiving.mCancelledBy ?? DBNull.Value.ToString());
                // A cancelled date left at DateTime.MinValue is sent as DBNull.Value itself, not
                // as a string, so the procedure gets a database null for this parameter.
                if (myReceiving.mCancelledDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand,
                                            DbType.DateTime,
                                            "@cancelled_date",
                                            myReceiving.mCancelledDate);
                else
                    Helpers.CreateParameter(myCommand,
                        DbType.DateTime,
                        "@cancelled_date",
                        DBNull.Value);

                Helpers.CreateParameter(myCommand,
                                        DbType.String,
                                        "@cancelled_remarks",
                                        myReceiving.mCancelledRemarks ?? DBNull.Value.ToString());

                Helpers.CreateParameter(myCommand,
										DbType.Int32,
										"@company_names_id",
										myReceiving.mCompanyNamesId);

                // Helpers.SetSaveParameters is called after all field parameters and before the
                // connection opens. Whatever it sets on the command is therefore in place for
                // execution and for GetBusinessBaseId afterwards.
                Helpers.SetSaveParameters(myCommand, myReceiving);

                myCommand.Connection.Open();
            affectedRows = myCommand.ExecuteNonQuery();
            // If no rows are affected, the update is treated as lost to a concurrent change or
            // deletion. The connection is closed and a DBConcurrencyException is raised.
            if (affectedRows == 0)
            {
                // exception: update no rows affected so some else has deleted the reocrd
                myCommand.Connection.Close();
                throw new DBConcurrencyException("Can't update receiving as it has been updated by someone else");
            }
            // affectedRows is reused for the value Helpers.GetBusinessBaseId reads from the
            // executed command. That value, not a row count, is what Save returns, and it is read
            // before the connection closes.
            affectedRows = Helpers.GetBusinessBaseId(myCommand);
            myCommand.Connection.Close();
        }
        return affectedRows;
    }

    /// <summary>
    /// Sets is_reprinted to 1 on the receiving with this id. An id that matches no row gives 0
    /// affected rows and so false. Calling it again on the same id still returns true, because the
    /// row still matches.
    /// </summary>
    public static bool PrintUpdate(int id)
    {
        int affectedRows = 0;
        using (DbCommand myCommand = AppConfiguration.CreateCommand())
        {
            myCommand.CommandType = CommandType.Text;
            myCommand.CommandText = "UPDATE syBa_Receiving SET is_reprinted = 1 WHERE id = @id";
            
            Helpers.CreateParameter(myCommand,
                                    DbType.Int32,
                                    "@id",
                                    id);
            
            myCommand.Connection.Open();
            affectedRows = myCommand.ExecuteNonQuery();
            myCommand.Connection.Close();
        }

        return affectedRows > 0;
    }

    /// <summary>
    /// Deletes through the procedure and returns true only when ExecuteNonQuery reports at least
    /// one affected row.
    /// </summary>
    public static bool Delete(int id)
    {
        int affectedRows = 0;
        using (DbCommand myCommand = AppConfiguration.CreateCommand())
        {
            myCommand.CommandType = CommandType.StoredProcedure;
            myCommand.CommandText = "syBa_spReceivingDeleteSingleItem";

            Helpers.CreateParameter(myCommand,
                                        DbType.Int32,
                                        "@id",
                                        id);

            myCommand.Connection.Open();
            affectedRows = myCommand.ExecuteNonQuery();
            myCommand.Connection.Close();
        }

        return affectedRows > 0;
    }

	/// <summary>
	/// Sets inspection_time_limit on a syBa_ReceivingDetail row, not on syBa_Receiving, so id is
	/// matched against detail rows. It returns the raw affected-row count, 0 when nothing matches,
	/// instead of a bool like PrintUpdate and Delete.
	/// </summary>
	public static int Update(int id, string inspectionTimeLimit)
	{
		int affectedRows = 0;
		using (DbCommand myCommand = AppConfiguration.CreateCommand())
		{
			myCommand.CommandType = CommandType.Text;
			myCommand.CommandText = "UPDATE syBa_ReceivingDetail SET inspection_time_limit = @inspectionTimeLimit WHERE id = @id";

			Helpers.CreateParameter(myCommand,
									DbType.Int32,
									"@id",
									id);

			// The time limit is passed as given, as a string, with no null substitution, unlike
			// the string fields in Save.
			Helpers.CreateParameter(myCommand,
									DbType.String,
									"@inspectionTimeLimit",
									inspectionTimeLimit);
			myCommand.Connection.Open();
			affectedRows = myCommand.ExecuteNonQuery();
			myCommand.Connection.Close();
		}

		return affectedRows;
	}

	/// <summary>
	/// Maps one row from the single-item and search procedures into a full Receiving. Columns are
	/// found by name through GetOrdinal, so their order in the result does not matter, but every
	/// named column must exist. Columns checked against DBNull.Value are optional; every other
	/// column is read with a typed getter, which throws on a database null, so it must be non-null
	/// in every row.
	/// </summary>
	private static Receiving FillDataRecord(IDataRecord myDataRecord)
    {
        Debug.WriteLine(string.Format("BAFillrecord"));

        Receiving myReceiving = new Receiving();
        myReceiving.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
        myReceiving.mDateFiled = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date_filed"));
        // The indexer returns DBNull.Value for a null column, which is how each optional field is
        // detected before its typed getter runs. A null leaves the field at whatever a new
        // Receiving starts with.
        if (myDataRecord["date"] != DBNull.Value)
            myReceiving.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
        myReceiving.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
        myReceiving.mPurchaseOrderNo = myDataRecord.GetString(myDataRecord.GetOrdinal("purchase_order_no"));
        myReceiving.mPurchaseOrderId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("purchase_order_id"));
        myReceiving.mSupplierId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("supplier_id"));
        if (myDataRecord["supplier_name"] != DBNull.Value)
            myReceiving.mSupplierName = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier_name"));
        myReceiving.mInvoiceNo = myDataRecord.GetString(myDataRecord.GetOrdinal("invoice_no"));
        myReceiving.mDrNo = myDataRecord.GetString(myDataRecord.GetOrdinal("dr_no"));
        myReceiving.mIedNo = myDataRecord.GetString(myDataRecord.GetOrdinal("ied_no"));
        myReceiving.mPreparedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("prepared_by_name"));
        if (myDataRecord["prepared_by_id"] != DBNull.Value)
            myReceiving.mPreparedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("prepared_by_id"));
        myReceiving.mCheckedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("checked_by_name"));
        myReceiving.mCheckedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("checked_by_id"));
        myReceiving.mApprovedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("approved_by_name"));
        myReceiving.mApprovedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("approved_by_id"));
        myReceiving.mPostedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("posted_by_name"));
        myReceiving.mPostedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("posted_by_id"));
        myReceiving.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
        myReceiving.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
        myReceiving.mOtherStatus = myDataRecord.GetString(myDataRecord.GetOrdinal("others_status"));
        if (myDataRecord["cancelled_by"] != DBNull.Value)
            myReceiving.mCancelledBy = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_by"));
        // A null cancelled_date leaves mCancelledDate untouched. If that starting value is
        // DateTime.MinValue, a later Save sends it back as a database null.
        if (myDataRecord["cancelled_date"] != DBNull.Value)
            myReceiving.mCancelledDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("cancelled_date"));
        if (myDataRecord["cancelled_remarks"] != DBNull.Value)
            myReceiving.mCancelledRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_remarks"));
        // Signature columns are read with GetValue and cast to byte[], so when not null they must
        // hold binary data.
        if (myDataRecord["prepared_by_signature"] != DBNull.Value)
            myReceiving.mPreparedBySignature = (byte[])myDataRecord.GetValue(myDataRecord.GetOrdinal("prepared_by_signature"));
        if (myDataRecord["approved_by_signature"] != DBNull.Value)
            myReceiving.mApprovedBySignature = (byte[])myDataRecord.GetValue(myDataRecord.GetOrdinal("approved_by_signature"));
        if (myDataRecord["checked_by_signature"] != DBNull.Value)
            myReceiving.mCheckedBySignature = (byte[])myDataRecord.GetValue(myDataRecord.GetOrdinal("checked_by_signature"));
        // is_reprinted is the flag that PrintUpdate sets to 1.
        myReceiving.mIsReprinted = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_reprinted"));
        myReceiving.mCompanyNamesId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("company_names_id"));
        return myReceiving;
    }

	/// <summary>
	/// Maps a row from the inspection time-limit procedure, filling only id, time limit, date,
	/// number, supplier, item, unit and quantity. None of these columns is null-checked, and
	/// quantity is read with GetDecimal, so it must be a decimal column.
	/// </summary>
	private static Receiving FillInspectionTimeLimitDataRecord(IDataRecord myDataRecord)
	{
		Debug.WriteLine(string.Format("BAFillrecord"));

		Receiving myReceiving = new Receiving();
		myReceiving.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
		myReceiving.mInspectionTimeLimit = myDataRecord.GetString(myDataRecord.GetOrdinal("inspection_time_limit"));
		myReceiving.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
		myReceiving.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
		myReceiving.mSupplierName = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier_name"));
		myReceiving.mProductCode = myDataRecord.GetString(myDataRecord.GetOrdinal("item_code"));
		myReceiving.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("item_name"));
		myReceiving.mUnit = myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));
		myReceiving.mQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("quantity"));
		return myReceiving;
	}

	/// <summary>
	/// Maps a transaction viewer row: id, supplier, number, date, required date, payments and
	/// transaction type. Each is read with a typed getter and none is null-checked; payments
	/// arrives as a string.
	/// </summary>
	private static Receiving FillTransactionViewerDataRecord(IDataRecord myDataRecord)
	{
		Debug.WriteLine(string.Format("BAFillrecord"));

		Receiving myReceiving = new Receiving();
        myReceiving.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
        myReceiving.mSupplierName = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier_name"));
        myReceiving.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
        myReceiving.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
		myReceiving.mDateRequired = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date_required"));
		myReceiving.mPayments = myDataRecord.GetString(myDataRecord.GetOrdinal("payments"));
		myReceiving.mTransactionType = myDataRecord.GetString(myDataRecord.GetOrdinal("transaction_type"));
		return myReceiving;
	}

	/// <summary>
	/// Packs one row of status counts into the count fields of a Receiving, leaving its other
	/// fields as constructed. Each column is read with GetInt32, so the function must return int
	/// columns with exactly these names.
	/// </summary>
	private static Receiving FillDataRecordOfTransactionCount(IDataRecord myDataRecord)
	{
		Debug.WriteLine(string.Format("BAFillrecord"));

		Receiving myReceiving = new Receiving();
		myReceiving.mForChecking = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForChecking"));
		myReceiving.mForApproval = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForApproval"));
		myReceiving.mApproved = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Approved"));
		myReceiving.mCancelled = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Cancelled"));
        myReceiving.mTotal = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Total"));
        return myReceiving;
	}
 }
}

/*
 * Reads, counts, saves and deletes collection receipt detail rows through stored procedures, and
 * maps each result row into a CollectionReceiptsDetail object. Each public method gets a command
 * from AppConfiguration.CreateCommand, names a stored procedure, adds its parameters through
 * Helpers, opens the command's connection, executes, and closes the connection on the normal path.
 * Four private Fill methods map four different column sets onto the same entity type. Which fields
 * of a returned object are populated therefore depends on which public method produced it. No
 * state is shared between calls: every method is static and builds its own command.
 */
#region

using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

#endregion


namespace CalvaLin.Dal
{
    /// <summary>
    /// All members are static, so callers use them without creating an instance.
    /// </summary>
    public class CollectionReceiptsDetailDB
    {
	    /// <summary>
	    /// Returns the row matching the id, mapped by FillDataRecord, or null when the procedure
	    /// returns no row. Only the first row is read, so any further rows are ignored.
	    /// </summary>
	    public static CollectionReceiptsDetail GetItem(int collectionreceiptsdetailId)
        {
            CollectionReceiptsDetail collectionreceiptsdetail = null;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
				myCommand.CommandType = CommandType.StoredProcedure;
				myCommand.CommandText = @"syBa_spCollectionReceiptsDetailSelectSingleItem";

                // The parameter name must match the stored procedure's own parameter name, because
                // parameters are bound by name.
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", collectionreceiptsdetailId);

                // The command returned by CreateCommand already carries a connection, which must
                // be opened before ExecuteReader can run.
                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.Read())
                        collectionreceiptsdetail = FillDataRecord(myDataReader);
                    
                    myDataReader.Close();
                }

                myCommand.Connection.Close();
            }

            return collectionreceiptsdetail;
        }

		/// <summary>
		/// Returns every row from the search procedure, filtered by receipt id and detail id. When
		/// nothing matches, the result is an empty collection, not null, because the collection
		/// created first is returned unchanged.
		/// </summary>
		public static CollectionReceiptsDetailCollection GetList(CollectionReceiptsDetailCriteria collectionreceiptsdetailCriteria)
        {
            CollectionReceiptsDetailCollection collectionreceiptsdetailCollection = new CollectionReceiptsDetailCollection();
            
			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				myCommand.CommandText = @"syBa_spCollectionReceiptsDetailSearchList";
				
				// Both criteria values are always sent, even when they are zero, so any "no
				// filter" meaning of zero is decided inside the procedure.
				Helpers.CreateParameter(myCommand, DbType.Int32, "@collection_receipts_id", collectionreceiptsdetailCriteria.mCollectionReceiptsId);
			
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", collectionreceiptsdetailCriteria.mId);

				myCommand.Connection.Open();

				using (DbDataReader myDataReader = myCommand.ExecuteReader())
				{
					// The collection is replaced by a new empty one at this point. HasRows
					// therefore only decides whether the read loop runs and does not change what
					// an empty result looks like.
					if(myDataReader.HasRows)
					{
						collectionreceiptsdetailCollection = new CollectionReceiptsDetailCollection();
						
						while (myDataReader.Read())
							collectionreceiptsdetailCollection.Add(FillDataRecord(myDataReader));
						
						myDataReader.Close();
					}
				}

				myCommand.Connection.Close();
			}

			return collectionreceiptsdetailCollection;
		}

		public static int SelectCountForGetList(CollectionReceiptsDetailCriteria collectionreceiptsdetailCriteria)
		{
			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				myCommand.CommandText = @"syBa_spCollectionReceiptsDetailSearchList";
				Helpers.CreateParameter(myCommand, DbType.Int32, "@collection_receipts_id", collectionreceiptsdetailCriteria.mCollectionReceiptsId);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@id", collectionreceiptsdetailCriteria.mId);

				DbParameter returnValue = myCommand.CreateParameter();
				returnValue.DbType = DbType.Int32;
				// Because the parameter is InputOutput and starts at 0, the cast below yields 0 if
				// the procedure leaves it untouched. If the procedure sets it to NULL, the value
				// becomes DBNull and the int cast throws.
				returnValue.Direction = ParameterDirection.InputOutput;
				returnValue.ParameterName = "@record_count";
				returnValue.Value = 0;

				myCommand.Parameters.Add(returnValue);
				
				myCommand.Connection.Open();
				// ExecuteNonQuery discards any result rows. Output parameter values are filled
				// once execution completes, which is why the count can still be read after the
				// connection is closed.
				myCommand.ExecuteNonQuery();
				myCommand.Connection.Close();

				return (int)myCommand.Parameters["@record_count"].Value;
			}
		}

		/// <summary>
		/// Validates the entity, runs the insert/update procedure, and returns the id that
		/// Helpers.GetBusinessBaseId reads back from the command.
		/// </summary>
		public static int Save(CollectionReceiptsDetail myCollectionReceiptsDetail)
		{
            // Validation runs before any database work. A false result throws
            // InvalidSaveOperationException and nothing is sent to the database.
            if (!myCollectionReceiptsDetail.Validate())
				throw new InvalidSaveOperationException("Can't save a collectionreceiptsdetail in an Invalid state. Make sure that IsValid() returns true before you call Save().");

			int result = 0;
			
			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = @"syBa_spCollectionReceiptsDetailInsertUpdateSingleItem";

				// Only the two ids and three amounts are passed explicitly here. Fields such as
				// mWithholdingTax and the transaction, SI and DR numbers that FillDataRecord loads
				// are not sent by these lines.
				Helpers.CreateParameter(myCommand, DbType.Int32, "@collection_receipts_id", myCollectionReceiptsDetail.mCollectionReceiptsId);

				Helpers.CreateParameter(myCommand, DbType.Int32, "@accounts_receivable_id", myCollectionReceiptsDetail.mAccountsReceivableId);

				Helpers.CreateParameter(myCommand, DbType.Decimal, "@amount_paid", myCollectionReceiptsDetail.mAmountPaid);

				Helpers.CreateParameter(myCommand, DbType.Decimal, "@amount", myCollectionReceiptsDetail.mAmount);

				Helpers.CreateParameter(myCommand, DbType.Decimal, "@balance", myCollectionReceiptsDetail.mBalance);

                // Helpers.SetSaveParameters adds further parameters taken from the entity. It must
                // run before execution, so that everything the procedure expects, including
                // whatever GetBusinessBaseId later reads, is already on the command.
                Helpers.SetSaveParameters(myCommand, myCollectionReceiptsDetail);

				myCommand.Connection.Open();

                int tempResult = myCommand.ExecuteNonQuery();

                // Zero affected rows is treated as a concurrency conflict. The connection is
                // closed before the DBConcurrencyException is thrown, so the caller gets the
                // exception instead of an id. ADO.NET reports -1 when row counts are unavailable,
                // and -1 passes this check.
                if (tempResult == 0)
                {
                    myCommand.Connection.Close();
                    throw new DBConcurrencyException("Can't update collectionreceiptsdetail as it has been updated by someone else");
                }

				// The id is read only after execution, since any output value set by the procedure
				// is available only then.
				result = Helpers.GetBusinessBaseId(myCommand);

				myCommand.Connection.Close();
			}

			return result;
		}

		/// <summary>
		/// Returns true when the delete procedure reports at least one affected row. A count of 0,
		/// or -1 when row counts are not reported, gives false.
		/// </summary>
		public static bool Delete(int id)
		{
			int result = 0;

			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				myCommand.CommandText = @"syBa_spCollectionReceiptsDetailDeleteSingleItem";

				Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);

				myCommand.Connection.Open();

				result = myCommand.ExecuteNonQuery();

				myCommand.Connection.Close();
			}

			return (result > 0);
		}

        /// <summary>
        /// Lists receivable records within an optional date range, each mapped by
        /// FillAccountsReceivableDataRecord. An empty result comes back as an empty collection.
        /// </summary>
        public static CollectionReceiptsDetailCollection GetBrowseAccountsReceivableData(CollectionReceiptsDetailCriteria collectionreceiptsCriteria)
        {
            CollectionReceiptsDetailCollection collReceiptsCollection = new CollectionReceiptsDetailCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = @"syBa_BrowseAccountsReceivableDetailsSearchList";

                // DateTime.MinValue means the bound was not set, and its parameter is left off
                // entirely. For example, with only mEndDate set, the procedure receives just
                // @end_date; with neither set, it receives no parameters.
                if (collectionreceiptsCriteria.mStartDate != DateTime.MinValue) Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", collectionreceiptsCriteria.mStartDate);
                if (collectionreceiptsCriteria.mEndDate != DateTime.MinValue) Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", collectionreceiptsCriteria.mEndDate);

                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        collReceiptsCollection = new CollectionReceiptsDetailCollection();

                        while (myDataReader.Read())
                            collReceiptsCollection.Add(FillAccountsReceivableDataRecord(myDataReader));

                        myDataReader.Close();
                    }
                }

                myCommand.Connection.Close();
            }

            return collReceiptsCollection;
        }

        /// <summary>
        /// Lists the product lines of one receivable, each mapped by
        /// FillAccountsReceivableDetailDataRecord. An empty result comes back as an empty
        /// collection.
        /// </summary>
        public static CollectionReceiptsDetailCollection GetBrowseAccountsReceivableDetailData(CollectionReceiptsDetailCriteria collectionreceiptsCriteria)
        {
            CollectionReceiptsDetailCollection collReceiptsCollection = new CollectionReceiptsDetailCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                    myCommand.CommandType = CommandType.StoredProcedure;
                    myCommand.CommandText = @"syBa_BrowseAccountsReceivableProductDetailsSelectSingleItem";

                // The procedure's @id is filled from mAccountsReceivableId, not from mId, so
                // callers must set the receivable id on the criteria.
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", collectionreceiptsCriteria.mAccountsReceivableId);

                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        collReceiptsCollection = new CollectionReceiptsDetailCollection();

                        while (myDataReader.Read())
                            collReceiptsCollection.Add(FillAccountsReceivableDetailDataRecord(myDataReader));

                        myDataReader.Close();
                    }
                }

                myCommand.Connection.Close();
            }

            return collReceiptsCollection;
        }


        /// <summary>
        /// Lists the payment history of one receivable. Each row becomes an object holding only the
        /// four transaction fields, and an empty result comes back as an empty collection.
        /// </summary>
        public static CollectionReceiptsDetailCollection GetCollectionReceiptsDetailTransactionHitoryData(CollectionReceiptsDetailCriteria collectionreceiptsCriteria)
        {
            CollectionReceiptsDetailCollection collReceiptsCollection = new CollectionReceiptsDetailCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = @"syBa_spCollectionReceiptsDetailTransactionHitorySelectSingleItem";

               
                Helpers.CreateParameter(myCommand, DbType.Int32, "@accounts_receivable_id", collectionreceiptsCriteria.mAccountsReceivableId);

                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        collReceiptsCollection = new CollectionReceiptsDetailCollection();

                        while (myDataReader.Read())
                            collReceiptsCollection.Add(FillCollectionReceiptsDetailTransactionHitoryDataRecord(myDataReader));

                        myDataReader.Close();
                    }
                }

                myCommand.Connection.Close();
            }

            return collReceiptsCollection;
        }


        /// <summary>
        /// Fetches one receivable record by id using the same mapping as the browse list. Returns
        /// null when the procedure returns no row.
        /// </summary>
        public static CollectionReceiptsDetail GetBrowseAccountsReceivableItem(int collectionreceiptsdetailId)
        {
            CollectionReceiptsDetail collectionreceiptsdetail = null;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = @"syBa_BrowseAccountsReceivableDetailsSelectSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", collectionreceiptsdetailId);

                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.Read())
                        collectionreceiptsdetail = FillAccountsReceivableDataRecord(myDataReader);

                    myDataReader.Close();
                }

                myCommand.Connection.Close();
            }

            return collectionreceiptsdetail;
        }


        /// <summary>
        /// Maps a collection receipt detail row. Each column is looked up by name through
        /// GetOrdinal, so a missing column throws, and a NULL value throws in the typed getter
        /// instead of becoming a default.
        /// </summary>
        private static CollectionReceiptsDetail FillDataRecord(IDataRecord myDataRecord)
		{
            CollectionReceiptsDetail myCollectionReceiptsDetail = new CollectionReceiptsDetail();
			myCollectionReceiptsDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
			myCollectionReceiptsDetail.mCollectionReceiptsId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("collection_receipts_id"));
			myCollectionReceiptsDetail.mAccountsReceivableId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("accounts_receivable_id"));
		   myCollectionReceiptsDetail.mAmountPaid = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount_paid"));
            myCollectionReceiptsDetail.mWithholdingTax = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("withholding_tax"));
			// The total_amount column fills mAmount, the same field Save sends back as @amount.
			myCollectionReceiptsDetail.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("total_amount"));
			myCollectionReceiptsDetail.mBalance = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("balance"));
			myCollectionReceiptsDetail.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
			myCollectionReceiptsDetail.mTrxNo = myDataRecord.GetString(myDataRecord.GetOrdinal("trx_no"));
			// The si_no column is stored in mSiOrNo.
			myCollectionReceiptsDetail.mSiOrNo = myDataRecord.GetString(myDataRecord.GetOrdinal("si_no"));
			myCollectionReceiptsDetail.mDrNo = myDataRecord.GetString(myDataRecord.GetOrdinal("dr_no"));
            myCollectionReceiptsDetail.mSiAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("sales_invoice_amount"));
            
			return myCollectionReceiptsDetail;    
        }

        /// <summary>
        /// Maps a receivable record: customer, address, TIN, dates, document numbers, amounts and
        /// remarks. The receipt id, amount paid and balance are not read here, so those fields are
        /// left as the constructor sets them.
        /// </summary>
        private static CollectionReceiptsDetail FillAccountsReceivableDataRecord(IDataRecord myDataRecord)
        {
            CollectionReceiptsDetail myCollectionReceiptsDetail = new CollectionReceiptsDetail();
			myCollectionReceiptsDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myCollectionReceiptsDetail.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date_created"));
			myCollectionReceiptsDetail.mCustomerName = myDataRecord.GetString(myDataRecord.GetOrdinal("payee_information_name"));
			myCollectionReceiptsDetail.mAddress = myDataRecord.GetString(myDataRecord.GetOrdinal("address"));
			myCollectionReceiptsDetail.mTinNo = myDataRecord.GetString(myDataRecord.GetOrdinal("tin_no"));
            myCollectionReceiptsDetail.mDeliveryDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("delivery_date"));
            myCollectionReceiptsDetail.mDueDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("due_date"));
            
			myCollectionReceiptsDetail.mTrxNo = myDataRecord.GetString(myDataRecord.GetOrdinal("trx_no"));
            myCollectionReceiptsDetail.mSiOrNo = myDataRecord.GetString(myDataRecord.GetOrdinal("si_no"));
			myCollectionReceiptsDetail.mDrNo = myDataRecord.GetString(myDataRecord.GetOrdinal("dr_no"));
			myCollectionReceiptsDetail.mWithholdingTax = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("withholding_tax"));
			myCollectionReceiptsDetail.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("total_amount"));
            myCollectionReceiptsDetail.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            
            	return myCollectionReceiptsDetail;    
        }


        /// <summary>
        /// Maps a product line. Here mAmount holds unit_price and total_amount goes to
        /// mTotalAmount, unlike the other mappers, where total_amount fills mAmount. For a row with
        /// quantity 3 and unit_price 10, mAmount is 10 and mTotalAmount is whatever the column
        /// holds; nothing is multiplied here.
        /// </summary>
        private static CollectionReceiptsDetail FillAccountsReceivableDetailDataRecord(IDataRecord myDataRecord)
        {
            CollectionReceiptsDetail myCollectionReceiptsDetail = new CollectionReceiptsDetail();
            myCollectionReceiptsDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myCollectionReceiptsDetail.mUnit = myDataRecord.GetString(myDataRecord.GetOrdinal("unit"));
            myCollectionReceiptsDetail.mItemDescription = myDataRecord.GetString(myDataRecord.GetOrdinal("item_description"));
            myCollectionReceiptsDetail.mQuantity = myDataRecord.GetInt32(myDataRecord.GetOrdinal("quantity"));

            myCollectionReceiptsDetail.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("unit_price"));
            myCollectionReceiptsDetail.mTotalAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("total_amount"));

            return myCollectionReceiptsDetail;
        }

        /// <summary>
        /// Maps one payment history row into the transaction fields only. The id is not read, so
        /// the returned objects cannot be told apart by mId.
        /// </summary>
        private static CollectionReceiptsDetail FillCollectionReceiptsDetailTransactionHitoryDataRecord(IDataRecord myDataRecord)
        {
            CollectionReceiptsDetail myCollectionReceiptsDetail = new CollectionReceiptsDetail();
            myCollectionReceiptsDetail.mDateTransaction = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            myCollectionReceiptsDetail.mNumberTransaction = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            myCollectionReceiptsDetail.mAmountPaidTransaction = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount_paid"));
            myCollectionReceiptsDetail.mBalanceTransaction = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("balance"));

            return myCollectionReceiptsDetail;
        }
	}
}

/*
 * Manages customer purchase order rows: single fetch, filtered search and count, save, delete, and
 * two queries that go through table-valued functions. The stored-procedure methods share one
 * pattern: a fresh command from AppConfiguration, parameters added through Helpers, and the
 * command's connection opened and closed around one execution. GetList and SelectCountForGetList
 * share a procedure and filters, and the count comes back in @record_count. GetProcessedInDRIds
 * and GetTransactionCount run plain SQL text against database functions. GetTransactionCount
 * reuses CustomerPO objects only to carry counts, filled by FillDataRecordOfTransactionCount.
 * DateTime.MinValue stands for "no date" in the date filters and in the cancelled date.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlTypes;
using System.Data.Common;
using CalvaLin.Validation;
using CalvaLin.BusinessEntities;

namespace CalvaLin.Dal
{
    public class CustomerPODB
    {
        /// <summary>
        /// Returns null when no row matches; if several rows come back, only the first is used.
        /// </summary>
        public static CustomerPO GetItem(int customerpoId)
        {
			CustomerPO myCustomerPO = null;

            using (DbCommand command = AppConfiguration.CreateCommand())
            {
                command.CommandType = CommandType.StoredProcedure;
				command.CommandText = "syBa_spCustomerPOSelectSingleItem";

				Helpers.CreateParameter(command, DbType.Int32, "@id", customerpoId);
               
                command.Connection.Open();

                // will return SINGLE record
                using (DbDataReader dataReader = command.ExecuteReader())
				{
                    if (dataReader.Read())
                    {
						myCustomerPO = FillDataRecord(dataReader);
                    }

                    dataReader.Close();
                }

                command.Connection.Close();
            }

            return myCustomerPO;
        }

		 public static CustomerPOCollection GetList(CustomerPOCriteria customerpoCriteria)
        {
			CustomerPOCollection myCustomerPOCollection = new CustomerPOCollection();
            
            using (DbCommand command = AppConfiguration.CreateCommand())
            {
                command.CommandType = CommandType.StoredProcedure;
				command.CommandText = "syBa_spCustomerPOSearchList";

				Helpers.CreateParameter(command, DbType.Boolean, "@for_dr", customerpoCriteria.mForDr);
                if (customerpoCriteria.mStartDate != DateTime.MinValue)
                    Helpers.CreateParameter(command, DbType.DateTime, "@start_date", customerpoCriteria.mStartDate); 
				if (customerpoCriteria.mEndDate != DateTime.MinValue)
					Helpers.CreateParameter(command, DbType.DateTime, "@end_date", customerpoCriteria.mEndDate); 

                command.Connection.Open();

                // will return MULTIPLE records
                using (DbDataReader dataReader = command.ExecuteReader())
                {
                    // When rows exist, the start-of-method collection is swapped for a fresh one;
                    // with no rows, that first collection is returned, so the caller always gets a
                    // collection, possibly empty.
                    if (dataReader.HasRows)
                    {
						myCustomerPOCollection = new CustomerPOCollection();
                        while (dataReader.Read())
                        {
							myCustomerPOCollection.Add(FillDataRecord(dataReader));
                        }

                        dataReader.Close();
                    }
                }

                command.Connection.Close();
            }

			return myCustomerPOCollection;
        }

        public static int SelectCountForGetList(CustomerPOCriteria customerpoCriteria)
        {
            using (DbCommand command = AppConfiguration.CreateCommand())
            {
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "syBa_spCustomerPOSearchList";

                DbParameter parameter = command.CreateParameter();
                parameter.DbType = DbType.Int32;
                parameter.Direction = ParameterDirection.InputOutput;
                parameter.ParameterName = "@record_count";
                parameter.Value = 0;
                command.Parameters.Add(parameter);
                Helpers.CreateParameter(command, DbType.Boolean, "@for_dr", customerpoCriteria.mForDr);
                if (customerpoCriteria.mStartDate != DateTime.MinValue)
                    Helpers.CreateParameter(command, DbType.DateTime, "@start_date", customerpoCriteria.mStartDate); 
				if (customerpoCriteria.mEndDate != DateTime.MinValue)
					Helpers.CreateParameter(command, DbType.DateTime, "@end_date", customerpoCriteria.mEndDate); 

                command.Connection.Open();

                // record_count will contain the number of records
                command.ExecuteNonQuery();

                command.Connection.Close();

                return (int)command.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Returns one id per row of the function result, in reader order, and an empty list when
        /// the function yields no rows. Each value is unboxed with a direct cast, so the column
        /// must come back as a non-null int.
        /// </summary>
        public static List<int> GetProcessedInDRIds()
        {
            var processedInDrIds = new List<int>();
            using (DbCommand command = AppConfiguration.CreateCommand())
            {
                command.CommandType = CommandType.Text;
                // A plain text command rather than a stored procedure, because the rows come from
                // selecting out of a table-valued function.
                command.CommandText = "SELECT processed_in_dr FROM dbo.syBa_fnGetProcessedInDRIds_CustomerPO()";

                command.Connection.Open();

                using (DbDataReader dataReader = command.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        var id = (int) dataReader["processed_in_dr"];
                        processedInDrIds.Add(id);
                    }
                }

                command.Connection.Close();
            }
            return processedInDrIds;
        }

        /// <summary>
        /// Returns one CustomerPO per result row, with only the five count fields set.
        /// </summary>
        public static CustomerPOCollection GetTransactionCount(CustomerPOCriteria customerpoCriteria)
        {
            var transactionCountCollection = new CustomerPOCollection();

            using (DbCommand command = AppConfiguration.CreateCommand())
            {
                command.CommandType = CommandType.Text;
                // The SQL text names both @start_date and @end_date, so both parameters are always
                // added. An unset date, DateTime.MinValue, goes as DBNull.Value instead of being
                // left out as GetList does; for example, a criteria object with only mEndDate set
                // sends a null start and a real end.
                command.CommandText = "SELECT * FROM syBa_fnGetListCustomerPOTransactionCount(@start_date, @end_date)";
                Helpers.CreateParameter(command, DbType.DateTime, "@start_date", customerpoCriteria.mStartDate != DateTime.MinValue ? (object)customerpoCriteria.mStartDate : DBNull.Value);
                Helpers.CreateParameter(command, DbType.DateTime, "@end_date", customerpoCriteria.mEndDate != DateTime.MinValue ? (object)customerpoCriteria.mEndDate : DBNull.Value);

                command.Connection.Open();

                // will return MULTIPLE records
                using (DbDataReader dataReader = command.ExecuteReader())
                {
                    // As in GetList, a fresh collection replaces the initial one only when rows
                    // exist, so the result is never null.
                    if (dataReader.HasRows)
                    {
                        transactionCountCollection = new CustomerPOCollection();
                        while (dataReader.Read())
                        {
                            transactionCountCollection.Add(FillDataRecordOfTransactionCount(dataReader));
                        }

                        dataReader.Close();
                    }
                }

                command.Connection.Close();
            }

            return transactionCountCollection;
        }

        /// <summary>
        /// If Validate returns false, the method throws before any database work. If zero rows were
        /// affected, it throws DBConcurrencyException. Otherwise it returns the key read through
        /// Helpers.GetBusinessBaseId after the procedure runs.
        /// </summary>
        public static int Save(CustomerPO myCustomerPO)
        {
            if (!myCustomerPO.Validate()) 
            {
                throw new InvalidSaveOperationException("Can't save a customerpo in an Invalid state. Make sure that IsValid() returns true before you call Save().");				
            }
            int pk = 0;

            using (DbCommand command = AppConfiguration.CreateCommand())
            {
                command.CommandType = CommandType.StoredProcedure;
				command.CommandText = "syBa_spCustomerPOInsertUpdateSingleItem";
				
				Helpers.CreateParameter(command, DbType.DateTime, "@date", myCustomerPO.mDate);        
				Helpers.CreateParameter(command, DbType.String, "@number", myCustomerPO.mNumber);        
				Helpers.CreateParameter(command, DbType.Int32, "@customer_id", myCustomerPO.mCustomerId);        
				Helpers.CreateParameter(command, DbType.Int32, "@received_by_id", myCustomerPO.mReceivedById);        
				Helpers.CreateParameter(command, DbType.Int32, "@checked_by_id", myCustomerPO.mCheckedById);
                Helpers.CreateParameter(command, DbType.Boolean, "@vat_prices", myCustomerPO.mVAT);
				Helpers.CreateParameter(command, DbType.String, "@remarks", myCustomerPO.mRemarks);      
				Helpers.CreateParameter(command, DbType.Boolean, "@post", myCustomerPO.mPost); 
				Helpers.CreateParameter(command, DbType.String, "@category_type", myCustomerPO.mCategoryType);   
                Helpers.CreateParameter(command, DbType.Int32, "@prepared_by_id", myCustomerPO.mPreparedById);
                // DBNull.Value.ToString() returns an empty string, so a null mCancelledBy or
                // mCancelledRemarks is sent as empty text, not as a database null.
                Helpers.CreateParameter(command, DbType.String, "@cancelled_by", myCustomerPO.mCancelledBy ?? DBNull.Value.ToString());
                // The cancelled date, unlike the two text fields, does become a real database
                // null: DateTime.MinValue is sent as DBNull.Value.
                if (myCustomerPO.mCancelledDate != DateTime.MinValue)
                    Helpers.CreateParameter(command, DbType.DateTime, "@cancelled_date", myCustomerPO.mCancelledDate);
                else
                    Helpers.CreateParameter(command, DbType.DateTime, "@cancelled_date", DBNull.Value);
                Helpers.CreateParameter(command, DbType.String, "@cancelled_remarks", myCustomerPO.mCancelledRemarks ?? DBNull.Value.ToString());
                
                // Runs after every field parameter and before the connection opens, so whatever
                // parameters Helpers.SetSaveParameters adds are part of the same call.
                Helpers.SetSaveParameters(command, myCustomerPO);            
                command.Connection.Open();

                int rowAffected = command.ExecuteNonQuery();

                // Only exactly zero affected rows throws; -1, which ADO.NET returns when counting
                // is turned off, goes on to read the key.
                if (rowAffected == 0)
                {
                    throw new DBConcurrencyException
                        ("Can't update customerpo as it has been updated by someone else");
                }

                pk = Helpers.GetBusinessBaseId(command);
                command.Connection.Close();
            }

            return pk;
        }

        /// <summary>
        /// True when at least one row was affected, false when the id matched nothing.
        /// </summary>
        public static bool Delete(int id)
        {
            int rowAffected = 0;

            using (DbCommand command = AppConfiguration.CreateCommand())
            {
                command.CommandType = CommandType.StoredProcedure;
				command.CommandText = "syBa_spCustomerPODeleteSingleItem";
                      
				Helpers.CreateParameter(command, DbType.Int32, "@id", id);
                command.Connection.Open();
                rowAffected = command.ExecuteNonQuery();
                command.Connection.Close();
            }

            return rowAffected > 0;
        }

        #region Private Static Methods

		/// <summary>
		/// Columns are found by name. The ones with no DBNull check must always hold values.
		/// Customer, receiver and checker names, terms, disable and address are filled on load, but
		/// Save sends none of them.
		/// </summary>
		private static CustomerPO FillDataRecord(IDataRecord myDataRecord)
		{
			CustomerPO myCustomerPO = new CustomerPO();

            myCustomerPO.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id")); 
            myCustomerPO.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number")); 
			myCustomerPO.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date")); 
            myCustomerPO.mCustomerId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("customer_id")); 
            myCustomerPO.mCustomerName = myDataRecord.GetString(myDataRecord.GetOrdinal("customer_name")); 
            myCustomerPO.mReceivedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("received_by_id")); 
            myCustomerPO.mReceivedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("received_by_name")); 
            myCustomerPO.mCheckedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("checked_by_id")); 
            myCustomerPO.mCheckedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("checked_by_name")); 
            myCustomerPO.mVAT = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("vat_prices")); 
			myCustomerPO.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks")); 
            myCustomerPO.mTerms = myDataRecord.GetInt32(myDataRecord.GetOrdinal("terms")); 
            myCustomerPO.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post")); 
            myCustomerPO.mCategoryType = myDataRecord.GetString(myDataRecord.GetOrdinal("category_type"));
            myCustomerPO.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            // Address and the three cancelled columns may be null. When one is, its field keeps
            // whatever value a new CustomerPO starts with, so the cancelled date does not become
            // DateTime.MinValue unless that is the default.
            if (myDataRecord["address"] != DBNull.Value)
                myCustomerPO.mAddress = myDataRecord.GetString(myDataRecord.GetOrdinal("address"));
            myCustomerPO.mPreparedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("prepared_by_id"));
            if (myDataRecord["cancelled_by"] != DBNull.Value)
                myCustomerPO.mCancelledBy = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_by"));
            if (myDataRecord["cancelled_date"] != DBNull.Value)
                myCustomerPO.mCancelledDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("cancelled_date"));
            if (myDataRecord["cancelled_remarks"] != DBNull.Value)
                myCustomerPO.mCancelledRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_remarks"));

			return myCustomerPO;
		}

        /// <summary>
        /// Builds a CustomerPO that carries only the five counters of one transaction-count row,
        /// read by column name as Int32; every other field keeps the value of a newly built object.
        /// </summary>
        private static CustomerPO FillDataRecordOfTransactionCount(IDataRecord myDataRecord)
        {
            CustomerPO myTransactionCount = new CustomerPO();

            myTransactionCount.mForChecking = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ForChecking"));
            myTransactionCount.mChecked = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Checked")); 
            myTransactionCount.mCancelled = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Cancelled"));
            myTransactionCount.mOrdered = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Ordered")); 
            myTransactionCount.mTotal = myDataRecord.GetInt32(myDataRecord.GetOrdinal("Total"));

            return myTransactionCount;
        }


        #endregion

    }
}

/*
 * Reads and writes Currency rows through stored procedures, one static method per operation. Each
 * method gets a fresh command from AppConfiguration.CreateCommand, adds its parameters through
 * Helpers, opens the command's own connection, runs the command and closes the connection before
 * leaving the using block. Rows become Currency objects in FillDataRecord. GetList and
 * SelectCountForGetList run the same search procedure, and the second adds an @record_count
 * parameter so that only the number of matches comes back. Save refuses any entity whose Validate
 * call returns false.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlTypes;
using System.Data.Common;

using CalvaLin.Validation;
using CalvaLin.BusinessEntities;

namespace CalvaLin.Dal
{
    public class CurrencyDB
    {
        /// <summary>
        /// Returns null when the procedure yields no row; if more than one row comes back, only the
        /// first is read.
        /// </summary>
        public static Currency GetItem(int currencyId)
        {
            Currency myCurrency = null;

            using (DbCommand command = AppConfiguration.CreateCommand())
            {
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "syBa_spCurrencySelectSingleItem";

                Helpers.CreateParameter(command, DbType.Int32, "@id", currencyId);

                command.Connection.Open();

                // will return SINGLE record
                using (DbDataReader dataReader = command.ExecuteReader())
                {
                    if (dataReader.Read())
                    {
                        myCurrency = FillDataRecord(dataReader);
                    }

                    dataReader.Close();
                }

                command.Connection.Close();
            }

            return myCurrency;
        }
		
        /// <summary>
        /// Always returns a collection, never null, and the collection is empty when nothing
        /// matches.
        /// </summary>
        public static CurrencyCollection GetList(CurrencyCriteria currencyCriteria)
        {
			CurrencyCollection myCurrencyCollection = new CurrencyCollection();
            
            using (DbCommand command = AppConfiguration.CreateCommand())
            {
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "syBa_spCurrencySearchList";

				// The code and name filters are not added to the command at all when they are null
				// or empty, so an empty string is never sent as a filter; @id is always sent.
				if (!string.IsNullOrEmpty(currencyCriteria.mCode))
					Helpers.CreateParameter(command, DbType.String, "@code", currencyCriteria.mCode); 
				if (!string.IsNullOrEmpty(currencyCriteria.mName))
					Helpers.CreateParameter(command, DbType.String, "@name", currencyCriteria.mName); 
					
				Helpers.CreateParameter(command, DbType.Int32, "@id", currencyCriteria.mId); 

                command.Connection.Open();

                // will return MULTIPLE records
                using (DbDataReader dataReader = command.ExecuteReader())
                {
                    // With rows, the collection is replaced by a new empty one before it is
                    // filled; without rows, the one made at the start is returned, so the caller
                    // gets an empty collection either way.
                    if (dataReader.HasRows)
                    {
						myCurrencyCollection = new CurrencyCollection();
                        while (dataReader.Read())
                        {
							myCurrencyCollection.Add(FillDataRecord(dataReader));
                        }

                        dataReader.Close();
                    }
                }

                command.Connection.Close();
            }

            return myCurrencyCollection;
        }

        /// <summary>
        /// Same procedure and filter parameters as GetList but run with ExecuteNonQuery, so only
        /// the count comes back; pass the same criteria as GetList for the count to match that
        /// list.
        /// </summary>
        public static int SelectCountForGetList(CurrencyCriteria currencyCriteria)
        {
            using (DbCommand command = AppConfiguration.CreateCommand())
            {
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "syBa_spCurrencySearchList";

                DbParameter parameter = command.CreateParameter();
                parameter.DbType = DbType.Int32;
                // As InputOutput it is sent with a starting value of 0 and read back; it is read
                // only after ExecuteNonQuery has finished.
                parameter.Direction = ParameterDirection.InputOutput;
                parameter.ParameterName = "@record_count";
                parameter.Value = 0;
                command.Parameters.Add(parameter);


                if (!string.IsNullOrEmpty(currencyCriteria.mCode))
                    Helpers.CreateParameter(command, DbType.String, "@code", currencyCriteria.mCode);
                if (!string.IsNullOrEmpty(currencyCriteria.mName))
                    Helpers.CreateParameter(command, DbType.String, "@name", currencyCriteria.mName);

                Helpers.CreateParameter(command, DbType.Int32, "@id", currencyCriteria.mId); 

                command.Connection.Open();

                // record_count will contain the number of records
                command.ExecuteNonQuery();

                command.Connection.Close();

                return (int)command.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Returns the key from Helpers.GetBusinessBaseId once the insert-or-update procedure has
        /// run; if Validate returns false, the method throws before it touches the database.
        /// </summary>
        public static int Save(Currency myCurrency)
        {
            if (!myCurrency.Validate()) 
            {
                throw new InvalidSaveOperationException("Can't save a currency in an Invalid state. Make sure that IsValid() returns true before you call Save().");				
            }
            int pk = 0;

            using (DbCommand command = AppConfiguration.CreateCommand())
            {
                command.CommandType = CommandType.StoredProcedure;
				command.CommandText = "syBa_spCurrencyInsertUpdateSingleItem";
				
                Helpers.CreateParameter(command, DbType.String, "@code", myCurrency.mCode); 
                Helpers.CreateParameter(command, DbType.String, "@name", myCurrency.mName); 
                Helpers.CreateParameter(command, DbType.Boolean, "@post", myCurrency.mPost); 
				Helpers.CreateParameter(command, DbType.String, "@remarks", myCurrency.mRemarks);      
                   
                // Runs after the field parameters and before the connection opens, so any
                // parameters Helpers.SetSaveParameters adds are present when the procedure
                // executes.
                Helpers.SetSaveParameters(command, myCurrency);            
                command.Connection.Open();

                int rowAffected = command.ExecuteNonQuery();

                // Only a count of exactly zero is taken as a concurrent change; any other value,
                // including the -1 that ADO.NET returns when row counts are turned off, goes on to
                // read the key.
                if (rowAffected == 0)
                {
                    throw new DBConcurrencyException
                        ("Can't update currency as it has been updated by someone else");
                }

                pk = Helpers.GetBusinessBaseId(command);
                command.Connection.Close();
            }

            return pk;
        }

        /// <summary>
        /// True when at least one row was affected, false when no row matched the id.
        /// </summary>
        public static bool Delete(int id)
        {
            int rowAffected = 0;

            using (DbCommand command = AppConfiguration.CreateCommand())
            {
                command.CommandType = CommandType.StoredProcedure;
				command.CommandText = "syBa_spCurrencyDeleteSingleItem";
                      
				Helpers.CreateParameter(command, DbType.Int32, "@id", id);
                command.Connection.Open();
                rowAffected = command.ExecuteNonQuery();
                command.Connection.Close();
            }

            return rowAffected > 0;
        }

        #region Private Static Methods

		/// <summary>
		/// Reads each column by name, so column order does not matter, but every named column must
		/// exist; no column is checked for DBNull before its typed getter runs.
		/// </summary>
		private static Currency FillDataRecord(IDataRecord myDataRecord)
		{
			Currency myCurrency = new Currency();

            myCurrency.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id")); 
            myCurrency.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code")); 
            myCurrency.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name")); 
            myCurrency.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post")); 
			myCurrency.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));            

			return myCurrency;
		}

        #endregion

    }
}

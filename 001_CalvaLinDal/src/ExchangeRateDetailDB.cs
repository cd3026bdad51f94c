/*
 * Gives exchange-rate detail rows the same read, search, count, save and delete operations, each
 * through its own stored procedure, with FillDataRecord shared by GetItem and GetList for row
 * mapping. Searches and counts filter by a single parent exchange rate id, which is always sent.
 * Save checks the entity with Validate() before touching the database, and it is the only method
 * that wraps execution in try/finally; the others close the connection with a plain call placed
 * after execution.
 */
using System;

using CalvaLin.Validation;
using CalvaLin.BusinessEntities;
using System.Data.Common;
using System.Data;

namespace CalvaLin.Dal
{
    public class ExchangeRateDetailDB
    {
        /// <summary>
        /// Returns ExchangeRateDetail Entity
        /// </summary>
        /// <param name="exchangeratedetailId">ExchangeRateDetail Id</param>
        public static ExchangeRateDetail GetItem(int exchangeratedetailId)
        {
            // Null is returned when no row matches the id.
            ExchangeRateDetail myExchangeRateDetail = null;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spExchangeRateDetailSelectSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", exchangeratedetailId);

                myCommand.Connection.Open();
                using (DbDataReader myReader = myCommand.ExecuteReader())
                {
                    // Only the first row is mapped, even if the procedure returns more.
                    if (myReader.Read())
                    {
                        myExchangeRateDetail = FillDataRecord(myReader);
                    }
                    myReader.Close();
                }
                myCommand.Connection.Close();
            }
            return myExchangeRateDetail;
        }

        public static ExchangeRateDetailCollection GetList(ExchangeRateDetailCriteria exchangeratedetailCriteria)
        {
            // An empty collection is returned when nothing matches; the HasRows branch swaps in a
            // new instance before adding rows.
            ExchangeRateDetailCollection myCollection = new ExchangeRateDetailCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spExchangeRateDetailSearchList";

                // Added unconditionally, so a criteria id left at 0 is sent as 0 rather than
                // omitted.
                Helpers.CreateParameter(myCommand, DbType.Int32, "@exchange_rate_id", exchangeratedetailCriteria.mExchangeRateId);

                myCommand.Connection.Open();
                using (DbDataReader myReader = myCommand.ExecuteReader())
                {
                    if (myReader.HasRows)
                    {
                        myCollection = new ExchangeRateDetailCollection();
                        while (myReader.Read())
                        {
                            myCollection.Add(FillDataRecord(myReader));
                        }
                        myReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }
            return myCollection;
        }

        public static int SelectCountForGetList(ExchangeRateDetailCriteria exchangeratedetailCriteria)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spExchangeRateDetailSearchList";

                // The count is returned through this in-out parameter, seeded with 0; the filter
                // below matches GetList's so that both describe the same search.
                DbParameter myParam = myCommand.CreateParameter();
                myParam.DbType = DbType.Int32;
                myParam.Direction = System.Data.ParameterDirection.InputOutput;
                myParam.ParameterName = "@record_count";
                myParam.Value = 0;
                myCommand.Parameters.Add(myParam);

                Helpers.CreateParameter(myCommand, DbType.Int32, "@exchange_rate_id", exchangeratedetailCriteria.mExchangeRateId);

                myCommand.Connection.Open();
                
                // Any rows the procedure selects are discarded; only @record_count is read
                // afterwards.
                myCommand.ExecuteNonQuery();
                
                myCommand.Connection.Close();
                // The output value is still on the command after the connection closes; the cast
                // expects the procedure to have set an integer.
                return (int)myCommand.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Saves a ExchangeRateDetail to the data source.
        /// Make sure IsValid() returns true before you call Save(), 
        /// otherwise an InvalidSaveOperation exception will be thrown.
        /// </summary>
        public static int Save(ExchangeRateDetail myExchangeRateDetail)
        {
            // A false result from Validate() throws InvalidSaveOperationException before any
            // command or connection is created, so an invalid entity never reaches the database.
            if (!myExchangeRateDetail.Validate())
            {
                throw new InvalidSaveOperationException("Can't save a exchangeratedetail in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }

            int retValue = 0;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spExchangeRateDetailInsertUpdateSingleItem";

                // Only the parent id and the two values are sent. mDate and mConvertedValue, which
                // FillDataRecord reads back, are not passed here.
                Helpers.CreateParameter(myCommand, DbType.Int32, "@exchange_rate_id", myExchangeRateDetail.mExchangeRateId);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@from_value", myExchangeRateDetail.mFromValue);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@to_value", myExchangeRateDetail.mToValue);

                // Runs after the field parameters are added, so the shared helper works on the
                // same command before it executes.
                Helpers.SetSaveParameters(myCommand, myExchangeRateDetail);

                myCommand.Connection.Open();
                try
                {

                int rowCount = myCommand.ExecuteNonQuery();
                // Zero affected rows is reported as a concurrency conflict; the finally block
                // still closes the connection before the exception leaves Save.
                if (rowCount == 0)
                {
                    throw new System.Data.DBConcurrencyException("Can't update exchangeratedetail as it has been updated by someone else");
                }

                // Read from the command after execution; this id is what Save returns.
                retValue = Helpers.GetBusinessBaseId(myCommand);
                }
                finally
                {
                myCommand.Connection.Close();
                }
            }
            return retValue;
        }

        /// <summary>
        /// Deletes a ExchangeRateDetail in the data source, based on its key(id)
        /// </summary>
        /// <param name="id">ExchangeRateDetail Id</param>
        public static bool Delete(int id)
        {
            int rowCount = 0;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spExchangeRateDetailDeleteSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);

                myCommand.Connection.Open();

                rowCount = myCommand.ExecuteNonQuery();

                myCommand.Connection.Close();
            }
            // True when at least one row was deleted; an unknown id gives false.
            return (rowCount > 0);
        }

        /// <summary>
        /// Creats a object of type ExchangeRateDetail, populates its attributes 
        /// using the IDataRecord object and returns it
        /// </summary>
        /// <param name="myDataRecord">IDataRecord object</param>
        /// <returns>ExchangeRateDetail</returns>
        private static ExchangeRateDetail FillDataRecord(IDataRecord myDataRecord)
        {
            ExchangeRateDetail myExchangeRateDetail = new ExchangeRateDetail();

            // Columns are looked up by name, so order doesn't matter, but each must exist and hold
            // a non-null value, because the typed getters do not convert database nulls.
            myExchangeRateDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myExchangeRateDetail.mExchangeRateId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("exchange_rate_id"));
			myExchangeRateDetail.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
			myExchangeRateDetail.mFromValue = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("from_value"));
			myExchangeRateDetail.mToValue = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("to_value"));
            myExchangeRateDetail.mConvertedValue = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("converted_value"));
            myExchangeRateDetail.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));

            return myExchangeRateDetail;
        }
    }
}

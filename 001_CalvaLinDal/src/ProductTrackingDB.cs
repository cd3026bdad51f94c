/*
 * Moves product tracking records between the database and ProductTracking entities through stored
 * procedures. Each call uses one command from AppConfiguration.CreateCommand and opens and closes
 * its connection. FillDataRecord turns a row into an entity for both GetItem, which keeps the
 * first row, and GetList, which keeps every row. GetList and SelectCountForGetList run the same
 * search procedure with code, name and id filters; the count comes back through an in/out
 * @record_count parameter. Save validates the entity, runs the save procedure and returns the id
 * from the executed command, and Delete reports whether a row was affected.
 */
using System;
using System.Data;
using System.Data.Common;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;


namespace CalvaLin.Dal
{
    public class ProductTrackingDB
    {
        /// <summary>
        /// Returns null when no row comes back for the id. Any rows after the first are ignored.
        /// </summary>
        public static ProductTracking GetItem(int producttrackingId)
        {
            ProductTracking producttracking = null;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spProductTrackingSelectSingleItem";

                // Create parameters
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", producttrackingId);

                // Execute the command and get a record
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.Read())
                    {
                        producttracking = FillDataRecord(myDataReader);
                    }
                    myDataReader.Close();
                }
                myCommand.Connection.Close();
            }

            // Return the producttracking
            return producttracking;
        }

        /// <summary>
        /// Returns an empty collection, never null, when the procedure yields no rows; the criteria
        /// are sent as in SelectCountForGetList.
        /// </summary>
        public static ProductTrackingCollection GetList(ProductTrackingCriteria producttrackingCriteria)
        {
            ProductTrackingCollection producttrackings = new ProductTrackingCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spProductTrackingSearchList";

                // Code and name reach the procedure only when they are non-null and non-empty. @id
                // is always sent, and no @post parameter is added. For example, mCode "X1" with
                // mName null and mId 0 sends only @code and @id.
                if (!String.IsNullOrEmpty(producttrackingCriteria.mCode)) Helpers.CreateParameter(myCommand, DbType.String, "@code", producttrackingCriteria.mCode);
                if (!String.IsNullOrEmpty(producttrackingCriteria.mName)) Helpers.CreateParameter(myCommand, DbType.String, "@name", producttrackingCriteria.mName);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", producttrackingCriteria.mId);

                // Execute the command and get an dataReader
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        producttrackings = new ProductTrackingCollection();
                        // Rows are mapped one at a time by FillDataRecord and added in result
                        // order.
                        while (myDataReader.Read())
                            producttrackings.Add(FillDataRecord(myDataReader));  
                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }
            return producttrackings;
        }

        public static int SelectCountForGetList(ProductTrackingCriteria producttrackingCriteria)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spProductTrackingSearchList";

                //Create a parameter 
                DbParameter returnValue = myCommand.CreateParameter();
                // The in/out count parameter starts at 0 and carries back the procedure's total.
                // The filters that follow are built exactly as in GetList, so the count and the
                // list describe the same search.
                returnValue.DbType = DbType.Int32;
                returnValue.Direction = ParameterDirection.InputOutput;
                returnValue.ParameterName = "@record_count";
                returnValue.Value = 0;
                myCommand.Parameters.Add(returnValue);

                if (!String.IsNullOrEmpty(producttrackingCriteria.mCode)) Helpers.CreateParameter(myCommand, DbType.String, "@code", producttrackingCriteria.mCode);
                if (!String.IsNullOrEmpty(producttrackingCriteria.mName)) Helpers.CreateParameter(myCommand, DbType.String, "@name", producttrackingCriteria.mName);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", producttrackingCriteria.mId);

                // Execute the command and read the record count
                myCommand.Connection.Open();
                // Only the output parameter is used; any rows the procedure might return are not
                // read.
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();

                // The value is read after the connection closes, which still works for an output
                // parameter. The unboxing cast needs an Int32 here, because DBNull would throw.
                return (Int32)myCommand.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Throws InvalidSaveOperationException before any command is created when Validate fails.
        /// Otherwise it returns the id that Helpers.GetBusinessBaseId reads from the executed
        /// command.
        /// </summary>
        public static int Save(ProductTracking myProductTracking)
        {
            if (!myProductTracking.Validate())
            {
                throw new InvalidSaveOperationException("Can't save a producttracking in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }
            int myId = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spProductTrackingInsertUpdateSingleItem";

                // Create Parameter
                Helpers.CreateParameter(myCommand, DbType.String, "@code", myProductTracking.mCode);
                Helpers.CreateParameter(myCommand, DbType.String, "@name", myProductTracking.mName);
                // Only code, name and post are sent from the entity; mDisable is filled on reads
                // but is not passed here.
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@post", myProductTracking.mPost);
                
                // This is added after the field parameters, and GetBusinessBaseId later reads from
                // this same command.
                Helpers.SetSaveParameters(myCommand, myProductTracking);

                // Execute the command and get a record, and what is important is the return value.
                myCommand.Connection.Open();
                // The finally block also closes the connection when ExecuteNonQuery or
                // GetBusinessBaseId throws, not just when the save succeeds.
                try
                {
                    int returnValue = myCommand.ExecuteNonQuery();
                    // Zero affected rows is taken as a lost concurrency check; the id is then never
                    // read and the finally block closes the connection.
                    if (returnValue == 0)
                    {
                        throw new DBConcurrencyException("Can't update producttracking as it has been updated by someone else");
                    }
                    // Set Business Base ID
                    myId = Helpers.GetBusinessBaseId(myCommand);
                }
                finally
                {
                    myCommand.Connection.Close();
                }
            }

            // Return the producttracking id
            return myId;
        }

        /// <summary>
        /// Returns true when at least one row was affected. An id with no matching row returns
        /// false rather than throwing.
        /// </summary>
        public static bool Delete(int id)
        {
            int returnValue = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spProductTrackingDeleteSingleItem";

                // Create Parameter
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);

                // Execute the command and get a record, and what is important is the return value.
                myCommand.Connection.Open();
                returnValue = myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
            }
            return (returnValue > 0);
        }

        /// <summary>
        /// Columns are found by name, so their order in the result set does not matter. However,
        /// id, code, name, post and disable must all be present and non-null, because GetOrdinal
        /// throws on a missing name and the typed getters reject DBNull.
        /// </summary>
        private static ProductTracking FillDataRecord(IDataRecord myDataRecord)
        {
            ProductTracking producttracking = new ProductTracking();

            // set generic object fields (BusinessBase)
            producttracking.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));

            // set producttracking fields
            producttracking.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            producttracking.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            producttracking.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            producttracking.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));

            return producttracking;
        }
    }
}

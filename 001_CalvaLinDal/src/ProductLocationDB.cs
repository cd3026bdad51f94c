/*
 * Provides lookup, search, count, insert-or-update and delete of product locations through stored
 * procedures. GetList and SelectCountForGetList call the same search procedure with the same
 * filters; the count variant adds an @record_count InputOutput parameter and executes without
 * reading rows. FillDataRecord is the one place where a row becomes a ProductLocation. Each method
 * opens and closes its own connection, so no call order is needed.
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
    /// Static-only data access for product locations.
    /// </summary>
    public class ProductLocationDB
    {
        #region Public methods

        /// <summary>
        /// Returns the location with this id, or null when the procedure returns no row. Only the
        /// first row is read.
        /// </summary>
        public static ProductLocation GetItem(int productlocationId)
        {
            ProductLocation myProductLocation = null;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spProductLocationSelectSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", productlocationId);

                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.Read())
                    {
                        myProductLocation = FillDataRecord(myDataReader);
                    }
                    myDataReader.Close();
                }
                myCommand.Connection.Close();
            }

            return myProductLocation;
        }

        /// <summary>
        /// Sends the same filters as SelectCountForGetList. The result is never null and is empty
        /// when no rows come back.
        /// </summary>
        public static ProductLocationCollection GetList(ProductLocationCriteria productlocationCriteria)
        {
            ProductLocationCollection myProductLocationCollection = new ProductLocationCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spProductLocationSearchList";

                // Code and name are sent only when they are non-empty, while @id is always sent,
                // even at 0. SelectCountForGetList repeats these same rules when building its
                // command.
                if (!string.IsNullOrEmpty(productlocationCriteria.mCode)) Helpers.CreateParameter(myCommand, DbType.String, "@code", productlocationCriteria.mCode);
                if (!string.IsNullOrEmpty(productlocationCriteria.mName)) Helpers.CreateParameter(myCommand, DbType.String, "@name", productlocationCriteria.mName);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", productlocationCriteria.mId);

                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        myProductLocationCollection = new ProductLocationCollection();
                        while (myDataReader.Read())
                        {
                            myProductLocationCollection.Add(FillDataRecord(myDataReader));
                        }
                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return myProductLocationCollection;
        }

        public static int SelectCountForGetList(ProductLocationCriteria productlocationCriteria)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spProductLocationSearchList";

                DbParameter myParameter = myCommand.CreateParameter();
                myParameter.DbType = DbType.Int32;
                myParameter.Direction = ParameterDirection.InputOutput;
                myParameter.ParameterName = "@record_count";
                myParameter.Value = 0;
                myCommand.Parameters.Add(myParameter);

                if (!string.IsNullOrEmpty(productlocationCriteria.mCode)) Helpers.CreateParameter(myCommand, DbType.String, "@code", productlocationCriteria.mCode);
                if (!string.IsNullOrEmpty(productlocationCriteria.mName)) Helpers.CreateParameter(myCommand, DbType.String, "@name", productlocationCriteria.mName);

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", productlocationCriteria.mId);  

                myCommand.Connection.Open();
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
                return (int)myCommand.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Inserts or updates through one procedure and returns the id reported by
        /// Helpers.GetBusinessBaseId. The entity must pass Validate first, or
        /// InvalidSaveOperationException is thrown before any database work.
        /// </summary>
        public static int Save(ProductLocation myProductLocation)
        {
            if (!myProductLocation.Validate())
            {
                throw new InvalidSaveOperationException("Can't save a productlocation in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }

            int savedProductLocationId = 0;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spProductLocationInsertUpdateSingleItem";

                Helpers.CreateParameter(myCommand, DbType.String, "@code", myProductLocation.mCode);
                Helpers.CreateParameter(myCommand, DbType.String, "@name", myProductLocation.mName);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@post", myProductLocation.mPost);
                // Helpers.SetSaveParameters receives the command after code, name and post have
                // been added.
                Helpers.SetSaveParameters(myCommand, myProductLocation);
                
                myCommand.Connection.Open();
                try
                {
                int rowAffected = myCommand.ExecuteNonQuery();
                // Zero affected rows is treated as a concurrency conflict: DBConcurrencyException
                // is thrown and no id is read.
                if (rowAffected == 0)
                {
                    throw new DBConcurrencyException("Can't update productlocation as it has been updated by someone else");
                }

                savedProductLocationId = Helpers.GetBusinessBaseId(myCommand);
                }
                finally
                {
                    // Runs on both success and throw, so the connection opened above is closed in
                    // either case.
                    myCommand.Connection.Close();
                }
            }

            return savedProductLocationId;
        }

        /// <summary>
        /// Returns true when the procedure reports at least one affected row. Zero, or the -1 that
        /// ExecuteNonQuery returns when row counting is switched off, gives false.
        /// </summary>
        public static bool Delete(int id)
        {
            int result = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spProductLocationDeleteSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);

                myCommand.Connection.Open();
                result = myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
            }
            return result > 0;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Maps one location row. All five columns are read without NULL checks, so the procedure
        /// must return non-NULL id, code, name, post and disable with the expected types.
        /// </summary>
        static ProductLocation FillDataRecord(IDataRecord myDataRecord)
        {
            ProductLocation myProductLocation = new ProductLocation();

            myProductLocation.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myProductLocation.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            myProductLocation.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            myProductLocation.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            myProductLocation.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));

            return myProductLocation;
        }


        #endregion

    }
}

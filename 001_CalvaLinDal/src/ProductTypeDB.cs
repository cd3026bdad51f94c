/*
 * Moves product types between the database and ProductType entities by running one stored
 * procedure per operation on a command from AppConfiguration.CreateCommand, opening and closing
 * its connection around each call. FillDataRecord builds an entity from a row, including its
 * category id and category name, and serves both GetItem and GetList. GetList and
 * SelectCountForGetList share the search procedure and its code, name and id filters; the count
 * returns through an in/out @record_count parameter. Save validates the entity and returns the id
 * taken from the executed command, and Delete reports whether any row was affected.
 */
using System;
using System.Data;
using System.Data.Common;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;


namespace CalvaLin.Dal
{
    public class ProductTypeDB
    {
        /// <summary>
        /// Returns null when the procedure returns no row for the id; when there are several, only
        /// the first is mapped.
        /// </summary>
        public static ProductType GetItem(int productTypeId)
        {
            ProductType productType = null;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spProductTypeSelectSingleItem";

                // Create parameters
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", productTypeId);

                // Execute the command and get a record
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.Read())
                    {
                        productType = FillDataRecord(myDataReader);
                    }
                    myDataReader.Close();
                }
                myCommand.Connection.Close();
            }

            // Return the productType
            return productType;
        }

        /// <summary>
        /// Returns an empty collection, never null, when nothing matches; the criteria are sent as
        /// in SelectCountForGetList.
        /// </summary>
        public static ProductTypeCollection GetList(ProductTypeCriteria productTypeCriteria)
        {
            ProductTypeCollection productTypes = new ProductTypeCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spProductTypeSearchList";

                // Code and name are sent only when they are non-null and non-empty, @id is always
                // sent, and no @post is added. For example, mCode null with mName "Bolt" sends
                // only @name and @id.
                if (!String.IsNullOrEmpty(productTypeCriteria.mCode)) Helpers.CreateParameter(myCommand, DbType.String, "@code", productTypeCriteria.mCode);
                if (!String.IsNullOrEmpty(productTypeCriteria.mName)) Helpers.CreateParameter(myCommand, DbType.String, "@name", productTypeCriteria.mName);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", productTypeCriteria.mId);

                // Execute the command and get an dataReader
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        productTypes = new ProductTypeCollection();
                        // Each row becomes one entity through FillDataRecord and is added in
                        // result order.
                        while (myDataReader.Read())
                            productTypes.Add(FillDataRecord(myDataReader));  
                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }
            return productTypes;
        }

        public static int SelectCountForGetList(ProductTypeCriteria productTypeCriteria)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spProductTypeSearchList";

                //Create a parameter 
                DbParameter returnValue = myCommand.CreateParameter();
                // @record_count is in/out and starts at 0; after execution it holds the
                // procedure's count. The filters that follow are built exactly as in GetList, so
                // both methods describe one search.
                returnValue.DbType = DbType.Int32;
                returnValue.Direction = ParameterDirection.InputOutput;
                returnValue.ParameterName = "@record_count";
                returnValue.Value = 0;
                myCommand.Parameters.Add(returnValue);

                if (!String.IsNullOrEmpty(productTypeCriteria.mCode)) Helpers.CreateParameter(myCommand, DbType.String, "@code", productTypeCriteria.mCode);
                if (!String.IsNullOrEmpty(productTypeCriteria.mName)) Helpers.CreateParameter(myCommand, DbType.String, "@name", productTypeCriteria.mName);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", productTypeCriteria.mId);

                // Execute the command and read the record count
                myCommand.Connection.Open();
                // This runs without a reader because the result is the output parameter, not rows.
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();

                // The value is read after the connection closes. The cast needs the procedure to
                // leave an Int32 here, because DBNull would throw.
                return (Int32)myCommand.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Validate is checked before any command exists, so an invalid entity throws
        /// InvalidSaveOperationException without touching the database. The returned id comes from
        /// Helpers.GetBusinessBaseId on the executed command.
        /// </summary>
        public static int Save(ProductType myProductType)
        {
            if (!myProductType.Validate())
            {
                throw new InvalidSaveOperationException("Can't save a productType in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }
            int myId = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spProductTypeInsertUpdateSingleItem";

                // Create Parameter
                Helpers.CreateParameter(myCommand, DbType.String, "@code", myProductType.mCode);
                Helpers.CreateParameter(myCommand, DbType.String, "@name", myProductType.mName);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@post", myProductType.mPost);
                // Only the category id is sent for the category; mCategoryName and mDisable are
                // filled on reads but are not passed here.
                Helpers.CreateParameter(myCommand, DbType.Int32, "@category_id", myProductType.mCategoryId);

                // This runs after the field parameters so the command is complete before
                // execution. GetBusinessBaseId later reads from this same command.
                Helpers.SetSaveParameters(myCommand, myProductType);

                // Execute the command and get a record, and what is important is the return value.
                myCommand.Connection.Open();
                int returnValue = myCommand.ExecuteNonQuery();
                // Zero affected rows means the concurrency check failed. The connection is closed
                // before DBConcurrencyException is thrown, and no id is read.
                if (returnValue == 0)
                {
                    myCommand.Connection.Close();
                    throw new DBConcurrencyException("Can't update productType as it has been updated by someone else");
                }
                // Set Business Base ID
                myId = Helpers.GetBusinessBaseId(myCommand);

                myCommand.Connection.Close();
            }

            // Return the productType id
            return myId;
        }

        /// <summary>
        /// Returns true when any row was affected and false when none was, such as for an id with
        /// no row.
        /// </summary>
        public static bool Delete(int id)
        {
            int returnValue = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spProductTypeDeleteSingleItem";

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
        /// Columns are found by name, so their order does not matter, and the category name is read
        /// from the category_by_name column. Each mapped column must exist and be non-null, because
        /// GetOrdinal throws on a missing name and the typed getters reject DBNull.
        /// </summary>
        private static ProductType FillDataRecord(IDataRecord myDataRecord)
        {
            ProductType productType = new ProductType();

            // set generic object fields (BusinessBase)
            productType.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));

            // set productType fields
            productType.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            productType.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            productType.mCategoryId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("category_id"));
            productType.mCategoryName = myDataRecord.GetString(myDataRecord.GetOrdinal("category_by_name"));
            productType.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            productType.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));

            return productType;
        }
    }
}

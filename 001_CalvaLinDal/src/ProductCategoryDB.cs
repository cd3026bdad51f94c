/*
 * Moves product categories between the database and ProductCategory entities. Each operation runs
 * one stored procedure on a command from AppConfiguration.CreateCommand and opens and closes that
 * command's connection around the call. FillDataRecord turns one row into an entity: GetItem keeps
 * at most the first row, and GetList keeps every row. GetList and SelectCountForGetList call the
 * same search procedure with the same criteria parameters; the count method adds an in/out
 * @record_count parameter and returns its value. Save validates the entity before running the save
 * procedure, Delete reports whether any row was affected, and all members are static with no state
 * kept between calls.
 */
using System;
using System.Data;
using System.Data.Common;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
    public class ProductCategoryDB
    {
        /// <summary>
        /// Returns null when the procedure yields no row. When it yields several rows, only the
        /// first is mapped and the rest are discarded along with the reader.
        /// </summary>
        public static ProductCategory GetItem(int productCategoryId)
        {
            ProductCategory productCategory = null;

            // The command must arrive with a connection attached, because Connection.Open is
            // called on it and no connection is assigned here.
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spProductCategorySelectSingleItem";

                // Create parameters
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", productCategoryId);

                // Execute the command and get a record
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.Read())
                    {
                        productCategory = FillDataRecord(myDataReader);
                    }
                    myDataReader.Close();
                }
                myCommand.Connection.Close();
            }

            // Return the productCategory
            return productCategory;
        }

        /// <summary>
        /// Unlike the other search lists, this one passes its filters to the procedure, including
        /// the post flag that the count method also sends.
        /// </summary>
        public static ProductCategoryCollection GetList(ProductCategoryCriteria productCategoryCriteria)
        {
            ProductCategoryCollection productCategories = new ProductCategoryCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spProductCategorySearchList";

                // Code and name are sent only when they are non-null and non-empty, so the
                // procedure sees them as absent rather than blank. Id and post are always sent.
                // For example, mCode null with mName "AB" sends @name, @id and @post.
                if (!String.IsNullOrEmpty(productCategoryCriteria.mCode)) Helpers.CreateParameter(myCommand, DbType.String, "@code", productCategoryCriteria.mCode);
                if (!String.IsNullOrEmpty(productCategoryCriteria.mName)) Helpers.CreateParameter(myCommand, DbType.String, "@name", productCategoryCriteria.mName);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", productCategoryCriteria.mId);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@post", productCategoryCriteria.mPost);

                // Execute the command and get an dataReader
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    // With no rows, the collection created at the top is returned unchanged, so
                    // callers get an empty collection, not null.
                    if (myDataReader.HasRows)
                    {
                        productCategories = new ProductCategoryCollection();
                        // Each row is mapped by FillDataRecord and added in the order the
                        // procedure returns it.
                        while (myDataReader.Read())
                            productCategories.Add(FillDataRecord(myDataReader));
                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }
            return productCategories;
        }

        public static int SelectCountForGetList(ProductCategoryCriteria productCategoryCriteria)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spProductCategorySearchList";

                //Create a parameter 
                DbParameter returnValue = myCommand.CreateParameter();
                // The in/out @record_count starts at 0 and carries back the procedure's total. The
                // criteria added after it match GetList's, so the count describes the same search.
                returnValue.DbType = DbType.Int32;
                returnValue.Direction = ParameterDirection.InputOutput;
                returnValue.ParameterName = "@record_count";
                returnValue.Value = 0;
                myCommand.Parameters.Add(returnValue);

                if (!String.IsNullOrEmpty(productCategoryCriteria.mCode)) Helpers.CreateParameter(myCommand, DbType.String, "@code", productCategoryCriteria.mCode);
                if (!String.IsNullOrEmpty(productCategoryCriteria.mName)) Helpers.CreateParameter(myCommand, DbType.String, "@name", productCategoryCriteria.mName);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", productCategoryCriteria.mId);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@post", productCategoryCriteria.mPost);

                // Execute the command and read the record count
                myCommand.Connection.Open();
                // ExecuteNonQuery is used because only the output value matters; any rows the
                // procedure selects are not read.
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();

                // Output values stay on the parameter after the connection closes. The unboxing
                // cast needs the procedure to leave an Int32 here, because a DBNull would make it
                // throw InvalidCastException.
                return (Int32)myCommand.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Validation happens before any command is created, so an entity that fails Validate
        /// throws InvalidSaveOperationException without reaching the database. On success the id
        /// returned is the one Helpers.GetBusinessBaseId reads from the executed command.
        /// </summary>
        public static int Save(ProductCategory myProductCategory)
        {
            if (!myProductCategory.Validate())
            {
                throw new InvalidSaveOperationException("Can't save a productCategory in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }
            int myId = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spProductCategoryInsertUpdateSingleItem";

                // Create Parameter
                Helpers.CreateParameter(myCommand, DbType.String, "@code", myProductCategory.mCode);
                Helpers.CreateParameter(myCommand, DbType.String, "@name", myProductCategory.mName);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@post", myProductCategory.mPost);
                // Only code, name, post and the inventory category id are sent from the entity.
                // mDisable and mInventoryCategoryName are filled by FillDataRecord but are not
                // passed here.
                Helpers.CreateParameter(myCommand, DbType.Int32, "@inventory_category_id", myProductCategory.mInventoryCategoryId);

                // This is called after the field parameters, so the command holds all of them
                // before it runs. GetBusinessBaseId later reads from this same command object.
                Helpers.SetSaveParameters(myCommand, myProductCategory);

                // Execute the command and get a record, and what is important is the return value.
                myCommand.Connection.Open();
                int returnValue = myCommand.ExecuteNonQuery();
                // Zero affected rows is treated as a lost concurrency check. The connection is
                // closed before DBConcurrencyException is thrown, and no id is read.
                if (returnValue == 0)
                {
                    myCommand.Connection.Close();
                    throw new DBConcurrencyException("Can't update productCategory as it has been updated by someone else");
                }
                // Set Business Base ID
                myId = Helpers.GetBusinessBaseId(myCommand);

                myCommand.Connection.Close();
            }

            // Return the productCategory id
            return myId;
        }

        /// <summary>
        /// Returns true when the procedure reports at least one affected row. It returns false when
        /// none is affected, for example for an id with no row.
        /// </summary>
        public static bool Delete(int id)
        {
            int returnValue = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spProductCategoryDeleteSingleItem";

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
        /// Columns are looked up by name, so their order in the result set does not matter, but
        /// each must exist or GetOrdinal throws. The typed getters do not accept DBNull, so every
        /// mapped column, including inventory_category_name, must hold a value.
        /// </summary>
        private static ProductCategory FillDataRecord(IDataRecord myDataRecord)
        {
            ProductCategory productCategory = new ProductCategory();

            // set generic object fields (BusinessBase)
            productCategory.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));

            // set productCategory fields
            productCategory.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            productCategory.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            productCategory.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            productCategory.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            productCategory.mInventoryCategoryId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("inventory_category_id"));
            productCategory.mInventoryCategoryName = myDataRecord.GetString(myDataRecord.GetOrdinal("inventory_category_name"));

            return productCategory;
        }
    }
}

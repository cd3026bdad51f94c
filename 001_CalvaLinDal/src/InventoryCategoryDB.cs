/*
 * Moves inventory category rows between stored procedures and InventoryCategory objects. Each
 * public method builds its own command from AppConfiguration.CreateCommand, opens that command's
 * connection, runs one stored procedure and closes the connection again, so calls share no
 * connection or state. GetItem and GetList both turn rows into objects through the private
 * FillDataRecord, so the single-item and search procedures must both return every column it reads.
 * SelectCountForGetList runs the same search procedure as GetList with the same filters but reads
 * only an output count. Save validates first and treats zero affected rows as a concurrency
 * conflict.
 */
using System.Data;
using System.Data.Common;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
    /// <summary>
    /// Handles database operations for managing InventoryCategory.
    /// </summary>
    public class InventoryCategoryDB
    {
        /// <summary>
        /// Retrieves an InventoryCategory object
        /// </summary>
        /// <returns>
        /// An InventoryCategory object
        /// </returns>
        public static InventoryCategory GetItem(int inventoryId)
        {
            // Stays null when the procedure returns no row, so an unknown id gives null rather
            // than an exception, and callers must check for it.
            InventoryCategory inventory = null;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spInventoryCategorySelectSingleItem";
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", inventoryId);
                cmd.Connection.Open();
                using (DbDataReader rdr = cmd.ExecuteReader())
                {
                    // Only the first row is read; any further rows returned for the same id are
                    // ignored.
                    if (rdr.Read())
                    {
                        inventory = FillDataRecord(rdr);
                    }
                    rdr.Close();
                }
                cmd.Connection.Close();
            }
            return inventory;
        }


        /// <summary>
        /// Performs a search and returns an InventoryCategoryCollection of objects
        /// </summary>
        /// <returns>
        /// An InventoryCategory collection of objects
        /// </returns>
        public static InventoryCategoryCollection GetList(InventoryCategoryCriteria inventoryCriteria)
        {
            // Starting from an empty collection means a search with no matches returns an empty
            // collection, never null.
            InventoryCategoryCollection inventoryList = new InventoryCategoryCollection();
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spInventoryCategorySearchList";
                // Code and name filters are added only when non-empty, so a null or empty string
                // leaves that parameter off the command entirely. The id is always sent, including
                // 0.
                if (!string.IsNullOrEmpty(inventoryCriteria.mCode)) Helpers.CreateParameter(cmd, DbType.String, "@code", inventoryCriteria.mCode);
                if (!string.IsNullOrEmpty(inventoryCriteria.mName)) Helpers.CreateParameter(cmd, DbType.String, "@name", inventoryCriteria.mName);
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", inventoryCriteria.mId);
                cmd.Connection.Open();
                using (DbDataReader rdr = cmd.ExecuteReader())
                {
                    if (rdr.HasRows)
                    {
                        inventoryList = new InventoryCategoryCollection();
                        while (rdr.Read())
                        {
                            // Rows are mapped one at a time by FillDataRecord and added in the
                            // order the procedure returns them.
                            inventoryList.Add(FillDataRecord(rdr));
                        }
                        rdr.Close();
                    }
                }

                cmd.Connection.Close();
            }

            return inventoryList;
        }

        /// <summary>
        /// This performs a search and returns the number of records that match the supplied criteria
        /// </summary>
        /// <returns>
        /// Integer with the number of matching records
        /// </returns>
        public static int SelectCountForGetList(InventoryCategoryCriteria inventoryCriteria)
        {
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spInventoryCategorySearchList";
                // The count comes back through an InputOutput parameter seeded with 0 rather than
                // through a result set, which is why ExecuteNonQuery is enough here.
                DbParameter outputParameter = cmd.CreateParameter();
                outputParameter.DbType = DbType.Int32;
                outputParameter.Direction = ParameterDirection.InputOutput;
                outputParameter.ParameterName = "@record_count";
                outputParameter.Value = 0;
                cmd.Parameters.Add(outputParameter);
                // These filters must stay identical to those in GetList so that a count and a list
                // built from one criteria object agree.
                if (!string.IsNullOrEmpty(inventoryCriteria.mCode)) Helpers.CreateParameter(cmd, DbType.String, "@code", inventoryCriteria.mCode);
                if (!string.IsNullOrEmpty(inventoryCriteria.mName)) Helpers.CreateParameter(cmd, DbType.String, "@name", inventoryCriteria.mName);
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", inventoryCriteria.mId);
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                cmd.Connection.Close();

                // Output parameter values are filled in once ExecuteNonQuery returns, so they can
                // still be read after Close. The cast unboxes, so the value must come back as an
                // Int32; DBNull would make the cast throw.
                return (int)cmd.Parameters["@record_count"].Value;

            }
        }


        /// <summary>
        /// Persists an InventoryCategory object
        /// </summary>
        /// <param name="myInventoryCategory">
        /// the InventoryCategory object to save
        /// </param>
        /// <returns>
        /// An integer with the id of the saved object.
        /// </returns>
        public static int Save(InventoryCategory myInventoryCategory)
        {
            // Validation runs before any database work, so an invalid object never opens a
            // connection.
            if (!myInventoryCategory.Validate())
            {
                throw new InvalidSaveOperationException("Can't save a inventory in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }
            int newId = 0;

            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spInventoryCategoryInsertUpdateSingleItem";
                Helpers.CreateParameter(cmd, DbType.String, "@code", myInventoryCategory.mCode);
                Helpers.CreateParameter(cmd, DbType.String, "@name", myInventoryCategory.mName);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@post", myInventoryCategory.mPost);
                Helpers.CreateParameter(cmd, DbType.Int32, "@item_category_id", myInventoryCategory.mItemCategoryId);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@is_inventoriable", myInventoryCategory.mIsInventoriable);
                // Helpers.SetSaveParameters adds further parameters taken from the object, after
                // the category-specific ones above.
                Helpers.SetSaveParameters(cmd, myInventoryCategory);
                cmd.Connection.Open();
                int i = cmd.ExecuteNonQuery();

                // Only exactly zero affected rows counts as a concurrency conflict, and any other
                // count, including -1, goes on to read the id. The connection is closed by hand
                // before throwing because the throw skips the later Close.
                if (i == 0)
                {
                    cmd.Connection.Close();
                    throw new DBConcurrencyException("Can't update inventory as it has been updated by someone else");
                }
                // The id returned to the caller is read back from the executed command by
                // Helpers.GetBusinessBaseId.
                newId = Helpers.GetBusinessBaseId(cmd);
                cmd.Connection.Close();
            }

            return newId;
        }

        /// <summary>
        /// Deletes an InventoryCategory object
        /// </summary>
        /// <param name="id">
        /// Paramter with the id of the object that is to be deleted
        /// </param>
        /// <returns>
        /// An Boolean which indicates if the delete was successful.
        /// </returns>
        public static bool Delete(int id)
        {
            int i = 0;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // Delete inventory
                cmd.CommandText = "syBa_spInventoryCategoryDeleteSingleItem";
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", id);
                cmd.Connection.Open();
                i = cmd.ExecuteNonQuery();
                cmd.Connection.Close();
            }

            // True only when at least one row was affected; a count of 0 or -1 gives false.
            return (i > 0);
        }

        /// <summary>
        /// Takes an IDataRecord and returns the populated object
        /// </summary>
        private static InventoryCategory FillDataRecord(IDataRecord myDataRecord)
        {
            InventoryCategory myInventory = new InventoryCategory();
            // Columns are looked up by name with GetOrdinal, so their order in the result set does
            // not matter. A missing column name throws, and a NULL in any of these columns makes
            // its typed getter throw.
            myInventory.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myInventory.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            myInventory.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            myInventory.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            myInventory.mItemCategoryId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("item_category_id"));
            myInventory.mIsInventoriable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_inventoriable"));
            myInventory.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            return myInventory;
        }

    }
}

/*
 * Maps Inventory entities to and from the database through stored procedures for single reads,
 * filtered searches, counts, saves and deletes. Searches and counts share one procedure and one
 * set of filter rules: code and name only when non-empty, the id always. The count is read from an
 * in-out parameter instead of rows. Save refuses entities whose Validate() returns false, reports
 * zero affected rows as a concurrency conflict, and returns the id obtained from the command after
 * execution. FillDataRecord turns each result row into an entity for both GetItem and GetList.
 */
using System;
using System.Text;

using CalvaLin.Validation;
using CalvaLin.BusinessEntities;
using CalvaLin.BusinessEntities.SearchCriteria;
using System.Data.Common;
using System.Data;

namespace CalvaLin.Dal
{
    public class InventoryDB
    {
        /// <summary>
        /// Returns Inventory Entity
        /// </summary>
        /// <param name="inventoryId">Inventory Id</param>
        public static Inventory GetItem(int inventoryId)
        {
            // Null is returned when the id matches no row.
            Inventory myInventory = null;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spInventorySelectSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", inventoryId);

                myCommand.Connection.Open();
                using (DbDataReader myReader = myCommand.ExecuteReader())
                {
                    // Any rows after the first are ignored.
                    if (myReader.Read())
                    {
                        myInventory = FillDataRecord(myReader);
                    }
                    myReader.Close();
                }
                myCommand.Connection.Close();
            }
            return myInventory;
        }

        public static InventoryCollection GetList(InventoryCriteria inventoryCriteria)
        {
            // Returned as-is when the search finds nothing, so the result is an empty collection
            // rather than null.
            InventoryCollection myCollection = new InventoryCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spInventorySearchList";

                // Null or empty strings mean no filter, so the parameter is omitted; for example,
                // mCode "A" with mName null sends @code and @id.
                if (!string.IsNullOrEmpty(inventoryCriteria.mCode))
                    Helpers.CreateParameter(myCommand, DbType.String, "@code", inventoryCriteria.mCode);
                if (!string.IsNullOrEmpty(inventoryCriteria.mName))
                    Helpers.CreateParameter(myCommand, DbType.String, "@name", inventoryCriteria.mName);
                // Always added, so a criteria id left at 0 is passed to the procedure as 0.
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", inventoryCriteria.mId);

                myCommand.Connection.Open();
                using (DbDataReader myReader = myCommand.ExecuteReader())
                {
                    if (myReader.HasRows)
                    {
                        myCollection = new InventoryCollection();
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

        public static int SelectCountForGetList(InventoryCriteria inventoryCriteria)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spInventorySearchList";

                // The total is returned through this in-out parameter, which starts at 0. The
                // filters below repeat GetList's so the count reflects the same search.
                DbParameter myParam = myCommand.CreateParameter();
                myParam.DbType = DbType.Int32;
                myParam.Direction = System.Data.ParameterDirection.InputOutput;
                myParam.ParameterName = "@record_count";
                myParam.Value = 0;
                myCommand.Parameters.Add(myParam);

                if (!string.IsNullOrEmpty(inventoryCriteria.mCode))
                    Helpers.CreateParameter(myCommand, DbType.String, "@code", inventoryCriteria.mCode);
                if (!string.IsNullOrEmpty(inventoryCriteria.mName))
                    Helpers.CreateParameter(myCommand, DbType.String, "@name", inventoryCriteria.mName);
                 Helpers.CreateParameter(myCommand, DbType.Int32, "@id", inventoryCriteria.mId);

                myCommand.Connection.Open();

                // Only the output parameter matters; any selected rows are discarded.
                myCommand.ExecuteNonQuery();

                myCommand.Connection.Close();
                // Output values persist on the command after the connection closes; the cast
                // expects the procedure to set an integer.
                return (int)myCommand.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Saves a Inventory to the data source.
        /// Make sure IsValid() returns true before you call Save(), 
        /// otherwise an InvalidSaveOperation exception will be thrown.
        /// </summary>
        public static int Save(Inventory myInventory)
        {
            // Validation runs before any database work; a false result from Validate() throws
            // InvalidSaveOperationException.
            if (!myInventory.Validate())
            {
                throw new InvalidSaveOperationException("Can't save a inventory in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }

            int retValue = 0;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spInventoryInsertUpdateSingleItem";

                Helpers.CreateParameter(myCommand, DbType.String, "@code", myInventory.mCode);
                Helpers.CreateParameter(myCommand, DbType.String, "@name", myInventory.mName);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@post", myInventory.mPost);

                // Called after the field parameters are added, so the shared helper works on the
                // same command before it executes.
                Helpers.SetSaveParameters(myCommand, myInventory);

                myCommand.Connection.Open();

                int rowCount = myCommand.ExecuteNonQuery();
                if (rowCount == 0)
                {
                    // Closed explicitly here because throwing skips the Close at the end of the
                    // block.
                    myCommand.Connection.Close();
                    throw new System.Data.DBConcurrencyException("Can't update inventory as it has been updated by someone else");
                }

                // Read from the command after ExecuteNonQuery; this is Save's return value.
                retValue = Helpers.GetBusinessBaseId(myCommand);

                myCommand.Connection.Close();
            }
            return retValue;
        }

        /// <summary>
        /// Deletes a Inventory in the data source, based on its key(id)
        /// </summary>
        /// <param name="id">Inventory Id</param>
        public static bool Delete(int id)
        {
            int rowCount = 0;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spInventoryDeleteSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);

                myCommand.Connection.Open();

                rowCount = myCommand.ExecuteNonQuery();

                myCommand.Connection.Close();
            }
            // True when at least one row was deleted; an id with no row gives false.
            return (rowCount > 0);
        }

        /// <summary>
        /// Creats a object of type Inventory, populates its attributes 
        /// using the IDataRecord object and returns it
        /// </summary>
        /// <param name="myDataRecord">IDataRecord object</param>
        /// <returns>Inventory</returns>
        private static Inventory FillDataRecord(IDataRecord myDataRecord)
        {
            Inventory myInventory = new Inventory();

            // GetOrdinal finds each column by name, so column order is free, but every named
            // column must be present and non-null, since the typed getters do not convert database
            // nulls.
            myInventory.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myInventory.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            myInventory.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            myInventory.mPost= myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            myInventory.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));

            return myInventory;
        }
    }
}

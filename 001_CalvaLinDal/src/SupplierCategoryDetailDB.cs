/*
 * Reads, counts, saves and deletes supplier category detail rows through a shared command factory
 * and helper methods. Each public method builds its own command from
 * AppConfiguration.CreateCommand and adds typed parameters through Helpers.CreateParameter. It
 * then opens the command's connection, runs the command and closes the connection before
 * returning, so no connection or reader outlives a call and the methods share no state. Every row
 * read becomes an entity through FillDataRecord, so the single-item reads and the list read all
 * depend on the same column set: id, supplier_category_id, name, percent and disable.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;

using CalvaLin.BusinessEntities;

namespace CalvaLin.Dal
{
    public class SupplierCategoryDetailDB
    {
        /// <summary>
        /// Loads one detail by its id through the single-item procedure. Only the first returned
        /// row is mapped, and if the procedure returns no row the method returns null, so callers
        /// must check the result before using it.
        /// </summary>
        public static SupplierCategoryDetail GetItem(int supplier_categorydetailId)
        {
            SupplierCategoryDetail m_SupplierCategoryDetail = null;

            //Get a Datareader for  from Database
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSupplierCategoryDetailSelectSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", supplier_categorydetailId);

                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    //Check if the reader returned any rows
                    if (myDataReader.Read())
                    {
                        m_SupplierCategoryDetail = FillDataRecord(myDataReader);
                    }

                    //Close the reader
                    myDataReader.Close();
                }
                myCommand.Connection.Close();
            }

            return m_SupplierCategoryDetail;
        }

        /// <summary>
        /// Finds a detail by its parent category id and exact name using an inline query instead of
        /// a stored procedure. Both values go in as parameters, so the name text is never spliced
        /// into the SQL. If several rows share the same category and name, only the first row the
        /// reader yields is returned; with no match the result is null.
        /// </summary>
        public static SupplierCategoryDetail GetItemName(int supplier_category_id, string criteria_name)
        {
            SupplierCategoryDetail m_SupplierCategoryDetail = null;

            //Get a Datareader for  from Database
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.Text;
                // SELECT * works for mapping because FillDataRecord looks columns up by name, but
                // the table must still carry every column that method reads, or GetOrdinal throws.
                myCommand.CommandText = "SELECT * FROM syBa_SupplierCategoryDetail WHERE supplier_category_id = @supplier_category_id AND name = @criteria_name";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@supplier_category_id", supplier_category_id);
                Helpers.CreateParameter(myCommand, DbType.String, "@criteria_name", criteria_name);

                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    //Check if the reader returned any rows
                    if (myDataReader.Read())
                    {
                        m_SupplierCategoryDetail = FillDataRecord(myDataReader);
                    }

                    //Close the reader
                    myDataReader.Close();
                }
                myCommand.Connection.Close();
            }

            return m_SupplierCategoryDetail;
        }

        /// <summary>
        /// Returns every detail the search procedure yields for the criteria's category id. The
        /// criteria object must not be null, since its field is read unconditionally. When no rows
        /// come back, the empty collection created at the start is returned, so the result is never
        /// null.
        /// </summary>
        public static SupplierCategoryDetailCollection GetList(SupplierCategoryDetailCriteria supplier_categorydetailCriteria)
        {
            //Create a new collection object of type SupplierCategoryDetailCollection to fill
            SupplierCategoryDetailCollection m_SupplierCategoryDetailCollection = new SupplierCategoryDetailCollection();

            //Get a Datareader for  from Database
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSupplierCategoryDetailSearchList";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@supplier_category_id", supplier_categorydetailCriteria.mSupplierCategoryId);

                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    //Check if the reader returned any rows
                    if (myDataReader.HasRows)
                    {
                        m_SupplierCategoryDetailCollection = new SupplierCategoryDetailCollection();

                        //Retrieve all rows and add to the collection object
                        while (myDataReader.Read())
                        {
                            // Each row becomes a new entity in reader order, so the collection
                            // keeps whatever order the procedure returns.
                            m_SupplierCategoryDetailCollection.Add(FillDataRecord(myDataReader));
                        }

                        //Close the reader
                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return m_SupplierCategoryDetailCollection;
        }

        public static int SelectCountForGetList(SupplierCategoryDetailCriteria supplier_categorydetailCriteria)
        {
            int supplier_categorydetailCount;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSupplierCategoryDetailSearchList";

                //Create the output parameter
                DbParameter myRecordCount = myCommand.CreateParameter();
                myRecordCount.DbType = DbType.Int32;
                // InputOutput with a starting value of 0 means the parameter is sent with a value
                // that the procedure can overwrite. The new value is only available after
                // execution finishes.
                myRecordCount.Direction = ParameterDirection.InputOutput;
                myRecordCount.ParameterName = "@record_count";
                myRecordCount.Value = 0;
                myCommand.Parameters.Add(myRecordCount);

                Helpers.CreateParameter(myCommand, DbType.Int32, "@supplier_category_id", supplier_categorydetailCriteria.mSupplierCategoryId);

                myCommand.Connection.Open();
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();

                // The direct cast needs the procedure to set an integer; if the parameter comes
                // back as DBNull, the cast throws InvalidCastException.
                supplier_categorydetailCount = (int)myCommand.Parameters["@record_count"].Value;
            }

            return supplier_categorydetailCount;
        }

        /// <summary>
        /// Inserts or updates a detail through one procedure and returns the id read back by
        /// Helpers.GetBusinessBaseId. The entity is checked with Validate() first, so nothing is
        /// sent to the database when validation fails.
        /// </summary>
        public static int Save(SupplierCategoryDetail mySupplierCategoryDetail)
        {
            //Check if the SupplierCategoryDetail is valid
            if (!mySupplierCategoryDetail.Validate())
            {
                throw new Validation.InvalidSaveOperationException("Can't save a supplier_categorydetail in an Invalid "
                    + "state. Make sure that IsValid() returns true before you call Save().");
            }

            //Save SupplierCategoryDetail to Database
            int supplier_categorydetailId = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSupplierCategoryDetailInsertUpdateSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@supplier_category_id", mySupplierCategoryDetail.mSupplierCategoryId);
                Helpers.CreateParameter(myCommand, DbType.String, "@name", mySupplierCategoryDetail.mCriteriaName);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@percent", mySupplierCategoryDetail.mCriteriaPercent);
                // Adds the save parameters taken from the entity itself, using the same helper the
                // other classes here use, alongside the three detail fields.
                Helpers.SetSaveParameters(myCommand, mySupplierCategoryDetail);

                myCommand.Connection.Open();

                //Check if the update was successful
                int recordsAffected = myCommand.ExecuteNonQuery();
                // Exactly zero affected rows is treated as another user having changed the row
                // first. Any other count, including a negative one, counts as success. The
                // connection is closed before throwing because the throw skips the close further
                // down.
                if (recordsAffected == 0)
                {
                    myCommand.Connection.Close();
                    throw new DBConcurrencyException("Can't update supplier_categorydetail as it has been updated by someone else");
                }

                // Read only after ExecuteNonQuery has completed, since values the procedure hands
                // back through the command are available only then.
                supplier_categorydetailId = Helpers.GetBusinessBaseId(myCommand);

                myCommand.Connection.Close();

            }
            return supplier_categorydetailId;
        }

        /// <summary>
        /// Deletes by id and reports whether anything was removed. An id with no matching row gives
        /// false rather than an exception.
        /// </summary>
        public static bool Delete(int id)
        {
            int recordsAffected = 0;
            //Delete  from Database
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSupplierCategoryDetailDeleteSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);

                myCommand.Connection.Open();

                recordsAffected = myCommand.ExecuteNonQuery();

                myCommand.Connection.Close();
            }

            return recordsAffected > 0;
        }

        /// <summary>
        /// Maps the current reader row to an entity by column name, so column order does not
        /// matter. The id column fills both mId and mSupplierCategoryDetailId, so the two always
        /// hold the same value after a read. GetString, GetDecimal and GetBoolean throw on a
        /// database NULL, so none of these columns may be null.
        /// </summary>
        static SupplierCategoryDetail FillDataRecord(IDataRecord myDataRecord)
        {
            SupplierCategoryDetail mySupplierCategoryDetail = new SupplierCategoryDetail();
            mySupplierCategoryDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            mySupplierCategoryDetail.mSupplierCategoryDetailId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            mySupplierCategoryDetail.mSupplierCategoryId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("supplier_category_id"));
            mySupplierCategoryDetail.mCriteriaName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            mySupplierCategoryDetail.mCriteriaPercent = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("percent"));
            mySupplierCategoryDetail.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));

            return mySupplierCategoryDetail;
        }
    }
}

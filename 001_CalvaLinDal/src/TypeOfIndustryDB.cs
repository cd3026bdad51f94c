/*
 * Provides database reads and writes for industry types, each carrying a code, a name and a post
 * flag. Every public method builds its own command from AppConfiguration.CreateCommand, names a
 * stored procedure and adds parameters with Helpers.CreateParameter. It then opens the connection,
 * executes and closes it, so calls share no state. The list and count methods build the same
 * filter from the criteria object so their results line up, and both the single and list reads map
 * rows through FillDataRecord.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;

using CalvaLin.BusinessEntities;

namespace CalvaLin.Dal
{
    public class TypeOfIndustryDB
    {
        /// <summary>
        /// Returns the industry type with the given id, or null if the procedure yields no row.
        /// Only the first row is mapped.
        /// </summary>
        public static TypeOfIndustry GetItem(int typeOfIndustryId)
        {
            TypeOfIndustry myTypeOfIndustry = null;

            //Get a Datareader for type of industry from Database
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spTypeOfIndustrySelectSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", typeOfIndustryId);

                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    //Check if the reader returned any rows
                    if (myDataReader.Read())
                    {
                        myTypeOfIndustry = FillDataRecord(myDataReader);
                    }

                    //Close the reader
                    myDataReader.Close();
                }
                myCommand.Connection.Close();
            }

            return myTypeOfIndustry;
        }

        /// <summary>
        /// Searches by the criteria's code, name and id. The criteria must not be null. An empty
        /// collection, never null, is returned when nothing matches.
        /// </summary>
        public static TypeOfIndustryCollection GetList(TypeOfIndustryCriteria typeOfIndustryCriteria)
        {
            //Create a new collection object of type TypeOfIndustryCollection to fill
            TypeOfIndustryCollection myTypeOfIndustryCollection = new TypeOfIndustryCollection();

            //Get a Datareader for type of industry from Database
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spTypeOfIndustrySearchList";

                // Code and name are sent only when they hold text. A null or empty value leaves
                // the parameter off the command entirely, so the procedure gets no value for it
                // rather than an empty string. The id is always sent, including when it is 0.
                if (!string.IsNullOrEmpty(typeOfIndustryCriteria.mCode)) Helpers.CreateParameter(myCommand, DbType.String, "@code", typeOfIndustryCriteria.mCode);
                if (!string.IsNullOrEmpty(typeOfIndustryCriteria.mName)) Helpers.CreateParameter(myCommand, DbType.String, "@name", typeOfIndustryCriteria.mName);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", typeOfIndustryCriteria.mId);

                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    //Check if the reader returned any rows
                    if (myDataReader.HasRows)
                    {
                        myTypeOfIndustryCollection = new TypeOfIndustryCollection();

                        //Retrieve all rows and add to the collection object
                        while (myDataReader.Read())
                        {
                            myTypeOfIndustryCollection.Add(FillDataRecord(myDataReader));
                        }

                        //Close the reader
                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return myTypeOfIndustryCollection;
        }

        public static int SelectCountForGetList(TypeOfIndustryCriteria typeOfIndustryCriteria)
        {
            int recordCount;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spTypeOfIndustrySearchList";

                //Create the output parameter
                DbParameter myRecordCount = myCommand.CreateParameter();
                myRecordCount.DbType = DbType.Int32;
                myRecordCount.Direction = ParameterDirection.InputOutput;
                myRecordCount.ParameterName = "@record_count";
                myRecordCount.Value = 0;
                myCommand.Parameters.Add(myRecordCount);

                // Must stay in step with the filter building in GetList; a parameter added in one
                // and not the other would make the count describe a different search.
                if (!string.IsNullOrEmpty(typeOfIndustryCriteria.mCode)) Helpers.CreateParameter(myCommand, DbType.String, "@code", typeOfIndustryCriteria.mCode);
                if (!string.IsNullOrEmpty(typeOfIndustryCriteria.mName)) Helpers.CreateParameter(myCommand, DbType.String, "@name", typeOfIndustryCriteria.mName);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", typeOfIndustryCriteria.mId);

                myCommand.Connection.Open();
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();

                // The procedure must set the count; a DBNull value would make this cast throw.
                recordCount = (int)myCommand.Parameters["@record_count"].Value;
            }

            return recordCount;
        }

        /// <summary>
        /// Validates the entity first. It then inserts or updates it with code, name and post plus
        /// the shared save parameters, and returns the id read back by Helpers.GetBusinessBaseId.
        /// </summary>
        public static int Save(TypeOfIndustry myTypeOfIndustry)
        {
            //Check if the type of industry is valid
            if (!myTypeOfIndustry.Validate())
            {
                throw new Validation.InvalidSaveOperationException("Can't save a meter in an Invalid "
                    + "state. Make sure that IsValid() returns true before you call Save().");
            }

            //Save type of industry to Database
            int typeOfIndustryId = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spTypeOfIndustryInsertUpdateSingleItem";

                Helpers.CreateParameter(myCommand, DbType.String, "@code", myTypeOfIndustry.mCode);
                Helpers.CreateParameter(myCommand, DbType.String, "@name", myTypeOfIndustry.mName);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@post", myTypeOfIndustry.mPost);
                Helpers.SetSaveParameters(myCommand, myTypeOfIndustry);

                myCommand.Connection.Open();

                //Check if the update was successful
                int recordsAffected = myCommand.ExecuteNonQuery();
                // Zero affected rows is taken as a sign that another update changed the row first,
                // and is raised as DBConcurrencyException; any other count passes. The connection
                // is closed first because the throw skips the close further down.
                if (recordsAffected == 0)
                {
                    myCommand.Connection.Close();
                    throw new DBConcurrencyException("Can't update meter as it has been updated by someone else");
                }

                typeOfIndustryId = Helpers.GetBusinessBaseId(myCommand);

                myCommand.Connection.Close();

            }
            return typeOfIndustryId;
        }

        /// <summary>
        /// Returns true only when at least one row was deleted; an unknown id gives false.
        /// </summary>
        public static bool Delete(int id)
        {
            int recordsAffected = 0;
            //Delete type of industry from Database
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spTypeOfIndustryDeleteSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);

                myCommand.Connection.Open();

                recordsAffected = myCommand.ExecuteNonQuery();

                myCommand.Connection.Close();
            }

            return recordsAffected > 0;
        }

        /// <summary>
        /// Builds an entity from the current row by column name. Code and name are read with
        /// GetString, and post and disable with GetBoolean, so a database NULL in any of them
        /// throws.
        /// </summary>
        static TypeOfIndustry FillDataRecord(IDataRecord myDataRecord)
        {
            TypeOfIndustry myTypeOfIndustry = new TypeOfIndustry();
            myTypeOfIndustry.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myTypeOfIndustry.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            myTypeOfIndustry.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            myTypeOfIndustry.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            myTypeOfIndustry.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));

            return myTypeOfIndustry;
        }
    }
}

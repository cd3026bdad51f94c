/*
 * Reads, counts, saves and deletes system configuration entries, each holding a meta field name,
 * its value and an is-used flag. Every public method follows the same sequence: create a command
 * with AppConfiguration.CreateCommand, set a stored procedure name and parameters, open the
 * connection, execute, then close it. Rows become entities only through FillDataRecord, which the
 * single-item and list reads share.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;

using CalvaLin.BusinessEntities;

namespace CalvaLin.Dal
{
    public class SystemConfigurationDB
    {
        /// <summary>
        /// Returns the entry with the given id, or null when the procedure yields no row. Only the
        /// first row is mapped.
        /// </summary>
        public static SystemConfiguration GetItem(int systemconfigurationId)
        {
            SystemConfiguration m_SystemConfiguration = null;

            //Get a Datareader for  from Database
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSystemConfigurationSelectSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", systemconfigurationId);

                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    //Check if the reader returned any rows
                    if (myDataReader.Read())
                    {
                        m_SystemConfiguration = FillDataRecord(myDataReader);
                    }

                    //Close the reader
                    myDataReader.Close();
                }
                myCommand.Connection.Close();
            }

            return m_SystemConfiguration;
        }

        /// <summary>
        /// Runs the search procedure with no input parameters and maps every row it yields. With no
        /// rows, the result is the empty collection created at the start, never null.
        /// </summary>
        public static SystemConfigurationCollection GetList(SystemConfigurationCriteria systemconfigurationCriteria)
        {
            //Create a new collection object of type SystemConfigurationCollection to fill
            SystemConfigurationCollection m_SystemConfigurationCollection = new SystemConfigurationCollection();

            //Get a Datareader for  from Database
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSystemConfigurationSearchList";

                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    //Check if the reader returned any rows
                    if (myDataReader.HasRows)
                    {
                        m_SystemConfigurationCollection = new SystemConfigurationCollection();

                        //Retrieve all rows and add to the collection object
                        while (myDataReader.Read())
                        {
                            m_SystemConfigurationCollection.Add(FillDataRecord(myDataReader));
                        }

                        //Close the reader
                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return m_SystemConfigurationCollection;
        }

        public static int SelectCountForGetList(SystemConfiguration systemconfigurationCriteria)
        {
            int systemconfigurationCount;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSystemConfigurationSearchList";

                //Create the output parameter
                DbParameter myRecordCount = myCommand.CreateParameter();
                myRecordCount.DbType = DbType.Int32;
                // The parameter starts at 0 and is both sent and read back; its value is read only
                // after ExecuteNonQuery returns.
                myRecordCount.Direction = ParameterDirection.InputOutput;
                myRecordCount.ParameterName = "@record_count";
                myRecordCount.Value = 0;
                myCommand.Parameters.Add(myRecordCount);

                myCommand.Connection.Open();
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();

                // A DBNull value here would make the int cast throw, so the procedure has to
                // assign the count.
                systemconfigurationCount = (int)myCommand.Parameters["@record_count"].Value;
            }

            return systemconfigurationCount;
        }

        /// <summary>
        /// Inserts or updates an entry with its meta field, meta value and is-used flag, plus the
        /// shared save parameters from Helpers.SetSaveParameters. It returns the id read back by
        /// Helpers.GetBusinessBaseId.
        /// </summary>
        public static int Save(SystemConfiguration mySystemConfiguration)
        {
            //Save SystemConfiguration to Database
            int systemconfigurationId = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSystemConfigurationInsertUpdateSingleItem";

                Helpers.CreateParameter(myCommand, DbType.String, "@meta_field", mySystemConfiguration.mMetaField);
                Helpers.CreateParameter(myCommand, DbType.String, "@meta_value", mySystemConfiguration.mMetaValue);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@is_used", mySystemConfiguration.mIsUsed);

                Helpers.SetSaveParameters(myCommand, mySystemConfiguration);

                myCommand.Connection.Open();

                //Check if the update was successful
                int recordsAffected = myCommand.ExecuteNonQuery();
                // Zero affected rows is treated as a concurrency conflict and raised as
                // DBConcurrencyException; any other count passes. The connection is closed first
                // because the throw bypasses the later close.
                if (recordsAffected == 0)
                {
                    myCommand.Connection.Close();
                    throw new DBConcurrencyException("Can't update system configuration as it has been updated by someone else.");
                }
                systemconfigurationId = Helpers.GetBusinessBaseId(myCommand);
                myCommand.Connection.Close();
            }
            return systemconfigurationId;
        }

        /// <summary>
        /// Returns true when the procedure reports at least one removed row; deleting an unknown id
        /// returns false.
        /// </summary>
        public static bool Delete(int id)
        {
            int recordsAffected = 0;
            //Delete  from Database
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spSystemConfigurationDeleteSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);

                myCommand.Connection.Open();

                recordsAffected = myCommand.ExecuteNonQuery();

                myCommand.Connection.Close();
            }

            return recordsAffected > 0;
        }

        /// <summary>
        /// Copies one row into a new entity by column name. The typed getters throw on a database
        /// NULL, so meta_field, meta_value, is_used and disable must all hold values.
        /// </summary>
        static SystemConfiguration FillDataRecord(IDataRecord myDataRecord)
        {
            SystemConfiguration mySystemConfiguration = new SystemConfiguration();

            mySystemConfiguration.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            mySystemConfiguration.mMetaField = myDataRecord.GetString(myDataRecord.GetOrdinal("meta_field"));
            mySystemConfiguration.mMetaValue = myDataRecord.GetString(myDataRecord.GetOrdinal("meta_value"));
            mySystemConfiguration.mIsUsed = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_used"));

            mySystemConfiguration.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));

            return mySystemConfiguration;
        }
    }
}

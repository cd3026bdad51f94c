#region Using Directives

using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;

using CalvaLin.Validation;
using CalvaLin.BusinessEntities;

#endregion

namespace CalvaLin.Dal
{
    /// <summary>
    /// Provides methods for executing database CRUD operations for Rsm.
    /// </summary>
    public class RsmDB
    {
        /// <summary>
        /// Gets a single item using an id number.
        /// </summary>
        /// <param name="rsmId"> An integer parameter containing the id to search. </param>
        /// <returns> A <see cref="BusinessEntities.Rsm"/> instance. </returns>
        public static Rsm GetItem(int rsmId)
        {
            // Stays null when no requisition matches the id.
            Rsm myRsm = null;

            //Create the Command
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                //Set the Command Type
                cmd.CommandType = CommandType.StoredProcedure;
                // The name is fully qualified with database and schema, so the call reaches that
                // database whatever the connection's default database is.
                cmd.CommandText = "qCommonSelvinix_db.dbo.syBa_spRsmSelectSingleItem";

                // The id is the only input; one row is expected back.
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", rsmId);

                //Set Command Behavior in this context to ddo all the Database work and Open the Database Connection
                cmd.Connection.Open();
	
                //Use the DataReader to get one item
                using (DbDataReader myDataReader = cmd.ExecuteReader())
                {
                    // Only the first row is mapped.
                    if (myDataReader.Read())
                    {
                        myRsm = FillDataRecord(myDataReader);
                    }

                    // Closed before the connection is closed.
                    myDataReader.Close();

                }
                // The connection is closed before the result is returned.
                cmd.Connection.Close();
            }

            //Return the instance of Rsm
            return myRsm;
        }

        /// <summary>
        /// Gets a all Records
        /// </summary>
        /// <returns>
        /// A <see cref="BusinessEntities.Rsm"/> Collection.
        /// </returns>
        public static RsmCollection GetList(RsmCriteria rsmCriteria)
        {
            //Create the Collection
            RsmCollection myRsmCollection = new RsmCollection();

            //Create the Command
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                //Set the Command Type
                cmd.CommandType = CommandType.StoredProcedure;
                // Fully qualified like the other Rsm procedures; no criteria fields are sent, so
                // the list is unfiltered.
                cmd.CommandText = "qCommonSelvinix_db.dbo.syBa_spRsmSearchList";

                //Set Command Behavior in this context to ddo all the Database work and Open the Database Connection
                cmd.Connection.Open();

                //Execute the Command and return a list filled with all the elements in the Database DataReader
                using (DbDataReader myDataReader = cmd.ExecuteReader())
                {
                    // An empty result returns the empty collection created above, never null.
                    if (myDataReader.HasRows)
                    {
                        // Starts over with an empty collection before filling it.
                        myRsmCollection = new RsmCollection();

                        // Each row becomes one Rsm, kept in the order the procedure returns.
                        while (myDataReader.Read())
                        {
                            myRsmCollection.Add(FillDataRecord(myDataReader));
                        }
                        // Closed before the connection is closed.
                        myDataReader.Close();
                    }
                }
                cmd.Connection.Close();


            }
            //Return the List
            return myRsmCollection;
        }

        /// <summary>
        /// Gets a count of a all Records
        /// </summary>
        /// <returns>
        /// A integer count
        /// </returns>
        public static int SelectCountForGetList(Rsm rsmCriteria)
        {
            //Create the Command
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                //Set the Command Type
                cmd.CommandType = CommandType.StoredProcedure;
                // Shares the search procedure with GetList, so that procedure must set
                // @record_count.
                cmd.CommandText = "qCommonSelvinix_db.dbo.syBa_spRsmSearchList"; 

                // InputOutput and seeded with 0 so the procedure always gets a value.
                DbParameter countParam = cmd.CreateParameter();
                countParam.DbType = DbType.Int32;
                countParam.Direction = System.Data.ParameterDirection.InputOutput;
                countParam.ParameterName = "@record_count";
                countParam.Value = 0;
                // The count parameter is added to the command before it runs.
                cmd.Parameters.Add(countParam);

                // No filters are sent, matching the unfiltered GetList.
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                cmd.Connection.Close();
                // Throws on the cast if the count is returned as DBNull.
                return (int)cmd.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Inserts  the <see cref="BusinessEntities.Rsm"/> instances properties into the database.
        /// If myID parameter is zero it inserts a new Record with the passed Rsm properties.
        /// </summary>
        /// <param name="myRsm"> A <see cref="Rsm"/> instance</param>
        /// <returns>
        /// An integer myint
        /// </returns>
        public static int Save(Rsm myRsm)
        {
            // Receives the id reported by the procedure after the save.
            int myint = 0;
            
            //Create the Command
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                //Set the Command Type
                cmd.CommandType = CommandType.StoredProcedure;
                // One fully qualified procedure performs both insert and update of a requisition
                // line.
                cmd.CommandText = "qCommonSelvinix_db.dbo.syBa_spRsmInsertUpdateSingleItem";

                //Set the Base Database Command Properties
                Helpers.CreateParameter(cmd, DbType.DateTime, "@dateprepared", myRsm.mDateprepared);
                // Both dates go as DateTime; the database column type decides the range and
                // precision that is stored.
                Helpers.CreateParameter(cmd, DbType.DateTime, "@dateneeded", myRsm.mDateneeded);
                // The string fields are passed as is, unlike ReturnToWarehouseDetail, which turns
                // a null remark into an empty string.
                Helpers.CreateParameter(cmd, DbType.String, "@rsmnumber", myRsm.mRsmnumber);
                Helpers.CreateParameter(cmd, DbType.String, "@jonumber", myRsm.mJonumber);
                Helpers.CreateParameter(cmd, DbType.String, "@department", myRsm.mDepartment);
                Helpers.CreateParameter(cmd, DbType.String, "@requestedby", myRsm.mRequestedby);
                Helpers.CreateParameter(cmd, DbType.String, "@code", myRsm.mCode);
                Helpers.CreateParameter(cmd, DbType.String, "@description", myRsm.mDescription);
                // Requested and buffer quantities are separate Decimal values; no total is
                // computed here.
                Helpers.CreateParameter(cmd, DbType.Decimal, "@rsmquantity", myRsm.mRsmquantity);
                Helpers.CreateParameter(cmd, DbType.String, "@purchasemeasure", myRsm.mPurchasemeasure);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@bufferquantity", myRsm.mBufferquantity);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@is_sample", myRsm.mIsSample);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@for_canvass", myRsm.mForCanvass);
                // close and is_cancel are independent flags; this code does not enforce any
                // combination of them.
                Helpers.CreateParameter(cmd, DbType.Boolean, "@close", myRsm.mClose);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@is_cancel", myRsm.mIsCancel);
                Helpers.CreateParameter(cmd, DbType.String, "@computer_name", myRsm.mComputerName);
                Helpers.CreateParameter(cmd, DbType.String, "@remarks", myRsm.mRemarks);
                // These transaction fields are saved and read back one to one with the same column
                // names.
                Helpers.CreateParameter(cmd, DbType.Int32, "@qasa_transac_id", myRsm.mQasaTransacId);
                Helpers.CreateParameter(cmd, DbType.String, "@qasa_transac_table", myRsm.mQasaTransacTable);
                Helpers.CreateParameter(cmd, DbType.DateTime, "@qasa_transac_last_edit_date", myRsm.mQasaTransacLastEditDate);
                // The trigger status action value is passed through unchanged; its meaning is
                // defined in the database.
                Helpers.CreateParameter(cmd, DbType.Int32, "@trigger_status_action", myRsm.mTriggerStatusAction);

                //Set Special SaveParameters on all Save Operations
                Helpers.SetSaveParameters(cmd, myRsm);

                //Set Command Behavior in this context to ddo all the Database work and Open the Database Connection
                cmd.Connection.Open();

                //Execute the Command and Get the No of Rows Affected
                int affected = cmd.ExecuteNonQuery();

                //Ensure at the Operation was performed on over one Row
                if (affected == 0)
                {
                    cmd.Connection.Close();
                    throw new DBConcurrencyException("Can't update rsm as it has been updated by someone else");
                }

                //Get the Id of the Record that was updated
                myint = Helpers.GetBusinessBaseId(cmd);

                //Close the Database Connection
                cmd.Connection.Close();
            }
            //Return the Id of the Row
            return myint;
        }

        /// <summary>
        /// Deletes a specific Record on the Database using the Passed <c>key</c>
        /// </summary>
        /// <param name="id">An integer parameter</param>
        /// <returns>A boolean true or false if succcessful</returns>
        public static bool Delete(int id)
        {
            // Stays 0 when nothing is deleted, giving false.
            int affected = 0;

            //Create the Command
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // Fully qualified, like the other Rsm procedures.
                cmd.CommandText = "qCommonSelvinix_db.dbo.syBa_spRsmDeleteSingleItem";

                // Only the row id is passed to the procedure.
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", id);

                cmd.Connection.Open();

                affected = cmd.ExecuteNonQuery();
                // The connection is closed before the affected count is evaluated.
                cmd.Connection.Close();
            }

            // True only when at least one row was reported deleted.
            return affected > 0;
        }

        /// <summary>
        /// Fill <see cref="BusinessEntities.Rsm"/> instance using a specific database datarecord
        /// </summary>
        /// <param name="myDataRecord"> Database IDataRecord instance</param>
        /// <returns> Returns a <see cref="BusinessEntities.Rsm"/> instance </returns>
        private static Rsm FillDataRecord(IDataRecord myDataRecord)
        {
            // Every typed getter below throws on NULL, so every one of these columns must be
            // non-null in the returned rows.
            Rsm myRsm = new Rsm();

            // Columns are matched by name, so order in the result set does not matter.
            myRsm.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            // dateprepared and dateneeded are read as non-null DateTime values.
            myRsm.mDateprepared = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("dateprepared"));
            myRsm.mDateneeded = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("dateneeded"));
            myRsm.mRsmnumber = myDataRecord.GetString(myDataRecord.GetOrdinal("rsmnumber"));
            myRsm.mJonumber = myDataRecord.GetString(myDataRecord.GetOrdinal("jonumber"));
            myRsm.mDepartment = myDataRecord.GetString(myDataRecord.GetOrdinal("department"));
            myRsm.mRequestedby = myDataRecord.GetString(myDataRecord.GetOrdinal("requestedby"));
            myRsm.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            myRsm.mDescription = myDataRecord.GetString(myDataRecord.GetOrdinal("description"));
            // Quantities are read as Decimal, so the columns must be decimal-typed for GetDecimal
            // to succeed.
            myRsm.mRsmquantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("rsmquantity"));
            myRsm.mPurchasemeasure = myDataRecord.GetString(myDataRecord.GetOrdinal("purchasemeasure"));
            myRsm.mBufferquantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("bufferquantity"));
            myRsm.mIsSample = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_sample"));
            // disable is read but never written by Save.
            myRsm.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            myRsm.mForCanvass = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("for_canvass"));
            myRsm.mClose = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("close"));
            myRsm.mIsCancel = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_cancel"));
            // computer_name is stored as a plain string from the entity; it is not filled in
            // automatically here.
            myRsm.mComputerName = myDataRecord.GetString(myDataRecord.GetOrdinal("computer_name"));
            myRsm.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            myRsm.mQasaTransacId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("qasa_transac_id"));
            myRsm.mQasaTransacTable = myDataRecord.GetString(myDataRecord.GetOrdinal("qasa_transac_table"));
            // A NULL last-edit date would throw here, so rows need a value in this column.
            myRsm.mQasaTransacLastEditDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("qasa_transac_last_edit_date"));
            // trigger_status_action is read back as the same Int32 value that Save writes.
            myRsm.mTriggerStatusAction = myDataRecord.GetInt32(myDataRecord.GetOrdinal("trigger_status_action"));

            return myRsm;
        }
    }
}

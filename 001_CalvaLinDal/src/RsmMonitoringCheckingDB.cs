/*
 * Reads and writes RsmMonitoringChecking records through stored procedures, one database round
 * trip per public call. Each public method gets a command from AppConfiguration.CreateCommand,
 * opens that command's connection, runs a single procedure and closes the connection again, so no
 * connection or state survives between calls. Reads pass each returned row through FillDataRecord,
 * which maps columns to entity fields by name. Save sends the editable fields plus the common ones
 * added by Helpers.SetSaveParameters. After the call it turns a zero row count into a concurrency
 * error and otherwise returns the id read back from the command.
 */
#region Using Directives

using System;
using System.Data;
using System.Data.Common;

using CalvaLin.BusinessEntities;

#endregion

namespace CalvaLin.Dal
{
    /// <summary>
    /// Every member is static and keeps no fields, so callers never create an instance and can call
    /// the methods in any order.
    /// </summary>
    public class RsmMonitoringCheckingDB
    {
        #region Methods

        /// <summary>
        /// Returns null when the procedure yields no row. If it yields several rows, only the first
        /// is mapped and the rest are dropped when the reader closes.
        /// </summary>
        public static RsmMonitoringChecking GetItem(int rsmmonitoringcheckingId)
        {
            RsmMonitoringChecking myRsmMonitoringChecking = null;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "qCommonSelvinix_db.dbo.syBa_spRsmMonitoringCheckingSelectSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", rsmmonitoringcheckingId);

                // The connection is opened explicitly here and closed explicitly after the reader
                // is done; disposing the command does not stand in for that close in this code.
                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.Read())
                    {
                        myRsmMonitoringChecking = FillDataRecord(myDataReader);
                    }

                    myDataReader.Close();
                }
                myCommand.Connection.Close();
            }

            return myRsmMonitoringChecking;
        }

        /// <summary>
        /// Never returns null. With no rows, the collection created at the start comes back empty,
        /// and with rows each one becomes a separate entity in result order.
        /// </summary>
        public static RsmMonitoringCheckingCollection GetList(RsmMonitoringCheckingCriteria rsmmonitoringcheckingCriteria)
        {
            RsmMonitoringCheckingCollection myRsmMonitoringCheckingCollection = new RsmMonitoringCheckingCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "qCommonSelvinix_db.dbo.syBa_spRsmMonitoringCheckingSearchList";

                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        myRsmMonitoringCheckingCollection = new RsmMonitoringCheckingCollection();

                        while (myDataReader.Read())
                        {
                            myRsmMonitoringCheckingCollection.Add(FillDataRecord(myDataReader));
                        }

                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }

            return myRsmMonitoringCheckingCollection;
        }

        public static int SelectCountForGetList(RsmMonitoringChecking rsmmonitoringcheckingCriteria)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "qCommonSelvinix_db.dbo.syBa_spRsmMonitoringCheckingSearchList";

                DbParameter myParameter = myCommand.CreateParameter();
                myParameter.DbType = DbType.Int32;
                myParameter.Direction = ParameterDirection.InputOutput;

                myParameter.ParameterName = "@record_count";
                myParameter.Value = 0;

                myCommand.Parameters.Add(myParameter);

                myCommand.Connection.Open();
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();

                // Output values are filled in only once ExecuteNonQuery has finished, so this read
                // must come after it; a NULL coming back would make the int cast throw.
                return (int)myCommand.Parameters["@record_count"].Value;
            }
        }

        public static int Save(RsmMonitoringChecking myRsmMonitoringChecking)
        {
            int myId = 0;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "qCommonSelvinix_db.dbo.syBa_spRsmMonitoringCheckingInsertUpdateSingleItem";

                #region Parameters
                Helpers.CreateParameter(myCommand, DbType.Int32, "@rsm_id", myRsmMonitoringChecking.mRsmId);
            Helpers.CreateParameter(myCommand, DbType.String, "@status", myRsmMonitoringChecking.mStatus);
            Helpers.CreateParameter(myCommand, DbType.String, "@confirmed_by", myRsmMonitoringChecking.mConfirmedBy);
            // DateTime.MinValue means the date is unset, so it is sent as a database NULL rather
            // than as a year-one date; the same rule applies to @yes_datetime below.
            if (myRsmMonitoringChecking.mConfirmedDatetime != System.DateTime.MinValue) 
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@confirmed_datetime", myRsmMonitoringChecking.mConfirmedDatetime); 
            else
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@confirmed_datetime", DBNull.Value);

            Helpers.CreateParameter(myCommand, DbType.String, "@confirmed_remarks", myRsmMonitoringChecking.mConfirmedRemarks);
            Helpers.CreateParameter(myCommand, DbType.String, "@proceed", myRsmMonitoringChecking.mProceed);
            Helpers.CreateParameter(myCommand, DbType.String, "@yes_by", myRsmMonitoringChecking.mYesBy);
            if (myRsmMonitoringChecking.mYesDatetime != System.DateTime.MinValue) 
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@yes_datetime", myRsmMonitoringChecking.mYesDatetime); 
            else
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@yes_datetime", DBNull.Value);

            Helpers.CreateParameter(myCommand, DbType.String, "@yes_remarks", myRsmMonitoringChecking.mYesRemarks);


                // The shared save parameters are added after the entity-specific ones, and
                // GetBusinessBaseId later reads its result from this same command.
                Helpers.SetSaveParameters(myCommand, myRsmMonitoringChecking);
                #endregion

                myCommand.Connection.Open();

                // ExecuteNonQuery returns the affected row count, so 0 means nothing was inserted
                // or updated. The connection is closed before the exception so it is not left
                // open.
                int records = myCommand.ExecuteNonQuery();

                if (records == 0)
                {
                    myCommand.Connection.Close();
                    throw new DBConcurrencyException("Can't update rsmmonitoringchecking as it has been updated by someone else");
                }

                // Reads the id from the command, so it has to follow ExecuteNonQuery; on the
                // concurrency path this line is never reached.
                myId = Helpers.GetBusinessBaseId(myCommand);
                myCommand.Connection.Close();
            }

            return myId;
        }

        /// <summary>
        /// Returns true when the procedure reports at least one affected row and false when it
        /// reports none.
        /// </summary>
        public static bool Delete(int id)
        {
            int records = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "qCommonSelvinix_db.dbo.syBa_spRsmMonitoringCheckingDeleteSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);

                myCommand.Connection.Open();

                records = myCommand.ExecuteNonQuery();

                myCommand.Connection.Close();
            }

            return records > 0;
        }

        /// <summary>
        /// Looks columns up by name, so their order in the result set does not matter, but every
        /// named column must be present or GetOrdinal throws. Only the two datetime columns are
        /// checked for NULL; the typed getters used for the rest throw on a NULL value.
        /// </summary>
        private static RsmMonitoringChecking FillDataRecord(IDataRecord myDataRecord)
        {
            RsmMonitoringChecking myRsmMonitoringChecking = new RsmMonitoringChecking();

            myRsmMonitoringChecking.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myRsmMonitoringChecking.mRsmId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("rsm_id"));
            myRsmMonitoringChecking.mStatus = myDataRecord.GetString(myDataRecord.GetOrdinal("status"));
            myRsmMonitoringChecking.mConfirmedBy = myDataRecord.GetString(myDataRecord.GetOrdinal("confirmed_by"));
            // On NULL the field is left unassigned and keeps whatever the new entity starts with.
            // Save sends a DateTime.MinValue date back as NULL.
            if (myDataRecord["confirmed_datetime"] != System.DBNull.Value)
                myRsmMonitoringChecking.mConfirmedDatetime = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("confirmed_datetime"));
            myRsmMonitoringChecking.mConfirmedRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("confirmed_remarks"));
            myRsmMonitoringChecking.mProceed = myDataRecord.GetString(myDataRecord.GetOrdinal("proceed"));
            myRsmMonitoringChecking.mYesBy = myDataRecord.GetString(myDataRecord.GetOrdinal("yes_by"));
            if (myDataRecord["yes_datetime"] != System.DBNull.Value)
                myRsmMonitoringChecking.mYesDatetime = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("yes_datetime"));
            myRsmMonitoringChecking.mYesRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("yes_remarks"));

            // disable, rsm_no and product_name are filled here for display but are not among the
            // parameters Save sends.
            myRsmMonitoringChecking.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            myRsmMonitoringChecking.mRsmNo = myDataRecord.GetString(myDataRecord.GetOrdinal("rsm_no"));
            myRsmMonitoringChecking.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name"));

            return myRsmMonitoringChecking;
        }
        #endregion
    }
}

/*
 * Reads, searches, counts, saves and deletes CanceledNcm rows through stored procedures, using one
 * short-lived command and connection per call. Each public method gets a command from
 * AppConfiguration.CreateCommand, binds parameters through Helpers, opens the connection attached
 * to that command, executes it and closes it again. Calls share no state, so they can run in any
 * order. Rows read back are turned into CanceledNcm objects by FillDataRecord, and Save turns a
 * CanceledNcm back into procedure parameters.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using CalvaLin.BusinessEntities;

namespace CalvaLin.Dal
{
    public class CanceledNcmDB
    {
        /// <summary>
        /// Looks up one record by id and returns null when the procedure returns no row.
        /// </summary>
        public static CanceledNcm GetItem(int cancelledncmId)
        {
            CanceledNcm myCanceledNcm = null;
            // The command already carries its connection, because the code opens
            // myCommand.Connection directly without ever assigning one.
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spCanceledNcmSelectSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", cancelledncmId);
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    // Only the first row is read. Any further rows the procedure returns are
                    // ignored.
                    if (myDataReader.Read())
                    {
                        myCanceledNcm = FillDataRecord(myDataReader);
                    }
                    myDataReader.Close();
                }
                myCommand.Connection.Close();
            }
            return myCanceledNcm;
        }
        
        /// <summary>
        /// Runs the search procedure and maps every row. It returns an empty collection, never
        /// null, when no rows come back.
        /// </summary>
        public static CanceledNcmCollection GetList(CanceledNcmCriteria cancelledncmCriteria)
        {
            CanceledNcmCollection myCanceledNcms = new CanceledNcmCollection();
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spCanceledNcmSearchList";
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    // The collection created above is replaced only when rows exist, so the
                    // empty-result case still returns a usable instance.
                    if (myDataReader.HasRows)
                    {
                        myCanceledNcms = new CanceledNcmCollection();
                        while (myDataReader.Read())
                        {
                            myCanceledNcms.Add(FillDataRecord(myDataReader));
                        }
                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }
            return myCanceledNcms;
        }

        /// <summary>
        /// Runs the same search procedure as GetList, but only to read the total from an output
        /// parameter. No rows are mapped.
        /// </summary>
        public static int SelectCountForGetList(CanceledNcm cancelledncmCriteria)
        {
            int count;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spCanceledNcmSearchList";

                // @record_count is InputOutput and starts at 0, so the procedure receives a value
                // and can also write the count back.
                DbParameter param = myCommand.CreateParameter();
                param.DbType = DbType.Int32;
                param.Direction = ParameterDirection.InputOutput;
                param.ParameterName = "@record_count";
                param.Value = 0;
                myCommand.Parameters.Add(param);

                myCommand.Connection.Open();
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
                // The output value is read after the connection closes. Output parameters are
                // filled once ExecuteNonQuery has completed, so the order is valid.
                count = (int)myCommand.Parameters["@record_count"].Value;
            }
            return count;
        }

        /// <summary>
        /// Passes every editable field to the insert-or-update procedure and returns the id that
        /// Helpers.GetBusinessBaseId reads from the executed command.
        /// </summary>
        public static int Save(CanceledNcm myCanceledNcm)
        {
            int cancelledncmId = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spCanceledNcmInsertUpdateSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@ncm_id", myCanceledNcm.mNcmId);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@is_approved", myCanceledNcm.mIsApproved);
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@date", myCanceledNcm.mDate);
                Helpers.CreateParameter(myCommand, DbType.String, "@remarks", myCanceledNcm.mRemarks);
                Helpers.CreateParameter(myCommand, DbType.String, "@status", myCanceledNcm.mStatus);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@approved_disapproved_by_id", myCanceledNcm.mApprovedDisapprovedById);
                Helpers.CreateParameter(myCommand, DbType.String, "@approved_disapproved_remarks", myCanceledNcm.mApprovedDisapprovedRemarks);
                // DateTime.MinValue marks an unset approval date and is sent as DBNull. For
                // example, a record that has not yet been approved or disapproved stores NULL
                // rather than year 1.
                if (myCanceledNcm.mApprovedDisapprovedDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@approved_disapproved_date", myCanceledNcm.mApprovedDisapprovedDate);
                else
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@approved_disapproved_date", DBNull.Value);

                // Called after the entity-specific parameters, so the command holds both sets
                // before it executes.
                Helpers.SetSaveParameters(myCommand, myCanceledNcm);

                myCommand.Connection.Open();
                // The finally block closes the connection even when the concurrency exception
                // below is thrown.
                try
                {
                    int rowsAffected = myCommand.ExecuteNonQuery();
                    // Zero affected rows is treated as a lost update and raised as
                    // DBConcurrencyException, so the caller never receives an id for a save that
                    // did nothing.
                    if (rowsAffected == 0)
                    {
                        throw new DBConcurrencyException("Can't update cancelledncm as it has been updated by someone else");
                    }
                    cancelledncmId = Helpers.GetBusinessBaseId(myCommand);
                }
                finally
                {
                    myCommand.Connection.Close();
                }
            }
            return cancelledncmId;
        }
        
        /// <summary>
        /// Returns true when the procedure reports at least one affected row. A missing id gives
        /// false, not an exception.
        /// </summary>
        public static bool Delete(int id)
        {
            int rowsAffected = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spCanceledNcmDeleteSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);
                myCommand.Connection.Open();
                rowsAffected = myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
            }
            return rowsAffected > 0;
        }

        /// <summary>
        /// Maps one result row onto a new CanceledNcm. The columns ncm_no, product_codes and
        /// product_names come only from rows returned by the select and search procedures.
        /// </summary>
        private static CanceledNcm FillDataRecord(IDataRecord myDataRecord)
        {
            CanceledNcm myCanceledNcm = new CanceledNcm();
            myCanceledNcm.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myCanceledNcm.mNcmId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ncm_id"));
            myCanceledNcm.mIsApproved = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_approved"));
            myCanceledNcm.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            // Columns read with typed getters and no DBNull check must be non-null in every row,
            // because typed getters throw on DBNull.
            myCanceledNcm.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            myCanceledNcm.mStatus = myDataRecord.GetString(myDataRecord.GetOrdinal("status"));
            myCanceledNcm.mApprovedDisapprovedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("approved_disapproved_by_id"));
            myCanceledNcm.mApprovedDisapprovedRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("approved_disapproved_remarks"));
            // Only this date is null-checked. When it is NULL, the field keeps whatever a new
            // CanceledNcm starts with.
            if (myDataRecord["approved_disapproved_date"] != DBNull.Value)
                myCanceledNcm.mApprovedDisapprovedDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("approved_disapproved_date"));
            myCanceledNcm.mNcmNo = myDataRecord.GetString(myDataRecord.GetOrdinal("ncm_no"));
            myCanceledNcm.mProductCode = myDataRecord.GetString(myDataRecord.GetOrdinal("product_codes"));
            myCanceledNcm.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_names"));
            return myCanceledNcm;
        }
    }
}

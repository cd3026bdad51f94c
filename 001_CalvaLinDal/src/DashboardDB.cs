/*
 * Supplies dashboard data as DashboardCollection lists of Dashboard entities, and each read uses
 * its own command and connection. Notifications come from a stored procedure in a separate log
 * database, filtered by user id. Payable and receivable aging rows come from table-valued
 * functions queried with optional start and end dates. Each list method pairs with a private
 * mapper that fills only the fields its query returns, so a Dashboard carries different data
 * depending on the list.
 */
using System;
using System.Data;
using System.Data.Common;

using CalvaLin.Validation;
using CalvaLin.BusinessEntities;

namespace CalvaLin.Dal
{
    public class DashboardDB
    {
        #region Public In-Method

        /// <summary>
        /// Returns an empty collection, not null, when nothing matches. The procedure name includes
        /// database and schema, so it runs in the log database whatever the connection's default
        /// database is.
        /// </summary>
        public static DashboardCollection GetListNotification(Dashboard criteriaDashboard)
        {
            DashboardCollection myDashboardCollection = new DashboardCollection();

            //Initialize ADO.net object and execute SQL statement
            using (DbCommand myDbCommand = AppConfiguration.CreateCommand())
            {
                myDbCommand.CommandType = CommandType.StoredProcedure;
                myDbCommand.CommandText = "sySelvinixLog_db.dbo.syBa_spNotificationLogsSearchList";

                Helpers.CreateParameter(myDbCommand, DbType.Int32, "@user_id", criteriaDashboard.mUserId);

                myDbCommand.Connection.Open();
                using (DbDataReader myDbDataReader = myDbCommand.ExecuteReader())
                {
                    if (myDbDataReader.HasRows)
                    {
                        myDashboardCollection = new DashboardCollection();
                        while (myDbDataReader.Read())
                        {
                            myDashboardCollection.Add(FillDataRecordNotification(myDbDataReader));
                        }
                        myDbDataReader.Close();
                    }
                }
                myDbCommand.Connection.Close();
            }

            return myDashboardCollection;
        }

        /// <summary>
        /// Returns an empty collection when the function yields no rows; each row is mapped by
        /// FillDataRecordAccountsPayableAging.
        /// </summary>
        public static DashboardCollection GetListAccountsPayableAging(Dashboard criteriaDashboard)
        {
            DashboardCollection myDashboardCollection = new DashboardCollection();

            //Initialize ADO.net object and execute SQL statement
            using (DbCommand myDbCommand = AppConfiguration.CreateCommand())
            {
                myDbCommand.CommandType = CommandType.Text;
                myDbCommand.CommandText = "SELECT * FROM syBa_fnGetListDashboardApAging(@start_date, @end_date)";
                // A null date is sent as DBNull so the function receives SQL NULL. Both dates are
                // bound as parameters, not written into the query text.
                Helpers.CreateParameter(myDbCommand, DbType.DateTime, "@start_date", (object)criteriaDashboard.mStartDate ?? DBNull.Value);
                Helpers.CreateParameter(myDbCommand, DbType.DateTime, "@end_date", (object)criteriaDashboard.mEndDate ?? DBNull.Value);

                myDbCommand.Connection.Open();
                using (DbDataReader myDbDataReader = myDbCommand.ExecuteReader())
                {
                    if (myDbDataReader.HasRows)
                    {
                        myDashboardCollection = new DashboardCollection();
                        while (myDbDataReader.Read())
                        {
                            myDashboardCollection.Add(FillDataRecordAccountsPayableAging(myDbDataReader));
                        }
                        myDbDataReader.Close();
                    }
                }
                myDbCommand.Connection.Close();
            }

            return myDashboardCollection;
        }

        /// <summary>
        /// Same shape as the payable method but against the receivable function and its own mapper,
        /// which reads the same three columns.
        /// </summary>
        public static DashboardCollection GetListAccountsReceivableAging(Dashboard criteriaDashboard)
        {
            DashboardCollection myDashboardCollection = new DashboardCollection();

            //Initialize ADO.net object and execute SQL statement
            using (DbCommand myDbCommand = AppConfiguration.CreateCommand())
            {
                myDbCommand.CommandType = CommandType.Text;
                myDbCommand.CommandText = "SELECT * FROM syBa_fnGetListDashboardArAging(@start_date, @end_date)";
                Helpers.CreateParameter(myDbCommand, DbType.DateTime, "@start_date", (object)criteriaDashboard.mStartDate ?? DBNull.Value);
                Helpers.CreateParameter(myDbCommand, DbType.DateTime, "@end_date", (object)criteriaDashboard.mEndDate ?? DBNull.Value);

                myDbCommand.Connection.Open();
                using (DbDataReader myDbDataReader = myDbCommand.ExecuteReader())
                {
                    if (myDbDataReader.HasRows)
                    {
                        myDashboardCollection = new DashboardCollection();
                        while (myDbDataReader.Read())
                        {
                            myDashboardCollection.Add(FillDataRecordAccountsReceivableAging(myDbDataReader));
                        }
                        myDbDataReader.Close();
                    }
                }
                myDbCommand.Connection.Close();
            }

            return myDashboardCollection;
        }

        /// <summary>
        /// Sets is_read to 1 on every row of the notification log table that has is_read = 0, with
        /// no filter by user or id in the query text. The parameters added by SetSaveParameters do
        /// not appear in that statement. The method returns 0 whatever the affected-row count is.
        /// </summary>
        public static int Update(Dashboard myDashboard)
        {
            int myResult = 0;

            using (DbCommand myDbCommand = AppConfiguration.CreateCommand())
            {
                myDbCommand.CommandType = CommandType.Text;
                myDbCommand.CommandText = "UPDATE sySelvinixLog_db.dbo.syBa_NotificationLogs SET is_read = 1 WHERE is_read = 0";
                Helpers.SetSaveParameters(myDbCommand, myDashboard);

                myDbCommand.Connection.Open();
                int recordsaffected = myDbCommand.ExecuteNonQuery();
                myDbCommand.Connection.Close();

            }

            return myResult;
        }

        /// <summary>
        /// Counts every row in the user table of another database and returns the scalar as a
        /// string; for example, a count of 42 returns "42".
        /// </summary>
        public static string GetActiveUsers()
        {
            string result = string.Empty;

            using (DbCommand myDbCommand = AppConfiguration.CreateCommand())
            {
                myDbCommand.CommandType = CommandType.Text;
                myDbCommand.CommandText = "SELECT COUNT(*) FROM qasaVellaza_db.dbo.qaQt_User";
            
                myDbCommand.Connection.Open();
                result = Convert.ToString(myDbCommand.ExecuteScalar());
                myDbCommand.Connection.Close();

            }

            return result;
        }

        #endregion

        #region Private In-Method

        /// <summary>
        /// Maps a notification row. A null profile_photo leaves mProfileImage unset, and a non-null
        /// value is cast straight to a byte array, so that column must hold binary data.
        /// </summary>
        private static Dashboard FillDataRecordNotification(IDataRecord myDataRecord)
        {
            Dashboard myDashboard = new Dashboard();
            myDashboard.mDateTime = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("datetime"));
            myDashboard.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            // GetValue plus a cast reads the whole value in one call, instead of streaming it with
            // GetBytes.
            if (myDataRecord["profile_photo"] != DBNull.Value) myDashboard.mProfileImage = (byte[])myDataRecord.GetValue(myDataRecord.GetOrdinal("profile_photo"));
            myDashboard.mNotifMessage = myDataRecord.GetString(myDataRecord.GetOrdinal("notif_msg"));
            myDashboard.mIsRead = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_read"));
            return myDashboard;
        }

        /// <summary>
        /// Aging rows supply id, amount and date_created, and date_created is stored in mDateTime;
        /// every other Dashboard field keeps its default.
        /// </summary>
        private static Dashboard FillDataRecordAccountsPayableAging(IDataRecord myDataRecord)
        {
            Dashboard myDashboard = new Dashboard();
            myDashboard.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myDashboard.mDateTime = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date_created"));
            myDashboard.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount"));
            return myDashboard;
        }

        /// <summary>
        /// Reads the same columns as the payable mapper; keeping two methods lets either query's
        /// columns change on their own.
        /// </summary>
        private static Dashboard FillDataRecordAccountsReceivableAging(IDataRecord myDataRecord)
        {
            Dashboard myDashboard = new Dashboard();
            myDashboard.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myDashboard.mDateTime = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date_created"));
            myDashboard.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount"));
            return myDashboard;
        }

        #endregion
    }
}

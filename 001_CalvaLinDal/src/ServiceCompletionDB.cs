/*
 * Reads, counts, saves and deletes service completion records, and also fetches two summaries: a
 * list of processed_in_rsr ids and per-status transaction counts. The single-item, list, count,
 * save and delete methods go through stored procedures. GetProcessedInRsrIds and
 * GetTransactionCount run text SELECT statements against database functions. Each method builds
 * its own command from AppConfiguration.CreateCommand and opens and closes its connection inside
 * the call, so nothing is shared between calls. Rows become ServiceCompletion objects through
 * FillDataRecord, or through FillDataRecordOfTransactionCount for the count summary, whose objects
 * carry only count fields. GetList and SelectCountForGetList send identical filters to one
 * procedure, so a count matches its list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CalvaLin.BusinessEntities;
using System.Data.Common;
using System.Data;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
    public class ServiceCompletionDB
    {
        /// <summary>
        /// Returns the record for servicecompletionId, or null when no row comes back; only the
        /// first row is mapped.
        /// </summary>
        public static ServiceCompletion GetItem( int servicecompletionId )
        {
            ServiceCompletion myServiceCompletion = null;

            using( DbCommand dbCommand = AppConfiguration.CreateCommand() )
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spServiceCompletionSelectSingleItem";

                Helpers.CreateParameter( dbCommand, DbType.Int32, "@id", servicecompletionId );

                dbCommand.Connection.Open();

                using( DbDataReader dataReader = dbCommand.ExecuteReader() )
                {
                    if( dataReader.Read() )
                    {
                        myServiceCompletion = FillDataRecord( dataReader );
                    }

                    dataReader.Close();
                }

                dbCommand.Connection.Close();
            }

            return myServiceCompletion;
        }

        public static ServiceCompletionCollection GetList( ServiceCompletionCriteria servicecompletionCriteria )
        {
            ServiceCompletionCollection myServiceCompletionCollection = new ServiceCompletionCollection();

            using( DbCommand dbCommand = AppConfiguration.CreateCommand() )
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spServiceCompletionSearchList";

                if ( servicecompletionCriteria.mStartDate != DateTime.MinValue )
                    Helpers.CreateParameter( dbCommand, DbType.DateTime, "@start_date", servicecompletionCriteria.mStartDate );

                if ( servicecompletionCriteria.mEndDate != DateTime.MinValue )
                    Helpers.CreateParameter( dbCommand, DbType.DateTime, "@end_date", servicecompletionCriteria.mEndDate );

                Helpers.CreateParameter( dbCommand, DbType.Boolean, "@for_rsr", servicecompletionCriteria.mForRsr );

                dbCommand.Connection.Open();

                using( DbDataReader dataReader = dbCommand.ExecuteReader() )
                {
                    if( dataReader.HasRows )
                    {
                        myServiceCompletionCollection = new ServiceCompletionCollection();

                        while( dataReader.Read() )
                        {
                            myServiceCompletionCollection.Add( FillDataRecord( dataReader ) );
                        }

                        dataReader.Close();
                    }
                }

                dbCommand.Connection.Close();
            }

            return myServiceCompletionCollection;
        }

        public static int SelectCountForGetList( ServiceCompletionCriteria servicecompletionCriteria )
        {
            using( DbCommand dbCommand = AppConfiguration.CreateCommand() )
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spServiceCompletionSearchList";

                // CreateOutputParameter
                DbParameter recordCount = dbCommand.CreateParameter();
                recordCount.DbType = DbType.Int32;
                // Starting the parameter at 0 means the procedure receives a value even if it only
                // writes to it; the result is read only after ExecuteNonQuery completes.
                recordCount.Direction = ParameterDirection.InputOutput;
                recordCount.ParameterName = "@record_count";
                recordCount.Value = 0;
                dbCommand.Parameters.Add( recordCount );

                if ( servicecompletionCriteria.mStartDate != DateTime.MinValue )
                    Helpers.CreateParameter( dbCommand, DbType.DateTime, "@start_date", servicecompletionCriteria.mStartDate );

                if ( servicecompletionCriteria.mEndDate != DateTime.MinValue )
                    Helpers.CreateParameter( dbCommand, DbType.DateTime, "@end_date", servicecompletionCriteria.mEndDate );

                Helpers.CreateParameter( dbCommand, DbType.Boolean, "@for_rsr", servicecompletionCriteria.mForRsr );

                dbCommand.Connection.Open();
                dbCommand.ExecuteNonQuery();
                dbCommand.Connection.Close();

                // The cast unboxes directly, so the procedure must leave an Int32 here; DBNull
                // would raise InvalidCastException.
                return (int)dbCommand.Parameters[ "@record_count" ].Value;
            }
        }

        /// <summary>
        /// Returns one int per row of the function's processed_in_rsr column, in the order the rows
        /// arrive; no rows gives an empty list.
        /// </summary>
        public static List<int> GetProcessedInRsrIds( )
        {
            List<int> myIndexes = new List<int>( );

            using( DbCommand dbCommand = AppConfiguration.CreateCommand( ) )
            {
                dbCommand.CommandType = CommandType.Text;
                dbCommand.CommandText = "SELECT processed_in_rsr FROM dbo.syBa_fnGetProcessedInRsrIds_ServiceCompletion()";

                dbCommand.Connection.Open( );
                using( DbDataReader dataReader = dbCommand.ExecuteReader( ) )
                {
                    while( dataReader.Read( ) )
                    {
                        // The indexer plus unboxing cast needs a non-null Int32 value; a null or
                        // differently typed column throws InvalidCastException.
                        int subtotalIndex = (int)dataReader[ "processed_in_rsr" ];
                        myIndexes.Add( subtotalIndex );
                    }
                }

                dbCommand.Connection.Close( );
            }

            return myIndexes;
        }

        /// <summary>
        /// Both date arguments are always supplied here, unlike in GetList, because the SQL text
        /// names both in the function call. An unset date becomes DBNull.Value instead of being
        /// dropped. Each returned row becomes a ServiceCompletion that carries only counts.
        /// </summary>
        public static ServiceCompletionCollection GetTransactionCount( ServiceCompletionCriteria scCriteria )
        {
            ServiceCompletionCollection mServiceCompletionCollection = new ServiceCompletionCollection( );
            using( DbCommand dbCommand = AppConfiguration.CreateCommand( ) )
            {
                dbCommand.CommandType = CommandType.Text;
                dbCommand.CommandText = @"SELECT * FROM syBa_fnGetListServiceCompletionTransactionCount(@start_date, @end_date)";
                // The object cast lets the conditional expression mix a DateTime with
                // DBNull.Value, which otherwise share no common type. Example: with mStartDate at
                // MinValue and mEndDate set, DBNull goes to @start_date and the date goes to
                // @end_date.
                Helpers.CreateParameter( dbCommand, DbType.DateTime, "@start_date", scCriteria.mStartDate != DateTime.MinValue ? (object)scCriteria.mStartDate : DBNull.Value );
                Helpers.CreateParameter( dbCommand, DbType.DateTime, "@end_date", scCriteria.mEndDate != DateTime.MinValue ? (object)scCriteria.mEndDate : DBNull.Value );

                dbCommand.Connection.Open( );
                using( DbDataReader dataReader = dbCommand.ExecuteReader( ) )
                {
                    if( dataReader.HasRows )
                    {
                        mServiceCompletionCollection = new ServiceCompletionCollection( );
                        while( dataReader.Read( ) )
                        {
                            mServiceCompletionCollection.Add( FillDataRecordOfTransactionCount( dataReader ) );
                        }

                        dataReader.Close( );
                    }
                }

                dbCommand.Connection.Close( );
            }

            return mServiceCompletionCollection;
        }

        /// <summary>
        /// No validation runs before the database call. The returned id comes from
        /// Helpers.GetBusinessBaseId once the command has run.
        /// </summary>
        public static int Save( ServiceCompletion myServiceCompletion )
        {
            int ret = 0;

            using( DbCommand dbCommand = AppConfiguration.CreateCommand() )
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spServiceCompletionInsertUpdateSingleItem";

                Helpers.CreateParameter( dbCommand, DbType.DateTime, "@date", myServiceCompletion.mDate );
                Helpers.CreateParameter( dbCommand, DbType.Int32, "@supplier_id", myServiceCompletion.mSupplierId );
                Helpers.CreateParameter( dbCommand, DbType.Int32, "@purchase_order_id", myServiceCompletion.mPurchaseOrderId );
                Helpers.CreateParameter( dbCommand, DbType.DateTime, "@date_started", myServiceCompletion.mDateStarted );
                Helpers.CreateParameter( dbCommand, DbType.DateTime, "@date_finished", myServiceCompletion.mDateFinished );
                Helpers.CreateParameter( dbCommand, DbType.Int32, "@prepared_by_id", myServiceCompletion.mPreparedById );
                Helpers.CreateParameter( dbCommand, DbType.Int32, "@approved_by_id", myServiceCompletion.mApprovedById );
                Helpers.CreateParameter( dbCommand, DbType.String, "@remarks", myServiceCompletion.mRemarks );
                Helpers.CreateParameter( dbCommand, DbType.String, "@certificate_statement", myServiceCompletion.mCertificateStatement );
                // When mCancelledBy is null, the string form of DBNull.Value is sent, so this
                // parameter always carries a string; @cancelled_remarks below is handled the same
                // way.
                Helpers.CreateParameter( dbCommand, DbType.String, "@cancelled_by", myServiceCompletion.mCancelledBy ?? System.DBNull.Value.ToString() );

                // An unset cancellation date (DateTime.MinValue) is sent as a database null, so
                // DateTime.MinValue itself is never passed for @cancelled_date.
                if( myServiceCompletion.mCancelledDate != DateTime.MinValue )
                    Helpers.CreateParameter( dbCommand, DbType.DateTime, "@cancelled_date", myServiceCompletion.mCancelledDate );
                else
                    Helpers.CreateParameter(dbCommand, DbType.DateTime, "@cancelled_date", System.DBNull.Value );

                Helpers.CreateParameter( dbCommand, DbType.String, "@cancelled_remarks", myServiceCompletion.mCancelledRemarks ?? System.DBNull.Value.ToString() );
                Helpers.CreateParameter( dbCommand, DbType.Boolean, "@is_reprinted", myServiceCompletion.mIsReprinted );
                Helpers.CreateParameter( dbCommand, DbType.Boolean, "@post", myServiceCompletion.mPost );

                // Adds the remaining save parameters from the entity; they must be in place before
                // ExecuteNonQuery runs.
                Helpers.SetSaveParameters( dbCommand, myServiceCompletion );

                dbCommand.Connection.Open();

                int intResult = dbCommand.ExecuteNonQuery();

                // Zero affected rows raises DBConcurrencyException; the connection is closed first
                // because the throw bypasses the Close below.
                if( intResult == 0 )
                {
                    dbCommand.Connection.Close();
                    throw new DBConcurrencyException( "Can't update servicecompletion as it has been updated by someone else" );
                }
                else
                {
                    ret = Helpers.GetBusinessBaseId( dbCommand );
                }

                dbCommand.Connection.Close();
            }

            return ret;
        }

        /// <summary>
        /// Returns true only when the delete reports at least one affected row; zero or -1 gives
        /// false.
        /// </summary>
        public static bool Delete( int id )
        {
            int intResult = 0;

            using( DbCommand dbCommand = AppConfiguration.CreateCommand() )
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spServiceCompletionDeleteSingleItem";

                Helpers.CreateParameter( dbCommand, DbType.Int32, "@id", id );

                dbCommand.Connection.Open();
                intResult = dbCommand.ExecuteNonQuery();
                dbCommand.Connection.Close();
            }

            return ( intResult > 0 );
        }

        /// <summary>
        /// Each column without a DBNull check is read with a typed getter, which throws on null, so
        /// those columns must always hold values. The number column and the four name columns are
        /// only read here and are not among the parameters Save sends.
        /// </summary>
        private static ServiceCompletion FillDataRecord( IDataRecord myDataRecord )
        {
            ServiceCompletion myServiceCompletion = new ServiceCompletion();

            myServiceCompletion.mId = myDataRecord.GetInt32( myDataRecord.GetOrdinal( "id" ) );

            myServiceCompletion.mNumber = myDataRecord.GetString( myDataRecord.GetOrdinal("number"));
            myServiceCompletion.mDate = myDataRecord.GetDateTime( myDataRecord.GetOrdinal( "date" ) );
            myServiceCompletion.mSupplierId = myDataRecord.GetInt32( myDataRecord.GetOrdinal( "supplier_id" ) );
            myServiceCompletion.mPurchaseOrderId = myDataRecord.GetInt32( myDataRecord.GetOrdinal( "purchase_order_id" ) );
            myServiceCompletion.mDateStarted = myDataRecord.GetDateTime( myDataRecord.GetOrdinal( "date_started" ) );
            myServiceCompletion.mDateFinished = myDataRecord.GetDateTime( myDataRecord.GetOrdinal( "date_finished" ) );
            myServiceCompletion.mPreparedById = myDataRecord.GetInt32( myDataRecord.GetOrdinal( "prepared_by_id" ) );
            myServiceCompletion.mApprovedById = myDataRecord.GetInt32( myDataRecord.GetOrdinal( "approved_by_id" ) );
            myServiceCompletion.mRemarks = myDataRecord.GetString( myDataRecord.GetOrdinal( "remarks" ) );
            myServiceCompletion.mCertificateStatement = myDataRecord.GetString( myDataRecord.GetOrdinal( "certificate_statement" ) );

            // The three cancellation columns are optional. A null column leaves the entity field
            // as constructed, and if mCancelledDate is still DateTime.MinValue, Save later sends
            // it back as a database null.
            if ( myDataRecord[ "cancelled_by" ] != DBNull.Value )
                myServiceCompletion.mCancelledBy = myDataRecord.GetString( myDataRecord.GetOrdinal( "cancelled_by" ) );

            if( myDataRecord[ "cancelled_date" ] != DBNull.Value )
                myServiceCompletion.mCancelledDate = myDataRecord.GetDateTime( myDataRecord.GetOrdinal( "cancelled_date" ) );

            if( myDataRecord[ "cancelled_remarks" ] != DBNull.Value )
                myServiceCompletion.mCancelledRemarks = myDataRecord.GetString( myDataRecord.GetOrdinal( "cancelled_remarks" ) );

            myServiceCompletion.mIsReprinted = myDataRecord.GetBoolean( myDataRecord.GetOrdinal( "is_reprinted" ) );
            myServiceCompletion.mPost = myDataRecord.GetBoolean( myDataRecord.GetOrdinal( "post" ) );
            myServiceCompletion.mDisable = myDataRecord.GetBoolean( myDataRecord.GetOrdinal( "disable" ) );

            myServiceCompletion.mPreparedByName = myDataRecord.GetString( myDataRecord.GetOrdinal( "prepared_by_name" ) );
            myServiceCompletion.mApprovedByName = myDataRecord.GetString( myDataRecord.GetOrdinal( "approved_by_name" ) );
            myServiceCompletion.mSupplierByName = myDataRecord.GetString( myDataRecord.GetOrdinal( "supplier_by_name" ) );
            myServiceCompletion.mPurchaseOrderNo = myDataRecord.GetString( myDataRecord.GetOrdinal("purchase_order_no"));

            return myServiceCompletion;
        }

        private static ServiceCompletion FillDataRecordOfTransactionCount( IDataRecord myDataRecord )
        {
            ServiceCompletion mServiceCompletion = new ServiceCompletion( );
            // The mapping is by column name: ForApproval to mForApproval, Completed to mApproved,
            // Reopened to mOrdered, Cancelled to mCancelled and Total to mTotal. All five must be
            // non-null integers.
            mServiceCompletion.mForApproval = myDataRecord.GetInt32( myDataRecord.GetOrdinal( "ForApproval" ) );
            mServiceCompletion.mApproved = myDataRecord.GetInt32( myDataRecord.GetOrdinal( "Completed" ) );
            mServiceCompletion.mOrdered = myDataRecord.GetInt32( myDataRecord.GetOrdinal( "Reopened" ) );
            mServiceCompletion.mCancelled = myDataRecord.GetInt32( myDataRecord.GetOrdinal( "Cancelled" ) );
            mServiceCompletion.mTotal = myDataRecord.GetInt32( myDataRecord.GetOrdinal( "Total" ) );

            return mServiceCompletion;
        }
    }
}

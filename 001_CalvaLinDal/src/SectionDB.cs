/*
 * Reads, counts, saves and deletes Section records through stored procedures, turning each result
 * row into a Section with the private FillDataRecord. Every public method is static and builds its
 * own command from AppConfiguration.CreateCommand. Each one opens and closes that command's
 * connection within the call, so calls share no state. GetList and SelectCountForGetList call the
 * same search procedure with the same filters; the second adds an @record_count parameter and
 * reads it back instead of reading rows. Save checks Validate before writing and returns the id
 * read back from the command.
 */
using System;
using System.Text;
using CalvaLin.BusinessEntities;
using CalvaLin.BusinessEntities.SearchCriteria;
using System.Data.Common;
using System.Data;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
    public class SectionDB
    {
        /// <summary>
        /// Returns the Section for sectionId, or null when the procedure yields no row; only the
        /// first row is mapped, so any further rows are ignored.
        /// </summary>
        public static Section GetItem( int sectionId )
        {
            Section mySection = null;

            using( DbCommand dbCommand = AppConfiguration.CreateCommand() )
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spSectionSelectSingleItem";

                Helpers.CreateParameter( dbCommand, DbType.Int32, "@id", sectionId );

                dbCommand.Connection.Open();

                using( DbDataReader dataReader = dbCommand.ExecuteReader() )
                {
                    if( dataReader.Read() )
                    {
                        mySection = FillDataRecord( dataReader );
                    }

                    dataReader.Close();
                }

                dbCommand.Connection.Close();
            }

            return mySection;
        }

        public static SectionCollection GetList( SectionCriteria sectionCriteria )
        {
            SectionCollection mySectionCollection = new SectionCollection();

            using( DbCommand dbCommand = AppConfiguration.CreateCommand() )
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spSectionSearchList";

                if( !string.IsNullOrEmpty( sectionCriteria.mCode ) )
                    Helpers.CreateParameter( dbCommand, DbType.String, "@code", sectionCriteria.mCode );

                if( !string.IsNullOrEmpty( sectionCriteria.mName ) )
                    Helpers.CreateParameter( dbCommand, DbType.String, "@name", sectionCriteria.mName );

                Helpers.CreateParameter( dbCommand, DbType.Int32, "@id", sectionCriteria.mId );

                dbCommand.Connection.Open();

                using( DbDataReader dataReader = dbCommand.ExecuteReader() )
                {
                    if( dataReader.HasRows )
                    {
                        mySectionCollection = new SectionCollection();

                        while( dataReader.Read() )
                        {
                            mySectionCollection.Add( FillDataRecord( dataReader ) );
                        }

                        dataReader.Close();
                    }
                }

                dbCommand.Connection.Close();
            }

            return mySectionCollection;
        }

        public static int SelectCountForGetList( SectionCriteria sectionCriteria )
        {
            using( DbCommand dbCommand = AppConfiguration.CreateCommand() )
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spSectionSearchList";

                // CreateOutputParameter
                DbParameter recordCount = dbCommand.CreateParameter();
                recordCount.DbType = DbType.Int32;
                // InputOutput with a starting value of 0 lets the procedure both receive the
                // parameter and overwrite it; the new value can be read once ExecuteNonQuery has
                // returned.
                recordCount.Direction = ParameterDirection.InputOutput;
                recordCount.ParameterName = "@record_count";
                recordCount.Value = 0;
                dbCommand.Parameters.Add( recordCount );

                if( !string.IsNullOrEmpty( sectionCriteria.mCode ) )
                    Helpers.CreateParameter( dbCommand, DbType.String, "@code", sectionCriteria.mCode );

                if( !string.IsNullOrEmpty( sectionCriteria.mName ) )
                    Helpers.CreateParameter( dbCommand, DbType.String, "@name", sectionCriteria.mName );

                Helpers.CreateParameter( dbCommand, DbType.Int32, "@id", sectionCriteria.mId );

                dbCommand.Connection.Open();
                dbCommand.ExecuteNonQuery();
                dbCommand.Connection.Close();

                // The unboxing cast requires the procedure to leave an Int32 here; a DBNull value
                // would throw InvalidCastException.
                return (int)dbCommand.Parameters[ "@record_count" ].Value;
            }
        }

        /// <summary>
        /// Returns the id that Helpers.GetBusinessBaseId reads back from the command after it runs.
        /// The parameters from Helpers.SetSaveParameters are added alongside the three entity
        /// fields before execution.
        /// </summary>
        public static int Save( Section mySection )
        {
            // Validation happens before any database work, so an invalid Section throws
            // InvalidSaveOperationException without a connection ever being opened.
            if( !mySection.Validate() )
            {
                throw new InvalidSaveOperationException( "Can't save a section in an Invalid state. Make sure that IsValid() returns true before you call Save()." );
            }

            int ret = 0;

            using( DbCommand dbCommand = AppConfiguration.CreateCommand() )
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spSectionInsertUpdateSingleItem";

                Helpers.CreateParameter( dbCommand, DbType.String, "@code", mySection.mCode );
                Helpers.CreateParameter( dbCommand, DbType.String, "@name", mySection.mName );
                Helpers.CreateParameter( dbCommand, DbType.Boolean, "@post", mySection.mPost );

                Helpers.SetSaveParameters( dbCommand, mySection );

                dbCommand.Connection.Open();
                int intResult = dbCommand.ExecuteNonQuery();

                // Zero affected rows is treated as a concurrency conflict. The connection is
                // closed before throwing because the throw skips the Close below; the using block
                // still disposes the command.
                if( intResult == 0 )
                {
                    dbCommand.Connection.Close();
                    throw new DBConcurrencyException( "Can't update section as it has been updated by someone else" );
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
        /// True only when at least one row was reported affected; zero, or the -1 reported when no
        /// count is available, gives false.
        /// </summary>
        public static bool Delete( int id )
        {
            int intResult = 0;

            using( DbCommand dbCommand = AppConfiguration.CreateCommand() )
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spSectionDeleteSingleItem";

                Helpers.CreateParameter( dbCommand, DbType.Int32, "@id", id );

                dbCommand.Connection.Open();
                intResult = dbCommand.ExecuteNonQuery();
                dbCommand.Connection.Close();
            }

            return ( intResult > 0 );
        }

        /// <summary>
        /// Maps one row by column name. GetOrdinal throws if a column is missing, and the typed
        /// getters throw when a value is DBNull, so all five columns must be present and non-null.
        /// </summary>
        private static Section FillDataRecord( IDataRecord myDataRecord )
        {
            Section mySection = new Section();

            mySection.mId = myDataRecord.GetInt32( myDataRecord.GetOrdinal( "id" ) );

            mySection.mCode = myDataRecord.GetString( myDataRecord.GetOrdinal( "code" ) );
            mySection.mName = myDataRecord.GetString( myDataRecord.GetOrdinal( "name" ) );
            mySection.mPost = myDataRecord.GetBoolean( myDataRecord.GetOrdinal( "post" ) );
            mySection.mDisable = myDataRecord.GetBoolean( myDataRecord.GetOrdinal( "disable" ) );

            return mySection;
        }
    }
}

/*
 * Reads, counts, saves and deletes shipping method records through stored procedures, mapping each
 * row to a ShippingMethod with the private FillDataRecord. Every method is static and builds its
 * own command from AppConfiguration.CreateCommand, opening and closing the connection within the
 * call, so calls share no state. The list and count methods send matching filters to one search
 * procedure. Save validates the entity before writing and returns the id read back from the
 * command.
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
    public class ShippingMethodDB
    {
        /// <summary>
        /// Returns the ShippingMethod for shippingMethodId, or null when the procedure returns no
        /// row; rows after the first are not read.
        /// </summary>
        public static ShippingMethod GetItem( int shippingMethodId )
        {
            ShippingMethod myShippingMethod = null;

            using( DbCommand dbCommand = AppConfiguration.CreateCommand() )
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spShippingMethodSelectSingleItem";

                Helpers.CreateParameter( dbCommand, DbType.Int32, "@id", shippingMethodId );

                dbCommand.Connection.Open();

                using( DbDataReader dataReader = dbCommand.ExecuteReader() )
                {
                    if( dataReader.Read() )
                    {
                        myShippingMethod = FillDataRecord( dataReader );
                    }

                    dataReader.Close();
                }

                dbCommand.Connection.Close();
            }

            return myShippingMethod;
        }

        public static ShippingMethodCollection GetList( ShippingMethodCriteria shippingMethodCriteria )
        {
            ShippingMethodCollection myShippingMethodCollection = new ShippingMethodCollection();

            using( DbCommand dbCommand = AppConfiguration.CreateCommand() )
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spShippingMethodSearchList";

                if( !string.IsNullOrEmpty( shippingMethodCriteria.mCode ) )
                    Helpers.CreateParameter( dbCommand, DbType.String, "@code", shippingMethodCriteria.mCode );

                if( !string.IsNullOrEmpty( shippingMethodCriteria.mName ) )
                    Helpers.CreateParameter( dbCommand, DbType.String, "@name", shippingMethodCriteria.mName );

                Helpers.CreateParameter( dbCommand, DbType.Int32, "@id", shippingMethodCriteria.mId );

                dbCommand.Connection.Open();

                using( DbDataReader dataReader = dbCommand.ExecuteReader() )
                {
                    if( dataReader.HasRows )
                    {
                        myShippingMethodCollection = new ShippingMethodCollection();

                        while( dataReader.Read() )
                        {
                            myShippingMethodCollection.Add( FillDataRecord( dataReader ) );
                        }

                        dataReader.Close();
                    }
                }

                dbCommand.Connection.Close();
            }

            return myShippingMethodCollection;
        }

        /// <summary>
        /// Sends the same code, name and id filters as GetList.
        /// </summary>
        public static int SelectCountForGetList( ShippingMethodCriteria shippingMethodCriteria )
        {
            using( DbCommand dbCommand = AppConfiguration.CreateCommand() )
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spShippingMethodSearchList";

                // CreateOutputParameter
                DbParameter recordCount = dbCommand.CreateParameter();
                recordCount.DbType = DbType.Int32;
                // InputOutput with an initial value of 0 gives the procedure a value to overwrite.
                // The new value is only available after execution finishes, which is why it is
                // read after ExecuteNonQuery.
                recordCount.Direction = ParameterDirection.InputOutput;
                recordCount.ParameterName = "@record_count";
                recordCount.Value = 0;
                dbCommand.Parameters.Add( recordCount );

                if( !string.IsNullOrEmpty( shippingMethodCriteria.mCode ) )
                    Helpers.CreateParameter( dbCommand, DbType.String, "@code", shippingMethodCriteria.mCode );

                if( !string.IsNullOrEmpty( shippingMethodCriteria.mName ) )
                    Helpers.CreateParameter( dbCommand, DbType.String, "@name", shippingMethodCriteria.mName );

                Helpers.CreateParameter( dbCommand, DbType.Int32, "@id", shippingMethodCriteria.mId );

                dbCommand.Connection.Open();
                dbCommand.ExecuteNonQuery();
                dbCommand.Connection.Close();

                // Unboxing needs an Int32; if the procedure left DBNull, the cast throws
                // InvalidCastException.
                return (int)dbCommand.Parameters[ "@record_count" ].Value;
            }
        }

        public static int Save( ShippingMethod myShippingMethod )
        {
            // An entity that fails Validate throws InvalidSaveOperationException before any
            // connection is opened, so nothing is written.
            if( !myShippingMethod.Validate() )
            {
                throw new InvalidSaveOperationException( "Can't save a producttracking in an Invalid state. Make sure that IsValid() returns true before you call Save()." );
            }

            int ret = 0;

            using( DbCommand dbCommand = AppConfiguration.CreateCommand() )
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spShippingMethodInsertUpdateSingleItem";

                Helpers.CreateParameter( dbCommand, DbType.String, "@code", myShippingMethod.mCode );
                Helpers.CreateParameter( dbCommand, DbType.String, "@name", myShippingMethod.mName );
                Helpers.CreateParameter( dbCommand, DbType.Boolean, "@post", myShippingMethod.mPost );

                // Adds the remaining save parameters from the entity; they must be in place before
                // ExecuteNonQuery runs, and the id is read back from the command afterwards.
                Helpers.SetSaveParameters( dbCommand, myShippingMethod );

                dbCommand.Connection.Open();
                int intResult = dbCommand.ExecuteNonQuery();

                // Zero affected rows raises DBConcurrencyException; the explicit Close comes first
                // because the throw skips the Close after this block.
                if( intResult == 0 )
                {
                    dbCommand.Connection.Close();
                    throw new DBConcurrencyException( "Can't update producttracking as it has been updated by someone else" );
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
        /// True only if at least one row is reported affected; a count of zero or -1 returns false.
        /// </summary>
        public static bool Delete( int id )
        {
            int intResult = 0;

            using( DbCommand dbCommand = AppConfiguration.CreateCommand() )
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spShippingMethodDeleteSingleItem";

                Helpers.CreateParameter( dbCommand, DbType.Int32, "@id", id );

                dbCommand.Connection.Open();
                intResult = dbCommand.ExecuteNonQuery();
                dbCommand.Connection.Close();
            }

            return ( intResult > 0 );
        }

        /// <summary>
        /// Columns are located by name, so a missing column throws from GetOrdinal. The typed
        /// getters throw on DBNull, so all five columns must be present and non-null.
        /// </summary>
        private static ShippingMethod FillDataRecord( IDataRecord myDataRecord )
        {
            ShippingMethod myShippingMethod = new ShippingMethod();

            myShippingMethod.mId = myDataRecord.GetInt32( myDataRecord.GetOrdinal( "id" ) );

            myShippingMethod.mCode = myDataRecord.GetString( myDataRecord.GetOrdinal( "code" ) );
            myShippingMethod.mName = myDataRecord.GetString( myDataRecord.GetOrdinal( "name" ) );
            myShippingMethod.mPost = myDataRecord.GetBoolean( myDataRecord.GetOrdinal( "post" ) );
            myShippingMethod.mDisable = myDataRecord.GetBoolean( myDataRecord.GetOrdinal( "disable" ) );

            return myShippingMethod;
        }
    }
}

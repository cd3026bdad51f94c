/*
 * Loads, searches, counts, saves and deletes customer address records through stored procedures.
 * Every method opens and closes the connection of its own command, and FillDataRecord turns reader
 * rows into CustomerAddressesDetail objects. Searching and counting work only by customer id and
 * use the same search procedure; the count comes back through an @record_count parameter instead
 * of rows. Save validates the entity, sends its address fields and returns the key that Helpers
 * reads back from the command.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlTypes;
using System.Data.Common;

using CalvaLin.Validation;
using CalvaLin.BusinessEntities;

namespace CalvaLin.Dal
{
    public class CustomerAddressesDetailDB
    {
        /// <summary>
        /// Returns null when no row matches the id; only the first row returned is read.
        /// </summary>
        public static CustomerAddressesDetail GetItem(int customeraddressesdetailId)
        {
			CustomerAddressesDetail myCustomerAddressesDetail = null;

            using (DbCommand command = AppConfiguration.CreateCommand())
            {
                command.CommandType = CommandType.StoredProcedure;
				command.CommandText = "syBa_spCustomerAddressesDetailSelectSingleItem";

				Helpers.CreateParameter(command, DbType.Int32, "@id", customeraddressesdetailId);
               
                command.Connection.Open();

                // will return SINGLE record
                using (DbDataReader dataReader = command.ExecuteReader())
				{
                    if (dataReader.Read())
                    {
						myCustomerAddressesDetail = FillDataRecord(dataReader);
                    }

                    dataReader.Close();
                }

                command.Connection.Close();
            }

            return myCustomerAddressesDetail;
        }

		 /// <summary>
		 /// Filters on the customer id alone, which is always sent, so a list always belongs to
		 /// exactly one customer id value, whatever that value is.
		 /// </summary>
		 public static CustomerAddressesDetailCollection GetList(CustomerAddressesDetailCriteria customeraddressesdetailCriteria)
        {
			CustomerAddressesDetailCollection myCustomerAddressesDetailCollection = new CustomerAddressesDetailCollection();
            
            using (DbCommand command = AppConfiguration.CreateCommand())
            {
                command.CommandType = CommandType.StoredProcedure;
				command.CommandText = "syBa_spCustomerAddressesDetailSearchList";

				Helpers.CreateParameter(command, DbType.Int32, "@customer_id", customeraddressesdetailCriteria.mCustomerId); 

                command.Connection.Open();

                // will return MULTIPLE records
                using (DbDataReader dataReader = command.ExecuteReader())
                {
                    // The collection is created again here when rows exist; with no rows, the one
                    // from the start is returned, so the result is empty but never null.
                    if (dataReader.HasRows)
                    {
						myCustomerAddressesDetailCollection = new CustomerAddressesDetailCollection();
                        while (dataReader.Read())
                        {
							myCustomerAddressesDetailCollection.Add(FillDataRecord(dataReader));
                        }

                        dataReader.Close();
                    }
                }

                command.Connection.Close();
            }

			return myCustomerAddressesDetailCollection;
        }

        public static int SelectCountForGetList(CustomerAddressesDetailCriteria customeraddressesdetailCriteria)
        {
            using (DbCommand command = AppConfiguration.CreateCommand())
            {
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "syBa_spCustomerAddressesDetailSearchList";

                DbParameter parameter = command.CreateParameter();
                parameter.DbType = DbType.Int32;
                parameter.Direction = ParameterDirection.InputOutput;
                parameter.ParameterName = "@record_count";
                parameter.Value = 0;
                command.Parameters.Add(parameter);
                Helpers.CreateParameter(command, DbType.Int32, "@customer_id", customeraddressesdetailCriteria.mCustomerId); 

                command.Connection.Open();

                // record_count will contain the number of records
                command.ExecuteNonQuery();

                command.Connection.Close();

                return (int)command.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// If Validate returns false, the method throws before any database work. If no row was
        /// affected, it throws DBConcurrencyException. Otherwise it returns the key read back
        /// through Helpers.GetBusinessBaseId.
        /// </summary>
        public static int Save(CustomerAddressesDetail myCustomerAddressesDetail)
        {
            if (!myCustomerAddressesDetail.Validate()) 
            {
                throw new InvalidSaveOperationException("Can't save a customeraddressesdetail in an Invalid state. Make sure that IsValid() returns true before you call Save().");				
            }
            int pk = 0;

            using (DbCommand command = AppConfiguration.CreateCommand())
            {
                command.CommandType = CommandType.StoredProcedure;
				command.CommandText = "syBa_spCustomerAddressesDetailInsertUpdateSingleItem";
				
				// The customer id and the is_default flag are sent as they are. Each text field
				// that is null is sent as an empty string, so an address saved with a missing
				// field is stored as empty text rather than as a database null.
				Helpers.CreateParameter(command, DbType.Int32, "@customer_id", myCustomerAddressesDetail.mCustomerId);
				Helpers.CreateParameter(command, DbType.String, "@name", myCustomerAddressesDetail.mName ?? System.String.Empty);      
				Helpers.CreateParameter(command, DbType.String, "@contact_address", myCustomerAddressesDetail.mContactAddress ?? System.String.Empty);      
				Helpers.CreateParameter(command, DbType.String, "@email_address", myCustomerAddressesDetail.mEmailAddress ?? System.String.Empty);      
				Helpers.CreateParameter(command, DbType.String, "@lot_no", myCustomerAddressesDetail.mLotNo ?? System.String.Empty);      
				Helpers.CreateParameter(command, DbType.String, "@street", myCustomerAddressesDetail.mStreet ?? System.String.Empty);      
				Helpers.CreateParameter(command, DbType.String, "@subdivision", myCustomerAddressesDetail.mSubdivision ?? System.String.Empty);      
				Helpers.CreateParameter(command, DbType.String, "@barangay", myCustomerAddressesDetail.mBarangay ?? System.String.Empty);      
				Helpers.CreateParameter(command, DbType.String, "@city", myCustomerAddressesDetail.mCity ?? System.String.Empty);      
				Helpers.CreateParameter(command, DbType.String, "@province", myCustomerAddressesDetail.mProvince ?? System.String.Empty);      
				Helpers.CreateParameter(command, DbType.String, "@zip_code", myCustomerAddressesDetail.mZipCode ?? System.String.Empty);      
				Helpers.CreateParameter(command, DbType.String, "@country", myCustomerAddressesDetail.mCountry ?? System.String.Empty);      
				// The disable column that FillDataRecord reads is not sent here, so Save cannot
				// change it through these parameters.
				Helpers.CreateParameter(command, DbType.Boolean, "@is_default", myCustomerAddressesDetail.mIsDefault);      
                
                
                // Runs last, after all field parameters and just before the connection opens, so
                // whatever Helpers.SetSaveParameters adds for the entity goes out with the call.
                Helpers.SetSaveParameters(command, myCustomerAddressesDetail);            
                command.Connection.Open();

                int rowAffected = command.ExecuteNonQuery();

                // Only zero counts as a conflicting update; a count of -1, which ADO.NET returns
                // when row counting is turned off, does not throw.
                if (rowAffected == 0)
                {
                    throw new DBConcurrencyException
                        ("Can't update customeraddressesdetail as it has been updated by someone else");
                }

                // Read after ExecuteNonQuery, since values the procedure returns through the
                // command exist only after it has run.
                pk = Helpers.GetBusinessBaseId(command);
                command.Connection.Close();
            }

            return pk;
        }

        /// <summary>
        /// True when the delete procedure reports at least one affected row; false for an id that
        /// matched nothing.
        /// </summary>
        public static bool Delete(int id)
        {
            int rowAffected = 0;

            using (DbCommand command = AppConfiguration.CreateCommand())
            {
                command.CommandType = CommandType.StoredProcedure;
				command.CommandText = "syBa_spCustomerAddressesDetailDeleteSingleItem";
                      
				Helpers.CreateParameter(command, DbType.Int32, "@id", id);
                command.Connection.Open();
                rowAffected = command.ExecuteNonQuery();
                command.Connection.Close();
            }

            return rowAffected > 0;
        }

        #region Private Static Methods

		/// <summary>
		/// Each column is looked up by name, so the result set may change its column order but must
		/// keep these names. Every column, including the text ones that Save may have stored as
		/// empty strings, is read with a typed getter and no DBNull check.
		/// </summary>
		private static CustomerAddressesDetail FillDataRecord(IDataRecord myDataRecord)
		{
			CustomerAddressesDetail myCustomerAddressesDetail = new CustomerAddressesDetail();

            myCustomerAddressesDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id")); 
            myCustomerAddressesDetail.mCustomerId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("customer_id")); 
            myCustomerAddressesDetail.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name")); 
            myCustomerAddressesDetail.mContactAddress = myDataRecord.GetString(myDataRecord.GetOrdinal("contact_address")); 
            // Disable is filled on load even though Save never writes it, so its value comes only
            // from the database.
            myCustomerAddressesDetail.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            myCustomerAddressesDetail.mEmailAddress = myDataRecord.GetString(myDataRecord.GetOrdinal("email_address")); 
            myCustomerAddressesDetail.mLotNo = myDataRecord.GetString(myDataRecord.GetOrdinal("lot_no")); 
            myCustomerAddressesDetail.mStreet = myDataRecord.GetString(myDataRecord.GetOrdinal("street")); 
            myCustomerAddressesDetail.mSubdivision = myDataRecord.GetString(myDataRecord.GetOrdinal("subdivision")); 
            myCustomerAddressesDetail.mBarangay = myDataRecord.GetString(myDataRecord.GetOrdinal("barangay")); 
            myCustomerAddressesDetail.mCity = myDataRecord.GetString(myDataRecord.GetOrdinal("city")); 
            myCustomerAddressesDetail.mProvince = myDataRecord.GetString(myDataRecord.GetOrdinal("province")); 
            myCustomerAddressesDetail.mZipCode = myDataRecord.GetString(myDataRecord.GetOrdinal("zip_code")); 
            myCustomerAddressesDetail.mCountry = myDataRecord.GetString(myDataRecord.GetOrdinal("country")); 
            myCustomerAddressesDetail.mIsDefault = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_default")); 

			return myCustomerAddressesDetail;
		}

        #endregion

    }
}

/*
 * Moves customer data between database stored procedures and Customer objects through static
 * methods. Each method gets its own command and connection from AppConfiguration.CreateCommand,
 * and no state is kept between calls, so they can be called in any order. Reads go through
 * ExecuteReader and FillDataRecord, which builds a new Customer from one row. Writes and deletes
 * use ExecuteNonQuery and judge success by the affected row count. An empty TIN string becomes
 * "000-000-000-000" both when saving and when loading.
 */
using System;
using System.Text;
using System.Data.Common;
using System.Data;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
    public class CustomerDB
    {
        /// <summary>
        /// Returns the customer with the given id, or null when the procedure returns no row; only
        /// the first row is read, so any further rows are ignored.
        /// </summary>
        public static Customer GetItem(Int32 customerId)
        {
            Customer myCustomer = null;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spCustomerSelectSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", customerId);

                // The command already carries a connection, which must be open before
                // ExecuteReader is called.
                myCommand.Connection.Open();

                using (DbDataReader myReader = myCommand.ExecuteReader())
                {
                    if (myReader.Read())
                    {
                        myCustomer = FillDataRecord(myReader);
                    }
                    myReader.Close();
                }
                myCommand.Connection.Close();
            }
            return myCustomer;
        }

        /// <summary>
        /// Runs the search procedure and turns every returned row into a Customer; with no rows the
        /// result is an empty collection rather than null, and customerCriteria must not be null
        /// because its fields are read directly.
        /// </summary>
        public static CustomerCollection GetList(CustomerCriteria customerCriteria)
        {
            CustomerCollection myCustomers = new CustomerCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spCustomerSearchList";

                // Code and TIN filters are added only when non-null and non-empty, so a blank
                // filter is left out of the call rather than sent as an empty string; @id is
                // always sent.
                if (!string.IsNullOrEmpty(customerCriteria.mCode)) Helpers.CreateParameter(myCommand, DbType.String, "@code", customerCriteria.mCode);
                if (!string.IsNullOrEmpty(customerCriteria.mTinNo)) Helpers.CreateParameter(myCommand, DbType.String, "@tin", customerCriteria.mTinNo);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", customerCriteria.mId);
                myCommand.Connection.Open();

                using (DbDataReader myReader = myCommand.ExecuteReader())
                {
                    if (myReader.HasRows)
                    {
                        myCustomers = new CustomerCollection();

                        while (myReader.Read())
                        {
                            myCustomers.Add(FillDataRecord(myReader));
                        }
                        myReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }
            return myCustomers;
        }

        public static int SelectCountForGetList(CustomerCriteria customerCriteria)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spCustomerSearchList";
                DbParameter myParameter = myCommand.CreateParameter();
                myParameter.DbType = DbType.Int32;
                myParameter.Direction = ParameterDirection.InputOutput;
                myParameter.ParameterName = "@record_count";
                // Starting at 0 gives the parameter an input value to send; the procedure's output
                // replaces it after execution.
                myParameter.Value = 0;
                myCommand.Parameters.Add(myParameter);

                if (!string.IsNullOrEmpty(customerCriteria.mCode)) Helpers.CreateParameter(myCommand, DbType.String, "@code", customerCriteria.mCode);
                if (!string.IsNullOrEmpty(customerCriteria.mTinNo)) Helpers.CreateParameter(myCommand, DbType.String, "@tin", customerCriteria.mTinNo);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", customerCriteria.mId);


                myCommand.Connection.Open();
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
                // The output value is read after the call completes, and the cast needs a boxed
                // Int32 there; DBNull would throw InvalidCastException.
                return (int)myCommand.Parameters["@record_count"].Value;
            }
        }
        /// <summary>
        /// Validates the customer, sends all its fields to one insert-or-update procedure, and
        /// returns the id that Helpers.GetBusinessBaseId reads from the command after execution.
        /// </summary>
        public static int Save(Customer myCustomer)
        {
            // Validation runs before any database work, so an invalid customer causes
            // InvalidSaveOperationException without a connection being opened.
            if (!myCustomer.Validate())
            {
                throw new InvalidSaveOperationException("Can't save a customer in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }

            Int32 returnValue = 0;

            // Insert Customer

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spCustomerInsertUpdateSingleItem";

                Helpers.CreateParameter(myCommand, DbType.String, "@name", myCustomer.mName);
                Helpers.CreateParameter(myCommand, DbType.String, "@address", myCustomer.mAddress);
                Helpers.CreateParameter(myCommand, DbType.String, "@contact_no", myCustomer.mContactNo);
                // Only an exact empty string is replaced by "000-000-000-000"; a null TIN is
                // passed through unchanged.
                Helpers.CreateParameter(myCommand, DbType.String, "@tin_no", myCustomer.mTinNo == "" ? "000-000-000-000" : myCustomer.mTinNo);
                Helpers.CreateParameter(myCommand, DbType.String, "@remarks", myCustomer.mRemarks);
                Helpers.CreateParameter(myCommand, DbType.String, "@code", myCustomer.mCode);
                Helpers.CreateParameter(myCommand, DbType.String, "@fax_no", myCustomer.mFaxNo);
                Helpers.CreateParameter(myCommand, DbType.String, "@business_style", myCustomer.mBusinessStyle);
                Helpers.CreateParameter(myCommand, DbType.String, "@email_address", myCustomer.mEmailAddress);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@type_of_industry_id", myCustomer.mTypeOfIndustryId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@vat_rate", myCustomer.mVatRate);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@is_vat_register", myCustomer.mIsVatRegister);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@atc_code_id", myCustomer.mAtcCodeId);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@post", myCustomer.mPost);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@bank_id", myCustomer.mBankId);
                Helpers.CreateParameter(myCommand, DbType.String, "@payable_to", myCustomer.mPayableTo);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@payment_type", myCustomer.mPaymentType);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@payment_terms", myCustomer.mPaymentTerms);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@check_if_individual", myCustomer.mCheckIfIndividual);
                Helpers.CreateParameter(myCommand, DbType.String, "@lastname", myCustomer.mIndiLastname);
                Helpers.CreateParameter(myCommand, DbType.String, "@firstname", myCustomer.mIndiFirstname);
                Helpers.CreateParameter(myCommand, DbType.String, "@middlename", myCustomer.mIndiMiddlename);

                // Adds further parameters taken from myCustomer; it must run before
                // ExecuteNonQuery so they are sent with the call.
                Helpers.SetSaveParameters(myCommand, myCustomer);

                myCommand.Connection.Open();
                Int32 rowAffected = myCommand.ExecuteNonQuery();
                // Zero affected rows is treated as a concurrency conflict: the connection is
                // closed and DBConcurrencyException is thrown, so the caller gets no id.
                if (rowAffected == 0)
                {
                    myCommand.Connection.Close();
                    throw new DBConcurrencyException("Can't update customer as it has been updated by someone else");
                }
                // The id is read from the command while the connection is still open, before it is
                // closed.
                returnValue = Helpers.GetBusinessBaseId(myCommand);
                myCommand.Connection.Close();
            }
            return returnValue;
        }

        /// <summary>
        /// Returns true when the delete procedure reports at least one affected row, and false when
        /// it reports zero or a negative count.
        /// </summary>
        public static Boolean Delete(Int32 id)
        {
            Int32 saveReturnValue = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spCustomerDeleteSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);                
                myCommand.Connection.Open();
                saveReturnValue = myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
            }

            if (saveReturnValue > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Returns the integer in the first column of the first row from
        /// usp_GetCustomerCountChecker for the given customer id, or 0 when no row comes back.
        /// </summary>
        public static Int32 CountChecker(int id)
        {
            Int32 result = 0;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "usp_GetCustomerCountChecker";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@customer_id", id);

                myCommand.Connection.Open();

                using (DbDataReader myReader = myCommand.ExecuteReader())
                {
                    if (myReader.Read())
                    {
                        // GetInt32 requires this column to be a non-null integer, otherwise the
                        // read throws.
                        result = myReader.GetInt32(0);
                    }
                }
                myCommand.Connection.Close();
            }
            return result;
        }

        //FillDataRecord is used to fill an object with the current state of the record in the DataReader
        private static Customer FillDataRecord(IDataRecord myDataRecord)
        {
            // Each column is found by name through GetOrdinal, so column order in the result set
            // does not matter, but every named column must be present and non-null, because the
            // typed getters throw on DBNull.
            Customer myCustomer = new Customer();
            myCustomer.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myCustomer.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            myCustomer.mAddress = myDataRecord.GetString(myDataRecord.GetOrdinal("address"));
            myCustomer.mContactNo = myDataRecord.GetString(myDataRecord.GetOrdinal("contact_no"));
            // Uses the same substitution as Save, so a customer saved with an empty TIN loads back
            // as "000-000-000-000".
            myCustomer.mTinNo = myDataRecord.GetString(myDataRecord.GetOrdinal("tin_no")) == "" ? "000-000-000-000" : myDataRecord.GetString(myDataRecord.GetOrdinal("tin_no"));
            myCustomer.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            myCustomer.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            myCustomer.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            myCustomer.mFaxNo = myDataRecord.GetString(myDataRecord.GetOrdinal("fax_no"));
            myCustomer.mTerms = myDataRecord.GetInt32(myDataRecord.GetOrdinal("terms"));
            myCustomer.mBusinessStyle = myDataRecord.GetString(myDataRecord.GetOrdinal("business_style"));
            myCustomer.mEmailAddress = myDataRecord.GetString(myDataRecord.GetOrdinal("email_address"));
            myCustomer.mTypeOfIndustryId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("type_of_industry_id"));
            myCustomer.mTypeOfIndustryName = myDataRecord.GetString(myDataRecord.GetOrdinal("type_of_industry_name"));
            myCustomer.mVatRate = myDataRecord.GetInt32(myDataRecord.GetOrdinal("vat_rate"));
            myCustomer.mIsVatRegister = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_vat_register"));
            myCustomer.mAtcCodeId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("atc_code_id"));
            myCustomer.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            myCustomer.mAtcCodeByName = myDataRecord.GetString(myDataRecord.GetOrdinal("atc_code_by_name"));
            myCustomer.mBankId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("bank_id"));
            myCustomer.mPayableTo = myDataRecord.GetString(myDataRecord.GetOrdinal("payable_to"));
            // Both mTerms and mPaymentTerms are filled from the "terms" column, so they hold the
            // same value after loading; Save sends mPaymentTerms as @payment_terms.
            myCustomer.mPaymentTerms = myDataRecord.GetInt32(myDataRecord.GetOrdinal("terms"));
            myCustomer.mPaymentType = myDataRecord.GetInt32(myDataRecord.GetOrdinal("payment_type_id"));
            myCustomer.mCheckIfIndividual = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_individual"));
            myCustomer.mIndiFirstname = myDataRecord.GetString(myDataRecord.GetOrdinal("firstname"));
            myCustomer.mIndiLastname = myDataRecord.GetString(myDataRecord.GetOrdinal("lastname"));
            myCustomer.mIndiMiddlename = myDataRecord.GetString(myDataRecord.GetOrdinal("middlename"));
            return myCustomer;
        }
    }
}

/*
 * Maps the Supplier entity to SQL stored procedures for single-row lookup, search, count,
 * insert/update and delete. Each public method asks AppConfiguration.CreateCommand for a command,
 * sets a stored-procedure name, adds parameters through Helpers, and opens the command's
 * connection only around execution. A try/finally then closes that connection whether the call
 * succeeds or throws. Rows read back all pass through FillDataRecord, so GetItem and GetList build
 * Supplier objects the same way. Save checks Validate before touching the database and treats zero
 * affected rows as a concurrency conflict.
 */
namespace CalvaLin.Dal {
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using CalvaLin.BusinessEntities;

    /// <summary>
    /// DAO for Supplier
    /// </summary>
    public class SupplierDB {
        /// <summary>
        /// Gets Supplier based on supplierId
        /// </summary>
        /// <param name="supplierId">Supplier ID</param>
        /// <returns>Supplier</returns>
        public static Supplier GetItem(int supplierId) {
            // Stays null if the procedure returns no row, so callers must check for null rather
            // than expect an exception.
            Supplier tmpSupplier = null;
            using (DbCommand cmd = AppConfiguration.CreateCommand()) {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spSupplierSelectSingleItem";
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", supplierId);
                // Open sits outside the try, so if opening fails there is nothing for the finally
                // block to close.
                cmd.Connection.Open();
                try {
                using (DbDataReader returnReader = cmd.ExecuteReader()) {
                    // Only the first row is read; any further rows the procedure returns for the
                    // same id are ignored.
                    if (returnReader.Read()) {
                        tmpSupplier = FillDataRecord(returnReader);
                    }

                    returnReader.Close();
                }

                } finally {
                    // Runs even when ExecuteReader or FillDataRecord throws, so a failed read does
                    // not leave the connection open.
                    cmd.Connection.Close();
                }
            }

            return tmpSupplier;
        }

        /// <summary>
        /// Returns a collection of suppliers matching the criteria.
        /// </summary>
        /// <returns>Collection of suppliers.</returns>
        public static SupplierCollection GetList(SupplierCriteria supplierCriteria) {
            // Starts as an empty collection, so a search with no matches returns an empty list
            // rather than null.
            SupplierCollection tmpList = new SupplierCollection();
            using (DbCommand cmd = AppConfiguration.CreateCommand()) {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spSupplierSearchList";
                // The @tin parameter is left off entirely when the criteria TIN is null or empty,
                // whereas @id is always sent.
                if (!string.IsNullOrEmpty(supplierCriteria.mTin)) Helpers.CreateParameter(cmd, DbType.String, "@tin", supplierCriteria.mTin);
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", supplierCriteria.mId);
                cmd.Connection.Open();
                try {
                using (DbDataReader returnReader = cmd.ExecuteReader()) {
                    // When the reader has no rows the loop is skipped and the empty collection
                    // from above is returned.
                    if (returnReader.HasRows) {
                        tmpList = new SupplierCollection();
                        // Each row becomes one Supplier in reader order, so the list keeps
                        // whatever ordering the procedure applies.
                        while (returnReader.Read()) {
                            tmpList.Add(FillDataRecord(returnReader));
                        }

                        returnReader.Close();
                    }
                }

                } finally {
                    cmd.Connection.Close();
                }
            }

            return tmpList;
        }

        /// <summary>
        /// Gets the count of the suppliers matching the criteria
        /// </summary>
        /// <returns>Total suppliers</returns>
        public static int SelectCountForGetList(SupplierCriteria supplierCriteria) {
            using (DbCommand cmd = AppConfiguration.CreateCommand()) {
                cmd.CommandType = CommandType.StoredProcedure;
                // Calls the same procedure as GetList, with the same @tin and @id rules, but adds
                // @record_count so the procedure can report a total instead of returning rows.
                cmd.CommandText = "syBa_spSupplierSearchList";
                DbParameter param = cmd.CreateParameter();

                param.DbType = DbType.Int32;
                // InputOutput with a starting value of 0 means the parameter always carries a
                // value in, and the procedure can write the count back into it.
                param.Direction = ParameterDirection.InputOutput;
                param.ParameterName = "@record_count";
                param.Value = 0;
                cmd.Parameters.Add(param);
                if (!string.IsNullOrEmpty(supplierCriteria.mTin)) Helpers.CreateParameter(cmd, DbType.String, "@tin", supplierCriteria.mTin);
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", supplierCriteria.mId);
                cmd.Connection.Open();
                try {
                    // ExecuteNonQuery is enough here because only the output parameter is read,
                    // not any result set.
                    cmd.ExecuteNonQuery();
                } finally {
                    cmd.Connection.Close();
                }

                // The procedure must set @record_count to a number; a DBNull here would make the
                // int cast throw.
                return (int)cmd.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Insert or Updates a supplier item based on its state.
        /// </summary>
        /// <param name="mySupplier">Item to Insert or Update</param>
        /// <returns>Item's id</returns>
        /// <exception cref="InvalidSaveOperationException">
        /// Thrown if the item is not ready for saving.
        /// </exception>
        public static int Save(Supplier mySupplier) {
            // Nothing is sent to the database for an invalid supplier; the caller gets
            // InvalidSaveOperationException instead.
            if (!mySupplier.Validate()) {
                throw new CalvaLin.Validation.InvalidSaveOperationException("Can't save a supplier in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }

            int mySupplierId = 0;
            using (DbCommand cmd = AppConfiguration.CreateCommand()) {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spSupplierInsertUpdateSingleItem";
                Helpers.CreateParameter(cmd, DbType.String, "@name", mySupplier.mName);
                Helpers.CreateParameter(cmd, DbType.String, "@address", mySupplier.mAddress);
                // An empty TIN is sent as the fixed string "000-000-000-000", the same value
                // FillDataRecord substitutes when reading an empty tin column.
                Helpers.CreateParameter(cmd, DbType.String, "@tin", mySupplier.mTin == "" ? "000-000-000-000" : mySupplier.mTin);
                Helpers.CreateParameter(cmd, DbType.String, "@contact_no", mySupplier.mContactNo);
                Helpers.CreateParameter(cmd, DbType.String, "@sales_person", mySupplier.mSalesPerson);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@vat_registered", mySupplier.mVatRegistered);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@vat_rate", mySupplier.mVatRate);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@withholding_tax", mySupplier.mWithholdingTax);
                Helpers.CreateParameter(cmd, DbType.String, "@business_style", mySupplier.mBusinessStyle);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@post", mySupplier.mPost);
                Helpers.CreateParameter(cmd, DbType.String, "@email_address", mySupplier.mEmail);
                Helpers.CreateParameter(cmd, DbType.String, "@terms_and_conditions", mySupplier.mTermsAndConditions);
                Helpers.CreateParameter(cmd, DbType.String, "@code", mySupplier.mCode);
                Helpers.CreateParameter(cmd, DbType.String, "@fax_no", mySupplier.mFaxNo);
                Helpers.CreateParameter(cmd, DbType.Int32, "@atc_code_id", mySupplier.mAtcCodeId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@type_of_industry_id", mySupplier.mTypeOfIndustryId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@bank_id", mySupplier.mBankId);
                Helpers.CreateParameter(cmd, DbType.String, "@account_no", mySupplier.mAccountNo);
                Helpers.CreateParameter(cmd, DbType.String, "@payable_to", mySupplier.mPayableTo);
                Helpers.CreateParameter(cmd, DbType.Int32, "@payment_type", mySupplier.mPaymentType);
                Helpers.CreateParameter(cmd, DbType.Int32, "@payment_terms", mySupplier.mPaymentTerms);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@check_if_individual", mySupplier.mCheckIfIndividual);
                Helpers.CreateParameter(cmd, DbType.String, "@lastname", mySupplier.mIndiLastname);
                Helpers.CreateParameter(cmd, DbType.String, "@firstname", mySupplier.mIndiFirstname);
                Helpers.CreateParameter(cmd, DbType.String, "@middlename", mySupplier.mIndiMiddlename);
                // Runs after all field parameters are added, so whatever Helpers adds for the save
                // goes onto the same command.
                Helpers.SetSaveParameters(cmd, mySupplier);

                cmd.Connection.Open();
                try {
                int rowsAffected = cmd.ExecuteNonQuery();
                // Zero rows affected is taken to mean another user changed the row first, so
                // DBConcurrencyException is raised and no id is returned.
                if (rowsAffected == 0) {
                    throw new DBConcurrencyException("Can't update supplier as it has been updated by someone else");
                }

                // Read only after a non-zero row count, so a returned id always follows a
                // successful insert or update.
                mySupplierId = Helpers.GetBusinessBaseId(cmd);
                } finally {
                    cmd.Connection.Close();
                }
            }

            // Stays 0 only if an exception has already left the method, since every successful
            // path assigns it above.
            return mySupplierId;
        }

        /// <summary>
        /// Deletes an item based on Id
        /// </summary>
        /// <param name="id">Id of the item to delete</param>
        /// <returns>true/false</returns>
        public static bool Delete(int id) {
            int rowsAffected = 0;
            using (DbCommand cmd = AppConfiguration.CreateCommand()) {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spSupplierDeleteSingleItem";
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", id);
                cmd.Connection.Open();
                try {
                    // The affected-row count is the only result; for example, deleting an id that
                    // no longer exists gives 0.
                    rowsAffected = cmd.ExecuteNonQuery();
                } finally {
                    cmd.Connection.Close();
                }
            }

            // Any positive count reports success, so 1 gives true and 0 gives false.
            return rowsAffected > 0 ? true : false;
        }

        /// <summary>
        /// Counts the records that refer to the supplier
        /// </summary>
        /// <param name="id">Id of the item</param>
        /// <returns>Number of records</returns>
        public static int CountChecker(int id)
        {
            int rowsAffected = 0;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // Unlike the other methods, this procedure follows the usp_ naming and returns its
                // count as a result set, not as an output parameter.
                cmd.CommandText="usp_GetSupplierCountChecker";
                Helpers.CreateParameter(cmd, DbType.Int32, "@supplier_id", id);
                cmd.Connection.Open();
                try
                {
                using (DbDataReader returnReader = cmd.ExecuteReader()) 
                {
                    // If the procedure returns no row, the method falls back to 0, which callers
                    // cannot tell apart from a real count of zero.
                    if (returnReader.Read())
                    {
                        // Takes the first column of the first row as a 32-bit integer, so the
                        // procedure must return an int in that position.
                        rowsAffected = returnReader.GetInt32(0);
                    }
                }
                }
                finally
                {
                    cmd.Connection.Close();
                }
            }
            return rowsAffected;
        }

        /// <summary>
        /// Fills a Supplier instance based on the currently selected row in the IDataRecord.
        /// </summary>
        /// <param name="myDataRecord">The data record from which the object will be filled.</param>
        /// <returns>A Supplier.</returns>
        private static Supplier FillDataRecord(IDataRecord myDataRecord) {
            Supplier tmpSupplier = new Supplier();
            // Columns are looked up by name, so the procedure's column order can change freely but
            // every name used below must be present.
            tmpSupplier.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            tmpSupplier.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            tmpSupplier.mAddress = myDataRecord.GetString(myDataRecord.GetOrdinal("address"));
            // The typed getters throw on a database NULL, so each column read here must be
            // non-null; an empty tin string is replaced by "000-000-000-000".
            tmpSupplier.mTin = myDataRecord.GetString(myDataRecord.GetOrdinal("tin")) == "" ? "000-000-000-000" : myDataRecord.GetString(myDataRecord.GetOrdinal("tin"));
            tmpSupplier.mContactNo = myDataRecord.GetString(myDataRecord.GetOrdinal("contact_no"));
            tmpSupplier.mSalesPerson = myDataRecord.GetString(myDataRecord.GetOrdinal("sales_person"));
            tmpSupplier.mVatRegistered = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("vat_registered"));
            tmpSupplier.mVatRate = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("vat_rate"));
            tmpSupplier.mWithholdingTax = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("withholding_tax"));
            tmpSupplier.mBusinessStyle = myDataRecord.GetString(myDataRecord.GetOrdinal("business_style"));
            tmpSupplier.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            // The disable flag is filled here but Save sends no matching parameter, so it is
            // read-only through this class.
            tmpSupplier.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            tmpSupplier.mEmail = myDataRecord.GetString(myDataRecord.GetOrdinal("email_address"));
            tmpSupplier.mTermsAndConditions = myDataRecord.GetString(myDataRecord.GetOrdinal("terms_and_conditions"));
            tmpSupplier.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            tmpSupplier.mFaxNo = myDataRecord.GetString(myDataRecord.GetOrdinal("fax_no"));
            tmpSupplier.mAtcCodeId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("atc_code_id"));
            tmpSupplier.mTypeOfIndustryId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("type_of_industry_id"));
            tmpSupplier.mBankId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("bank_id"));
            tmpSupplier.mAccountNo = myDataRecord.GetString(myDataRecord.GetOrdinal("account_no"));
            // The supplier_accreditation_id value is also loaded without a counterpart in Save.
            tmpSupplier.mSupplierAccreditationId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("supplier_accreditation_id"));
            tmpSupplier.mPayableTo = myDataRecord.GetString(myDataRecord.GetOrdinal("payable_to"));
            // Column names differ from the parameter names Save uses: terms feeds mPaymentTerms,
            // and payment_type_id feeds mPaymentType.
            tmpSupplier.mPaymentTerms = myDataRecord.GetInt32(myDataRecord.GetOrdinal("terms"));
            tmpSupplier.mPaymentType = myDataRecord.GetInt32(myDataRecord.GetOrdinal("payment_type_id"));
            // The is_individual column maps to mCheckIfIndividual, which Save sends back as
            // @check_if_individual.
            tmpSupplier.mCheckIfIndividual = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_individual"));
            tmpSupplier.mIndiFirstname = myDataRecord.GetString(myDataRecord.GetOrdinal("firstname"));
            tmpSupplier.mIndiLastname = myDataRecord.GetString(myDataRecord.GetOrdinal("lastname"));
            tmpSupplier.mIndiMiddlename = myDataRecord.GetString(myDataRecord.GetOrdinal("middlename"));
            return tmpSupplier;
        }
    }
}

/*
 * Loads, searches, counts, saves and deletes personnel records through stored procedures. Every
 * method builds its own command from AppConfiguration.CreateCommand, adds parameters with
 * Helpers.CreateParameter, and opens and closes the command's connection around a single
 * execution. Reads map each row to a Personnel object through FillDataRecord. Save first requires
 * Validate to succeed, then sends the entity's fields plus Helpers.SetSaveParameters, and returns
 * the id that Helpers.GetBusinessBaseId reads back. SelectCountForGetList runs the same search
 * procedure as GetList and reads the total from an InputOutput @record_count parameter.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Data.Common;
using System.Collections.ObjectModel;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;
namespace CalvaLin.Dal
{
	///<summary>
	///This class is responsible for all db interaction for personnel
	///</summary>
	public class PersonnelDB
	{
 		#region Public Methods

		///<summary>
		///Returns a single personnel from the database
		///</summary>
		///<param name="personnelId">The identity of the personnel</param>
		///<returns>personnel object if a record was found, else null if no records were found</returns>
		public static Personnel GetItem(int personnelId)
		{
			// Returned as null when no row matches the id.
			Personnel myPersonnel = null;

			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spPersonnelSelectSingleItem";

				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", personnelId);
				dbCommand.Connection.Open();
				using(DbDataReader dataReader = dbCommand.ExecuteReader())
				{
					// Only the first row is mapped; any further rows are ignored.
					if (dataReader.Read())
					{
						myPersonnel = FillDataRecord(dataReader);
					}
					dataReader.Close();
				} dbCommand.Connection.Close();
			}

			return myPersonnel;
		}

		///<summary>
		///Fill a collection of personnel objects.
		///</summary>
		///<param name="personnelCriteria">criteria to limit the personnel returned</param>
		///<returns>Collection </returns>
		public static PersonnelCollection GetList(PersonnelCriteria personnelCriteria)
		{
			// Stays an empty collection when nothing matches, so callers never receive null from
			// this method.
			PersonnelCollection myPersonnel = new PersonnelCollection();

			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spPersonnelSearchList";

				// The id is the only filter sent, and it is sent even when it is 0; how the
				// procedure treats 0 decides whether that means everyone.
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", personnelCriteria.mId);
				dbCommand.Connection.Open();
				using(DbDataReader dataReader = dbCommand.ExecuteReader())
				{
					if (dataReader.HasRows)
					{
						myPersonnel = new PersonnelCollection();
						while (dataReader.Read())
						{
							myPersonnel.Add(FillDataRecord(dataReader));
						}
						dataReader.Close();
					}
				} dbCommand.Connection.Close();
			}

			return myPersonnel;
		}

		public static Int32 SelectCountForGetList(PersonnelCriteria personnelCriteria)
		{
			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spPersonnelSearchList";

				DbParameter parameter = dbCommand.CreateParameter();
				parameter.DbType = DbType.Int32;
				parameter.Direction = ParameterDirection.InputOutput;
				parameter.ParameterName = "@record_count";
				// Seeded with 0 because an InputOutput parameter needs an input value before the
				// call.
				parameter.Value = 0;
				dbCommand.Parameters.Add(parameter);

				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", personnelCriteria.mId);

				dbCommand.Connection.Open();
				dbCommand.ExecuteNonQuery();
				dbCommand.Connection.Close();

				// The output is unboxed directly to int, so this cast throws if the procedure
				// leaves @record_count NULL.
				return (int)dbCommand.Parameters["@record_count"].Value;
			}
		}


		///<summary>
		///Saves a personnel to the database
		///</summary>
		///<returns>The business base id if the record was saved, else -1</returns>
		///<exception cref="InvalidSaveOperationException">If the personnel is in an Invalid state, then an InvalidSaveOperationException is thrown with the validation errors</exception>
		public static int Save(Personnel myPersonnel)
		{
			// Validation runs before any database work, so an invalid entity never opens a
			// connection.
			if (!myPersonnel.Validate())
			{
				throw(new InvalidSaveOperationException("Can't save a personnel in an Invalid state. Make sure that IsValid() returns true before you call Save()."));
			}

			int _rowCount = 0;

			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spPersonnelInsertUpdateSingleItem";

				Helpers.CreateParameter(dbCommand, DbType.String, "@abbreviation", myPersonnel.mAbbreviation);
				// The assignment inside the argument writes the default back into the entity, so
				// after Save a null or empty TIN on the object reads "0000-0000-0000".
				Helpers.CreateParameter(dbCommand, DbType.String, "@tin_no", myPersonnel.mTinNo = string.IsNullOrEmpty(myPersonnel.mTinNo) ? "0000-0000-0000" : myPersonnel.mTinNo);
				Helpers.CreateParameter(dbCommand, DbType.String, "@designation", myPersonnel.mDesignation);
				Helpers.CreateParameter(dbCommand, DbType.String, "@email", myPersonnel.mEmail);
				Helpers.CreateParameter(dbCommand, DbType.String, "@app_password", myPersonnel.mAppPassword);
				Helpers.CreateParameter(dbCommand, DbType.Boolean, "@post", myPersonnel.mPost);
				// Sent as binary even when mSignatureImg is null; the read side maps a NULL column
				// to a null array in the same way.
				Helpers.CreateParameter(dbCommand, DbType.Binary, "@signature_img", myPersonnel.mSignatureImg);
				Helpers.CreateParameter(dbCommand, DbType.String, "@first_name", myPersonnel.mFirstName);
				Helpers.CreateParameter(dbCommand, DbType.String, "@middle_name", myPersonnel.mMiddleName);
				Helpers.CreateParameter(dbCommand, DbType.String, "@last_name", myPersonnel.mLastName);
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@role_access_id", myPersonnel.mRoleAccessId);
				Helpers.CreateParameter(dbCommand, DbType.Date, "@birthdate", myPersonnel.mBirthdate);
				Helpers.CreateParameter(dbCommand, DbType.String, "@gender", myPersonnel.mGender);
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@bank_id", myPersonnel.mBankId);
				Helpers.CreateParameter(dbCommand, DbType.String, "@payable_to", myPersonnel.mPayableTo);
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@payment_type", myPersonnel.mPaymentType);
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@payment_terms", myPersonnel.mPaymentTerms);
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@atc_code_id", myPersonnel.mAtcCodeId);
				// The entity's tax rate goes out as @vat_rate, while FillDataRecord reads it back
				// from the tax_rate column.
				Helpers.CreateParameter(dbCommand, DbType.Double, "@vat_rate", myPersonnel.mTaxRate);
				Helpers.SetSaveParameters(dbCommand, myPersonnel);

				dbCommand.Connection.Open();
				int _intRowAffected = dbCommand.ExecuteNonQuery();

				// No affected rows is treated as a concurrent update; the connection is closed
				// before the throw because the Close further down is skipped.
				if(_intRowAffected ==0) { dbCommand.Connection.Close(); throw(new DBConcurrencyException("Can't update personnel as it has been updated by someone else")); }

				// This is the id read back from the command after execution, which becomes the
				// return value in place of a row count.
				_rowCount = Helpers.GetBusinessBaseId(dbCommand);

				dbCommand.Connection.Close();
			}

			return _rowCount;
		}

		///<summary>
		///Deletes a personnel from the database.
		///</summary>
		///<param name="id">The id of the personnel to be deleted</param>
		///<returns>True if the personnel was deleted</returns>
		public static bool Delete(int id)
		{
			int _rowCount = 0;

			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spPersonnelDeleteSingleItem";

				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", id);
				dbCommand.Connection.Open();
				// The affected-row count decides the result, so an unknown id gives false rather
				// than an exception.
				_rowCount = dbCommand.ExecuteNonQuery();
				dbCommand.Connection.Close();
			}
			//if no rows were affected we want to return false
			return _rowCount > 0;
		}
		#endregion

		#region Private Methods


		/// <summary>
		/// Columns are located by name, so the procedure's column order does not matter, but a
		/// missing column, or DBNull in any column read with a typed getter, throws.
		/// </summary>
		private static Personnel FillDataRecord(IDataRecord myDataRecord)
		{
			Personnel myPersonnel = new Personnel();
			myPersonnel.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
			// The combined name is read here but is not among Save's parameters, which send the
			// first, middle and last names instead.
			myPersonnel.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
			myPersonnel.mAbbreviation = myDataRecord.GetString(myDataRecord.GetOrdinal("abbreviation"));
			myPersonnel.mTinNo = myDataRecord.GetString(myDataRecord.GetOrdinal("tin_no"));
			myPersonnel.mDesignation = myDataRecord.GetString(myDataRecord.GetOrdinal("designation"));
			myPersonnel.mEmail = myDataRecord.GetString(myDataRecord.GetOrdinal("email"));
			myPersonnel.mAppPassword = myDataRecord.GetString(myDataRecord.GetOrdinal("app_password"));
			myPersonnel.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
			myPersonnel.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
			// The signature is optional both as a column and as a value: it is read only when the
			// record has a signature_img field and the value is not DBNull, and otherwise
			// mSignatureImg keeps its default.
			if(FieldNames.GetAllNames(myDataRecord).ContainsKey("signature_img")) {
				if (!myDataRecord["signature_img"].Equals(DBNull.Value)) myPersonnel.mSignatureImg = (Byte[])myDataRecord.GetValue(myDataRecord.GetOrdinal("signature_img"));
			}
			myPersonnel.mFirstName = myDataRecord.GetString(myDataRecord.GetOrdinal("first_name"));
			myPersonnel.mMiddleName = myDataRecord.GetString(myDataRecord.GetOrdinal("middle_name"));
			myPersonnel.mLastName = myDataRecord.GetString(myDataRecord.GetOrdinal("last_name"));
			myPersonnel.mRoleAccessId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("role_access_id"));
			myPersonnel.mBirthdate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("birthdate"));
			myPersonnel.mGender = myDataRecord.GetString(myDataRecord.GetOrdinal("gender"));
			myPersonnel.mBankId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("bank_id"));
			myPersonnel.mPayableTo = myDataRecord.GetString(myDataRecord.GetOrdinal("payable_to"));
			// Column names differ from the save parameters here: terms fills mPaymentTerms and
			// payment_type_id fills mPaymentType, which Save sends as @payment_terms and
			// @payment_type.
			myPersonnel.mPaymentTerms = myDataRecord.GetInt32(myDataRecord.GetOrdinal("terms"));
			myPersonnel.mPaymentType = myDataRecord.GetInt32(myDataRecord.GetOrdinal("payment_type_id"));
			myPersonnel.mAtcCodeId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("atc_code_id"));
			// GetDouble requires the tax_rate column to come back as a float; a decimal column
			// would make this read throw.
			myPersonnel.mTaxRate = myDataRecord.GetDouble(myDataRecord.GetOrdinal("tax_rate"));

			return myPersonnel;
		}
		#endregion
	}
}

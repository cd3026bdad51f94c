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
	///This class is responsible for all db interaction for operators
	///</summary>
	public class OperatorDB
	{
 		#region Public Methods

		///<summary>
		///Returns a single operator from the database
		///</summary>
		///<param name="operatorId">The identity of the operator</param>
		///<returns>operator object if a record was found, else null if no records were found</returns>
		public static Operator GetItem(int operatorId)
		{
			// The parameter name is carried over from another entity, but the value is the
			// operator id.
			Operator myOperator = null;

			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spOperatorSelectSingleItem";

				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", operatorId);
				dbCommand.Connection.Open();
				using(DbDataReader dataReader = dbCommand.ExecuteReader())
				{
					if (dataReader.Read())
					{
						myOperator = FillDataRecord(dataReader);
					}
					dataReader.Close();
				} dbCommand.Connection.Close();
			}

			return myOperator;
		}

		///<summary>
		///Fill a collection of operator objects.
		///</summary>
		///<param name="operatorCriteria">criteria to limit the operators returned</param>
		///<returns>Collection </returns>
		public static OperatorCollection GetList(OperatorCriteria operatorCriteria)
		{
			OperatorCollection myOperator = new OperatorCollection();

			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spOperatorSearchList";

				if (!string.IsNullOrEmpty(operatorCriteria.mCode)) Helpers.CreateParameter(dbCommand, DbType.String, "@code", operatorCriteria.mCode);
				if (!string.IsNullOrEmpty(operatorCriteria.mName)) Helpers.CreateParameter(dbCommand, DbType.String, "@name", operatorCriteria.mName);
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", operatorCriteria.mId);

  				dbCommand.Connection.Open();
				using(DbDataReader dataReader = dbCommand.ExecuteReader())
				{
					// An empty result set still returns an empty collection, never null, because
					// the collection is created before the query runs.
					if (dataReader.HasRows)
					{
						myOperator = new OperatorCollection();
						while (dataReader.Read())
						{
							myOperator.Add(FillDataRecord(dataReader));
						}
						dataReader.Close();
					}
				} dbCommand.Connection.Close();
			}

			return myOperator;
		}

		public static Int32 SelectCountForGetList(OperatorCriteria operatorCriteria)
		{
			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spOperatorSearchList";

				DbParameter parameter = dbCommand.CreateParameter();
				parameter.DbType = DbType.Int32;
				parameter.Direction = ParameterDirection.InputOutput;
				parameter.ParameterName = "@record_count";
				parameter.Value = 0;
				dbCommand.Parameters.Add(parameter);

				if (!string.IsNullOrEmpty(operatorCriteria.mCode)) Helpers.CreateParameter(dbCommand, DbType.String, "@code", operatorCriteria.mCode);
				if (!string.IsNullOrEmpty(operatorCriteria.mName)) Helpers.CreateParameter(dbCommand, DbType.String, "@name", operatorCriteria.mName);
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", operatorCriteria.mId);

				dbCommand.Connection.Open();
				dbCommand.ExecuteNonQuery();
				dbCommand.Connection.Close();

				return (int)dbCommand.Parameters["@record_count"].Value;
			}
		}


		///<summary>
		///Saves an operator to the database
		///</summary>
		///<returns>The business base id if the record was saved, else -1</returns>
		///<exception cref="InvalidSaveOperationException">If the operator is in an Invalid state, then an InvalidSaveOperationException is thrown with the validation errors</exception>
		public static int Save(Operator myOperator)
		{
			// Validation runs before any connection is opened, so an invalid operator never
			// reaches the database.
			if (!myOperator.Validate())
			{
				throw(new InvalidSaveOperationException("Can't save a producttracking in an Invalid state. Make sure that IsValid() returns true before you call Save()."));
			}

			int _rowCount = 0;

			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spOperatorInsertUpdateSingleItem";

				Helpers.CreateParameter(dbCommand, DbType.String, "@code", myOperator.mCode);
				Helpers.CreateParameter(dbCommand, DbType.String, "@name", myOperator.mName);
				Helpers.CreateParameter(dbCommand, DbType.Boolean, "@post", myOperator.mPost);
				Helpers.SetSaveParameters(dbCommand, myOperator);

				dbCommand.Connection.Open();
				int _intRowAffected = dbCommand.ExecuteNonQuery();

				// A save that affects no rows is treated as lost to a concurrent update, and the
				// connection is closed before the exception is raised.
				if(_intRowAffected ==0) { dbCommand.Connection.Close(); throw(new DBConcurrencyException("Can't update producttracking as it has been updated by someone else")); }

				_rowCount = Helpers.GetBusinessBaseId(dbCommand);

				dbCommand.Connection.Close();
			}

			return _rowCount;
		}

		///<summary>
		///Deletes an operator from the database.
		///</summary>
		///<param name="id">The id of the operator to be deleted</param>
		///<returns>True if the operator was deleted</returns>
		public static bool Delete(int id)
		{
			int _rowCount = 0;

			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spOperatorDeleteSingleItem";

				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", id);
				dbCommand.Connection.Open();
				_rowCount = dbCommand.ExecuteNonQuery();
				dbCommand.Connection.Close();
			}
			//if no rows were affected we want to return false
			return _rowCount > 0;
		}
		#endregion

		#region Private Methods


		/// <summary>
		/// mDisable is read here but is never written by Save, so it is changed only by the
		/// procedures.
		/// </summary>
		private static Operator FillDataRecord(IDataRecord myDataRecord)
		{
			Operator myOperator = new Operator();
			myOperator.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
			myOperator.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
			myOperator.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
			myOperator.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
			myOperator.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));

			return myOperator;
		}
		#endregion
	}
}

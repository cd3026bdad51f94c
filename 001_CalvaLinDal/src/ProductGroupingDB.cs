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
	///This class is responsible for all db interaction for productgrouping
	///</summary>
	public class ProductGroupingDB
	{
 		#region Public Methods

		///<summary>
		///Returns a single productgrouping from the database
		///</summary>
		///<param name="productgroupingId">The identity of the productgrouping</param>
		///<returns>productgrouping object if a record was found, else null if no records were found</returns>
		public static ProductGrouping GetItem(int productgroupingId)
		{
			ProductGrouping myProductGrouping = null;

			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spProductGroupingSelectSingleItem";

				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", productgroupingId);
				dbCommand.Connection.Open();
				using(DbDataReader dataReader = dbCommand.ExecuteReader())
				{
					if (dataReader.Read())
					{
						myProductGrouping = FillDataRecord(dataReader);
					}
					dataReader.Close();
				} dbCommand.Connection.Close();
			}

			return myProductGrouping;
		}

		///<summary>
		///Fill a collection of productgrouping objects.
		///</summary>
		///<param name="productgroupingCriteria">criteria to limit the productgrouping returned</param>
		///<returns>Collection </returns>
		public static ProductGroupingCollection GetList(ProductGroupingCriteria productgroupingCriteria)
		{
			ProductGroupingCollection myProductGrouping = new ProductGroupingCollection();

			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spProductGroupingSearchList";

				// The same filters as SelectCountForGetList.
				if (!string.IsNullOrEmpty(productgroupingCriteria.mCode)) Helpers.CreateParameter(dbCommand, DbType.String, "@code", productgroupingCriteria.mCode);
				if (!string.IsNullOrEmpty(productgroupingCriteria.mName)) Helpers.CreateParameter(dbCommand, DbType.String, "@name", productgroupingCriteria.mName);
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", productgroupingCriteria.mId);
  				dbCommand.Connection.Open();
				using(DbDataReader dataReader = dbCommand.ExecuteReader())
				{
					if (dataReader.HasRows)
					{
						myProductGrouping = new ProductGroupingCollection();
						while (dataReader.Read())
						{
							myProductGrouping.Add(FillDataRecord(dataReader));
						}
						dataReader.Close();
					}
				} dbCommand.Connection.Close();
			}

			return myProductGrouping;
		}

		public static Int32 SelectCountForGetList(ProductGroupingCriteria productgroupingCriteria)
		{
			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spProductGroupingSearchList";

				DbParameter parameter = dbCommand.CreateParameter();
				parameter.DbType = DbType.Int32;
				parameter.Direction = ParameterDirection.InputOutput;
				parameter.ParameterName = "@record_count";
				parameter.Value = 0;
				dbCommand.Parameters.Add(parameter);

				// Empty or null code and name are left out so that the procedure's defaults apply
				// instead of matching an empty string.
				if (!string.IsNullOrEmpty(productgroupingCriteria.mCode)) Helpers.CreateParameter(dbCommand, DbType.String, "@code", productgroupingCriteria.mCode);
				if (!string.IsNullOrEmpty(productgroupingCriteria.mName)) Helpers.CreateParameter(dbCommand, DbType.String, "@name", productgroupingCriteria.mName);
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", productgroupingCriteria.mId);

				dbCommand.Connection.Open();
				dbCommand.ExecuteNonQuery();
				dbCommand.Connection.Close();

				return (int)dbCommand.Parameters["@record_count"].Value;
			}
		}


		///<summary>
		///Saves a productgrouping to the database
		///</summary>
		///<returns>The business base id if the record was saved, else -1</returns>
		///<exception cref="InvalidSaveOperationException">If the productgrouping is in an Invalid state, then an InvalidSaveOperationException is thrown with the validation errors</exception>
		public static int Save(ProductGrouping myProductGrouping)
		{
			// The entity is validated before a connection is made, so an invalid grouping never
			// reaches the database.
			if (!myProductGrouping.Validate())
			{
				throw(new InvalidSaveOperationException("Can't save a productgrouping in an Invalid state. Make sure that IsValid() returns true before you call Save()."));
			}

			int _rowCount = 0;

			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spProductGroupingInsertUpdateSingleItem";

				Helpers.CreateParameter(dbCommand, DbType.String, "@code", myProductGrouping.mCode);
				Helpers.CreateParameter(dbCommand, DbType.String, "@name", myProductGrouping.mName);
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@category_id", myProductGrouping.mCategoryId);
				Helpers.CreateParameter(dbCommand, DbType.Boolean, "@post", myProductGrouping.mPost);
				Helpers.SetSaveParameters(dbCommand, myProductGrouping);

				dbCommand.Connection.Open();
				int _intRowAffected = dbCommand.ExecuteNonQuery();

				// Zero rows means the update matched nothing, and this is reported as a
				// concurrency conflict.
				if(_intRowAffected ==0) { dbCommand.Connection.Close(); throw(new DBConcurrencyException("Can't update productgrouping as it has been updated by someone else")); }

				// The returned value is the id read after execution by Helpers.GetBusinessBaseId,
				// not a row count.
				_rowCount = Helpers.GetBusinessBaseId(dbCommand);

				dbCommand.Connection.Close();
			}

			return _rowCount;
		}

		///<summary>
		///Deletes a productgrouping from the database.
		///</summary>
		///<param name="id">The id of the productgrouping to be deleted</param>
		///<returns>True if the productgrouping was deleted</returns>
		public static bool Delete(int id)
		{
			int _rowCount = 0;

			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spProductGroupingDeleteSingleItem";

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
		/// The category name comes from the category_by_name column, which Save never sends, so it
		/// is filled on the database side. A NULL in it throws.
		/// </summary>
		private static ProductGrouping FillDataRecord(IDataRecord myDataRecord)
		{
			ProductGrouping myProductGrouping = new ProductGrouping();
			myProductGrouping.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
			myProductGrouping.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
			myProductGrouping.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
			myProductGrouping.mCategoryId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("category_id"));
			myProductGrouping.mCategoryName = myDataRecord.GetString(myDataRecord.GetOrdinal("category_by_name"));
			myProductGrouping.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
			myProductGrouping.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));

			return myProductGrouping;
		}
		#endregion
	}
}

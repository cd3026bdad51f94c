/*
 * Reads, counts, saves and deletes purchasing records through stored procedures, and each public
 * method opens and closes its own connection from AppConfiguration. GetList and
 * SelectCountForGetList send the same filter parameters to the same search procedure: one reads
 * rows, the other only the @record_count output. Their results stay consistent only while their
 * parameter sets match. FillDataRecord turns rows into entities, and Save checks the entity's
 * Validate result before touching the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using CalvaLin.BusinessEntities;
using CalvaLin.BusinessEntities.SearchCriteria;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
	/// <summary>
	/// Purchasing
	/// </summary>
	public class PurchasingDB
	{
		/// <summary>
		/// Get Purchasing
		/// </summary>
		/// <returns></returns>
		public static Purchasing GetItem(int purchasingId)
		{
			// Left null when no row matches the id, and only the first returned row is mapped.
			Purchasing purchasing = null;

			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spPurchasingSelectSingleItem";
                
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", purchasingId);

				dbCommand.Connection.Open();

				using(DbDataReader dataReader = dbCommand.ExecuteReader())
				{
					if(dataReader.Read())
					{
						purchasing = PurchasingDB.FillDataRecord(dataReader);
					}
					dataReader.Close();
				}
				dbCommand.Connection.Close();
			}
            
			return purchasing;
		}

		/// <summary>
		/// Get list of Purchasing
		/// </summary>
		/// <returns></returns>
		public static PurchasingCollection GetList(PurchasingCriteria purchasingCriteria)
		{
			// Begins empty, so no matches gives an empty collection rather than null.
			PurchasingCollection purchasingCollection = new PurchasingCollection();
            
			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spPurchasingSearchList";
                
				// Code and name are sent only when non-empty. A blank criterion leaves the
				// parameter off the command entirely rather than sending an empty string.
				if(!string.IsNullOrEmpty(purchasingCriteria.mCode))
				    Helpers.CreateParameter(dbCommand, DbType.String, "@code", purchasingCriteria.mCode);
				if(!string.IsNullOrEmpty(purchasingCriteria.mName))
				    Helpers.CreateParameter(dbCommand, DbType.String, "@name", purchasingCriteria.mName);

				// The id is always sent, whatever its value, unlike code and name.
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", purchasingCriteria.mId);

				dbCommand.Connection.Open();

				using(DbDataReader dataReader = dbCommand.ExecuteReader())
				{
					if(dataReader.HasRows)
					{
						purchasingCollection = new PurchasingCollection();
                        
						while(dataReader.Read())
						{
							purchasingCollection.Add(PurchasingDB.FillDataRecord(dataReader));
						}
						dataReader.Close();
					}
				}

				dbCommand.Connection.Close();
			}

			return purchasingCollection;
		}
        
		/// <summary>
		/// Get List Count of Purchasing
		/// </summary>
		/// <returns></returns>
		public static int SelectCountForGetList(PurchasingCriteria purchasingCriteria)
		{
			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spPurchasingSearchList";
				
				// The total comes back through this InputOutput parameter, seeded with 0, and is
				// read from the parameters collection after ExecuteNonQuery. No rows are read.
				DbParameter rCount = dbCommand.CreateParameter();
				rCount.DbType = DbType.Int32;
				rCount.Direction = ParameterDirection.InputOutput;
				rCount.ParameterName = "@record_count";
				rCount.Value = 0;
				dbCommand.Parameters.Add(rCount);
                
				if(!string.IsNullOrEmpty(purchasingCriteria.mCode))
				    Helpers.CreateParameter(dbCommand, DbType.String, "@code", purchasingCriteria.mCode);
				if(!string.IsNullOrEmpty(purchasingCriteria.mName))
				    Helpers.CreateParameter(dbCommand, DbType.String, "@name", purchasingCriteria.mName);

				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", purchasingCriteria.mId);

				dbCommand.Connection.Open();
				dbCommand.ExecuteNonQuery();
				dbCommand.Connection.Close();

				// The cast assumes the procedure has set @record_count to an integer.
				return (int)dbCommand.Parameters["@record_count"].Value;
			}
		}

		/// <summary>
		/// Save Purchasing
		/// </summary>
		/// <returns></returns>
		public static int Save(Purchasing myPurchasing)
		{
			if(!myPurchasing.Validate())
			{
				throw new InvalidSaveOperationException("Can't save a purchasing in an Invalid state. Make sure that IsValid() returns true before you call Save().");
			}
            
			int purchasingCount = 0;

			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spPurchasingInsertUpdateSingleItem";
                
				// Only code, name and post are sent as named entity fields here.
				// Helpers.SetSaveParameters then adds its own parameters for the entity.
				Helpers.CreateParameter(dbCommand, DbType.String, "@code", myPurchasing.mCode);
				Helpers.CreateParameter(dbCommand, DbType.String, "@name", myPurchasing.mName);
				Helpers.CreateParameter(dbCommand, DbType.Boolean, "@post", myPurchasing.mPost);

				Helpers.SetSaveParameters(dbCommand, myPurchasing);

				dbCommand.Connection.Open();

				int returnValue = dbCommand.ExecuteNonQuery();
				// No affected rows is read as a concurrent change, and the connection is closed
				// before DBConcurrencyException is thrown.
				if(returnValue == 0)
				{
					dbCommand.Connection.Close();
					throw new DBConcurrencyException("Can't update purchasing as it has been updated by someone else");
				}

				// The method returns what Helpers.GetBusinessBaseId reads from the executed
				// command, not the affected-row count.
				purchasingCount = Helpers.GetBusinessBaseId(dbCommand);

				dbCommand.Connection.Close();
			}

			return purchasingCount;
		}
        
		/// <summary>
		/// Delete Purchasing
		/// </summary>
		/// <returns></returns>
		public static bool Delete(int id)
		{
			int purchasingCount = 0;
            
			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spPurchasingDeleteSingleItem";
                
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", id);
                
				dbCommand.Connection.Open();

				purchasingCount = dbCommand.ExecuteNonQuery();
           
				dbCommand.Connection.Close();
			}

			// True only when the procedure reports at least one affected row.
			return purchasingCount > 0 ? true : false;
		}

		/// <summary>
		/// Fill a Purchasing entity from a datareader
		/// </summary>
		/// <returns></returns>
		private static Purchasing FillDataRecord(IDataRecord myDataRecord)
		{
			Purchasing purchasing = new Purchasing();
            
			// Columns are matched by name, so result-set order is free, but id, code, name, post
			// and disable must all be present.
			purchasing.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
			purchasing.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
			purchasing.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
			purchasing.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
			purchasing.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            
			return purchasing;
		}

	}
}

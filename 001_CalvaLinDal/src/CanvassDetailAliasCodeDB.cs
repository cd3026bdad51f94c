/*
 * Reads and writes alias code records through five stored procedures, using one ADO.NET command
 * per call. Each public method creates its command from AppConfiguration, adds parameters through
 * Helpers, opens the command's connection, runs the command and closes the connection before
 * returning. GetItem and GetList both map rows with FillDataRecord, so both procedures must return
 * the same named columns. SelectCountForGetList calls the same search procedure as GetList with
 * the same filters, but it reads a count back through an InputOutput parameter instead of reading
 * rows. Save validates the entity first, then runs one insert-or-update procedure and returns the
 * id read back from the command.
 */
using System;
using System.Data;
using System.Data.Common;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
	/// <include file='..\documentation.xml' path='documentation/class[@name="CanvassDetailAliasCodeDB"]/docs/*'/>
	public class CanvassDetailAliasCodeDB
	{
		/// <include file='..\documentation.xml' path='documentation/class[@name="CanvassDetailAliasCodeDB"]/docs[@name="GetItem"]/*'/>
		public static CanvassDetailAliasCode GetItem(int canvassdetailaliascodeId)
		{
			// Stays null when the procedure returns no row, so callers must check for null rather
			// than expect an exception.
			CanvassDetailAliasCode o = null;
			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spCanvassDetailAliasCodeSelectSingleItem";
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", canvassdetailaliascodeId);
				dbCommand.Connection.Open();
				using (IDataReader dataReader = dbCommand.ExecuteReader())
				{
					// Only the first row is mapped, and any further rows from the procedure are
					// ignored.
					if(dataReader.Read())
					{
						o = FillDataRecord(dataReader);
					}
					dataReader.Close();
				}
				dbCommand.Connection.Close();
			}
			return o;				
		}
		
		/// <include file='..\documentation.xml' path='documentation/class[@name="CanvassDetailAliasCodeDB"]/docs[@name="GetList"]/*'/>
		public static CanvassDetailAliasCodeCollection GetList(CanvassDetailAliasCodeCriteria canvassdetailaliascodeCriteria)
		{
			// Starting with an empty collection means a search with no matches returns an empty
			// collection, never null.
			CanvassDetailAliasCodeCollection col = new CanvassDetailAliasCodeCollection();
			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spCanvassDetailAliasCodeSearchList";
                // Alias code and description are sent only when non-empty, so a null or empty
                // filter leaves that parameter off the call entirely; @id is always sent, even
                // when it is zero.
                if (!string.IsNullOrEmpty(canvassdetailaliascodeCriteria.mAliascode)) Helpers.CreateParameter(dbCommand, DbType.String, "@aliasCode", canvassdetailaliascodeCriteria.mAliascode);
				if (!string.IsNullOrEmpty(canvassdetailaliascodeCriteria.mAliasdescription)) Helpers.CreateParameter(dbCommand, DbType.String, "@aliasDescription", canvassdetailaliascodeCriteria.mAliasdescription);
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", canvassdetailaliascodeCriteria.mId);
				dbCommand.Connection.Open();
				using(DbDataReader dataReader = dbCommand.ExecuteReader())
				{
				    if (dataReader.HasRows)
				    {
						col = new CanvassDetailAliasCodeCollection();
						while(dataReader.Read())
						{
							col.Add(FillDataRecord(dataReader));
						}
						dataReader.Close();
					}
				}
				dbCommand.Connection.Close();
			}
			return col;
		}
		
		/// <include file='..\documentation.xml' path='documentation/class[@name="CanvassDetailAliasCodeDB"]/docs[@name="SelectCountForGetList"]/*'/>
		public static int SelectCountForGetList(CanvassDetailAliasCodeCriteria canvassdetailaliascodeCriteria)
		{
			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
			    dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spCanvassDetailAliasCodeSearchList";
				// @record_count is added as InputOutput and seeded with 0; after ExecuteNonQuery
				// the value the procedure leaves in it is read back from the Parameters collection
				// by name.
				DbParameter outputParam = dbCommand.CreateParameter();
				outputParam.DbType = DbType.Int32;
				outputParam.Direction = ParameterDirection.InputOutput;
				outputParam.ParameterName = "@record_count";
				outputParam.Value = 0;
				dbCommand.Parameters.Add(outputParam);
                if (!string.IsNullOrEmpty(canvassdetailaliascodeCriteria.mAliascode)) Helpers.CreateParameter(dbCommand, DbType.String, "@aliasCode", canvassdetailaliascodeCriteria.mAliascode);
				if (!string.IsNullOrEmpty(canvassdetailaliascodeCriteria.mAliasdescription)) Helpers.CreateParameter(dbCommand, DbType.String, "@aliasDescription", canvassdetailaliascodeCriteria.mAliasdescription);
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", canvassdetailaliascodeCriteria.mId);
				dbCommand.Connection.Open();
				dbCommand.ExecuteNonQuery();
				dbCommand.Connection.Close();
				// The cast throws InvalidCastException if the value read back is DBNull or not an
				// Int32.
				return (int)dbCommand.Parameters["@record_count"].Value;
			}
		}
		
		/// <include file='..\documentation.xml' path='documentation/class[@name="CanvassDetailAliasCodeDB"]/docs[@name="Save"]/*'/>
		public static int Save(CanvassDetailAliasCode myCanvassDetailAliasCode)
		{
			// Validation runs before any database work, so an invalid entity throws
			// InvalidSaveOperationException and nothing is sent.
			if (!myCanvassDetailAliasCode.Validate())
			{
				throw new InvalidSaveOperationException
					("Can't save a canvassdetailaliascode in an Invalid state. Make sure that IsValid() returns true before you call Save().");
													
			}
			int mNewId = 0;
			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spCanvassDetailAliasCodeInsertUpdateSingleItem";
                Helpers.CreateParameter(dbCommand, DbType.String, "@aliasCode", myCanvassDetailAliasCode.mAliascode);				
                Helpers.CreateParameter(dbCommand, DbType.String, "@aliasDescription", myCanvassDetailAliasCode.mAliasdescription);				
                // The disable flag that FillDataRecord reads is not among the fields this save
                // sends from the entity.
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@canvass_id", myCanvassDetailAliasCode.mCanvassId);				
				Helpers.SetSaveParameters(dbCommand, myCanvassDetailAliasCode);
				dbCommand.Connection.Open();
				// ExecuteNonQuery returns the number of rows affected; zero is treated as a lost
				// concurrent update, so the connection is closed and DBConcurrencyException is
				// thrown.
				int result = dbCommand.ExecuteNonQuery();
				if(result == 0)
				{
					dbCommand.Connection.Close();
					throw new DBConcurrencyException("Can't update canvassdetailaliascode as it has been updated by someone else");
				}
				// Helpers.GetBusinessBaseId reads the returned id from the executed command, so it
				// must stay after ExecuteNonQuery.
				mNewId = Helpers.GetBusinessBaseId(dbCommand);
				dbCommand.Connection.Close();
			}
			return mNewId;
		}
		
		/// <include file='..\documentation.xml' path='documentation/class[@name="CanvassDetailAliasCodeDB"]/docs[@name="Delete"]/*'/>
		public static bool Delete(int id)
		{
			int result = 0;
			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spCanvassDetailAliasCodeDeleteSingleItem";
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", id);			
				dbCommand.Connection.Open();
				result = dbCommand.ExecuteNonQuery();
				dbCommand.Connection.Close();
				
			}
			// True when the procedure reports at least one affected row; an id that matches
			// nothing yields false rather than an exception.
			return (result > 0);
		}
		
		/// <summary>
		/// Maps one row by column name. GetOrdinal throws if a column is missing and the typed
		/// getters throw on DBNull, so the procedures must return every column here as a non-null
		/// value.
		/// </summary>
		private static CanvassDetailAliasCode FillDataRecord(IDataRecord myDataRecord)
		{
			CanvassDetailAliasCode myCanvassDetailAliasCode = new CanvassDetailAliasCode();
			myCanvassDetailAliasCode.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
			myCanvassDetailAliasCode.mAliascode = myDataRecord.GetString(myDataRecord.GetOrdinal("aliasCode"));
			myCanvassDetailAliasCode.mAliasdescription = myDataRecord.GetString(myDataRecord.GetOrdinal("aliasDescription"));
			myCanvassDetailAliasCode.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
			myCanvassDetailAliasCode.mCanvassId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("canvass_id"));
			return myCanvassDetailAliasCode;
		}	
		
	}
}

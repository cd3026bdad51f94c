/*
 * Reads and writes supplier price entries attached to canvass line items through stored
 * procedures. GetItem and GetList map rows with FillDataRecord. SelectCountForGetList runs the
 * same search procedure with the same two filters but returns only the count written to an
 * InputOutput parameter. Save validates the entry, sends its price, quantity, currency, unit,
 * remarks and selection flag to an insert-or-update procedure, and returns the id read back from
 * the command. Several mapped fields, such as supplier_name, product_name, currency_name and
 * amount, are only read and never sent on save.
 */
using System;
using System.Data;
using System.Data.Common;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
	/// <include file='..\documentation.xml' path='documentation/class[@name="CanvassDetailSupplierDB"]/docs/*'/>
	public class CanvassDetailSupplierDB
	{
		/// <include file='..\documentation.xml' path='documentation/class[@name="CanvassDetailSupplierDB"]/docs[@name="GetItem"]/*'/>
		public static CanvassDetailSupplier GetItem(int canvassdetailsupplierId)
		{
			// Null means no row matched the id, and only the first row returned is mapped.
			CanvassDetailSupplier o = null;
			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spCanvassDetailSupplierSelectSingleItem";
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", canvassdetailsupplierId);
				dbCommand.Connection.Open();
				using (IDataReader dataReader = dbCommand.ExecuteReader())
				{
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
		
		/// <include file='..\documentation.xml' path='documentation/class[@name="CanvassDetailSupplierDB"]/docs[@name="GetList"]/*'/>
		public static CanvassDetailSupplierCollection GetList(CanvassDetailSupplierCriteria canvassdetailsupplierCriteria)
		{
			// With no matching rows this empty collection is returned, so callers never receive
			// null from a search.
			CanvassDetailSupplierCollection col = new CanvassDetailSupplierCollection();
			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spCanvassDetailSupplierSearchList";
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@canvass_id", canvassdetailsupplierCriteria.mCanvassId);
				// Both canvass id and canvass detail id are always sent, even when zero; how a
				// zero filter is treated is up to the procedure.
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@canvass_detail_id", canvassdetailsupplierCriteria.mCanvassDetailId);
				dbCommand.Connection.Open();
				using(DbDataReader dataReader = dbCommand.ExecuteReader())
				{
				    if (dataReader.HasRows)
				    {
						col = new CanvassDetailSupplierCollection();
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
		
		/// <include file='..\documentation.xml' path='documentation/class[@name="CanvassDetailSupplierDB"]/docs[@name="SelectCountForGetList"]/*'/>
		public static int SelectCountForGetList(CanvassDetailSupplierCriteria canvassdetailsupplierCriteria)
		{
			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
			    dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spCanvassDetailSupplierSearchList";
				// The count parameter is InputOutput and seeded with 0; its value after
				// ExecuteNonQuery is the result, and the int cast throws if it comes back as
				// DBNull or as another type.
				DbParameter outputParam = dbCommand.CreateParameter();
				outputParam.DbType = DbType.Int32;
				outputParam.Direction = ParameterDirection.InputOutput;
				outputParam.ParameterName = "@record_count";
				outputParam.Value = 0;
				dbCommand.Parameters.Add(outputParam);
				// These filters must match those in GetList so the count describes the same
				// search.
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@canvass_id", canvassdetailsupplierCriteria.mCanvassId);
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@canvass_detail_id", canvassdetailsupplierCriteria.mCanvassDetailId);
				dbCommand.Connection.Open();
				dbCommand.ExecuteNonQuery();
				dbCommand.Connection.Close();
				return (int)dbCommand.Parameters["@record_count"].Value;
			}
		}
		
		/// <include file='..\documentation.xml' path='documentation/class[@name="CanvassDetailSupplierDB"]/docs[@name="Save"]/*'/>
		public static int Save(CanvassDetailSupplier myCanvassDetailSupplier)
		{
			// An invalid entity throws InvalidSaveOperationException before any command is
			// created.
			if (!myCanvassDetailSupplier.Validate())
			{
				throw new InvalidSaveOperationException
					("Can't save a canvassdetailsupplier in an Invalid state. Make sure that IsValid() returns true before you call Save().");
													
			}
			int mNewId = 0;
			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spCanvassDetailSupplierInsertUpdateSingleItem";
                // Only the canvass detail id links the record to its parent here; no canvass id or
                // product id is sent, although FillDataRecord reads product_id back.
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@canvass_detail_id", myCanvassDetailSupplier.mCanvassDetailId);				
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@supplier_id", myCanvassDetailSupplier.mSupplierId);				
                // Price and supplier quantity both travel as Decimal, which matches the GetDecimal
                // reads of price and supplier_quantity.
                Helpers.CreateParameter(dbCommand, DbType.Decimal, "@price", myCanvassDetailSupplier.mPrice);				
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@currency_id", myCanvassDetailSupplier.mCurrencyId);				
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@unit_id", myCanvassDetailSupplier.mUnitId);				
				// Null remarks are passed as an empty string, as the line item save does.
				Helpers.CreateParameter(dbCommand, DbType.String, "@remarks", myCanvassDetailSupplier.mRemarks ?? string.Empty);				
				Helpers.CreateParameter(dbCommand, DbType.Decimal, "@supplier_quantity", myCanvassDetailSupplier.mSupplierQuantity);				
				// The selection flag is sent as Boolean and read back from supplier_selected with
				// GetBoolean.
				Helpers.CreateParameter(dbCommand, DbType.Boolean, "@supplier_selected", myCanvassDetailSupplier.mSupplierSelected);				
				Helpers.SetSaveParameters(dbCommand, myCanvassDetailSupplier);
				dbCommand.Connection.Open();
				// A zero row count means the update matched nothing, so the connection is closed
				// and DBConcurrencyException is thrown.
				int result = dbCommand.ExecuteNonQuery();
				if(result == 0)
				{
					dbCommand.Connection.Close();
					throw new DBConcurrencyException("Can't update canvassdetailsupplier as it has been updated by someone else");
				}
				// Helpers.GetBusinessBaseId reads the id from the executed command, so it has to
				// follow ExecuteNonQuery.
				mNewId = Helpers.GetBusinessBaseId(dbCommand);
				dbCommand.Connection.Close();
			}
			return mNewId;
		}
		
		/// <include file='..\documentation.xml' path='documentation/class[@name="CanvassDetailSupplierDB"]/docs[@name="Delete"]/*'/>
		public static bool Delete(int id)
		{
			int result = 0;
			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spCanvassDetailSupplierDeleteSingleItem";
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", id);			
				dbCommand.Connection.Open();
				result = dbCommand.ExecuteNonQuery();
				dbCommand.Connection.Close();
				
			}
			// Returns false when no row was removed; a missing id does not throw.
			return (result > 0);
		}
		
		/// <summary>
		/// Maps one row by column name, filling joined display fields such as supplier_name,
		/// currency_name and product_name plus the amount column. A missing column or a DBNull
		/// value in any of them makes the typed read throw.
		/// </summary>
		private static CanvassDetailSupplier FillDataRecord(IDataRecord myDataRecord)
		{
			CanvassDetailSupplier myCanvassDetailSupplier = new CanvassDetailSupplier();
			myCanvassDetailSupplier.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
			myCanvassDetailSupplier.mCanvassDetailId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("canvass_detail_id"));
			myCanvassDetailSupplier.mSupplierName = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier_name"));
			myCanvassDetailSupplier.mSupplierId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("supplier_id"));
			myCanvassDetailSupplier.mPrice = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("price"));
			myCanvassDetailSupplier.mCurrencyName = myDataRecord.GetString(myDataRecord.GetOrdinal("currency_name"));
			myCanvassDetailSupplier.mCurrencyId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("currency_id"));
			myCanvassDetailSupplier.mUnitId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("unit_id"));
			myCanvassDetailSupplier.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
			myCanvassDetailSupplier.mSupplierSelected = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("supplier_selected"));
			myCanvassDetailSupplier.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_id"));
			myCanvassDetailSupplier.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name"));
			myCanvassDetailSupplier.mSupplierQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("supplier_quantity"));
			myCanvassDetailSupplier.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount"));
			return myCanvassDetailSupplier;
		}	
		
	}
}

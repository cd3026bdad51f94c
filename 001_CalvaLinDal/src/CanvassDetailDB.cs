/*
 * Reads and writes canvass line items through stored procedures, with two read paths that return
 * different column sets. GetItem, GetList and SelectCountForGetList use the plain procedures and
 * map rows with FillDataRecord. GetItemBrowse and GetListBrowse use the browse procedures and map
 * rows with FillDataRecordBrowse, which adds price, supplier and related number fields. Each
 * mapper must be paired with its own procedures, because both mappers look columns up by name.
 * Save validates the line item, sends its fields to one insert-or-update procedure and returns the
 * id read back, while Delete reports whether any row was removed.
 */
using System;
using System.Data;
using System.Data.Common;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
	/// <include file='..\documentation.xml' path='documentation/class[@name="CanvassDetailDB"]/docs/*'/>
	public class CanvassDetailDB
	{
		/// <include file='..\documentation.xml' path='documentation/class[@name="CanvassDetailDB"]/docs[@name="GetItem"]/*'/>
		public static CanvassDetail GetItem(int canvassdetailId)
		{
			// Null is returned when the id matches no row, and only the first row is mapped.
			CanvassDetail o = null;
			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spCanvassDetailSelectSingleItem";
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", canvassdetailId);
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
		
		/// <include file='..\documentation.xml' path='documentation/class[@name="CanvassDetailDB"]/docs[@name="GetList"]/*'/>
		public static CanvassDetailCollection GetList(CanvassDetailCriteria canvassdetailCriteria)
		{
			// A search that returns no rows leaves this empty collection as the result, so callers
			// get an empty list rather than null.
			CanvassDetailCollection col = new CanvassDetailCollection();
			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spCanvassDetailSearchList";
				// Items are filtered only by canvass id, which is always sent even when it is
				// zero.
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@canvass_id", canvassdetailCriteria.mCanvassId);
				dbCommand.Connection.Open();
				using(DbDataReader dataReader = dbCommand.ExecuteReader())
				{
				    if (dataReader.HasRows)
				    {
						col = new CanvassDetailCollection();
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
		
		/// <include file='..\documentation.xml' path='documentation/class[@name="CanvassDetailDB"]/docs[@name="GetItemBrowse"]/*'/>
		public static CanvassDetail GetItemBrowse(int canvassdetailId)
		{
			// Follows the same single-row pattern as GetItem, but calls the browse procedure and
			// uses the browse mapper, so the result carries supplier and price fields instead of
			// rsm_detail_ref_id.
			CanvassDetail o = null;
			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spCanvassDetailBrowseSelectSingleItem";
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", canvassdetailId);
				dbCommand.Connection.Open();
				using (IDataReader dataReader = dbCommand.ExecuteReader())
				{
					if(dataReader.Read())
					{
						o = FillDataRecordBrowse(dataReader);
					}
					dataReader.Close();
				}
				dbCommand.Connection.Close();
			}
			return o;				
		}
		
		/// <include file='..\documentation.xml' path='documentation/class[@name="CanvassDetailDB"]/docs[@name="GetListBrowse"]/*'/>
		public static CanvassDetailCollection GetListBrowse(CanvassDetailCriteria canvassdetailCriteria)
		{
			CanvassDetailCollection col = new CanvassDetailCollection();
			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spCanvassDetailBrowseSearchList";
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@canvass_id", canvassdetailCriteria.mCanvassId);
				// The browse search also sends the @for_pr flag from the criteria, which the plain
				// search does not send; what the flag does is decided inside the procedure.
				Helpers.CreateParameter(dbCommand, DbType.Boolean, "@for_pr", canvassdetailCriteria.mForPr);
				dbCommand.Connection.Open();
				using(DbDataReader dataReader = dbCommand.ExecuteReader())
				{
				    if (dataReader.HasRows)
				    {
						col = new CanvassDetailCollection();
						while(dataReader.Read())
						{
							// Rows here must carry the browse columns, such as unit_price and
							// supplier_id, because FillDataRecordBrowse reads them by name.
							col.Add(FillDataRecordBrowse(dataReader));
						}
						dataReader.Close();
					}
				}
				dbCommand.Connection.Close();
			}
			return col;
		}
		
		/// <include file='..\documentation.xml' path='documentation/class[@name="CanvassDetailDB"]/docs[@name="SelectCountForGetList"]/*'/>
		public static int SelectCountForGetList(CanvassDetailCriteria canvassdetailCriteria)
		{
			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
			    dbCommand.CommandType = CommandType.StoredProcedure;
				// The count calls the plain search procedure with the same canvass filter as
				// GetList, not the browse procedure, and it sends no @for_pr flag.
				dbCommand.CommandText = "syBa_spCanvassDetailSearchList";
				DbParameter outputParam = dbCommand.CreateParameter();
				outputParam.DbType = DbType.Int32;
				outputParam.Direction = ParameterDirection.InputOutput;
				outputParam.ParameterName = "@record_count";
				// The InputOutput parameter is seeded with 0 and read back after ExecuteNonQuery;
				// the cast on return throws if the value left there is DBNull or not an Int32.
				outputParam.Value = 0;
				dbCommand.Parameters.Add(outputParam);
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@canvass_id", canvassdetailCriteria.mCanvassId);
				dbCommand.Connection.Open();
				dbCommand.ExecuteNonQuery();
				dbCommand.Connection.Close();
				return (int)dbCommand.Parameters["@record_count"].Value;
			}
		}
		
		/// <include file='..\documentation.xml' path='documentation/class[@name="CanvassDetailDB"]/docs[@name="Save"]/*'/>
		public static int Save(CanvassDetail myCanvassDetail)
		{
			// An invalid line item throws InvalidSaveOperationException before any command is
			// created.
			if (!myCanvassDetail.Validate())
			{
				throw new InvalidSaveOperationException
					("Can't save a canvassdetail in an Invalid state. Make sure that IsValid() returns true before you call Save().");
													
			}
			int mNewId = 0;
			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spCanvassDetailInsertUpdateSingleItem";
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@canvass_id", myCanvassDetail.mCanvassId);				
				// FillDataRecord reads rsm_detail_ref_id back into mCanvassDetailRSMId, but
				// FillDataRecordBrowse does not.
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@rsm_detail_ref_id", myCanvassDetail.mCanvassDetailRSMId);				
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@product_id", myCanvassDetail.mProductId);				
                // Quantity is sent as Decimal, which matches the GetDecimal read in both mappers.
                Helpers.CreateParameter(dbCommand, DbType.Decimal, "@quantity", myCanvassDetail.mQuantity);				
                Helpers.CreateParameter(dbCommand, DbType.String, "@product_name", myCanvassDetail.mProductName);				
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@unit_id", myCanvassDetail.mUnitId);				
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@currency_id", myCanvassDetail.mCurrencyId);				
                // Null and empty remarks are both sent as string.Empty, so a null never reaches
                // the procedure through @remarks.
                Helpers.CreateParameter(dbCommand, DbType.String, "@remarks", string.IsNullOrEmpty(myCanvassDetail.mRemarks)?string.Empty:myCanvassDetail.mRemarks);				
				Helpers.SetSaveParameters(dbCommand, myCanvassDetail);
				dbCommand.Connection.Open();
				// Zero rows affected is reported as a concurrent change: the connection is closed
				// and DBConcurrencyException is thrown, so no id is returned.
				int result = dbCommand.ExecuteNonQuery();
				if(result == 0)
				{
					dbCommand.Connection.Close();
					throw new DBConcurrencyException("Can't update canvassdetail as it has been updated by someone else");
				}
				// The id comes from Helpers.GetBusinessBaseId reading the executed command, so
				// this call must stay after ExecuteNonQuery.
				mNewId = Helpers.GetBusinessBaseId(dbCommand);
				dbCommand.Connection.Close();
			}
			return mNewId;
		}
		
		/// <include file='..\documentation.xml' path='documentation/class[@name="CanvassDetailDB"]/docs[@name="Delete"]/*'/>
		public static bool Delete(int id)
		{
			int result = 0;
			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spCanvassDetailDeleteSingleItem";
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", id);			
				dbCommand.Connection.Open();
				result = dbCommand.ExecuteNonQuery();
				dbCommand.Connection.Close();
				
			}
			// Returns false when no row matched the id; nothing is thrown for a missing row.
			return (result > 0);
		}
		
		/// <summary>
		/// Maps rows from the plain procedures, including header fields such as canvass_no,
		/// date_prepared and prepared_by_name alongside the line fields. A missing column makes
		/// GetOrdinal throw, and a DBNull value makes the typed getter throw.
		/// </summary>
		private static CanvassDetail FillDataRecord(IDataRecord myDataRecord)
		{
			CanvassDetail myCanvassDetail = new CanvassDetail();
			myCanvassDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
			myCanvassDetail.mCanvassId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("canvass_id"));
			myCanvassDetail.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name"));
			myCanvassDetail.mProductCode = myDataRecord.GetString(myDataRecord.GetOrdinal("product_code"));
            myCanvassDetail.mCanvassDetailRSMId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("rsm_detail_ref_id"));
			myCanvassDetail.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_id"));
			myCanvassDetail.mQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("quantity"));
			myCanvassDetail.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
			myCanvassDetail.mUnitId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("unit_id"));
			myCanvassDetail.mUnitName = myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));
			myCanvassDetail.mCurrencyId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("currency_id"));
			myCanvassDetail.mCurrencyCode = myDataRecord.GetString(myDataRecord.GetOrdinal("currency_code"));
			myCanvassDetail.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date_prepared"));
			myCanvassDetail.mDateNeeded = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date_needed"));
			myCanvassDetail.mPreparedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("prepared_by_name"));
            myCanvassDetail.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("canvass_no"));
			return myCanvassDetail;
		}	
		
		/// <summary>
		/// Maps rows from the browse procedures. Compared with FillDataRecord, it adds rsmnumber,
		/// unit_price, supplier_id, supplier_name, pr_no and canvass_detail_supplier_id and skips
		/// rsm_detail_ref_id, so the same entity type gets a different set of fields depending on
		/// the read path.
		/// </summary>
		private static CanvassDetail FillDataRecordBrowse(IDataRecord myDataRecord)
		{
			CanvassDetail myCanvassDetail = new CanvassDetail();
			myCanvassDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
			myCanvassDetail.mCanvassId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("canvass_id"));
			myCanvassDetail.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name"));
			myCanvassDetail.mProductCode = myDataRecord.GetString(myDataRecord.GetOrdinal("product_code"));
			myCanvassDetail.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_id"));
			myCanvassDetail.mQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("quantity"));
			myCanvassDetail.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
			myCanvassDetail.mUnitId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("unit_id"));
			myCanvassDetail.mUnitName = myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));
			myCanvassDetail.mCurrencyId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("currency_id"));
			myCanvassDetail.mRSMNo = myDataRecord.GetString(myDataRecord.GetOrdinal("rsmnumber"));
            myCanvassDetail.mUnitPrice = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("unit_price"));
			myCanvassDetail.mCurrencyCode = myDataRecord.GetString(myDataRecord.GetOrdinal("currency_code"));
			myCanvassDetail.mSupplierId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("supplier_id"));
			myCanvassDetail.mSupplierIdName = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier_name"));
		    myCanvassDetail.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date_prepared"));
		    myCanvassDetail.mDateNeeded = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date_needed"));
			myCanvassDetail.mPreparedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("prepared_by_name"));
            myCanvassDetail.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("canvass_no"));
            myCanvassDetail.mPurchaseRequestNo = myDataRecord.GetString(myDataRecord.GetOrdinal("pr_no"));
            myCanvassDetail.mCanvassDetailSupplierId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("canvass_detail_supplier_id"));
			return myCanvassDetail;
		}	
		
	}
}

/*
 * Reads and writes purchase request detail rows through stored procedures and maps each result row
 * onto a PurchaseRequestDetail. Every public method gets a fresh command from
 * AppConfiguration.CreateCommand, adds parameters with Helpers.CreateParameter, and opens and
 * closes the command's connection within that one call, so the methods share no state and can be
 * called in any order. Results come back through a data reader and pass through one of two private
 * mappers. FillDataRecord handles the normal detail procedures, and
 * FillPurchaseRequestDetailRSMDataRecord handles the RSM browse procedures, which return a
 * different column set. Save validates the entity first and reports a zero-row write as a
 * concurrency conflict. SelectCountForGetList reuses the search procedure and reads a count back
 * through an output parameter.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
	/// <summary>
	/// Dal class for PurchaseRequestDetail
	/// </summary>
	public class PurchaseRequestDetailDB
	{
		#region GetItem 

        /// <summary>
        /// gets a PurchaseRequestDetail instance
        /// </summary>
        /// <param name="purchaserequestdetailId">int</param>
        /// <returns>PurchaseRequestDetail</returns>
		public static PurchaseRequestDetail GetItem(int purchaserequestdetailId)
		{
			// Stays null when the procedure returns no row, so callers get null for an unknown id
			// rather than an exception.
			PurchaseRequestDetail purchaserequestdetail = null;
 
			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spPurchaseRequestDetailSelectSingleItem";
 
				Helpers.CreateParameter(dbCommand, DbType.Int32,	"@id",	purchaserequestdetailId);
 
				// The connection comes attached to the command from AppConfiguration.CreateCommand
				// and is opened here for this call only.
				dbCommand.Connection.Open();
 
				using (DbDataReader dbReader =  dbCommand.ExecuteReader())
				{
					// Only the first row is mapped; any further rows the procedure returns are
					// ignored.
					if(dbReader.Read())
					{
						purchaserequestdetail = FillDataRecord(dbReader);
					}
					dbReader.Close();
				}
                dbCommand.Connection.Close();
			}
			return purchaserequestdetail ;
		}
		#endregion

		#region GetList
		/// <summary>
		/// Gets a List of PurchaseRequestDetail
		/// </summary>
        /// <param name="purchaserequestdetailCriteria">PurchaseRequestDetailCriteria</param>
		/// <returns>PurchaseRequestDetailCollection</returns>
		public static PurchaseRequestDetailCollection GetList(PurchaseRequestDetailCriteria purchaserequestdetailCriteria)
		{
			// Starts as an empty collection, so a search with no matches returns an empty
			// collection, never null.
			PurchaseRequestDetailCollection purchaserequestdetailCollection = new PurchaseRequestDetailCollection();
 
			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spPurchaseRequestDetailSearchList";
				// All three criteria values are sent as they are, zero included; no value is
				// turned into NULL here, unlike the RSM search below.
				Helpers.CreateParameter(dbCommand, DbType.Int32,	"@purchase_request_id",	purchaserequestdetailCriteria.mPurchaseRequestId);
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@canvass_detail_id", purchaserequestdetailCriteria.mCanvassDetailId);
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", purchaserequestdetailCriteria.mId);

				dbCommand.Connection.Open();
 
				using (DbDataReader dbReader =  dbCommand.ExecuteReader())
				{
					if (dbReader.HasRows)
					{
						// Replacing the collection here gives the same empty starting point as the
						// initial one; rows are then appended in the order the reader yields them.
						purchaserequestdetailCollection = new PurchaseRequestDetailCollection();
 
						while (dbReader.Read())
						{
							purchaserequestdetailCollection.Add(FillDataRecord(dbReader));
						}
 
						dbReader.Close();
					}
				}
                dbCommand.Connection.Close();
			}

			return purchaserequestdetailCollection ;
		}
		#endregion

        public static int SelectCountForGetList(PurchaseRequestDetailCriteria purchaserequestdetailCriteria)
        {
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spPurchaseRequestDetailSearchList";
                DbParameter dbParam_count = dbCommand.CreateParameter();
                dbParam_count.DbType = DbType.Int32;
                // InputOutput with a starting value of 0, so the parameter is both sent to the
                // procedure and read back after execution.
                dbParam_count.Direction = ParameterDirection.InputOutput;
                dbParam_count.ParameterName = "@record_count";
                dbParam_count.Value = 0;
                dbCommand.Parameters.Add(dbParam_count);
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@purchase_request_id", purchaserequestdetailCriteria.mPurchaseRequestId);
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@canvass_detail_id", purchaserequestdetailCriteria.mCanvassDetailId);
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", purchaserequestdetailCriteria.mId);

                dbCommand.Connection.Open();
                // ExecuteNonQuery discards any rows the procedure selects; only the output
                // parameter is used.
                dbCommand.ExecuteNonQuery();
                dbCommand.Connection.Close();

                // The value is read from the parameter collection after execution; the unboxing
                // cast to int throws if the procedure leaves it as NULL or returns another type.
                return (int)dbCommand.Parameters["@record_count"].Value;
            }
        }

        #region PurchaseRequestDetailRSM
        /// <summary>
        /// Loads one row by id from the RSM browse procedure and maps it with
        /// FillPurchaseRequestDetailRSMDataRecord. The returned object therefore carries the RSM
        /// fields, such as RSM number, requester, department and warehouse, and not the closing or
        /// canvass fields that GetItem fills.
        /// </summary>
        public static PurchaseRequestDetail GetItemPurchaseRequestDetailRSM(int canvassdetailrsmId)
        {
            PurchaseRequestDetail purchaserequestdetailRSM = null;

            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spApiPurchaseRequestDetailFromRSMBrowseSelectSingleItem";

                Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", canvassdetailrsmId);

                dbCommand.Connection.Open();

                using (DbDataReader dbReader = dbCommand.ExecuteReader())
                {
                    if (dbReader.Read())
                    {
                        purchaserequestdetailRSM = FillPurchaseRequestDetailRSMDataRecord(dbReader);
                    }
                    dbReader.Close();
                }
                dbCommand.Connection.Close();
            }
            return purchaserequestdetailRSM;
        }

        /// <summary>
        /// Browses RSM rows by date range. Both dates are always sent as given, whereas
        /// QuotationDB.GetList leaves unset dates off the command.
        /// </summary>
        public static PurchaseRequestDetailCollection GetPurchaseRequestDetailRSMData(PurchaseRequestDetailCriteria criteria)
        {
            PurchaseRequestDetailCollection PurchaseRequestDetailCollection = new PurchaseRequestDetailCollection();

            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spApiPurchaseRequestDetailFromRSMBrowseSearchList";

                Helpers.CreateParameter(dbCommand, DbType.DateTime, "@start_date", criteria.mStartDate);
                Helpers.CreateParameter(dbCommand, DbType.DateTime, "@end_date", criteria.mEndDate);
                // An id of 0 is sent as NULL; for example, an mPurchaseRequestDetailRSMId of 0
                // passes NULL, while 25 passes 25. The (object) cast is needed because int and
                // DBNull have no common type for the conditional.
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", criteria.mPurchaseRequestDetailRSMId == 0 ? (object)DBNull.Value : criteria.mPurchaseRequestDetailRSMId);

                dbCommand.Connection.Open();

                using (DbDataReader dbReader = dbCommand.ExecuteReader())
                {
                    if (dbReader.HasRows)
                    {
                        PurchaseRequestDetailCollection = new PurchaseRequestDetailCollection();

                        while (dbReader.Read())
                        {
                            PurchaseRequestDetailCollection.Add(FillPurchaseRequestDetailRSMDataRecord(dbReader));
                        }

                        dbReader.Close();
                    }
                }
                dbCommand.Connection.Close();
            }

            return PurchaseRequestDetailCollection;
        }
        #endregion

        #region Save 
		/// <summary>
		/// Saves a single instance if PurchaseRequestDetail
		/// </summary>
		/// <param name="myPurchaseRequestDetail">PurchaseRequestDetail</param>
		/// <returns>int</returns>		
		public static int Save(PurchaseRequestDetail myPurchaseRequestDetail)
		{					
			// Validation runs before any command is built, so an invalid entity never reaches the
			// database.
			if (!myPurchaseRequestDetail.Validate())
			{
				throw new InvalidSaveOperationException("Can't save a purchaserequestdetail in an Invalid state. Make sure that IsValid() returns true before you call Save().");
			}

			int purchaserequestdetailId = 0;

			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				// Insert and update go through this one procedure; the save values shared by all
				// entities are added after the detail-specific ones by Helpers.SetSaveParameters.
				dbCommand.CommandText = "syBa_spPurchaseRequestDetailInsertUpdateSingleItem";

				Helpers.CreateParameter(dbCommand, DbType.Int32,		"@purchase_request_id",	myPurchaseRequestDetail.mPurchaseRequestId);
				Helpers.CreateParameter(dbCommand, DbType.Int32,		"@canvass_detail_supplier_id", myPurchaseRequestDetail.mCanvassDetailSupplierId);
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@product_id", myPurchaseRequestDetail.mProductId);
                Helpers.CreateParameter(dbCommand, DbType.Decimal, "@quantity", myPurchaseRequestDetail.mQuantity);
                Helpers.CreateParameter(dbCommand, DbType.String, "@remarks", myPurchaseRequestDetail.mRemarks);
                Helpers.CreateParameter(dbCommand, DbType.Boolean, "@is_close", myPurchaseRequestDetail.mIsClose);
                // A null closer name becomes DBNull.Value so the procedure receives an explicit
                // SQL NULL for the parameter.
                Helpers.CreateParameter(dbCommand, DbType.String, "@closed_by", myPurchaseRequestDetail.mClosedBy ?? (object)DBNull.Value);
                // Dates outside the range SQL Server's datetime type can hold are sent as NULL; an
                // unset mClosedDate of DateTime.MinValue lies below SqlDateTime.MinValue and
                // therefore becomes NULL, while a real closing date passes through unchanged.
                Helpers.CreateParameter(dbCommand, DbType.DateTime, "@closed_date", myPurchaseRequestDetail.mClosedDate >= SqlDateTime.MinValue.Value && myPurchaseRequestDetail.mClosedDate <= SqlDateTime.MaxValue.Value ? (object)myPurchaseRequestDetail.mClosedDate : DBNull.Value);
                Helpers.CreateParameter(dbCommand, DbType.String, "@closed_remarks", myPurchaseRequestDetail.mClosedRemarks ?? (object)DBNull.Value);
                // Unlike the closing fields, the RSM reference id is sent as a plain int, so an
                // unset value goes in as 0, not NULL.
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@rsm_detail_ref_id", myPurchaseRequestDetail.mRsmDetailRefId);

                Helpers.CreateParameter(dbCommand, DbType.Int32, "@unit_id", myPurchaseRequestDetail.mUnitId);
                Helpers.CreateParameter(dbCommand, DbType.String, "@product_name", myPurchaseRequestDetail.mProductName);
                // Takes the whole entity rather than single fields and adds the common save
                // parameters to the same command.
                Helpers.SetSaveParameters(dbCommand, myPurchaseRequestDetail);				

				dbCommand.Connection.Open();
				// The affected-row count decides the outcome: zero rows means the write did not
				// happen.
				int result = dbCommand.ExecuteNonQuery();

				// A zero count is treated as a lost update. The connection is closed explicitly
				// before DBConcurrencyException leaves the using block, and no id is returned.
				if (result == 0)
				{
					dbCommand.Connection.Close();
					throw new DBConcurrencyException("Can't update purchaserequestdetail as it has been updated by someone else");
				}
                // Runs after ExecuteNonQuery, so the helper sees the command in its executed
                // state; its result is the id Save returns.
                purchaserequestdetailId = Helpers.GetBusinessBaseId(dbCommand);
				dbCommand.Connection.Close();
			}
			return purchaserequestdetailId;			
		}		
		#endregion

		#region Delete
		/// <summary>
		/// Deletes a record from the database by Id
		/// </summary>
		/// <param name="id">int</param>
		/// <returns>bool</returns>
		public static bool Delete(int id)
		{
			int result = 0;

			using (DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
				dbCommand.CommandText = "syBa_spPurchaseRequestDetailDeleteSingleItem";
 
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", id );				
 
				dbCommand.Connection.Open();
				result = dbCommand.ExecuteNonQuery();
				dbCommand.Connection.Close();
			}
			// True only when the procedure reports at least one affected row; an id that matches
			// nothing yields 0 and therefore false.
			return result > 0;
		}		
		#endregion

		#region Private Methods
		
		/// <summary>
        /// Creates a PurchaseRequestDetail object from a DataRecord
		/// </summary>
        /// <param name="myDataRecord">DataRecord</param>
        /// <returns>PurchaseRequestDetail</returns>
        private static PurchaseRequestDetail FillDataRecord(IDataRecord myDataRecord)
		{
            // Columns are looked up by name, so the procedures' result sets must contain every
            // column read here, or GetOrdinal throws.
            PurchaseRequestDetail purchaserequestdetail = new PurchaseRequestDetail();

            purchaserequestdetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            purchaserequestdetail.mPurchaseRequestId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("purchase_request_id"));
            purchaserequestdetail.mCanvassDetailSupplierId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("canvass_detail_supplier_id"));
            purchaserequestdetail.mCanvassDetailCurrencyId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("canvass_detail_currency_id"));
            purchaserequestdetail.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name"));
            purchaserequestdetail.mProductCode = myDataRecord.GetString(myDataRecord.GetOrdinal("product_code"));
            purchaserequestdetail.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_id"));
            purchaserequestdetail.mQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("quantity"));
            purchaserequestdetail.mUnitId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("unit_id"));
            purchaserequestdetail.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            // The four closing columns are read only when not NULL; a NULL leaves the field at the
            // value a new PurchaseRequestDetail starts with.
            if (myDataRecord["is_close"] != DBNull.Value) purchaserequestdetail.mIsClose = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_close"));
            if (myDataRecord["closed_by"] != DBNull.Value) purchaserequestdetail.mClosedBy = myDataRecord.GetString(myDataRecord.GetOrdinal("closed_by"));
            if (myDataRecord["closed_date"] != DBNull.Value) purchaserequestdetail.mClosedDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("closed_date"));
            if (myDataRecord["closed_remarks"] != DBNull.Value) purchaserequestdetail.mClosedRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("closed_remarks"));
            purchaserequestdetail.mIsClose = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_close"));
            purchaserequestdetail.mPoQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("po_quantity"));
            purchaserequestdetail.mRsmDetailRefId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("rsm_detail_ref_id"));
            // This overwrites the product_name value read earlier, so the entity ends up holding
            // product_name_update.
            purchaserequestdetail.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name_update"));
            purchaserequestdetail.mUnitName = myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));
            purchaserequestdetail.mCanvassDetailId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("canvass_detail_id"));
            purchaserequestdetail.mCanvassDetailSupplierPrice = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("canvass_detail_supplier_price"));

            return purchaserequestdetail;
		}

        private static PurchaseRequestDetail FillPurchaseRequestDetailRSMDataRecord(IDataRecord myDataRecord)
        {
            // Fills the same entity type from the RSM browse columns. mId takes the browse row's
            // id, mPurchaseRequestFromRSMId takes ref_id, and mDate takes ref_date. No column here
            // is checked for NULL before it is read.
            PurchaseRequestDetail purchaserequestdetailRSM = new PurchaseRequestDetail();

            purchaserequestdetailRSM.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            purchaserequestdetailRSM.mPurchaseRequestFromRSMId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ref_id"));            
            purchaserequestdetailRSM.mPurchaseRequestDetailRSMId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("pr_rsm_detail_id"));
            purchaserequestdetailRSM.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("ref_date"));
            purchaserequestdetailRSM.mRSMNo = myDataRecord.GetString(myDataRecord.GetOrdinal("rsm_number"));
            purchaserequestdetailRSM.mRequestedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("requested_by_name"));
            purchaserequestdetailRSM.mDepartmentCode = myDataRecord.GetString(myDataRecord.GetOrdinal("department_code"));
            purchaserequestdetailRSM.mWarehouseCode = myDataRecord.GetString(myDataRecord.GetOrdinal("warehouse_code"));
            purchaserequestdetailRSM.mProductCode = myDataRecord.GetString(myDataRecord.GetOrdinal("product_code"));
            purchaserequestdetailRSM.mQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("quantity"));
            purchaserequestdetailRSM.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            purchaserequestdetailRSM.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_id"));
            purchaserequestdetailRSM.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name"));
            purchaserequestdetailRSM.mUnitName = myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));           
            purchaserequestdetailRSM.mDepartmentName = myDataRecord.GetString(myDataRecord.GetOrdinal("department_name"));
            
            return purchaserequestdetailRSM;
        }
		#endregion
	}
}

/*
 * Reads purchasing item detail rows, which combine supplier, transaction and product fields,
 * through two stored procedures. The class only reads and has no save or delete. GetList filters
 * by a date range plus a browse-source string, and GetItem fetches by id. Both hand each row to
 * FillDataRecord, which maps thirteen named columns onto the entity.
 */
using System;
using System.Data;
using System.Data.Common;
using CalvaLin.BusinessEntities;
using CalvaLin.BusinessEntities.SearchCriteria;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
	/// <summary>
	/// PurchasingItemDetail
	/// </summary>
	public class PurchasingItemDetailDB
	{
        /// <summary>
        /// Get list of PurchasingItemDetail
        /// </summary>
        /// <returns></returns>
        public static PurchasingItemDetailCollection GetList(PurchasingItemDetailCriteria purchasingitemdetailtableCriteria)
        {
            // Starts empty, so a search with no rows returns an empty collection, never null.
            PurchasingItemDetailCollection purchasingitemdetailtableCollection = new PurchasingItemDetailCollection();

            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spPurchasingItemDetailBrowseDetailSearchList";

                // Both dates and the browse filter are always sent, whatever their values. The
                // criteria field mStoreProcedureFilter is passed under the name @browse_from.
                Helpers.CreateParameter(dbCommand, DbType.DateTime, "@start_date", purchasingitemdetailtableCriteria.mStartDate);
                Helpers.CreateParameter(dbCommand, DbType.DateTime, "@end_date", purchasingitemdetailtableCriteria.mEndDate);
                Helpers.CreateParameter(dbCommand, DbType.String, "@browse_from", purchasingitemdetailtableCriteria.mStoreProcedureFilter);

                dbCommand.Connection.Open();

                using (DbDataReader dataReader = dbCommand.ExecuteReader())
                {
                    if (dataReader.HasRows)
                    {
                        purchasingitemdetailtableCollection = new PurchasingItemDetailCollection();

                        // Each row becomes a new entity, appended in the order the procedure
                        // returns them.
                        while (dataReader.Read())
                        {
                            purchasingitemdetailtableCollection.Add(PurchasingItemDetailDB.FillDataRecord(dataReader));
                        }
                        dataReader.Close();
                    }
                }

                dbCommand.Connection.Close();
            }

            return purchasingitemdetailtableCollection;
        }

		/// <summary>
		/// Get PurchasingItemDetail
		/// </summary>
		/// <returns></returns>
		public static PurchasingItemDetail GetItem(int purchasingitemdetailtableId)
		{
			// Null is returned when the id matches nothing, and only the first row is read if
			// several come back.
			PurchasingItemDetail purchasingitemdetailtable = null;

			using(DbCommand dbCommand = AppConfiguration.CreateCommand())
			{
				dbCommand.CommandType = CommandType.StoredProcedure;
                // Uses the single-item procedure from the same browse-detail family as GetList, so
                // both results are mapped through the same column set in FillDataRecord.
                dbCommand.CommandText = "syBa_spPurchasingItemDetailBrowseDetailSelectSingleItem";
                
				Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", purchasingitemdetailtableId);

				dbCommand.Connection.Open();

				using(DbDataReader dataReader = dbCommand.ExecuteReader())
				{
					if(dataReader.Read())
					{
						purchasingitemdetailtable = PurchasingItemDetailDB.FillDataRecord(dataReader);
					}
					dataReader.Close();
				}
				dbCommand.Connection.Close();
			}
            
			return purchasingitemdetailtable;
		}

		/// <summary>
		/// Fill a PurchasingItemDetail entity from a datareader
		/// </summary>
		/// <returns></returns>
		private static PurchasingItemDetail FillDataRecord(IDataRecord myDataRecord)
		{
			PurchasingItemDetail purchasingitemdetailtable = new PurchasingItemDetail();

            // Every column is read with a typed getter and no DBNull check, so each of these
            // columns must hold a value for the row to load.
            purchasingitemdetailtable.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            purchasingitemdetailtable.mSupplierId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("supplier_id"));
            purchasingitemdetailtable.mSupplierName = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier_name"));
            purchasingitemdetailtable.mTransactionId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("transaction_id"));
            // transaction_no is read as a string and held apart from the integer transaction_id.
            purchasingitemdetailtable.mTransactionNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("transaction_no"));
            purchasingitemdetailtable.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_id"));
            purchasingitemdetailtable.mProductCode = myDataRecord.GetString(myDataRecord.GetOrdinal("product_code"));
            purchasingitemdetailtable.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name"));
            purchasingitemdetailtable.mUnitName = myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));
            // Quantity and po_quantity are read as decimal, so those columns must come back as a
            // type GetDecimal accepts.
            purchasingitemdetailtable.mQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("quantity"));
            purchasingitemdetailtable.mPoQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("po_quantity"));
            purchasingitemdetailtable.mCanvassDetailSupplierId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("canvass_detail_supplier_id"));
            purchasingitemdetailtable.mCanvassDetailCurrencyId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("canvass_detail_currency_id"));
			return purchasingitemdetailtable;
		}

	}
}

/*
 * Reads and writes product records through stored procedures and one table function, using
 * commands from AppConfiguration.CreateCommand and parameters added through
 * Helpers.CreateParameter. Read paths run a reader and turn each row into a Product, with
 * FillDataRecord for the full set of columns or FillDataRecordSearchMaterials for the slim
 * materials list. GetList and SelectCountForGetList call the same search procedure with the same
 * filters, the first for rows and the second for a count returned in an output parameter. Save and
 * SaveImportProductToTempTbl send a product's fields as parameters, let Helpers.SetSaveParameters
 * add the shared ones, treat zero affected rows as a concurrency failure and return the id from
 * Helpers.GetBusinessBaseId. Every public method opens its command's connection itself and, on the
 * normal path, closes it before returning.
 */
using CalvaLin.BusinessEntities;
using System;
using System.Text;
using System.Data;
using System.Data.Common;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
	/// <summary>
	/// All members are static and the class keeps no fields, so nothing is shared between calls;
	/// each method builds, runs and disposes its own command.
	/// </summary>
	public class ProductDB
	{
		/// <summary>
		/// Returns the product with the given id, or null when the procedure returns no row.
		/// </summary>
		public static Product GetItem(int productId)
		{
			Product product = null;
			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				myCommand.CommandText = "syBa_spProductSelectSingleItem";

				// The id is the only filter; the procedure decides which row matches it.
				Helpers.CreateParameter(myCommand, DbType.Int32, "@id", productId);

				// The connection must be open before ExecuteReader runs; it is closed again only
				// after the reader has been closed.
				myCommand.Connection.Open();

				using (DbDataReader myReader = myCommand.ExecuteReader())
				{
					// Only the first row is read, so any further rows are ignored; with no row at
					// all, product stays null and null is returned.
					if (myReader.Read())
					{
						product = FillDataRecord(myReader);
					}
					myReader.Close();
				}

				myCommand.Connection.Close();
			}
			return product;
		}

		/// <summary>
		/// Returns the products that match the criteria, or an empty collection when nothing
		/// matches, so callers never receive null from here.
		/// </summary>
		public static ProductCollection GetList(ProductCriteria productCriteria)
		{
            ProductCollection productCollection = new ProductCollection();

			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				myCommand.CommandText = "syBa_spProductSearchList";
                
                // The id and the item-type filter are always sent, whatever their values; how a
                // zero id or an empty filter is treated is left to the procedure.
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", productCriteria.mId);
                Helpers.CreateParameter(myCommand, DbType.String, "@filter_item_type", productCriteria.mFilterByItemType); 

                // DateTime.MinValue marks a date as not set, and an unset date is left out of the
                // call entirely rather than sent; for example, criteria with only an end date
                // produce a call carrying @end_date but no @start_date.
                if (productCriteria.mStartDatePrepared != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", productCriteria.mStartDatePrepared);

                if (productCriteria.mEndDatePrepared != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", productCriteria.mEndDatePrepared);
			
				myCommand.Connection.Open();
				using (DbDataReader myReader = myCommand.ExecuteReader())
				{
					// When the reader has no rows, this block is skipped and the collection
					// created at the top of the method is returned empty.
					if (myReader.HasRows)
					{
						productCollection = new ProductCollection();
						while (myReader.Read())
						{
							// Each row goes through FillDataRecord, so the search procedure must
							// return every column that method reads, or the whole call fails on
							// the first row.
							productCollection.Add(FillDataRecord(myReader));
						}
						myReader.Close();
					}
				}
				myCommand.Connection.Close();
			}
            return productCollection;
		}

        /// <summary>
        /// Lists products for the materials search by selecting every row of a table-valued
        /// function called with no arguments.
        /// </summary>
        public static ProductCollection GetListSearchMaterials(ProductCriteria productCriteria)
        {
            ProductCollection productCollection = new ProductCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.Text;
                // This is plain SQL text rather than a procedure name, so CommandType must be Text
                // for the provider to run it as written.
                myCommand.CommandText = "SELECT * FROM syBa_fnGetListSearchMaterials()";
                
                myCommand.Connection.Open();
                using (DbDataReader myReader = myCommand.ExecuteReader())
                {
                    if (myReader.HasRows)
                    {
                        productCollection = new ProductCollection();
                        while (myReader.Read())
                        {
                            // Rows are mapped with FillDataRecordSearchMaterials, which reads only
                            // five columns, so the function needs to return just those.
                            productCollection.Add(FillDataRecordSearchMaterials(myReader));
                        }
                        myReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }
            return productCollection;
        }

		/// <summary>
		/// Returns how many products the search would match, using the same procedure and filters
		/// as GetList but reading a count back instead of rows.
		/// </summary>
		public static int SelectCountForGetList(ProductCriteria productCriteria)
		{
			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				myCommand.CommandText = "syBa_spProductSearchList";
                
				// The count parameter is built by hand instead of through Helpers.CreateParameter
				// so its direction can be set to InputOutput.
				DbParameter recordCount = myCommand.CreateParameter();
				recordCount.DbType = DbType.Int32;
				// InputOutput lets the procedure both receive the starting 0 and write the count
				// back into the same parameter.
				recordCount.Direction = ParameterDirection.InputOutput;
				recordCount.ParameterName = "@record_count";
				recordCount.Value = 0;
				myCommand.Parameters.Add(recordCount);

                // The date rule matches GetList, with MinValue meaning the date is left out, so
                // the count covers the same set of rows the list would return.
                if (productCriteria.mStartDatePrepared != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", productCriteria.mStartDatePrepared);

                if (productCriteria.mEndDatePrepared != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", productCriteria.mEndDatePrepared);

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", productCriteria.mId);
                Helpers.CreateParameter(myCommand, DbType.String, "@filter_item_type", productCriteria.mFilterByItemType);
				
                myCommand.Connection.Open();
				// ExecuteNonQuery is enough here because only the output parameter is wanted; any
				// rows the procedure selects are discarded.
				myCommand.ExecuteNonQuery();
				myCommand.Connection.Close();
				// Output values are readable once execution has finished; if the procedure sets
				// the count to NULL, the value is DBNull and the int cast throws.
				return (int)myCommand.Parameters["@record_count"].Value;
			}
		}
        
        /// <summary>
        /// Asks the database for a number tied to the given code and returns it, returning 0 when
        /// the answer is NULL or when the call fails.
        /// </summary>
        public static int NewSuffixCodeNo(string code)
        {
            int myNewNo = 0;
            try
            {
                using (DbCommand myCommand = AppConfiguration.CreateCommand())
                {
                    myCommand.CommandType = CommandType.StoredProcedure;
                    myCommand.CommandText = "dbo.syBa_GetMaxProductFormattedCode";
                    Helpers.CreateParameter(myCommand, DbType.String, "@product_selected_code", code);


                    myCommand.Connection.Open();
                    object result = myCommand.ExecuteScalar();
                    // ExecuteScalar gives DBNull when the first column of the first row is NULL,
                    // and myNewNo then stays 0; when no row comes back it gives null, and
                    // Convert.ToInt32 turns null into 0 as well.
                    if (result != DBNull.Value)
                    {
                        myNewNo = Convert.ToInt32(result);
                    }
                    myCommand.Connection.Close();
                }
            }
            catch (DbException ex)
            {
                // Exceptions are written to the console and not rethrown, and the method then
                // returns whatever myNewNo holds, normally 0, so a 0 result covers an empty answer
                // and a failure alike.
                Console.WriteLine("SQL Exception: " + ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception: " + ex.Message);
            }

            return myNewNo;
        }


		/// <summary>
		/// Inserts or updates one product through a single procedure and returns the id read back
		/// by Helpers.GetBusinessBaseId.
		/// </summary>
		public static int Save(Product myProduct)
		{
			// Validate must pass before any database work starts; otherwise
			// InvalidSaveOperationException is thrown and no command is created.
			if (!myProduct.Validate())
			{
				throw new InvalidSaveOperationException("Can't save a product in an Invalid state. Make sure that IsValid() returns true before you call Save().");
			}

			int ret = 0;
			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				myCommand.CommandText = "syBa_spProductInsertUpdateSingleItem";

				// Each parameter name must match the procedure's own parameter name, since values
				// are matched by name; adding a field to Product means adding it both here and in
				// the procedure.
				Helpers.CreateParameter(myCommand, DbType.String, "@code", myProduct.mCode);
                Helpers.CreateParameter(myCommand, DbType.String, "@name", myProduct.mName);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@unit_id", myProduct.mUnitId);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@product_type_id", myProduct.mProductTypeId);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@product_category_id", myProduct.mProductCategoryId);
				Helpers.CreateParameter(myCommand, DbType.Boolean, "@post", myProduct.mPost);
				Helpers.CreateParameter(myCommand, DbType.Boolean, "@is_emv", myProduct.mIsemv);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@tracking_id", myProduct.mTrackingId);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@location_id", myProduct.mLocationId);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@grouping_id", myProduct.mGroupingId);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@currency_id", myProduct.mCurrencyId);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@purchase_id", myProduct.mPurchaseId);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@inventory_id", myProduct.mInventoryId);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@inventory_type_id", myProduct.mInventoryTypeId);
				Helpers.CreateParameter(myCommand, DbType.Decimal, "@discrepancy_rate", myProduct.mDiscrepancyRate);
				Helpers.CreateParameter(myCommand, DbType.Decimal, "@reorder_level", myProduct.mReorderLevel);
				Helpers.CreateParameter(myCommand, DbType.Decimal, "@card_equivalent", myProduct.mCardEquivalent);
				// The parameter names @is_convertion and @convertion_value use this spelling, and
				// they must stay as written to match the procedure and the columns FillDataRecord
				// reads.
				Helpers.CreateParameter(myCommand, DbType.Boolean, "@is_convertion", myProduct.mIsconversion);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@approved_by_id", myProduct.mApprovedById);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@unit_price", myProduct.mUnitPrice);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@unit_cost", myProduct.mUnitCost);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@beginning_qty", myProduct.mBeginningQty);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@buffer_qty", myProduct.mBufferQty);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@git_qty", myProduct.mGitQty);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@convertion_value", myProduct.mConversionValue);
                Helpers.CreateParameter(myCommand, DbType.Decimal, "@percentage_value", myProduct.mPercentageValue);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@operator_id", myProduct.mOperatorId);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@disapproved_by_id", myProduct.mDisapprovedById);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@department_id", myProduct.mDepartmentId);
				Helpers.CreateParameter(myCommand, DbType.Int32, "@supplier_id", myProduct.mSupplierId);
				Helpers.CreateParameter(myCommand, DbType.String, "@remarks", myProduct.mRemarks);
                Helpers.CreateParameter(myCommand, DbType.String, "@item_type", myProduct.mItemType);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@is_from_canvass_reg", myProduct.mIsFromCanvassReg);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@from_canvass_detail_id_item", myProduct.mFromCanvassDetailIdItem);
                Helpers.CreateParameter(myCommand, DbType.String, "@short_name", myProduct.mShortName);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@chart_of_account_id_payable", myProduct.mChartOfAccountIdPayable);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@chart_of_account_id_sales", myProduct.mChartOfAccountIdSales);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@atc_code_id", myProduct.mAtcCodeId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@cash_disbursement_id", myProduct.mCashDisbursementId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@cash_receipts_id", myProduct.mCashReceiptsId);

				// The shared save parameters are added after the product's own fields and before
				// the connection opens, so they travel in the same call.
				Helpers.SetSaveParameters(myCommand, myProduct);

				myCommand.Connection.Open();

				// Zero affected rows is read as another user having changed the product first; the
				// connection is closed before the DBConcurrencyException is thrown.
				int result = myCommand.ExecuteNonQuery();
				if (result == 0)
				{
					myCommand.Connection.Close();
					throw new DBConcurrencyException("Can't update product as it has been updated by someone else");
				}

				// The id is read from the command after execution, while the connection is still
				// open.
				ret = Helpers.GetBusinessBaseId(myCommand);
				myCommand.Connection.Close();
			}
			return ret;
		}

        /// <summary>
        /// Writes one imported product into a holding table, passing every value as text from the
        /// product's ByString properties, so no number or date conversion happens on this side.
        /// </summary>
        public static int SaveImportProductToTempTbl(Product myProduct)
		{
            // Unlike Save, this method calls no Validate check, so whatever text the import
            // produced is passed straight to the procedure.
            int ret = 0;
			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spProductTempTableForImportItemsInsertUpdateSingleItem";

                Helpers.CreateParameter(myCommand, DbType.String, "@ItemType", myProduct.mItemTypeByString);
                Helpers.CreateParameter(myCommand, DbType.String, "@ItemCategory", myProduct.mItemCategoryByString);
                Helpers.CreateParameter(myCommand, DbType.String, "@Project", myProduct.mProjectByString);
                Helpers.CreateParameter(myCommand, DbType.String, "@ProjectPhase", myProduct.mProjectPhaseByString);
                Helpers.CreateParameter(myCommand, DbType.String, "@ProjectDescription", myProduct.mProjectDescriptionByString);
                Helpers.CreateParameter(myCommand, DbType.String, "@ItemCode", myProduct.mItemCodeByString);
                Helpers.CreateParameter(myCommand, DbType.String, "@Description", myProduct.mDescriptionByString);
                Helpers.CreateParameter(myCommand, DbType.String, "@InventoryCategory", myProduct.mInventoryCategoryByString);
                Helpers.CreateParameter(myCommand, DbType.String, "@ItemGrouping", myProduct.mItemGroupingByString);
                Helpers.CreateParameter(myCommand, DbType.String, "@Tracking", myProduct.mTrackingByString);
                Helpers.CreateParameter(myCommand, DbType.String, "@Location", myProduct.mLocationByString);
                Helpers.CreateParameter(myCommand, DbType.String, "@Department", myProduct.mDepartmentByString);
                Helpers.CreateParameter(myCommand, DbType.String, "@Supplier", myProduct.mSupplierByString);
                Helpers.CreateParameter(myCommand, DbType.String, "@Currency", myProduct.mCurrencyByString);
                Helpers.CreateParameter(myCommand, DbType.String, "@PurchaseUnit", myProduct.mPurchaseUnitByString);
                Helpers.CreateParameter(myCommand, DbType.String, "@InventoryUnit", myProduct.mInventoryUnitByString);
                Helpers.CreateParameter(myCommand, DbType.String, "@ConversionOperator", myProduct.mConversionOperatorByString);
                Helpers.CreateParameter(myCommand, DbType.String, "@ConversionValue", myProduct.mConversionValueByString);
                Helpers.CreateParameter(myCommand, DbType.String, "@DiscrepancyRate", myProduct.mDiscrepancyRateByString);
                Helpers.CreateParameter(myCommand, DbType.String, "@ReorderLevel", myProduct.mReorderLevelByString);
                Helpers.CreateParameter(myCommand, DbType.String, "@BeginningQty", myProduct.mBeginningQtyByString);
                Helpers.CreateParameter(myCommand, DbType.String, "@BufferQty", myProduct.mBufferQtyByString);
                Helpers.CreateParameter(myCommand, DbType.String, "@GITQty", myProduct.mGitQtyByString);
                Helpers.CreateParameter(myCommand, DbType.String, "@UnitCost", myProduct.mUnitCostByString);
                Helpers.CreateParameter(myCommand, DbType.String, "@UnitPrice", myProduct.mUnitPriceByString);
                Helpers.CreateParameter(myCommand, DbType.String, "@ATCCode", myProduct.mAtcCodeByString);
                Helpers.CreateParameter(myCommand, DbType.String, "@Remarks", myProduct.mRemarksByString);

				// The shared save parameters are added here as in Save, after the import fields.
				Helpers.SetSaveParameters(myCommand, myProduct);

				myCommand.Connection.Open();

				// Zero affected rows raises the same DBConcurrencyException as Save, after the
				// connection has been closed.
				int result = myCommand.ExecuteNonQuery();
				if (result == 0)
				{
					myCommand.Connection.Close();
					throw new DBConcurrencyException("Can't update product as it has been updated by someone else");
				}

				ret = Helpers.GetBusinessBaseId(myCommand);
				myCommand.Connection.Close();
			}
			return ret;
		}

		/// <summary>
		/// Deletes the product with the given id and returns true when the procedure reports at
		/// least one affected row, false otherwise.
		/// </summary>
		public static bool Delete(int id)
		{
			int result = 0;
			using (DbCommand myCommand = AppConfiguration.CreateCommand())
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				myCommand.CommandText = "syBa_spProductDeleteSingleItem";

				Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);
				myCommand.Connection.Open();
				result = myCommand.ExecuteNonQuery();
				myCommand.Connection.Close();
			}
			// Any positive count counts as success, so a delete that touches several rows also
			// returns true.
			return result > 0;
		}

		#region Private Methods
		/// <summary>
		/// Builds a full Product from the current reader row. Columns are found by name through
		/// GetOrdinal, so their order in the result set does not matter, but a missing name throws
		/// IndexOutOfRangeException. The typed getters do not check for DBNull, so every column
		/// read here must be non-null and of the matching type, or loading the row throws.
		/// </summary>
		private static Product FillDataRecord(IDataRecord myDataRecord)
		{
			Product myProduct = new Product();
            
            myProduct.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));													
            // Date, disable, status and the various name columns are read for display only; Save
            // sends none of them back.
            myProduct.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));		
            myProduct.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));		
            myProduct.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));		
            myProduct.mUnitName = myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));		
            myProduct.mUnitId  = myDataRecord.GetInt32(myDataRecord.GetOrdinal("unit_id"));													
            myProduct.mProductTypeId  = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_type_id"));
            myProduct.mProductTypeName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_type_name"));													
            myProduct.mProductCategoryName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_category_name"));	
            myProduct.mProductCategoryId  = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_category_id"));													
            myProduct.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));													
            myProduct.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));													
            myProduct.mIsemv = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_emv"));													
            myProduct.mTrackingId  = myDataRecord.GetInt32(myDataRecord.GetOrdinal("tracking_id"));													
            myProduct.mLocationId  = myDataRecord.GetInt32(myDataRecord.GetOrdinal("location_id"));													
            myProduct.mGroupingId  = myDataRecord.GetInt32(myDataRecord.GetOrdinal("grouping_id"));													
            myProduct.mCurrencyId  = myDataRecord.GetInt32(myDataRecord.GetOrdinal("currency_id"));													
            myProduct.mCurrency = myDataRecord.GetString(myDataRecord.GetOrdinal("currency"));	
            myProduct.mPurchaseId  = myDataRecord.GetInt32(myDataRecord.GetOrdinal("purchase_id"));													
            myProduct.mInventoryId  = myDataRecord.GetInt32(myDataRecord.GetOrdinal("inventory_id"));													
            myProduct.mInventoryTypeId  = myDataRecord.GetInt32(myDataRecord.GetOrdinal("inventory_type_id"));													
            myProduct.mInventoryTypeName = myDataRecord.GetString(myDataRecord.GetOrdinal("inventory_type_name"));													
            myProduct.mDiscrepancyRate = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("discrepancy_rate"));													
            myProduct.mReorderLevel = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("reorder_level"));													
            myProduct.mCardEquivalent = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("card_equivalent"));													
            myProduct.mIsconversion = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_convertion"));													
            myProduct.mApprovedById  = myDataRecord.GetInt32(myDataRecord.GetOrdinal("approved_by_id"));													
            myProduct.mApprovedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("approved_by_name"));	
            myProduct.mUnitPrice = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("unit_price"));
            myProduct.mUnitCost = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("unit_cost"));
            myProduct.mBeginningQty = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("beginning_qty"));
            // Some column names differ from the save parameters: updated_onhand_qty fills
            // mOnhandQty, buffer_qty_w_erp fills mBufferQty and git_qty_frm_po fills mGitQty,
            // while Save sends @buffer_qty and @git_qty.
            myProduct.mOnhandQty  = myDataRecord.GetInt32(myDataRecord.GetOrdinal("updated_onhand_qty"));
            myProduct.mMinimumQty = myDataRecord.GetInt32(myDataRecord.GetOrdinal("minimum_qty"));
            myProduct.mBufferQty  = myDataRecord.GetInt32(myDataRecord.GetOrdinal("buffer_qty_w_erp"));
            myProduct.mGitQty = myDataRecord.GetInt32(myDataRecord.GetOrdinal("git_qty_frm_po"));
            myProduct.mConversionValue = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("convertion_value"));
            myProduct.mPercentageValue = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("percentage_value"));													
            myProduct.mOperatorId  = myDataRecord.GetInt32(myDataRecord.GetOrdinal("operator_id"));													
            myProduct.mDisapprovedById  = myDataRecord.GetInt32(myDataRecord.GetOrdinal("disapproved_by_id"));													
            myProduct.mDisapprovedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("disapproved_by_name"));	
            myProduct.mDepartmentId  = myDataRecord.GetInt32(myDataRecord.GetOrdinal("department_id"));													
            myProduct.mSupplierId  = myDataRecord.GetInt32(myDataRecord.GetOrdinal("supplier_id"));
            myProduct.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));			
            myProduct.mStatus = myDataRecord.GetString(myDataRecord.GetOrdinal("status"));		
            myProduct.mApprovedDisapprovedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("approved_disapproved_by_name"));	
            myProduct.mAtcCodeId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("atc_code_id"));
            myProduct.mItemType = myDataRecord.GetString(myDataRecord.GetOrdinal("item_type"));
            myProduct.mIsFromCanvassReg = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_from_canvass_reg"));
            myProduct.mFromCanvassDetailIdItem = myDataRecord.GetInt32(myDataRecord.GetOrdinal("from_canvass_detail_id_item"));
            myProduct.mShortName = myDataRecord.GetString(myDataRecord.GetOrdinal("short_name"));
            myProduct.mChartOfAccountIdPayable = myDataRecord.GetInt32(myDataRecord.GetOrdinal("chart_of_account_id_payable"));
            myProduct.mChartOfAccountIdSales = myDataRecord.GetInt32(myDataRecord.GetOrdinal("chart_of_account_id_sales"));
            myProduct.mAtcCodeId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("atc_code_id"));
            myProduct.mCashDisbursementId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("cash_disbursement_id"));
            myProduct.mCashReceiptsId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("cash_receipts_id"));													
			  	
			return myProduct;
		}

        /// <summary>
        /// Builds a light Product holding only id, code, name, item type and on-hand quantity;
        /// every other field keeps the default that Product's constructor gives it.
        /// </summary>
        private static Product FillDataRecordSearchMaterials(IDataRecord myDataRecord)
        {
            Product myProduct = new Product();

            myProduct.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myProduct.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            myProduct.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            myProduct.mItemType = myDataRecord.GetString(myDataRecord.GetOrdinal("item_type"));                    
            // The on-hand quantity uses the same updated_onhand_qty column and Int32 read as
            // FillDataRecord, so the two mappers agree on that value.
            myProduct.mOnhandQty  = myDataRecord.GetInt32(myDataRecord.GetOrdinal("updated_onhand_qty"));

            return myProduct;
        }
		#endregion
	}
}

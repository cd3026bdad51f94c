/*
 * Reads and writes return-to-supplier detail rows through stored procedures, turning each result
 * row into a ReturnToSupplierDetail entity. Every method follows the same sequence: get a command
 * from AppConfiguration.CreateCommand, set the procedure name and parameters, open the connection,
 * execute, then close. Two mappers turn rows into entities. FillDataRecord serves the detail
 * procedures, and FillDataRecordBrowseNcm serves the NCM browse procedures, which return a
 * different column set keyed by NCM detail. Save reports a zero row count as a
 * DBConcurrencyException, and Delete reports its outcome as a flag. The class holds no state, and
 * each call uses its own command and connection.
 */
using System;
using System.Data;
using CalvaLin.BusinessEntities;
using System.Data.Common;

namespace CalvaLin.Dal
{
    public class ReturnToSupplierDetailDB
    {
        /// <summary>
        /// Returns null when the id matches no row. If the procedure returns several rows, only the
        /// first is mapped. The using blocks dispose the reader and command if execution throws
        /// before the explicit Close calls.
        /// </summary>
        public static ReturnToSupplierDetail GetItem(int returntosupplierdetailId)
        {
            ReturnToSupplierDetail returntosupplierdetail = null;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReturnToSupplierDetailSelectSingleItem";				
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", returntosupplierdetailId);
                cmd.Connection.Open();
                using (DbDataReader dr = cmd.ExecuteReader())
                {
                    if (dr.Read()) 
                    {
                        returntosupplierdetail = FillDataRecord(dr);
                    }
                    dr.Close();
                }
                cmd.Connection.Close();
            }
            return returntosupplierdetail;
        }

        public static ReturnToSupplierDetailCollection GetList(ReturnToSupplierDetailCriteria returntosupplierdetailCriteria)
        {
            ReturnToSupplierDetailCollection returntosupplierdetailCollection = new ReturnToSupplierDetailCollection();

            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReturnToSupplierDetailSearchList";
                Helpers.CreateParameter(cmd, DbType.Int32, "@rts_id", returntosupplierdetailCriteria.mReturnToSupplierId);

                cmd.Connection.Open();
                using (DbDataReader dr = cmd.ExecuteReader())
                {
                    if (dr.HasRows)
                    {
                        returntosupplierdetailCollection = new ReturnToSupplierDetailCollection();

                        while (dr.Read())
                        {
                            returntosupplierdetailCollection.Add(FillDataRecord(dr));
                        }

                        dr.Close();
                    }
                }

                cmd.Connection.Close();
            }

            return returntosupplierdetailCollection;
        }

        public static int SelectCountForGetList(ReturnToSupplierDetail returntosupplierdetailCriteria)
        {
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReturnToSupplierDetailSearchList";

                DbParameter recordcount = cmd.CreateParameter();
                recordcount.DbType = DbType.Int32;
                recordcount.Direction = ParameterDirection.InputOutput;
                recordcount.ParameterName = "@record_count";
                recordcount.Value = 0;
                cmd.Parameters.Add(recordcount);
                Helpers.CreateParameter(cmd, DbType.Int32, "@rts_id", returntosupplierdetailCriteria.mReturnToSupplierId);

                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                cmd.Connection.Close();

                return (int)cmd.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Rows are mapped with FillDataRecordBrowseNcm, so each entity carries NCM, supplier and
        /// purchase-order fields. mId and mReturnToSupplierId keep whatever a new
        /// ReturnToSupplierDetail starts with. No rows gives an empty collection.
        /// </summary>
        public static ReturnToSupplierDetailCollection GetListBrowseNcm(ReturnToSupplierDetailCriteria rtsdetailCriteria)
        {
            ReturnToSupplierDetailCollection returntosupplierdetailCollection = new ReturnToSupplierDetailCollection();
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReturnToSupplierSearchList_BrowseNcm";

                cmd.Connection.Open();
                using (DbDataReader dr = cmd.ExecuteReader())
                {
                    if (dr.HasRows)
                    {
                        returntosupplierdetailCollection = new ReturnToSupplierDetailCollection();

                        while (dr.Read())
                        {
                            returntosupplierdetailCollection.Add(FillDataRecordBrowseNcm(dr));
                        }

                        dr.Close();
                    }
                }

                cmd.Connection.Close();
            }

            return returntosupplierdetailCollection;
        }

        public static ReturnToSupplierDetail GetItemBrowseNcm(int rtsdetailId)
        {
            ReturnToSupplierDetail returntosupplierdetail = null;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReturnToSupplierSelectSingleItem_BrowseNcm";
                Helpers.CreateParameter(cmd, DbType.Int32, "@ncm_detail_id", rtsdetailId);
                cmd.Connection.Open();
                using (DbDataReader dr = cmd.ExecuteReader())
                {
                    if (dr.Read())
                    {
                        returntosupplierdetail = FillDataRecordBrowseNcm(dr);
                    }
                    dr.Close();
                }
                cmd.Connection.Close();
            }
            return returntosupplierdetail;
        }

        /// <summary>
        /// One procedure serves both insert and update. The seven detail fields are bound here, and
        /// further parameters come from Helpers.SetSaveParameters, which receives the whole entity.
        /// The returned id is read from the executed command by Helpers.GetBusinessBaseId.
        /// </summary>
        public static int Save(ReturnToSupplierDetail myReturnToSupplierDetail) 
        {
            
            int id = 0;

            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReturnToSupplierDetailInsertUpdateSingleItem";
                Helpers.CreateParameter(cmd, DbType.Int32, "@return_to_supplier_id", myReturnToSupplierDetail.mReturnToSupplierId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@ncm_detail_id", myReturnToSupplierDetail.mNcmDetailId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@product_id", myReturnToSupplierDetail.mProductId);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@used_quantity", myReturnToSupplierDetail.mUsedQuantity);
                Helpers.CreateParameter(cmd, DbType.Decimal, "@unused_quantity", myReturnToSupplierDetail.mUnusedQuantity);
                Helpers.CreateParameter(cmd, DbType.String, "@purchase_unit", myReturnToSupplierDetail.mPurchaseUnit);
                Helpers.CreateParameter(cmd, DbType.String, "@remarks", myReturnToSupplierDetail.mRemarks);

                Helpers.SetSaveParameters(cmd, myReturnToSupplierDetail);

                try
                {

                cmd.Connection.Open();
                
                // Only a count of exactly 0 is treated as a conflict. ExecuteNonQuery returns -1
                // when the procedure reports no row count, and that value goes on to the id
                // lookup.
                int rowAffected = cmd.ExecuteNonQuery();

				// When this throws, the using block still disposes the command, and the finally
				// block closes the connection.
				if (rowAffected == 0)
				{
					cmd.Connection.Close();
					throw new DBConcurrencyException("Can't update returntosupplierdetail as it has been updated by someone else");
				}

                id = Helpers.GetBusinessBaseId(cmd);

                }
                finally
                {
                    // The connection is closed here on every exit from the try, including failures
                    // in Open, ExecuteNonQuery or GetBusinessBaseId.
                    cmd.Connection.Close();
                }
            }

            return id;
        }

        /// <summary>
        /// True when the procedure reports at least one affected row. An unknown id gives false
        /// rather than an exception, and so does -1 when no count is reported.
        /// </summary>
        public static bool Delete(int id)
        {
            int rowAffected = 0;

            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReturnToSupplierDetailDeleteSingleItem";
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", id);

                cmd.Connection.Open();
                rowAffected = cmd.ExecuteNonQuery();
                cmd.Connection.Close();
            }

            return rowAffected > 0;
        }

        /// <summary>
        /// Columns are found by name through GetOrdinal, so their order in the result set does not
        /// matter. Each named column must be present and non-null, since GetOrdinal throws for an
        /// unknown name and the typed getters throw on a database null.
        /// </summary>
        private static ReturnToSupplierDetail FillDataRecord(IDataRecord myDataRecord)
        {
            ReturnToSupplierDetail returntosupplierdetail = new ReturnToSupplierDetail();

            returntosupplierdetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            returntosupplierdetail.mReturnToSupplierId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("return_to_supplier_id"));
            returntosupplierdetail.mNcmDetailId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ncm_detail_id"));
            returntosupplierdetail.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_id"));
            returntosupplierdetail.mUsedQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("used_quantity"));
            returntosupplierdetail.mUnusedQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("unused_quantity"));
            returntosupplierdetail.mPurchaseUnit = myDataRecord.GetString(myDataRecord.GetOrdinal("purchase_unit"));
            returntosupplierdetail.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            returntosupplierdetail.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            returntosupplierdetail.mProductCode = myDataRecord.GetString(myDataRecord.GetOrdinal("product_code"));
            returntosupplierdetail.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name"));

            // Builds the display text as code, space, hyphen, space, name. For example, code P-100
            // and name Bolt give P-100 - Bolt.
            returntosupplierdetail.mProductNameAndCode = string.Format("{0} - {1}", returntosupplierdetail.mProductCode, returntosupplierdetail.mProductName);

            return returntosupplierdetail;
        }

        /// <summary>
        /// Reads a different column set from FillDataRecord. Product code and name come from
        /// item_code and item_name, and the unit goes to mInventoryUnit instead of mPurchaseUnit.
        /// mId, mReturnToSupplierId and mDisable are not set, and the same name-lookup and non-null
        /// rules apply.
        /// </summary>
        private static ReturnToSupplierDetail FillDataRecordBrowseNcm(IDataRecord myDataRecord)
        {
            ReturnToSupplierDetail returntosupplierdetail = new ReturnToSupplierDetail();

            returntosupplierdetail.mNcmDetailId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ncm_detail_id"));
            returntosupplierdetail.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_id"));
            returntosupplierdetail.mNcmIds = myDataRecord.GetInt32(myDataRecord.GetOrdinal("ncm_id"));
            returntosupplierdetail.mNcmNo = myDataRecord.GetString(myDataRecord.GetOrdinal("ncm_no"));
            returntosupplierdetail.mPurchaseOrderNo = myDataRecord.GetString(myDataRecord.GetOrdinal("purchase_order_no"));
            returntosupplierdetail.mSupplierId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("supplier_id"));
            returntosupplierdetail.mSupplierName = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier_name"));
            returntosupplierdetail.mProductCode = myDataRecord.GetString(myDataRecord.GetOrdinal("item_code"));
            returntosupplierdetail.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("item_name"));
            returntosupplierdetail.mUsedQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("used_quantity"));
            returntosupplierdetail.mUnusedQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("unused_quantity"));
            returntosupplierdetail.mInventoryUnit = myDataRecord.GetString(myDataRecord.GetOrdinal("inventory_unit"));
            returntosupplierdetail.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            return returntosupplierdetail;
        }
    }
}

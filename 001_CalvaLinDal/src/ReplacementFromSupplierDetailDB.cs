/*
 * Loads, searches, counts, saves and deletes replacement-from-supplier detail lines through stored
 * procedures, each call using its own command and an explicitly opened and closed connection.
 * Search and count run the same procedure with the parent id and the return-to-supplier detail id,
 * and the count adds an InputOutput @record_count. Reads go through the private FillDataRecord,
 * which tolerates a NULL only in unit_name. Save refuses an entity whose Validate returns false
 * and reports zero affected rows as DBConcurrencyException.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
    public class ReplacementFromSupplierDetailDB
    {
        #region ReplacementFromSupplierDetail Single Item
        /// <summary>
        /// Returns null when the id matches no row; otherwise only the first row is mapped.
        /// </summary>
        public static ReplacementFromSupplierDetail GetItem(int replacementfromsupplierdetailId)
        {
            ReplacementFromSupplierDetail myReplacementFromSupplierDetail = null;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spReplacementFromSupplierDetailSelectSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", replacementfromsupplierdetailId);
                myCommand.Connection.Open();
                using (IDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.Read())
                    {
                        myReplacementFromSupplierDetail = FillDataRecord(myDataReader);
                    }
                    myDataReader.Close();
                }
                myCommand.Connection.Close();
            }
            return myReplacementFromSupplierDetail;
        }
        #endregion

        #region ReplacementFromSupplierDetail Collection
        /// <summary>
        /// Unlike the header search, both filter ids are always sent, including 0. What a zero id
        /// matches is therefore left to the procedure.
        /// </summary>
        public static ReplacementFromSupplierDetailCollection GetList(ReplacementFromSupplierDetailCriteria replacementfromsupplierdetailCriteria)
        {
            ReplacementFromSupplierDetailCollection myReplacementFromSupplierDetails = new ReplacementFromSupplierDetailCollection();
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spReplacementFromSupplierDetailSearchList";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@replacement_from_supplier_id", replacementfromsupplierdetailCriteria.mReplacementFromSupplierId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@return_to_supplier_detail_id", replacementfromsupplierdetailCriteria.mReturnToSupplierDetailId);

                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    // The collection is replaced only when rows exist. With no rows, the empty
                    // instance created above is returned, never null.
                    if (myDataReader.HasRows)
                    {
                        myReplacementFromSupplierDetails = new ReplacementFromSupplierDetailCollection();
                        while (myDataReader.Read())
                        {
                            myReplacementFromSupplierDetails.Add(FillDataRecord(myDataReader));
                        }
                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }
            return myReplacementFromSupplierDetails;
        }
        #endregion

        #region Select Count for GetList
        public static int SelectCountForGetList(ReplacementFromSupplierDetailCriteria replacementfromsupplierdetailCriteria)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spReplacementFromSupplierDetailSearchList";
                DbParameter myParameter = myCommand.CreateParameter();
                myParameter.DbType = DbType.Int32;
                myParameter.Direction = ParameterDirection.InputOutput;
                myParameter.ParameterName = "@record_count";
                myParameter.Value = 0;
                myCommand.Parameters.Add(myParameter);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@replacement_from_supplier_id", replacementfromsupplierdetailCriteria.mReplacementFromSupplierId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@return_to_supplier_detail_id", replacementfromsupplierdetailCriteria.mReturnToSupplierDetailId);

                myCommand.Connection.Open();
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
                // This unboxing cast throws if the procedure leaves @record_count null or sets a
                // value that is not Int32.
                return (int)myCommand.Parameters["@record_count"].Value;
            }
        }
        #endregion

        #region Save Method
        /// <summary>
        /// Returns the id from Helpers.GetBusinessBaseId after a successful insert or update. No
        /// database call is made when Validate fails.
        /// </summary>
        public static int Save(ReplacementFromSupplierDetail myReplacementFromSupplierDetail)
        {

            if (!myReplacementFromSupplierDetail.Validate())
            {
                throw new InvalidSaveOperationException("Can't save a replacementfromsupplierdetail in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }

            int identityValue = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spReplacementFromSupplierDetailInsertUpdateSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@replacement_from_supplier_id", myReplacementFromSupplierDetail.mReplacementFromSupplierId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@return_to_supplier_detail_id", myReplacementFromSupplierDetail.mReturnToSupplierDetailId);
                // A null reason is sent as an empty string, so this call never passes a null
                // reason. FillDataRecord reads reason with GetString, which would throw on a NULL
                // column.
                Helpers.CreateParameter(myCommand, DbType.String, "@reason", myReplacementFromSupplierDetail.mReason != null ? myReplacementFromSupplierDetail.mReason : "");
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@is_delivered", myReplacementFromSupplierDetail.mIsDelivered);
                // This is added after the line fields, so the command is complete before the
                // connection opens.
                Helpers.SetSaveParameters(myCommand, myReplacementFromSupplierDetail);
                myCommand.Connection.Open();
                int result = myCommand.ExecuteNonQuery();
                // A zero row count is treated as a concurrency conflict. The connection is closed
                // first so the exception does not leave it open.
                if (result == 0)
                {
                    myCommand.Connection.Close();
                    throw new DBConcurrencyException("Can't update replacementfromsupplierdetail as it has been updated by someone else");
                }
                else
                {
                    identityValue = Helpers.GetBusinessBaseId(myCommand);
                }
                myCommand.Connection.Close();
            }
            return identityValue;
        }
        #endregion

        #region Delete


        /// <summary>
        /// True when at least one row was affected, false otherwise.
        /// </summary>
        public static bool Delete(int id)
        {
            int result = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spReplacementFromSupplierDetailDeleteSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);
                myCommand.Connection.Open();
                result = myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
            }
            return result > 0;
        }
        #endregion
        #region Fill Business Entity
        /// <summary>
        /// Maps one row by column name, with the price column filling mUnitCost. Unit_name is the
        /// only column checked for NULL. Any other NULL column makes its typed getter throw, so the
        /// procedures must return non-null values for all the rest.
        /// </summary>
        private static ReplacementFromSupplierDetail FillDataRecord(IDataRecord myDataRecord)
        {
            ReplacementFromSupplierDetail myReplacementFromSupplierDetail = new ReplacementFromSupplierDetail();
            myReplacementFromSupplierDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myReplacementFromSupplierDetail.mReplacementFromSupplierId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("replacement_from_supplier_id"));
            myReplacementFromSupplierDetail.mReturnToSupplierDetailId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("return_to_supplier_detail_id"));
            myReplacementFromSupplierDetail.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name"));
            myReplacementFromSupplierDetail.mQuantity = myDataRecord.GetInt32(myDataRecord.GetOrdinal("quantity"));
            myReplacementFromSupplierDetail.mUnitCost = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("price"));
            // The name indexer returns DBNull.Value for a NULL column, which lets the GetString
            // call be skipped. mUnitName then keeps whatever value the new entity starts with.
            if(myDataRecord["unit_name"] != DBNull.Value)
                myReplacementFromSupplierDetail.mUnitName = myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));
            myReplacementFromSupplierDetail.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount"));
            myReplacementFromSupplierDetail.mReason = myDataRecord.GetString(myDataRecord.GetOrdinal("reason"));
            myReplacementFromSupplierDetail.mIsDelivered = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_delivered"));
            myReplacementFromSupplierDetail.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            return myReplacementFromSupplierDetail;
        }
        #endregion

    }
}

/*
 * Reads and writes supplier address records through stored procedures, one per operation, opening
 * a new command and connection for each call and closing it before returning. The read methods map
 * rows with FillDataRecord into SupplierAddressesDetail objects; GetList and SelectCountForGetList
 * run the same search procedure, the first for its rows and the second only for the count it
 * returns through @record_count. Save validates the entity, binds every address field with nulls
 * replaced by empty strings, treats zero affected rows as a concurrency conflict and returns the
 * id read back from the command; Delete reports whether any row was removed.
 */
namespace CalvaLin.Dal
{
    using System;
    using System.Data;
    using System.Data.Common;

    using CalvaLin.BusinessEntities;
    using CalvaLin.Validation;

    public class SupplierAddressesDetailDB
    {
        /// <summary>
        /// Returns null if the procedure produces no row for the id; rows beyond the first are not
        /// read.
        /// </summary>
        public static SupplierAddressesDetail GetItem(int supplieraddressesdetailId)
        {
            SupplierAddressesDetail mySupplierAddressesDetail = null;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
              cmd.CommandType = CommandType.StoredProcedure;
              cmd.CommandText = "syBa_spSupplierAddressesDetailSelectSingleItem";
            
              Helpers.CreateParameter(cmd, DbType.Int32, "@id", supplieraddressesdetailId);

              cmd.Connection.Open();
            
              using (DbDataReader dr = cmd.ExecuteReader())
              {
                  if (dr.Read())
                  { 
                      mySupplierAddressesDetail = FillDataRecord(dr);
                  }
                  dr.Close();
              }
              cmd.Connection.Close();
            }
            return mySupplierAddressesDetail;
        }
    
        /// <summary>
        /// Only the supplier id from the criteria is sent; the result is an empty collection, not
        /// null, when the supplier has no addresses.
        /// </summary>
        public static SupplierAddressesDetailCollection GetList(SupplierAddressesDetailCriteria supplieraddressesdetailCriteria)
        {
            SupplierAddressesDetailCollection mySupplierAddressesDetails = new SupplierAddressesDetailCollection();
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
              cmd.CommandType = CommandType.StoredProcedure;
              cmd.CommandText = "syBa_spSupplierAddressesDetailSearchList";

              Helpers.CreateParameter(cmd, DbType.Int32, "@supplier_id", supplieraddressesdetailCriteria.mSupplierId);

              cmd.Connection.Open();
              using (DbDataReader dr = cmd.ExecuteReader())
              {
                  // The collection made at declaration is kept as it is when there are no rows.
                  if (dr.HasRows)
                  {
                      mySupplierAddressesDetails = new SupplierAddressesDetailCollection();
                      while (dr.Read())
                      {
                          mySupplierAddressesDetails.Add(FillDataRecord(dr));
                      }
                      dr.Close();
                  }
              }
              cmd.Connection.Close();
            }
            return mySupplierAddressesDetails;
        }
        public static int SelectCountForGetList(SupplierAddressesDetailCriteria supplieraddressesdetailCriteria)
        {
          using (DbCommand cmd = AppConfiguration.CreateCommand())
          {
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "syBa_spSupplierAddressesDetailSearchList";
            // override record count variable
            DbParameter recordCount = cmd.CreateParameter();
            recordCount.DbType = DbType.Int32;
            // InputOutput starting at 0 lets the procedure overwrite the value while still sending
            // one in.
            recordCount.Direction = ParameterDirection.InputOutput;
            recordCount.ParameterName = "@record_count";
            recordCount.Value = 0;
            cmd.Parameters.Add(recordCount);

            Helpers.CreateParameter(cmd, DbType.Int32, "@supplier_id", supplieraddressesdetailCriteria.mSupplierId);
        
          cmd.Connection.Open();
          cmd.ExecuteNonQuery();
        
          cmd.Connection.Close();

          return (int)cmd.Parameters["@record_count"].Value;
          }
        }

        /// <summary>
        /// Throws InvalidSaveOperationException before opening a connection if Validate fails, and
        /// DBConcurrencyException if the procedure reports no rows changed.
        /// </summary>
        public static int Save(SupplierAddressesDetail mySupplierAddressesDetail)
        {
            if (!mySupplierAddressesDetail.Validate())
            {
                throw new InvalidSaveOperationException("Can't save a supplieraddressesdetail in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }
            
            int supplieraddressesdetailId = 0;
            
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spSupplierAddressesDetailInsertUpdateSingleItem";
                
                Helpers.CreateParameter(cmd, DbType.Int32, "@supplier_id", mySupplierAddressesDetail.mSupplierId);
                // mIsDefault is bound as a Boolean and read back with GetBoolean, so the
                // is_default column must be non-NULL for FillDataRecord to load it.
                Helpers.CreateParameter(cmd, DbType.Boolean, "@is_default", mySupplierAddressesDetail.mIsDefault);
                // Each text field falls back to an empty string when null, so the procedure never
                // receives a null for these; for example, an mLotNo of null is sent as "" in
                // @lot_no.
                Helpers.CreateParameter(cmd, DbType.String, "@contact_address", mySupplierAddressesDetail.mContactAddress ?? string.Empty);
                Helpers.CreateParameter(cmd, DbType.String, "@email_address", mySupplierAddressesDetail.mEmail ?? string.Empty);
                Helpers.CreateParameter(cmd, DbType.String, "@lot_no", mySupplierAddressesDetail.mLotNo ?? string.Empty);
                Helpers.CreateParameter(cmd, DbType.String, "@street", mySupplierAddressesDetail.mStreet ?? string.Empty);
                Helpers.CreateParameter(cmd, DbType.String, "@subdivision", mySupplierAddressesDetail.mSubdivision ?? string.Empty);
                Helpers.CreateParameter(cmd, DbType.String, "@barangay", mySupplierAddressesDetail.mBarangay ?? string.Empty);
                Helpers.CreateParameter(cmd, DbType.String, "@city", mySupplierAddressesDetail.mCity ?? string.Empty);
                Helpers.CreateParameter(cmd, DbType.String, "@province", mySupplierAddressesDetail.mProvince ?? string.Empty);
                Helpers.CreateParameter(cmd, DbType.String, "@zip_code", mySupplierAddressesDetail.mZipCode ?? string.Empty);
                Helpers.CreateParameter(cmd, DbType.String, "@country", mySupplierAddressesDetail.mCountry ?? string.Empty);
                Helpers.SetSaveParameters(cmd, mySupplierAddressesDetail);

                cmd.Connection.Open();
                int rowCount = cmd.ExecuteNonQuery();
                
                // Only a zero count is treated as a conflict; the connection is closed before
                // throwing.
                if (rowCount == 0)
                {
                    cmd.Connection.Close();
                    throw new DBConcurrencyException("Can't update supplieraddressesdetail as it has been updated by someone else");
                }

                // Read after execution because the command only carries the procedure's results
                // once it has run.
                supplieraddressesdetailId = Helpers.GetBusinessBaseId(cmd);
                
                cmd.Connection.Close();
            }
            return supplieraddressesdetailId;
        }
        /// <summary>
        /// True if the delete touched at least one row; false for an id that matched nothing.
        /// </summary>
        public static bool Delete(int id)
        {
            int rowAffected = 0;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
              cmd.CommandType = CommandType.StoredProcedure;
              cmd.CommandText = "syBa_spSupplierAddressesDetailDeleteSingleItem";
            
              Helpers.CreateParameter(cmd, DbType.Int32, "@id", id);
    
              cmd.Connection.Open();
              rowAffected = cmd.ExecuteNonQuery();
              cmd.Connection.Close();
            }
            return (rowAffected > 0);
        }
        
        /// <summary>
        /// Looks up each column by name, so result column order does not matter, but a missing
        /// column makes GetOrdinal throw and a NULL in any string column makes GetString throw;
        /// Save sends "" rather than null for the text columns it writes.
        /// </summary>
        private static SupplierAddressesDetail FillDataRecord(IDataRecord myDataRecord)
        {
            SupplierAddressesDetail mySupplierAddressesDetail = new SupplierAddressesDetail();
            mySupplierAddressesDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            mySupplierAddressesDetail.mSupplierId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("supplier_id"));
            mySupplierAddressesDetail.mIsDefault = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_default"));
            mySupplierAddressesDetail.mContactAddress = myDataRecord.GetString(myDataRecord.GetOrdinal("contact_address"));
            mySupplierAddressesDetail.mEmail = myDataRecord.GetString(myDataRecord.GetOrdinal("email_address"));
            // disable is read here but is not among the fields Save binds.
            mySupplierAddressesDetail.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            mySupplierAddressesDetail.mLotNo = myDataRecord.GetString(myDataRecord.GetOrdinal("lot_no"));
            mySupplierAddressesDetail.mStreet = myDataRecord.GetString(myDataRecord.GetOrdinal("street"));
            mySupplierAddressesDetail.mSubdivision = myDataRecord.GetString(myDataRecord.GetOrdinal("subdivision"));
            mySupplierAddressesDetail.mBarangay = myDataRecord.GetString(myDataRecord.GetOrdinal("barangay"));
            mySupplierAddressesDetail.mCity = myDataRecord.GetString(myDataRecord.GetOrdinal("city"));
            mySupplierAddressesDetail.mProvince = myDataRecord.GetString(myDataRecord.GetOrdinal("province"));
            mySupplierAddressesDetail.mZipCode = myDataRecord.GetString(myDataRecord.GetOrdinal("zip_code"));
            mySupplierAddressesDetail.mCountry = myDataRecord.GetString(myDataRecord.GetOrdinal("country"));
            return mySupplierAddressesDetail;
        }
    }
}

/*
 * Loads, lists, counts, saves and deletes supplier accreditation records through stored
 * procedures, one per operation, each run on its own command from AppConfiguration.CreateCommand
 * whose connection is opened just before execution and closed afterward. Reads go through
 * FillDataRecord, which turns the current reader row into a SupplierAccreditation, including the
 * three person names that Save never sends back. Save validates the entity first, binds its fields
 * plus whatever Helpers.SetSaveParameters adds, treats zero affected rows as a concurrency
 * conflict and then asks Helpers.GetBusinessBaseId for the resulting id. No state is kept between
 * calls.
 */
namespace CalvaLin.Dal
{
    using System;
    using System.Data;
    using System.Data.Common;

    using CalvaLin.BusinessEntities;
    using CalvaLin.Validation;

    public class SupplierAccreditationDB
    {
        /// <summary>
        /// Returns null when the procedure yields no row for the id; when it yields several, only
        /// the first is mapped and the rest are ignored.
        /// </summary>
        public static SupplierAccreditation GetItem(int supplieraccreditationId)
        {
            SupplierAccreditation mySupplierAccreditation = null;
            // The using block disposes the command even if execution throws; the explicit Close
            // call below runs only on the normal path.
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
              cmd.CommandType = CommandType.StoredProcedure;
              cmd.CommandText = "syBa_spSupplierAccreditationSelectSingleItem";
            
              Helpers.CreateParameter(cmd, DbType.Int32, "@id", supplieraccreditationId);

              cmd.Connection.Open();
            
              using (DbDataReader dr = cmd.ExecuteReader())
              {
                  if (dr.Read())
                  { 
                      mySupplierAccreditation = FillDataRecord(dr);
                  }
                  dr.Close();
              }
              cmd.Connection.Close();
            }
            return mySupplierAccreditation;
        }
    
        /// <summary>
        /// Always returns a collection, empty rather than null when the search finds nothing; only
        /// the criteria's supplier id is passed as a filter.
        /// </summary>
        public static SupplierAccreditationCollection GetList(SupplierAccreditationCriteria supplieraccreditationCriteria)
        {
            SupplierAccreditationCollection mySupplierAccreditations = new SupplierAccreditationCollection();
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
              cmd.CommandType = CommandType.StoredProcedure;
              cmd.CommandText = "syBa_spSupplierAccreditationSearchList";

              Helpers.CreateParameter(cmd, DbType.Int32, "@supplier_id", supplieraccreditationCriteria.mSupplierId);

              cmd.Connection.Open();
              using (DbDataReader dr = cmd.ExecuteReader())
              {
                  // With no rows the collection created above is returned unchanged, so callers
                  // can iterate the result without a null check.
                  if (dr.HasRows)
                  {
                      mySupplierAccreditations = new SupplierAccreditationCollection();
                      while (dr.Read())
                      {
                          mySupplierAccreditations.Add(FillDataRecord(dr));
                      }
                      dr.Close();
                  }
              }
              cmd.Connection.Close();
            }
            return mySupplierAccreditations;
        }
        public static int SelectCountForGetList(SupplierAccreditationCriteria supplieraccreditationCriteria)
        {
          using (DbCommand cmd = AppConfiguration.CreateCommand())
          {
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "syBa_spSupplierAccreditationSearchList";
            // override record count variable
            DbParameter recordCount = cmd.CreateParameter();
            recordCount.DbType = DbType.Int32;
            // InputOutput with a starting value of 0 so the parameter is sent in and its value can
            // be read back; output values are only populated once ExecuteNonQuery has returned.
            recordCount.Direction = ParameterDirection.InputOutput;
            recordCount.ParameterName = "@record_count";
            recordCount.Value = 0;
            cmd.Parameters.Add(recordCount);

            Helpers.CreateParameter(cmd, DbType.Int32, "@supplier_id", supplieraccreditationCriteria.mSupplierId);
        
          cmd.Connection.Open();
          cmd.ExecuteNonQuery();
        
          cmd.Connection.Close();

          // The unboxing cast requires the procedure to leave an integer here; a DBNull value
          // would make it throw InvalidCastException.
          return (int)cmd.Parameters["@record_count"].Value;
          }
        }

        /// <summary>
        /// Inserts or updates one accreditation and returns the id reported back for it; throws
        /// InvalidSaveOperationException before touching the database if Validate fails.
        /// </summary>
        public static int Save(SupplierAccreditation mySupplierAccreditation)
        {
            if (!mySupplierAccreditation.Validate())
            {
                throw new InvalidSaveOperationException("Can't save a supplieraccreditation in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }
            
            int supplieraccreditationId = 0;
            
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spSupplierAccreditationInsertUpdateSingleItem";
                
                Helpers.CreateParameter(cmd, DbType.DateTime, "@date", mySupplierAccreditation.mDate);
                Helpers.CreateParameter(cmd, DbType.Int32, "@supplier_id", mySupplierAccreditation.mSupplierId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@supplier_category_id", mySupplierAccreditation.mSupplierCategoryId);
                Helpers.CreateParameter(cmd, DbType.String, "@material", mySupplierAccreditation.mMaterial);
                Helpers.CreateParameter(cmd, DbType.String, "@status", mySupplierAccreditation.mStatus);
                Helpers.CreateParameter(cmd, DbType.Int32, "@prepared_by_id", mySupplierAccreditation.mPreparedById);
                Helpers.CreateParameter(cmd, DbType.Int32, "@checked_by_id", mySupplierAccreditation.mCheckedById);
                Helpers.CreateParameter(cmd, DbType.Int32, "@approved_by_id", mySupplierAccreditation.mApprovedById);
                Helpers.CreateParameter(cmd, DbType.String, "@remarks", mySupplierAccreditation.mRemarks);
                // Adds the parameters shared by saved business entities after the field
                // parameters, so all of them are attached before the command executes.
                Helpers.SetSaveParameters(cmd, mySupplierAccreditation);

                cmd.Connection.Open();
                int rowCount = cmd.ExecuteNonQuery();
                
                // Only exactly zero affected rows is read as a lost update, so the connection is
                // closed and DBConcurrencyException thrown; any other count, including a negative
                // one, continues to the id lookup.
                if (rowCount == 0)
                {
                    cmd.Connection.Close();
                    throw new DBConcurrencyException("Can't update supplieraccreditation as it has been updated by someone else");
                }

                // Must follow ExecuteNonQuery, since whatever it reads from the command is only
                // filled in after the procedure has run.
                supplieraccreditationId = Helpers.GetBusinessBaseId(cmd);
                
                cmd.Connection.Close();
            }
            return supplieraccreditationId;
        }
        /// <summary>
        /// Returns true when the procedure reports at least one affected row, false for an id that
        /// matched nothing.
        /// </summary>
        public static bool Delete(int id)
        {
            int rowAffected = 0;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
              cmd.CommandType = CommandType.StoredProcedure;
              cmd.CommandText = "syBa_spSupplierAccreditationDeleteSingleItem";
            
              Helpers.CreateParameter(cmd, DbType.Int32, "@id", id);
    
              cmd.Connection.Open();
              rowAffected = cmd.ExecuteNonQuery();
              cmd.Connection.Close();
            }
            return (rowAffected > 0);
        }
        
        /// <summary>
        /// Maps the current reader row by column name, so every column listed must be present in
        /// each procedure's result, and the typed getters reject NULL values; status and material
        /// are read in the reverse of the order Save binds them, which does not matter because
        /// lookup is by name.
        /// </summary>
        private static SupplierAccreditation FillDataRecord(IDataRecord myDataRecord)
        {
            SupplierAccreditation mySupplierAccreditation = new SupplierAccreditation();
            mySupplierAccreditation.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            mySupplierAccreditation.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            mySupplierAccreditation.mSupplierId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("supplier_id"));
            mySupplierAccreditation.mSupplierCategoryId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("supplier_category_id"));
            mySupplierAccreditation.mStatus = myDataRecord.GetString(myDataRecord.GetOrdinal("status"));
            mySupplierAccreditation.mMaterial = myDataRecord.GetString(myDataRecord.GetOrdinal("material"));
            mySupplierAccreditation.mPreparedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("prepared_by_id"));
            mySupplierAccreditation.mCheckedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("checked_by_id"));
            mySupplierAccreditation.mApprovedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("approved_by_id"));
            mySupplierAccreditation.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            // disable and the three name columns exist only on the read side; Save sends none of
            // them.
            mySupplierAccreditation.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            mySupplierAccreditation.mPreparedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("prepared_by_name"));
            mySupplierAccreditation.mCheckedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("checked_by_name"));
            mySupplierAccreditation.mApprovedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("approved_by_name"));
            return mySupplierAccreditation;
        }
    }
}

/*
 * Provides data access for supplier categories through stored procedures, each call opening and
 * closing its own connection on a command from AppConfiguration.CreateCommand. GetList and
 * SelectCountForGetList share one search procedure and the same filters: code and name are sent
 * only when non-empty, while id is always sent. Rows are turned into SupplierCategory objects by
 * FillDataRecord; Save validates, binds code, name, passing rate and post flag, treats zero
 * affected rows as a conflict and returns the id read back from the command.
 */
using System;
using System.Data;
using System.Data.Common;

using CalvaLin.BusinessEntities;
using CalvaLin.Validation;


namespace CalvaLin.Dal
{
    public class SupplierCategoryDB
    {
        /// <summary>
        /// Returns null when no category has the given id; only the first returned row is mapped.
        /// </summary>
        public static SupplierCategory GetItem(int supplierCategoryId)
        {
            SupplierCategory mySupplierCategory = null;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
              cmd.CommandType = CommandType.StoredProcedure;
              cmd.CommandText = "syBa_spSupplierCategorySelectSingleItem";
            
              Helpers.CreateParameter(cmd, DbType.Int32, "@id", supplierCategoryId);

              cmd.Connection.Open();
            
              using (DbDataReader dr = cmd.ExecuteReader())
              {
                  if (dr.Read())
                  { 
                      mySupplierCategory = FillDataRecord(dr);
                  }
                  dr.Close();
              }
              cmd.Connection.Close();
            }
            return mySupplierCategory;
        }
    
        /// <summary>
        /// Lists the categories matching the criteria's code, name and id.
        /// </summary>
        public static SupplierCategoryCollection GetList(SupplierCategoryCriteria supplierCategoryCriteria)
        {
            // Returned unchanged, and empty, when the search yields no rows, so callers never get
            // null.
            SupplierCategoryCollection mySupplierCategorys = new SupplierCategoryCollection();
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
              cmd.CommandType = CommandType.StoredProcedure;
              cmd.CommandText = "syBa_spSupplierCategorySearchList";
              // A null or empty code or name is left out of the parameter list entirely rather
              // than sent as an empty string, so the procedure's handling of an absent parameter
              // decides the match; for example, code "" and name "Raw" sends only @name and @id.
              if (!string.IsNullOrEmpty(supplierCategoryCriteria.mCode)) Helpers.CreateParameter(cmd, DbType.String, "@code", supplierCategoryCriteria.mCode);
              if (!string.IsNullOrEmpty(supplierCategoryCriteria.mName)) Helpers.CreateParameter(cmd, DbType.String, "@name", supplierCategoryCriteria.mName);
              // @id is bound unconditionally, unlike code and name.
              Helpers.CreateParameter(cmd, DbType.Int32, "@id", supplierCategoryCriteria.mId);
              cmd.Connection.Open();
              using (DbDataReader dr = cmd.ExecuteReader())
              {
                  if (dr.HasRows)
                  {
                      mySupplierCategorys = new SupplierCategoryCollection();
                      while (dr.Read())
                      {
                          mySupplierCategorys.Add(FillDataRecord(dr));
                      }
                      dr.Close();
                  }
              }
              cmd.Connection.Close();
            }
            return mySupplierCategorys;
        }
        public static int SelectCountForGetList(SupplierCategoryCriteria supplierCategoryCriteria)
        {
          using (DbCommand cmd = AppConfiguration.CreateCommand())
          {
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "syBa_spSupplierCategorySearchList";
            // override record count variable
            DbParameter recordCount = cmd.CreateParameter();
            recordCount.DbType = DbType.Int32;
            // InputOutput with an initial 0 so it can be read back after the procedure runs.
            recordCount.Direction = ParameterDirection.InputOutput;
            recordCount.ParameterName = "@record_count";
            recordCount.Value = 0;
            cmd.Parameters.Add(recordCount);

            if (!string.IsNullOrEmpty(supplierCategoryCriteria.mCode)) Helpers.CreateParameter(cmd, DbType.String, "@code", supplierCategoryCriteria.mCode);
            if (!string.IsNullOrEmpty(supplierCategoryCriteria.mName)) Helpers.CreateParameter(cmd, DbType.String, "@name", supplierCategoryCriteria.mName);
        
            Helpers.CreateParameter(cmd, DbType.Int32, "@id", supplierCategoryCriteria.mId);
          cmd.Connection.Open();
          cmd.ExecuteNonQuery();
        
          cmd.Connection.Close();

          return (int)cmd.Parameters["@record_count"].Value;
          }
        }

        /// <summary>
        /// Validation failure throws InvalidSaveOperationException before any database work; on
        /// success the returned id comes from Helpers.GetBusinessBaseId.
        /// </summary>
        public static int Save(SupplierCategory mySupplierCategory)
        {
            if (!mySupplierCategory.Validate())
            {
                throw new InvalidSaveOperationException("Can't save a meter in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }
            
            int supplierCategoryId = 0;
            
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spSupplierCategoryInsertUpdateSingleItem";
                
                Helpers.CreateParameter(cmd, DbType.String, "@code", mySupplierCategory.mCode);
                Helpers.CreateParameter(cmd, DbType.String, "@name", mySupplierCategory.mName);
                // mPassingRate is bound as Int32 and read back with GetInt32 in FillDataRecord.
                Helpers.CreateParameter(cmd, DbType.Int32, "@passing_rate", mySupplierCategory.mPassingRate);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@post", mySupplierCategory.mPost);
                Helpers.SetSaveParameters(cmd, mySupplierCategory);

                cmd.Connection.Open();
                int rowCount = cmd.ExecuteNonQuery();
                
                // Zero affected rows is treated as the row having been changed by someone else;
                // the connection is closed before DBConcurrencyException is raised.
                if (rowCount == 0)
                {
                    cmd.Connection.Close();
                    throw new DBConcurrencyException("Can't update meter as it has been updated by someone else");
                }

                // Placed after execution since values the procedure returns through the command
                // exist only once it has run.
                supplierCategoryId = Helpers.GetBusinessBaseId(cmd);
                
                cmd.Connection.Close();
            }
            return supplierCategoryId;
        }
        /// <summary>
        /// True when at least one row was removed, false otherwise.
        /// </summary>
        public static bool Delete(int id)
        {
            int rowAffected = 0;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
              cmd.CommandType = CommandType.StoredProcedure;
              cmd.CommandText = "syBa_spSupplierCategoryDeleteSingleItem";
            
              Helpers.CreateParameter(cmd, DbType.Int32, "@id", id);
    
              cmd.Connection.Open();
              rowAffected = cmd.ExecuteNonQuery();
              cmd.Connection.Close();
            }
            return (rowAffected > 0);
        }
        
        /// <summary>
        /// Fills every property the save path writes plus id and disable; each column must exist in
        /// the result and be non-NULL, since GetOrdinal throws on an unknown name and the typed
        /// getters reject NULL.
        /// </summary>
        private static SupplierCategory FillDataRecord(IDataRecord myDataRecord)
        {
            SupplierCategory mySupplierCategory = new SupplierCategory();
            mySupplierCategory.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            mySupplierCategory.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            mySupplierCategory.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            mySupplierCategory.mPassingRate = myDataRecord.GetInt32(myDataRecord.GetOrdinal("passing_rate"));
            mySupplierCategory.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            mySupplierCategory.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            return mySupplierCategory;
        }
    }
}

/*
 * Provides the database operations for supplier accreditation detail rows, each wrapping one
 * stored procedure on a fresh command whose connection is opened and closed within the call.
 * GetItem, GetList and SelectCountForGetList use the single-item and search procedures and map
 * rows with FillDataRecord; GetListSupplierAccreditationDetail uses a separate history procedure
 * and a second mapper, FillDataSupplierAccreditationDetail, because that result has a different
 * column set. Save and Delete write through their own procedures, with Save validating first and
 * treating zero affected rows as a concurrency conflict. The two mappers fill different subsets of
 * SupplierAccreditationDetail, so which list method produced an object decides which of its fields
 * are meaningful.
 */
namespace CalvaLin.Dal
{
    using System;
    using System.Data;
    using System.Data.Common;

    using CalvaLin.BusinessEntities;
    using CalvaLin.Validation;

    public class SupplierAccreditationDetailDB
    {
        /// <summary>
        /// Returns null when no row matches the id; only the first row of the result is mapped.
        /// </summary>
        public static SupplierAccreditationDetail GetItem(int supplieraccreditationdetailId)
        {
            SupplierAccreditationDetail mySupplierAccreditationDetail = null;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
              cmd.CommandType = CommandType.StoredProcedure;
              cmd.CommandText = "syBa_spSupplierAccreditationDetailSelectSingleItem";
            
              Helpers.CreateParameter(cmd, DbType.Int32, "@id", supplieraccreditationdetailId);

              cmd.Connection.Open();
            
              using (DbDataReader dr = cmd.ExecuteReader())
              {
                  if (dr.Read())
                  { 
                      mySupplierAccreditationDetail = FillDataRecord(dr);
                  }
                  dr.Close();
              }
              cmd.Connection.Close();
            }
            return mySupplierAccreditationDetail;
        }
    
        /// <summary>
        /// Filters on the criteria's supplier id only and returns an empty collection, never null,
        /// when nothing matches.
        /// </summary>
        public static SupplierAccreditationDetailCollection GetList(SupplierAccreditationDetailCriteria supplieraccreditationdetailCriteria)
        {
            SupplierAccreditationDetailCollection mySupplierAccreditationDetails = new SupplierAccreditationDetailCollection();
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
              cmd.CommandType = CommandType.StoredProcedure;
              cmd.CommandText = "syBa_spSupplierAccreditationDetailSearchList";

              Helpers.CreateParameter(cmd, DbType.Int32, "@supplier_id", supplieraccreditationdetailCriteria.mSupplierId);

              cmd.Connection.Open();
              using (DbDataReader dr = cmd.ExecuteReader())
              {
                  if (dr.HasRows)
                  {
                      mySupplierAccreditationDetails = new SupplierAccreditationDetailCollection();
                      while (dr.Read())
                      {
                          mySupplierAccreditationDetails.Add(FillDataRecord(dr));
                      }
                      dr.Close();
                  }
              }
              cmd.Connection.Close();
            }
            return mySupplierAccreditationDetails;
        }

		/// <summary>
		/// Returns history rows for one supplier from a different procedure than GetList; the
		/// objects carry date, category, criteria, percentage, rate and status, while their ids and
		/// other fields stay at the values a new SupplierAccreditationDetail starts with.
		/// </summary>
		public static SupplierAccreditationDetailCollection GetListSupplierAccreditationDetail(SupplierAccreditationDetailCriteria criteria)
		{
			SupplierAccreditationDetailCollection mySupplierAccreditationDetails = new SupplierAccreditationDetailCollection();
			using (DbCommand cmd = AppConfiguration.CreateCommand())
			{
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "syBa_GetSupplierAccreditationDetailsHistory";

				Helpers.CreateParameter(cmd, DbType.Int32, "@supplier_id", criteria.mSupplierId);

				cmd.Connection.Open();
				using (DbDataReader dr = cmd.ExecuteReader())
				{
					// As in GetList, an empty result leaves the collection created above in place,
					// so the caller gets an empty collection rather than null.
					if (dr.HasRows)
					{
						mySupplierAccreditationDetails = new SupplierAccreditationDetailCollection();
						while (dr.Read())
						{
							mySupplierAccreditationDetails.Add(FillDataSupplierAccreditationDetail(dr));
						}
						dr.Close();
					}
				}
				cmd.Connection.Close();
			}
			return mySupplierAccreditationDetails;
		}

		public static int SelectCountForGetList(SupplierAccreditationDetailCriteria supplieraccreditationdetailCriteria)
        {
          using (DbCommand cmd = AppConfiguration.CreateCommand())
          {
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "syBa_spSupplierAccreditationDetailSearchList";
            // override record count variable
            DbParameter recordCount = cmd.CreateParameter();
            recordCount.DbType = DbType.Int32;
            // InputOutput seeded with 0 so the value can both be sent and read back after
            // execution.
            recordCount.Direction = ParameterDirection.InputOutput;
            recordCount.ParameterName = "@record_count";
            recordCount.Value = 0;
            cmd.Parameters.Add(recordCount);

            Helpers.CreateParameter(cmd, DbType.Int32, "@supplier_id", supplieraccreditationdetailCriteria.mSupplierId);
        
          cmd.Connection.Open();
          cmd.ExecuteNonQuery();
        
          cmd.Connection.Close();

          return (int)cmd.Parameters["@record_count"].Value;
          }
        }

        /// <summary>
        /// Validates first and throws InvalidSaveOperationException without any database call if
        /// that fails; otherwise returns the id read back from the command.
        /// </summary>
        public static int Save(SupplierAccreditationDetail mySupplierAccreditationDetail)
        {
            if (!mySupplierAccreditationDetail.Validate())
            {
                throw new InvalidSaveOperationException("Can't save a supplieraccreditationdetail in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }
            
            int supplieraccreditationdetailId = 0;
            
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spSupplierAccreditationDetailInsertUpdateSingleItem";
                
                Helpers.CreateParameter(cmd, DbType.Int32, "@supplier_id", mySupplierAccreditationDetail.mSupplierId);
                // The entity's mSupplierCategoryDetailId is bound to @supplier_criteria_id, the
                // same column FillDataRecord reads back into that field, so the two names must
                // stay paired in both directions.
                Helpers.CreateParameter(cmd, DbType.Int32, "@supplier_criteria_id", mySupplierAccreditationDetail.mSupplierCategoryDetailId);
                // Rate is sent as Int32, matching the GetInt32 read of the rate column in both
                // mappers.
                Helpers.CreateParameter(cmd, DbType.Int32, "@rate", mySupplierAccreditationDetail.mRate);
                Helpers.SetSaveParameters(cmd, mySupplierAccreditationDetail);

                cmd.Connection.Open();
                int rowCount = cmd.ExecuteNonQuery();
                
                // Zero affected rows means the insert or update did not apply; it is reported as a
                // concurrency conflict after closing the connection.
                if (rowCount == 0)
                {
                    cmd.Connection.Close();
                    throw new DBConcurrencyException("Can't update supplieraccreditationdetail as it has been updated by someone else");
                }

                // Must come after execution, because whatever it reads from the command is only
                // set once the procedure has run.
                supplieraccreditationdetailId = Helpers.GetBusinessBaseId(cmd);
                
                cmd.Connection.Close();
            }
            return supplieraccreditationdetailId;
        }
        /// <summary>
        /// True when at least one row was deleted, false when the id matched none.
        /// </summary>
        public static bool Delete(int id)
        {
            int rowAffected = 0;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
              cmd.CommandType = CommandType.StoredProcedure;
              cmd.CommandText = "syBa_spSupplierAccreditationDetailDeleteSingleItem";
            
              Helpers.CreateParameter(cmd, DbType.Int32, "@id", id);
    
              cmd.Connection.Open();
              rowAffected = cmd.ExecuteNonQuery();
              cmd.Connection.Close();
            }
            return (rowAffected > 0);
        }


        /// <summary>
        /// Maps rows from the single-item and search procedures; each named column must be present
        /// and non-NULL, since GetOrdinal throws for an unknown name and the typed getters reject
        /// NULL.
        /// </summary>
        private static SupplierAccreditationDetail FillDataRecord(IDataRecord myDataRecord)
        {
            SupplierAccreditationDetail mySupplierAccreditationDetail = new SupplierAccreditationDetail();
            mySupplierAccreditationDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            mySupplierAccreditationDetail.mSupplierCategoryDetailId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("supplier_criteria_id"));
            mySupplierAccreditationDetail.mRate = myDataRecord.GetInt32(myDataRecord.GetOrdinal("rate"));
            mySupplierAccreditationDetail.mSupplierId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("supplier_id"));
            mySupplierAccreditationDetail.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            mySupplierAccreditationDetail.mCriteriaName = myDataRecord.GetString(myDataRecord.GetOrdinal("criteria_name"));
            // The percentage column fills mCriteriaPercent here and in the history mapper, so both
            // result shapes must use that column name.
            mySupplierAccreditationDetail.mCriteriaPercent = myDataRecord.GetInt32(myDataRecord.GetOrdinal("percentage"));
            // mMyId receives the same id column as mId, so the two fields hold equal values after
            // loading.
            mySupplierAccreditationDetail.mMyId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            return mySupplierAccreditationDetail;
        }

		/// <summary>
		/// Maps rows of the history procedure, whose criteria column is named criteria rather than
		/// criteria_name; it sets mDate, mCategory and mStatus, which FillDataRecord leaves unset,
		/// and leaves the id fields unset.
		/// </summary>
		private static SupplierAccreditationDetail FillDataSupplierAccreditationDetail(IDataRecord myDataRecord)
		{
			SupplierAccreditationDetail mySupplierAccreditationDetail = new SupplierAccreditationDetail();
			mySupplierAccreditationDetail.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
			mySupplierAccreditationDetail.mCategory = myDataRecord.GetString(myDataRecord.GetOrdinal("category"));
			mySupplierAccreditationDetail.mCriteriaName = myDataRecord.GetString(myDataRecord.GetOrdinal("criteria"));
			mySupplierAccreditationDetail.mCriteriaPercent = myDataRecord.GetInt32(myDataRecord.GetOrdinal("percentage"));
			mySupplierAccreditationDetail.mRate = myDataRecord.GetInt32(myDataRecord.GetOrdinal("rate"));
			mySupplierAccreditationDetail.mStatus = myDataRecord.GetString(myDataRecord.GetOrdinal("status"));
			return mySupplierAccreditationDetail;
		}

	}
}

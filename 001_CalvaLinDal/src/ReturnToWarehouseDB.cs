/*
 * Searches, counts, saves and deletes return-to-warehouse records through stored procedures,
 * mapping rows to ReturnToWarehouse with FillDataRecord. GetList and SelectCountForGetList call
 * the same search procedure with the same optional date filters. Save checks the entity's Validate
 * result before any database work. Save and FillDataRecord both translate the three cancellation
 * fields between entity values and database nulls. Each call uses its own command and connection.
 */
using System;
using System.Data;
using CalvaLin.BusinessEntities;
using System.Data.Common;

namespace CalvaLin.Dal
{
    public class ReturnToWarehouseDB
    {
        /// <summary>
        /// Returns null when the id matches no row. If several rows come back, only the first is
        /// mapped.
        /// </summary>
        public static ReturnToWarehouse GetItem(int returntowarehouseId)
        {
            ReturnToWarehouse returntowarehouse = null;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReturnToWarehouseSelectSingleItem";				
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", returntowarehouseId);
                cmd.Connection.Open();
                using (DbDataReader dr = cmd.ExecuteReader())
                {
                    if (dr.Read()) 
                    {
                        returntowarehouse = FillDataRecord(dr);
                    }
                    dr.Close();
                }
                cmd.Connection.Close();
            }
            return returntowarehouse;
        }

        public static ReturnToWarehouseCollection GetList(ReturnToWarehouseCriteria returntowarehouseCriteria)
        {
            ReturnToWarehouseCollection returntowarehouseCollection = new ReturnToWarehouseCollection();

            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReturnToWarehouseSearchList";
                if (returntowarehouseCriteria.mStartDate != DateTime.MinValue) Helpers.CreateParameter(cmd, DbType.DateTime, "@start_date", returntowarehouseCriteria.mStartDate);
				if (returntowarehouseCriteria.mEndDate != DateTime.MinValue) Helpers.CreateParameter(cmd, DbType.DateTime, "@end_date", returntowarehouseCriteria.mEndDate);

                cmd.Connection.Open();
                using (DbDataReader dr = cmd.ExecuteReader())
                {
                    if (dr.HasRows)
                    {
                        returntowarehouseCollection = new ReturnToWarehouseCollection();

                        while (dr.Read())
                        {
                            returntowarehouseCollection.Add(FillDataRecord(dr));
                        }

                        dr.Close();
                    }
                }

                cmd.Connection.Close();
            }

            return returntowarehouseCollection;
        }

        public static int SelectCountForGetList(ReturnToWarehouseCriteria returntowarehouseCriteria)
        {
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReturnToWarehouseSearchList";

                DbParameter recordcount = cmd.CreateParameter();
                recordcount.DbType = DbType.Int32;
                recordcount.Direction = ParameterDirection.InputOutput;
                recordcount.ParameterName = "@record_count";
                recordcount.Value = 0;
                cmd.Parameters.Add(recordcount);
                if (returntowarehouseCriteria.mStartDate != DateTime.MinValue) Helpers.CreateParameter(cmd, DbType.DateTime, "@start_date", returntowarehouseCriteria.mStartDate);
				if (returntowarehouseCriteria.mEndDate != DateTime.MinValue) Helpers.CreateParameter(cmd, DbType.DateTime, "@end_date", returntowarehouseCriteria.mEndDate);

                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                cmd.Connection.Close();

                return (int)cmd.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Validation runs first, so an invalid entity raises InvalidSaveOperationException before
        /// any command or connection exists. mDate and mNumber are not sent, so those values reach
        /// an entity only through FillDataRecord.
        /// </summary>
        public static int Save(ReturnToWarehouse myReturnToWarehouse)
        {
            if (!myReturnToWarehouse.Validate())
            {
                throw new Validation.InvalidSaveOperationException("Can't save a returntowarehouse in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }

            int id = 0;
            
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReturnToWarehouseInsertUpdateSingleItem";               
                Helpers.CreateParameter(cmd, DbType.Int32, "@issuance_id", myReturnToWarehouse.mIssuanceId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@prepared_by_id", myReturnToWarehouse.mPreparedById);
                Helpers.CreateParameter(cmd, DbType.Int32, "@return_by_id", myReturnToWarehouse.mReturnById);
                Helpers.CreateParameter(cmd, DbType.Int32, "@checked_by_id", myReturnToWarehouse.mCheckedById);
                Helpers.CreateParameter(cmd, DbType.Int32, "@received_by_id", myReturnToWarehouse.mReceivedById);
                Helpers.CreateParameter(cmd, DbType.String, "@remarks", myReturnToWarehouse.mRemarks);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@post", myReturnToWarehouse.mPost);

                // A null mCancelledBy or mCancelledRemarks is sent as DBNull.Value.ToString(),
                // which is an empty string. An unset cancelled date, DateTime.MinValue, is sent as
                // DBNull.Value instead.
                Helpers.CreateParameter(cmd, DbType.String, "@cancelled_by", myReturnToWarehouse.mCancelledBy ?? System.DBNull.Value.ToString());
                if (myReturnToWarehouse.mCancelledDate != System.DateTime.MinValue)
                    Helpers.CreateParameter(cmd, DbType.DateTime, "@cancelled_date", myReturnToWarehouse.mCancelledDate);
                else
                    Helpers.CreateParameter(cmd, DbType.DateTime, "@cancelled_date", System.DBNull.Value);
                Helpers.CreateParameter(cmd, DbType.String, "@cancelled_remarks", myReturnToWarehouse.mCancelledRemarks ?? System.DBNull.Value.ToString());

                // Helpers.SetSaveParameters receives the whole entity and adds its parameters
                // after the record fields above.
                Helpers.SetSaveParameters(cmd, myReturnToWarehouse);

                cmd.Connection.Open();
                
                // Zero affected rows raises DBConcurrencyException after the connection is closed.
                // -1, returned when the procedure reports no count, goes on to the id lookup
                // through Helpers.GetBusinessBaseId.
                int rowAffected = cmd.ExecuteNonQuery();

				if (rowAffected == 0)
				{
					cmd.Connection.Close();
					throw new DBConcurrencyException("Can't update returntowarehouse as it has been updated by someone else");
				}

                id = Helpers.GetBusinessBaseId(cmd);

                cmd.Connection.Close();
            }

            return id;
        }

        /// <summary>
        /// Returns true only when the procedure reports one or more affected rows. An unknown id,
        /// or -1 for no reported count, gives false.
        /// </summary>
        public static bool Delete(int id)
        {
            int rowAffected = 0;

            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReturnToWarehouseDeleteSingleItem";
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", id);

                cmd.Connection.Open();
                rowAffected = cmd.ExecuteNonQuery();
                cmd.Connection.Close();
            }

            return rowAffected > 0;
        }

        /// <summary>
        /// Required columns are looked up by name and must be non-null, or the typed getters throw.
        /// The three cancellation columns may be null. Each is checked through the indexer first,
        /// and a null leaves the field as the new entity holds it. This mirrors Save, which sends
        /// an unset cancelled date as a database null.
        /// </summary>
        private static ReturnToWarehouse FillDataRecord(IDataRecord myDataRecord)
        {
            ReturnToWarehouse returntowarehouse = new ReturnToWarehouse();

            returntowarehouse.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            returntowarehouse.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            returntowarehouse.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            returntowarehouse.mIssuanceId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("issuance_id"));
            returntowarehouse.mPreparedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("prepared_by_id"));
            returntowarehouse.mReturnById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("return_by_id"));
            returntowarehouse.mCheckedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("checked_by_id"));
            returntowarehouse.mReceivedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("received_by_id"));
            returntowarehouse.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            returntowarehouse.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            returntowarehouse.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            returntowarehouse.mIssuanceNo = myDataRecord.GetString(myDataRecord.GetOrdinal("issuance_no"));
            returntowarehouse.mPreparedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("prepared_by_name"));
            returntowarehouse.mReturnByName = myDataRecord.GetString(myDataRecord.GetOrdinal("return_by_name"));
            returntowarehouse.mCheckedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("checked_by_name"));

            if (myDataRecord["cancelled_by"] != System.DBNull.Value)
                returntowarehouse.mCancelledBy = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_by"));
            if (myDataRecord["cancelled_date"] != System.DBNull.Value)
                returntowarehouse.mCancelledDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("cancelled_date"));
            if (myDataRecord["cancelled_remarks"] != System.DBNull.Value)
                returntowarehouse.mCancelledRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("cancelled_remarks"));

            return returntowarehouse;
        }
    }
}

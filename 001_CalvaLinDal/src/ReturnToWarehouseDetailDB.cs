#region Using Directives

using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;

using CalvaLin.Validation;
using CalvaLin.BusinessEntities;

#endregion

namespace CalvaLin.Dal
{
    /// <summary>
    /// Provides methods for executing database CRUD operations for ReturnToWarehouseDetail.
    /// </summary>
    public class ReturnToWarehouseDetailDB
    {
        /// <summary>
        /// Gets a single item using an id number.
        /// </summary>
        /// <param name="returntowarehousedetailId"> An integer parameter containing the id to search. </param>
        /// <returns> A <see cref="BusinessEntities.ReturnToWarehouseDetail"/> instance. </returns>
        public static ReturnToWarehouseDetail GetItem(int returntowarehousedetailId)
        {
            // Stays null when the procedure returns no row, so callers must check for null rather
            // than expect an exception for an unknown id.
            ReturnToWarehouseDetail myReturnToWarehouseDetail = null;

            //Create the Command
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                //Set the Command Type
                cmd.CommandType = CommandType.StoredProcedure;
                // The procedure name is resolved in the database the configured connection points
                // at, unlike the fully qualified Rsm procedures.
                cmd.CommandText = "syBa_spReturnToWarehouseDetailSelectSingleItem";

                Helpers.CreateParameter(cmd, DbType.Int32, "@id", returntowarehousedetailId);

                //Set Command Behavior in this context to ddo all the Database work and Open the Database Connection
                cmd.Connection.Open();
	
                //Use the DataReader to get one item
                using (DbDataReader myDataReader = cmd.ExecuteReader())
                {
                    // Only the first row is read; if the procedure returned several rows for one
                    // id, the rest would be ignored.
                    if (myDataReader.Read())
                    {
                        myReturnToWarehouseDetail = FillDataRecord(myDataReader);
                    }

                    // Closing the reader before the connection is required, because a connection
                    // with an open reader cannot run another command.
                    myDataReader.Close();

                }
                cmd.Connection.Close();
            }

            //Return the instance of ReturnToWarehouseDetail
            return myReturnToWarehouseDetail;
        }

        /// <summary>
        /// Gets a all Records
        /// </summary>
        /// <returns>
        /// A <see cref="BusinessEntities.ReturnToWarehouseDetail"/> Collection.
        /// </returns>
        public static ReturnToWarehouseDetailCollection GetList(ReturnToWarehouseDetailCriteria returntowarehousedetailCriteria)
        {
            //Create the Collection
            ReturnToWarehouseDetailCollection myReturnToWarehouseDetailCollection = new ReturnToWarehouseDetailCollection();

            //Create the Command
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                //Set the Command Type
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReturnToWarehouseDetailSearchList";

                // All three criteria fields go to the procedure as Int32 values; how zero or unset
                // values are treated as "no filter" is decided inside the procedure.
                Helpers.CreateParameter(cmd, DbType.Int32, "@return_to_warehouse_id", returntowarehousedetailCriteria.mReturnToWarehouseId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@product_id", returntowarehousedetailCriteria.mProductId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", returntowarehousedetailCriteria.mId);

                //Set Command Behavior in this context to ddo all the Database work and Open the Database Connection
                cmd.Connection.Open();

                //Execute the Command and return a list filled with all the elements in the Database DataReader
                using (DbDataReader myDataReader = cmd.ExecuteReader())
                {
                    // When there are no rows the empty collection created at the top is returned,
                    // so callers always get a non-null collection.
                    if (myDataReader.HasRows)
                    {
                        // Replaces the collection created above with a new empty one; either way
                        // the loop starts from an empty collection.
                        myReturnToWarehouseDetailCollection = new ReturnToWarehouseDetailCollection();

                        while (myDataReader.Read())
                        {
                            myReturnToWarehouseDetailCollection.Add(FillDataRecord(myDataReader));
                        }
                        myDataReader.Close();
                    }
                }
                cmd.Connection.Close();


            }
            //Return the List
            return myReturnToWarehouseDetailCollection;
        }

        /// <summary>
        /// Gets a count of a all Records
        /// </summary>
        /// <returns>
        /// A integer count
        /// </returns>
        public static int SelectCountForGetList(ReturnToWarehouseDetailCriteria returntowarehousedetailCriteria)
        {
            //Create the Command
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                //Set the Command Type
                cmd.CommandType = CommandType.StoredProcedure;
                // The count uses the same search procedure as GetList, so it depends on that
                // procedure setting @record_count when the parameter is supplied.
                cmd.CommandText = "syBa_spReturnToWarehouseDetailSearchList"; 

                // The parameter is InputOutput and starts at 0 so the procedure receives a value
                // even if it only writes the count back.
                DbParameter countParam = cmd.CreateParameter();
                countParam.DbType = DbType.Int32;
                countParam.Direction = System.Data.ParameterDirection.InputOutput;
                countParam.ParameterName = "@record_count";
                countParam.Value = 0;
                cmd.Parameters.Add(countParam);

                // These filters must match the ones GetList sends, or the count and the listed
                // rows will disagree.
                Helpers.CreateParameter(cmd, DbType.Int32, "@return_to_warehouse_id", returntowarehousedetailCriteria.mReturnToWarehouseId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@product_id", returntowarehousedetailCriteria.mProductId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", returntowarehousedetailCriteria.mId);

                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                cmd.Connection.Close();
                // The unboxing cast throws if the procedure leaves @record_count as DBNull, so the
                // procedure must always assign it.
                return (int)cmd.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Inserts  the <see cref="BusinessEntities.ReturnToWarehouseDetail"/> instances properties into the database.
        /// If myID parameter is zero it inserts a new Record with the passed ReturnToWarehouseDetail properties.
        /// </summary>
        /// <param name="myReturnToWarehouseDetail"> A <see cref="ReturnToWarehouseDetail"/> instance</param>
        /// <returns>
        /// An integer myint
        /// </returns>
        public static int Save(ReturnToWarehouseDetail myReturnToWarehouseDetail)
        {
            //Check the validity of the instance we are trying to send.
            if (!myReturnToWarehouseDetail.Validate())
                 throw new InvalidSaveOperationException("Can't save a returntowarehousedetail in an Invalid state. Make sure that IsValid() returns true before you call Save().");

            // Holds the id reported back by the procedure; it is only read after a successful
            // execute.
            int myint = 0;
            
            //Create the Command
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                //Set the Command Type
                cmd.CommandType = CommandType.StoredProcedure;
                // One procedure handles both insert and update; which one happens depends on the
                // id and save values added by SetSaveParameters.
                cmd.CommandText = "syBa_spReturnToWarehouseDetailInsertUpdateSingleItem";

                //Set the Base Database Command Properties
                Helpers.CreateParameter(cmd, DbType.Int32, "@return_to_warehouse_id", myReturnToWarehouseDetail.mReturnToWarehouseId);
                // The issuance detail id is saved but GetList cannot filter on it; only return,
                // product and id are search criteria.
                Helpers.CreateParameter(cmd, DbType.Int32, "@issuance_detail_id", myReturnToWarehouseDetail.mIssuanceDetailId);
                Helpers.CreateParameter(cmd, DbType.Int32, "@product_id", myReturnToWarehouseDetail.mProductId);
                // Quantity is sent as Decimal; the column precision in the database bounds what
                // survives the round trip.
                Helpers.CreateParameter(cmd, DbType.Decimal, "@quantity", myReturnToWarehouseDetail.mQuantity);
                // A null remark is stored as an empty string, so FillDataRecord's GetString on
                // "remarks" does not meet a DBNull for rows saved here.
                Helpers.CreateParameter(cmd, DbType.String, "@remarks", myReturnToWarehouseDetail.mRemarks == null ? "" : myReturnToWarehouseDetail.mRemarks);

                //Set Special SaveParameters on all Save Operations
                Helpers.SetSaveParameters(cmd, myReturnToWarehouseDetail);

                //Set Command Behavior in this context to ddo all the Database work and Open the Database Connection
                cmd.Connection.Open();

                //Execute the Command and Get the No of Rows Affected
                int affected = cmd.ExecuteNonQuery();

                //Ensure at the Operation was performed on over one Row
                if (affected == 0)
                {
                    cmd.Connection.Close();
                    throw new DBConcurrencyException("Can't update returntowarehousedetail as it has been updated by someone else");
                }

                //Get the Id of the Record that was updated
                myint = Helpers.GetBusinessBaseId(cmd);

                //Close the Database Connection
                cmd.Connection.Close();
            }
            //Return the Id of the Row
            return myint;
        }

        /// <summary>
        /// Deletes a specific Record on the Database using the Passed <c>key</c>
        /// </summary>
        /// <param name="id">An integer parameter</param>
        /// <returns>A boolean true or false if succcessful</returns>
        public static bool Delete(int id)
        {
            // Stays 0 if nothing is deleted, so the method returns false for an id that no longer
            // exists rather than throwing.
            int affected = 0;

            //Create the Command
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReturnToWarehouseDetailDeleteSingleItem";

                Helpers.CreateParameter(cmd, DbType.Int32, "@id", id);

                cmd.Connection.Open();

                affected = cmd.ExecuteNonQuery();
                cmd.Connection.Close();
            }

            // A positive count is reported as success; the procedure's row count setting decides
            // whether this value is meaningful.
            return affected > 0;
        }

        /// <summary>
        /// Fill <see cref="BusinessEntities.ReturnToWarehouseDetail"/> instance using a specific database datarecord
        /// </summary>
        /// <param name="myDataRecord"> Database IDataRecord instance</param>
        /// <returns> Returns a <see cref="BusinessEntities.ReturnToWarehouseDetail"/> instance </returns>
        private static ReturnToWarehouseDetail FillDataRecord(IDataRecord myDataRecord)
        {
            // Every column below is read with a typed getter, so a NULL in any of them throws; the
            // procedures must return non-null values.
            ReturnToWarehouseDetail myReturnToWarehouseDetail = new ReturnToWarehouseDetail();

            // Columns are looked up by name, so column order in the procedure's result set does
            // not matter but names must match exactly.
            myReturnToWarehouseDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myReturnToWarehouseDetail.mReturnToWarehouseId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("return_to_warehouse_id"));
            myReturnToWarehouseDetail.mIssuanceDetailId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("issuance_detail_id"));
            myReturnToWarehouseDetail.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_id"));
            myReturnToWarehouseDetail.mQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("quantity"));
            myReturnToWarehouseDetail.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            myReturnToWarehouseDetail.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));

            // These joined display columns come from the select procedures, so both the
            // single-item and list procedures must return them.
            myReturnToWarehouseDetail.mProductCode = myDataRecord.GetString(myDataRecord.GetOrdinal("product_code"));
            myReturnToWarehouseDetail.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name"));
            myReturnToWarehouseDetail.mUnitName = myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));
            // QuantityIssued is the issuance line's quantity, which the returned Quantity is part of.
            myReturnToWarehouseDetail.mQuantityIssued = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("issued_quantity"));
            myReturnToWarehouseDetail.mIssuanceNo = myDataRecord.GetString(myDataRecord.GetOrdinal("issuance_no"));
            myReturnToWarehouseDetail.mPoNo = myDataRecord.GetString(myDataRecord.GetOrdinal("po_no"));
            myReturnToWarehouseDetail.mRrNo = myDataRecord.GetString(myDataRecord.GetOrdinal("rr_no"));

            return myReturnToWarehouseDetail;
        }
    }
}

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
    /// Provides methods for executing database CRUD operations for RoleAccessDetail.
    /// </summary>
    public class RoleAccessDetailDB
    {
        /// <summary>
        /// Gets a single item using an id number.
        /// </summary>
        /// <param name="roleaccessdetailId"> An integer parameter containing the id to search. </param>
        /// <returns> A <see cref="BusinessEntities.RoleAccessDetail"/> instance. </returns>
        public static RoleAccessDetail GetItem(int roleaccessdetailId)
        {
            // Stays null when the id matches nothing.
            RoleAccessDetail myRoleAccessDetail = null;

            //Create the Command
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                //Set the Command Type
                cmd.CommandType = CommandType.StoredProcedure;
                // Unqualified name, so the procedure is looked up in the connection's current
                // database.
                cmd.CommandText = "syBa_spRoleAccessDetailSelectSingleItem";

                // The id is the only parameter the procedure receives.
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", roleaccessdetailId);

                //Set Command Behavior in this context to ddo all the Database work and Open the Database Connection
                cmd.Connection.Open();
	
                //Use the DataReader to get one item
                using (DbDataReader myDataReader = cmd.ExecuteReader())
                {
                    // Only the first row is mapped; any further rows are ignored.
                    if (myDataReader.Read())
                    {
                        myRoleAccessDetail = FillDataRecord(myDataReader);
                    }

                    // Closed before the connection so no active reader remains on it.
                    myDataReader.Close();

                }
                cmd.Connection.Close();
            }

            //Return the instance of RoleAccessDetail
            return myRoleAccessDetail;
        }

        /// <summary>
        /// Gets a all Records
        /// </summary>
        /// <returns>
        /// A <see cref="BusinessEntities.RoleAccessDetail"/> Collection.
        /// </returns>
        public static RoleAccessDetailCollection GetList(RoleAccessDetailCriteria roleaccessdetailCriteria)
        {
            //Create the Collection
            RoleAccessDetailCollection myRoleAccessDetailCollection = new RoleAccessDetailCollection();

            //Create the Command
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                //Set the Command Type
                cmd.CommandType = CommandType.StoredProcedure;
                // The list is filtered by role access id only.
                cmd.CommandText = "syBa_spRoleAccessDetailSearchList";

                // The parameter here is named @roleaccess_id while Save uses @role_access_id; each
                // name must match its own procedure.
                Helpers.CreateParameter(cmd, DbType.Int32, "@roleaccess_id", roleaccessdetailCriteria.mRoleAccessId);

                //Set Command Behavior in this context to ddo all the Database work and Open the Database Connection
                cmd.Connection.Open();

                //Execute the Command and return a list filled with all the elements in the Database DataReader
                using (DbDataReader myDataReader = cmd.ExecuteReader())
                {
                    // An empty result returns the empty collection created above, never null.
                    if (myDataReader.HasRows)
                    {
                        // Starts over with an empty collection before filling it.
                        myRoleAccessDetailCollection = new RoleAccessDetailCollection();

                        // Each row becomes one entity via FillDataRecord, keeping the procedure's
                        // row order.
                        while (myDataReader.Read())
                        {
                            myRoleAccessDetailCollection.Add(FillDataRecord(myDataReader));
                        }
                        // Closed before the connection is closed.
                        myDataReader.Close();
                    }
                }
                cmd.Connection.Close();


            }
            //Return the List
            return myRoleAccessDetailCollection;
        }

        /// <summary>
        /// Gets a count of a all Records
        /// </summary>
        /// <returns>
        /// A integer count
        /// </returns>
        public static int SelectCountForGetList(RoleAccessDetail roleaccessdetailCriteria)
        {
            //Create the Command
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                //Set the Command Type
                cmd.CommandType = CommandType.StoredProcedure;
                // Shares the search procedure with GetList and relies on it assigning
                // @record_count.
                cmd.CommandText = "syBa_spRoleAccessDetailSearchList"; 

                // InputOutput with a starting value of 0 so a value is always supplied to the
                // procedure.
                DbParameter countParam = cmd.CreateParameter();
                countParam.DbType = DbType.Int32;
                countParam.Direction = System.Data.ParameterDirection.InputOutput;
                countParam.ParameterName = "@record_count";
                countParam.Value = 0;
                cmd.Parameters.Add(countParam);

                Helpers.CreateParameter(cmd, DbType.Int32, "@roleaccess_id", roleaccessdetailCriteria.mRoleAccessId);

                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                cmd.Connection.Close();
                // Throws on the cast if the procedure leaves the count as DBNull.
                return (int)cmd.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Inserts  the <see cref="BusinessEntities.RoleAccessDetail"/> instances properties into the database.
        /// If myID parameter is zero it inserts a new Record with the passed RoleAccessDetail properties.
        /// </summary>
        /// <param name="myRoleAccessDetail"> A <see cref="RoleAccessDetail"/> instance</param>
        /// <returns>
        /// An integer myint
        /// </returns>
        public static int Save(RoleAccessDetail myRoleAccessDetail)
        {
            // Receives the id the procedure reports after saving.
            int myint = 0;
            
            //Create the Command
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                //Set the Command Type
                cmd.CommandType = CommandType.StoredProcedure;
                // One procedure handles both insert and update of a permission row.
                cmd.CommandText = "syBa_spRoleAccessDetailInsertUpdateSingleItem";

                //Set the Base Database Command Properties
                Helpers.CreateParameter(cmd, DbType.Int32, "@role_access_id", myRoleAccessDetail.mRoleAccessId);
                // Each row grants rights on one module for one role access record; modules_id
                // selects that module.
                Helpers.CreateParameter(cmd, DbType.Int32, "@modules_id", myRoleAccessDetail.mModulesId);
                // The permission flags are written one to one; FillDataRecord reads back the same
                // names, so renaming a column breaks both sides.
                Helpers.CreateParameter(cmd, DbType.Boolean, "@select", myRoleAccessDetail.mSelect);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@insert", myRoleAccessDetail.mInsert);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@update", myRoleAccessDetail.mUpdate);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@delete", myRoleAccessDetail.mDelete);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@print", myRoleAccessDetail.mPrint);
                // The approval-step flags are saved alongside the basic rights in the same row.
                Helpers.CreateParameter(cmd, DbType.Boolean, "@is_approved", myRoleAccessDetail.mIsApproved);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@is_prepared", myRoleAccessDetail.mIsPrepared);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@is_noted", myRoleAccessDetail.mIsNoted);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@is_received", myRoleAccessDetail.mIsReceived);
                Helpers.CreateParameter(cmd, DbType.Boolean, "@is_checked", myRoleAccessDetail.mIsChecked);
                // Post is saved last with the other flags; parameter order does not matter since
                // they are bound by name.
                Helpers.CreateParameter(cmd, DbType.Boolean, "@post", myRoleAccessDetail.mPost);

                //Set Special SaveParameters on all Save Operations
                Helpers.SetSaveParameters(cmd, myRoleAccessDetail);

                //Set Command Behavior in this context to ddo all the Database work and Open the Database Connection
                cmd.Connection.Open();

                //Execute the Command and Get the No of Rows Affected
                int affected = cmd.ExecuteNonQuery();

                //Ensure at the Operation was performed on over one Row
                if (affected == 0)
                {
                    cmd.Connection.Close();
                    throw new DBConcurrencyException("Can't update roleaccessdetail as it has been updated by someone else");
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
            // Stays 0 when no row is deleted, so the result is false.
            int affected = 0;

            //Create the Command
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // Delete removes one permission row by its own id, not by role access id.
                cmd.CommandText = "syBa_spRoleAccessDetailDeleteSingleItem";

                // Only the row id is passed to the procedure.
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", id);

                cmd.Connection.Open();

                affected = cmd.ExecuteNonQuery();
                // The connection is closed before the affected count is evaluated.
                cmd.Connection.Close();
            }

            // True only when at least one row was reported deleted.
            return affected > 0;
        }

        /// <summary>
        /// Fill <see cref="BusinessEntities.RoleAccessDetail"/> instance using a specific database datarecord
        /// </summary>
        /// <param name="myDataRecord"> Database IDataRecord instance</param>
        /// <returns> Returns a <see cref="BusinessEntities.RoleAccessDetail"/> instance </returns>
        private static RoleAccessDetail FillDataRecord(IDataRecord myDataRecord)
        {
            // Every typed getter below throws on NULL, so the procedures must return non-null
            // values.
            RoleAccessDetail myRoleAccessDetail = new RoleAccessDetail();

            // Columns are matched by name, so order in the result set does not matter.
            myRoleAccessDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myRoleAccessDetail.mRoleAccessId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("role_access_id"));
            myRoleAccessDetail.mModulesId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("modules_id"));
            // The columns "select", "insert", "update", "delete" and "print" must be returned
            // under exactly these names.
            myRoleAccessDetail.mSelect = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("select"));
            myRoleAccessDetail.mInsert = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("insert"));
            myRoleAccessDetail.mUpdate = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("update"));
            myRoleAccessDetail.mDelete = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("delete"));
            myRoleAccessDetail.mPrint = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("print"));
            // The approval-step flags are read as booleans like the basic rights.
            myRoleAccessDetail.mIsApproved = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_approved"));
            myRoleAccessDetail.mIsPrepared = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_prepared"));
            myRoleAccessDetail.mIsNoted = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_noted"));
            myRoleAccessDetail.mIsReceived = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_received"));
            myRoleAccessDetail.mIsChecked = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_checked"));
            // disable is read here but never sent by Save; its value is set elsewhere.
            myRoleAccessDetail.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            myRoleAccessDetail.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));

            // module_title, group_key and sub_group come from the module joined in the select
            // procedures and are not saved.
            myRoleAccessDetail.mTitle = myDataRecord.GetString(myDataRecord.GetOrdinal("module_title"));
            myRoleAccessDetail.mGroupKey = myDataRecord.GetString(myDataRecord.GetOrdinal("group_key"));
            myRoleAccessDetail.mSubGroup = myDataRecord.GetString(myDataRecord.GetOrdinal("sub_group"));

            return myRoleAccessDetail;
        }
    }
}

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
    /// Provides methods for executing database CRUD operations for RoleAccess.
    /// </summary>
    public class RoleAccessDB
    {
        /// <summary>
        /// Gets a single item using an id number.
        /// </summary>
        /// <param name="roleaccessId"> An integer parameter containing the id to search. </param>
        /// <returns> A <see cref="BusinessEntities.RoleAccess"/> instance. </returns>
        public static RoleAccess GetItem(int roleaccessId)
        {
            // Stays null when no row matches the id, and callers must handle that case.
            RoleAccess myRoleAccess = null;

            //Create the Command
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                //Set the Command Type
                cmd.CommandType = CommandType.StoredProcedure;
                // Procedure name is unqualified, so it runs in the database of the configured
                // connection.
                cmd.CommandText = "syBa_spRoleAccessSelectSingleItem";

                // The id is the only input; the procedure decides what one matching row looks
                // like.
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", roleaccessId);

                //Set Command Behavior in this context to ddo all the Database work and Open the Database Connection
                cmd.Connection.Open();
	
                //Use the DataReader to get one item
                using (DbDataReader myDataReader = cmd.ExecuteReader())
                {
                    // Only the first returned row is used.
                    if (myDataReader.Read())
                    {
                        myRoleAccess = FillDataRecord(myDataReader);
                    }

                    // The reader is closed before the connection so the connection is not left
                    // with an active reader.
                    myDataReader.Close();

                }
                cmd.Connection.Close();
            }

            //Return the instance of RoleAccess
            return myRoleAccess;
        }

        /// <summary>
        /// Gets a all Records
        /// </summary>
        /// <returns>
        /// A <see cref="BusinessEntities.RoleAccess"/> Collection.
        /// </returns>
        public static RoleAccessCollection GetList(RoleAccessCriteria roleaccessCriteria)
        {
            //Create the Collection
            RoleAccessCollection myRoleAccessCollection = new RoleAccessCollection();

            //Create the Command
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                //Set the Command Type
                cmd.CommandType = CommandType.StoredProcedure;
                // No criteria fields are sent, so the list is never filtered by the contents of
                // roleaccessCriteria.
                cmd.CommandText = "syBa_spRoleAccessSearchList";

                //Set Command Behavior in this context to ddo all the Database work and Open the Database Connection
                cmd.Connection.Open();

                //Execute the Command and return a list filled with all the elements in the Database DataReader
                using (DbDataReader myDataReader = cmd.ExecuteReader())
                {
                    // With no rows, the empty collection created at the top is returned instead of
                    // null.
                    if (myDataReader.HasRows)
                    {
                        // Starts again from an empty collection before the rows are added.
                        myRoleAccessCollection = new RoleAccessCollection();

                        while (myDataReader.Read())
                        {
                            myRoleAccessCollection.Add(FillDataRecord(myDataReader));
                        }
                        myDataReader.Close();
                    }
                }
                cmd.Connection.Close();


            }
            //Return the List
            return myRoleAccessCollection;
        }

        /// <summary>
        /// Gets a count of a all Records
        /// </summary>
        /// <returns>
        /// A integer count
        /// </returns>
        public static int SelectCountForGetList(RoleAccess roleaccessCriteria)
        {
            //Create the Command
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                //Set the Command Type
                cmd.CommandType = CommandType.StoredProcedure;
                // Shares the search procedure with GetList; the count relies on that procedure
                // filling @record_count.
                cmd.CommandText = "syBa_spRoleAccessSearchList"; 

                // The count parameter is InputOutput and seeded with 0 so the procedure always
                // receives a value.
                DbParameter countParam = cmd.CreateParameter();
                countParam.DbType = DbType.Int32;
                countParam.Direction = System.Data.ParameterDirection.InputOutput;
                countParam.ParameterName = "@record_count";
                countParam.Value = 0;
                cmd.Parameters.Add(countParam);

                // No filter parameters are added, so this counts whatever the unfiltered search
                // returns, matching GetList.
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                cmd.Connection.Close();
                // Throws on the cast if @record_count comes back as DBNull.
                return (int)cmd.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Inserts  the <see cref="BusinessEntities.RoleAccess"/> instances properties into the database.
        /// If myID parameter is zero it inserts a new Record with the passed RoleAccess properties.
        /// </summary>
        /// <param name="myRoleAccess"> A <see cref="RoleAccess"/> instance</param>
        /// <returns>
        /// An integer myId
        /// </returns>
        public static int Save(RoleAccess myRoleAccess)
        {
            // Receives the id reported by the procedure after the save.
            int myId = 0;
            
            //Create the Command
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                //Set the Command Type
                cmd.CommandType = CommandType.StoredProcedure;
                // One procedure performs both insert and update, chosen by the values
                // SetSaveParameters adds.
                cmd.CommandText = "syBa_spRoleAccessInsertUpdateSingleItem";

                //Set the Base Database Command Properties
                Helpers.CreateParameter(cmd, DbType.String, "@code", myRoleAccess.mCode);
                // Code and role are passed as is; a null here reaches the procedure as whatever
                // Helpers.CreateParameter makes of null.
                Helpers.CreateParameter(cmd, DbType.String, "@role", myRoleAccess.mRole);
                // The department id is stored as an Int32 foreign value; the department name is
                // only read back, never saved.
                Helpers.CreateParameter(cmd, DbType.Int32, "@department_id", myRoleAccess.mDepartmentId);
                // Post is written here and read back as a boolean by FillDataRecord.
                Helpers.CreateParameter(cmd, DbType.Boolean, "@post", myRoleAccess.mPost);

                //Set Special SaveParameters on all Save Operations
                Helpers.SetSaveParameters(cmd, myRoleAccess);

                //Set Command Behavior in this context to ddo all the Database work and Open the Database Connection
                cmd.Connection.Open();

                //Execute the Command and Get the No of Rows Affected
                int affected = cmd.ExecuteNonQuery();

                //Ensure at the Operation was performed on over one Row
                if (affected == 0)
                {
                    cmd.Connection.Close();
                    throw new DBConcurrencyException("Can't update roleaccess as it has been updated by someone else");
                }

                //Get the Id of the Record that was updated
                myId = Helpers.GetBusinessBaseId(cmd);

                //Close the Database Connection
                cmd.Connection.Close();
            }
            //Return the Id of the Row
            return myId;
        }

        /// <summary>
        /// Deletes a specific Record on the Database using the Passed <c>key</c>
        /// </summary>
        /// <param name="id">An integer parameter</param>
        /// <returns>A boolean true or false if succcessful</returns>
        public static bool Delete(int id)
        {
            // Stays 0 when no row is removed, giving false to the caller.
            int affected = 0;

            //Create the Command
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // Deletion goes through a single-item procedure keyed only on @id.
                cmd.CommandText = "syBa_spRoleAccessDeleteSingleItem";

                // Only the id is sent; no concurrency check is applied on delete, unlike Save.
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", id);

                cmd.Connection.Open();

                affected = cmd.ExecuteNonQuery();
                cmd.Connection.Close();
            }

            // True only when at least one row is reported as affected.
            return affected > 0;
        }

        /// <summary>
        /// Fill <see cref="BusinessEntities.RoleAccess"/> instance using a specific database datarecord
        /// </summary>
        /// <param name="myDataRecord"> Database IDataRecord instance</param>
        /// <returns> Returns a <see cref="BusinessEntities.RoleAccess"/> instance </returns>
        private static RoleAccess FillDataRecord(IDataRecord myDataRecord)
        {
            // Every typed getter below throws on NULL, so the procedure must return non-null
            // values for these columns.
            RoleAccess myRoleAccess = new RoleAccess();

            // Columns are matched by name, so result-set order does not matter.
            myRoleAccess.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myRoleAccess.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            myRoleAccess.mRole = myDataRecord.GetString(myDataRecord.GetOrdinal("role"));
            myRoleAccess.mDepartmentId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("department_id"));
            // Post and disable are read as booleans, so the columns must be bit columns or values
            // the provider converts to bool.
            myRoleAccess.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            myRoleAccess.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));

            // department_name comes from a join in the select procedures and is not part of the
            // saved record.
            myRoleAccess.mDepartmentName = myDataRecord.GetString(myDataRecord.GetOrdinal("department_name"));

            return myRoleAccess;
        }
    }
}

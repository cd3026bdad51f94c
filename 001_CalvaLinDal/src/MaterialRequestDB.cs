/*
 * Loads, searches, counts, saves and deletes material request headers through stored procedures.
 * Each call gets a command from AppConfiguration.CreateCommand, opens its connection for a single
 * execution and closes it before returning. GetItem and GetList both build entities with
 * FillDataRecord. SelectCountForGetList sends the same number filter as GetList to the same search
 * procedure, with an extra in-out @record_count that carries the total back. Save sends the header
 * fields in one insert-or-update call and returns the id read from the command; Delete returns
 * whether any row was affected.
 */
using System.Data;
using System.Data.Common;

using CalvaLin.BusinessEntities;

using CalvaLin.Validation;

namespace CalvaLin.Dal
{
  /// <summary>
  /// DAL class of MaterialRequest.
  /// </summary>
  public class MaterialRequestDB
  {
    #region Get Methods.
    /// <summary>
    /// This method gets a record from the database based on ID.
    /// </summary>
    /// <param name="materialrequestId">materialrequest ID</param>
    /// <returns>an object of Materialrequest.</returns>
    public static MaterialRequest GetItem(int materialrequestId)
    {
      // Returned as null when no row matches the id.
      MaterialRequest materialrequest = null;

      using (DbCommand cmd = AppConfiguration.CreateCommand())
      {
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "syBa_spMaterialRequestSelectSingleItem";

        Helpers.CreateParameter(cmd, DbType.Int32, "@id", materialrequestId);

        cmd.Connection.Open();
        using (DbDataReader dr = cmd.ExecuteReader())
        {
          // Only the first row of the result is mapped into the entity.
          if (dr.Read())
          {
            materialrequest = FillDataRecord(dr);
          }
          dr.Close();
        }
        cmd.Connection.Close();

      }
      return materialrequest;
    }

    /// <summary>
    /// This method gets a list of records from the database.
    /// </summary>
    /// <param name="materialrequestCriteria">materialrequest criteria.</param>
    /// <returns>collection of Materialrequest.</returns>
    public static MaterialRequestCollection GetList(MaterialRequestCriteria materialrequestCriteria)
    {
      // Created up front, so a search that finds nothing returns an empty collection instead of
      // null.
      MaterialRequestCollection materialrequests = new MaterialRequestCollection();

      using (DbCommand cmd = AppConfiguration.CreateCommand())
      {
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "syBa_spMaterialRequestSearchList";
        #region Set Params
        // The request number is the only criterion sent, and only when it holds text. With a null
        // or empty number, the search procedure is called with no filter parameter at all.
        if (!string.IsNullOrEmpty(materialrequestCriteria.mNumber))
          Helpers.CreateParameter(cmd, DbType.String, "@number", materialrequestCriteria.mNumber);
        #endregion
        cmd.Connection.Open();
        using (DbDataReader dr = cmd.ExecuteReader())
        {
          if (dr.HasRows)
          {
            // Replaced by a new collection before filling; then one entity is added per row, in
            // reader order.
            materialrequests = new MaterialRequestCollection();
            while (dr.Read())
            {
              materialrequests.Add(FillDataRecord(dr));
            }
            dr.Close();
          }
        }
        cmd.Connection.Close();
      }
      return materialrequests;
    }

    /// <summary>
    /// This method gets the record count of getList().
    /// </summary>
    /// <param name="materialrequestCriteria"> materialrequest criteria.</param>
    /// <returns></returns>
    public static int SelectCountForGetList(MaterialRequest materialrequestCriteria)
    {
      // This method takes a MaterialRequest rather than a MaterialRequestCriteria, but only its
      // mNumber is read, which matches the filter GetList sends.
      using (DbCommand cmd = AppConfiguration.CreateCommand())
      {
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "syBa_spMaterialRequestSearchList";

        // The total comes back in this InputOutput parameter, which starts at 0 and is attached
        // before execution so the procedure can set it.
        DbParameter paramCount = cmd.CreateParameter();
        paramCount.DbType = DbType.Int32;
        paramCount.Direction = ParameterDirection.InputOutput;
        paramCount.ParameterName = "@record_count";
        paramCount.Value = 0;
        cmd.Parameters.Add(paramCount);

        #region parameters
        // This number filter mirrors GetList, so the same criteria give the same inputs to the
        // search procedure.
        if (!string.IsNullOrEmpty(materialrequestCriteria.mNumber))
          Helpers.CreateParameter(cmd, DbType.String, "@number", materialrequestCriteria.mNumber);
        #endregion

        cmd.Connection.Open();
        cmd.ExecuteNonQuery();
        cmd.Connection.Close();

        // The value is read after execution, once the connection is closed. The int cast throws if
        // the procedure leaves it as DBNull.
        return (int)cmd.Parameters["@record_count"].Value;
      }
    }

    #endregion

    #region Save and Delete

    /// <summary>
    /// This method saves a record.
    /// </summary>
    /// <param name="myMaterialRequest">Materialrequest to be saved.</param>
    /// <returns>record id.</returns>
    /// <throws>IntegrityViolationException</throws>
    /// <throws>InvalidSaveOperationException</throws>
    public static int Save(MaterialRequest myMaterialRequest)
    {
      // Unlike MachineAndPreventiveDB.Save, no Validate call comes before the database work; the
      // entity's fields are sent as they stand.
      int myId = 0;
      using (DbCommand cmd = AppConfiguration.CreateCommand())
      {
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "syBa_spMaterialRequestInsertUpdateSingleItem";



        // Each header field is bound to its own named parameter, and Helpers.SetSaveParameters
        // then adds further parameters built from the entity.
        Helpers.CreateParameter(cmd, DbType.String, "@number", myMaterialRequest.mNumber);
        Helpers.CreateParameter(cmd, DbType.DateTime, "@date", myMaterialRequest.mDate);
        Helpers.CreateParameter(cmd, DbType.Int32, "@project_id", myMaterialRequest.mProjectId);
        Helpers.CreateParameter(cmd, DbType.Int32, "@department_id", myMaterialRequest.mDepartmentId);
        Helpers.CreateParameter(cmd, DbType.String, "@priority_level", myMaterialRequest.mPriorityLevel);
        // Both flags, is_non_inventory and post, are sent as DbType.Boolean and read back with
        // GetBoolean in FillDataRecord.
        Helpers.CreateParameter(cmd, DbType.Boolean, "@is_non_inventory", myMaterialRequest.mIsNonInventory);
        // The requested-by, checked-by and approved-by ids are sent as plain Int32 values, so an
        // unset id goes as whatever the entity holds, such as zero.
        Helpers.CreateParameter(cmd, DbType.Int32, "@requested_by_id", myMaterialRequest.mRequestedById);
        Helpers.CreateParameter(cmd, DbType.Int32, "@checked_by_id", myMaterialRequest.mCheckedById);
        Helpers.CreateParameter(cmd, DbType.Int32, "@approved_by_id", myMaterialRequest.mApprovedById);
        Helpers.CreateParameter(cmd, DbType.Boolean, "@post", myMaterialRequest.mPost);
        Helpers.SetSaveParameters(cmd, myMaterialRequest);

        cmd.Connection.Open();
        int rowsAffected = cmd.ExecuteNonQuery();
        // Zero affected rows counts as a concurrency conflict. The connection is closed first and
        // a DBConcurrencyException is thrown instead of returning an id.
        if (rowsAffected == 0)
        {
          cmd.Connection.Close();
          throw new DBConcurrencyException("Can't update materialrequest as it has been updated by someone else");
        }
        else
        {
          // The id that Save returns is read from the executed command by
          // Helpers.GetBusinessBaseId.
          myId = Helpers.GetBusinessBaseId(cmd);
        }
        cmd.Connection.Close();
      }
      return myId;
    }

    /// <summary>
    /// This method deletes a record.
    /// </summary>
    /// <returns>delete result</returns>
    /// <throws>IntegrityViolationException</throws>
    public static bool Delete(int id)
    {
      int result = 0;
      using (DbCommand cmd = AppConfiguration.CreateCommand())
      {
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "syBa_spMaterialRequestDeleteSingleItem";


        Helpers.CreateParameter(cmd, DbType.Int32, "@id", id);

        cmd.Connection.Open();
        // The affected-row count from ExecuteNonQuery decides the result: above zero gives true,
        // and zero, as for an id that no longer exists, gives false.
        result = cmd.ExecuteNonQuery();
        cmd.Connection.Close();

      }
      return (result > 0) ? true : false;
    }
    #endregion

    #region FillDataRecord

    /// <summary>
    /// This method reads the data from the dataReader into the object.
    /// </summary>
    /// <param name="myDataRecord">data reader.</param>
    private static MaterialRequest FillDataRecord(IDataRecord myDataRecord)
    {
      // Columns are located by name with GetOrdinal, so their order in the result does not matter,
      // but every listed name must be present. The typed getters do not accept NULL, so each
      // column must hold a value.
      MaterialRequest myMaterialRequest = new MaterialRequest();
      myMaterialRequest.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
      myMaterialRequest.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
      myMaterialRequest.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
      myMaterialRequest.mProjectId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("project_id"));
      myMaterialRequest.mDepartmentId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("department_id"));
      myMaterialRequest.mPriorityLevel = myDataRecord.GetString(myDataRecord.GetOrdinal("priority_level"));
      myMaterialRequest.mIsNonInventory = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("is_non_inventory"));
      myMaterialRequest.mRequestedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("requested_by_id"));
      myMaterialRequest.mCheckedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("checked_by_id"));
      myMaterialRequest.mApprovedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("approved_by_id"));
      myMaterialRequest.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
      myMaterialRequest.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
      return myMaterialRequest;
    }

    #endregion
  }
}

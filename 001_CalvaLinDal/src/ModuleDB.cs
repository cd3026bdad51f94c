/*
 * Stores and retrieves module rows through stored procedures. Each public method gets its own
 * command from AppConfiguration.CreateCommand, opens its connection for one execution and closes
 * it again. GetItem and GetList map reader rows into Module objects through FillDataRecord.
 * SelectCountForGetList sends GetList's item-key and title filters to the same search procedure,
 * together with an in-out @record_count that returns the total. Save makes one insert-or-update
 * call and returns the id read from the command; Delete reports whether a row was affected.
 */
using System.Data;
using System.Data.Common;

using CalvaLin.BusinessEntities;

using CalvaLin.Validation;

namespace CalvaLin.Dal
{
  /// <summary>
  /// DAL class of Module.
  /// </summary>
  public class ModuleDB
  {
    #region Get Methods.
    /// <summary>
    /// This method gets a record from the database based on ID.
    /// </summary>
    /// <param name="moduleId">module ID</param>
    /// <returns>an object of Module.</returns>
    public static Module GetItem(int moduleId)
    {
      // Returned as null when no row matches the id.
      Module module = null;

      using (DbCommand cmd = AppConfiguration.CreateCommand())
      {
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "syBa_spModuleSelectSingleItem";

        Helpers.CreateParameter(cmd, DbType.Int32, "@id", moduleId);

        cmd.Connection.Open();
        using (DbDataReader dr = cmd.ExecuteReader())
        {
          // Only the first row of the result is turned into a Module.
          if (dr.Read())
          {
            module = FillDataRecord(dr);


          }
          dr.Close();

        }
        cmd.Connection.Close();

      }
      return module;
    }

    /// <summary>
    /// This method gets a list of records from the database.
    /// </summary>
    /// <param name="moduleCriteria">module criteria.</param>
    /// <returns>collection of Module.</returns>
    public static ModuleCollection GetList(ModuleCriteria moduleCriteria)
    {
      // Initialised up front, so a search with no matches returns an empty collection, not null.
      ModuleCollection modules = new ModuleCollection();

      using (DbCommand cmd = AppConfiguration.CreateCommand())
      {
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "syBa_spModuleSearchList";

        #region Set Params
        // Item key and title are sent only when they hold text. A null or empty value omits that
        // parameter from the call rather than passing an empty string.
        if (!string.IsNullOrEmpty(moduleCriteria.mItemKey))
          Helpers.CreateParameter(cmd, DbType.String, "@item_key", moduleCriteria.mItemKey);
        if (!string.IsNullOrEmpty(moduleCriteria.mTitle))
          Helpers.CreateParameter(cmd, DbType.String, "@title", moduleCriteria.mTitle);
        #endregion
        cmd.Connection.Open();
        using (DbDataReader dr = cmd.ExecuteReader())
        {
          if (dr.HasRows)
          {
            // Replaced by a new collection when rows exist; each row read then adds one Module, in
            // reader order.
            modules = new ModuleCollection();
            while (dr.Read())
            {
              modules.Add(FillDataRecord(dr));

            }
            dr.Close();

          }
        }
        cmd.Connection.Close();
      }
      return modules;
    }

    /// <summary>
    /// This method gets the record count of getList().
    /// </summary>
    /// <param name="moduleCriteria"> module criteria.</param>
    /// <returns></returns>
    public static int SelectCountForGetList(Module moduleCriteria)
    {
      // This method takes a Module rather than a ModuleCriteria, and reads only its mItemKey and
      // mTitle, the same filters GetList uses.
      using (DbCommand cmd = AppConfiguration.CreateCommand())
      {
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "syBa_spModuleSearchList";

        // The total is carried back in this InputOutput parameter, which starts at 0 and is added
        // before execution.
        DbParameter paramCount = cmd.CreateParameter();
        paramCount.DbType = DbType.Int32;
        paramCount.Direction = ParameterDirection.InputOutput;
        paramCount.ParameterName = "@record_count";
        paramCount.Value = 0;
        cmd.Parameters.Add(paramCount);

        #region parameters
        // These filters are applied under the same non-empty rule as in GetList, so both calls
        // send identical inputs for the same values.
        if (!string.IsNullOrEmpty(moduleCriteria.mItemKey))
          Helpers.CreateParameter(cmd, DbType.String, "@item_key", moduleCriteria.mItemKey);
        if (!string.IsNullOrEmpty(moduleCriteria.mTitle))
          Helpers.CreateParameter(cmd, DbType.String, "@title", moduleCriteria.mTitle);
        #endregion

        cmd.Connection.Open();
        cmd.ExecuteNonQuery();
        cmd.Connection.Close();

        // Read once execution has finished; the int cast throws if the value comes back as DBNull.
        return (int)cmd.Parameters["@record_count"].Value;
      }
    }

    #endregion

    #region Save and Delete

    /// <summary>
    /// This method saves a record.
    /// </summary>
    /// <param name="myModule">Module to be saved.</param>
    /// <returns>record id.</returns>
    /// <throws>IntegrityViolationException</throws>
    /// <throws>InvalidSaveOperationException</throws>
    public static int Save(Module myModule)
    {
      // No Validate call precedes the insert-or-update here; the module's fields are sent as they
      // stand.
      int myId = 0;
      using (DbCommand cmd = AppConfiguration.CreateCommand())
      {
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "syBa_spModuleInsertUpdateSingleItem";



        // mModuleId is a separate value from the row id. It is sent here as @module_id and read
        // back from the module_id column, while the row id comes from the id column.
        Helpers.CreateParameter(cmd, DbType.Int32, "@module_id", myModule.mModuleId);
        Helpers.CreateParameter(cmd, DbType.String, "@title", myModule.mTitle);
        Helpers.CreateParameter(cmd, DbType.String, "@item_key", myModule.mItemKey);
        Helpers.CreateParameter(cmd, DbType.String, "@group_key", myModule.mGroupKey);
        Helpers.CreateParameter(cmd, DbType.String, "@sub_group", myModule.mSubGroup);
        Helpers.SetSaveParameters(cmd, myModule);

        cmd.Connection.Open();
        int rowsAffected = cmd.ExecuteNonQuery();
        // Zero affected rows is treated as a concurrency conflict. The connection is closed and a
        // DBConcurrencyException is thrown, so no id is returned.
        if (rowsAffected == 0)
        {
          cmd.Connection.Close();
          throw new DBConcurrencyException("Can't update module as it has been updated by someone else");
        }
        else
        {
          // The id that Save returns is read from the executed command through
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
        cmd.CommandText = "syBa_spModuleDeleteSingleItem";


        Helpers.CreateParameter(cmd, DbType.Int32, "@id", id);

        cmd.Connection.Open();
        // The affected-row count decides the result: any count above zero gives true, and zero
        // gives false, as for an id that is already gone.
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
    private static Module FillDataRecord(IDataRecord myDataRecord)
    {
      // Columns are looked up by name, so their order in the result is irrelevant, but each name
      // must exist. The typed getters do not accept NULL, so every column, including disable, must
      // hold a value.
      Module myModule = new Module();
      myModule.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
      myModule.mModuleId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("module_id"));
      myModule.mTitle = myDataRecord.GetString(myDataRecord.GetOrdinal("title"));
      myModule.mItemKey = myDataRecord.GetString(myDataRecord.GetOrdinal("item_key"));
      myModule.mGroupKey = myDataRecord.GetString(myDataRecord.GetOrdinal("group_key"));
      myModule.mSubGroup = myDataRecord.GetString(myDataRecord.GetOrdinal("sub_group"));
      myModule.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
      return myModule;
    }


    #endregion
  }
}

/*
 * Reads and writes machine-and-preventive-plan rows through stored procedures. Each public method
 * gets its own command from AppConfiguration.CreateCommand, opens that command's connection,
 * executes once and closes it again, so no connection or reader is kept between calls. GetItem and
 * GetList both use FillDataRecord to turn a reader row into a MachineAndPreventive.
 * SelectCountForGetList calls the same search procedure as GetList, with the same filters plus an
 * in-out @record_count parameter. Save validates the entity, makes one insert-or-update call and
 * returns the id read back from the command; Delete reports whether any row was removed.
 */
using System.Data;
using System.Data.Common;

using CalvaLin.BusinessEntities;

using CalvaLin.Validation;

namespace CalvaLin.Dal
{
  /// <summary>
  /// DAL class of MachineAndPreventive.
  /// </summary>
  public class MachineAndPreventiveDB
  {
    #region Get Methods.
    /// <summary>
    /// This method gets a record from the database based on ID.
    /// </summary>
    /// <param name="machineAndPreventiveId">machine and preventive plan ID</param>
    /// <returns>an object of MachineAndPreventive.</returns>
    public static MachineAndPreventive GetItem(int machineAndPreventiveId)
    {
      // Stays null when the procedure returns no row, so callers get null rather than an exception
      // for an unknown id.
      MachineAndPreventive myMachineAndPreventive = null;

      using (DbCommand cmd = AppConfiguration.CreateCommand())
      {
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "syBa_spMachineAndPreventiveSelectSingleItem";

        // The id is the only input sent; the procedure decides which row matches it.
        Helpers.CreateParameter(cmd, DbType.Int32, "@id", machineAndPreventiveId);

        cmd.Connection.Open();
        using (DbDataReader dr = cmd.ExecuteReader())
        {
          // Only the first row is mapped; any further rows in the result are ignored.
          if (dr.Read())
          {
            myMachineAndPreventive = FillDataRecord(dr);


          }
          dr.Close();

        }
        cmd.Connection.Close();

      }
      return myMachineAndPreventive;
    }

    /// <summary>
    /// This method gets a list of records from the database.
    /// </summary>
    /// <param name="machineAndPreventiveCriteria">machine and preventive plan criteria.</param>
    /// <returns>collection of MachineAndPreventive.</returns>
    public static MachineAndPreventiveCollection GetList(MachineAndPreventiveCriteria machineAndPreventiveCriteria)
    {
      // Starts as an empty collection, so a search with no matches returns an empty collection,
      // never null.
      MachineAndPreventiveCollection myMachineAndPreventiveCollection = new MachineAndPreventiveCollection();

      using (DbCommand cmd = AppConfiguration.CreateCommand())
      {
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "syBa_spMachineAndPreventiveSearchList";

        #region Set Params

        // Code and name are sent only when they hold text. A null or empty value leaves that
        // parameter off the call entirely, so an empty string is never passed as a filter.
        if (!string.IsNullOrEmpty(machineAndPreventiveCriteria.mCode))
          Helpers.CreateParameter(cmd, DbType.String, "@code", machineAndPreventiveCriteria.mCode);
        if (!string.IsNullOrEmpty(machineAndPreventiveCriteria.mName))
          Helpers.CreateParameter(cmd, DbType.String, "@name", machineAndPreventiveCriteria.mName);
        // Unlike code and name, the id filter is always sent, even when it holds zero.
        Helpers.CreateParameter(cmd, DbType.Int32, "@id", machineAndPreventiveCriteria.mId);

        #endregion
        cmd.Connection.Open();
        using (DbDataReader dr = cmd.ExecuteReader())
        {
          // When there are rows, the collection is replaced by a fresh one. Each row read then
          // becomes one entity through FillDataRecord, in the order the procedure returns them.
          if (dr.HasRows)
          {
            myMachineAndPreventiveCollection = new MachineAndPreventiveCollection();
            while (dr.Read())
            {
              myMachineAndPreventiveCollection.Add(FillDataRecord(dr));

            }
            dr.Close();

          }
        }
        cmd.Connection.Close();
      }
      return myMachineAndPreventiveCollection;
    }

    /// <summary>
    /// This method gets the record count of getList().
    /// </summary>
    /// <param name="machineAndPreventiveCriteria"> machine and preventive plan criteria.</param>
    /// <returns></returns>
    public static int SelectCountForGetList(MachineAndPreventiveCriteria machineAndPreventiveCriteria)
    {
      using (DbCommand cmd = AppConfiguration.CreateCommand())
      {
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "syBa_spMachineAndPreventiveSearchList";

        // The total comes back through this parameter, not through a result set. It is declared
        // InputOutput with a starting value of 0 and is added before execution so the procedure
        // can write to it.
        DbParameter paramCount = cmd.CreateParameter();
        paramCount.DbType = DbType.Int32;
        paramCount.Direction = ParameterDirection.InputOutput;
        paramCount.ParameterName = "@record_count";
        paramCount.Value = 0;
        cmd.Parameters.Add(paramCount);

        #region parameters

        // These filters mirror GetList line for line, so for the same criteria the count and the
        // list are requested with identical inputs.
        if (!string.IsNullOrEmpty(machineAndPreventiveCriteria.mCode))
          Helpers.CreateParameter(cmd, DbType.String, "@code", machineAndPreventiveCriteria.mCode);
        if (!string.IsNullOrEmpty(machineAndPreventiveCriteria.mName))
          Helpers.CreateParameter(cmd, DbType.String, "@name", machineAndPreventiveCriteria.mName);
        Helpers.CreateParameter(cmd, DbType.Int32, "@id", machineAndPreventiveCriteria.mId);

        #endregion

        cmd.Connection.Open();
        // ExecuteNonQuery is enough here because only the output parameter is wanted; any rows the
        // procedure selects are discarded.
        cmd.ExecuteNonQuery();
        cmd.Connection.Close();

        // The output value is read after execution and stays on the parameter after the connection
        // closes. The cast to int throws if the procedure leaves it as DBNull.
        return (int)cmd.Parameters["@record_count"].Value;
      }
    }

    #endregion

    #region Save and Delete

    /// <summary>
    /// This method saves a record.
    /// </summary>
    /// <param name="myMachineAndPreventive">MachineAndPreventive to be saved.</param>
    /// <returns>record id.</returns>
    /// <throws>IntegrityViolationException</throws>
    /// <throws>InvalidSaveOperationException</throws>
    public static int Save(MachineAndPreventive myMachineAndPreventive)
    {
      // Validation runs before any database work, so an invalid entity never opens a connection.
      if (!myMachineAndPreventive.Validate())
      {
        throw new InvalidSaveOperationException("Can't save a meter in an Invalid state. Make sure that IsValid() returns true before you call Save().");
      }

      int myId = 0;
      using (DbCommand cmd = AppConfiguration.CreateCommand())
      {
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "syBa_spMachineAndPreventiveInsertUpdateSingleItem";



        // Each entity field maps to one named procedure parameter, and Helpers.SetSaveParameters
        // then adds further parameters built from the same entity.
        Helpers.CreateParameter(cmd, DbType.String, "@code", myMachineAndPreventive.mCode);
        Helpers.CreateParameter(cmd, DbType.String, "@name", myMachineAndPreventive.mName);
        // The acquisition date is declared as DbType.Date, whereas the date fields of the other
        // entities here are sent as DbType.DateTime.
        Helpers.CreateParameter(cmd, DbType.Date, "@acquisition_date", myMachineAndPreventive.mAcquisitionDate);
        Helpers.CreateParameter(cmd, DbType.String, "@serial_no", myMachineAndPreventive.mSerialNo);
        Helpers.CreateParameter(cmd, DbType.String, "@equipment_model", myMachineAndPreventive.mEquipmentModel);
        Helpers.CreateParameter(cmd, DbType.String, "@machine_specification", myMachineAndPreventive.mMachineSpecification);
        Helpers.CreateParameter(cmd, DbType.Int32, "@supplier_id", myMachineAndPreventive.mSupplierId);
        Helpers.CreateParameter(cmd, DbType.Int32, "@location_id", myMachineAndPreventive.mLocationId);
        Helpers.CreateParameter(cmd, DbType.String, "@status", myMachineAndPreventive.mStatus);
        Helpers.CreateParameter(cmd, DbType.String, "@remarks", myMachineAndPreventive.mRemarks);
        Helpers.SetSaveParameters(cmd, myMachineAndPreventive);

        cmd.Connection.Open();
        int rowsAffected = cmd.ExecuteNonQuery();
        // Zero affected rows is treated as a concurrency conflict. The connection is closed before
        // the DBConcurrencyException is thrown, and no id is returned.
        if (rowsAffected == 0)
        {
          cmd.Connection.Close();
          throw new DBConcurrencyException("Can't update meter as it has been updated by someone else");
        }
        else
        {
          // The id is taken from the executed command through Helpers.GetBusinessBaseId, and this
          // value is what Save returns to its caller.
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
        cmd.CommandText = "syBa_spMachineAndPreventiveDeleteSingleItem";


        Helpers.CreateParameter(cmd, DbType.Int32, "@id", id);


        cmd.Connection.Open();
        // ExecuteNonQuery gives the affected-row count. Any count above zero becomes true, so
        // deleting an id that does not exist returns false rather than throwing.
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
    private static MachineAndPreventive FillDataRecord(IDataRecord myDataRecord)
    {
      // Each column is found by name through GetOrdinal, so column order in the result does not
      // matter, but a missing column name throws. The typed getters do not accept NULL, so every
      // column read here must hold a value for the row to load.
      MachineAndPreventive myMachinePrev = new MachineAndPreventive();
      myMachinePrev.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
      myMachinePrev.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
      myMachinePrev.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
      myMachinePrev.mAcquisitionDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("acquisition_date"));
      myMachinePrev.mSerialNo = myDataRecord.GetString(myDataRecord.GetOrdinal("serial_no"));
      myMachinePrev.mEquipmentModel = myDataRecord.GetString(myDataRecord.GetOrdinal("equipment_model"));
      myMachinePrev.mMachineSpecification = myDataRecord.GetString(myDataRecord.GetOrdinal("machine_specification"));
      myMachinePrev.mSupplierId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("supplier_id"));
      myMachinePrev.mLocationId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("location_id"));
      myMachinePrev.mStatus = myDataRecord.GetString(myDataRecord.GetOrdinal("status"));
      myMachinePrev.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
      // The disable column is read into the entity, although Save passes no explicit parameter for
      // it.
      myMachinePrev.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
      return myMachinePrev;
    }
    #endregion
  }
}

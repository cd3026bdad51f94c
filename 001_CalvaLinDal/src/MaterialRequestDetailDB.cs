/*
 * Handles the line items of a material request through stored procedures. It offers a lookup by
 * id, a list and a count filtered by the parent request id, one insert-or-update call and a
 * delete. Every method gets a fresh command from AppConfiguration.CreateCommand, opens its
 * connection, executes once and closes it. FillDataRecord maps each reader row to a
 * MaterialRequestDetail for both GetItem and GetList. SelectCountForGetList reuses GetList's
 * procedure and parent filter, adding an in-out @record_count for the total.
 */
using System.Data;
using System.Data.Common;

using CalvaLin.BusinessEntities;

using CalvaLin.Validation;

namespace CalvaLin.Dal
{
  /// <summary>
  /// DAL class of MaterialRequestDetail.
  /// </summary>
  public class MaterialRequestDetailDB
  {
    #region Get Methods.
    /// <summary>
    /// This method gets a record from the database based on ID.
    /// </summary>
    /// <param name="materialrequestdetailId">materialrequestdetail ID</param>
    /// <returns>an object of MaterialrequestDetail.</returns>
    public static MaterialRequestDetail GetItem(int materialrequestdetailId)
    {
      // Stays null when the id matches no detail row.
      MaterialRequestDetail materialrequestdetail = null;

      using (DbCommand cmd = AppConfiguration.CreateCommand())
      {
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "syBa_spMaterialRequestDetailSelectSingleItem";

        Helpers.CreateParameter(cmd, DbType.Int32, "@id", materialrequestdetailId);

        cmd.Connection.Open();
        using (DbDataReader dr = cmd.ExecuteReader())
        {
          // Only the first returned row is mapped.
          if (dr.Read())
          {
            materialrequestdetail = FillDataRecord(dr);
          }
          dr.Close();
        }
        cmd.Connection.Close();

      }
      return materialrequestdetail;
    }

    /// <summary>
    /// This method gets a list of records from the database.
    /// </summary>
    /// <param name="materialrequestdetailCriteria">materialrequestdetail criteria.</param>
    /// <returns>collection of MaterialrequestDetail.</returns>
    public static MaterialRequestDetailCollection GetList(MaterialRequestDetailCriteria materialrequestdetailCriteria)
    {
      // Created before the query, so a request with no detail lines yields an empty collection,
      // not null.
      MaterialRequestDetailCollection materialrequestdetails = new MaterialRequestDetailCollection();

      using (DbCommand cmd = AppConfiguration.CreateCommand())
      {
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "syBa_spMaterialRequestDetailSearchList";
        #region Set Params
        // The parent request id is always sent, even when it is zero, so every list call is
        // narrowed by that value.
        Helpers.CreateParameter(cmd, DbType.Int32, "@material_request_id", materialrequestdetailCriteria.mMaterialRequestId);
        #endregion
        cmd.Connection.Open();
        using (DbDataReader dr = cmd.ExecuteReader())
        {
          if (dr.HasRows)
          {
            // A fresh collection replaces the initial one when rows exist; each row then adds one
            // detail in reader order.
            materialrequestdetails = new MaterialRequestDetailCollection();
            while (dr.Read())
            {
              materialrequestdetails.Add(FillDataRecord(dr));
            }
            dr.Close();
          }
        }
        cmd.Connection.Close();
      }
      return materialrequestdetails;
    }

    /// <summary>
    /// This method gets the record count of getList().
    /// </summary>
    /// <param name="materialrequestdetailCriteria"> materialrequestdetail criteria.</param>
    /// <returns></returns>
    public static int SelectCountForGetList(MaterialRequestDetail materialrequestdetailCriteria)
    {
      // This method takes a MaterialRequestDetail rather than a criteria object, and reads only
      // its mMaterialRequestId, the same value GetList filters on.
      using (DbCommand cmd = AppConfiguration.CreateCommand())
      {
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "syBa_spMaterialRequestDetailSearchList";

        // The total is returned through this InputOutput parameter, which starts at 0 and must be
        // on the command before it runs.
        DbParameter paramCount = cmd.CreateParameter();
        paramCount.DbType = DbType.Int32;
        paramCount.Direction = ParameterDirection.InputOutput;
        paramCount.ParameterName = "@record_count";
        paramCount.Value = 0;
        cmd.Parameters.Add(paramCount);

        #region parameters
        // The parent id is sent unconditionally, exactly as in GetList.
        Helpers.CreateParameter(cmd, DbType.Int32, "@material_request_id", materialrequestdetailCriteria.mMaterialRequestId);
        #endregion

        cmd.Connection.Open();
        cmd.ExecuteNonQuery();
        cmd.Connection.Close();

        // Read after execution; the int cast throws if the procedure leaves the parameter as
        // DBNull.
        return (int)cmd.Parameters["@record_count"].Value;
      }
    }

    #endregion

    #region Save and Delete

    /// <summary>
    /// This method saves a record.
    /// </summary>
    /// <param name="myMaterialRequestDetail">MaterialrequestDetail to be saved.</param>
    /// <returns>record id.</returns>
    /// <throws>IntegrityViolationException</throws>
    /// <throws>InvalidSaveOperationException</throws>
    public static int Save(MaterialRequestDetail myMaterialRequestDetail)
    {
      // No Validate call is made here before the insert-or-update; the detail's fields go to the
      // procedure as they stand.
      int myId = 0;
      using (DbCommand cmd = AppConfiguration.CreateCommand())
      {
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "syBa_spMaterialRequestDetailInsertUpdateSingleItem";



        // The parent request id ties this line to its header, and it is the same value GetList and
        // SelectCountForGetList filter on.
        Helpers.CreateParameter(cmd, DbType.Int32, "@material_request_id", myMaterialRequestDetail.mMaterialRequestId);
        Helpers.CreateParameter(cmd, DbType.Int32, "@product_id", myMaterialRequestDetail.mProductId);
        // Quantity and the current stock level are both sent as DbType.Decimal and read back with
        // GetDecimal.
        Helpers.CreateParameter(cmd, DbType.Decimal, "@quantity", myMaterialRequestDetail.mQuantity);
        Helpers.CreateParameter(cmd, DbType.Int32, "@unit_id", myMaterialRequestDetail.mUnitId);
        Helpers.CreateParameter(cmd, DbType.Decimal, "@current_stock_lvl", myMaterialRequestDetail.mCurrentStockLvl);
        // The expiry date is sent as a full DateTime. FillDataRecord reads it with GetDateTime,
        // which does not accept NULL, so a stored row needs a value here to load back.
        Helpers.CreateParameter(cmd, DbType.DateTime, "@expiry_date", myMaterialRequestDetail.mExpiryDate);
        // The receiving id is sent as a plain Int32, so an unset value goes as whatever the entity
        // holds, such as zero.
        Helpers.CreateParameter(cmd, DbType.Int32, "@receiving_id", myMaterialRequestDetail.mReceivingId);
        Helpers.CreateParameter(cmd, DbType.String, "@remarks", myMaterialRequestDetail.mRemarks);
        Helpers.SetSaveParameters(cmd, myMaterialRequestDetail);

        cmd.Connection.Open();
        int rowsAffected = cmd.ExecuteNonQuery();
        // Zero affected rows is treated as a concurrency conflict: the connection is closed and a
        // DBConcurrencyException is thrown, so no id is returned.
        if (rowsAffected == 0)
        {
          cmd.Connection.Close();
          throw new DBConcurrencyException("Can't update materialrequestdetail as it has been updated by someone else");
        }
        else
        {
          // The id that Save returns is taken from the executed command by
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
        cmd.CommandText = "syBa_spMaterialRequestDetailDeleteSingleItem";


        Helpers.CreateParameter(cmd, DbType.Int32, "@id", id);

        cmd.Connection.Open();
        // The result is true only when the delete affected at least one row; a missing id yields
        // false.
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
    private static MaterialRequestDetail FillDataRecord(IDataRecord myDataRecord)
    {
      // Each field is fetched by column name through GetOrdinal, so a renamed or missing column
      // throws. None of the typed getters accept NULL, so every column must hold a value.
      MaterialRequestDetail myMaterialRequestDetail = new MaterialRequestDetail();
      myMaterialRequestDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
      myMaterialRequestDetail.mMaterialRequestId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("material_request_id"));
      myMaterialRequestDetail.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_id"));
      // Quantity and stock level are read as decimal, matching the DbType.Decimal used when
      // saving.
      myMaterialRequestDetail.mQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("quantity"));
      myMaterialRequestDetail.mUnitId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("unit_id"));
      myMaterialRequestDetail.mCurrentStockLvl = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("current_stock_lvl"));
      myMaterialRequestDetail.mExpiryDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("expiry_date"));
      myMaterialRequestDetail.mReceivingId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("receiving_id"));
      myMaterialRequestDetail.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
      myMaterialRequestDetail.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
      return myMaterialRequestDetail;
    }

    #endregion
  }
}

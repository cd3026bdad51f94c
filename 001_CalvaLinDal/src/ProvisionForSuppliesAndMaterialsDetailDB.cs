/*
 * Reads and writes the detail lines of provision-for-supplies-and-materials documents through SQL
 * Server stored procedures; each static method opens the command's connection for one call and
 * closes it afterwards. Detail lines are searched and counted by their header id (mPsmId) and
 * mapped by FillDataRecord. A second pair of methods, GetItemPsm and GetListPsm, reads browsing
 * procedures that return header data alongside each line, and FillDataRecordForBrowse maps those
 * rows into the same detail entity. Save sends the line fields plus the shared save parameters and
 * returns the id reported by the database.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using CalvaLin.BusinessEntities;

namespace CalvaLin.Dal
{
    /// <summary>
    /// Stateless: all members are static, and each call builds its own command and connection.
    /// </summary>
    public class ProvisionForSuppliesAndMaterialsDetailDB
    {
        /// <summary>
        /// Looks up one detail line by id. Returns null when no row comes back; when several come
        /// back, only the first is mapped.
        /// </summary>
        public static ProvisionForSuppliesAndMaterialsDetail GetItem(int provisionforsuppliesandmaterialsdetailId)
        {
            ProvisionForSuppliesAndMaterialsDetail provisionforsuppliesandmaterialsdetail = null;

            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spProvisionForSuppliesAndMaterialsDetailSelectSingleItem";
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", provisionforsuppliesandmaterialsdetailId);
                dbCommand.Connection.Open();
                using (DbDataReader dbDataReader = dbCommand.ExecuteReader())
                {
                    if (dbDataReader.Read())
                    {
                        provisionforsuppliesandmaterialsdetail = FillDataRecord(dbDataReader);
                    }

                    dbDataReader.Close();
                }
                dbCommand.Connection.Close();
            }
            return provisionforsuppliesandmaterialsdetail;
        }

        /// <summary>
        /// Lists the lines belonging to one header, selected by mPsmId. The collection is empty,
        /// never null, when the header has no lines.
        /// </summary>
        public static ProvisionForSuppliesAndMaterialsDetailCollection GetList(ProvisionForSuppliesAndMaterialsDetailCriteria provisionforsuppliesandmaterialsdetailCriteria)
        {
            ProvisionForSuppliesAndMaterialsDetailCollection provisionforsuppliesandmaterialsdetailCollection = new ProvisionForSuppliesAndMaterialsDetailCollection();
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spProvisionForSuppliesAndMaterialsDetailSearchList";
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@psm_id", provisionforsuppliesandmaterialsdetailCriteria.mPsmId);
                dbCommand.Connection.Open();
                using (DbDataReader dbDataReader = dbCommand.ExecuteReader())
                {
                    if (dbDataReader.HasRows)
                    {
                        provisionforsuppliesandmaterialsdetailCollection = new ProvisionForSuppliesAndMaterialsDetailCollection();

                        while (dbDataReader.Read())
                        {
                            provisionforsuppliesandmaterialsdetailCollection.Add(FillDataRecord(dbDataReader));
                        }

                        dbDataReader.Close();
                    }
                }
                dbCommand.Connection.Close();
            }
            return provisionforsuppliesandmaterialsdetailCollection;
        }

        public static int SelectCountForGetList(ProvisionForSuppliesAndMaterialsDetail provisionforsuppliesandmaterialsdetailCriteria)
        {
            int count = 0;
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spProvisionForSuppliesAndMaterialsDetailSearchList";
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@psm_id", provisionforsuppliesandmaterialsdetailCriteria.mPsmId);
                DbParameter dbRecordCount = dbCommand.CreateParameter();
                dbRecordCount.DbType = DbType.Int32;
                dbRecordCount.Direction = ParameterDirection.InputOutput;
                dbRecordCount.ParameterName = "@record_count";
                dbRecordCount.Value = 0;
                dbCommand.Parameters.Add(dbRecordCount);
                dbCommand.Connection.Open();
                dbCommand.ExecuteNonQuery();
                dbCommand.Connection.Close();
                // The count is read from the output parameter after execution has finished; a
                // database null there would make the int cast throw.
                count = (int) dbCommand.Parameters[ "@record_count" ].Value;
            }
            return count;
        }

        /// <summary>
        /// Reads one row of the browsing procedure by id and maps it with FillDataRecordForBrowse.
        /// The result therefore carries header fields such as the number and dates instead of the
        /// unit and disable fields that FillDataRecord sets. Returns null when no row is found.
        /// </summary>
        public static ProvisionForSuppliesAndMaterialsDetail GetItemPsm(int erpworkingtableId)
        {
            ProvisionForSuppliesAndMaterialsDetail erpworkingtable = null;

            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spProvisionForSuppliesAndMaterialsSelectSingleItemBrowsing";
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", erpworkingtableId);
                dbCommand.Connection.Open();
                using (DbDataReader dbDataReader = dbCommand.ExecuteReader())
                {
                    if (dbDataReader.Read())
                    {
                        erpworkingtable = FillDataRecordForBrowse(dbDataReader);
                    }

                    dbDataReader.Close();
                }
                dbCommand.Connection.Close();
            }
            return erpworkingtable;
        }

        /// <summary>
        /// Lists browsing rows filtered only by the criteria's browsing flag. The collection is
        /// empty when nothing matches.
        /// </summary>
        public static ProvisionForSuppliesAndMaterialsDetailCollection GetListPsm(ProvisionForSuppliesAndMaterialsDetailCriteria erpworkingtableCriteria)
        {
            ProvisionForSuppliesAndMaterialsDetailCollection erpworkingtableCollection = new ProvisionForSuppliesAndMaterialsDetailCollection();
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spProvisionForSuppliesAndMaterialsSearchListBrowsing";
                // The flag is always sent, including when false, so the procedure always receives
                // an explicit value rather than an omitted parameter.
                Helpers.CreateParameter(dbCommand, DbType.Boolean, "@has_product_code", erpworkingtableCriteria._hasProductCode);
                dbCommand.Connection.Open();
                using (DbDataReader dbDataReader = dbCommand.ExecuteReader())
                {
                    if (dbDataReader.HasRows)
                    {
                        erpworkingtableCollection = new ProvisionForSuppliesAndMaterialsDetailCollection();

                        while (dbDataReader.Read())
                        {
                            erpworkingtableCollection.Add(FillDataRecordForBrowse(dbDataReader));
                        }

                        dbDataReader.Close();
                    }
                }
                dbCommand.Connection.Close();
            }
            return erpworkingtableCollection;
        }

        /// <summary>
        /// Inserts or updates one detail line and returns the id given by
        /// Helpers.GetBusinessBaseId. The link to the owning header is sent from mPsmId, and the
        /// shared save parameters are added last before execution.
        /// </summary>
        public static int Save(ProvisionForSuppliesAndMaterialsDetail myProvisionForSuppliesAndMaterialsDetail)
        {
            int result = 0;
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spProvisionForSuppliesAndMaterialsDetailInsertUpdateSingleItem";
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@psm_id", myProvisionForSuppliesAndMaterialsDetail.mPsmId);
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@product_id", myProvisionForSuppliesAndMaterialsDetail.mProductId);
                Helpers.CreateParameter(dbCommand, DbType.Decimal, "@quantity", myProvisionForSuppliesAndMaterialsDetail.mQuantity);
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@unit_id", myProvisionForSuppliesAndMaterialsDetail.mUnitId);
                // Null and empty remarks are both sent as an empty string, so the procedure never
                // receives a null @remarks. The product name, by contrast, is sent as it stands.
                Helpers.CreateParameter(dbCommand, DbType.String, "@remarks", string.IsNullOrEmpty(myProvisionForSuppliesAndMaterialsDetail.mRemarks) ? string.Empty : myProvisionForSuppliesAndMaterialsDetail.mRemarks);
                Helpers.CreateParameter(dbCommand, DbType.String, "@product_name", myProvisionForSuppliesAndMaterialsDetail.mProductName);
                Helpers.SetSaveParameters(dbCommand, myProvisionForSuppliesAndMaterialsDetail);
                dbCommand.Connection.Open();
                int rowAffected = dbCommand.ExecuteNonQuery();
                // As in the header Save, no affected row is read as a conflicting change: the
                // connection is closed and DBConcurrencyException is raised instead of returning
                // an id.
                if (rowAffected == 0)
                {
                    dbCommand.Connection.Close();
                    throw new DBConcurrencyException("Can't update provisionforsuppliesandmaterialsdetail as it has been updated by someone else");
                }
                result = Helpers.GetBusinessBaseId(dbCommand);
                dbCommand.Connection.Close();
            }
            return result;
        }

        /// <summary>
        /// Deletes one detail line by id; true means the database reported at least one affected
        /// row, and false covers an unknown id.
        /// </summary>
        public static bool Delete(int id)
        {
            int result = 0;
            using (DbCommand dbCommand = AppConfiguration.CreateCommand())
            {
                dbCommand.CommandType = CommandType.StoredProcedure;
                dbCommand.CommandText = "syBa_spProvisionForSuppliesAndMaterialsDetailDeleteSingleItem";
                Helpers.CreateParameter(dbCommand, DbType.Int32, "@id", id);
                dbCommand.Connection.Open();
                result = dbCommand.ExecuteNonQuery();
                dbCommand.Connection.Close();
            }
            return result > 0;
        }

        /// <summary>
        /// Maps a row from the single-item or search procedure. The product name comes from the
        /// product_name_condition column, not product_name. No column is checked for DBNull, so a
        /// null in any of them makes its typed getter throw.
        /// </summary>
        private static ProvisionForSuppliesAndMaterialsDetail FillDataRecord(IDataRecord myDataRecord)
        {
            ProvisionForSuppliesAndMaterialsDetail myProvisionForSuppliesAndMaterialsDetail = new ProvisionForSuppliesAndMaterialsDetail();
            myProvisionForSuppliesAndMaterialsDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myProvisionForSuppliesAndMaterialsDetail.mPsmId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("psm_id"));
            myProvisionForSuppliesAndMaterialsDetail.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_id"));
            myProvisionForSuppliesAndMaterialsDetail.mQuantity = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("quantity"));
            myProvisionForSuppliesAndMaterialsDetail.mUnitId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("unit_id"));
            myProvisionForSuppliesAndMaterialsDetail.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            myProvisionForSuppliesAndMaterialsDetail.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            myProvisionForSuppliesAndMaterialsDetail.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name_condition"));
            myProvisionForSuppliesAndMaterialsDetail.mProductCode = myDataRecord.GetString(myDataRecord.GetOrdinal("product_code"));
            myProvisionForSuppliesAndMaterialsDetail.mUnitName = myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));
            return myProvisionForSuppliesAndMaterialsDetail;
        }

        /// <summary>
        /// Maps a browsing row, whose columns differ from the search result: parent_id, number,
        /// dateprepared, dateneeded, department and requestedby are header values returned
        /// alongside each line's product data. Every column named here must be present and non-null
        /// or the getters throw.
        /// </summary>
        private static ProvisionForSuppliesAndMaterialsDetail FillDataRecordForBrowse(IDataRecord myDataRecord)
        {
            ProvisionForSuppliesAndMaterialsDetail myProvisionForSuppliesAndMaterialsDetail = new ProvisionForSuppliesAndMaterialsDetail();
            myProvisionForSuppliesAndMaterialsDetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myProvisionForSuppliesAndMaterialsDetail.mParentId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("parent_id"));
            myProvisionForSuppliesAndMaterialsDetail.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            myProvisionForSuppliesAndMaterialsDetail.mDateprepared = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("dateprepared"));
            myProvisionForSuppliesAndMaterialsDetail.mDateneeded = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("dateneeded"));
            myProvisionForSuppliesAndMaterialsDetail.mDepartment = myDataRecord.GetString(myDataRecord.GetOrdinal("department"));
            myProvisionForSuppliesAndMaterialsDetail.mRequestedby = myDataRecord.GetString(myDataRecord.GetOrdinal("requestedby"));
            myProvisionForSuppliesAndMaterialsDetail.mProductCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            myProvisionForSuppliesAndMaterialsDetail.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("description"));
            myProvisionForSuppliesAndMaterialsDetail.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            myProvisionForSuppliesAndMaterialsDetail.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_id"));
            myProvisionForSuppliesAndMaterialsDetail.mProductCode = myDataRecord.GetString(myDataRecord.GetOrdinal("product_code"));
            myProvisionForSuppliesAndMaterialsDetail.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name"));
            return myProvisionForSuppliesAndMaterialsDetail;
        }
    }
}

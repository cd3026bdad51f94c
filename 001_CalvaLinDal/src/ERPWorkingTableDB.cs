/*
 * Reads and writes RSM records through stored procedures and one table-valued function, turning
 * each result row into an ERPWorkingTable through one of four private fill methods chosen by the
 * shape of the result set. Every public method builds a fresh command from
 * AppConfiguration.CreateCommand, binds criteria or entity fields through Helpers.CreateParameter,
 * opens the connection, executes, and closes the connection before returning. The class has no
 * fields, so calls share no state. List methods return an empty collection rather than null when
 * nothing matches, and single-item lookups return null. Save validates the entity first and treats
 * zero affected rows as a concurrency conflict, and Delete reports whether any row was affected.
 */
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;
using System;
using System.Data;
using System.Data.Common;

namespace CalvaLin.Dal
{
    /// <summary>
    /// Every member is static and there are no fields, so callers never create an instance and each
    /// call stands on its own.
    /// </summary>
    public class ERPWorkingTableDB
    {
        /// <summary>
        /// Lists monitoring rows between the criteria's start and end dates and maps each one with
        /// FillRSMDataRecord, which expects the wider monitoring column set (stock, transit,
        /// status, filter). Both dates are bound as given, without the DateTime.MinValue check that
        /// GetListRsm and GetTransactionCount make, so an unset criteria date reaches the procedure
        /// as the minimum DateTime value.
        /// </summary>
        public static ERPWorkingTableCollection GetListRSMMonitoring(ERPWorkingTableCriteria erpworkingtableCriteria)
        {
            // The collection is created before the query so that a result with no rows yields an
            // empty collection, never null.
            ERPWorkingTableCollection erpworkingtableCollection = new ERPWorkingTableCollection();
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandText = "qCommonSelvinix_db.dbo.syBa_spRSMMonitoringTableSearchList";
                cmd.CommandType = CommandType.StoredProcedure;

                Helpers.CreateParameter(cmd, DbType.DateTime,
                                                "@start_date", erpworkingtableCriteria.mStartDate);
                Helpers.CreateParameter(cmd, DbType.DateTime,
                                                "@end_date", erpworkingtableCriteria.mEndDate);

                // The connection is opened here and closed after the reader is disposed, so it
                // stays open for this one query only.
                cmd.Connection.Open();

                using (DbDataReader dataReader = cmd.ExecuteReader())
                {
                    // HasRows guards the loop, and the explicit Close runs only in this branch;
                    // the using block disposes the reader either way.
                    if (dataReader.HasRows)
                    {
                        erpworkingtableCollection = new ERPWorkingTableCollection();
                        while (dataReader.Read())
                        {
                            erpworkingtableCollection.Add(FillRSMDataRecord(dataReader));
                        }

                        dataReader.Close();
                    }
                }

                cmd.Connection.Close();
            }

            return erpworkingtableCollection;
        }


        /// <summary>
        /// Fetches one row by numeric id and maps it with FillDataRecord. Only the first row is
        /// read, so any further rows from the procedure are ignored.
        /// </summary>
        public static ERPWorkingTable GetItemRsm(int erpworkingtableId)
        {
            ERPWorkingTable erpworkingTable = null;

            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandText = "qCommonSelvinix_db.dbo.syBa_spRsmSelectSingleItem";
                cmd.CommandType = CommandType.StoredProcedure;

                Helpers.CreateParameter(cmd, DbType.Int32,
                                                "@id", erpworkingtableId);

                cmd.Connection.Open();

                using (DbDataReader dataReader = cmd.ExecuteReader())
                {
                    // Read returns false on an empty result, which leaves erpworkingTable null for
                    // the caller to check.
                    if (dataReader.Read())
                    {
                        erpworkingTable = FillDataRecord(dataReader);
                    }

                    dataReader.Close();
                }

                cmd.Connection.Close();
            }

            return erpworkingTable;
        }


        /// <summary>
        /// Follows the same single-row pattern as GetItemRsm but uses the monitoring procedure, so
        /// the row is mapped with FillRSMDataRecord. The returned object therefore carries stock,
        /// transit and status fields instead of parent, product id and trigger fields.
        /// </summary>
        public static ERPWorkingTable GetItemRSMMonitoring(int erpworkingtableId)
        {
            ERPWorkingTable erpworkingTable = null;

            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandText = "qCommonSelvinix_db.dbo.syBa_spRSMMonitoringTableSelectSingleItem";
                cmd.CommandType = CommandType.StoredProcedure;

                Helpers.CreateParameter(cmd, DbType.Int32,
                                                "@id", erpworkingtableId);

                cmd.Connection.Open();

                using (DbDataReader dataReader = cmd.ExecuteReader())
                {
                    if (dataReader.Read())
                    {
                        erpworkingTable = FillRSMDataRecord(dataReader);
                    }

                    dataReader.Close();
                }

                cmd.Connection.Close();
            }

            return erpworkingTable;
        }

        public static ERPWorkingTable GetItemFromRefId(string erpworkingtableId)
        {
            ERPWorkingTable erpworkingTable = null;

            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandText = "qCommonSelvinix_db.dbo.syBa_spRsmSelectSingleItem";
                cmd.CommandType = CommandType.StoredProcedure;

                Helpers.CreateParameter(cmd, DbType.String,
                                                "@ref_id", erpworkingtableId);

                cmd.Connection.Open();

                using (DbDataReader dataReader = cmd.ExecuteReader())
                {
                    if (dataReader.Read())
                    {
                        erpworkingTable = FillDataRecord(dataReader);
                    }

                    dataReader.Close();
                }

                cmd.Connection.Close();
            }

            return erpworkingTable;
        }

        public static ERPWorkingTableCollection GetListRsm(ERPWorkingTableCriteria erpworkingtableCriteria)
        {
            ERPWorkingTableCollection erpworkingtableCollection = new ERPWorkingTableCollection();
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandText = "qCommonSelvinix_db.dbo.syBa_spRsmSearchList";
                cmd.CommandType = CommandType.StoredProcedure;

                if (erpworkingtableCriteria.mStartDate != DateTime.MinValue) Helpers.CreateParameter(cmd, DbType.DateTime,
                                                "@start_date", erpworkingtableCriteria.mStartDate);
                if (erpworkingtableCriteria.mEndDate != DateTime.MinValue) Helpers.CreateParameter(cmd, DbType.DateTime,
                                                "@end_date", erpworkingtableCriteria.mEndDate);
                // Zero means no id filter: mId 0 becomes DBNull.Value, while mId 42 is sent as 42.
                // The cast to object gives both branches of the conditional the same type.
                Helpers.CreateParameter(cmd, DbType.Int32,
                                                "@id", erpworkingtableCriteria.mId == 0 ? (object)DBNull.Value : erpworkingtableCriteria.mId);
                // Unlike the dates, the table indicator is bound unconditionally.
                Helpers.CreateParameter(cmd, DbType.String,
                                                "@table_indicator", erpworkingtableCriteria.mTableIndicator);

                cmd.Connection.Open();

                using (DbDataReader dataReader = cmd.ExecuteReader())
                {
                    if (dataReader.HasRows)
                    {
                        erpworkingtableCollection = new ERPWorkingTableCollection();
                        while (dataReader.Read())
                        {
                            erpworkingtableCollection.Add(FillDataRecord(dataReader));
                        }

                        dataReader.Close();
                    }
                }

                cmd.Connection.Close();
            }
            return erpworkingtableCollection;
        }
        /// <summary>
        /// Returns one summary object per row of the browse procedure, filtered only by table
        /// indicator. FillDataRSMGroupByRequestedRecord fills only the requester, a dateneeded_list
        /// string and a per-requester count, so every other field of the returned objects keeps its
        /// default.
        /// </summary>
        public static ERPWorkingTableCollection GetListRsmGroupByRequested(ERPWorkingTableCriteria erpworkingtableCriteria)
        {
            ERPWorkingTableCollection erpworkingtableCollection = new ERPWorkingTableCollection();
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandText = "qCommonSelvinix_db.dbo.syBa_spBrowseRSMMonitoringSearchList";
                cmd.CommandType = CommandType.StoredProcedure;

                Helpers.CreateParameter(cmd, DbType.String,
                                                "@table_indicator", erpworkingtableCriteria.mTableIndicator);

                cmd.Connection.Open();

                using (DbDataReader dataReader = cmd.ExecuteReader())
                {
                    if (dataReader.HasRows)
                    {
                        erpworkingtableCollection = new ERPWorkingTableCollection();
                        while (dataReader.Read())
                        {
                            erpworkingtableCollection.Add(FillDataRSMGroupByRequestedRecord(dataReader));
                        }

                        dataReader.Close();
                    }
                }

                cmd.Connection.Close();
            }
            return erpworkingtableCollection;
        }
        public static int SelectCountForGetList(ERPWorkingTableCriteria erpworkingtableCriteria)
        {
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // The procedure name has no database or schema prefix, so SQL Server resolves it
                // against the connection's current database and the default schema.
                cmd.CommandText = "syBa_spRsmSearchList";

                // The parameter is declared InputOutput with a starting value of 0, so the
                // procedure receives a value and can write the count back; the new value appears
                // only after execution.
                DbParameter outputCount = cmd.CreateParameter();
                outputCount.DbType = DbType.Int32;
                outputCount.Direction = ParameterDirection.InputOutput;
                outputCount.ParameterName = "@record_count";
                outputCount.Value = 0;
                cmd.Parameters.Add(outputCount);
                Helpers.CreateParameter(cmd, DbType.DateTime,
                                                "@start_date", erpworkingtableCriteria.mStartDate);
                Helpers.CreateParameter(cmd, DbType.DateTime,
                                                "@end_date", erpworkingtableCriteria.mEndDate);
                Helpers.CreateParameter(cmd, DbType.Int32,
                                                "@id", erpworkingtableCriteria.mId == 0 ? (object)DBNull.Value : erpworkingtableCriteria.mId);
                Helpers.CreateParameter(cmd, DbType.String,
                                                "@table_indicator", erpworkingtableCriteria.mTableIndicator);
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                cmd.Connection.Close();
                // Output values stay on the parameter object after the connection closes, so
                // reading the count here works. The int cast throws if the procedure leaves the
                // value as DBNull.
                return (int)cmd.Parameters["@record_count"].Value;
            }
        }


        /// <summary>
        /// Queries a table-valued function with a text command rather than a stored procedure,
        /// passing both dates as bound parameters and not as text joined into the SQL. An unset
        /// date (DateTime.MinValue) is sent as DBNull; for example, criteria with only mEndDate set
        /// call the function with NULL and that end date. Each result row becomes an object that
        /// holds only the six count fields filled by FillDataRecordOfTransactionCount.
        /// </summary>
        public static ERPWorkingTableCollection GetTransactionCount(ERPWorkingTableCriteria myERPWorkingTableCriteria)
        {
            ERPWorkingTableCollection myERPWorkingTableCollection = new ERPWorkingTableCollection();
            using (var cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "SELECT * FROM qCommonSelvinix_db.dbo.syBa_fnGetListRSMMonitoringTransactionCount(@start_date, @end_date)";

                Helpers.CreateParameter(cmd, DbType.DateTime, "@start_date", myERPWorkingTableCriteria.mStartDate != DateTime.MinValue ? (object)myERPWorkingTableCriteria.mStartDate : DBNull.Value);
                Helpers.CreateParameter(cmd, DbType.DateTime, "@end_date", myERPWorkingTableCriteria.mEndDate != DateTime.MinValue ? (object)myERPWorkingTableCriteria.mEndDate : DBNull.Value);

                cmd.Connection.Open();

                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.HasRows)
                    {
                        myERPWorkingTableCollection = new ERPWorkingTableCollection();
                        while (reader.Read())
                        {
                            myERPWorkingTableCollection.Add(FillDataRecordOfTransactionCount(reader));
                        }

                        reader.Close();
                    }
                }

                cmd.Connection.Close();
            }

            return myERPWorkingTableCollection;
        }

        /// <summary>
        /// Writes one entity through a single insert-or-update procedure and returns the id that
        /// Helpers.GetBusinessBaseId reads back from the same command after execution.
        /// </summary>
        public static int Save(ERPWorkingTable myERPWorkingTable)
        {
            // Validation runs before any command is built, so an invalid entity throws
            // InvalidSaveOperationException without opening a connection.
            if (!myERPWorkingTable.Validate())
            {
                throw new InvalidSaveOperationException("Can't save a erpworkingtable in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }

            int erpworkingtableId = 0;

            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandText = "syBa_spRsmInsertUpdateSingleItem";
                cmd.CommandType = CommandType.StoredProcedure;

                Helpers.CreateParameter(cmd, DbType.DateTime,
                                                "@dateprepared", myERPWorkingTable.mDateprepared);
                Helpers.CreateParameter(cmd, DbType.DateTime,
                                                "@dateneeded", myERPWorkingTable.mDateneeded);
                Helpers.CreateParameter(cmd, DbType.String,
                                                "@rsmnumber", myERPWorkingTable.mRsmnumber);
                Helpers.CreateParameter(cmd, DbType.String,
                                                "@jonumber", myERPWorkingTable.mJonumber);
                Helpers.CreateParameter(cmd, DbType.String,
                                                "@department", myERPWorkingTable.mDepartment);
                Helpers.CreateParameter(cmd, DbType.String,
                                                "@requestedby", myERPWorkingTable.mRequestedby);
                Helpers.CreateParameter(cmd, DbType.String,
                                                "@code", myERPWorkingTable.mCode);
                Helpers.CreateParameter(cmd, DbType.String,
                                                "@description", myERPWorkingTable.mDescription);
                Helpers.CreateParameter(cmd, DbType.Decimal,
                                                "@rsmquantity", myERPWorkingTable.mRsmquantity);
                Helpers.CreateParameter(cmd, DbType.String,
                                                "@purchasemeasure", myERPWorkingTable.mPurchasemeasure);
                Helpers.CreateParameter(cmd, DbType.Decimal,
                                                "@bufferquantity", myERPWorkingTable.mBufferquantity);
                Helpers.CreateParameter(cmd, DbType.Boolean,
                                                "@is_sample", myERPWorkingTable.mIsSample);
                Helpers.CreateParameter(cmd, DbType.Boolean,
                                                "@for_canvass", myERPWorkingTable.mForCanvass);
                Helpers.CreateParameter(cmd, DbType.Boolean,
                                                "@close", myERPWorkingTable.mClose);
                Helpers.CreateParameter(cmd, DbType.Boolean,
                                                "@is_cancel", myERPWorkingTable.mIsCancel);
                Helpers.CreateParameter(cmd, DbType.String,
                                                "@computer_name", myERPWorkingTable.mComputerName);
                Helpers.CreateParameter(cmd, DbType.String,
                                                "@remarks", myERPWorkingTable.mRemarks);
                Helpers.CreateParameter(cmd, DbType.Int32,
                                                "@qasa_transac_id", myERPWorkingTable.mQasaTransacId);
                Helpers.CreateParameter(cmd, DbType.String,
                                                "@qasa_transac_table", myERPWorkingTable.mQasaTransacTable);
                Helpers.CreateParameter(cmd, DbType.DateTime,
                                                "@qasa_transac_last_edit_date", myERPWorkingTable.mQasaTransacLastEditDate);
                Helpers.CreateParameter(cmd, DbType.Int32,
                                                "@trigger_status_action", myERPWorkingTable.mTriggerStatusAction);

                // Helpers.SetSaveParameters receives the command and the entity after all field
                // parameters are added and before the connection opens. GetBusinessBaseId later
                // reads from this same command, so both calls have to stay on either side of
                // ExecuteNonQuery in this order.
                Helpers.SetSaveParameters(cmd, myERPWorkingTable);

                cmd.Connection.Open();

                // The affected-row count decides the outcome: 0 is treated as a concurrency
                // conflict, and any other value as success.
                int rows = cmd.ExecuteNonQuery();

                if (rows == 0)
                {
                    // The connection is closed explicitly before the throw because the Close after
                    // the if/else would be skipped; the using block still disposes the command.
                    cmd.Connection.Close();
                    throw new DBConcurrencyException("Can't update erpworkingtable as it has been updated by someone else");
                }
                else
                {
                    erpworkingtableId = Helpers.GetBusinessBaseId(cmd);
                }

                cmd.Connection.Close();
            }

            return erpworkingtableId;
        }

        /// <summary>
        /// Deletes one record by id and returns true only when the procedure reports at least one
        /// affected row. Zero affected rows gives false rather than an exception.
        /// </summary>
        public static bool Delete(int id)
        {
            int rows = 0;
            using (var cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandText = "syBa_spRsmDeleteSingleItem";
                cmd.CommandType = CommandType.StoredProcedure;

                Helpers.CreateParameter(cmd, DbType.Int32,
                                                "@id", id);

                cmd.Connection.Open();

                rows = cmd.ExecuteNonQuery();

                cmd.Connection.Close();
            }
            return rows > 0;
        }

        /// <summary>
        /// Maps the full RSM column set, including parent id, product fields and trigger status,
        /// onto a new entity. Columns are looked up by name, so their order in the result set does
        /// not matter. Only qasa_transac_last_edit_date is checked for DBNull; every other column
        /// is read with a typed getter, which throws on a database null, so the procedures feeding
        /// this mapper must return non-null values for those columns.
        /// </summary>
        private static ERPWorkingTable FillDataRecord(IDataRecord dataRecord)
        {
            ERPWorkingTable erpworkingTable = new ERPWorkingTable();

            erpworkingTable.mId =
                dataRecord.GetInt32(dataRecord.GetOrdinal("id"));
            erpworkingTable.mParentId = dataRecord.GetInt32(dataRecord.GetOrdinal("parent_id"));
            erpworkingTable.mDateprepared = dataRecord.GetDateTime(dataRecord.GetOrdinal("dateprepared"));
            erpworkingTable.mDateneeded = dataRecord.GetDateTime(dataRecord.GetOrdinal("dateneeded"));
            erpworkingTable.mRsmnumber = dataRecord.GetString(dataRecord.GetOrdinal("rsmnumber"));
            erpworkingTable.mJonumber = dataRecord.GetString(dataRecord.GetOrdinal("jonumber"));
            erpworkingTable.mDepartment = dataRecord.GetString(dataRecord.GetOrdinal("department"));
            erpworkingTable.mRequestedby = dataRecord.GetString(dataRecord.GetOrdinal("requestedby"));
            erpworkingTable.mCode = dataRecord.GetString(dataRecord.GetOrdinal("code"));
            erpworkingTable.mDescription = dataRecord.GetString(dataRecord.GetOrdinal("description"));
            erpworkingTable.mRsmquantity = dataRecord.GetDecimal(dataRecord.GetOrdinal("rsmquantity"));
            erpworkingTable.mPurchasemeasure = dataRecord.GetString(dataRecord.GetOrdinal("purchasemeasure"));
            erpworkingTable.mBufferquantity = dataRecord.GetDecimal(dataRecord.GetOrdinal("bufferquantity"));
            erpworkingTable.mIsSample = dataRecord.GetBoolean(dataRecord.GetOrdinal("is_sample"));
            erpworkingTable.mDisable = dataRecord.GetBoolean(dataRecord.GetOrdinal("disable"));
            erpworkingTable.mForCanvass = dataRecord.GetBoolean(dataRecord.GetOrdinal("for_canvass"));
            erpworkingTable.mClose = dataRecord.GetBoolean(dataRecord.GetOrdinal("close"));
            erpworkingTable.mIsCancel = dataRecord.GetBoolean(dataRecord.GetOrdinal("is_cancel"));
            erpworkingTable.mComputerName = dataRecord.GetString(dataRecord.GetOrdinal("computer_name"));
            erpworkingTable.mRemarks = dataRecord.GetString(dataRecord.GetOrdinal("remarks"));
            erpworkingTable.mQasaTransacId = dataRecord.GetInt32(dataRecord.GetOrdinal("qasa_transac_id"));
            erpworkingTable.mQasaTransacTable = dataRecord.GetString(dataRecord.GetOrdinal("qasa_transac_table"));
            // The indexer checks for DBNull first. On a null, mQasaTransacLastEditDate keeps the
            // value it had when the ERPWorkingTable was constructed.
            if (dataRecord["qasa_transac_last_edit_date"] != DBNull.Value) erpworkingTable.mQasaTransacLastEditDate = dataRecord.GetDateTime(dataRecord.GetOrdinal("qasa_transac_last_edit_date"));
            erpworkingTable.mTriggerStatusAction = dataRecord.GetInt32(dataRecord.GetOrdinal("trigger_status_action"));
            erpworkingTable.mProductId =  dataRecord.GetInt32(dataRecord.GetOrdinal("product_id"));
            erpworkingTable.mProductCode = dataRecord.GetString(dataRecord.GetOrdinal("product_code"));
            erpworkingTable.mProductName = dataRecord.GetString(dataRecord.GetOrdinal("product_name"));

            return erpworkingTable;
        }

        /// <summary>
        /// Fills the grouped shape only: requestedby, dateneeded_list as a single string, and
        /// count_per_requested stored in mTotal. GetOrdinal throws if any of these three columns is
        /// missing from the result.
        /// </summary>
        private static ERPWorkingTable FillDataRSMGroupByRequestedRecord(IDataRecord dataRecord)
        {
            ERPWorkingTable erpworkingTable = new ERPWorkingTable();

            erpworkingTable.mDateneededList =
                dataRecord.GetString(dataRecord.GetOrdinal("dateneeded_list"));
            erpworkingTable.mRequestedby  = dataRecord.GetString(dataRecord.GetOrdinal("requestedby"));
            erpworkingTable.mTotal = dataRecord.GetInt32(dataRecord.GetOrdinal("count_per_requested"));
            return erpworkingTable;
        }

        /// <summary>
        /// Maps the monitoring result set. The description column fills both mDescription and
        /// mProductName, so on these objects the two always match, and the code column goes only to
        /// mProductCode. The proceed column is read as a string into mIsProceed. GetOrdinal throws
        /// for any column absent from the result, so this mapper fits only procedures that return
        /// all of these columns.
        /// </summary>
        private static ERPWorkingTable FillRSMDataRecord(IDataRecord dataRecord)
        {
            ERPWorkingTable erpworkingTable = new ERPWorkingTable();

            erpworkingTable.mId =
                dataRecord.GetInt32(dataRecord.GetOrdinal("id"));
            erpworkingTable.mDateprepared = dataRecord.GetDateTime(dataRecord.GetOrdinal("dateprepared"));
            erpworkingTable.mDateneeded = dataRecord.GetDateTime(dataRecord.GetOrdinal("dateneeded"));
            erpworkingTable.mRsmnumber = dataRecord.GetString(dataRecord.GetOrdinal("rsmnumber"));
            erpworkingTable.mJonumber = dataRecord.GetString(dataRecord.GetOrdinal("jonumber"));
            erpworkingTable.mDepartment = dataRecord.GetString(dataRecord.GetOrdinal("department"));
            erpworkingTable.mRequestedby = dataRecord.GetString(dataRecord.GetOrdinal("requestedby"));
            erpworkingTable.mDescription = dataRecord.GetString(dataRecord.GetOrdinal("description"));
            erpworkingTable.mRsmquantity = dataRecord.GetDecimal(dataRecord.GetOrdinal("rsmquantity"));
            erpworkingTable.mPurchasemeasure = dataRecord.GetString(dataRecord.GetOrdinal("purchasemeasure"));
            erpworkingTable.mBufferquantity = dataRecord.GetDecimal(dataRecord.GetOrdinal("bufferquantity"));
            erpworkingTable.mIsSample = dataRecord.GetBoolean(dataRecord.GetOrdinal("is_sample"));
            erpworkingTable.mDisable = dataRecord.GetBoolean(dataRecord.GetOrdinal("disable"));
            erpworkingTable.mRemarks = dataRecord.GetString(dataRecord.GetOrdinal("remarks"));
            erpworkingTable.mProductCode = dataRecord.GetString(dataRecord.GetOrdinal("code"));
            erpworkingTable.mProductName = dataRecord.GetString(dataRecord.GetOrdinal("description"));
            erpworkingTable.mStatus = dataRecord.GetString(dataRecord.GetOrdinal("status"));
            erpworkingTable.mRsmFilterSearchItems = dataRecord.GetString(dataRecord.GetOrdinal("filter"));
            erpworkingTable.mQuantity = dataRecord.GetDecimal(dataRecord.GetOrdinal("quantity"));
            erpworkingTable.mIsProceed = dataRecord.GetString(dataRecord.GetOrdinal("proceed"));
            erpworkingTable.mWarehouseStock = dataRecord.GetDecimal(dataRecord.GetOrdinal("warehouse_stock"));
            erpworkingTable.mSecWrhsStock = dataRecord.GetDecimal(dataRecord.GetOrdinal("sec_wrhs_stock"));
            erpworkingTable.mInTransit = dataRecord.GetDecimal(dataRecord.GetOrdinal("in_transit"));
            erpworkingTable.mInTransitUnit = dataRecord.GetString(dataRecord.GetOrdinal("in_transit_unit"));
            erpworkingTable.mRsmMonitoringCheckingId = dataRecord.GetInt32(dataRecord.GetOrdinal("rsmmonitoringchecking_id"));
            erpworkingTable.mInventoryQuantity = dataRecord.GetDecimal(dataRecord.GetOrdinal("inv_quantity"));
            erpworkingTable.mInventoryUnit = dataRecord.GetString(dataRecord.GetOrdinal("inv_unit"));
            return erpworkingTable;
        }

        /// <summary>
        /// Reads six integer counts from one function row into underscore-prefixed fields. The
        /// entity's id and RSM fields stay unset, and a database null in any count column makes
        /// GetInt32 throw.
        /// </summary>
        private static ERPWorkingTable FillDataRecordOfTransactionCount(IDataRecord dataRecord)
        {
            ERPWorkingTable erpworkingTable = new ERPWorkingTable();
            erpworkingTable._totalOngoing = dataRecord.GetInt32(dataRecord.GetOrdinal("TotalOngoing"));
            erpworkingTable._fromRsm = dataRecord.GetInt32(dataRecord.GetOrdinal("FromRsm"));
            erpworkingTable._fromMnfct = dataRecord.GetInt32(dataRecord.GetOrdinal("FromManufacturing"));
            erpworkingTable._fromPersonali = dataRecord.GetInt32(dataRecord.GetOrdinal("FromPersonalization"));
            erpworkingTable._noCode = dataRecord.GetInt32(dataRecord.GetOrdinal("NoCodeCount"));
            erpworkingTable._preparedToday = dataRecord.GetInt32(dataRecord.GetOrdinal("PreparedToday"));
            return erpworkingTable;
        }


    }
}

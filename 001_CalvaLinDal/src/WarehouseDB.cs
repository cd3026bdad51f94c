/*
 * Reads and writes warehouse records through stored procedures. Each public method creates its own
 * command, adds parameters through Helpers, opens the command's connection, executes and closes it
 * again, so calls share no connection or state. FillDataRecord maps every row that is read.
 * GetList and SelectCountForGetList call the same search procedure with the same filters, the
 * second reading back a count instead of rows. Save checks Validate() before any database work.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using CalvaLin.BusinessEntities;
using CalvaLin.BusinessEntities.SearchCriteria;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
    public class WarehouseDB
    {
        #region Constructors
        #endregion

        #region Methods

        /// <summary>
        /// Returns null when the procedure yields no row; if it yields several, only the first is
        /// mapped.
        /// </summary>
        public static Warehouse GetItem(int warehouseId)
        {
            Warehouse warehouse = null;
            using (DbCommand cmdWarehouse = AppConfiguration.CreateCommand())
            {
                cmdWarehouse.CommandType = CommandType.StoredProcedure;
                cmdWarehouse.CommandText = "syBa_spWarehouseSelectSingleItem";

                Helpers.CreateParameter(cmdWarehouse, DbType.Int32, "@id", warehouseId);

                cmdWarehouse.Connection.Open();

                using (DbDataReader rdr = cmdWarehouse.ExecuteReader())
                {
                    if (rdr.Read())
                    {
                        warehouse = WarehouseDB.FillDataRecord(rdr);
                    }
                    rdr.Close();
                }

                cmdWarehouse.Connection.Close();
            }

            return warehouse;
        }

        public static WarehouseCollection GetList(WarehouseCriteria warehouseCriteria)
        {
            WarehouseCollection warehouseCollection = new WarehouseCollection();
            using (DbCommand cmdWarehouse = AppConfiguration.CreateCommand())
            {
                cmdWarehouse.CommandType = CommandType.StoredProcedure;
                cmdWarehouse.CommandText = "syBa_spWarehouseSearchList";

                if (!string.IsNullOrEmpty(warehouseCriteria.mCode))
                Helpers.CreateParameter(cmdWarehouse, DbType.String, "@code", warehouseCriteria.mCode);
                if (!string.IsNullOrEmpty(warehouseCriteria.mName))
                Helpers.CreateParameter(cmdWarehouse, DbType.String, "@name", warehouseCriteria.mName);
                Helpers.CreateParameter(cmdWarehouse, DbType.Int32  , "@id", warehouseCriteria.mId);

                cmdWarehouse.Connection.Open();

                using (DbDataReader rdr = cmdWarehouse.ExecuteReader())
                {
                    // With no rows, the collection created at the start is returned empty rather
                    // than null.
                    if (rdr.HasRows)
                    {
                        warehouseCollection = new WarehouseCollection();

                        while (rdr.Read())
                        {
                            warehouseCollection.Add(WarehouseDB.FillDataRecord(rdr));
                        }
                        rdr.Close();
                    }
                }

                cmdWarehouse.Connection.Close();
            }

            return warehouseCollection;
        }


        public static Int32 SelectCountForGetList(WarehouseCriteria warehouseCriteria)
        {
            using (DbCommand cmdWarehouse = AppConfiguration.CreateCommand())
            {
                cmdWarehouse.CommandType = CommandType.StoredProcedure;
                cmdWarehouse.CommandText = "syBa_spWarehouseSearchList";

                DbParameter param = cmdWarehouse.CreateParameter();
                param.DbType = DbType.Int32;
                // InputOutput lets the procedure write the count back into this parameter, which
                // goes in as 0.
                param.Direction = ParameterDirection.InputOutput;
                param.ParameterName = "@record_count";
                param.Value = 0;
                cmdWarehouse.Parameters.Add(param);

                if (!string.IsNullOrEmpty(warehouseCriteria.mCode))
                Helpers.CreateParameter(cmdWarehouse, DbType.String, "@code", warehouseCriteria.mCode);
                if (!string.IsNullOrEmpty(warehouseCriteria.mName))
                Helpers.CreateParameter(cmdWarehouse, DbType.String, "@name", warehouseCriteria.mName);
                Helpers.CreateParameter(cmdWarehouse, DbType.Int32, "@id", warehouseCriteria.mId);

                cmdWarehouse.Connection.Open();
                cmdWarehouse.ExecuteNonQuery();
                cmdWarehouse.Connection.Close();

                // Read only after execution finishes; the cast expects the procedure to have left
                // an int here.
                return (int)cmdWarehouse.Parameters["@record_count"].Value;
            }

        }

        public static int Save(Warehouse myWarehouse)
        {
            // Validation happens before a command exists, so an invalid entity throws
            // InvalidSaveOperationException without reaching the database.
            if (!myWarehouse.Validate())
            {
                throw new InvalidSaveOperationException("Can't save a warehouse in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }

            int id = 0;
            using (DbCommand cmdWarehouse = AppConfiguration.CreateCommand())
            {
                cmdWarehouse.CommandType = CommandType.StoredProcedure;
                cmdWarehouse.CommandText = "syBa_spWarehouseInsertUpdateSingleItem";

                Helpers.CreateParameter(cmdWarehouse, DbType.String , "@code", myWarehouse.mCode);
                Helpers.CreateParameter(cmdWarehouse, DbType.String , "@name", myWarehouse.mName);
                Helpers.CreateParameter(cmdWarehouse, DbType.Boolean, "@post", myWarehouse.mPost);

                // Receives the whole entity and runs before the connection opens, so all its
                // parameters are in place for execution.
                Helpers.SetSaveParameters(cmdWarehouse, myWarehouse);

                cmdWarehouse.Connection.Open();

                int rowsAffected = cmdWarehouse.ExecuteNonQuery();

                // Zero affected rows is treated as a concurrency conflict, and the connection is
                // closed before throwing. A count of -1, which ADO.NET returns when the procedure
                // suppresses row counts, does not enter this branch.
                if (rowsAffected == 0)
                {
                    cmdWarehouse.Connection.Close();
                    throw new DBConcurrencyException("Can't update warehouse as it has been updated by someone else");
                }

                // Taken from the command after execution, so it must stay after ExecuteNonQuery.
                id = Helpers.GetBusinessBaseId(cmdWarehouse);
                 
                cmdWarehouse.Connection.Close();
            }

            return id;
        }

        /// <summary>
        /// True only for a positive row count; 0, or -1 when counts are suppressed, gives false.
        /// </summary>
        public static bool Delete(int id)
        {
            int rowsAffected = 0;
            using (DbCommand cmdWarehouse = AppConfiguration.CreateCommand())
            {
                cmdWarehouse.CommandType = CommandType.StoredProcedure;
                cmdWarehouse.CommandText = "syBa_spWarehouseDeleteSingleItem";
                Helpers.CreateParameter(cmdWarehouse, DbType.Int32, "@id", id);
                cmdWarehouse.Connection.Open();

                rowsAffected = cmdWarehouse.ExecuteNonQuery();

                cmdWarehouse.Connection.Close();
            }

            return rowsAffected > 0;
        }

        /// <summary>
        /// Columns are found by name, so their order in the result set does not matter. A missing
        /// column makes GetOrdinal throw, and a NULL in any of them makes the typed getter throw.
        /// </summary>
        private static Warehouse FillDataRecord(IDataRecord myDataRecord)
        {
            Warehouse warehouse = new Warehouse();
            warehouse.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            warehouse.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            warehouse.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            warehouse.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            warehouse.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            return warehouse;
        }

        #endregion
    }
}

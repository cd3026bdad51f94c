/*
 * Returns three purchasing-schedule tables for a date range, each filled by its own stored
 * procedure with the same @startDate and @endDate parameters. All three methods follow one
 * pattern: the command from AppConfiguration supplies the connection, and a data adapter from
 * AppConfiguration runs the procedure and loads every returned row into a new DataTable.
 */
using System;
using System.Data;
using System.Data.Common;

namespace CalvaLin.Dal
{
    public class PurchaseScheduleDB
    {
        public static DataTable GetPurchaseScheduleInventory(DateTime startDate, DateTime endDate)
        {
            DataTable dt = new DataTable();
            using(DbCommand cmd = AppConfiguration.CreateCommand())
            {
                // The connection is never opened here. DbDataAdapter.Fill opens a closed
                // connection itself and closes it again, and this using disposes it afterwards.
                using(DbConnection cn = cmd.Connection)
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "syBa_spPIVOTPurchasingScheduleInventory";

                    Helpers.CreateParameter(cmd, DbType.DateTime, "@startDate", startDate);
                    Helpers.CreateParameter(cmd, DbType.DateTime, "@endDate", endDate);

                    using (DbDataAdapter ad = AppConfiguration.CreateDataAdapter(cmd))
                    {
                        // The table's columns come from whatever the procedure returns, and an
                        // empty result still yields a DataTable with no rows.
                        ad.Fill(dt);
                    }
                }
            }

            return dt;
        }

        public static DataTable GetPurchaseScheduleSupplier(DateTime startDate, DateTime endDate)
        {
            // Same pattern as the inventory query; only the procedure name differs.
            DataTable dt = new DataTable();
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                using (DbConnection cn = cmd.Connection)
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "syBa_spPIVOTPurchasingScheduleSupplier";

                    Helpers.CreateParameter(cmd, DbType.DateTime, "@startDate", startDate);
                    Helpers.CreateParameter(cmd, DbType.DateTime, "@endDate", endDate);

                    using (DbDataAdapter ad = AppConfiguration.CreateDataAdapter(cmd))
                    {
                        ad.Fill(dt);
                    }
                }
            }

            return dt;
        }

        public static DataTable GetPurchaseSchedulePurchaseOrder(DateTime startDate, DateTime endDate)
        {
            // Same pattern again, and the returned table is never null, even when nothing falls
            // inside the dates.
            DataTable dt = new DataTable();
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                using (DbConnection cn = cmd.Connection)
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "syBa_spPIVOTPurchasingSchedulePurchaseOrder";

                    Helpers.CreateParameter(cmd, DbType.DateTime, "@startDate", startDate);
                    Helpers.CreateParameter(cmd, DbType.DateTime, "@endDate", endDate);

                    using (DbDataAdapter ad = AppConfiguration.CreateDataAdapter(cmd))
                    {
                        ad.Fill(dt);
                    }
                }
            }

            return dt;
        }
    }
}

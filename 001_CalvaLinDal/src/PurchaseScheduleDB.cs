using System;
using System.Data;
using System.Data.SqlClient;

namespace CalvaLin.Dal
{
    /// <summary>
    /// Returns untyped DataTables because the pivot procedures decide their column set at run time
    /// from the date range.
    /// </summary>
    public class PurchaseScheduleDB
    {
        /// <summary>
        /// Both dates are passed through as given; checking that startDate is not after endDate is
        /// left to the procedure.
        /// </summary>
        public static DataTable GetPurchaseScheduleInventory(DateTime startDate, DateTime endDate)
        {
            DataTable dt = new DataTable();
            using(SqlConnection cn = new SqlConnection(AppConfiguration.ConnectionString))
            {
                using(SqlCommand cmd = cn.CreateCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "syBa_spPIVOTPurchasingScheduleInventory";

                    cmd.Parameters.Add("@startDate", SqlDbType.DateTime).Value = startDate;
                    cmd.Parameters.Add("@endDate", SqlDbType.DateTime).Value = endDate;

                    // Fill opens and closes the connection itself, so no explicit Open is needed,
                    // and an empty result gives an empty table rather than null.
                    using (SqlDataAdapter ad = new SqlDataAdapter(cmd))
                    {
                        ad.Fill(dt);
                    }
                }
            }

            return dt;
        }

        /// <summary>
        /// Same pattern as the inventory schedule, pivoted by supplier.
        /// </summary>
        public static DataTable GetPurchaseScheduleSupplier(DateTime startDate, DateTime endDate)
        {
            DataTable dt = new DataTable();
            using (SqlConnection cn = new SqlConnection(AppConfiguration.ConnectionString))
            {
                using (SqlCommand cmd = cn.CreateCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "syBa_spPIVOTPurchasingScheduleSupplier";

                    cmd.Parameters.Add("@startDate", SqlDbType.DateTime).Value = startDate;
                    cmd.Parameters.Add("@endDate", SqlDbType.DateTime).Value = endDate;

                    using (SqlDataAdapter ad = new SqlDataAdapter(cmd))
                    {
                        ad.Fill(dt);
                    }
                }
            }

            return dt;
        }

        /// <summary>
        /// Same pattern as the inventory schedule, pivoted by purchase order.
        /// </summary>
        public static DataTable GetPurchaseSchedulePurchaseOrder(DateTime startDate, DateTime endDate)
        {
            DataTable dt = new DataTable();
            using (SqlConnection cn = new SqlConnection(AppConfiguration.ConnectionString))
            {
                using (SqlCommand cmd = cn.CreateCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "syBa_spPIVOTPurchasingSchedulePurchaseOrder";

                    cmd.Parameters.Add("@startDate", SqlDbType.DateTime).Value = startDate;
                    cmd.Parameters.Add("@endDate", SqlDbType.DateTime).Value = endDate;

                    using (SqlDataAdapter ad = new SqlDataAdapter(cmd))
                    {
                        ad.Fill(dt);
                    }
                }
            }

            return dt;
        }
    }
}

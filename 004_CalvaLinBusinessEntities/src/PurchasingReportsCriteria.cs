/*
 * Extends PurchasingReports with report filters: a supplier list filter, an int top_filter that is
 * 0 unless set, and a module type. It also adds a date range, a control number table name, and a
 * transaction number range from trx_no_from to trx_no_to.
 */
using System;
namespace CalvaLin.BusinessEntities
{
    public class PurchasingReportsCriteria : PurchasingReports
    {
        public string supplier_master_list_filter { get; set; }
        public int top_filter { get; set; }
        public string module_type { get; set; }
        public DateTime mEndDate { get; set; }
        public DateTime mStartDate { get; set; }
        public string control_no_from_table { get; set; }
        public string trx_no_from { get; set; }
        public string trx_no_to { get; set; }
        public PurchasingReportsCriteria() { }
    }
}

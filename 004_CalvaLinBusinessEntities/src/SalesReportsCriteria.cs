/*
 * Extends SalesReports with one string, control_no_from_table, which is null unless set.
 */
namespace CalvaLin.BusinessEntities
{
    public class SalesReportsCriteria : SalesReports
    {
        public string control_no_from_table { get; set; }
        public SalesReportsCriteria() { }
    }
}

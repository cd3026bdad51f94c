/*
 * Passes the criteria straight to SalesReportsDB.GetListControlNoFrom and returns its result
 * unchanged, with no sorting, paging or checks.
 */
using CalvaLin.Dal;
using CalvaLin.BusinessEntities;
using CalvaLin.BusinessEntities.Collection;
using CalvaLin.BusinessEntities.Interfaces;
using CalvaLin.Validation;
using CalvaLin.BusinessEntities.SearchCriteria;
using CalvaLin.Audit;


namespace CalvaLin.Bll
{
    public static class SalesReportsManager
    {
        public static SalesReportsCollection GetListControlNoFrom(SalesReportsCriteria criteria)
        {
            return SalesReportsDB.GetListControlNoFrom(criteria);
        }
    }
}

/*
 * Exposes five read-only report queries (inventory, sales, local purchase, general journal and
 * general ledger). Each one passes the caller's criteria straight to the matching BIRReportsDB
 * method and returns that collection unchanged. No sorting, paging, validation or auditing happens
 * here, so all filtering depends on the criteria and the data access code.
 */
using CalvaLin.Dal;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;
using System.Transactions;
using CalvaLin.Audit;
using CalvaLin.BusinessEntities.Collection;
using CalvaLin.BusinessEntities.SearchCriteria;

namespace CalvaLin.Bll
{
    public static class BIRReportsManager
    {
        public static BIRReportsCollection GetListInventoryBook(BIRReportsCriteria criteria)
        {
            return BIRReportsDB.GetListInventoryBook(criteria);
        }

        public static BIRReportsCollection GetListSalesBook(BIRReportsCriteria criteria)
        {
            return BIRReportsDB.GetListSalesBook(criteria);
        }

        public static BIRReportsCollection GetListPurchaseBookLocal(BIRReportsCriteria criteria)
        {
            return BIRReportsDB.GetListPurchaseBookLocal(criteria);
        }

        public static BIRReportsCollection GetListGeneralJournal(BIRReportsCriteria criteria)
        {
            return BIRReportsDB.GetListGeneralJournal(criteria);
        }

        public static BIRReportsCollection GetListGeneralLedger(BIRReportsCriteria criteria)
        {
            return BIRReportsDB.GetListGeneralLedger(criteria);
        }
    }
}

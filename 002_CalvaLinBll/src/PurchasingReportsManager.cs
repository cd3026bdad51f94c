/*
 * Gives report screens one static entry point per purchasing report. Each method passes the
 * caller's PurchasingReportsCriteria to the PurchasingReportsDB method of the same name and
 * returns that collection unchanged, with no sorting, paging, validation or audit. The class holds
 * no state, so the methods can be called in any order and any number of times.
 */
using CalvaLin;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Bll;
using CalvaLin.BusinessEntities.Collection;

namespace CalvaLin.Bll
{
    public static class PurchasingReportsManager
    {
        #region PURCHASING REPORTS

        /// <summary>
        /// All filtering the criteria asks for is done by the data layer, because this method adds
        /// nothing of its own.
        /// </summary>
        public static PurchasingReportsCollection GetListPurchaseOrderRegister(PurchasingReportsCriteria criteria)
        {
            return PurchasingReportsDB.GetListPurchaseOrderRegister(criteria);
        }

        public static PurchasingReportsCollection GetListSupplierTransactionHistory(PurchasingReportsCriteria criteria)
        {
            return PurchasingReportsDB.GetListSupplierTransactionHistory(criteria);
        }

        public static PurchasingReportsCollection GetListPRtoRRHistory(PurchasingReportsCriteria criteria)
        {
            return PurchasingReportsDB.GetListPRtoRRHistory(criteria);
        }

        public static PurchasingReportsCollection GetListSupplierMasterList(PurchasingReportsCriteria criteria)
        {
            return PurchasingReportsDB.GetListSupplierMasterList(criteria);
        }

        public static PurchasingReportsCollection GetListTopSupplierList(PurchasingReportsCriteria criteria)
        {
            return PurchasingReportsDB.GetListTopSupplierList(criteria);
        }

        public static PurchasingReportsCollection GetListTopItemList(PurchasingReportsCriteria criteria)
        {
            return PurchasingReportsDB.GetListTopItemList(criteria);
        }

        /// <summary>
        /// The list reports take the same criteria type and return the same collection type as the
        /// register and history reports. They differ only in the data-layer call they forward to.
        /// </summary>
        public static PurchasingReportsCollection GetListPurchaseOrderList(PurchasingReportsCriteria criteria)
        {
            return PurchasingReportsDB.GetListPurchaseOrderList(criteria);
        }

        public static PurchasingReportsCollection GetListReceivingList(PurchasingReportsCriteria criteria)
        {
            return PurchasingReportsDB.GetListReceivingList(criteria);
        }

        /// <summary>
        /// ControlNoFrom and ControlNoTo share one signature and return type. Each forwards to its
        /// own data-layer query.
        /// </summary>
        public static PurchasingReportsCollection GetListControlNoFrom(PurchasingReportsCriteria criteria)
        {
            return PurchasingReportsDB.GetListControlNoFrom(criteria);
        }

        public static PurchasingReportsCollection GetListControlNoTo(PurchasingReportsCriteria criteria)
        {
            return PurchasingReportsDB.GetListControlNoTo(criteria);
        }

        #endregion
    }
}

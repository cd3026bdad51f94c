/*
 * Passes purchase and sales book queries straight to PurchaseAndSalesBookDB, with no filtering,
 * sorting or auditing of its own. The collection methods return local and petty cash purchase book
 * entries for a criteria object. The DataTable methods return purchase journal data for a date
 * range, a book name and a company.
 */
using System;
using System.Data;
using System.ComponentModel;
using CalvaLin.Dal;
using CalvaLin.BusinessEntities;

namespace CalvaLin.Bll
{
    /// <summary>
    /// Business operations for purchase and sales books.
    /// </summary>
    [DataObject]
    public class PurchaseAndSalesBookManager
    {
        #region Get methods
        /// <summary>
        /// Returns the local purchase book entries matching the criteria
        /// </summary>
        /// <returns></returns>
        public static PurchaseAndSalesBookCollection GetListPurchaseBookLocal(PurchaseAndSalesBookCriteria criteria)
        {
            return PurchaseAndSalesBookDB.GetListPurchaseBookLocal(criteria);
        }

        public static PurchaseAndSalesBookCollection GetListPurchaseBookPettyCash(PurchaseAndSalesBookCriteria criteria)
        {
            return PurchaseAndSalesBookDB.GetListPurchaseBookPettyCash(criteria);
        }

        /// <summary>
        /// All four arguments go to the data layer unchanged; how the date bounds are treated is
        /// decided there.
        /// </summary>
        public static DataTable GetPurchaseJournalData(DateTime startDate, DateTime endDate, string transactionBookName, int company_id)
        {
            return PurchaseAndSalesBookDB.GetPurchaseJournalData(startDate, endDate, transactionBookName, company_id);

        }
        public static DataTable GetPurchaseJournalDataPettyCash(DateTime startDate, DateTime endDate, string transactionBookName, int company_id)
        {
            return PurchaseAndSalesBookDB.GetPurchaseJournalDataPettyCash(startDate, endDate, transactionBookName, company_id);

        }
        #endregion
    }
}

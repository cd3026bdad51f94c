/*
 * Reads and writes purchase request detail rows for data-bound callers, logging each change as
 * audit rows. Two RSM lookups pass straight through to PurchaseRequestDetailDB with no sorting,
 * paging or checks. The general GetList overloads fill in defaults and delegate to the full
 * overload, which fetches by criteria and then sorts and pages in memory. Save validates, audits
 * an update against the stored row before writing, and audits an insert after the write returns
 * its id. Only then does it store that id on the entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Transactions;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;
 

namespace CalvaLin.Bll
{
    [DataObjectAttribute()]
    public static class PurchaseRequestDetailManager
    {
        /// <summary>
        /// Returns the RSM data set for the criteria exactly as the data layer builds it. Unlike
        /// GetList, it takes no sort or paging arguments, so callers get the whole result.
        /// </summary>
        [DataObjectMethodAttribute(DataObjectMethodType.Select, false)]
        public static PurchaseRequestDetailCollection GetPurchaseRequestDetailRSMData(PurchaseRequestDetailCriteria purchaserequestdetailCriteria)
        {
            return PurchaseRequestDetailDB.GetPurchaseRequestDetailRSMData(purchaserequestdetailCriteria);
        }


        /// <summary>
        /// Reads one row by id through the RSM query instead of the plain GetItem lookup.
        /// </summary>
        public static PurchaseRequestDetail GetItemPurchaseRequestDetailRSM(int id)
        {

            PurchaseRequestDetail purchaserequestdetail = PurchaseRequestDetailDB.GetItemPurchaseRequestDetailRSM(id);

            return purchaserequestdetail;
        }

        [DataObjectMethodAttribute(DataObjectMethodType.Select, true)]
        public static PurchaseRequestDetailCollection GetList()
        {
            PurchaseRequestDetailCriteria purchaserequestdetailCriteria = new PurchaseRequestDetailCriteria();
            // No criteria fields set, an empty sort and -1 paging values mean the full overload
            // returns the fetched collection unchanged.
            return GetList(purchaserequestdetailCriteria, String.Empty, -1, -1);
        }

   

        [DataObjectMethodAttribute(DataObjectMethodType.Select, false)]
        public static PurchaseRequestDetailCollection GetList(string sortExpression)
        {
            PurchaseRequestDetailCriteria purchaserequestdetailCriteria = new PurchaseRequestDetailCriteria();
            return GetList(purchaserequestdetailCriteria, sortExpression, -1, -1);
        }

    

        [DataObjectMethodAttribute(DataObjectMethodType.Select, false)]
        public static PurchaseRequestDetailCollection GetList(int startRowIndex, int maximumRows)
        {
            PurchaseRequestDetailCriteria purchaserequestdetailCriteria = new PurchaseRequestDetailCriteria();
            return GetList(purchaserequestdetailCriteria, String.Empty, startRowIndex, maximumRows);
        }



        [DataObjectMethodAttribute(DataObjectMethodType.Select, false)]
        public static PurchaseRequestDetailCollection GetList(PurchaseRequestDetailCriteria purchaserequestdetailCriteria)
        {
            return GetList(purchaserequestdetailCriteria, String.Empty, -1, -1);
        }



        /// <summary>
        /// Fetches all rows matching the criteria, then sorts and slices them in memory. For
        /// example, 12 rows with startRowIndex 0 and maximumRows 5 yield a new collection of the
        /// first 5, and 10 and 5 yield the last 2.
        /// </summary>
        [DataObjectMethodAttribute(DataObjectMethodType.Select, false)]
        public static PurchaseRequestDetailCollection GetList(PurchaseRequestDetailCriteria purchaserequestdetailCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            PurchaseRequestDetailCollection purchaserequestdetailCollection = PurchaseRequestDetailDB.GetList(purchaserequestdetailCriteria);

            // A null or empty sort expression leaves the rows in the order the data layer returned
            // them.
            if (!String.IsNullOrEmpty(sortExpression))
            {
                purchaserequestdetailCollection.Sort(new PurchaseRequestDetailComparer(sortExpression));
            }

            // Both bounds must hold for paging. maximumRows 0, or a negative start, returns the
            // fetched collection itself instead of a copy.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new PurchaseRequestDetailCollection(purchaserequestdetailCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            else
            {
                return purchaserequestdetailCollection;
            }
        }



        /// <summary>
        /// Total row count for the same criteria, taken from the database, for pagers that display
        /// page numbers alongside GetList.
        /// </summary>
        public static int SelectCountForGetList(PurchaseRequestDetailCriteria purchaserequestdetailCriteria)
        {
            return PurchaseRequestDetailDB.SelectCountForGetList(purchaserequestdetailCriteria);
        }



        /// <summary>
        /// Parses a sort expression into a column and a direction. Only the comparer's constructor
        /// inspects the expression text.
        /// </summary>
        private class PurchaseRequestDetailComparer : IComparer<PurchaseRequestDetail>
        {
            private string _sortColumn;
            private bool _reverse;

            public PurchaseRequestDetailComparer(string sortExpression)
            {
                if (String.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                // Case is ignored in the suffix check. For "Amount desc" (11 characters), _reverse
                // becomes true and cutting 5 characters leaves "Amount". Without the suffix, the
                // whole expression is the column.
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                if (_reverse)
                {
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            public int Compare(PurchaseRequestDetail x, PurchaseRequestDetail y)
            {
                int returnValue = 0; //default is same
                int reverseMod = 1; //default is forward

                if (_reverse)
                {
                    reverseMod = -1;
                }

                return returnValue * reverseMod;
            }
        }



        /// <summary>
        /// Plain lookup by id. AuditUpdate calls it to fetch the stored version before it is
        /// overwritten.
        /// </summary>
        [DataObjectMethodAttribute(DataObjectMethodType.Select, false)]
        public static PurchaseRequestDetail GetItem(int id)
        {

            PurchaseRequestDetail purchaserequestdetail = PurchaseRequestDetailDB.GetItem(id);

            return purchaserequestdetail;
        }



        [DataObjectMethodAttribute(DataObjectMethodType.Update, true)]
        public static int Save(PurchaseRequestDetail myPurchaseRequestDetail)
        {
            // An object that fails Validate throws here, before any database or audit write.
            if (!myPurchaseRequestDetail.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid purchaserequestdetail. Please make sure Validate() returns true before you call Save.");
            }

            // Suppress runs the enclosed calls outside any ambient transaction, so the audit
            // writes and the save commit separately. Complete does not group them.
            using (TransactionScope ts = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // Null remarks become an empty string before the save.
                myPurchaseRequestDetail.mRemarks = String.IsNullOrEmpty(myPurchaseRequestDetail.mRemarks) ? string.Empty : myPurchaseRequestDetail.mRemarks;

                // A non-zero mId means an existing row, whose stored values must be read for
                // comparison before the save replaces them.
                if ( myPurchaseRequestDetail.mId != 0)
                AuditUpdate(myPurchaseRequestDetail);

                int id = PurchaseRequestDetailDB.Save(myPurchaseRequestDetail);

                // The original mId is still in place, so zero here still identifies an insert. The
                // audit takes the id the save just produced.
                if ( myPurchaseRequestDetail.mId == 0)
                AuditInsert(myPurchaseRequestDetail, id);

                // Assigned last because both audit checks above read the original mId.
                myPurchaseRequestDetail.mId = id;

                ts.Complete();

                return id;
            }
        }



        [DataObjectMethodAttribute(DataObjectMethodType.Delete, true)]
        public static int Delete(PurchaseRequestDetail myPurchaseRequestDetail)
        {
            // Audits and returns the id only on a confirmed delete. Otherwise it returns 0 and
            // writes no audit row.
            if (PurchaseRequestDetailDB.Delete(myPurchaseRequestDetail.mId))
            {
                AuditDelete(myPurchaseRequestDetail);
                return myPurchaseRequestDetail.mId;
            }
            else
            {
                return 0;
            }
        }



        /// <summary>
        /// Records one insert action using the id returned by the save, not the entity's mId, which
        /// is still zero at this point. It writes through AuditDB directly.
        /// </summary>
        private static void AuditInsert(PurchaseRequestDetail myPurchaseRequestDetail, int id)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myPurchaseRequestDetail.mUserId;
            myAudit.mTableId = (short)Audit.enumAuditableTable.CanvassDetail;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)Audit.enumAuditAction.Insert;

            AuditDB.Save(myAudit);
        }



        /// <summary>
        /// Takes the row id from the entity's mId and runs only after the data layer confirms the
        /// delete.
        /// </summary>
        private static void AuditDelete(PurchaseRequestDetail myPurchaseRequestDetail)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myPurchaseRequestDetail.mUserId;
            myAudit.mTableId = (short)Audit.enumAuditableTable.CanvassDetail;
            myAudit.mRowId = myPurchaseRequestDetail.mId;
            myAudit.mActionId = (byte)Audit.enumAuditAction.Delete;

            AuditDB.Save(myAudit);
        }



        /// <summary>
        /// Compares the incoming object with the stored row through
        /// PurchaseRequestDetailAudit.Audit. A null collection means nothing to log; otherwise each
        /// entry is saved through AuditManager.
        /// </summary>
        private static void AuditUpdate(PurchaseRequestDetail myPurchaseRequestDetail)
        {
            PurchaseRequestDetail myOriginalData = GetItem(myPurchaseRequestDetail.mId);

            AuditCollection myAuditCollection = Audit.PurchaseRequestDetailAudit.Audit(myPurchaseRequestDetail, myOriginalData);

            if (myAuditCollection != null)
            {
                foreach (BusinessEntities.Audit myAudit in myAuditCollection)
                {
                    AuditManager.Save(myAudit);
                }
            }
        }
    }
}

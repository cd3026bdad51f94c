/*
 * Provides list, item, save and delete access to SupplierAccreditationDetail records for
 * data-bound callers, delegating storage to SupplierAccreditationDetailDB. Every GetList overload
 * ends in the four-argument version, which loads all matching rows, sorts them in memory through
 * the nested comparer when a sort expression is given, and then optionally returns one page. Save
 * validates first, audits field changes against the stored row before writing, audits an insert
 * after writing using the new key, and finally stores that key on the entity. Insert and delete
 * audits go through AuditManager keyed by the user's full name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Transactions;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;
using CalvaLin.Audit;

namespace CalvaLin.Bll
{
    /// <summary>
    /// The DataObject attributes let design-time data-source tools discover these methods; the
    /// parameterless GetList, Save and Delete are flagged as the defaults.
    /// </summary>
    [DataObject]
    public static class SupplierAccreditationDetailManager
    {
        #region Methods

        /// <summary>
        /// Fetches a list of SupplierAccreditationDetail the settings have been set for. 
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static SupplierAccreditationDetailCollection GetList()
        {
            // Passing string.Empty and -1, -1 means no sorting and no paging in the full overload.
            SupplierAccreditationDetailCriteria mySupplierAccreditationDetailCriteria = new SupplierAccreditationDetailCriteria();
            return GetList(mySupplierAccreditationDetailCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierAccreditationDetailCollection GetList(string sortExpression)
        {
            SupplierAccreditationDetailCriteria mySupplierAccreditationDetailCriteria = new SupplierAccreditationDetailCriteria();
            return GetList(mySupplierAccreditationDetailCriteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierAccreditationDetailCollection GetList(int startRowIndex, int maximumRows)
        {
            SupplierAccreditationDetailCriteria mySupplierAccreditationDetailCriteria = new SupplierAccreditationDetailCriteria();
            return GetList(mySupplierAccreditationDetailCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierAccreditationDetailCollection GetList(SupplierAccreditationDetailCriteria supplieraccreditationdetailCriteria)
        {
            return GetList(supplieraccreditationdetailCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierAccreditationDetailCollection GetList(SupplierAccreditationDetailCriteria supplieraccreditationdetailCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // All rows for the criteria are fetched before sorting or paging, so both steps work
            // on the complete in-memory list.
            SupplierAccreditationDetailCollection mySupplierAccreditationDetail = SupplierAccreditationDetailDB.GetList(supplieraccreditationdetailCriteria);
            // Sorting is skipped for a null or empty expression, which leaves the order the data
            // layer returned.
            if (string.IsNullOrEmpty(sortExpression) == false)
            {
                mySupplierAccreditationDetail.Sort(new SupplierAccreditationDetailComparer(sortExpression));
            }

            // Paging needs a non-negative start and a positive size. For example, start 0 and size
            // 25 return the first 25 items, or fewer if the list is shorter. Otherwise the fetched
            // collection is returned unchanged.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                IEnumerable<SupplierAccreditationDetail> alist = mySupplierAccreditationDetail.Skip(startRowIndex).Take(maximumRows);
                return new SupplierAccreditationDetailCollection(alist.ToList());
            }
            else
                return mySupplierAccreditationDetail;
        }

        /// <summary>
        /// Gives the total row count for the criteria from the database, independent of any paging
        /// in GetList.
        /// </summary>
        public static int SelectCountForGetList(SupplierAccreditationDetailCriteria supplieraccreditationdetailCriteria)
        {
            return SupplierAccreditationDetailDB.SelectCountForGetList(supplieraccreditationdetailCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierAccreditationDetail GetItem(int id)
        {
            SupplierAccreditationDetail mySupplierAccreditationDetail = SupplierAccreditationDetailDB.GetItem(id);
            return mySupplierAccreditationDetail;
        }

        #endregion

        #region Create, Save, Delete operations for SupplierAccreditationDetail

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(SupplierAccreditationDetail mySupplierAccreditationDetail)
        {
            // Throws before any audit or database call, so callers must check Validate()
            // themselves.
            if (mySupplierAccreditationDetail.Validate() == false)
            {
                throw new InvalidSaveOperationException("Can't save an invalid supplieraccreditationdetail. Please make sure Validate() returns true before you call Save.");
            }

            // With Suppress there is no surrounding transaction, so the audit writes and the
            // entity write each commit on their own.
            using (TransactionScope ts = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // A non-zero mId means an existing row. Auditing it before the save lets the audit
                // read the old values while they are still stored.
                if (mySupplierAccreditationDetail.mId != 0)
                    AuditUpdate(mySupplierAccreditationDetail);

                int id = SupplierAccreditationDetailDB.Save(mySupplierAccreditationDetail);

                // This check still sees the pre-save mId, so only a new entity gets an insert
                // audit, keyed by the id that the save returned.
                if (mySupplierAccreditationDetail.mId == 0)
                    AuditInsert(mySupplierAccreditationDetail, id);

                // Writing the key back means a second Save of the same object follows the update
                // path.
                mySupplierAccreditationDetail.mId = id;

                ts.Complete();
                return id;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(SupplierAccreditationDetail mySupplierAccreditationDetail)
        {
            // The delete audit is recorded only if the data layer reports success; the method
            // returns the id on success and 0 on failure.
            if (SupplierAccreditationDetailDB.Delete(mySupplierAccreditationDetail.mId))
            {
                AuditDelete(mySupplierAccreditationDetail);
                return mySupplierAccreditationDetail.mId;
            }
            else
                return 0;
        }

        private static void AuditInsert(SupplierAccreditationDetail mySupplierAccreditationDetail, int id)
        {
            // The insert audit carries the user's full name, the table code cast to int, the new
            // row id and the action text "Insert".
            AuditManager.AuditInsert(false, mySupplierAccreditationDetail.mUserFullName, (int)enumAuditableTable.SupplierAccreditationDetail, id, "Insert");
        }

        private static void AuditDelete(SupplierAccreditationDetail mySupplierAccreditationDetail)
        {
            AuditManager.AuditDelete(false, mySupplierAccreditationDetail.mUserFullName, (int)enumAuditableTable.SupplierAccreditationDetail, mySupplierAccreditationDetail.mId, "Delete");
        }

        private static void AuditUpdate(SupplierAccreditationDetail mySupplierAccreditationDetail)
        {
            // Loads the stored row by id for comparison; when the diff yields null, nothing is
            // saved, otherwise each audit entry is saved separately.
            SupplierAccreditationDetail existingSupplierAccreditationDetail = SupplierAccreditationDetailManager.GetItem(mySupplierAccreditationDetail.mId);
            AuditCollection auditCollection = SupplierAccreditationDetailAudit.Audit(mySupplierAccreditationDetail, existingSupplierAccreditationDetail);

            if (auditCollection != null)
            {
                foreach (BusinessEntities.Audit myAudit in auditCollection)
                {
                    AuditManager.AuditSave(false, myAudit);
                }
            }
        }
        #endregion

        #region SupplierAccreditationDetailComparer Class
        /// <summary>
        /// Comparer for the in-memory sort in GetList; its column and direction come from a sort
        /// expression.
        /// </summary>
        private class SupplierAccreditationDetailComparer : IComparer<SupplierAccreditationDetail>
        {
            private string _sortColumn;
            private bool _reverse;
            public SupplierAccreditationDetailComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

                // The expression is upper-cased and checked for a trailing " desc"; if present,
                // the last 5 characters are removed, so "Field desc" becomes column "Field" with
                // descending order.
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


            public int Compare(SupplierAccreditationDetail x, SupplierAccreditationDetail y)
            {
                int returnValue = 0;


                // Column names are matched case-insensitively. "FIELD" compares the mRemarks
                // values ignoring case, and any other name leaves returnValue at 0, so those pairs
                // count as equal.
                switch (_sortColumn.ToUpperInvariant())
                {
                    case "FIELD":
                        returnValue = string.Compare(x.mRemarks, y.mRemarks, StringComparison.OrdinalIgnoreCase);
                        break;
                }

                // Multiplying by -1 flips the sign of the result to give descending order.
                int reverseFlag = 1;
                if (_reverse)
                {
                    reverseFlag = -1;
                }


                return returnValue * reverseFlag;
            }
        }
        #endregion
    }
}

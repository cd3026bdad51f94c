/*
 * Reads, saves and deletes collection receipts detail rows with auditing, and adds in-memory
 * sorting and paging to the list read. The full GetList overload loads every row matching the
 * criteria from CollectionReceiptsDetailDB. It sorts them with the nested comparer when a sort
 * expression is given, then cuts out a page when both paging arguments are set. The shorter
 * overloads pass defaults that switch those steps off. Save audits changes against the stored row
 * before an update and logs an insert once a new row has its id, while Delete audits only when the
 * row was removed.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Transactions;
using Vellaza.Qasa.BusinessEntities;
using Vellaza.Qasa.Utilities;
using Vellaza.Qasa.Bll;
using CalvaLin.Dal;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;
using CalvaLin;
using CalvaLin.Audit;

namespace CalvaLin.Bll
{
    [DataObject]
    public static class CollectionReceiptsDetailManager
    {
        #region Readers

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static CollectionReceiptsDetailCollection GetList()
        {
            // An empty criteria object, an empty sort and -1 for both paging arguments skip
            // sorting and paging, so this returns the DB list unchanged.
            CollectionReceiptsDetailCriteria collectionreceiptsdetailCriteria = 
                new CollectionReceiptsDetailCriteria();
            return GetList(collectionreceiptsdetailCriteria, string.Empty, 
                -1, -1);

        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CollectionReceiptsDetailCollection GetList(string sortExpression)
        {
            CollectionReceiptsDetailCriteria collectionreceiptsdetailCriteria = 
                new CollectionReceiptsDetailCriteria();
            return GetList(collectionreceiptsdetailCriteria, sortExpression,
                -1, -1);
        }

        /// <summary>
        /// Paging here still loads the whole matching list and slices it afterwards, so each page
        /// costs a full read.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CollectionReceiptsDetailCollection GetList(int startRowIndex,
            int maximumRows)
        {
            CollectionReceiptsDetailCriteria collectionreceiptsdetailCriteria = 
                new CollectionReceiptsDetailCriteria();
            return GetList(collectionreceiptsdetailCriteria, string.Empty,
                startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CollectionReceiptsDetailCollection GetList
            (CollectionReceiptsDetailCriteria collectionreceiptsdetailCriteria)
        {
            return GetList(collectionreceiptsdetailCriteria, string.Empty,
                -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CollectionReceiptsDetailCollection GetList
            (CollectionReceiptsDetailCriteria collectionreceiptsdetailCriteria,
            string sortExpression, int startRowIndex, int maximumRows)
        {
            CollectionReceiptsDetailCollection myCollectionReceiptsDetailCollection =
                CollectionReceiptsDetailDB.GetList(collectionreceiptsdetailCriteria);
    
            // Sorting runs before paging, so a page is cut from the sorted order and not from the
            // database order.
            if (!string.IsNullOrEmpty(sortExpression))
            {
                myCollectionReceiptsDetailCollection.Sort(
                    new CollectionReceiptsDetailComparer(sortExpression));
            }

            // Paging needs both a non-negative start and a positive size. For example, start 20
            // and size 10 return the rows at positions 20 to 29, and a start past the end yields
            // an empty collection. A size of 0 or the -1 defaults return the whole list.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new CollectionReceiptsDetailCollection(
                    new List<CollectionReceiptsDetail>(
                    myCollectionReceiptsDetailCollection.Skip
                    (startRowIndex).Take(maximumRows)));
            }

            return myCollectionReceiptsDetailCollection;
        }

        
        /// <summary>
        /// Returns the database's row count for the criteria, for use as the paging total alongside
        /// the paged GetList.
        /// </summary>
        public static int SelectCountForGetList
            (CollectionReceiptsDetailCriteria collectionreceiptsdetailCriteria)
        {
            return CollectionReceiptsDetailDB.SelectCountForGetList
                (collectionreceiptsdetailCriteria); 
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static CollectionReceiptsDetail GetItem(int id)
        {
            CollectionReceiptsDetail myCollectionReceiptsDetail =
                CollectionReceiptsDetailDB.GetItem(id);
            return myCollectionReceiptsDetail;
        }
        #endregion

        #region Savers & Deleters

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(CollectionReceiptsDetail myCollectionReceiptsDetail)
        {
            // An invalid item throws before anything is written or audited, so callers must check
            // Validate first.
            if (!myCollectionReceiptsDetail.Validate())
            {
                throw new InvalidSaveOperationException
                    ("Can't save an invalid collectionreceiptsdetail. Please make sure " +
                    "Validate() returns true before you call Save.");
            }
            // Suppress runs the enclosed calls outside any ambient transaction, so the save and
            // its audits do not join a transaction opened by the caller.
            using (TransactionScope ts = new TransactionScope
                 (TransactionScopeOption.Suppress))
            {
                // The update audit must run before the save, because it compares the incoming item
                // with the stored row, which the save would overwrite.
                if (myCollectionReceiptsDetail.mId != 0)
                    AuditUpdate(myCollectionReceiptsDetail);

                int id = CollectionReceiptsDetailDB.Save(myCollectionReceiptsDetail);
                // mId is still 0 for a new row because it is only overwritten below; the insert
                // audit uses the id returned by the save.
                if (myCollectionReceiptsDetail.mId == 0)
                    AuditInsert(myCollectionReceiptsDetail, id);
                myCollectionReceiptsDetail.mId = id;

                ts.Complete();
                return id;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(CollectionReceiptsDetail myCollectionReceiptsDetail)
        {
            // Returns the deleted id on success and 0 otherwise; the delete audit is written only
            // on success.
            if (CollectionReceiptsDetailDB.Delete(myCollectionReceiptsDetail.mId))
            {
                AuditDelete(myCollectionReceiptsDetail);
                return myCollectionReceiptsDetail.mId;
            }
            return 0;
        }

        #endregion

        #region Audits

        #region AuditInsert
        /// <summary>
        /// Builds one insert audit row from the item's user, the CollectionReceiptsDetail table
        /// code, the new id and the insert action, and writes it through AuditDB.
        /// </summary>
        private static void AuditInsert(CollectionReceiptsDetail myCollectionReceiptsDetail, int id)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myCollectionReceiptsDetail.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.CollectionReceiptsDetail;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;

            AuditDB.Save(myAudit);
        }
        #endregion

        #region AuditDelete

        private static void AuditDelete(CollectionReceiptsDetail myCollectionReceiptsDetail)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myCollectionReceiptsDetail.mUserId;
            myAudit.mTableId = 
                (short)enumAuditableTable.CollectionReceiptsDetail;
            myAudit.mRowId = myCollectionReceiptsDetail.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;

            AuditDB.Save(myAudit);
        }
        #endregion

        #region AuditUpdate
        /// <summary>
        /// If got data changed, audit new record.
        /// </summary>
        private static void AuditUpdate(CollectionReceiptsDetail
            myCollectionReceiptsDetail)
        {
            CollectionReceiptsDetail itemInDatabase = 
                CollectionReceiptsDetailManager.GetItem(myCollectionReceiptsDetail.mId);

            AuditCollection myAuditCollection = 
                CollectionReceiptsDetailAudit.Audit(myCollectionReceiptsDetail, itemInDatabase);
            if (myAuditCollection != null)
            {
                foreach (BusinessEntities.Audit itemAudit in myAuditCollection)
                {
                    // Update entries go through AuditManager.AuditSave with false as the first
                    // argument, while the insert and delete audits above call AuditDB.Save
                    // directly.
                    AuditManager.AuditSave(false, itemAudit);
                }
            }

        }
        #endregion Audit

        #endregion

        #region Nested Classes

        /// <summary>
        /// Orders details for GetList's sortExpression, which is a column name optionally followed
        /// by " desc".
        /// </summary>
        private class CollectionReceiptsDetailComparer :
            IComparer<CollectionReceiptsDetail>
        {
            private string _sortColumn;
            private bool _reverse;

            public CollectionReceiptsDetailComparer(string sortExpression)
            {
                // This fallback is used only when the constructor receives an empty string;
                // GetList never passes one, because it checks the expression first.
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                // The suffix check ignores case. For example, "Field DESC" sets _reverse, and the
                // Substring below drops its last five characters to leave "Field". An expression
                // without the suffix is used whole as the column name.
                _reverse = sortExpression.ToUpperInvariant().EndsWith
                    (" desc", StringComparison.OrdinalIgnoreCase);
                if (_reverse)
                {
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            public int Compare(CollectionReceiptsDetail x, CollectionReceiptsDetail y)
            {
                int value = 0;

                // The column name is matched case-insensitively. FIELD is the only handled column
                // and compares mRemarks ignoring case; any other column leaves value at 0, so
                // every pair of items compares equal.
                switch (_sortColumn.ToUpperInvariant())
                {


                    case "FIELD":
                        value = string.Compare(x.mRemarks, y.mRemarks,
                            StringComparison.OrdinalIgnoreCase);
                        break;

                   
                }

                // Descending order comes from negating the comparison. If "a" against "b" gives a
                // negative value, _reverse makes it positive, so "b" sorts first.
                int result = 1;

                if (_reverse)
                {
                    result = -1;
                }

                return (value * result);
            }
        }

        #endregion
    }
}

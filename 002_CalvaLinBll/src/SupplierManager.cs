/*
 * Serves as the business layer for suppliers, passing list, count, single-item, save and delete
 * requests through to SupplierDB and writing audit rows around the changes. GetList overloads all
 * end in one method that loads the rows matching a criteria object, optionally sorts them in
 * memory, then optionally cuts out a page. Save validates the supplier, audits an update against
 * the stored copy, saves the supplier, then saves or deletes its child address and accreditation
 * rows under the new id. Delete refuses suppliers with existing transactions and audits only a
 * delete that succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using System.ComponentModel;
using CalvaLin.Audit;
using System.Transactions;
using CalvaLin.Validation;
using Vellaza.Qasa.Bll;
using Vellaza.Qasa.Utilities;

namespace CalvaLin.Bll
{
    /// <summary>
    /// BLL class for object at all levels
    /// </summary>
    [DataObject]
    public static class SupplierManager
    {
        /// <summary>
        /// Orders suppliers for GetList from a sort expression such as "Name" or "Name desc", with
        /// a trailing " desc" meaning descending order.
        /// </summary>
        private class SupplierComparer : IComparer<Supplier>
        {
            /// <summary>
            /// Column part of the sort expression, with any trailing " desc" removed.
            /// </summary>
            private string _sortColumn;
            /// <summary>
            /// True when the expression ended in " desc", which makes Compare negate its result.
            /// </summary>
            private bool _reverse;

            public SupplierComparer(string sortExpression)
            {
                // GetList builds a comparer only for non-empty expressions, so this default
                // applies only to other callers.
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                if (_reverse)
                {
                    // Drops the five characters of " desc"; for example "Name desc" gives column
                    // "Name" with _reverse true, while "Name" gives column "Name" with _reverse
                    // false.
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            public int Compare(Supplier x, Supplier y)
            {
                int result = 0;
                // Multiplier that flips the sign of the comparison for descending order.
                int reverseInt = 1;
                if (_reverse)
                {
                    reverseInt = -1;
                }
                return result * reverseInt;
            }
        }

        /// <summary>
        /// The DataObject attributes let ObjectDataSource controls find these methods; this
        /// overload is marked as the default select.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static SupplierCollection GetList()
        {
            SupplierCriteria cr = new SupplierCriteria();
            // An empty sort and -1 paging values turn off both sorting and paging in the full
            // overload.
            return GetList(cr, string.Empty, -1, -1);
        }
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierCollection GetList(string sortExpression)
        {
            SupplierCriteria cr = new SupplierCriteria();
            return GetList(cr, sortExpression, -1, -1);
        }
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierCollection GetList(int startRowIndex, int maximumRows)
        {
            SupplierCriteria cr = new SupplierCriteria();
            return GetList(cr, string.Empty, startRowIndex, maximumRows);
        }
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierCollection GetList(SupplierCriteria supplierCriteria)
        {
            return GetList(supplierCriteria, string.Empty, -1, -1);
        }
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierCollection GetList(SupplierCriteria supplierCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // Every row matching the criteria is loaded first, so sorting and paging happen in
            // memory rather than in the database.
            SupplierCollection supplierCollection = SupplierDB.GetList(supplierCriteria);
            if (!string.IsNullOrEmpty(sortExpression))
            {
                // Sorting runs before paging so that each page follows the sorted order.
                supplierCollection.Sort(new SupplierComparer(sortExpression));
            }
            // Paging needs both a non-negative start and a positive size; with start 10 and size
            // 5, rows 10 to 14 of the sorted list come back in a new collection, and a start past
            // the end gives an empty one.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new SupplierCollection(supplierCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            else
                return supplierCollection;
        }
        /// <summary>
        /// Row count for the same criteria, for paged controls that ask for the total separately
        /// from each page.
        /// </summary>
        public static int SelectCountForGetList(SupplierCriteria supplierCriteria)
        {
            return SupplierDB.SelectCountForGetList(supplierCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static Supplier GetItem(int id)
        {
            Supplier supplier = SupplierDB.GetItem(id);

            return supplier;
        }

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(Supplier mySupplier)
        {
            // Saving stops with an exception unless the entity's own Validate() passes.
            if (!mySupplier.Validate())
            {
                throw new InvalidSaveOperationException(
                    string.Format("Can't save an invalid supplier. Please make sure Validate() returns true before you call Save."));
            }

            // Suppress runs the body outside any ambient transaction, so each database call below
            // stands on its own.
            using(var ts = new TransactionScope(TransactionScopeOption.Suppress))
            {             
                //for AUDITING...
                if (mySupplier.mId != 0) AuditUpdate(mySupplier);

                // Returns the supplier's id, which the child rows below take as their supplier id;
                // for a new supplier this is the newly assigned id.
                int oid = SupplierDB.Save(mySupplier);

                #region --- SupplierAddressesDetail ---
                if (mySupplier.mSupplierAddressesDetailCollection != null)
                {
                    foreach (SupplierAddressesDetail obj_SupplierAddressesDetail in mySupplier.mSupplierAddressesDetailCollection)
                    {
                        // Null entries in the collection are skipped.
                        if (obj_SupplierAddressesDetail == null) continue;
                        obj_SupplierAddressesDetail.mSupplierId = oid;
                        // Child rows take the parent's user id, so their own saves and audits
                        // record the same user.
                        obj_SupplierAddressesDetail.mUserId = mySupplier.mUserId;
                        SupplierAddressesDetailManager.Save(obj_SupplierAddressesDetail);
                    }
                }

                if (mySupplier.mDeletedSupplierAddressesDetailCollection != null)
                {
                    foreach (SupplierAddressesDetail obj_SupplierAddressesDetail in mySupplier.mDeletedSupplierAddressesDetailCollection)
                    {
                        // Rows queued for deletion also take the parent's user id before being
                        // removed.
                        obj_SupplierAddressesDetail.mUserId = mySupplier.mUserId;
                        SupplierAddressesDetailManager.Delete(obj_SupplierAddressesDetail);
                    }
                }
                #endregion --- SupplierAddressesDetail ---

                #region --- SupplierAccreditation ---
                if (mySupplier.mSupplierAccreditationCollection != null)
                {
                    foreach (SupplierAccreditation obj_SupplierAccreditation in mySupplier.mSupplierAccreditationCollection)
                    {
                        if (obj_SupplierAccreditation == null) continue;
                        obj_SupplierAccreditation.mSupplierId = oid;
                        obj_SupplierAccreditation.mUserId = mySupplier.mUserId;
                        SupplierAccreditationManager.Save(obj_SupplierAccreditation);
                    }
                }
                #endregion --- SupplierAccreditation ---

                #region --- SupplierAccreditationDetail ---
                if (mySupplier.mSupplierAccreditationDetailCollection != null)
                {
                    foreach (SupplierAccreditationDetail obj_SupplierAccreditationDetail in mySupplier.mSupplierAccreditationDetailCollection)
                    {
                        if (obj_SupplierAccreditationDetail == null) continue;
                        obj_SupplierAccreditationDetail.mSupplierId = oid;
                        obj_SupplierAccreditationDetail.mUserId = mySupplier.mUserId;
                        SupplierAccreditationDetailManager.Save(obj_SupplierAccreditationDetail);
                    }
                }

                if (mySupplier.mDeletedSupplierAccreditationDetailCollection != null)
                {
                    foreach (SupplierAccreditationDetail obj_SupplierAccreditationDetail in mySupplier.mDeletedSupplierAccreditationDetailCollection)
                    {
                        obj_SupplierAccreditationDetail.mUserId = mySupplier.mUserId;
                        SupplierAccreditationDetailManager.Delete(obj_SupplierAccreditationDetail);
                    }
                }
                #endregion --- SupplierAccreditationDetail ---

                //for AUDITING...
                if (mySupplier.mId == 0) AuditInsert(mySupplier, oid);

                // Writes the id back so the caller's object refers to the saved row.
                mySupplier.mId = oid;
                ts.Complete();

                return oid;
            }	   
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(Supplier mySupplier)
        {
            // A supplier with any related transactions is not deleted; the user gets a message and
            // the method returns 0.
            if (SupplierDB.CountChecker(mySupplier.mId) > 0)
            {
                MessageUtil.Message("Cannot delete this supplier. This supplier has an existing transaction/s.");
                return 0;
            }
            // Returns the deleted id on success and 0 on failure, and audits only a delete that
            // succeeded.
            if (SupplierDB.Delete(mySupplier.mId))
            {
                AuditDelete(mySupplier);
                return mySupplier.mId;
            }
            return 0;
        }

        /// <summary>
        /// Records an insert audit row for the supplier table, taking the id from the save because
        /// mySupplier.mId is still 0 at this point.
        /// </summary>
        private static void AuditInsert(Supplier mySupplier, int id)
        {
            CalvaLin.BusinessEntities.Audit myAudit = new CalvaLin.BusinessEntities.Audit();

            myAudit.mUserId = mySupplier.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.Supplier;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;

            AuditDB.Save(myAudit);

        }

        /// <summary>
        /// Records a delete audit row for the supplier table, tagged with the deleting user.
        /// </summary>
        private static void AuditDelete(Supplier mySupplier)
        {
            CalvaLin.BusinessEntities.Audit myAudit = new CalvaLin.BusinessEntities.Audit();

            myAudit.mUserId = mySupplier.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.Supplier;
            myAudit.mRowId = mySupplier.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;

            AuditDB.Save(myAudit);
        }

        /// <summary>
        /// Loads the stored supplier and passes it with the incoming one to SupplierAudit.Audit,
        /// then saves each audit row that call returns.
        /// </summary>
        private static void AuditUpdate(Supplier mySupplier)
        {

            Supplier _supplier = GetItem(mySupplier.mId);

            AuditCollection _auditCollection = SupplierAudit.Audit(mySupplier, _supplier);

            // A null collection means there is nothing to record.
            if (_auditCollection != null)
            {
                foreach (CalvaLin.BusinessEntities.Audit _audit in _auditCollection)
                {
                    AuditManager.Save(_audit);
                }
            }

        }
    }
}

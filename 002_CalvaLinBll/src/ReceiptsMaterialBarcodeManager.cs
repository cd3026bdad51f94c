/*
 * Gives data-bound pages read and write access to receipt material barcode records through a
 * static class that wraps the data layer in ReceiptsMaterialBarcodeDB. Reads go through the
 * five-argument GetList: the data layer filters by criteria, then the list is sorted and paged in
 * memory. The shorter overloads fill in an empty criteria object, no sort or no paging. Save and
 * Delete call the data layer and write audit rows around that call: field-level diffs for updates
 * and one row each for inserts and deletes. The nested comparer turns a sort expression such as
 * "Remarks desc" into a column and a direction.
 */
#region Namespaces

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Transactions;

using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;
using CalvaLin.Audit;
#endregion

namespace CalvaLin.Bll
{
    /// <summary>
    /// DataObject and the DataObjectMethod attributes below let design-time tools such as
    /// ObjectDataSource list this class and pick its default select, update and delete methods.
    /// </summary>
    [DataObject]
    public static class ReceiptsMaterialBarcodeManager
    {
        #region Object Data Source Methods
        /// <summary>
        /// Default select method: empty criteria, no sort, and -1 for both paging arguments, which
        /// turns paging off so the whole filtered list comes back.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static ReceiptsMaterialBarcodeCollection GetList()
        {
            var receiptsmaterialbarcodeCriteria = new ReceiptsMaterialBarcodeCriteria();
            return GetList(receiptsmaterialbarcodeCriteria, string.Empty, -1, -1);
        }
        
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReceiptsMaterialBarcodeCollection GetList(string sortExpression)
        {
            var receiptsmaterialbarcodeCriteria = new ReceiptsMaterialBarcodeCriteria();
            return GetList(receiptsmaterialbarcodeCriteria, sortExpression, -1, -1);
        }
        
        /// <summary>
        /// Paging-only overload; the empty sort expression keeps the order the data layer returned,
        /// so pages follow that order.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReceiptsMaterialBarcodeCollection GetList(int startRowIndex, int maximumRows)
        {
            var receiptsmaterialbarcodeCriteria = new ReceiptsMaterialBarcodeCriteria();
            return GetList(receiptsmaterialbarcodeCriteria, string.Empty, startRowIndex, maximumRows);
        }
        
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReceiptsMaterialBarcodeCollection GetList(ReceiptsMaterialBarcodeCriteria receiptsmaterialbarcodeCriteria)
        {
            return GetList(receiptsmaterialbarcodeCriteria, string.Empty, -1, -1);
        }
        
        /// <summary>
        /// Full read path: filter in the data layer, then sort, then page, in that order so that a
        /// page is cut from the sorted list and not sorted after cutting.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReceiptsMaterialBarcodeCollection GetList(ReceiptsMaterialBarcodeCriteria receiptsmaterialbarcodeCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // Criteria are applied here, and every matching row is loaded before any sorting or
            // paging happens.
            var receiptsmaterialbarcodeCollection = CalvaLin.Dal.ReceiptsMaterialBarcodeDB.GetList(receiptsmaterialbarcodeCriteria);

            if (!string.IsNullOrEmpty(sortExpression))
                receiptsmaterialbarcodeCollection.Sort(new ReceiptsMaterialBarcodeComparer(sortExpression));

            // Paging applies only when start is 0 or more and size is above 0. Example: start 20,
            // size 10 returns the items at indexes 20 to 29 as a new collection; start -1 or size
            // 0 returns the full collection object itself.
            if ((startRowIndex >= 0) && (maximumRows > 0))
                return new ReceiptsMaterialBarcodeCollection(receiptsmaterialbarcodeCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            else
                return receiptsmaterialbarcodeCollection;
        }
        
        /// <summary>
        /// Counts matching rows in the data layer so a pager can show a total while GetList returns
        /// one page; sort and paging don't change a count, so only criteria are taken.
        /// </summary>
        public static int SelectCountForGetList(ReceiptsMaterialBarcodeCriteria receiptsmaterialbarcodeCriteria)
        {
            return ReceiptsMaterialBarcodeDB.SelectCountForGetList(receiptsmaterialbarcodeCriteria);
        }
        
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReceiptsMaterialBarcode GetItem(int id)
        {
            return CalvaLin.Dal.ReceiptsMaterialBarcodeDB.GetItem(id);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ReceiptsMaterialBarcode GetItemDetail(int id)
        {
            return CalvaLin.Dal.ReceiptsMaterialBarcodeDB.GetItemDetail(id);
        }
        
        /// <summary>
        /// Passes the barcode string straight to the data layer and returns its remaining quantity
        /// unchanged.
        /// </summary>
        public static int GetRemainingQuantity(string code)
        {
            return ReceiptsMaterialBarcodeDB.GetRemainingQuantity(code);
        }
        
        /// <summary>
        /// Validate must return true first, or InvalidSaveOperationException is thrown and nothing
        /// is written. An mId of 0 marks a new record; any other value marks an update.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(ReceiptsMaterialBarcode myReceiptsMaterialBarcode)
        {
            if (!myReceiptsMaterialBarcode.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid receiptsmaterialbarcode. Please make sure Validate() returns true before you call Save.");
            }

            // Suppress runs the audit and data writes with no ambient transaction, so they neither
            // join nor roll back with a transaction the caller holds.
            using (var scope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // The update audit must run before the save: it reads the stored row through
                // GetItem to diff against the new values, and after the save that old state is
                // gone.
                if (myReceiptsMaterialBarcode.mId != 0)
                    AuditUpdate(myReceiptsMaterialBarcode);

                int id = CalvaLin.Dal.ReceiptsMaterialBarcodeDB.Save(myReceiptsMaterialBarcode);

                // The insert audit comes after the save because it needs the returned id. mId is
                // still 0 here only because it is assigned below; moving that assignment up would
                // skip this audit.
                if (myReceiptsMaterialBarcode.mId == 0)
                    AuditInsert(myReceiptsMaterialBarcode, id);
                
                // Writes the stored key back to the caller's object, e.g. a new record goes from 0
                // to the returned id.
                myReceiptsMaterialBarcode.mId = id;

                scope.Complete();

                return id;
            }
        }
        
        /// <summary>
        /// Returns the record's id when the data layer reports a delete and 0 otherwise; the audit
        /// row is written only on success.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(ReceiptsMaterialBarcode myReceiptsMaterialBarcode)
        {
            if (CalvaLin.Dal.ReceiptsMaterialBarcodeDB.Delete(myReceiptsMaterialBarcode.mId))
            {
                AuditDelete(myReceiptsMaterialBarcode);
                return myReceiptsMaterialBarcode.mId;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Audits the receiptsmaterialbarcode creation process.
        /// </summary>
        /// <param name="myReceiptsMaterialBarcode">The receiptsmaterialbarcode object</param>
        /// <param name="id">The Id of the receiptsmaterialbarcode</param>
        private static void AuditInsert(ReceiptsMaterialBarcode myReceiptsMaterialBarcode, int id)
        {
            // Records table, new row id, the entity's user and the Insert action code; no field
            // values are kept for inserts.
            var myAudit = new BusinessEntities.Audit()
            {
                mUserId = myReceiptsMaterialBarcode.mUserId,
                mTableId = (Int16)enumAuditableTable.ReceiptsMaterialBarcode,
                mRowId = id,
                mActionId = (byte)enumAuditAction.Insert
            };
            AuditDB.Save(myAudit);
        }

        /// <summary>
        /// Audits the receiptsmaterialbarcode deletion.
        /// </summary>
        /// <param name="myReceiptsMaterialBarcode">The receiptsmaterialbarcode object</param>
        private static void AuditDelete(ReceiptsMaterialBarcode myReceiptsMaterialBarcode)
        {
            // Uses the entity's own mId as the row id, so the object passed to Delete must still
            // carry its id.
            var myAudit = new BusinessEntities.Audit()
            {
                mUserId = myReceiptsMaterialBarcode.mUserId,
                mTableId = (Int16)enumAuditableTable.ReceiptsMaterialBarcode,
                mRowId = myReceiptsMaterialBarcode.mId,
                mActionId = (byte)enumAuditAction.Delete
            };
            AuditDB.Save(myAudit);
        }

        /// <summary>
        /// Audits the receiptsmaterialbarcode update process.
        /// </summary>
        /// <param name="myReceiptsMaterialBarcode">The receiptsmaterialbarcode object</param>
        private static void AuditUpdate(ReceiptsMaterialBarcode myReceiptsMaterialBarcode)
        {
            // Loads the stored version by id to serve as the before image for the diff.
            var old = ReceiptsMaterialBarcodeManager.GetItem(myReceiptsMaterialBarcode.mId);
            // The audit helper compares new against old and returns a collection of entries or
            // null; null writes nothing.
            var auditCol = ReceiptsMaterialBarcodeAudit.Audit(myReceiptsMaterialBarcode, old);

            if (auditCol != null)
            {
                foreach (var myAudit in auditCol)
                {
                    AuditManager.AuditSave(false, myAudit);
                }
            }
        }
        #endregion

        #region ReceiptsMaterialBarcodeComparer
        private class ReceiptsMaterialBarcodeComparer : IComparer<ReceiptsMaterialBarcode>
        {
            #region Private Fields
            private string _sortColumn;
            private bool _reverse = false;
            #endregion

            #region Constructor
            /// <summary>
            /// Null or empty falls back to "field_name desc". A trailing " desc" in any letter case
            /// sets reverse and is cut off: "Remarks DESC" gives column "Remarks" with reverse
            /// true, while "Remarks asc" stays whole as the column with reverse false.
            /// </summary>
            public ReceiptsMaterialBarcodeComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);

                // Length - 5 drops exactly the five characters of " desc".
                if (_reverse)
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                else
                    _sortColumn = sortExpression;
            }
            #endregion

            #region IComparer<ReceiptsMaterialBarcode> Members
            /// <summary>
            /// Compares objects of type ReceiptsMaterialBarcode
            /// </summary>
            /// <param name="x">The first object.</param>
            /// <param name="y">The second object.</param>
            /// <returns>The comparison result.</returns>
            public int Compare(ReceiptsMaterialBarcode x, ReceiptsMaterialBarcode y)
            {
                int result = 0;
                // Uppercasing first makes column matching case-insensitive, so "field" and "Field"
                // both hit the case below.
                switch (_sortColumn.ToUpperInvariant())
                {

                    case "FIELD":
                        // Ordinal, case-insensitive comparison of the generated remarks;
                        // string.Compare ranks null before any non-null string.
                        result = string.Compare(x.mGeneratedRemarks, y.mGeneratedRemarks, StringComparison.OrdinalIgnoreCase);
                        break;
                    // Any other column leaves result at 0, so such items compare as equal.
                    default:
                        break;
                }

                // Direction multiplier: -1 for descending flips the sign, e.g. 1 becomes -1, while
                // 0 stays 0.
                int c = 1;
                if (_reverse)
                {
                    c = -1;
                }

                return result * c;
            }
            #endregion
        }
        #endregion
    }
}

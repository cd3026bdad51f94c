/*
 * Serves SupplierAccreditation records to data-bound callers through static methods that wrap
 * SupplierAccreditationDB. The GetList overloads all reach the four-argument form, which fetches
 * every matching row, applies an optional in-memory sort through the nested comparer, and slices
 * out a page when both paging values are usable. Save refuses invalid entities, records
 * field-level change audits before the database write for existing rows, records an insert audit
 * afterwards for new rows, and writes the returned key back onto the entity. Delete audits only
 * successful deletions.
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
    /// The DataObject attributes expose these methods to design-time data-source tools; the entries
    /// flagged true are the defaults for select, update and delete.
    /// </summary>
    [DataObject]
    public static class SupplierAccreditationManager
    {
        #region Methods

        /// <summary>
        /// Fetches a list of SupplierAccreditation the settings have been set for. 
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static SupplierAccreditationCollection GetList()
        {
            // The other overloads reuse this pattern: a default criteria object, no sort
            // expression, and -1 values that disable paging.
            SupplierAccreditationCriteria mySupplierAccreditationCriteria = new SupplierAccreditationCriteria();
            return GetList(mySupplierAccreditationCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierAccreditationCollection GetList(string sortExpression)
        {
            SupplierAccreditationCriteria mySupplierAccreditationCriteria = new SupplierAccreditationCriteria();
            return GetList(mySupplierAccreditationCriteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierAccreditationCollection GetList(int startRowIndex, int maximumRows)
        {
            SupplierAccreditationCriteria mySupplierAccreditationCriteria = new SupplierAccreditationCriteria();
            return GetList(mySupplierAccreditationCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierAccreditationCollection GetList(SupplierAccreditationCriteria supplieraccreditationCriteria)
        {
            return GetList(supplieraccreditationCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierAccreditationCollection GetList(SupplierAccreditationCriteria supplieraccreditationCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // Sorting and paging run after the whole result is loaded, so a page always reflects
            // the sorted order.
            SupplierAccreditationCollection mySupplierAccreditation = SupplierAccreditationDB.GetList(supplieraccreditationCriteria);
            if (string.IsNullOrEmpty(sortExpression) == false)
            {
                mySupplierAccreditation.Sort(new SupplierAccreditationComparer(sortExpression));
            }

            // For example, startRowIndex 10 and maximumRows 5 yield the items at indices 10 to 14
            // in a new collection. Any negative start or non-positive size returns the fetched
            // collection as is.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                IEnumerable<SupplierAccreditation> alist = mySupplierAccreditation.Skip(startRowIndex).Take(maximumRows);
                return new SupplierAccreditationCollection(alist.ToList());
            }
            else
                return mySupplierAccreditation;
        }

        /// <summary>
        /// The total for the criteria comes from the database, so it stays correct regardless of
        /// which page GetList returned.
        /// </summary>
        public static int SelectCountForGetList(SupplierAccreditationCriteria supplieraccreditationCriteria)
        {
            return SupplierAccreditationDB.SelectCountForGetList(supplieraccreditationCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SupplierAccreditation GetItem(int id)
        {
            SupplierAccreditation mySupplierAccreditation = SupplierAccreditationDB.GetItem(id);
            return mySupplierAccreditation;
        }

        #endregion

        #region Create, Save, Delete operations for SupplierAccreditation

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(SupplierAccreditation mySupplierAccreditation)
        {
            // Validate() must pass before anything is written; otherwise the method throws and no
            // audit or save takes place.
            if (mySupplierAccreditation.Validate() == false)
            {
                throw new InvalidSaveOperationException("Can't save an invalid supplieraccreditation. Please make sure Validate() returns true before you call Save.");
            }

            // Suppress keeps these writes out of any caller's transaction, so they do not roll
            // back together if one of them fails.
            using (TransactionScope ts = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // Existing rows, those with a non-zero mId, are audited before the save so the
                // comparison sees the stored values rather than the new ones.
                if (mySupplierAccreditation.mId != 0)
                    AuditUpdate(mySupplierAccreditation);

                int id = SupplierAccreditationDB.Save(mySupplierAccreditation);

                // mId is only overwritten afterwards, so this test still identifies a new entity,
                // and the insert audit can use the freshly returned id.
                if (mySupplierAccreditation.mId == 0)
                    AuditInsert(mySupplierAccreditation, id);

                mySupplierAccreditation.mId = id;

                ts.Complete();
                return id;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(SupplierAccreditation mySupplierAccreditation)
        {
            // Returns the entity's id when the data layer deletes the row, after recording the
            // delete audit, and returns 0 when it does not.
            if (SupplierAccreditationDB.Delete(mySupplierAccreditation.mId))
            {
                AuditDelete(mySupplierAccreditation);
                return mySupplierAccreditation.mId;
            }
            else
                return 0;
        }

        private static void AuditInsert(SupplierAccreditation mySupplierAccreditation, int id)
        {                       
            // Records the user's full name, the table code as an int, the new row id and the
            // "Insert" action text through AuditManager.
            AuditManager.AuditInsert(false, mySupplierAccreditation.mUserFullName, (int)enumAuditableTable.SupplierAccreditation, id, "Insert");
        }

        private static void AuditDelete(SupplierAccreditation mySupplierAccreditation)
        {    
            // Uses the entity's own mId as the row id, which is still set because Delete does not
            // clear it.
            AuditManager.AuditDelete(false, mySupplierAccreditation.mUserFullName, (int)enumAuditableTable.SupplierAccreditation, mySupplierAccreditation.mId, "Delete");
        }

        private static void AuditUpdate(SupplierAccreditation mySupplierAccreditation)
        {
            // Fetches the stored copy by id and passes it with the new values to the audit diff;
            // each resulting entry is saved on its own, and a null result writes nothing.
            SupplierAccreditation existingSupplierAccreditation = SupplierAccreditationManager.GetItem(mySupplierAccreditation.mId);
            AuditCollection auditCollection = SupplierAccreditationAudit.Audit(mySupplierAccreditation, existingSupplierAccreditation);

            if (auditCollection != null)
            {
                foreach (BusinessEntities.Audit myAudit in auditCollection)
                {
                    AuditManager.AuditSave(false, myAudit);
                }
            }
        }
        #endregion

        #region SupplierAccreditationComparer Class
        /// <summary>
        /// Sorts SupplierAccreditation items for GetList according to a column name with an
        /// optional " desc" suffix.
        /// </summary>
        private class SupplierAccreditationComparer : IComparer<SupplierAccreditation>
        {
            private string _sortColumn;
            private bool _reverse;
            public SupplierAccreditationComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

                // The suffix test ignores case, and removing the final 5 characters strips "
                // desc". For example, "field DESC" gives column "field" and descending order.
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


            public int Compare(SupplierAccreditation x, SupplierAccreditation y)
            {
                int returnValue = 0;


                // Only "FIELD", matched without regard to case, compares anything: it orders by
                // mRemarks ignoring case. Any other column leaves the result at 0.
                switch (_sortColumn.ToUpperInvariant())
                {
                    case "FIELD":
                        returnValue = string.Compare(x.mRemarks, y.mRemarks, StringComparison.OrdinalIgnoreCase);
                        break;
                }

                // A -1 flag negates the comparison, turning ascending order into descending.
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

/*
 * Exposes issuance records to data-bound callers, reading through IssuanceDB with in-memory
 * sorting and paging, and saving or deleting them with audit records. Saving an issuance also
 * saves its attached detail rows under the issuance's id and deletes the details listed for
 * removal, both through IssuanceDetailManager, before the issuance's own insert audit is written.
 * An update is audited against the stored copy before it is overwritten; an insert is audited once
 * the database has returned the new id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Transactions;
using System.Linq;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Constant;
using CalvaLin.Audit;
using Vellaza.Pelnonix.BusinessEntities;
using Vellaza.Pelnonix.Utilities;
using CalvaLin.Validation;

namespace CalvaLin.Bll
{
    [DataObject]
    public static class IssuanceManager
    {
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static IssuanceCollection GetList()
        {
            var myIssuanceCriteria = new IssuanceCriteria();
            // The -1 pair disables paging, so the full overload returns every match.
            return GetList(myIssuanceCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static IssuanceCollection GetList(string sortExpression)
        {
            var myIssuanceCriteria = new IssuanceCriteria();
            return GetList(myIssuanceCriteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static IssuanceCollection GetList(int startRowIndex, int maximumRows)
        {
            var myIssuanceCriteria = new IssuanceCriteria();
            return GetList(myIssuanceCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static IssuanceCollection GetList(IssuanceCriteria issuanceCriteria)
        {
            return GetList(issuanceCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static IssuanceCollection GetList(IssuanceCriteria issuanceCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            var myIssuanceCollection = IssuanceDB.GetList(issuanceCriteria);

            if (!string.IsNullOrEmpty(sortExpression))
            {
                myIssuanceCollection.Sort(new IssuanceComparer(sortExpression));
            }

            // Start 0 with size 25 returns the first 25 sorted rows; start must be zero or more
            // and size positive, and a start beyond the end yields an empty collection.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new IssuanceCollection(myIssuanceCollection.Skip(startRowIndex).Take(maximumRows).ToList<Issuance>());
            }

            return myIssuanceCollection;
        }

        public static int SelectCountForGetList(IssuanceCriteria issuanceCriteria)
        {
            return IssuanceDB.SelectCountForGetList(issuanceCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static Issuance GetItem(int id)
        {
            var myIssuance = IssuanceDB.GetItem(id);
            return myIssuance;
        }

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(Issuance myIssuance)
        {
            if (!(myIssuance.Validate()))
            {
                throw new InvalidSaveOperationException("Can't save an invalid issuance. Please make sure Validate() returns true before you call Save.");
            }

            //begin db update
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // Under the Suppress scope these writes join no ambient transaction and each
                // commits separately. A nonzero id means an existing row, audited before the save
                // so the audit can still read the old values.
                if (myIssuance.mId != 0)
                    AuditUpdate(myIssuance);

                // For a new issuance this is the fresh id the children need.
                int returnValue = IssuanceDB.Save(myIssuance);

                #region save children
                if (myIssuance.mIssuanceDetailCollection != null)
                {
                    foreach (var myIssuanceDetail in myIssuance.mIssuanceDetailCollection)
                    {
                        // Each child gets the parent id, which links new children to a
                        // just-inserted issuance, and the parent's full name.
                        myIssuanceDetail.mIssuanceId = returnValue;
                        //set userfullname for logger bll
                        myIssuanceDetail.mUserFullName = myIssuance.mUserFullName;
                        // The child's own Save throws if the child fails validation; by then the
                        // issuance and any earlier children are already stored, since nothing here
                        // is rolled back.
                        Bll.IssuanceDetailManager.Save(myIssuanceDetail);
                    }
                }
                if (myIssuance.mDeletedIssuanceDetailCollection != null)
                {
                    foreach (var myIssuanceDetail in myIssuance.mDeletedIssuanceDetailCollection)
                    {
                        // The parent's user id is copied so the child's delete audit records who
                        // removed it; Delete's return value is not used here.
                        myIssuanceDetail.mUserId = myIssuance.mUserId;
                        Bll.IssuanceDetailManager.Delete(myIssuanceDetail);
                    }
                }
                #endregion
                
                // The insert audit comes after the children and before the id is written back,
                // because an mId of zero is what still marks the issuance as new.
                if (myIssuance.mId == 0)
                    AuditInsert(myIssuance, returnValue);

                myIssuance.mId = returnValue;
                scope.Complete();
                return returnValue;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(Issuance myIssuance)
        {
            // A failed delete returns 0 and writes no audit; a successful one returns the deleted
            // id.
            if (IssuanceDB.Delete(myIssuance.mId))
            {
                AuditDelete(myIssuance);
                return myIssuance.mId;
            }

            return 0;
        }

        /// <summary>
        /// Sorts by a column parsed from the expression; only FIELD, in any case, compares
        /// anything, using mRemarks ordinally ignoring case.
        /// </summary>
        private class IssuanceComparer : IComparer<Issuance>
        {
            private string _sortColumn;
            private bool _reverse;

            public IssuanceComparer(string sortExpression)
            {
                if (String.IsNullOrEmpty(sortExpression))
                {
                    // This fallback parses to column field_name in reverse, which matches no case,
                    // so all pairs compare equal; GetList never passes an empty expression.
                    sortExpression = "field_name desc";
                }

                // "field desc" ends in " desc" ignoring case, so reverse is set and the last five
                // characters are dropped, leaving "field".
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

            public int Compare(Issuance x, Issuance y)
            {
                int result = 0;

                switch (_sortColumn.ToUpperInvariant())
                {
                    case "FIELD":
                        result = string.Compare(x.mRemarks, y.mRemarks, StringComparison.OrdinalIgnoreCase);
                        break;
                    default:
                        break;
                }

                // With reverse set, a negative comparison becomes positive, flipping the order.
                int multiplier = 1;
                if (_reverse)
                {
                    multiplier = -1;
                }

                return result * multiplier;
            }
        }

        /// <summary>
        /// Logs the insert with the id from the database rather than myIssuance.mId, which is still
        /// zero when this runs.
        /// </summary>
        private static void AuditInsert(Issuance myIssuance, int id)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myIssuance.mUserId;
            myAudit.mTableId = (short)EnumTable.Issuance;
            myAudit.mRowId = id;
            myAudit.mActionId = (Byte)EnumAction.Insert;
            AuditDB.Save(myAudit);
        }

        private static void AuditDelete(Issuance myIssuance)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myIssuance.mUserId;
            myAudit.mTableId = (short)EnumTable.Issuance;
            myAudit.mRowId = myIssuance.mId;
            myAudit.mActionId = (Byte)EnumAction.Delete;
            AuditDB.Save(myAudit);
        }

        private static void AuditUpdate(Issuance myIssuance)
        {
            // Loads the stored copy for the diff; IssuanceAudit.Audit may return null, and then
            // nothing is written.
            Issuance myOldIssuance = IssuanceManager.GetItem(myIssuance.mId);

            #region Insert Audit

            AuditCollection myAuditCollection = IssuanceAudit.Audit(myIssuance, myOldIssuance);

            if (myAuditCollection != null)
            {
                foreach (BusinessEntities.Audit myAudit in myAuditCollection)
                {
                    AuditManager.AuditSave(false, myAudit);
                }
            }

            #endregion
        }
    }
}

/*
 * Serves issuance reservation records to data-bound callers: lists come from IssuanceReservationDB
 * and are sorted and paged in memory, and single rows come back in two forms, GetItem and
 * GetItemDetail, from separate data-layer calls. Save validates, then writes the row with audit
 * records around it, diffing an update against the stored copy first and logging an insert after
 * the new id exists. Delete audits only deletes the database confirms.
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
    public static class IssuanceReservationManager
    {
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static IssuanceReservationCollection GetList()
        {
            var myIssuanceReservationCriteria = new IssuanceReservationCriteria();
            // Both paging arguments at -1 mean no paging.
            return GetList(myIssuanceReservationCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static IssuanceReservationCollection GetList(string sortExpression)
        {
            var myIssuanceReservationCriteria = new IssuanceReservationCriteria();
            return GetList(myIssuanceReservationCriteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static IssuanceReservationCollection GetList(int startRowIndex, int maximumRows)
        {
            var myIssuanceReservationCriteria = new IssuanceReservationCriteria();
            return GetList(myIssuanceReservationCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static IssuanceReservationCollection GetList(IssuanceReservationCriteria issuancereservationCriteria)
        {
            return GetList(issuancereservationCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static IssuanceReservationCollection GetList(IssuanceReservationCriteria issuancereservationCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // Criteria alone shape the query; the sort expression and page window are applied to
            // the loaded collection afterwards.
            var myIssuanceReservationCollection = IssuanceReservationDB.GetList(issuancereservationCriteria);

            if (!string.IsNullOrEmpty(sortExpression))
            {
                myIssuanceReservationCollection.Sort(new IssuanceReservationComparer(sortExpression));
            }

            // Start 10 with size 5 returns rows 10 to 14 after sorting; a negative start or a size
            // of zero or less returns the whole list, and a start past the end returns none.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new IssuanceReservationCollection(myIssuanceReservationCollection.Skip(startRowIndex).Take(maximumRows).ToList<IssuanceReservation>());
            }

            return myIssuanceReservationCollection;
        }

        public static int SelectCountForGetList(IssuanceReservationCriteria issuancereservationCriteria)
        {
            // Counts straight in the database, so paging callers can size their pager for the same
            // criteria.
            return IssuanceReservationDB.SelectCountForGetList(issuancereservationCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static IssuanceReservation GetItem(int id)
        {
            var myIssuanceReservation = IssuanceReservationDB.GetItem(id);
            return myIssuanceReservation;
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static IssuanceReservation GetItemDetail(int id)
        {
            // Reads through a separate data-layer method from GetItem; Save's update audit uses
            // GetItem, not this.
            var myIssuanceReservation = IssuanceReservationDB.GetItemDetail(id);
            return myIssuanceReservation;
        }

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(IssuanceReservation myIssuanceReservation)
        {
            // A false Validate stops the save with an exception before any read or write.
            if (!(myIssuanceReservation.Validate()))
            {
                throw new InvalidSaveOperationException("Can't save an invalid issuancereservation. Please make sure Validate() returns true before you call Save.");
            }

            //begin db update
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // Inside the Suppress scope no ambient transaction is used, so each write commits
                // alone. For an existing row the change audit runs first, while the database still
                // holds the old values it compares against.
                if (myIssuanceReservation.mId != 0)
                    AuditUpdate(myIssuanceReservation);

                int returnValue = IssuanceReservationDB.Save(myIssuanceReservation);

                // Insert auditing waits for the id the save returns.
                if (myIssuanceReservation.mId == 0)
                    AuditInsert(myIssuanceReservation, returnValue);

                // Writing the id back last keeps the zero check above meaningful for new rows.
                myIssuanceReservation.mId = returnValue;
                scope.Complete();
                return returnValue;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(IssuanceReservation myIssuanceReservation)
        {
            // Success returns the row id after the delete audit; failure returns 0.
            if (IssuanceReservationDB.Delete(myIssuanceReservation.mId))
            {
                AuditDelete(myIssuanceReservation);
                return myIssuanceReservation.mId;
            }

            return 0;
        }

        /// <summary>
        /// Compares reservations by a parsed sort column and direction; only the column FIELD, in
        /// any case, orders by mRemarks, ignoring case.
        /// </summary>
        private class IssuanceReservationComparer : IComparer<IssuanceReservation>
        {
            private string _sortColumn;
            private bool _reverse;

            public IssuanceReservationComparer(string sortExpression)
            {
                if (String.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

                // Reverse is set when the expression ends in " desc", whatever its case, and those
                // five characters are removed; "Field desc" therefore yields column "Field" sorted
                // descending.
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

            public int Compare(IssuanceReservation x, IssuanceReservation y)
            {
                int result = 0;

                // Any column other than FIELD, including the field_name fallback, leaves result at
                // 0 so every pair counts as equal.
                switch (_sortColumn.ToUpperInvariant())
                {
                    case "FIELD":
                        result = string.Compare(x.mRemarks, y.mRemarks, StringComparison.OrdinalIgnoreCase);
                        break;
                    default:
                        break;
                }

                int multiplier = 1;
                if (_reverse)
                {
                    multiplier = -1;
                }

                return result * multiplier;
            }
        }

        /// <summary>
        /// Records the insert against the id the database returned, with this table's id and the
        /// entity's user id.
        /// </summary>
        private static void AuditInsert(IssuanceReservation myIssuanceReservation, int id)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myIssuanceReservation.mUserId;
            myAudit.mTableId = (short)EnumTable.IssuanceReservation;
            myAudit.mRowId = id;
            myAudit.mActionId = (Byte)EnumAction.Insert;
            AuditDB.Save(myAudit);
        }

        /// <summary>
        /// Records the delete against the entity's own id, which Delete has just removed.
        /// </summary>
        private static void AuditDelete(IssuanceReservation myIssuanceReservation)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myIssuanceReservation.mUserId;
            myAudit.mTableId = (short)EnumTable.IssuanceReservation;
            myAudit.mRowId = myIssuanceReservation.mId;
            myAudit.mActionId = (Byte)EnumAction.Delete;
            AuditDB.Save(myAudit);
        }

        private static void AuditUpdate(IssuanceReservation myIssuanceReservation)
        {
            // Loads the stored row, which Save calls before overwriting it.
            IssuanceReservation myOldIssuanceReservation = IssuanceReservationManager.GetItem(myIssuanceReservation.mId);

            #region Insert Audit

            // Audit returns the changes as records or null; null writes nothing, and each record
            // goes through AuditManager.
            AuditCollection myAuditCollection = IssuanceReservationAudit.Audit(myIssuanceReservation, myOldIssuanceReservation);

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

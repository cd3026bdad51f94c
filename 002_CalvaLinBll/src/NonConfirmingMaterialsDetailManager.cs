/*
 * Business layer for NonConfirmingMaterialsDetail rows: it wraps NonConfirmingMaterialsDetailDB
 * with list, count, single-item, save and delete calls, and logs an audit record for each change.
 * Every GetList overload ends in the four-argument one, which loads all matching rows, may sort
 * them in memory and then pages them in memory. Save and Delete pair each database write with
 * audit entries. Updates are compared against the stored row before it is overwritten, inserts are
 * logged with the new id afterwards, and deletes are logged only when the database reports
 * success.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Transactions;
using CalvaLin.Audit;
using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;

#endregion

namespace CalvaLin.Bll
{
    using Audit = CalvaLin.BusinessEntities.Audit;

    /// <summary>
    /// The DataObject attributes on the class and its methods let data-source controls find these
    /// methods; the Select method marked true is the default one.
    /// </summary>
    [DataObject]
    public static class NonConfirmingMaterialsDetailManager
    {
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static NonConfirmingMaterialsDetailCollection GetList()
        {
            NonConfirmingMaterialsDetailCriteria nonconfirmingmaterialsdetailCriteria =
                new NonConfirmingMaterialsDetailCriteria();
            // Passing -1 for both paging arguments turns paging off, so the whole unsorted result
            // comes back.
            return GetList(nonconfirmingmaterialsdetailCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static NonConfirmingMaterialsDetailCollection GetList(string sortExpression)
        {
            NonConfirmingMaterialsDetailCriteria nonconfirmingmaterialsdetailCriteria =
                new NonConfirmingMaterialsDetailCriteria();
            return GetList(nonconfirmingmaterialsdetailCriteria, sortExpression, -1, -1);
        }


        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static NonConfirmingMaterialsDetailCollection GetList(int startRowIndex, int maximumRows)
        {
            NonConfirmingMaterialsDetailCriteria nonconfirmingmaterialsdetailCriteria =
                new NonConfirmingMaterialsDetailCriteria();
            return GetList(nonconfirmingmaterialsdetailCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static NonConfirmingMaterialsDetailCollection GetList(
            NonConfirmingMaterialsDetailCriteria
            nonconfirmingmaterialsdetailCriteria)
        {
            return GetList(nonconfirmingmaterialsdetailCriteria, string.Empty, -1, -1);
        }


        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static NonConfirmingMaterialsDetailCollection GetList(
            NonConfirmingMaterialsDetailCriteria
            nonconfirmingmaterialsdetailCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            NonConfirmingMaterialsDetailCollection
                nonconfirmingmaterialsdetailCollection =
                    NonConfirmingMaterialsDetailDB.GetList(nonconfirmingmaterialsdetailCriteria);
            // A null or empty sort expression keeps the order the database returned and builds no
            // comparer.
            if (!string.IsNullOrEmpty(sortExpression))
            {
                nonconfirmingmaterialsdetailCollection.Sort(new NonConfirmingMaterialsDetailComparer(sortExpression));
            }
            // Paging applies only when startRowIndex >= 0 and maximumRows > 0. For example, start
            // 20 with max 10 returns items 20 to 29, or fewer if the list is shorter. Any other
            // pair returns the full collection unchanged. All matching rows are fetched either
            // way.
            return startRowIndex >= 0 && maximumRows > 0 ? new NonConfirmingMaterialsDetailCollection(nonconfirmingmaterialsdetailCollection.Skip(startRowIndex).Take(
                    maximumRows).ToList()) : nonconfirmingmaterialsdetailCollection;
        }

        /// <summary>
        /// Gives the total row count for the criteria, which a paging caller needs because a paged
        /// GetList returns only one page.
        /// </summary>
        public static int SelectCountForGetList(NonConfirmingMaterialsDetailCriteria nonconfirmingmaterialsdetailCriteria)
        {
            return NonConfirmingMaterialsDetailDB.SelectCountForGetList(nonconfirmingmaterialsdetailCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static NonConfirmingMaterialsDetail GetItem(int id)
        {
            NonConfirmingMaterialsDetail myNonConfirmingMaterialsDetail = NonConfirmingMaterialsDetailDB.GetItem(id);

            return myNonConfirmingMaterialsDetail;
        }

        
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(NonConfirmingMaterialsDetail myNonConfirmingMaterialsDetail)
        {
            // Validate runs before any database call, so an invalid entity throws
            // InvalidSaveOperationException and nothing is written or audited.
            if (!myNonConfirmingMaterialsDetail.Validate())
            {
                throw new InvalidSaveOperationException(
                    "Can't save an invalid nonconfirmingmaterialsdetail. Please make sure Validate() returns true before you call Save.");
            }

            // Suppress keeps the writes below out of any ambient transaction, so each write stands
            // on its own and an exception after one of them does not undo it.
            using (
                TransactionScope myTransactionScope = new TransactionScope(TransactionScopeOption.Suppress))            {
                // A nonzero mId marks an existing row. The update audit has to run before the save
                // because it reads the stored row to compare against.
                if (myNonConfirmingMaterialsDetail.mId != 0){
                    AuditUpdate(myNonConfirmingMaterialsDetail);}

                int saveMyNonConfirmingMaterialsDetail =                    NonConfirmingMaterialsDetailDB.Save(myNonConfirmingMaterialsDetail);


                // mId has not been overwritten yet, so 0 still means this call inserted. The
                // insert audit uses the id returned by the save.
                if (myNonConfirmingMaterialsDetail.mId == 0)
                    AuditInsert(myNonConfirmingMaterialsDetail, saveMyNonConfirmingMaterialsDetail);

                // Storing the returned id back means a later Save of the same object is handled as
                // an update.
                myNonConfirmingMaterialsDetail.mId = saveMyNonConfirmingMaterialsDetail;

                myTransactionScope.Complete();

                return saveMyNonConfirmingMaterialsDetail;
            }
        }

        
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(NonConfirmingMaterialsDetail myNonConfirmingMaterialsDetail)
        {
            // The audit row is written only when the database reports the delete succeeded. The
            // method returns the deleted id on success and 0 otherwise.
            if (NonConfirmingMaterialsDetailDB.Delete(myNonConfirmingMaterialsDetail.mId))
            {
                AuditDelete(myNonConfirmingMaterialsDetail);
                return myNonConfirmingMaterialsDetail.mId;
            }
            return 0;
        }


        private static void AuditInsert(NonConfirmingMaterialsDetail myNonConfirmingMaterialsDetail, int id)
        {
            // An insert audit records only the user, table, new row id and action, with no field
            // values.
            Audit audit = new Audit
            {
                mUserId = myNonConfirmingMaterialsDetail.mUserId,
                mTableId = (short)enumAuditableTable.NonConfirmingMaterialsDetail,
                mRowId = id,
                mActionId = (byte) enumAuditAction.Insert
            };
            AuditDB.Save(audit);
        }

        private static void AuditDelete(NonConfirmingMaterialsDetail myNonConfirmingMaterialsDetail)
        {
            // The user recorded for the delete is whoever is set on the entity passed in, not the
            // user who created the row.
            Audit audit = new Audit {mUserId = myNonConfirmingMaterialsDetail.mUserId, mTableId = (short)enumAuditableTable.NonConfirmingMaterialsDetail, mRowId = myNonConfirmingMaterialsDetail.mId, mActionId = (byte) enumAuditAction.Delete};
            AuditDB.Save(audit);
        }

        private static void AuditUpdate(NonConfirmingMaterialsDetail myNonConfirmingMaterialsDetail)
        {
            // Loads the currently stored version by id so the audit helper can compare old against
            // new.
            NonConfirmingMaterialsDetail oldNonConfirmingMaterialsDetail = GetItem(myNonConfirmingMaterialsDetail.mId);
            AuditCollection auditCollection = NonConfirmingMaterialsDetailAudit.Audit(myNonConfirmingMaterialsDetail, oldNonConfirmingMaterialsDetail);
            // The audit helper may return null when it has nothing to log. Each returned entry
            // goes through AuditManager.Save, whereas inserts and deletes call AuditDB.Save
            // directly.
            if (auditCollection != null)
            {
                foreach (Audit audit in auditCollection)
                {
                    AuditManager.Save(audit);
                }
            }
        }

        #region Nested type: NonConfirmingMaterialsDetailComparer

        /// <summary>
        /// Compares two details by a column named in a sort expression, with an optional trailing "
        /// desc" for descending order.
        /// </summary>
        private class NonConfirmingMaterialsDetailComparer : IComparer<NonConfirmingMaterialsDetail>
        {
            private readonly string _sortColumn;
            private readonly bool _reverse;

            public NonConfirmingMaterialsDetailComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }
                // The " desc" check ignores case. For example, "Name DESC" sets _reverse and,
                // after the last five characters are cut, leaves _sortColumn as "Name". Any other
                // expression is used whole as an ascending column.
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                _sortColumn = _reverse ? sortExpression.Substring(0, sortExpression.Length - 5) : sortExpression;
            }

            public int Compare(NonConfirmingMaterialsDetail x, NonConfirmingMaterialsDetail y)
            {
                int compareResult = 0;
                switch (_sortColumn.ToLowerInvariant())
                {

                }

                // For descending order the result is multiplied by -1, which flips the sign.
                return compareResult*(_reverse ? -1 : 1);
            }
        }

        #endregion
    }
}

/*
 * Business-layer access to sections: list, count and single reads from SectionDB, plus save and
 * delete with auditing. Every GetList overload calls the four-argument form, which loads all
 * matching rows and then sorts them with the nested comparer and pages them in memory. Save
 * validates first and records a field-level audit for existing rows before writing. For new rows
 * it records a single insert audit after writing. Delete audits only when the row was actually
 * removed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalvaLin.Dal;
using CalvaLin.BusinessEntities;
using CalvaLin.BusinessEntities.Collection;
using CalvaLin.BusinessEntities.Interfaces;
using CalvaLin.Validation;
using System.Linq;
using CalvaLin.BusinessEntities.SearchCriteria;
using CalvaLin.Audit;
using System.Transactions;
using Vellaza.Qasa.Utilities;

namespace CalvaLin.Bll
{
    using Audit = CalvaLin.BusinessEntities.Audit;

    [DataObject(true)]
    public static class SectionManager
    {
        #region "Get Methods"
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static SectionCollection GetList()
        {
            SectionCriteria sectionCriteria = new SectionCriteria();

            // -1 for both paging values means no paging.
            return GetList(sectionCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SectionCollection GetList(string sortExpression)
        {
            SectionCriteria sectionCriteria = new SectionCriteria();

            return GetList(sectionCriteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SectionCollection GetList(int startRowIndex, int maximumRows)
        {
            SectionCriteria sectionCriteria = new SectionCriteria();
            return GetList(sectionCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SectionCollection GetList(SectionCriteria sectionCriteria)
        {
            return GetList(sectionCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SectionCollection GetList(SectionCriteria sectionCriteria,
            string sortExpression, int startRowIndex, int maximumRows)
        {
            // The whole result is fetched before any in-memory sort or page cut.
            SectionCollection myCollection = SectionDB.GetList(sectionCriteria);

            if (!string.IsNullOrEmpty(sortExpression))
            {
                myCollection.Sort(new SectionComparer(sortExpression));
            }

            // Both conditions are needed; for example 5 and 0 return the full list, while 5 and 3
            // return rows 5 to 7.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new SectionCollection(myCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }

            return myCollection;
        }

        public static int SelectCountForGetList(SectionCriteria sectionCriteria)
        {
            // Count query over the same criteria, for a pager.
            return SectionDB.SelectCountForGetList(sectionCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static Section GetItem(int id)
        {
            Section mySection = SectionDB.GetItem(id);

            return mySection;
        }
        #endregion

        #region "Save Methods"
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(Section mySection)
        {
            // An invalid section throws before any audit or write.
            if (!mySection.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid section. Please make sure Validate() returns true before you call Save.");
            }

            // No ambient transaction is active inside this scope, so the audit and section writes
            // are not grouped by it.
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // The update audit has to precede the save, because it compares against the stored
                // row.
                if (mySection.mId != 0) AuditUpdate(mySection);

                int id = SectionDB.Save(mySection);

                // mId is unchanged until the next line, so 0 here still means this call inserted
                // the row.
                if (mySection.mId == 0) AuditInsert(mySection, id);

                // Later saves of the same object then take the update path.
                mySection.mId = id;

                scope.Complete();

                return id;
            }
        }
        #endregion

        #region "Delete Methods"
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(Section mySection)
        {
            // Returns the id after a successful delete and audit, or 0 if the data layer reports
            // failure.
            if (SectionDB.Delete(mySection.mId))
            {
                AuditDelete(mySection);
                return mySection.mId;
            }
            return 0;
        }
        #endregion

        /// <summary>
        /// Sort-expression parser and comparer used by GetList.
        /// </summary>
        private class SectionComparer : IComparer<Section>
        {
            private string _sortColumn;
            private bool _reverse;

            public SectionComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

                // Case is ignored when checking for the " desc" suffix.
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);

                if (_reverse)
                {
                    // Removing five characters drops " desc", so "field desc" becomes "field".
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            #region IComparer<Section> Members

            public int Compare(Section x, Section y)
            {
                int result = 0;

                // Only a column of "field", in any case, sorts, by mRemarks ignoring case; other
                // names leave every pair equal.
                switch (_sortColumn.ToUpperInvariant())
                {
                    case "FIELD":
                        result = String.Compare(x.mRemarks, y.mRemarks, StringComparison.OrdinalIgnoreCase);
                        break;
                    default:
                        break;
                }

                int upOrDown = 1;

                if (_reverse)
                {
                    // Descending negates the comparison result.
                    upOrDown = -1;
                }
                return result * upOrDown;
            }

            #endregion
        }

        #region "Audit Methods"
        static void AuditInsert(Section mySection, int id)
        {
            Audit myAudit = new Audit();
            myAudit.mUserId = mySection.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.Section;
            // The new id is passed in because the section's mId is still 0 when this is called.
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;
            AuditDB.Save(myAudit);
        }

        static void AuditDelete(Section mySection)
        {
            Audit myAudit = new Audit();
            myAudit.mUserId = mySection.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.Section;
            myAudit.mRowId = mySection.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;
            AuditDB.Save(myAudit);
        }

        static void AuditUpdate(Section mySection)
        {
            // Reads the row before the pending save, giving the old values for the diff.
            Section oldSection = GetItem(mySection.mId);
            AuditCollection myAuditCollection = CalvaLin.Audit.SectionAudit.Audit(mySection, oldSection);

            // Nothing is recorded when the diff returns null.
            if (myAuditCollection != null)
            {
                foreach (Audit myAudit in myAuditCollection)
                {
                    AuditManager.AuditSave(false, myAudit);
                }
            }
        }
        #endregion
    }
}

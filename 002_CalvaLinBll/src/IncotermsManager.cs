/*
 * Serves Incoterms records to data-bound pages and audits saves and successful deletes. Every
 * GetList overload ends in the four-argument version, which loads all matching rows from
 * IncotermsDB and then sorts and pages them in memory. Save and Delete write through IncotermsDB
 * and then log the change. New rows get an insert entry, existing rows a field-by-field diff
 * against the stored copy, and removed rows a delete entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Transactions;

using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;

using Vellaza.Academy.Web.Security;

namespace CalvaLin.Bll
{
    using Audit = CalvaLin.BusinessEntities.Audit;

    [DataObject]
    public static class IncotermsManager
    {

        #region "Get Methods"

        /// <summary>
        /// The true flag marks this as the default select method for a data source control; the -1
        /// arguments below switch paging off.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static IncotermsCollection GetList()
        {
            IncotermsCriteria incotermsCriteria = new IncotermsCriteria();
            return GetList(incotermsCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static IncotermsCollection GetList(string sortExpression)
        {
            IncotermsCriteria incotermsCriteria = new IncotermsCriteria();
            return GetList(incotermsCriteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static IncotermsCollection GetList(int startRowIndex, int maximumRows)
        {
            IncotermsCriteria incotermsCriteria = new IncotermsCriteria();
            return GetList(incotermsCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static IncotermsCollection GetList(IncotermsCriteria incotermsCriteria)
        {
            return GetList(incotermsCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static IncotermsCollection GetList(IncotermsCriteria incotermsCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // All rows matching the criteria are loaded before sorting and paging, so the page
            // size does not limit what the database returns.
            IncotermsCollection resultCollection = IncotermsDB.GetList(incotermsCriteria);

            if (!string.IsNullOrEmpty(sortExpression))
            {
                resultCollection.Sort(new IncotermsComparer(sortExpression));
            }

            // Paging applies only when both values are in range. A start of 20 with a maximum of
            // 10 returns rows 20 to 29 of the sorted list, while -1 or a maximum of 0 returns the
            // whole list.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new IncotermsCollection(resultCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            else
                return resultCollection;
        }

        /// <summary>
        /// Gives a pager the total row count for the same criteria, while GetList hands back only
        /// one page.
        /// </summary>
        public static int SelectCountForGetList(IncotermsCriteria incotermsCriteria)
        {
            return IncotermsDB.SelectCountForGetList(incotermsCriteria);
        }


        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static Incoterms GetItem(int id)
        {
            Incoterms myIncoterms = IncotermsDB.GetItem(id);

            return myIncoterms;
        }

        #endregion

        #region "Save And Delete Methods"

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(Incoterms myIncoterms)
        {
            // An entity that fails validation raises InvalidSaveOperationException before anything
            // is written or audited.
            if (!myIncoterms.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid meter. Please make sure Validate() returns true before you call Save.");
            }

            // Suppress runs the audit and save calls outside any transaction the caller has open.
            using (TransactionScope ts = new TransactionScope(TransactionScopeOption.Suppress))
            {

                // The update audit must run before the save, because it reads the stored row to
                // compare against; after the save that row would already hold the new values.
                if (myIncoterms.mId != 0) AuditUpdate(myIncoterms);

                int id = IncotermsDB.Save(myIncoterms);

                // Insert auditing follows the save, since only then is the new id known; mId is
                // still 0 here because it is reassigned on the next step.
                if (myIncoterms.mId == 0) AuditInsert(myIncoterms, id);

                myIncoterms.mId = id;

                ts.Complete();

                return id;
            }
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(Incoterms myIncoterms)
        {
            // The delete audit is written only when the database reports success; the return is
            // the deleted id, or 0 when nothing was removed.
            if (IncotermsDB.Delete(myIncoterms.mId))
            {
                AuditDelete(myIncoterms);
                return myIncoterms.mId;
            }
            else
                return 0;
        }

        #endregion

        #region Comparer Class

        class IncotermsComparer : IComparer<Incoterms>
        {
            string _sortColumn;
            bool _reverse;

            public IncotermsComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

                // The direction comes from a trailing " desc" in any letter case: "Code DESC" sets
                // _reverse and cuts the five characters off to leave "Code", while "Code" alone
                // stays ascending.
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

            public int Compare(Incoterms x, Incoterms y)
            {
                int retVal = 0;
                int multiplier = 1;

                if (_reverse)
                {
                    multiplier = -1;
                }

                return (retVal * multiplier);
            }
        }
        #endregion

        #region "Audit"

        /// <summary>
        /// Insert and delete entries record the user, table, row and action straight through
        /// AuditDB, narrowing the enum values to short and byte.
        /// </summary>
        private static void AuditInsert(Incoterms myIncoterms, int id)
        {
            Audit myAudit = new Audit();
            myAudit.mUserId = myIncoterms.mUserId;
            myAudit.mTableId = (short)Vellaza.Academy.Web.Security.Config.Tables.Incoterm;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)Vellaza.Academy.Web.Security.Config.Actions.Insert;

            AuditDB.Save(myAudit);
        }

        private static void AuditDelete(Incoterms myIncoterms)
        {
            Audit myAudit = new Audit();
            myAudit.mUserId = myIncoterms.mUserId;
            myAudit.mTableId = (short)Vellaza.Academy.Web.Security.Config.Tables.Incoterm;
            myAudit.mRowId = myIncoterms.mId;
            myAudit.mActionId = (byte)Vellaza.Academy.Web.Security.Config.Actions.Delete;

            AuditDB.Save(myAudit);
        }

        private static void AuditUpdate(Incoterms myIncoterms)
        {
            // Loads the stored version of the row so IncotermsAudit can diff it against the
            // incoming values; a null diff result writes nothing.
            Incoterms myExistingIncoterms = GetItem(myIncoterms.mId);

            AuditCollection auditCollection = CalvaLin.Audit.IncotermsAudit.Audit(myIncoterms, myExistingIncoterms);

            if (auditCollection != null)
            {
                foreach (Audit auditItem in auditCollection)
                {
                    AuditManager.AuditSave(false, auditItem);
                }
            }
        }
        #endregion
    }
}

/*
 * Loads, saves, prints and deletes provisions for supplies and materials, standing between callers
 * and ProvisionForSuppliesAndMaterialsDB and writing audit records around each change. Every
 * GetList overload funnels into the five-argument version, which fetches all matching rows, sorts
 * them in memory and then pages them. Save validates first and audits an update against the stored
 * row before writing. It then saves the header and pushes the returned header id into each detail
 * row before saving or deleting details. New records get an insert audit and, when posted, a
 * notification, and the caller's object leaves Save carrying the stored id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using CalvaLin.Dal;
using CalvaLin.BusinessEntities;
using CalvaLin.Validation;
using System.Transactions;
using CalvaLin.Audit;
using Vellaza.Qasa.Utilities;

namespace CalvaLin.Bll
{
    /// <summary>
    /// Business operations for provisions for supplies and materials.
    /// </summary>
    [DataObject]
    public static class ProvisionForSuppliesAndMaterialsManager
    {
        #region Get methods

        /// <summary>
        /// Default select: empty criteria, no sort and -1 paging arguments, so the full unsorted
        /// list comes back.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static ProvisionForSuppliesAndMaterialsCollection GetList()
        {
            ProvisionForSuppliesAndMaterialsCriteria criteria = new ProvisionForSuppliesAndMaterialsCriteria();
            return GetList(criteria, string.Empty, -1, -1);
        }


        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ProvisionForSuppliesAndMaterialsCollection GetList(string sortExpression)
        {
            ProvisionForSuppliesAndMaterialsCriteria criteria = new ProvisionForSuppliesAndMaterialsCriteria();
            return GetList(criteria, sortExpression, -1, -1);
        }


        /// <summary>
        /// Paging without criteria or sorting; (0, 25) returns the first 25 rows in the order the
        /// database yields them.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ProvisionForSuppliesAndMaterialsCollection GetList(int startRowIndex, int maximumRows)
        {
            ProvisionForSuppliesAndMaterialsCriteria criteria = new ProvisionForSuppliesAndMaterialsCriteria();
            return GetList(criteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ProvisionForSuppliesAndMaterialsCollection GetList(ProvisionForSuppliesAndMaterialsCriteria provisionforsuppliesandmaterialsCriteria)
        {
            return GetList(provisionforsuppliesandmaterialsCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Sorting and paging both happen in memory over the full criteria result. Paging applies
        /// only when startRowIndex &gt;= 0 and maximumRows &gt; 0. With (20, 10) the rows at
        /// positions 20–29 come back in a new collection, and a start past the end gives an empty
        /// one. A -1 or 0 argument returns the whole, possibly sorted, collection itself.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ProvisionForSuppliesAndMaterialsCollection GetList(ProvisionForSuppliesAndMaterialsCriteria provisionforsuppliesandmaterialsCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            //Get the complete collection from the database
            ProvisionForSuppliesAndMaterialsCollection provisionforsuppliesandmaterialsCollection = ProvisionForSuppliesAndMaterialsDB.GetList(provisionforsuppliesandmaterialsCriteria);

            // Sorting runs before paging, so each page is cut from the sorted order; a null or
            // empty expression keeps database order and builds no comparer.
            if (!String.IsNullOrEmpty(sortExpression))
            {
                //apply sorting
                provisionforsuppliesandmaterialsCollection.Sort(new ProvisionForSuppliesAndMaterialsComparer(sortExpression));
            }
            //Apply the paging
            if ((startRowIndex >= 0) && (maximumRows > 0))
            {
                //apply paging - startRowIndex is the number of rows to skip
                return new ProvisionForSuppliesAndMaterialsCollection((
                  from provisionforsuppliesandmaterials in provisionforsuppliesandmaterialsCollection.Skip(startRowIndex)
                                                             .Take(maximumRows)
                  select provisionforsuppliesandmaterials).ToList());
            }
            else
                return provisionforsuppliesandmaterialsCollection;
        }

        /// <summary>
        /// Selects the total count from database for a given set of criteria for a GetList search
        /// </summary>
        /// <param name="provisionforsuppliesandmaterialsCriteria">The criteria to use for the search</param>
        /// <returns>A count of the number of rows that the search would return without paging</returns>
        public static int SelectCountForGetList(ProvisionForSuppliesAndMaterialsCriteria provisionforsuppliesandmaterialsCriteria)
        {
            // Counts in the database rather than over a loaded list, so a pager can show the
            // unpaged total that matches GetList with the same criteria.
            return ProvisionForSuppliesAndMaterialsDB.SelectCountForGetList(provisionforsuppliesandmaterialsCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ProvisionForSuppliesAndMaterials GetItem(int id)
        {
            ProvisionForSuppliesAndMaterials provisionforsuppliesandmaterials = ProvisionForSuppliesAndMaterialsDB.GetItem(id);
            return provisionforsuppliesandmaterials;
        }

        /// <summary>
        /// Marks the row printed through the data layer and audits the change. Returns the id when
        /// the data layer reports success; otherwise it returns 0 and writes no audit.
        /// </summary>
        public static int PrintUpdate(ProvisionForSuppliesAndMaterials myProvisionForSuppliesAndMaterials)
        {
            ProvisionForSuppliesAndMaterials itemBeforePrint = GetItem(myProvisionForSuppliesAndMaterials.mId);
            if (ProvisionForSuppliesAndMaterialsDB.PrintUpdate(myProvisionForSuppliesAndMaterials.mId))
            {
                // The stored row is read before and after the DB call, so the audit compares the
                // row as it was with the row that reflects the print update.
                ProvisionForSuppliesAndMaterials itemAfterPrint = GetItem(myProvisionForSuppliesAndMaterials.mId);
                // The reloaded row takes the caller's user id, so the compared item carries the
                // acting user into ProvisionForSuppliesAndMaterialsAudit.Audit rather than
                // whatever the stored row holds.
                itemAfterPrint.mUserId = myProvisionForSuppliesAndMaterials.mUserId;
                AuditCollection myAuditCollection = ProvisionForSuppliesAndMaterialsAudit.Audit(itemAfterPrint, itemBeforePrint);
                if (myAuditCollection != null)
                {
                    foreach (CalvaLin.BusinessEntities.Audit itemAudit in myAuditCollection)
                    {
                        AuditManager.Save(itemAudit);
                    }
                }
                return myProvisionForSuppliesAndMaterials.mId;
            }
            else
                return 0;
        }
        #endregion

        #region Save updates

        /// <summary>
        /// Throws InvalidSaveOperationException before anything is written when Validate fails. An
        /// mId of 0 selects the insert path; any other value is treated as an update of that row.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(ProvisionForSuppliesAndMaterials myProvisionForSuppliesAndMaterials)
        {
            if (!myProvisionForSuppliesAndMaterials.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid provisionforsuppliesandmaterials. Please make sure Validate() returns true before you call Save.");
            }

            // Suppress runs the body with no ambient transaction. Each data-layer call therefore
            // commits on its own, and an exception part way leaves the earlier writes in place.
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                if (myProvisionForSuppliesAndMaterials.mId != 0)
                {
                    MessageUtil.TransactChanged(myProvisionForSuppliesAndMaterials.mNumber);
                    // Must run before the header save: AuditUpdate reloads the stored row as the
                    // old side of the comparison, and after saving that row would already match
                    // the new values.
                    AuditUpdate(myProvisionForSuppliesAndMaterials);
                }

                int id = ProvisionForSuppliesAndMaterialsDB.Save(myProvisionForSuppliesAndMaterials);

                if (myProvisionForSuppliesAndMaterials.mProvisionForSuppliesAndMaterialsDetailCollection != null)
                {
                    foreach (ProvisionForSuppliesAndMaterialsDetail myProvisionForSuppliesAndMaterialsDetail in myProvisionForSuppliesAndMaterials.mProvisionForSuppliesAndMaterialsDetailCollection)
                    {
                        // Every detail is pointed at the header id returned by Save, which for a
                        // new header exists only now; the header's user id is copied down as well.
                        myProvisionForSuppliesAndMaterialsDetail.mPsmId = id;
                        myProvisionForSuppliesAndMaterialsDetail.mUserId = myProvisionForSuppliesAndMaterials.mUserId;
                        ProvisionForSuppliesAndMaterialsDetailManager.Save(myProvisionForSuppliesAndMaterialsDetail);
                    }
                }

                if (myProvisionForSuppliesAndMaterials.mDeletedProvisionForSuppliesAndMaterialsDetailCollection != null)
                {
                    // Details removed from the header are deleted after the remaining details are
                    // saved, each stamped with the header's user id.
                    foreach (ProvisionForSuppliesAndMaterialsDetail myDeletedProvisionForSuppliesAndMaterialsDetail in myProvisionForSuppliesAndMaterials.mDeletedProvisionForSuppliesAndMaterialsDetailCollection)
                    {
                        myDeletedProvisionForSuppliesAndMaterialsDetail.mUserId = myProvisionForSuppliesAndMaterials.mUserId;
                        ProvisionForSuppliesAndMaterialsDetailManager.Delete(myDeletedProvisionForSuppliesAndMaterialsDetail);
                    }
                }

                // Runs on every save where mCancelledBy is set, not only the one that cancels, so
                // repeated saves of a cancelled record log repeated cancellation notices.
                if (!string.IsNullOrEmpty(myProvisionForSuppliesAndMaterials.mCancelledBy))
                {
                    NotificationLogsDB.SaveNotif(myProvisionForSuppliesAndMaterials.mUserId
                                                  , id
                                                  , string.Format("{0} {1}", myProvisionForSuppliesAndMaterials.mNumber, NotificationLogsMessages.transaction_cancelled)
                                                  , 10078
                                                  , NotificationLogsMessages.transaction);
                }

                // mId still holds the caller's original value here because it is overwritten only
                // below; that is what keeps insert-only work off the update path.
                if (myProvisionForSuppliesAndMaterials.mId == 0)
                {
                    AuditInsert(myProvisionForSuppliesAndMaterials, id);
                    if (myProvisionForSuppliesAndMaterials.mPost)
                    {
                        // The new row is reloaded by id, and its stored number is used for the
                        // message and the notification instead of the in-memory object's. Posting
                        // an existing record sends nothing here.
                        ProvisionForSuppliesAndMaterials myNewProvisionForSuppliesAndMaterials = GetItem(id);
                        MessageUtil.TransactSaved(myNewProvisionForSuppliesAndMaterials.mNumber);
                        NotificationLogsDB.SaveNotif(myProvisionForSuppliesAndMaterials.mUserId
                                                      , id
                                                      , string.Format("{0} {1}", myNewProvisionForSuppliesAndMaterials.mNumber, NotificationLogsMessages.transaction_posted)
                                                      , 10078
                                                      , NotificationLogsMessages.transaction);
                    }
                }

                // Writing the id back means a second Save of the same object takes the update
                // path.
                myProvisionForSuppliesAndMaterials.mId = id;

                scope.Complete();

                return id;
            }
        }

        #endregion

        #region Delete methods

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(ProvisionForSuppliesAndMaterials myProvisionForSuppliesAndMaterials)
        {
            // Deletes by mId only. The audit record uses the passed object's mUserId and is
            // written only when the data layer reports success; the method returns the id, or 0
            // when nothing was deleted.
            if (ProvisionForSuppliesAndMaterialsDB.Delete(myProvisionForSuppliesAndMaterials.mId))
            {
                AuditDelete(myProvisionForSuppliesAndMaterials);
                return myProvisionForSuppliesAndMaterials.mId;
            }
            else
                return 0;
        }

        #endregion

        #region Comparer

        //This is the default comparer class
        private class ProvisionForSuppliesAndMaterialsComparer : IComparer<ProvisionForSuppliesAndMaterials>
        {
            private string _sortColumn;
            private bool _reverse;

            /// <summary>
            /// Splits the expression into a column and a direction. For "mNumber DESC", the
            /// case-insensitive " desc" suffix sets _reverse and the last five characters are cut,
            /// leaving "mNumber"; "mNumber asc" keeps the whole string as the column. GetList
            /// builds it only with non-empty expressions.
            /// </summary>
            public ProvisionForSuppliesAndMaterialsComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                _sortColumn = (_reverse) ?
                              sortExpression.Substring(0, sortExpression.Length - 5) :
                              sortExpression;
            }

            public int Compare(ProvisionForSuppliesAndMaterials x, ProvisionForSuppliesAndMaterials y)
            {
                int returnValue = 0;
                string sortColumnLowerInvariant = _sortColumn.ToLowerInvariant();

                // Multiplying by -1 inverts the computed result when the expression ended in "
                // desc".
                return returnValue * (_reverse ? -1 : 1);
            }
        }

        #endregion

        #region Audit
        /// <summary>
        /// Writes one audit record with no field detail: the user, the table, the id returned by
        /// the data layer and the insert action. It goes straight to AuditDB, while update records
        /// pass through AuditManager.
        /// </summary>
        private static void AuditInsert(ProvisionForSuppliesAndMaterials myProvisionForSuppliesAndMaterials, int id)
        {
            CalvaLin.BusinessEntities.Audit myNewRecord = new CalvaLin.BusinessEntities.Audit();
            myNewRecord.mUserId = myProvisionForSuppliesAndMaterials.mUserId;
            myNewRecord.mTableId = (short)Vellaza.Qasa.Utilities.Tables.ProvisionForSuppliesAndMaterials;
            myNewRecord.mRowId = id;
            myNewRecord.mActionId = (byte)Vellaza.Qasa.Utilities.Action.Insert;

            //save
            AuditDB.Save(myNewRecord);
        }

        /// <summary>
        /// Same shape as the insert record, keyed by the deleted row's mId with the delete action.
        /// </summary>
        private static void AuditDelete(ProvisionForSuppliesAndMaterials myProvisionForSuppliesAndMaterials)
        {
            CalvaLin.BusinessEntities.Audit myNewRecord = new CalvaLin.BusinessEntities.Audit();
            myNewRecord.mUserId = myProvisionForSuppliesAndMaterials.mUserId;
            myNewRecord.mTableId = (short)Vellaza.Qasa.Utilities.Tables.ProvisionForSuppliesAndMaterials;
            myNewRecord.mRowId = myProvisionForSuppliesAndMaterials.mId;
            myNewRecord.mActionId = (byte)Vellaza.Qasa.Utilities.Action.Delete;

            //save
            AuditDB.Save(myNewRecord);
        }

        private static void AuditUpdate(ProvisionForSuppliesAndMaterials myProvisionForSuppliesAndMaterials)
        {

            // Reads the stored row as the old version. Audit compares it with the unsaved object
            // and returns either a collection of records to save or null, in which case nothing is
            // saved.
            ProvisionForSuppliesAndMaterials myOldProvisionForSuppliesAndMaterials = GetItem(myProvisionForSuppliesAndMaterials.mId);
            AuditCollection myAuditCollection = ProvisionForSuppliesAndMaterialsAudit.Audit(myProvisionForSuppliesAndMaterials, myOldProvisionForSuppliesAndMaterials);

            if (myAuditCollection != null)
            {
                foreach (CalvaLin.BusinessEntities.Audit myAuditRecord in myAuditCollection)
                {
                    //save
                    AuditManager.Save(myAuditRecord);
                }
            }

        }
        #endregion


    }
}

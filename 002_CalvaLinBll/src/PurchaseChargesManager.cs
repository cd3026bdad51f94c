/*
 * Lists, saves and deletes purchase charges through PurchaseChargesDB, recording an audit entry
 * for each change. The GetList overloads all route into the five-argument version, which loads the
 * full criteria result, sorts it in memory and then pages it. Save validates and audits an update
 * against the stored row before writing. It then audits an insert using the id the data layer
 * returns and writes that id back onto the caller's object.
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

namespace CalvaLin.Bll
{
    /// <summary>
    /// Business operations for purchase charges.
    /// </summary>
    [DataObject]
    public static class PurchaseChargesManager
    {
        #region Get methods

        /// <summary>
        /// Default select: empty criteria, no sort and -1 paging arguments return every row
        /// unsorted.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static PurchaseChargesCollection GetList()
        {
            PurchaseChargesCriteria criteria = new PurchaseChargesCriteria();
            return GetList(criteria, string.Empty, -1, -1);
        }


        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PurchaseChargesCollection GetList(string sortExpression)
        {
            PurchaseChargesCriteria criteria = new PurchaseChargesCriteria();
            return GetList(criteria, sortExpression, -1, -1);
        }


        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PurchaseChargesCollection GetList(int startRowIndex, int maximumRows)
        {
            PurchaseChargesCriteria criteria = new PurchaseChargesCriteria();
            return GetList(criteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PurchaseChargesCollection GetList(PurchaseChargesCriteria purchaseChargesCriteria)
        {
            return GetList(purchaseChargesCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Sorting precedes paging, so pages follow the sorted order. With (0, 10) the first ten
        /// rows come back in a new collection. A negative startRowIndex or a maximumRows of 0 or
        /// less returns the whole collection itself, and a start past the end yields an empty
        /// collection.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PurchaseChargesCollection GetList(PurchaseChargesCriteria purchaseChargesCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            //Get the complete collection from the database
            PurchaseChargesCollection purchaseChargesCollection = PurchaseChargesDB.GetList(purchaseChargesCriteria);

            if (!String.IsNullOrEmpty(sortExpression))
            {
                //apply sorting
                purchaseChargesCollection.Sort(new PurchaseChargesComparer(sortExpression));
            }
            //Apply the paging
            if ((startRowIndex >= 0) && (maximumRows > 0))
            {
                //apply paging - startRowIndex is the number of rows to skip
                return new PurchaseChargesCollection((
                  from charge in purchaseChargesCollection.Skip(startRowIndex)
                                                             .Take(maximumRows)
                                                         select charge).ToList());
            }
            else
                return purchaseChargesCollection;
        }

        /// <summary>
        /// Selects the total count from database for a given set of criteria for a GetList search
        /// </summary>
        /// <param name="purchaseChargesCriteria">The criteria to use for the search</param>
        /// <returns>A count of the number of rows that the search would return without paging</returns>
        public static int SelectCountForGetList(PurchaseChargesCriteria purchaseChargesCriteria)
        {
            // The count comes from the database, not from a loaded list, and matches what GetList
            // would return for the same criteria without paging.
            return PurchaseChargesDB.SelectCountForGetList(purchaseChargesCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PurchaseCharges GetItem(int id)
        {
            return PurchaseChargesDB.GetItem(id);
        }
        #endregion

        #region Save updates

        /// <summary>
        /// Throws InvalidSaveOperationException before any write when Validate fails. An mId of 0
        /// means insert; any other value updates that row.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(PurchaseCharges myPurchaseCharges)
        {
            if (!myPurchaseCharges.Validate())
            {
                throw new InvalidSaveOperationException(
                    "Can't save an invalid meter. Please make sure Validate() returns true before you call Save.");
            }

            // Suppress leaves the body outside any ambient transaction, so the audit and data
            // writes each commit on their own and are not rolled back together on an exception.
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // Order matters here. AuditUpdate reloads the stored row as the old version, so it
                // must run before the save overwrites it. The insert check below still sees the
                // original mId because the new id is assigned only afterwards.
                if (myPurchaseCharges.mId != 0)
                    AuditUpdate(myPurchaseCharges);
                int id = PurchaseChargesDB.Save(myPurchaseCharges);
                if (myPurchaseCharges.mId == 0) 
                    AuditInsert(myPurchaseCharges,id);

                // After this the caller's object holds the stored id, so saving it again takes the
                // update path.
                myPurchaseCharges.mId = id;

                scope.Complete();

                return id;
            }
        }

        #endregion

        #region Delete methods

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(PurchaseCharges myPurchaseCharges)
        {
            // Deletes by mId. The audit is written only when the data layer reports success, using
            // the passed object's mUserId. Returns the id, or 0 if nothing was deleted.
            if (PurchaseChargesDB.Delete(myPurchaseCharges.mId))
            {
                AuditDelete(myPurchaseCharges);
                return myPurchaseCharges.mId;
            }
            else
                return 0;
        }

        #endregion

        #region Comparer

        //This is the default comparer class
        private class PurchaseChargesComparer : IComparer<PurchaseCharges>
        {
            private string _sortColumn;
            private bool _reverse;

            /// <summary>
            /// Separates column and direction. "Amount desc", matched case-insensitively, sets
            /// _reverse and loses its last five characters, leaving "Amount". Any other non-empty
            /// expression becomes the column unchanged.
            /// </summary>
            public PurchaseChargesComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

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

            public int Compare(PurchaseCharges x, PurchaseCharges y)
            {
                Int32 returnValue = 0;

                // A descending expression flips the sign of the result, inverting the order.
                Int32 multiplier = 1;
                if (_reverse)
                {
                    multiplier = -1;
                }

                return returnValue * multiplier;
            }
        }

        #endregion

        #region Audit
        /// <summary>
        /// One audit record with no field detail: the user, the table, the id returned by the data
        /// layer and the insert action, written straight through AuditDB.
        /// </summary>
        private static void AuditInsert(PurchaseCharges myPurchaseCharges, int id)
        {
            CalvaLin.BusinessEntities.Audit myNewRecord = new CalvaLin.BusinessEntities.Audit();
            myNewRecord.mUserId = myPurchaseCharges.mUserId;
            myNewRecord.mTableId = (short)Vellaza.Qasa.Utilities.Tables.PurchaseCharges;
            myNewRecord.mRowId = id;
            myNewRecord.mActionId = (byte)Vellaza.Qasa.Utilities.Action.Insert;

            //save
            AuditDB.Save(myNewRecord);
        }

        /// <summary>
        /// Same shape as the insert record, keyed by the deleted row's mId with the delete action.
        /// </summary>
        private static void AuditDelete(PurchaseCharges myPurchaseCharges)
        {
            CalvaLin.BusinessEntities.Audit myNewRecord = new CalvaLin.BusinessEntities.Audit();
            myNewRecord.mUserId = myPurchaseCharges.mUserId;
            myNewRecord.mTableId = (short)Vellaza.Qasa.Utilities.Tables.PurchaseCharges;
            myNewRecord.mRowId = myPurchaseCharges.mId;
            myNewRecord.mActionId = (byte)Vellaza.Qasa.Utilities.Action.Delete;

            //save
            AuditDB.Save(myNewRecord);
        }

        private static void AuditUpdate(PurchaseCharges myPurchaseCharges)
        {
            // Reads the stored row as the old version for comparison. Each resulting record goes
            // through AuditManager.AuditSave with false as its first argument, whereas insert and
            // delete records go straight to AuditDB. A null collection saves nothing.
            PurchaseCharges myOldPurchaseCharges = GetItem(myPurchaseCharges.mId);
            AuditCollection myAuditCollection = PurchaseChargesAudit.Audit(myPurchaseCharges,myOldPurchaseCharges);

            if (myAuditCollection != null)
            {
                foreach (CalvaLin.BusinessEntities.Audit myAuditRecord in myAuditCollection)
                {
                    //save
                    AuditManager.AuditSave(false, myAuditRecord);
                }
            }

        }
        #endregion
    }
}

using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.ComponentModel;

using System.Transactions;
using System.Linq;

using CalvaLin.BusinessEntities;
using CalvaLin.Dal;  //-- Data Access Layer namespace
using CalvaLin.Validation;  //-- Validation namespace
using CalvaLin.Audit; 

namespace CalvaLin.Bll
{
	/// <summary>
	/// This is a Business Logic Layer RsmManager that contains custom-coded methods. 
	/// </summary>
    [DataObject()]
    public static class RsmManager
    {
        #region SelectData

        /// <summary>
        /// This method retrieves information from the Rsm table. 
        /// </summary>
        /// <returns>Returns a RsmCollection collection initialized with data from the Rsm table.</returns>
       [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, true)]
        public static RsmCollection GetList()
        {
            // The trailing -1, -1 disables paging, so every row matching the empty criteria is
            // returned unsorted.
            return GetList(new RsmCriteria(), string.Empty, -1, -1);
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static RsmCollection GetList(string sortExpression)
        {
            return GetList(new RsmCriteria(), sortExpression, -1, -1);
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static RsmCollection GetList(int startRowIndex, int maximumRows)
        {
            return GetList(new RsmCriteria(), string.Empty, startRowIndex, maximumRows);
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static RsmCollection GetList(RsmCriteria rsmCriteria)
        {
            return GetList(rsmCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Filters in the data layer, then sorts and pages in memory after the full result is
        /// loaded.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static RsmCollection GetList(RsmCriteria rsmCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            //-- Fetching Data

            RsmCollection rsmCollection = RsmDB.GetList(rsmCriteria);
            if (!String.IsNullOrEmpty(sortExpression))
            {
                rsmCollection.Sort(new RsmComparer(sortExpression));
            }

            // Paging applies only when start is zero or more and max is positive. For example,
            // start 0 and max 25 returns the first 25 items. Otherwise the whole list is returned.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                return new RsmCollection(rsmCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            else
            {
                return rsmCollection;
            }
        }
       #endregion SelectData

        /// <summary>
        /// The total comes from the data layer using the same criteria, ignoring paging.
        /// </summary>
        public static int SelectCountForGetList(RsmCriteria rsmCriteria)
        {
            return RsmDB.SelectCountForGetList(rsmCriteria);
        }

        #region SelectSingleRecord
        /// <summary>
        /// This method retrieves information from the Rsm table. 
        /// </summary>
        /// <param name="id">The unique identifier of the item.</param>
        /// <returns>Returns a Rsm object.</returns>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static Rsm GetItem(int id)
        {
            //-- Execute

            Rsm myRsm = RsmDB.GetItem(id);
            
            return myRsm;
        }
        #endregion SelectSingleRecord

        #region Save

        /// <summary>
        /// This method inserts basic information of the item to the Rsm table. If the Rsm Id 
        /// already exists, data should be updated to the table. A call to 
        /// RsmManager.Save(Rsm) would either insert or update based on 
        /// the Id.
        /// </summary>
        /// <remarks>
        /// This method calls the Validate method of the Rsm holding the data 
        /// provided before the actual saving took place. Failing the validation is cause for an 
        /// exception. 
        /// </remarks>
        /// <exception cref="InvalidSaveOperationException">
        /// Thrown when saving an invalid Rsm (the Validate() method returns false).
        /// </exception>
        /// <param name="myRsm">The Rsm that holds the information to be inserted or updated.</param>
        /// <returns>Returns the local unique identifier of the item saved.</returns>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Update, true)]
        public static int Save(Rsm myRsm)
        {
            //-- Validation

            if (!myRsm.Validate())
            {
                // Nothing is written or audited when validation fails.
                throw new InvalidSaveOperationException("Can't save an invalid rsm. Please make sure Validate() returns true before you call Save.");
            }

            //-- Transaction Scope

            using (TransactionScope myTransactionScope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                //-- Audit

                if (myRsm.mId != 0) AuditUpdate(myRsm);

                //-- Execute

                int id = RsmDB.Save(myRsm);

                //-- Audit

                if (myRsm.mId == 0) AuditInsert(myRsm, id);

                //-- Return Record

                myRsm.mId = id;

                // Suppress keeps each call outside any ambient transaction, so each write commits
                // independently.
                myTransactionScope.Complete();

                return id;
            }
        }
        #endregion Save

        #region Delete

        /// <summary>
        /// This method deletes information of the item to the Rsm table. 
        /// </summary>
        /// <param name="myRsm">The item to be deleted.</param>
        /// <returns>Return the unique identifier of the item deleted; returns 0 if no rows are effected.</returns>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Delete, true)]
        public static int Delete(Rsm myRsm)
        {
            // The delete audit is written only when a row was actually removed.
            if (RsmDB.Delete(myRsm.mId))
            {
                //-- Audit

                AuditDelete(myRsm);

                //-- Return Record

                return myRsm.mId;
            }
            else
            {
                // Zero is the "nothing deleted" result.
                return 0;
            }
        }


        #endregion Delete

        #region Private Methods

        private class RsmComparer : IComparer<Rsm>
        {
            #region Primitive Properties

            private string _sortColumn;
            private bool _reverse;

            #endregion Primitive Properties
           
            #region Constructors

            /// <summary>
            /// A trailing " desc" in any case selects reverse order and is removed from the column
            /// name. For example, "Date desc" gives "Date".
            /// </summary>
            public RsmComparer(string sortExpression)
            {
                if (String.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                _sortColumn = _reverse ? sortExpression.Substring(0, sortExpression.Length - 5) : sortExpression;
            }

            #endregion Constructors

            #region IComparer<Rsm> Members

            public int Compare(Rsm x, Rsm y)
            {
                int retVal = 0;

                string sortColumnLowerCase = _sortColumn.ToLowerInvariant();

                
                // Negation flips the order for descending sorts.
                return retVal * (_reverse ? -1 : 1);
            }

            #endregion
        }

        #region Audit

        private static void AuditInsert(Rsm myRsm, int id)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myRsm.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.Rsm;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;

            AuditDB.Save(myAudit);
        }

        private static void AuditDelete(Rsm myRsm)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myRsm.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.Rsm;
            myAudit.mRowId = myRsm.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;

            AuditDB.Save(myAudit);
        }

        private static void AuditUpdate(Rsm myRsm)
        {
            // Loads the stored values before they are replaced, for a field-by-field comparison.
            Rsm oldRsm = GetItem(myRsm.mId);
            AuditCollection auditCollection = RsmAudit.Audit(myRsm, oldRsm);

            if (auditCollection != null)
            {
                foreach (BusinessEntities.Audit myAudit in auditCollection)
                {
                    AuditManager.Save(myAudit);
                }
            }
        }

        #endregion Audit

        #endregion Private Methods
    }
}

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
	/// This is a Business Logic Layer RoleAccessManager that contains custom-coded methods. 
	/// </summary>
    [DataObject()]
    public static class RoleAccessManager
    {
        #region SelectData

        /// <summary>
        /// This method retrieves information from the RoleAccess table. 
        /// </summary>
        /// <returns>Returns a RoleAccessCollection collection initialized with data from the RoleAccess table.</returns>
       [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, true)]
        public static RoleAccessCollection GetList()
        {
            // The trailing -1, -1 disables paging, so every row matching the empty criteria is
            // returned unsorted.
            return GetList(new RoleAccessCriteria(), string.Empty, -1, -1);
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static RoleAccessCollection GetList(string sortExpression)
        {
            return GetList(new RoleAccessCriteria(), sortExpression, -1, -1);
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static RoleAccessCollection GetList(int startRowIndex, int maximumRows)
        {
            // Sorting is skipped here, so a page is taken from whatever order the data layer
            // returns.
            return GetList(new RoleAccessCriteria(), string.Empty, startRowIndex, maximumRows);
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static RoleAccessCollection GetList(RoleAccessCriteria roleaccessCriteria)
        {
            return GetList(roleaccessCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Filters in the data layer, then sorts and pages in memory. The full result is always
        /// loaded before Skip and Take run.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static RoleAccessCollection GetList(RoleAccessCriteria roleaccessCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            //-- Fetching Data

            RoleAccessCollection roleaccessCollection = RoleAccessDB.GetList(roleaccessCriteria);
            // A null or empty expression keeps the data layer's order.
            if (!String.IsNullOrEmpty(sortExpression))
            {
                roleaccessCollection.Sort(new RoleAccessComparer(sortExpression));
            }

            // Paging applies only when both bounds are usable. For example, start 20 and max 10
            // returns items 21 to 30. A negative start or zero max returns everything.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                // Wraps the page in a new collection, so the caller never receives the full
                // fetched list in this branch.
                return new RoleAccessCollection(roleaccessCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            else
            {
                return roleaccessCollection;
            }
        }
       #endregion SelectData

        /// <summary>
        /// The count comes from the data layer, not from the list, so it reflects the criteria
        /// before paging. Data-bound pagers need this to know the total.
        /// </summary>
        public static int SelectCountForGetList(RoleAccessCriteria roleaccessCriteria)
        {
            return RoleAccessDB.SelectCountForGetList(roleaccessCriteria);
        }

        #region SelectSingleRecord
        /// <summary>
        /// This method retrieves information from the RoleAccess table. 
        /// </summary>
        /// <param name="id">The unique identifier of the item.</param>
        /// <returns>Returns a RoleAccess object.</returns>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select, false)]
        public static RoleAccess GetItem(int id)
        {
            //-- Execute

            RoleAccess myRoleAccess = RoleAccessDB.GetItem(id);
            
            return myRoleAccess;
        }
        #endregion SelectSingleRecord

        #region Save

        /// <summary>
        /// This method inserts basic information of the item to the RoleAccess table. If the RoleAccess Id 
        /// already exists, data should be updated to the table. A call to 
        /// RoleAccessManager.Save(RoleAccess) would either insert or update based on 
        /// the Id.
        /// </summary>
        /// <remarks>
        /// This method calls the Validate method of the RoleAccess holding the data 
        /// provided before the actual saving took place. Failing the validation is cause for an 
        /// exception. 
        /// </remarks>
        /// <exception cref="InvalidSaveOperationException">
        /// Thrown when saving an invalid RoleAccess (the Validate() method returns false).
        /// </exception>
        /// <param name="myRoleAccess">The RoleAccess that holds the information to be inserted or updated.</param>
        /// <returns>Returns the local unique identifier of the item saved.</returns>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Update, true)]
        public static int Save(RoleAccess myRoleAccess)
        {
            //-- Validation

            if (!myRoleAccess.Validate())
            {
                // Nothing is written or audited when validation fails.
                throw new InvalidSaveOperationException("Can't save an invalid roleaccess. Please make sure Validate() returns true before you call Save.");
            }

            //-- Transaction Scope

            using (TransactionScope myTransactionScope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                //-- Audit

                if (myRoleAccess.mId != 0) AuditUpdate(myRoleAccess);

                //-- Execute

                int id = RoleAccessDB.Save(myRoleAccess);

                // Details are saved only when a collection was attached. A null collection leaves
                // existing details untouched by this call.
                if (myRoleAccess.mRoleAccessDetailCollection != null)
                {
                    foreach (RoleAccessDetail myRoleAccessDetail in myRoleAccess.mRoleAccessDetailCollection)
                    {
                        // The parent id is assigned only after the parent save, so a new role
                        // access gets its generated id on each detail.
                        myRoleAccessDetail.mRoleAccessId = id; //-- Forces the RoleAccessDetail object to associate with the role access saved
                        myRoleAccessDetail.mUserId = myRoleAccess.mUserId;
                        RoleAccessDetailManager.Save(myRoleAccessDetail);
                    }
                }

                //-- Audit

                if (myRoleAccess.mId == 0) AuditInsert(myRoleAccess, id);

                //-- Return Record

                myRoleAccess.mId = id;

                // The scope is created with Suppress, so each database call runs outside any
                // ambient transaction and commits on its own.
                myTransactionScope.Complete();

                return id;
            }
        }
        #endregion Save

        #region Delete

        /// <summary>
        /// This method deletes information of the item to the RoleAccess table. 
        /// </summary>
        /// <param name="myRoleAccess">The item to be deleted.</param>
        /// <returns>Return the unique identifier of the item deleted; returns 0 if no rows are effected.</returns>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Delete, true)]
        public static int Delete(RoleAccess myRoleAccess)
        {
            // The delete audit is written only when the data layer reports a deleted row.
            if (RoleAccessDB.Delete(myRoleAccess.mId))
            {
                //-- Audit

                AuditDelete(myRoleAccess);

                //-- Return Record

                return myRoleAccess.mId;
            }
            else
            {
                // Zero signals that no row was deleted. Callers cannot tell this apart from an id
                // of zero.
                return 0;
            }
        }


        #endregion Delete

        #region Private Methods

        private class RoleAccessComparer : IComparer<RoleAccess>
        {
            #region Primitive Properties

            private string _sortColumn;
            private bool _reverse;

            #endregion Primitive Properties
           
            #region Constructors

            /// <summary>
            /// A trailing " desc" in any case sets reverse order and is cut off. For example, "Name
            /// DESC" gives column "Name" with reverse true.
            /// </summary>
            public RoleAccessComparer(string sortExpression)
            {
                if (String.IsNullOrEmpty(sortExpression))
                {
                    sortExpression = "field_name desc";
                }

                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                // Five is the length of " desc", including the leading space.
                _sortColumn = _reverse ? sortExpression.Substring(0, sortExpression.Length - 5) : sortExpression;
            }

            #endregion Constructors

            #region IComparer<RoleAccess> Members

            public int Compare(RoleAccess x, RoleAccess y)
            {
                int retVal = 0;

                string sortColumnLowerCase = _sortColumn.ToLowerInvariant();

                
                // Reverse order is applied by negating the comparison result.
                return retVal * (_reverse ? -1 : 1);
            }

            #endregion
        }

        #region Audit

        private static void AuditInsert(RoleAccess myRoleAccess, int id)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myRoleAccess.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.RoleAccess;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)enumAuditAction.Insert;

            AuditDB.Save(myAudit);
        }

        private static void AuditDelete(RoleAccess myRoleAccess)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myRoleAccess.mUserId;
            myAudit.mTableId = (short)enumAuditableTable.RoleAccess;
            myAudit.mRowId = myRoleAccess.mId;
            myAudit.mActionId = (byte)enumAuditAction.Delete;

            AuditDB.Save(myAudit);
        }

        private static void AuditUpdate(RoleAccess myRoleAccess)
        {
            // Reads the row as currently stored. Save calls this before writing, so the stored row
            // still holds the old values.
            RoleAccess oldRoleAccess = GetItem(myRoleAccess.mId);
            AuditCollection auditCollection = RoleAccessAudit.Audit(myRoleAccess, oldRoleAccess);

            // A null collection means there is nothing to record.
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

/*
 * Business-layer access to type-of-industry records over TypeOfIndustryDB, following the same
 * list, count, get, save and delete pattern with auditing. The GetList overloads all delegate to
 * the four-argument form, which fetches every matching row and then sorts and pages them in
 * memory. Save validates, diffs against the stored row for updates before writing, writes, and
 * then logs an insert audit for new rows. Update audits here go through
 * AuditManager.AuditSave(false, item), while insert and delete audits go directly to AuditDB.
 */
namespace CalvaLin.Bll
{
    #region Namespaces
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;
    using CalvaLin.BusinessEntities;
    using CalvaLin.Dal;
    using CalvaLin.Validation;
    using System.Transactions;
    using System.Data;
    #endregion

    /// <summary>
    /// typeofindustry manager
    /// </summary>
    [DataObject]
    public static class TypeOfIndustryManager
    {
        #region Methods
        
        /// <summary>
        /// all typeofindustry
        /// </summary>
        /// <returns>TypeOfIndustryCollection</returns>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static TypeOfIndustryCollection GetList()
        {
            // With no filter, no sort and -1 paging values, every row is returned as the database
            // ordered it.
            TypeOfIndustryCriteria typeOfIndustryCriteria = new TypeOfIndustryCriteria();
            return GetList(typeOfIndustryCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// all typeofindustry
        /// </summary>
        /// <returns>TypeOfIndustryCollection</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static TypeOfIndustryCollection GetList(string sortExpression)
        {
            TypeOfIndustryCriteria typeOfIndustryCriteria = new TypeOfIndustryCriteria();
            // -1 for both paging values leaves the full sorted list intact.
            return GetList(typeOfIndustryCriteria, sortExpression, -1, -1);
        }

        /// <summary>
        /// all typeofindustry
        /// </summary>
        /// <returns>TypeOfIndustryCollection</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static TypeOfIndustryCollection GetList(int startRowIndex, int maximumRows)
        {
            TypeOfIndustryCriteria typeOfIndustryCriteria = new TypeOfIndustryCriteria();
            // Pages are taken from the database order because the sort string is empty.
            return GetList(typeOfIndustryCriteria, string.Empty, startRowIndex, maximumRows);
        }

        /// <summary>
        /// typeofindustry filtered by the specified criteria object
        /// </summary>
        /// <param name="typeOfIndustryCriteria">selected criteria</param>
        /// <returns>TypeOfIndustryCollection</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static TypeOfIndustryCollection GetList(TypeOfIndustryCriteria typeOfIndustryCriteria)
        {
            return GetList(typeOfIndustryCriteria, string.Empty, -1, -1);
        }
        
        /// <summary>
        /// typeofindustry filtered by the specified criteria object
        /// </summary>
        /// <param name="typeOfIndustryCriteria">selected criteria</param>
        /// <returns>TypeOfIndustryCollection</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static TypeOfIndustryCollection GetList(TypeOfIndustryCriteria typeOfIndustryCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // Everything matching the criteria is materialised here, so sorting and paging never
            // narrow the database query.
            TypeOfIndustryCollection myCollection = TypeOfIndustryDB.GetList(typeOfIndustryCriteria);

            // Only a non-empty expression creates a comparer, so the comparer's built-in fallback
            // is unused on this path.
            if (!string.IsNullOrEmpty(sortExpression))
            {
                myCollection.Sort(new TypeOfIndustryComparer(sortExpression));
            }

            // Paging needs a start of at least 0 and a positive max. For example, start 0 and max
            // 5 over 3 rows gives all 3 in a new collection, and a max of 0 gives back the unpaged
            // collection.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                // Skip and Take clamp at the end of the list, so an out-of-range start produces an
                // empty collection rather than an exception.
                return new TypeOfIndustryCollection(myCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            return myCollection;
        }

        /// <summary>
        /// Helper function for the object datasource control
        /// </summary>
        /// <param name="typeOfIndustryCriteria"></param>
        /// <returns></returns>
        public static int SelectCountForGetList(TypeOfIndustryCriteria typeOfIndustryCriteria)
        {
            // The total comes from the database for the criteria and does not depend on any page
            // size.
            return TypeOfIndustryDB.SelectCountForGetList(typeOfIndustryCriteria);
        }
        
        /// <summary>
        /// typeofindustry by typeofindustry identifier
        /// </summary>
        /// <param name="id">typeofindustry identifier</param>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static TypeOfIndustry GetItem(int id)
        {
            // Returned as the DB layer produced it, including whatever it returns for an unknown
            // id.
            TypeOfIndustry item = TypeOfIndustryDB.GetItem(id);

            return item;
        }

        /// <summary>
        /// Save typeofindustry
        /// </summary>
        /// <param name="myTypeOfIndustry">typeofindustry object</param>
        /// <returns>Identity</returns>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(TypeOfIndustry myTypeOfIndustry)
        {
            // Rejects invalid objects before any audit or database work.
            if (!myTypeOfIndustry.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid meter. Please make sure Validate() returns true before you call Save.");
            }
            // With Suppress, no ambient transaction covers these calls, so each database write
            // stands on its own and an exception after the row write leaves that row saved.
            using (TransactionScope myScope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // The update audit reads the stored row, so it has to precede the write.
                if (myTypeOfIndustry.mId != 0) AuditUpdate(myTypeOfIndustry);

                int result = TypeOfIndustryDB.Save(myTypeOfIndustry);

                // mId is still the pre-save value here, so 0 means the row was just inserted and
                // result holds its new identity.
                if (myTypeOfIndustry.mId == 0) AuditInsert(myTypeOfIndustry, result);

                // Writing the identity back makes a second Save of the same object take the update
                // path.
                myTypeOfIndustry.mId = result;
                
                // Completes the scope so it disposes without error.
                myScope.Complete();
                return result;
            }
        }

        /// <summary>
        /// delete typeofindustry based on a specified typeofindustry identifier
        /// </summary>
        /// <param name="myTypeOfIndustry">typeofindustry object</param>        
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(TypeOfIndustry myTypeOfIndustry)
        {
            // The audit and the id return happen only when the DB layer reports true.
            if (TypeOfIndustryDB.Delete(myTypeOfIndustry.mId) == true)
            {
                AuditDelete(myTypeOfIndustry);
                return myTypeOfIndustry.mId;
            }
            // 0 tells the caller that nothing was deleted.
            return 0;
        }

        /// <summary>
        /// Save Audit insert
        /// </summary>
        /// <param name="myTypeOfIndustry"></param>
        private static void AuditInsert(TypeOfIndustry myTypeOfIndustry, int id)
        {
            Audit audit = new Audit();
            audit.mUserId = myTypeOfIndustry.mUserId;
            audit.mTableId = (short)CalvaLin.Audit.enumAuditableTable.TypeOfIndustry;
            // The new identity is passed in because the entity's mId has not yet been updated.
            audit.mRowId = id;
            audit.mActionId = (byte)CalvaLin.Audit.enumAuditAction.Insert;

            AuditDB.Save(audit);
        }

        /// <summary>
        /// Save Audit delete
        /// </summary>
        /// <param name="myTypeOfIndustry"></param>
        private static void AuditDelete(TypeOfIndustry myTypeOfIndustry)
        {
            Audit audit = new Audit();
            audit.mUserId = myTypeOfIndustry.mUserId;
            audit.mTableId = (short)CalvaLin.Audit.enumAuditableTable.TypeOfIndustry;
            audit.mRowId = myTypeOfIndustry.mId;
            audit.mActionId = (byte)CalvaLin.Audit.enumAuditAction.Delete;

            AuditDB.Save(audit);
        }

        /// <summary>
        /// Save Audit update
        /// </summary>
        /// <param name="myTypeOfIndustry"></param>
        private static void AuditUpdate(TypeOfIndustry myTypeOfIndustry)
        {
            // Loads the stored version so the changes can be found by comparing it with the
            // incoming object.
            TypeOfIndustry oldTypeOfIndustry = GetItem(myTypeOfIndustry.mId);

            // The incoming object is passed first and the stored one second.
            AuditCollection collection = CalvaLin.Audit.TypeOfIndustryAudit.Audit(myTypeOfIndustry, oldTypeOfIndustry);

            // A null collection is treated as no changes to log.
            if (collection != null)
            {
                foreach (Audit item in collection)
                {
                    // Each difference is saved individually through AuditManager.
                    AuditManager.AuditSave(false, item);
                }
            }
        }

        /// <summary>
        /// A custom comparer used to sort typeofindustry
        /// </summary>
        private class TypeOfIndustryComparer : IComparer<TypeOfIndustry>
        {
            /// <summary>
            /// The column part of the expression, without a trailing " desc".
            /// </summary>
            private string _sortColumn;
            private bool _reverse;

            public TypeOfIndustryComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    // Only reached by callers other than GetList, which never passes an empty
                    // expression.
                    sortExpression = "field_name desc";
                }
                // Example: "Code DESC" upper-cases to "CODE DESC", which matches " desc" because
                // the compare ignores case, so the order is descending.
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                

                if (_reverse)
                {
                    // Drops the five characters of " desc", turning "Code DESC" into "Code".
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            public int Compare(TypeOfIndustry x, TypeOfIndustry y)
            {
                int result = 0;
                // The multiplier is 1 for ascending and -1 for descending.
                int reverse = 1;
                
                if (_reverse)
                {
                    reverse = -1;
                }
                return result * reverse;
            }
        }
        #endregion
    }
}

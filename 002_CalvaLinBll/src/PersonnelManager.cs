using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using System.Transactions;

namespace CalvaLin.Bll
{
    /// <summary>
    /// This is a Business Logic Layer class for the Personnel business object.
    /// Its shared methods perform CRUD operations on the Personnel business object  (functions include : 
    /// GetList, GetItem, Save, Delete)
    /// </summary>
    [DataObject]
    public static class PersonnelManager
    {
        /// <summary>
        /// Gets a PersonnelCollection based on all records in the database.
        /// </summary>
        /// <returns>A PersonnelCollection based on all records in the database.</returns>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static PersonnelCollection GetList()
        {
            // Empty criteria with no sort and -1 paging returns every record in database order.
            PersonnelCriteria personnelCriteria = new PersonnelCriteria();
            return GetList(personnelCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// Gets a PersonnelCollection based on all records in the database as specified by a sort expression.
        /// </summary>
        /// <param name="sortExpression">The sort exrpession to sort by.</param>
        /// <returns>A PersonnelCollection based on all records in the database as specified by a sort expression</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PersonnelCollection GetList(string sortExpression)
        {
            PersonnelCriteria personnelCriteria = new PersonnelCriteria();
            return GetList(personnelCriteria, sortExpression, -1, -1);
        }

        /// <summary>
        /// Gets a PersonnelCollection based on all records in the database as specified by a start row index and a maximum number of rows.
        /// </summary>
        /// <param name="startRowIndex">The zero-based index of the first row.</param>
        /// <param name="maximumRows">The maximum number of rows.</param>
        /// <returns>
        /// A PersonnelCollection based on all records in the database as specified by a start row index and a maximum number of rows.
        /// </returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PersonnelCollection GetList(int startRowIndex, int maximumRows)
        {
            PersonnelCriteria personnelCriteria = new PersonnelCriteria();
            return GetList(personnelCriteria, string.Empty, startRowIndex, maximumRows);
        }

        /// <summary>
        /// Gets a PersonnelCollection based on a PersonnelCriteria.
        /// </summary>
        /// <param name="personnelCriteria">The personnel criteria.</param>
        /// <returns>A PersonnelCollection based on a PersonnelCriteria</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PersonnelCollection GetList(PersonnelCriteria personnelCriteria)
        {
            return GetList(personnelCriteria, string.Empty, -1, -1);
        }


        /// <summary>
        /// Gets a PersonnelCollection based on a PersonnelCriteria, sort expression, a start row index and a maximum number of rows.
        /// </summary>
        /// <param name="personnelCriteria">The personnel criteria.</param>
        /// <param name="sortExpression">The sort expression.</param>
        /// <param name="startRowIndex">The zero-based index of the first row.</param>
        /// <param name="maximumRows">The maximum number of rows.</param>
        /// <returns>
        /// A PersonnelCollection based on a PersonnelCriteria, sort expression, a start row index and a maximum number of rows.
        /// </returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static PersonnelCollection GetList(PersonnelCriteria personnelCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // All matching rows are loaded first, then sorted and paged in memory.
            PersonnelCollection PersonnelCollection = PersonnelDB.GetList(personnelCriteria);

            // Sorting runs before paging, so each page is a slice of the sorted list.
            if (!string.IsNullOrEmpty(sortExpression)) PersonnelCollection.Sort(new PersonnelComparer(sortExpression));
            // Paging applies only when start is at least 0 and maximum is above 0. For example,
            // start 0 and maximum 25 gives the first 25 rows, and any other combination returns
            // the whole list.
            if (startRowIndex >= 0 && maximumRows > 0) return new PersonnelCollection(PersonnelCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            return PersonnelCollection;
        }

        // return the total number of records based on a personnelCriteria.
        public static int SelectCountForGetList(PersonnelCriteria personnelCriteria)
        {
            // The count uses the same criteria as GetList, so a pager can size itself without
            // loading the rows.
            return PersonnelDB.SelectCountForGetList(personnelCriteria);
        }

        /// <summary>
        /// Gets a Personnel based on its id.
        /// </summary>
        /// <param name="id">The id of the Personnel.</param>
        /// <returns>A Personnel.</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static Personnel GetItem(int id)
        {
            Personnel myPersonnel = PersonnelDB.GetItem(id);
            return myPersonnel;
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(Personnel myPersonnel)
        {
            // Validation runs before any database or audit work, so invalid input writes nothing.
            if (!myPersonnel.Validate())
                throw new InvalidSaveOperationException("Can't save an invalid personnel. Please make sure Validate() returns true before you call Save.");

            // Suppress keeps these calls out of any ambient transaction, so the save and its audit
            // entries commit independently of each other.
            using (TransactionScope myScope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // The update audit must run before the save, because it compares the incoming
                // values with the row still in the database.
                if (myPersonnel.mId != 0) AuditUpdate(myPersonnel);
                int returnValue = PersonnelDB.Save(myPersonnel);
                // mId is unchanged until the next line, so this detects an insert. The new row is
                // audited under the returned id.
                if (myPersonnel.mId == 0) AuditInsert(myPersonnel, returnValue);
                // The caller's object takes the saved id, so a later Save on it is treated as an
                // update.
                myPersonnel.mId = returnValue;
                myScope.Complete();

                return returnValue;
            } 
        }


        /// <summary>
        /// Deletes this instance.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(Personnel myPersonnel)
        {
            // The delete is audited only when the data layer reports success. The method returns
            // the id, or 0 when nothing was deleted.
            if (PersonnelDB.Delete(myPersonnel.mId))
            {
                AuditDelete(myPersonnel);

                return myPersonnel.mId;
            }
            return 0;
        }

        /// <summary>
        /// The id comes in as a parameter because the entity's mId is still 0 when an insert is
        /// audited.
        /// </summary>
        private static void AuditInsert(Personnel myPersonnel, int id)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myPersonnel.mUserId;
            myAudit.mTableId = (short)Audit.enumAuditableTable.Personnel;
            myAudit.mRowId = id;
            myAudit.mActionId = (byte)Audit.enumAuditAction.Insert;
            AuditDB.Save(myAudit);
        }
        private static void AuditDelete(Personnel myPersonnel)
        {
            BusinessEntities.Audit myAudit = new BusinessEntities.Audit();
            myAudit.mUserId = myPersonnel.mUserId;
            myAudit.mTableId = (short)Audit.enumAuditableTable.Personnel;
            myAudit.mRowId = myPersonnel.mId;
            myAudit.mActionId = (byte)Audit.enumAuditAction.Delete;
            AuditDB.Save(myAudit);
        }

        private static void AuditUpdate(Personnel myPersonnel)
        {
            // Loads the stored row before it is overwritten, giving the audit its old values.
            Personnel currentPersonnel = PersonnelManager.GetItem(myPersonnel.mId);
            AuditCollection myAuditCollection = CalvaLin.Audit.PersonnelAudit.Audit(myPersonnel, currentPersonnel);
            // A null result from the audit means there is nothing to record.
            if (myAuditCollection != null)
            {
                foreach (BusinessEntities.Audit item in myAuditCollection)
                {
                    AuditManager.Save(item);
                }
            }
        }

        /// <summary>
        /// An IComparer implementation to sort a collection of Personnel.
        /// </summary>
        private class PersonnelComparer : IComparer<Personnel>
        {
            private string _sortColumn;
            private bool _reverse;

            public PersonnelComparer(string sortExpression)
            {
                // An empty expression falls back to "field_name desc".
                if (string.IsNullOrEmpty(sortExpression)) sortExpression = "field_name desc";
                // The " desc" suffix is matched case-insensitively. For example, "LastName DESC"
                // gives column "LastName" in descending order.
                _reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                if (_reverse)
                {
                    // The value 5 is the length of " desc", including the leading space.
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            public int Compare(Personnel x, Personnel y)
            {
                int returnValue = 0;

                // The multiplier flips the sign of the result for descending order, so 1 becomes
                // -1, while 0 stays 0.
                int defaultReverse = 1;
                if (_reverse)
                {
                    defaultReverse = -1;
                }

                return returnValue * defaultReverse;
            }
        }
    }
}

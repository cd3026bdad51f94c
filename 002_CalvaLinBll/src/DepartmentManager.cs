/*
 * Business-layer access to departments for data-bound pages. List queries fetch rows through
 * DepartmentDB and then sort and page them in memory. Save and Delete pair each database write
 * with an audit record. Save reads mId before writing to choose between an update audit, built
 * from the stored row before it is overwritten, and an insert audit keyed by the id the data layer
 * returns.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.ComponentModel;
using System.Transactions;

using CalvaLin.BusinessEntities;
using CalvaLin.CriteriaBase;
using CalvaLin.Dal;
using CalvaLin.Validation;
using CalvaLin.ExceptionHandling;

using CalvaLin.Audit;

namespace CalvaLin.Bll
{
	/// <summary>
	/// DataObject and DataObjectMethod let data source controls find these static methods; the flag
	/// true marks the default method for each kind of operation.
	/// </summary>
	[DataObject]
	public static class DepartmentManager
	{
		[DataObjectMethod(DataObjectMethodType.Select, true)]
		public static DepartmentCollection GetList()
		{
			DepartmentCriteria departmentCriteria = new DepartmentCriteria();
			// The -1 paging arguments turn paging off in the full overload.
			return GetList(departmentCriteria, String.Empty, -1, -1);
		}

		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static DepartmentCollection GetList(string sortExpression)
		{
			DepartmentCriteria departmentCriteria = new DepartmentCriteria();
			return GetList(departmentCriteria, sortExpression, -1, -1);
		}

		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static DepartmentCollection GetList(int startRowIndex, int maximumRows)
		{
			DepartmentCriteria departmentCriteria = new DepartmentCriteria();
			return GetList(departmentCriteria, String.Empty, startRowIndex, maximumRows);
		}

		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static DepartmentCollection GetList(DepartmentCriteria departmentCriteria)
        {
            return GetList(departmentCriteria, String.Empty, -1, -1);
        }

 		[DataObjectMethod(DataObjectMethodType.Select, false)]
        public static DepartmentCollection GetList(DepartmentCriteria departmentCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // The whole filtered list is loaded, then sorted and paged in memory, so a page is cut
            // from the sorted order.
            DepartmentCollection DepartmentCollection = DepartmentDB.GetList(departmentCriteria);

            //Sort
            if (!string.IsNullOrEmpty(sortExpression))
            {
                DepartmentCollection.Sort(new DepartmentComparer(sortExpression));
            }
            // Paging needs a non-negative start and a positive size. Start 0 with size 25 gives
            // the first 25 departments, and a start past the end gives an empty collection. In any
            // other case the full list is returned.
            if (startRowIndex >= 0 && maximumRows > 0)
                return new DepartmentCollection(DepartmentCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            return DepartmentCollection;
        }

        public static int SelectCountForGetList(DepartmentCriteria departmentCriteria)
        {
            // Row total for the same criteria, straight from the data layer with no sorting or
            // paging.
            return DepartmentDB.SelectCountForGetList(departmentCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static Department GetItem(int id)
        {
			Department resultDepartment = DepartmentDB.GetItem(id);
            return resultDepartment;
        }


 		[DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(Department myDepartment)
        {
            // An invalid department throws here, before any audit or database call.
            if (!myDepartment.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid department. Please make sure Validate() returns true before you call Save.");
            }

			// Suppress runs the body outside any ambient transaction, so the calls inside are not
			// enlisted in a caller's transaction.
			using(TransactionScope transaction = new TransactionScope(TransactionScopeOption.Suppress))
			{
				// The update audit must run before the save, because it reloads the stored row to
				// compare with the new values.
				if (myDepartment.mId != 0) AuditUpdate(myDepartment);

				int newObjectId = DepartmentDB.Save(myDepartment);

				// mId still holds its pre-save value, so zero means an insert, and the audit takes
				// the returned id because mId is still zero.
				if (myDepartment.mId == 0) AuditInsert(myDepartment, newObjectId);
				
				// Overwritten only after both checks above, which depend on the old value.
				myDepartment.mId = newObjectId;

				transaction.Complete();
				return newObjectId;
			}
        }

		[DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(Department myDepartment)
        {
			// The audit is written and the id returned only when the data layer reports a delete;
			// otherwise the result is 0.
			if (DepartmentDB.Delete(myDepartment.mId))
			{
				AuditDelete(myDepartment);
				return myDepartment.mId;
			}
			return 0;
        }

 		
		#region Private Methods

        private static void AuditInsert(Department myDepartment, int id)
        {
            BusinessEntities.Audit newAudit = new BusinessEntities.Audit();
            newAudit.mUserId = myDepartment.mUserId;
            newAudit.mTableId = (Int16)(enumAuditableTable.Department);
            newAudit.mRowId = id;
            newAudit.mActionId = (Byte)(enumAuditAction.Insert);
            AuditDB.Save(newAudit);
        }

        private static void AuditDelete(Department myDepartment)
		{
			BusinessEntities.Audit newAudit = new BusinessEntities.Audit();
            newAudit.mUserId = myDepartment.mUserId;
            newAudit.mTableId = (Int16)(enumAuditableTable.Department);
            newAudit.mRowId = myDepartment.mId;
            newAudit.mActionId = (Byte)(enumAuditAction.Delete);
            AuditDB.Save(newAudit);
		}

		private static void AuditUpdate(Department myDepartment)
		{
            Department original = GetItem(myDepartment.mId);
            // DepartmentAudit compares the stored and the new values; each resulting entry goes to
            // AuditManager.Save, and a null result writes nothing.
            AuditCollection newAuditCol = DepartmentAudit.Audit(myDepartment, original);

            if (newAuditCol != null)
			{
                foreach (BusinessEntities.Audit audit in newAuditCol)
				{
					AuditManager.Save(audit);
				}
			}

		}

		#endregion

		#region DepartmentComparer

		private class DepartmentComparer : IComparer<Department>
		{
			private string _sortColumn = null;
			private bool _reverse;

			public DepartmentComparer(string sortExpression)
			{
				if (string.IsNullOrEmpty(sortExpression))
				{
					sortExpression = "field_name desc";
				}
				// The " desc" suffix is matched without regard to case, and its five characters
				// are cut off: "Name DESC" sets reverse order with column "Name".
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

			public int Compare(Department x, Department y)
			{
				int returnVal = 0;

				int returnValueMultiplier = 1;
				if (_reverse)
				{
					returnValueMultiplier = -1;
				}

				return returnVal * returnValueMultiplier;
			}
		}
		#endregion
	}
}

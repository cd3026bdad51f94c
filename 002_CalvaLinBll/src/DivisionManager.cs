/*
 * Business-layer access to divisions for data-bound pages. List queries fetch rows through
 * DivisionDB and then sort and page them in memory. Save and Delete pair each database write with
 * an audit record. Save reads mId before writing to choose between an update audit, built from the
 * stored row before it is overwritten, and an insert audit keyed by the id the data layer returns.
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

using CalvaLin.BusinessEntities.SearchCriteria;
using CalvaLin.Audit;

namespace CalvaLin.Bll
{
	/// <summary>
	/// DataObject and DataObjectMethod let data source controls find these static methods; the flag
	/// true marks the default method for each kind of operation.
	/// </summary>
	[DataObject]
	public static class DivisionManager
	{
		[DataObjectMethod(DataObjectMethodType.Select, true)]
		public static DivisionCollection GetList()
		{
			DivisionCriteria divisionCriteria = new DivisionCriteria();
			// The -1 paging arguments turn paging off in the full overload.
			return GetList(divisionCriteria, String.Empty, -1, -1);
		}

		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static DivisionCollection GetList(string sortExpression)
		{
			DivisionCriteria divisionCriteria = new DivisionCriteria();
			return GetList(divisionCriteria, sortExpression, -1, -1);
		}

		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static DivisionCollection GetList(int startRowIndex, int maximumRows)
		{
			DivisionCriteria divisionCriteria = new DivisionCriteria();
			return GetList(divisionCriteria, String.Empty, startRowIndex, maximumRows);
		}

		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static DivisionCollection GetList(DivisionCriteria divisionCriteria)
        {
            return GetList(divisionCriteria, String.Empty, -1, -1);
        }

 		[DataObjectMethod(DataObjectMethodType.Select, false)]
        public static DivisionCollection GetList(DivisionCriteria divisionCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // The whole filtered list is loaded, then sorted and paged in memory, so a page is cut
            // from the sorted order.
            DivisionCollection DivisionCollection = DivisionDB.GetList(divisionCriteria);

            //Sort
            if (!string.IsNullOrEmpty(sortExpression))
            {
                DivisionCollection.Sort(new DivisionComparer(sortExpression));
            }
            // Paging needs a non-negative start and a positive size. Start 10 with size 5 gives
            // positions 10 to 14, and a start past the end gives an empty collection. In any other
            // case the full list is returned.
            if (startRowIndex >= 0 && maximumRows > 0)
                return new DivisionCollection(DivisionCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            return DivisionCollection;
        }

        public static int SelectCountForGetList(DivisionCriteria divisionCriteria)
        {
            return DivisionDB.SelectCountForGetList(divisionCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static Division GetItem(int id)
        {
			Division resultDivision = DivisionDB.GetItem(id);
            return resultDivision;
        }


 		[DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(Division myDivision)
        {
            // An invalid division throws here, before any audit or database call.
            if (!myDivision.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid division. Please make sure Validate() returns true before you call Save.");
            }

			// Suppress runs the body outside any ambient transaction, so the calls inside are not
			// enlisted in a caller's transaction.
			using(TransactionScope transaction = new TransactionScope(TransactionScopeOption.Suppress))
			{
				// The update audit must run before the save, because it reloads the stored row to
				// compare with the new values.
				if (myDivision.mId != 0) AuditUpdate(myDivision);

				int newObjectId = DivisionDB.Save(myDivision);

				// mId still holds its pre-save value, so zero means an insert, and the audit takes
				// the returned id because mId is still zero.
				if (myDivision.mId == 0) AuditInsert(myDivision, newObjectId);
				
				// Overwritten only after both checks above, which depend on the old value.
				myDivision.mId = newObjectId;

				transaction.Complete();
				return newObjectId;
			}
        }

		[DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(Division myDivision)
        {
			// The audit is written and the id returned only when the data layer reports a delete;
			// otherwise the result is 0.
			if (DivisionDB.Delete(myDivision.mId))
			{
				AuditDelete(myDivision);
				return myDivision.mId;
			}
			return 0;
        }

 		
		#region Private Methods

        private static void AuditInsert(Division myDivision, int id)
        {
            BusinessEntities.Audit newAudit = new BusinessEntities.Audit();
            newAudit.mUserId = myDivision.mUserId;
            newAudit.mTableId = (Int16)(enumAuditableTable.Division);
            newAudit.mRowId = id;
            newAudit.mActionId = (Byte)(enumAuditAction.Insert);
            AuditDB.Save(newAudit);
        }

        private static void AuditDelete(Division myDivision)
		{
			BusinessEntities.Audit newAudit = new BusinessEntities.Audit();
            newAudit.mUserId = myDivision.mUserId;
            newAudit.mTableId = (Int16)(enumAuditableTable.Division);
            newAudit.mRowId = myDivision.mId;
            newAudit.mActionId = (Byte)(enumAuditAction.Delete);
            AuditDB.Save(newAudit);
		}

		private static void AuditUpdate(Division myDivision)
		{
            Division original = GetItem(myDivision.mId);
            // DivisionAudit compares the stored and the new values; a null result writes nothing.
            AuditCollection newAuditCol = DivisionAudit.Audit(myDivision, original);

            if (newAuditCol != null)
			{
                foreach (BusinessEntities.Audit audit in newAuditCol)
				{
                    AuditManager.AuditSave(false, audit);
				}
			}

		}

        #endregion

		#region DivisionComparer

		private class DivisionComparer : IComparer<Division>
		{
			private string _sortColumn = null;
			private bool _reverse;

			public DivisionComparer(string sortExpression)
			{
				if (string.IsNullOrEmpty(sortExpression))
				{
					sortExpression = "field_name desc";
				}
				// The " desc" suffix is matched without regard to case, and its five characters
				// are cut off: "Field DESC" gives reverse order with column "Field".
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

			public int Compare(Division x, Division y)
			{
				int returnVal = 0;

				// "FIELD", matched without regard to case, compares mRemarks ordinally, ignoring
				// case; any other name leaves returnVal at 0.
				switch (_sortColumn.ToUpperInvariant())
				{
					case "FIELD":
						returnVal = string.Compare(x.mRemarks, y.mRemarks, StringComparison.OrdinalIgnoreCase);
						break;
				}

				int returnValueMultiplier = 1;
				if (_reverse)
				{
					returnValueMultiplier = -1;
				}

				// With "Field desc", remarks "b" against "a" give 1 before the sign flip and -1
				// after it, so "b" sorts first.
				return returnVal * returnValueMultiplier;
			}
		}
		#endregion
	}
}

/*
 * Serves Operator records to data-bound callers and pairs each save or delete with audit entries.
 * Rows are filtered in the data layer, then sorted and paged in memory. Every GetList overload
 * funnels into the four-argument version, where -1 for both paging arguments means return
 * everything. Save audits changes against the stored row before writing, and audits an insert
 * after writing once the new id is known.
 */
using System;
using System.Collections.Generic;
using System.Transactions;
using System.ComponentModel;
using System.Linq;
using CalvaLin.Dal;
using CalvaLin.BusinessEntities;
using CalvaLin.Audit;
using CalvaLin.Validation;

namespace CalvaLin.Bll
{
	/// <summary>
	/// DataObject and the DataObjectMethod attributes let design-time data source tools list these
	/// static methods; a true flag marks the default method of its kind.
	/// </summary>
	[DataObject]
	public static class OperatorManager
	{
		#region Get Methods

		[DataObjectMethod(DataObjectMethodType.Select, true)]
		public static OperatorCollection GetList()
		{
			OperatorCriteria myCriteria = new OperatorCriteria();

			// An empty sort expression skips sorting, and -1 for both paging values fails the
			// paging test, so all matching rows come back.
			return GetList(myCriteria, string.Empty, -1, -1);
		}

		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static OperatorCollection GetList(string sortExpression)
		{
			OperatorCriteria myCriteria = new OperatorCriteria();

			return GetList(myCriteria, sortExpression, -1, -1);
		}

		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static OperatorCollection GetList(int startRowIndex, int maximumRows)
		{
			OperatorCriteria myCriteria = new OperatorCriteria();

			return GetList(myCriteria, string.Empty, startRowIndex, maximumRows);
		}

		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static OperatorCollection GetList(OperatorCriteria operatorCriteria)
		{
			return GetList(operatorCriteria, string.Empty, -1, -1);
		}

		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static OperatorCollection GetList(OperatorCriteria operatorCriteria, string sortExpression, int startRowIndex, int maximumRows)
		{
			// Only the criteria reach the data layer; sorting and paging below act on the loaded
			// collection.
			OperatorCollection operatorCollection = OperatorDB.GetList(operatorCriteria);

			if (!string.IsNullOrEmpty(sortExpression))
			{
				operatorCollection.Sort(new OperatorComparer(sortExpression));
			}
			// Paging needs a non-negative start and a positive size; start 20 with size 10 returns
			// rows 20 through 29 of the sorted list, and any other pair returns the whole
			// collection.
			if (startRowIndex >= 0 && maximumRows > 0)
			{
				return new OperatorCollection(operatorCollection.Skip(startRowIndex).Take(maximumRows).ToList());
			}
			else
			{
				return operatorCollection;
			}
		}

		/// <summary>
		/// Counts rows for the same criteria at the data layer, so paged callers get the total
		/// without loading the list.
		/// </summary>
		public static int SelectCountForGetList(OperatorCriteria operatorCriteria)
		{
			return OperatorDB.SelectCountForGetList(operatorCriteria);
		}


		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static Operator GetItem(int id)
		{
			Operator myOperator = OperatorDB.GetItem(id);

			return myOperator;
		}


		private class OperatorComparer : IComparer<Operator>
		{
			private string _sortColumn;
			private bool _reverse;

			/// <summary>
			/// A trailing " desc" in any letter case sets _reverse and its five characters are cut
			/// off, so "Name desc" leaves "Name" as _sortColumn while "Name" alone stays ascending.
			/// </summary>
			public OperatorComparer(string sortExpression)
			{
				// default order
				if (string.IsNullOrEmpty(sortExpression))
				{
					sortExpression = "field_name desc";
				}

				// determine sort direction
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

			public int Compare(Operator x, Operator y)
			{
				int retVal = 0;
				int defaultOrder = 1;
				if (_reverse)
				{
					defaultOrder = -1;
				}
				return retVal * defaultOrder;
			}
		}



		#endregion Get Methods

		#region Save and Delete methods

		[DataObjectMethod(DataObjectMethodType.Update, true)]
		public static int Save(Operator myOperator)
		{
			if (!myOperator.Validate())
			{
				throw new InvalidSaveOperationException("Can't save an invalid producttracking. Please make sure Validate() returns true before you call Save.");
			}

			// Suppress keeps these audit and save calls out of any ambient transaction the caller
			// has open.
			using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress))
			{
				// The update audit runs before the save because it reads the stored row to compare
				// against, and after writing that row would already hold the new values.
				if (myOperator.mId != 0) AuditUpdate(myOperator);

				int iOperatorId = OperatorDB.Save(myOperator);

				// mId is still zero for a new record here, so this check must precede the
				// assignment below; the insert audit uses the id the data layer returned.
				if (myOperator.mId == 0) AuditInsert(myOperator, iOperatorId);
				myOperator.mId = iOperatorId;

				scope.Complete();

				return iOperatorId;
			}
		}

		[DataObjectMethod(DataObjectMethodType.Delete, true)]
		public static int Delete(Operator myOperator)
		{
			// Returns the deleted id on success, or 0 when the data layer reports no deletion, in
			// which case no audit is written.
			if (OperatorDB.Delete(myOperator.mId))
			{
				AuditDelete(myOperator);

				return myOperator.mId;
			}

			return 0;
		}

		#endregion Save and Delete methods

		#region Audit Methods

		private static void AuditInsert(Operator myOperator, int id)
		{
			BusinessEntities.Audit myLocalAudit = new BusinessEntities.Audit();
			myLocalAudit.mUserId = myOperator.mUserId;
			myLocalAudit.mTableId = (int)enumAuditableTable.Operator;
			myLocalAudit.mRowId = id;
			myLocalAudit.mActionId = (int)enumAuditAction.Insert;

			AuditDB.Save(myLocalAudit);
		}

		private static void AuditDelete(Operator myOperator)
		{
			BusinessEntities.Audit myLocalAudit = new BusinessEntities.Audit();
			myLocalAudit.mUserId = myOperator.mUserId;
			myLocalAudit.mTableId = (int)enumAuditableTable.Operator;
			myLocalAudit.mRowId = myOperator.mId;
			myLocalAudit.mActionId = (int)enumAuditAction.Delete;

			AuditDB.Save(myLocalAudit);
		}

		private static void AuditUpdate(Operator myOperator)
		{
			// Loads the stored copy for the audit module to compare with the incoming object; a
			// null collection means no entries are saved.
			Operator myDbObject = GetItem(myOperator.mId);

			AuditCollection myAuditCollection = CalvaLin.Audit.OperatorAudit.Audit(myOperator, myDbObject);

			if (myAuditCollection != null)
			{
				foreach (BusinessEntities.Audit myAudit in myAuditCollection)
				{
					AuditManager.AuditSave(false, myAudit);
				}
			}
		}

		#endregion
	}
}

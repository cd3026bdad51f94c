using System;
using System.Collections.Generic;

using System.Linq;
using System.ComponentModel;
using System.Transactions;

using CalvaLin.BusinessEntities;
using CalvaLin.Dal;
using CalvaLin.Validation;

using CalvaLin.Audit;

namespace CalvaLin.Bll
{
	/// <summary>
	/// Static business layer for currencies, in the layout of DepartmentManager; only the calls
	/// the currency maintenance form makes.
	/// </summary>
	[DataObject]
	public static class CurrencyManager
	{
		[DataObjectMethod(DataObjectMethodType.Select, false)]
		public static CurrencyCollection GetList(CurrencyCriteria currencyCriteria)
        {
            return CurrencyDB.GetList(currencyCriteria);
        }

        /// <summary>
        /// Gives the total row count of the list for the same criteria.
        /// </summary>
        public static int SelectCountForGetList(CurrencyCriteria currencyCriteria)
        {
            return CurrencyDB.SelectCountForGetList(currencyCriteria);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static Currency GetItem(int id)
        {
			Currency resultCurrency = CurrencyDB.GetItem(id);
            return resultCurrency;
        }


 		/// <summary>
 		/// mId of 0 means insert; any other value means update. Validate() must pass before
 		/// anything is written. Returns the stored id and also writes it back to mId.
 		/// </summary>
 		[DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(Currency myCurrency)
        {
            if (!myCurrency.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid currency. Please make sure Validate() returns true before you call Save.");
            }

			using(TransactionScope transaction = new TransactionScope(TransactionScopeOption.Suppress))
			{
				// Must run before CurrencyDB.Save so the stored original can still be read for
				// comparison.
				if (myCurrency.mId != 0) AuditUpdate(myCurrency);

				int newObjectId = CurrencyDB.Save(myCurrency);

				if (myCurrency.mId == 0) AuditInsert(myCurrency, newObjectId);

				myCurrency.mId = newObjectId;

				transaction.Complete();
				return newObjectId;
			}
        }

		/// <summary>
		/// Returns the id when the row was deleted and 0 when it was not. The audit row is written
		/// only on success.
		/// </summary>
		[DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(Currency myCurrency)
        {
			if (CurrencyDB.Delete(myCurrency.mId))
			{
				AuditDelete(myCurrency);
				return myCurrency.mId;
			}
			return 0;
        }


		#region Private Methods

        private static void AuditInsert(Currency myCurrency, int id)
        {
            BusinessEntities.Audit newAudit = new BusinessEntities.Audit();
            newAudit.mUserId = myCurrency.mUserId;
            newAudit.mTableId = (Int16)(enumAuditableTable.Currency);
            newAudit.mRowId = id;
            newAudit.mActionId = (Byte)(enumAuditAction.Insert);
            AuditDB.Save(newAudit);
        }

        private static void AuditDelete(Currency myCurrency)
		{
			BusinessEntities.Audit newAudit = new BusinessEntities.Audit();
            newAudit.mUserId = myCurrency.mUserId;
            newAudit.mTableId = (Int16)(enumAuditableTable.Currency);
            newAudit.mRowId = myCurrency.mId;
            newAudit.mActionId = (Byte)(enumAuditAction.Delete);
            AuditDB.Save(newAudit);
		}

		/// <summary>
		/// Compares the currency with its stored copy and saves one audit row per difference. A
		/// null collection records nothing.
		/// </summary>
		private static void AuditUpdate(Currency myCurrency)
		{
            Currency original = GetItem(myCurrency.mId);
            AuditCollection newAuditCol = CurrencyAudit.Audit(myCurrency, original);

            if (newAuditCol != null)
			{
                foreach (BusinessEntities.Audit audit in newAuditCol)
				{
					AuditManager.Save(audit);
				}
			}

		}

		#endregion
	}
}

/*
 * Exposes ProvisionForSuppliesAndMaterialsDetail records to data-bound callers. Rows are filtered
 * in the data layer, then optionally sorted and paged in memory. The GetList overloads fill in a
 * new criteria object, an empty sort expression or -1 paging values and defer to the four-argument
 * version. Save rejects invalid entities, audits changes against the stored row before an update,
 * and audits an insert after the new id comes back. Delete audits only when the data layer
 * confirms removal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Transactions;
using Vellaza.Qasa.BusinessEntities;
using Vellaza.Qasa.Utilities;
using CalvaLin.Dal;
using CalvaLin.Validation;
using CalvaLin.BusinessEntities;
namespace CalvaLin.Bll
{
    /// <summary>
    /// Marks the class for design-time data source binding; each DataObjectMethod flag set to true
    /// names the default method of that operation type.
    /// </summary>
    [DataObject]
    public static class ProvisionForSuppliesAndMaterialsDetailManager
    {
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static ProvisionForSuppliesAndMaterialsDetailCollection GetList()
        {
            ProvisionForSuppliesAndMaterialsDetailCriteria myProvisionForSuppliesAndMaterialsDetailCriteria = new ProvisionForSuppliesAndMaterialsDetailCriteria();

            // With no sort expression and -1 for both paging values, every row the data layer
            // yields is returned unsorted and unpaged.
            return GetList(myProvisionForSuppliesAndMaterialsDetailCriteria, string.Empty, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ProvisionForSuppliesAndMaterialsDetailCollection GetList(string sortExpression)
        {
            ProvisionForSuppliesAndMaterialsDetailCriteria myProvisionForSuppliesAndMaterialsDetailCriteria = new ProvisionForSuppliesAndMaterialsDetailCriteria();

            return GetList(myProvisionForSuppliesAndMaterialsDetailCriteria, sortExpression, -1, -1);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ProvisionForSuppliesAndMaterialsDetailCollection GetList(int startRowIndex, int maximumRows)
        {
            ProvisionForSuppliesAndMaterialsDetailCriteria myProvisionForSuppliesAndMaterialsDetailCriteria = new ProvisionForSuppliesAndMaterialsDetailCriteria();

            return GetList(myProvisionForSuppliesAndMaterialsDetailCriteria, string.Empty, startRowIndex, maximumRows);
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ProvisionForSuppliesAndMaterialsDetailCollection GetList(ProvisionForSuppliesAndMaterialsDetailCriteria provisionforsuppliesandmaterialsdetailCriteria)
        {
			return GetList(provisionforsuppliesandmaterialsdetailCriteria, string.Empty, -1, -1);
		}

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ProvisionForSuppliesAndMaterialsDetailCollection GetList(ProvisionForSuppliesAndMaterialsDetailCriteria provisionforsuppliesandmaterialsdetailCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
			// Only the criteria reach the data layer, so the full result set is loaded before any
			// sorting or slicing.
			ProvisionForSuppliesAndMaterialsDetailCollection myProvisionForSuppliesAndMaterialsDetailCollection = ProvisionForSuppliesAndMaterialsDetailDB.GetList(provisionforsuppliesandmaterialsdetailCriteria);

			// sort the return value custom
			if (!string.IsNullOrEmpty(sortExpression))
			{
				myProvisionForSuppliesAndMaterialsDetailCollection.Sort(new ProvisionForSuppliesAndMaterialsDetailComparer(sortExpression));
			}

			// With start 0 and size 25 the first 25 sorted rows come back in a new collection,
			// while a zero size or negative start returns the loaded collection object itself.
			if ((startRowIndex >= 0) && (maximumRows > 0))
			{
				// The query expression selects each element unchanged, so Skip and Take see the
				// sorted order.
				return new ProvisionForSuppliesAndMaterialsDetailCollection((
					from p in myProvisionForSuppliesAndMaterialsDetailCollection
					select p)
					.Skip(startRowIndex).Take(maximumRows).ToList());
			}
			else
			{
				return myProvisionForSuppliesAndMaterialsDetailCollection;
			}
        }
        
        /// <summary>
        /// Returns the total for the criteria from the data layer, independent of paging, for
        /// callers that page through GetList.
        /// </summary>
        public static int SelectCountForGetList(ProvisionForSuppliesAndMaterialsDetailCriteria provisionforsuppliesandmaterialsdetailCriteria)
        {
            return ProvisionForSuppliesAndMaterialsDetailDB.SelectCountForGetList(provisionforsuppliesandmaterialsdetailCriteria);
        }

		private class ProvisionForSuppliesAndMaterialsDetailComparer : IComparer<ProvisionForSuppliesAndMaterialsDetail>
		{
			private string _sortColumn;
			private bool _reverse;

			/// <summary>
			/// A trailing " desc", matched in any case, marks descending order; for "Amount desc"
			/// _reverse becomes true and the five-character suffix is removed to leave "Amount",
			/// while "Amount" alone is kept as given.
			/// </summary>
			public ProvisionForSuppliesAndMaterialsDetailComparer(string sortExpression)
			{
				// default order
				if (string.IsNullOrEmpty(sortExpression))
				{
					sortExpression = "field_name desc";
				}

				// determine sort direction
				_reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
				_sortColumn = (_reverse) ? sortExpression.Substring(0, sortExpression.Length - 5) : sortExpression;
			}

			public int Compare(ProvisionForSuppliesAndMaterialsDetail x, ProvisionForSuppliesAndMaterialsDetail y)
			{
				int retVal = 0;
				string s = _sortColumn.ToLowerInvariant();
				return retVal * ((_reverse) ? -1 : 1);
			}
		}

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static ProvisionForSuppliesAndMaterialsDetail GetItem(int id)
        {
            ProvisionForSuppliesAndMaterialsDetail myProvisionForSuppliesAndMaterialsDetail = ProvisionForSuppliesAndMaterialsDetailDB.GetItem(id);

            return myProvisionForSuppliesAndMaterialsDetail;
        }

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(ProvisionForSuppliesAndMaterialsDetail myProvisionForSuppliesAndMaterialsDetail)
        {
            if (!myProvisionForSuppliesAndMaterialsDetail.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid provisionforsuppliesandmaterialsdetail. Please make sure Validate() returns true before you call Save.");
            }

            // Declared outside the using block so the id can be returned after the scope is
            // disposed.
            int iProvisionForSuppliesAndMaterialsDetailId;

            // Suppress keeps these audit and save calls out of any ambient transaction the caller
            // has opened.
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Suppress))
            {
				// The update audit must come first because it loads the stored row to compare with
				// the incoming values; after the save that row would no longer show the old
				// values.
				if (myProvisionForSuppliesAndMaterialsDetail.mId != 0) AuditUpdate(myProvisionForSuppliesAndMaterialsDetail);

				iProvisionForSuppliesAndMaterialsDetailId = ProvisionForSuppliesAndMaterialsDetailDB.Save(myProvisionForSuppliesAndMaterialsDetail);

				// Checked before mId is overwritten below, so a zero id still marks a new row and
				// the insert audit can use the id just returned.
				if (myProvisionForSuppliesAndMaterialsDetail.mId == 0) AuditInsert(myProvisionForSuppliesAndMaterialsDetail, iProvisionForSuppliesAndMaterialsDetailId);


				// Writes the returned id back so the caller's object refers to the saved row.
				myProvisionForSuppliesAndMaterialsDetail.mId = iProvisionForSuppliesAndMaterialsDetailId;

				scope.Complete();
            }

            return iProvisionForSuppliesAndMaterialsDetailId;
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(ProvisionForSuppliesAndMaterialsDetail myProvisionForSuppliesAndMaterialsDetail)
        {
            // Returns the entity's id when the data layer reports a deletion and 0 otherwise; the
            // delete audit is written only in the first case.
            if(ProvisionForSuppliesAndMaterialsDetailDB.Delete(myProvisionForSuppliesAndMaterialsDetail.mId))
            {
                AuditDelete(myProvisionForSuppliesAndMaterialsDetail);

                return myProvisionForSuppliesAndMaterialsDetail.mId;
            }

            return 0;
        }

        #region Audit Methods
        /// <summary>
        /// Builds one audit row for the new id with the entity's user id, this table's code cast to
        /// short and the insert action cast to byte.
        /// </summary>
        private static void AuditInsert(ProvisionForSuppliesAndMaterialsDetail myProvisionForSuppliesAndMaterialsDetail, int id)
        {
            BusinessEntities.Audit myLocalAudit = new BusinessEntities.Audit();
            myLocalAudit.mUserId = myProvisionForSuppliesAndMaterialsDetail.mUserId;
            myLocalAudit.mTableId = (short)Audit.enumAuditableTable.ProvisionForSuppliesAndMaterialsDetail;
            myLocalAudit.mRowId = id;
            myLocalAudit.mActionId = (byte)Audit.enumAuditAction.Insert;

            AuditDB.Save(myLocalAudit);
        }

        /// <summary>
        /// Same shape as the insert audit, but with the delete action and the entity's own id as
        /// the row key.
        /// </summary>
        private static void AuditDelete(ProvisionForSuppliesAndMaterialsDetail myProvisionForSuppliesAndMaterialsDetail)
        {
            BusinessEntities.Audit myLocalAudit = new BusinessEntities.Audit();
            myLocalAudit.mUserId = myProvisionForSuppliesAndMaterialsDetail.mUserId;
            myLocalAudit.mTableId = (short)Audit.enumAuditableTable.ProvisionForSuppliesAndMaterialsDetail;
            myLocalAudit.mRowId = myProvisionForSuppliesAndMaterialsDetail.mId;
            myLocalAudit.mActionId = (byte)Audit.enumAuditAction.Delete;

            AuditDB.Save(myLocalAudit);
        }

        private static void AuditUpdate(ProvisionForSuppliesAndMaterialsDetail myProvisionForSuppliesAndMaterialsDetail)
        {
            // Fetches the stored copy through this manager's GetItem for comparison; a null
            // collection saves nothing, otherwise each entry goes through AuditManager.Save.
            ProvisionForSuppliesAndMaterialsDetail myDbObject = ProvisionForSuppliesAndMaterialsDetailManager.GetItem(myProvisionForSuppliesAndMaterialsDetail.mId);

            AuditCollection myAuditCollection = Audit.ProvisionForSuppliesAndMaterialsDetailAudit.Audit(myProvisionForSuppliesAndMaterialsDetail, myDbObject);

            if (myAuditCollection != null)
            {
                foreach (BusinessEntities.Audit myAudit in myAuditCollection)
                {
                    AuditManager.Save(myAudit);
                }
            }
        }
        #endregion
    }
}

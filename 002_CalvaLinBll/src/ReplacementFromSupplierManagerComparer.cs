/*
 * Holds the sort logic for ReplacementFromSupplierManager.GetList. The nested comparer splits a
 * sort expression into a column name and a trailing " desc" flag, then orders records by remarks
 * text ignoring case, negating the result for descending order.
 */
using System;
using System.Collections.Generic;

using CalvaLin.BusinessEntities;

namespace CalvaLin.Bll
{
	public static partial class ReplacementFromSupplierManager
	{
		private class ReplacementFromSupplierComparer : IComparer<ReplacementFromSupplier>
		{
			private string _sortColumn;
			private Boolean _reverse;

			public ReplacementFromSupplierComparer(string sortExpression)
			{
				if (string.IsNullOrEmpty(sortExpression))
				{
					sortExpression = "field_name desc";
				}
				// For example, "Field DESC" ends with " desc" ignoring case, so _reverse is true
				// and the last five characters are cut, leaving "Field".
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

			public int Compare(ReplacementFromSupplier x, ReplacementFromSupplier y)
			{
				int compareresult = 0;
				// Column names are matched in upper case; any name other than FIELD leaves
				// compareresult at 0, so every pair of records compares equal.
				switch (_sortColumn.ToUpperInvariant())
				{
					case "FIELD":
						compareresult = string.Compare(x.mRemarks, y.mRemarks, StringComparison.OrdinalIgnoreCase);
						break;
				}

                int retval = 1;
				if (_reverse)
					retval = -1;

				return compareresult * retval;
			}
		}

	}
}

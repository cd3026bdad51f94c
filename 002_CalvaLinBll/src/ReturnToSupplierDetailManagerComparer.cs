/*
 * Provides the comparer that ReturnToSupplierDetailManager.GetList uses to order detail records
 * from a sort expression. The constructor detects a trailing " desc", ignoring case, stores it as
 * _reverse and keeps the rest as the column name.
 */
using System;
using System.Collections.Generic;

using CalvaLin.BusinessEntities;

namespace CalvaLin.Bll
{
	public static partial class ReturnToSupplierDetailManager
	{
		private class ReturnToSupplierDetailComparer : IComparer<ReturnToSupplierDetail>
		{
			private string _sortColumn;
			private Boolean _reverse;

			public ReturnToSupplierDetailComparer(string sortExpression)
			{
				if (string.IsNullOrEmpty(sortExpression))
				{
					sortExpression = "field_name desc";
				}
				_reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                // Cutting five characters removes " desc", so "Name DESC" becomes "Name".
                _sortColumn = _reverse ? sortExpression.Substring(0, sortExpression.Length - 5) : sortExpression;
            }

			public int Compare(ReturnToSupplierDetail x, ReturnToSupplierDetail y)
			{
				int compareresult = 0;
				switch (_sortColumn.ToLowerInvariant())
				{
				}
				// A descending sort negates the comparison result.
				return compareresult * (_reverse ? -1 : 1);
			}
		}

	}
}

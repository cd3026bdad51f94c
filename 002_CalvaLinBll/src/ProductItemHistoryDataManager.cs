/*
 * Hands the given criteria to the data layer's goods-in-transit list query and returns that
 * collection as is.
 */
using CalvaLin.BusinessEntities;
using CalvaLin.BusinessEntities.Collection;
using CalvaLin.Dal;

namespace CalvaLin.Bll
{
	public static class ProductItemHistoryDataManager
	{
		public static ProductItemHistoryDataCollection GetListInventoryBook(
			ProductItemHistoryDataCriteria criteria)
		{
			return ProductItemHistoryDataDB.GetListGoodsIntransit(criteria);
		}
	}
}

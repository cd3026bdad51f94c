/*
 * Returns a DataTable of purchase-schedule inventory for a start and end date, taken unchanged
 * from PurchaseScheduleDB.
 */
using System;
using System.ComponentModel;
using System.Data;
using CalvaLin.Dal;
using CalvaLin.BusinessEntities;

namespace CalvaLin.Bll
{
    [DataObject]
    public class PurchaseScheduleManager
    {
        public static DataTable GetList(DateTime startDate, DateTime endDate)
        {
            return PurchaseScheduleDB.GetPurchaseScheduleInventory(startDate, endDate);
        }
    }


}

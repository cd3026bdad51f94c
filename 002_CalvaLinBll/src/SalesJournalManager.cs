/*
 * Passes date-range requests for sales journal data straight to SalesJournalDB, returning typed
 * SalesJournal rows or a DataTable; whether the end date is inclusive is up to the database layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaLin.Bll;
using CalvaLin.Dal;
using CalvaLin.BusinessEntities;
using System.Data;
using System.ComponentModel;

namespace CalvaLin.Bll
{
    [DataObject]
    public static class SalesJournalManager
    {
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static List<SalesJournal> GetList(DateTime startDate, DateTime endDate)
        {
            return SalesJournalDB.GetList(startDate, endDate);
        }

        public static DataTable GetSalesJournalData(DateTime startDate, DateTime endDate)
        {
            return SalesJournalDB.GetSalesJournalData(startDate, endDate);
        }
    }
}

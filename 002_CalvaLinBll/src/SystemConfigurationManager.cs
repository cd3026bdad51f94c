/*
 * Business-layer access to system configuration records, wrapping SystemConfigurationDB for
 * listing, counting, fetching, saving and deleting, with an audit row written for each change.
 * Every GetList overload ends in the four-argument one, which loads all rows matching the criteria
 * from the database and then sorts and pages them in memory. Save validates first. For an existing
 * row it records audit differences against the stored row, then writes the row, and for a new row
 * it records an insert audit using the returned identity. Delete writes its audit only when the
 * database reports success.
 */
namespace CalvaLin.Bll
{
    #region Namespaces
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;
    using CalvaLin.BusinessEntities;
    using CalvaLin.Dal;
    using CalvaLin.Validation;
    using System.Transactions;
    using System.Data;
    #endregion

    /// <summary>
    /// systemconfiguration manager
    /// </summary>
    [DataObject]
    public static class SystemConfigurationManager
    {
        #region Methods
        
        /// <summary>
        /// all systemconfiguration
        /// </summary>
        /// <returns>SystemConfigurationCollection</returns>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public static SystemConfigurationCollection GetList()
        {
            // An empty criteria object combined with an empty sort and -1 paging values returns
            // every row in database order.
            SystemConfigurationCriteria systemconfigurationCriteria = new SystemConfigurationCriteria();
            return GetList(systemconfigurationCriteria, string.Empty, -1, -1);
        }

        /// <summary>
        /// all systemconfiguration
        /// </summary>
        /// <returns>SystemConfigurationCollection</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SystemConfigurationCollection GetList(string sortExpression)
        {
            SystemConfigurationCriteria systemconfigurationCriteria = new SystemConfigurationCriteria();
            // Paging stays off (-1), so the whole list comes back sorted by the given expression.
            return GetList(systemconfigurationCriteria, sortExpression, -1, -1);
        }

        /// <summary>
        /// all systemconfiguration
        /// </summary>
        /// <returns>SystemConfigurationCollection</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SystemConfigurationCollection GetList(int startRowIndex, int maximumRows)
        {
            SystemConfigurationCriteria systemconfigurationCriteria = new SystemConfigurationCriteria();
            // No sort is applied here, so the page is cut from whatever order the database
            // returned.
            return GetList(systemconfigurationCriteria, string.Empty, startRowIndex, maximumRows);
        }

        /// <summary>
        /// systemconfiguration filtered by the specified criteria object
        /// </summary>
        /// <param name="systemconfigurationCriteria">selected criteria</param>
        /// <returns>SystemConfigurationCollection</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SystemConfigurationCollection GetList(SystemConfigurationCriteria systemconfigurationCriteria)
        {
            return GetList(systemconfigurationCriteria, string.Empty, -1, -1);
        }
        
        /// <summary>
        /// systemconfiguration filtered by the specified criteria object
        /// </summary>
        /// <param name="systemconfigurationCriteria">selected criteria</param>
        /// <returns>SystemConfigurationCollection</returns>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SystemConfigurationCollection GetList(SystemConfigurationCriteria systemconfigurationCriteria, string sortExpression, int startRowIndex, int maximumRows)
        {
            // The full matching set is loaded before any sorting or paging, so both run over every
            // row in memory.
            SystemConfigurationCollection myCollection = SystemConfigurationDB.GetList(systemconfigurationCriteria);

            // A null or empty expression skips sorting entirely, so the comparer's own default
            // expression is never reached from this path.
            if (!string.IsNullOrEmpty(sortExpression))
            {
                myCollection.Sort(new SystemConfigurationComparer(sortExpression));
            }

            // Both bounds must be set to page. For example, start 20 and max 10 over 45 rows gives
            // rows 20 to 29, over 25 rows gives 20 to 24, and over 15 rows gives an empty
            // collection. A max of 0 or a start of -1 returns the whole list.
            if (startRowIndex >= 0 && maximumRows > 0)
            {
                // Paging builds a new collection from the slice, while the unpaged path returns
                // the loaded collection itself.
                return new SystemConfigurationCollection(myCollection.Skip(startRowIndex).Take(maximumRows).ToList());
            }
            return myCollection;
        }

        /// <summary>
        /// Helper function for the object datasource control
        /// </summary>
        /// <param name="systemconfigurationCriteria"></param>
        /// <returns></returns>
        public static int SelectCountForGetList(SystemConfigurationCriteria systemconfigurationCriteria)
        {
            // The count is taken in the database for the same criteria and ignores paging, giving
            // the total a paging control needs alongside one page of rows.
            return SystemConfigurationDB.SelectCountForGetList(systemconfigurationCriteria);
        }
        
        /// <summary>
        /// systemconfiguration by systemconfiguration identifier
        /// </summary>
        /// <param name="id">systemconfiguration identifier</param>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static SystemConfiguration GetItem(int id)
        {
            // The DB result is passed back unchanged, so what a missing id yields is decided by
            // SystemConfigurationDB.GetItem.
            SystemConfiguration item = SystemConfigurationDB.GetItem(id);

            return item;
        }

        /// <summary>
        /// Save systemconfiguration
        /// </summary>
        /// <param name="mySystemConfiguration">systemconfiguration object</param>
        /// <returns>Identity</returns>
        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public static int Save(SystemConfiguration mySystemConfiguration)
        {
            // Validation gates the whole save, so no audit or database write happens for an
            // invalid object.
            if (!mySystemConfiguration.Validate())
            {
                throw new InvalidSaveOperationException("Can't save an invalid systemconfiguration. Please make sure Validate() returns true before you call Save.");
            }
            // Suppress means the calls inside do not join any ambient transaction the caller has
            // open. The audit writes and the row write therefore commit independently of each
            // other and of the caller.
            using (TransactionScope myScope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                // A non-zero id marks an existing row. The update audit must run before the write,
                // because it reads the stored row to compare against, and after the write that row
                // would already hold the new values.
                if (mySystemConfiguration.mId != 0)
                    AuditUpdate(mySystemConfiguration);

                // The returned value is the row's identity: the new one for an insert, or
                // presumably the existing one for an update.
                int result = SystemConfigurationDB.Save(mySystemConfiguration);
                
                // This check still sees the id from before the write, because mId is only
                // overwritten below, so it correctly identifies a row that was just inserted.
                if (mySystemConfiguration.mId == 0)
                    AuditInsert(mySystemConfiguration, result);

                // Written back so the caller's object is treated as existing on the next Save.
                mySystemConfiguration.mId = result;

                myScope.Complete();
                return result;
            }
        }

        /// <summary>
        /// delete systemconfiguration based on a specified systemconfiguration identifier
        /// </summary>
        /// <param name="mySystemConfiguration">systemconfiguration object</param>        
        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public static int Delete(SystemConfiguration mySystemConfiguration)
        {
            // Only the id is sent to the database. The audit row is written only when the delete
            // reports success.
            if (SystemConfigurationDB.Delete(mySystemConfiguration.mId) == true)
            {
                AuditDelete(mySystemConfiguration);
                // Returns the deleted id on success and 0 otherwise, so 0 is the failure signal.
                return mySystemConfiguration.mId;
            }
            return 0;
        }

        /// <summary>
        /// Save Audit insert
        /// </summary>
        /// <param name="mySystemConfiguration"></param>
        private static void AuditInsert(SystemConfiguration mySystemConfiguration, int id)
        {
            Audit audit = new Audit();
            audit.mUserId = mySystemConfiguration.mUserId;
            audit.mTableId = (short)CalvaLin.Audit.enumAuditableTable.SystemConfiguration;
            // The row id comes from the parameter because the entity's mId is still 0 when this is
            // called.
            audit.mRowId = id;
            audit.mActionId = (byte)CalvaLin.Audit.enumAuditAction.Insert;

            // Goes straight to AuditDB, whereas AuditUpdate routes its rows through AuditManager.
            AuditDB.Save(audit);
        }

        /// <summary>
        /// Save Audit delete
        /// </summary>
        /// <param name="mySystemConfiguration"></param>
        private static void AuditDelete(SystemConfiguration mySystemConfiguration)
        {
            Audit audit = new Audit();
            audit.mUserId = mySystemConfiguration.mUserId;
            audit.mTableId = (short)CalvaLin.Audit.enumAuditableTable.SystemConfiguration;
            audit.mRowId = mySystemConfiguration.mId;
            audit.mActionId = (byte)CalvaLin.Audit.enumAuditAction.Delete;

            AuditDB.Save(audit);
        }

        /// <summary>
        /// Save Audit update
        /// </summary>
        /// <param name="mySystemConfiguration"></param>
        private static void AuditUpdate(SystemConfiguration mySystemConfiguration)
        {
            // Reads the currently stored version, which is why Save calls this before writing the
            // new values.
            SystemConfiguration oldSystemConfiguration = GetItem(mySystemConfiguration.mId);

            // The argument order is the new object first and the stored object second.
            AuditCollection collection = CalvaLin.Audit.SystemConfigurationAudit.Audit(mySystemConfiguration, oldSystemConfiguration);

            // A null collection means there is nothing to record.
            if (collection != null)
            {
                foreach (Audit item in collection)
                {
                    AuditManager.Save(item);
                }
            }
        }

        /// <summary>
        /// A custom comparer used to sort systemconfiguration
        /// </summary>
        private class SystemConfigurationComparer : IComparer<SystemConfiguration>
        {
            /// <summary>
            /// Holds the sort expression with any trailing " desc" removed.
            /// </summary>
            private string _sortColumn;
            /// <summary>
            /// True when the expression ends in " desc", in any letter case.
            /// </summary>
            private bool _reverse;

            public SystemConfigurationComparer(string sortExpression)
            {
                if (string.IsNullOrEmpty(sortExpression))
                {
                    // Fallback for callers that pass no expression.
                    sortExpression = "field_name desc";
                }
				// Trace for "Name desc": the upper-cased text "NAME DESC" ends with " desc" under
				// the case-insensitive compare, so _reverse is true. "Name" alone gives false.
				_reverse = sortExpression.ToUpperInvariant().EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
                

                if (_reverse)
                {
                    // 5 is the length of " desc", so "Name desc" becomes "Name". Any other
                    // expression is kept whole as the column.
                    _sortColumn = sortExpression.Substring(0, sortExpression.Length - 5);
                }
                else
                {
                    _sortColumn = sortExpression;
                }
            }

            public int Compare(SystemConfiguration x, SystemConfiguration y)
            {
                int result = 0;
				string sortColumnLower = _sortColumn.ToLowerInvariant();
                
				// The result's sign is flipped when sorting descending.
				return result * (_reverse ? -1 : 1);
            }
        }
        #endregion
    }
}

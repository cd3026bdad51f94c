/*
 * Reads and writes replacement-from-supplier records through stored procedures, using one
 * short-lived command per call. Each public method gets a command from
 * AppConfiguration.CreateCommand, sets the procedure name and parameters, opens the command's
 * connection, runs it, and closes the connection before the using block disposes the command. Rows
 * from the single-item and search procedures become entities through the private FillDataRecord,
 * so both reads need the same column set. GetList and SelectCountForGetList call the same search
 * procedure with the same optional date range, and the count variant reads an output parameter
 * instead of rows. Save checks the entity first and treats zero affected rows as a concurrency
 * conflict.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
    public class ReplacementFromSupplierDB
    {
        #region ReplacementFromSupplier Single Item
        /// <summary>
        /// Returns the entity for the given id, or null when the procedure yields no row. Only the
        /// first row is mapped, so any further rows are ignored.
        /// </summary>
        public static ReplacementFromSupplier GetItem(int replacementfromsupplierId)
        {
            ReplacementFromSupplier myReplacementFromSupplier = null;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spReplacementFromSupplierSelectSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", replacementfromsupplierId);
                // ExecuteReader needs an open connection. The connection is closed again once the
                // reader is finished.
                myCommand.Connection.Open();
                using (IDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.Read())
                    {
                        myReplacementFromSupplier = FillDataRecord(myDataReader);
                    }
                    myDataReader.Close();
                }
                myCommand.Connection.Close();
            }
            return myReplacementFromSupplier;
        }
        #endregion

        #region ReplacementFromSupplier Collection
        /// <summary>
        /// Runs the search procedure and maps every returned row. When nothing matches, the
        /// collection created at the start is returned, so callers get an empty collection and
        /// never null.
        /// </summary>
        public static ReplacementFromSupplierCollection GetList(ReplacementFromSupplierCriteria replacementfromsupplierCriteria)
        {
            ReplacementFromSupplierCollection myReplacementFromSuppliers = new ReplacementFromSupplierCollection();
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spReplacementFromSupplierSearchList";
                // A DateTime.MinValue date counts as unset, and its parameter is left off the call
                // entirely. For example, criteria with only mEndDate set send just @end_date.
                if (replacementfromsupplierCriteria.mStartDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", replacementfromsupplierCriteria.mStartDate);
                if (replacementfromsupplierCriteria.mEndDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", replacementfromsupplierCriteria.mEndDate);
                myCommand.Connection.Open();
                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        myReplacementFromSuppliers = new ReplacementFromSupplierCollection();
                        while (myDataReader.Read())
                        {
                            myReplacementFromSuppliers.Add(FillDataRecord(myDataReader));
                        }
                        myDataReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }
            return myReplacementFromSuppliers;
        }
        #endregion

        #region Select Count for GetList
        public static int SelectCountForGetList(ReplacementFromSupplierCriteria replacementfromsupplierCriteria)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spReplacementFromSupplierSearchList";
                DbParameter myParameter = myCommand.CreateParameter();
                myParameter.DbType = DbType.Int32;
                // The parameter is InputOutput with a starting value of 0, so it is sent in and
                // the procedure's value can be read back after execution.
                myParameter.Direction = ParameterDirection.InputOutput;
                myParameter.ParameterName = "@record_count";
                myParameter.Value = 0;
                myCommand.Parameters.Add(myParameter);
                if (replacementfromsupplierCriteria.mStartDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@start_date", replacementfromsupplierCriteria.mStartDate);
                if (replacementfromsupplierCriteria.mEndDate != DateTime.MinValue)
                    Helpers.CreateParameter(myCommand, DbType.DateTime, "@end_date", replacementfromsupplierCriteria.mEndDate);

                myCommand.Connection.Open();
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
                // The value is read after ExecuteNonQuery has completed. The unboxing cast to int
                // throws if the procedure leaves the parameter null or sets a value that is not
                // Int32.
                return (int)myCommand.Parameters["@record_count"].Value;
            }
        }
        #endregion

        #region Save Method
        /// <summary>
        /// Inserts or updates through one procedure and returns the id obtained from
        /// Helpers.GetBusinessBaseId after execution. If Validate returns false,
        /// InvalidSaveOperationException is thrown before any database work.
        /// </summary>
        public static int Save(ReplacementFromSupplier myReplacementFromSupplier)
        {
            if (!myReplacementFromSupplier.Validate())
            {
                throw new InvalidSaveOperationException("Can't save a replacementfromsupplier in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }
            int identityValue = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spReplacementFromSupplierInsertUpdateSingleItem";
                Helpers.CreateParameter(myCommand, DbType.DateTime, "@date", myReplacementFromSupplier.mDate);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@return_to_supplier_id", myReplacementFromSupplier.mReturnToSupplierId);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@prepared_by_id", myReplacementFromSupplier.mPreparedById);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@checked_by_id", myReplacementFromSupplier.mCheckedById);
                Helpers.CreateParameter(myCommand, DbType.Int32, "@approved_by_id", myReplacementFromSupplier.mApprovedById);
                Helpers.CreateParameter(myCommand, DbType.String, "@remarks", myReplacementFromSupplier.mRemarks);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@post", myReplacementFromSupplier.mPost);

                // This runs after the entity's own fields are added, so whatever this helper adds
                // is on the command before it executes.
                Helpers.SetSaveParameters(myCommand, myReplacementFromSupplier);
                myCommand.Connection.Open();
                int result = myCommand.ExecuteNonQuery();
                // Zero affected rows is taken to mean the row changed since it was loaded. The
                // connection is closed before throwing DBConcurrencyException so the throw does
                // not leave it open.
                if (result == 0)
                {
                    myCommand.Connection.Close();
                    throw new DBConcurrencyException("Can't update replacementfromsupplier as it has been updated by someone else");
                }
                else
                {
                    identityValue = Helpers.GetBusinessBaseId(myCommand);
                }
                myCommand.Connection.Close();
            }
            return identityValue;
        }
        #endregion

        #region Delete


        /// <summary>
        /// Returns true when the delete procedure reports at least one affected row, and false when
        /// none was affected.
        /// </summary>
        public static bool Delete(int id)
        {
            int result = 0;
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spReplacementFromSupplierDeleteSingleItem";
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);
                myCommand.Connection.Open();
                result = myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
            }
            return result > 0;
        }
        #endregion
        #region Fill Business Entity
        /// <summary>
        /// Maps the current reader row by column name. GetInt32, GetString, GetDateTime and
        /// GetBoolean throw on NULL, so every column read here must be non-null. Number, disable,
        /// supplier_id, the *_name columns and return_to_supplier_no are filled from the row but
        /// are not among the parameters Save adds directly.
        /// </summary>
        private static ReplacementFromSupplier FillDataRecord(IDataRecord myDataRecord)
        {
            ReplacementFromSupplier myReplacementFromSupplier = new ReplacementFromSupplier();
            myReplacementFromSupplier.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myReplacementFromSupplier.mDate = myDataRecord.GetDateTime(myDataRecord.GetOrdinal("date"));
            myReplacementFromSupplier.mReturnToSupplierId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("return_to_supplier_id"));
            myReplacementFromSupplier.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            myReplacementFromSupplier.mRemarks = myDataRecord.GetString(myDataRecord.GetOrdinal("remarks"));
            myReplacementFromSupplier.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            myReplacementFromSupplier.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            myReplacementFromSupplier.mSupplierId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("supplier_id"));
            myReplacementFromSupplier.mSupplierName = myDataRecord.GetString(myDataRecord.GetOrdinal("supplier_name"));
            myReplacementFromSupplier.mPreparedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("prepared_by_id"));
            myReplacementFromSupplier.mPreparedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("prepared_by_name"));
            myReplacementFromSupplier.mCheckedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("checked_by_id"));
            myReplacementFromSupplier.mCheckedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("checked_by_name"));
            myReplacementFromSupplier.mApprovedById = myDataRecord.GetInt32(myDataRecord.GetOrdinal("approved_by_id"));
            myReplacementFromSupplier.mApprovedByName = myDataRecord.GetString(myDataRecord.GetOrdinal("approved_by_name"));
            myReplacementFromSupplier.mReturnToSupplierNo = myDataRecord.GetString(myDataRecord.GetOrdinal("return_to_supplier_no"));
            return myReplacementFromSupplier;
        }
        #endregion
    }
}

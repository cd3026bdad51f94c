/*
 * Persists work center records through stored procedures, using the same shape for each operation:
 * a fresh command from AppConfiguration.CreateCommand, parameters added through Helpers, and a
 * connection opened just for the call. FillDataRecord turns rows into WorkCenter objects.
 * SelectCountForGetList reuses the search procedure with GetList's filters, and Save reaches the
 * database only once Validate() passes.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using CalvaLin.BusinessEntities;
using CalvaLin.BusinessEntities.SearchCriteria;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
    public class WorkCenterDB
    {
        #region Constructors
        #endregion

        #region Methods

        /// <summary>
        /// Looks up by id. The result stays null when no row comes back, and any rows after the
        /// first are ignored.
        /// </summary>
        public static WorkCenter GetItem(int workcenterId)
        {
            WorkCenter workcenter = null;
            using (DbCommand cmdWorkCenter = AppConfiguration.CreateCommand())
            {
                cmdWorkCenter.CommandType = CommandType.StoredProcedure;
                cmdWorkCenter.CommandText = "syBa_spWorkCenterSelectSingleItem";

                Helpers.CreateParameter(cmdWorkCenter, DbType.Int32, "@id", workcenterId);

                // The command's connection is opened here and closed again before returning, so
                // callers never hold it.
                cmdWorkCenter.Connection.Open();

                using (DbDataReader rdr = cmdWorkCenter.ExecuteReader())
                {
                    if (rdr.Read())
                    {
                        workcenter = WorkCenterDB.FillDataRecord(rdr);
                    }
                    rdr.Close();
                }

                cmdWorkCenter.Connection.Close();
            }

            return workcenter;
        }

        /// <summary>
        /// Code and name are sent only when non-empty; the id is always sent.
        /// Returns an empty collection, never null, when there are no rows.
        /// </summary>
        public static WorkCenterCollection GetList(WorkCenterCriteria workcenterCriteria)
        {
            // Created before the query so that a search with no matches still returns this empty
            // instance.
            WorkCenterCollection workcenterCollection = new WorkCenterCollection();
            using (DbCommand cmdWorkCenter = AppConfiguration.CreateCommand())
            {
                cmdWorkCenter.CommandType = CommandType.StoredProcedure;
                cmdWorkCenter.CommandText = "syBa_spWorkCenterSearchList";

                if (!string.IsNullOrEmpty(workcenterCriteria.mCode))
                Helpers.CreateParameter(cmdWorkCenter, DbType.String, "@code", workcenterCriteria.mCode);
                if (!string.IsNullOrEmpty(workcenterCriteria.mName))
                Helpers.CreateParameter(cmdWorkCenter, DbType.String, "@name", workcenterCriteria.mName);
                Helpers.CreateParameter(cmdWorkCenter, DbType.Int32, "@id", workcenterCriteria.mId);

                cmdWorkCenter.Connection.Open();

                using (DbDataReader rdr = cmdWorkCenter.ExecuteReader())
                {
                    if (rdr.HasRows)
                    {
                        workcenterCollection = new WorkCenterCollection();

                        while (rdr.Read())
                        {
                            workcenterCollection.Add(WorkCenterDB.FillDataRecord(rdr));
                        }
                        rdr.Close();
                    }
                }

                cmdWorkCenter.Connection.Close();
            }

            return workcenterCollection;
        }


        public static Int32 SelectCountForGetList(WorkCenterCriteria workcenterCriteria)
        {
            using (DbCommand cmdWorkCenter = AppConfiguration.CreateCommand())
            {
                cmdWorkCenter.CommandType = CommandType.StoredProcedure;
                cmdWorkCenter.CommandText = "syBa_spWorkCenterSearchList";

                DbParameter param = cmdWorkCenter.CreateParameter();
                param.DbType = DbType.Int32;
                // InputOutput with a starting value of 0 lets the procedure send the total back
                // through this parameter.
                param.Direction = ParameterDirection.InputOutput;
                param.ParameterName = "@record_count";
                param.Value = 0;
                cmdWorkCenter.Parameters.Add(param);

                // For example, an empty mCode with mName "Press" and mId 0 sends @record_count,
                // @name and @id = 0, and no @code.
                if (!string.IsNullOrEmpty(workcenterCriteria.mCode))
                Helpers.CreateParameter(cmdWorkCenter, DbType.String, "@code", workcenterCriteria.mCode);
                if (!string.IsNullOrEmpty(workcenterCriteria.mName))
                Helpers.CreateParameter(cmdWorkCenter, DbType.String, "@name", workcenterCriteria.mName);
                Helpers.CreateParameter(cmdWorkCenter, DbType.Int32, "@id", workcenterCriteria.mId);

                cmdWorkCenter.Connection.Open();
                cmdWorkCenter.ExecuteNonQuery();
                cmdWorkCenter.Connection.Close();

                // The output is available only once execution has finished; the cast assumes the
                // procedure set an int.
                return (int)cmdWorkCenter.Parameters["@record_count"].Value;
            }

        }

        /// <summary>
        /// Inserts or updates one work center and returns the id read from the command after the
        /// call.
        /// </summary>
        public static int Save(WorkCenter myWorkCenter)
        {
            // Checked first, so an invalid entity throws InvalidSaveOperationException before any
            // command is built.
            if (!myWorkCenter.Validate())
            {
                throw new InvalidSaveOperationException("Can't save a workcenter in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }

            int id = 0;
            using (DbCommand cmdWorkCenter = AppConfiguration.CreateCommand())
            {
                cmdWorkCenter.CommandType = CommandType.StoredProcedure;
                cmdWorkCenter.CommandText = "syBa_spWorkCenterInsertUpdateSingleItem";

                Helpers.CreateParameter(cmdWorkCenter, DbType.String , "@code", myWorkCenter.mCode);
                Helpers.CreateParameter(cmdWorkCenter, DbType.String , "@name", myWorkCenter.mName);
                // Only code, name and post come from fields here; disable is read in
                // FillDataRecord but not sent by these lines.
                Helpers.CreateParameter(cmdWorkCenter, DbType.Boolean, "@post", myWorkCenter.mPost);

                // Called with the entity before the connection opens, so anything it adds is part
                // of the single execution.
                Helpers.SetSaveParameters(cmdWorkCenter, myWorkCenter);

                cmdWorkCenter.Connection.Open();

                int rowsAffected = cmdWorkCenter.ExecuteNonQuery();

                // No affected rows is treated as a concurrency conflict: the connection is closed
                // first, then DBConcurrencyException is raised. A -1 count from a procedure that
                // suppresses row counts skips this.
                if (rowsAffected == 0)
                {
                    cmdWorkCenter.Connection.Close();
                    throw new DBConcurrencyException("Can't update workcenter as it has been updated by someone else");
                }

                id = Helpers.GetBusinessBaseId(cmdWorkCenter);
                 
                cmdWorkCenter.Connection.Close();
            }

            return id;
        }

        /// <summary>
        /// Returns whether the delete procedure reported a positive count of affected rows, so 0
        /// rows gives false.
        /// </summary>
        public static bool Delete(int id)
        {
            int rowsAffected = 0;
            using (DbCommand cmdWorkCenter = AppConfiguration.CreateCommand())
            {
                cmdWorkCenter.CommandType = CommandType.StoredProcedure;
                cmdWorkCenter.CommandText = "syBa_spWorkCenterDeleteSingleItem";
                Helpers.CreateParameter(cmdWorkCenter, DbType.Int32, "@id", id);
                cmdWorkCenter.Connection.Open();

                rowsAffected = cmdWorkCenter.ExecuteNonQuery();

                cmdWorkCenter.Connection.Close();
            }

            return rowsAffected > 0;
        }

        /// <summary>
        /// Builds a WorkCenter from the reader's current row, looking columns up by name. An absent
        /// column throws from GetOrdinal, and a NULL in id, code, name, post or disable throws from
        /// the typed getter.
        /// </summary>
        private static WorkCenter FillDataRecord(IDataRecord myDataRecord)
        {
            WorkCenter workcenter = new WorkCenter();
            workcenter.mId   = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            workcenter.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            workcenter.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            workcenter.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            workcenter.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            return workcenter;
        }

        #endregion
    }
}

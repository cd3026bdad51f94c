/*
 * Reads, searches, counts, saves and deletes Incoterms rows through stored procedures, mapping
 * each row to an Incoterms entity with code, name, post and disable values. GetList and
 * SelectCountForGetList run the same search procedure with identical filter rules: code and name
 * are sent only when non-empty, the id is always sent, and the count variant adds an in-out record
 * count parameter. Save validates the entity first and treats zero affected rows as a concurrency
 * conflict. Each method opens the command's connection itself and closes it after execution.
 */
using System;
using System.Text;

using CalvaLin.Validation;
using CalvaLin.BusinessEntities;
using System.Data.Common;
using System.Data;

namespace CalvaLin.Dal
{
    public class IncotermsDB
    {
        /// <summary>
        /// Returns Incoterms Entity
        /// </summary>
        /// <param name="incotermsId">Incoterms Id</param>
        public static Incoterms GetItem(int incotermsId)
        {
            // Remains null when the procedure returns no row for the id.
            Incoterms myIncoterms = null;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spIncotermsSelectSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", incotermsId);

                myCommand.Connection.Open();
                using (DbDataReader myReader = myCommand.ExecuteReader())
                {
                    // Only the first row is mapped.
                    if (myReader.Read())
                    {
                        myIncoterms = FillDataRecord(myReader);
                    }
                    myReader.Close();
                }
                myCommand.Connection.Close();
            }
            return myIncoterms;
        }

        public static IncotermsCollection GetList(IncotermsCriteria incotermsCriteria)
        {
            // With no matching rows this initial empty collection is returned, so callers never
            // receive null.
            IncotermsCollection myCollection = new IncotermsCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spIncotermsSearchList";

                // A null or empty code or name is treated as no filter and its parameter is left
                // out; for example, mCode "" with mName set sends only @name and @id.
                if (!string.IsNullOrEmpty(incotermsCriteria.mCode))
                    Helpers.CreateParameter(myCommand, DbType.String, "@code", incotermsCriteria.mCode);
                if (!string.IsNullOrEmpty(incotermsCriteria.mName))
                    Helpers.CreateParameter(myCommand, DbType.String, "@name", incotermsCriteria.mName);
                // Sent every time, so a criteria id left at 0 reaches the procedure as 0.
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", incotermsCriteria.mId);

                myCommand.Connection.Open();
                using (DbDataReader myReader = myCommand.ExecuteReader())
                {
                    if (myReader.HasRows)
                    {
                        myCollection = new IncotermsCollection();
                        while (myReader.Read())
                        {
                            myCollection.Add(FillDataRecord(myReader));
                        }
                        myReader.Close();
                    }
                }
                myCommand.Connection.Close();
            }
            return myCollection;
        }

        public static int SelectCountForGetList(IncotermsCriteria incotermsCriteria)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spIncotermsSearchList";

                // The total comes back in this in-out parameter, seeded with 0. The filters below
                // must stay in step with GetList so the count matches the list.
                DbParameter myParam = myCommand.CreateParameter();
                myParam.DbType = DbType.Int32;
                myParam.Direction = System.Data.ParameterDirection.InputOutput;
                myParam.ParameterName = "@record_count";
                myParam.Value = 0;
                myCommand.Parameters.Add(myParam);

                if (!string.IsNullOrEmpty(incotermsCriteria.mCode))
                    Helpers.CreateParameter(myCommand, DbType.String, "@code", incotermsCriteria.mCode);
                if (!string.IsNullOrEmpty(incotermsCriteria.mName))
                    Helpers.CreateParameter(myCommand, DbType.String, "@name", incotermsCriteria.mName);
                 Helpers.CreateParameter(myCommand, DbType.Int32, "@id", incotermsCriteria.mId);

                myCommand.Connection.Open();

                // Result rows, if any, are discarded; only the output parameter is used.
                myCommand.ExecuteNonQuery();

                myCommand.Connection.Close();
                // The output value stays readable on the command after the connection closes; the
                // cast expects an integer.
                return (int)myCommand.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Saves a Incoterms to the data source.
        /// Make sure IsValid() returns true before you call Save(), 
        /// otherwise an InvalidSaveOperation exception will be thrown.
        /// </summary>
        public static int Save(Incoterms myIncoterms)
        {
            // A false result from Validate() throws before a command is built, so nothing is sent
            // for an invalid entity.
            if (!myIncoterms.Validate())
            {
                throw new InvalidSaveOperationException("Can't save a meter in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }

            int retValue = 0;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spIncotermsInsertUpdateSingleItem";

                // Fields go in as typed parameters first, then the entity is passed to
                // Helpers.SetSaveParameters, which works on the same command.
                Helpers.CreateParameter(myCommand, DbType.String, "@code", myIncoterms.mCode);
                Helpers.CreateParameter(myCommand, DbType.String, "@name", myIncoterms.mName);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@post", myIncoterms.mPost);

                Helpers.SetSaveParameters(myCommand, myIncoterms);

                myCommand.Connection.Open();

                int rowCount = myCommand.ExecuteNonQuery();
                if (rowCount == 0)
                {
                    // The connection is closed here because the throw skips the Close at the end
                    // of the block.
                    myCommand.Connection.Close();
                    throw new System.Data.DBConcurrencyException("Can't update meter as it has been updated by someone else");
                }

                // The id read back from the command after execution is what Save returns.
                retValue = Helpers.GetBusinessBaseId(myCommand);

                myCommand.Connection.Close();
            }
            return retValue;
        }

        /// <summary>
        /// Deletes a Incoterms in the data source, based on its key(id)
        /// </summary>
        /// <param name="id">Incoterms Id</param>
        public static bool Delete(int id)
        {
            int rowCount = 0;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = System.Data.CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spIncotermsDeleteSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);

                myCommand.Connection.Open();

                rowCount = myCommand.ExecuteNonQuery();

                myCommand.Connection.Close();
            }
            // True if at least one row was deleted; an unknown id gives false without an
            // exception.
            return (rowCount > 0);
        }

        /// <summary>
        /// Creats a object of type Incoterms, populates its attributes 
        /// using the IDataRecord object and returns it
        /// </summary>
        /// <param name="myDataRecord">IDataRecord object</param>
        /// <returns>Incoterms</returns>
        private static Incoterms FillDataRecord(IDataRecord myDataRecord)
        {
            Incoterms myIncoterms = new Incoterms();

            // Columns are located by name, so result-set order is irrelevant, but each column must
            // exist and be non-null, since the typed getters do not convert database nulls.
            myIncoterms.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myIncoterms.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            myIncoterms.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            myIncoterms.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));
            myIncoterms.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));

            return myIncoterms;
        }
    }
}

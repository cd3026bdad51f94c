/*
 * Maps PurchaseCharges entities to stored procedures, keeping no state between calls. Each static
 * method gets a command from AppConfiguration.CreateCommand, adds parameters through Helpers, and
 * opens the command's connection. It then executes the command and closes the connection before
 * returning. Read paths turn each result row into a new entity through FillDataRecord, which looks
 * up columns by name. GetList and SelectCountForGetList call the same search procedure with the
 * same filters; only the count call adds an in-out @record_count parameter. Save rejects an entity
 * whose Validate returns false and treats zero affected rows as a concurrency conflict.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;

using CalvaLin.BusinessEntities;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
    public class PurchaseChargesDB
    {
        #region GetItem()

        public static PurchaseCharges GetItem(int purchaseChargesId)
        {
            // Stays null when the procedure returns no row, so callers must check for null; only
            // the first row is read even if more come back.
            PurchaseCharges myPurchaseCharges = null;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseChargesSelectSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", purchaseChargesId);
                            
                // The connection is opened only after every parameter is in place and is closed
                // explicitly once the reader is finished.
                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.Read())
                    {
                        myPurchaseCharges = FillDataRecord(myDataReader);
                    }

                    myDataReader.Close();
                }

                myCommand.Connection.Close();
            }

            return myPurchaseCharges;
        }

        #endregion

        #region GetList()

        /// <summary>
        /// Sends the same filters as SelectCountForGetList.
        /// </summary>
        public static PurchaseChargesCollection GetList(PurchaseChargesCriteria purchaseChargesCriteria)
        {
            // Starts as an empty collection, so a search with no matches returns an empty list
            // rather than null.
            PurchaseChargesCollection myPurchaseChargesCollection = new PurchaseChargesCollection();

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseChargesSearchList";
              
                // A null or empty code or name is left off the call entirely instead of being sent
                // as a value.
                if (!string.IsNullOrEmpty(purchaseChargesCriteria.mCode)) Helpers.CreateParameter(myCommand, DbType.String, "@code", purchaseChargesCriteria.mCode);
                if (!string.IsNullOrEmpty(purchaseChargesCriteria.mName)) Helpers.CreateParameter(myCommand, DbType.String, "@name", purchaseChargesCriteria.mName);
                // mId is added unconditionally, so an unset id still goes through, as 0.
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", purchaseChargesCriteria.mId);
                myCommand.Connection.Open();

                using (DbDataReader myDataReader = myCommand.ExecuteReader())
                {
                    if (myDataReader.HasRows)
                    {
                        myPurchaseChargesCollection = new PurchaseChargesCollection();

                        // Each row becomes one new entity via FillDataRecord, added in the order
                        // the procedure returns them.
                        while (myDataReader.Read())
                        {
                            myPurchaseChargesCollection.Add(FillDataRecord(myDataReader));
                        }

                        myDataReader.Close();
                    }
                }

                myCommand.Connection.Close();
            }

            return myPurchaseChargesCollection;
        }

        #endregion

        #region SelectCountForGetList()

        public static int SelectCountForGetList(PurchaseChargesCriteria purchaseChargesCriteria)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseChargesSearchList";

                // The count comes back through this in-out parameter, which is seeded with 0 so it
                // carries a value on the way in.
                DbParameter outParam = myCommand.CreateParameter();
                outParam.DbType = DbType.Int32;
                outParam.Direction = ParameterDirection.InputOutput;
                outParam.ParameterName = "@record_count";
                outParam.Value = 0;
                myCommand.Parameters.Add(outParam);

				if (!string.IsNullOrEmpty(purchaseChargesCriteria.mCode))
                Helpers.CreateParameter(myCommand, DbType.String, "@code", purchaseChargesCriteria.mCode);
				
				if (!string.IsNullOrEmpty(purchaseChargesCriteria.mName))
                Helpers.CreateParameter(myCommand, DbType.String, "@name", purchaseChargesCriteria.mName);
				
                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", purchaseChargesCriteria.mId);

                myCommand.Connection.Open();
                // ExecuteNonQuery runs the search without reading any rows; only the output
                // parameter is used afterwards.
                myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();

                // The output value is read after execution; the unboxing cast needs an Int32
                // there, so a DBNull value would throw InvalidCastException.
                return (int)myCommand.Parameters["@record_count"].Value;

            }
        }

        #endregion

        #region Save()

        public static int Save(PurchaseCharges myPurchaseCharges)
        {
            // Validation happens before any database work, so an invalid entity never opens a
            // connection.
            if (!myPurchaseCharges.Validate())
            {
                throw new InvalidSaveOperationException("Can\'t save a meter in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }

            int resultId = 0;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseChargesInsertUpdateSingleItem";
                                                                    
                Helpers.CreateParameter(myCommand, DbType.String, "@code", myPurchaseCharges.mCode);
                Helpers.CreateParameter(myCommand, DbType.String, "@name", myPurchaseCharges.mName);
                Helpers.CreateParameter(myCommand, DbType.Boolean, "@post", myPurchaseCharges.mPost);       

                // Helpers.SetSaveParameters adds its parameters from the same entity after the
                // three field-specific ones above.
                Helpers.SetSaveParameters(myCommand, myPurchaseCharges);

                myCommand.Connection.Open();
                // The try/finally closes the connection whether execution succeeds, finds zero
                // rows, or throws.
                try
                {
                int rowsAffected = myCommand.ExecuteNonQuery();

                // Zero affected rows is reported as DBConcurrencyException rather than passing as
                // a silent no-op.
                if (rowsAffected == 0)
                {
                    throw new DBConcurrencyException("Can't update meter as it has been updated by someone else");
                }

                // The id is taken from the command only after a successful execute, so it belongs
                // to this save.
                resultId = Helpers.GetBusinessBaseId(myCommand);
                }
                finally
                {
                myCommand.Connection.Close();
                }
            }

            return resultId;
        }

        #endregion

        #region Delete()

        public static bool Delete(int id)
        {
            int rowsAffected = 0;

            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.CommandText = "syBa_spPurchaseChargesDeleteSingleItem";

                Helpers.CreateParameter(myCommand, DbType.Int32, "@id", id);
                              
                myCommand.Connection.Open();
                rowsAffected = myCommand.ExecuteNonQuery();
                myCommand.Connection.Close();
            }

            // True when at least one row was removed; an id with no matching row gives false
            // rather than an exception.
            return (rowsAffected > 0);
        }

        #endregion

        #region FillDataRecord()

        private static PurchaseCharges FillDataRecord(IDataRecord myDataRecord)
        {       
            PurchaseCharges myPurchaseCharges = new PurchaseCharges();

            // Columns are found by name through GetOrdinal, so their order in the result set does
            // not matter. Each named column must be present and non-null, or the typed getter
            // throws.
            myPurchaseCharges.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));

            myPurchaseCharges.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("code"));
            myPurchaseCharges.mName = myDataRecord.GetString(myDataRecord.GetOrdinal("name"));
            myPurchaseCharges.mPost = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("post"));

            myPurchaseCharges.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));
            return myPurchaseCharges;
        }

        #endregion
    }
}

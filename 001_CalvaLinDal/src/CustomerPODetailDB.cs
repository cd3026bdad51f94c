/*
 * Maps customer PO detail rows between stored procedures and CustomerPODetail entities. Each
 * static method builds its own command, opens the connection, runs one procedure and closes it
 * again. Reads go through FillDataRecord, which copies one result row into a new entity: GetItem
 * keeps the first row for an id, and GetList collects every row that matches a criteria object.
 * SelectCountForGetList runs the same search procedure with the same filters plus an input-output
 * @record_count, so callers can get a total. Save validates the entity and then inserts or updates
 * through one procedure, and Delete removes a row by id.
 */
using System;
using System.Data;
using System.Data.Common;

using CalvaLin.Validation;
using CalvaLin.BusinessEntities;

namespace CalvaLin.Dal
{
    public class CustomerPODetailDB
    {
        #region Public In-Method

        /// <summary>
        /// Returns null when the procedure yields no row; if more than one row comes back, only the
        /// first is mapped.
        /// </summary>
        public static CustomerPODetail GetItem(int customerpodetailId)
        {
            CustomerPODetail myCustomerPODetail = null;

            //Initialize ADO.net object and execute SQL statement
            using (DbCommand myDbCommand = AppConfiguration.CreateCommand())
            {
                myDbCommand.CommandType = CommandType.StoredProcedure;
                myDbCommand.CommandText = "syBa_spCustomerPODetailSelectSingleItem";
                Helpers.CreateParameter(myDbCommand, DbType.Int32, "@id", customerpodetailId);

                // The command from AppConfiguration.CreateCommand already carries a connection,
                // which must be opened before ExecuteReader.
                myDbCommand.Connection.Open();
                using (DbDataReader myDbDataReader = myDbCommand.ExecuteReader())
                {
                    // A single Read call takes the first row only; later rows are left unread when
                    // the reader closes.
                    if (myDbDataReader.Read())
                    {
                        myCustomerPODetail = FillDataRecord(myDbDataReader);
                    }
                    myDbDataReader.Close();
                }
                myDbCommand.Connection.Close();
            }

            return myCustomerPODetail;
        }

        /// <summary>
        /// Never returns null: with no matching rows, the collection created up front is returned
        /// empty. The three criteria ids are passed unchanged, so the stored procedure decides how
        /// a zero or unset id filters.
        /// </summary>
        public static CustomerPODetailCollection GetList(CustomerPODetailCriteria customerpodetailCriteria)
        {
            CustomerPODetailCollection myCustomerPODetailCollection = new CustomerPODetailCollection();

            //Initialize ADO.net object and execute SQL statement
            using (DbCommand myDbCommand = AppConfiguration.CreateCommand())
            {
                myDbCommand.CommandType = CommandType.StoredProcedure;
                myDbCommand.CommandText = "syBa_spCustomerPODetailSearchList";

                Helpers.CreateParameter(myDbCommand, DbType.Int32, "@customer_po_id", customerpodetailCriteria.mCustomerPOId);
                Helpers.CreateParameter(myDbCommand, DbType.Int32, "@product_id", customerpodetailCriteria.mProductId);
                Helpers.CreateParameter(myDbCommand, DbType.Int32, "@id", customerpodetailCriteria.mId);

                myDbCommand.Connection.Open();
                using (DbDataReader myDbDataReader = myDbCommand.ExecuteReader())
                {
                    if (myDbDataReader.HasRows)
                    {
                        myCustomerPODetailCollection = new CustomerPODetailCollection();
                        // Rows are mapped in the order the procedure returns them, one entity per
                        // row.
                        while (myDbDataReader.Read())
                        {
                            myCustomerPODetailCollection.Add(FillDataRecord(myDbDataReader));
                        }
                        myDbDataReader.Close();
                    }
                }
                myDbCommand.Connection.Close();
            }

            return myCustomerPODetailCollection;
        }

        public static int SelectCountForGetList(CustomerPODetailCriteria customerpodetailCriteria)
        {
            using (DbCommand myDbCommand = AppConfiguration.CreateCommand())
            {
                myDbCommand.CommandType = CommandType.StoredProcedure;
                myDbCommand.CommandText = "syBa_spCustomerPODetailSearchList";

                DbParameter recordCountParam = myDbCommand.CreateParameter();
                recordCountParam.DbType = DbType.Int32;
                // The parameter is input-output and starts at 0; its value after execution is the
                // count this method returns.
                recordCountParam.Direction = ParameterDirection.InputOutput;
                recordCountParam.ParameterName = "@record_count";
                recordCountParam.Value = 0;
                myDbCommand.Parameters.Add(recordCountParam);

                Helpers.CreateParameter(myDbCommand, DbType.Int32, "@customer_po_id", customerpodetailCriteria.mCustomerPOId);
                Helpers.CreateParameter(myDbCommand, DbType.Int32, "@product_id", customerpodetailCriteria.mProductId);
                Helpers.CreateParameter(myDbCommand, DbType.Int32, "@id", customerpodetailCriteria.mId);

                myDbCommand.Connection.Open();
                myDbCommand.ExecuteNonQuery();
                myDbCommand.Connection.Close();
                // Output parameter values can be read once ExecuteNonQuery has finished, even
                // after the connection is closed. The cast needs an int there, because a DBNull
                // value would throw InvalidCastException.
                return (int)myDbCommand.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Throws InvalidSaveOperationException before any database work when Validate returns
        /// false. Otherwise it runs the single insert-or-update procedure and returns the id read
        /// by Helpers.GetBusinessBaseId from the executed command.
        /// </summary>
        public static int Save(CustomerPODetail myCustomerPODetail)
        {
            //Check if CustomerPODetail is valid using IsValid() from Validation
            if (!(myCustomerPODetail.Validate()))
            {
                throw new InvalidSaveOperationException("Can't save a customerpodetail in an Invalid state. Make sure that IsValid() returns true before you call Save().");
            }

            int myResult = 0;

            using (DbCommand myDbCommand = AppConfiguration.CreateCommand())
            {
                myDbCommand.CommandType = CommandType.StoredProcedure;
                myDbCommand.CommandText = "syBa_spCustomerPODetailInsertUpdateSingleItem";

                Helpers.CreateParameter(myDbCommand, DbType.Int32, "@customer_po_id", myCustomerPODetail.mCustomerPOId);
                Helpers.CreateParameter(myDbCommand, DbType.Int32, "@product_id", myCustomerPODetail.mProductId);
                Helpers.CreateParameter(myDbCommand, DbType.Int32, "@quantity", myCustomerPODetail.mQuantity);
                // mUnitPrice is sent as @price, the same column name that FillDataRecord reads
                // back into mUnitPrice.
                Helpers.CreateParameter(myDbCommand, DbType.Decimal, "@price", myCustomerPODetail.mUnitPrice);
                Helpers.CreateParameter(myDbCommand, DbType.Decimal, "@vat_on_prices", myCustomerPODetail.mVatOnPrices);
                // Helpers.SetSaveParameters adds more parameters taken from the entity; it must
                // run before the command executes.
                Helpers.SetSaveParameters(myDbCommand, myCustomerPODetail);

                myDbCommand.Connection.Open();
                int recordsaffected = myDbCommand.ExecuteNonQuery();
                // Zero affected rows is treated as a concurrent change by another user. The
                // connection is closed explicitly before DBConcurrencyException is thrown.
                if (recordsaffected == 0)
                {
                    myDbCommand.Connection.Close();
                    throw new DBConcurrencyException("Can't update customerpodetail as it has been updated by someone else");
                }

                // The id is read while the connection is still open, after execution.
                myResult = Helpers.GetBusinessBaseId(myDbCommand);
                myDbCommand.Connection.Close();

            }

            return myResult;
        }

        /// <summary>
        /// Returns true when the procedure reports at least one affected row; an id that matches
        /// nothing gives false, not an exception.
        /// </summary>
        public static bool Delete(int id)
        {
            int result = 0;
            using (DbCommand myDbCommand = AppConfiguration.CreateCommand())
            {
                myDbCommand.CommandType = CommandType.StoredProcedure;
                myDbCommand.CommandText = "syBa_spCustomerPODetailDeleteSingleItem";
                Helpers.CreateParameter(myDbCommand, DbType.Int32, "@id", id);

                myDbCommand.Connection.Open();
                result = myDbCommand.ExecuteNonQuery();
                myDbCommand.Connection.Close();
            }

            return result > 0;
        }

        #endregion

        #region Private In-Method

        /// <summary>
        /// Copies one reader row into a new entity. Columns checked against DBNull are optional and
        /// keep the entity's default when null. The id, customer_po_id, product_id, product_name,
        /// quantity, amount, net_amount and disable columns are read with typed getters and no
        /// check, so a null in any of them throws.
        /// </summary>
        private static CustomerPODetail FillDataRecord(IDataRecord myDataRecord)
        {
            CustomerPODetail myCustomerPODetail = new CustomerPODetail();
            myCustomerPODetail.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            myCustomerPODetail.mCustomerPOId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("customer_po_id"));
            if (myDataRecord["product_code"] != DBNull.Value) myCustomerPODetail.mCode = myDataRecord.GetString(myDataRecord.GetOrdinal("product_code"));
            myCustomerPODetail.mProductId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("product_id"));
            if (myDataRecord["unit_name"] != DBNull.Value) myCustomerPODetail.mUnitName = myDataRecord.GetString(myDataRecord.GetOrdinal("unit_name"));
            myCustomerPODetail.mProductName = myDataRecord.GetString(myDataRecord.GetOrdinal("product_name"));
            if (myDataRecord["price"] != DBNull.Value) myCustomerPODetail.mUnitPrice = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("price"));
            if (myDataRecord["vat_on_prices"] != DBNull.Value) myCustomerPODetail.mVatOnPrices = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("vat_on_prices"));
            myCustomerPODetail.mQuantity = myDataRecord.GetInt32(myDataRecord.GetOrdinal("quantity"));
            // The currency_name column fills mCurrency, and the product_code column fills mCode.
            if (myDataRecord["currency_name"] != DBNull.Value) myCustomerPODetail.mCurrency = myDataRecord.GetString(myDataRecord.GetOrdinal("currency_name"));
            myCustomerPODetail.mAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("amount"));
            myCustomerPODetail.mNetAmount = myDataRecord.GetDecimal(myDataRecord.GetOrdinal("net_amount"));
            myCustomerPODetail.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));

            return myCustomerPODetail;
        }

        #endregion
    }
}

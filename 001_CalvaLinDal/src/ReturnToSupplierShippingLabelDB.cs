/*
 * Reads and writes the shipping-label rows of a return to supplier through stored procedures,
 * mapping each result row to a ReturnToSupplierShippingLabel with FillDataRecord. Each method
 * creates its own command, opens its connection, runs one procedure and closes the connection, so
 * calls share no state. GetList and SelectCountForGetList call the same search procedure. The
 * first reads rows and the second reads only the @record_count output. Save reports a zero row
 * count as a DBConcurrencyException.
 */
using System;
using System.Data;
using CalvaLin.BusinessEntities;
using System.Data.Common;

namespace CalvaLin.Dal
{
    public class ReturnToSupplierShippingLabelDB
    {
        /// <summary>
        /// Returns null when no label has this id. If several rows come back, only the first is
        /// mapped.
        /// </summary>
        public static ReturnToSupplierShippingLabel GetItem(int returntosuppliershippinglabelId)
        {
            ReturnToSupplierShippingLabel returntosuppliershippinglabel = null;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReturnToSupplierShippingLabelSelectSingleItem";				
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", returntosuppliershippinglabelId);
                cmd.Connection.Open();
                using (DbDataReader dr = cmd.ExecuteReader())
                {
                    if (dr.Read()) 
                    {
                        returntosuppliershippinglabel = FillDataRecord(dr);
                    }
                    dr.Close();
                }
                cmd.Connection.Close();
            }
            return returntosuppliershippinglabel;
        }

        public static ReturnToSupplierShippingLabelCollection GetList(ReturnToSupplierShippingLabelCriteria returntosuppliershippinglabelCriteria)
        {
            ReturnToSupplierShippingLabelCollection returntosuppliershippinglabelCollection = new ReturnToSupplierShippingLabelCollection();

            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReturnToSupplierShippingLabelSearchList";
                Helpers.CreateParameter(cmd, DbType.Int32, "@rts_id", returntosuppliershippinglabelCriteria.mReturnToSupplierId);

                cmd.Connection.Open();
                using (DbDataReader dr = cmd.ExecuteReader())
                {
                    if (dr.HasRows)
                    {
                        returntosuppliershippinglabelCollection = new ReturnToSupplierShippingLabelCollection();

                        while (dr.Read())
                        {
                            returntosuppliershippinglabelCollection.Add(FillDataRecord(dr));
                        }

                        dr.Close();
                    }
                }

                cmd.Connection.Close();
            }

            return returntosuppliershippinglabelCollection;
        }

        public static int SelectCountForGetList(ReturnToSupplierShippingLabel returntosuppliershippinglabelCriteria)
        {
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReturnToSupplierShippingLabelSearchList";

                DbParameter recordcount = cmd.CreateParameter();
                recordcount.DbType = DbType.Int32;
                recordcount.Direction = ParameterDirection.InputOutput;
                recordcount.ParameterName = "@record_count";
                recordcount.Value = 0;
                cmd.Parameters.Add(recordcount);
                Helpers.CreateParameter(cmd, DbType.Int32, "@rts_id", returntosuppliershippinglabelCriteria.mReturnToSupplierId);

                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                cmd.Connection.Close();

                return (int)cmd.Parameters["@record_count"].Value;
            }
        }

        /// <summary>
        /// Binds the return id and the five label fields, then lets Helpers.SetSaveParameters add
        /// parameters taken from the entity itself. The returned id is read from the executed
        /// command by Helpers.GetBusinessBaseId.
        /// </summary>
        public static int Save(ReturnToSupplierShippingLabel myReturnToSupplierShippingLabel) 
        {
            
            int id = 0;

            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReturnToSupplierShippingLabelInsertUpdateSingleItem";
                Helpers.CreateParameter(cmd, DbType.Int32, "@return_to_supplier_id", myReturnToSupplierShippingLabel.mReturnToSupplierId);
                Helpers.CreateParameter(cmd, DbType.String, "@address", myReturnToSupplierShippingLabel.mAddress);
                Helpers.CreateParameter(cmd, DbType.String, "@contact_person", myReturnToSupplierShippingLabel.mContactPerson);
                Helpers.CreateParameter(cmd, DbType.String, "@contact_number", myReturnToSupplierShippingLabel.mContactNumber);
                Helpers.CreateParameter(cmd, DbType.String, "@representative_name", myReturnToSupplierShippingLabel.mRepresentativeName);
                Helpers.CreateParameter(cmd, DbType.String, "@representative_contact_number", myReturnToSupplierShippingLabel.mRepresentativeContactNumber);

                Helpers.SetSaveParameters(cmd, myReturnToSupplierShippingLabel);

                cmd.Connection.Open();
                
                // A row count of 0 is read as a concurrency conflict and raises
                // DBConcurrencyException after the connection is closed. -1, which ExecuteNonQuery
                // returns when the procedure reports no count, is not treated as a conflict.
                int rowAffected = cmd.ExecuteNonQuery();

				if (rowAffected == 0)
				{
					cmd.Connection.Close();
					throw new DBConcurrencyException("Can't update returntosuppliershippinglabel as it has been updated by someone else");
				}

                id = Helpers.GetBusinessBaseId(cmd);

                cmd.Connection.Close();
            }

            return id;
        }

        /// <summary>
        /// True when at least one row was affected. An unknown id gives false, and so does -1 when
        /// the procedure reports no count.
        /// </summary>
        public static bool Delete(int id)
        {
            int rowAffected = 0;

            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "syBa_spReturnToSupplierShippingLabelDeleteSingleItem";
                Helpers.CreateParameter(cmd, DbType.Int32, "@id", id);

                cmd.Connection.Open();
                rowAffected = cmd.ExecuteNonQuery();
                cmd.Connection.Close();
            }

            return rowAffected > 0;
        }

        /// <summary>
        /// Every column is looked up by name, so result-set order does not matter, but each must be
        /// present and non-null. GetOrdinal throws for an unknown name, and GetString, GetInt32 and
        /// GetBoolean throw on a database null.
        /// </summary>
        private static ReturnToSupplierShippingLabel FillDataRecord(IDataRecord myDataRecord)
        {
            ReturnToSupplierShippingLabel returntosuppliershippinglabel = new ReturnToSupplierShippingLabel();

            returntosuppliershippinglabel.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            returntosuppliershippinglabel.mReturnToSupplierId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("return_to_supplier_id"));
            returntosuppliershippinglabel.mAddress = myDataRecord.GetString(myDataRecord.GetOrdinal("address"));
            returntosuppliershippinglabel.mContactPerson = myDataRecord.GetString(myDataRecord.GetOrdinal("contact_person"));
            returntosuppliershippinglabel.mContactNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("contact_number"));
            returntosuppliershippinglabel.mRepresentativeName = myDataRecord.GetString(myDataRecord.GetOrdinal("representative_name"));
            returntosuppliershippinglabel.mRepresentativeContactNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("representative_contact_number"));
            returntosuppliershippinglabel.mDisable = myDataRecord.GetBoolean(myDataRecord.GetOrdinal("disable"));

            return returntosuppliershippinglabel;
        }
    }
}

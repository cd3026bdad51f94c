/*
 * Lists id and number pairs from a table whose name comes from the criteria, ordered by ascending
 * id, and maps each row through FillDataControlNo.
 */
using System.Text;
using System.Text.RegularExpressions;
using System.Data;
using System.Data.Common;

using CalvaLin.BusinessEntities;
using CalvaLin.BusinessEntities.Collection;
using CalvaLin.Validation;

namespace CalvaLin.Dal
{
    public class SalesReportsDB
    {
        private static SalesReports FillDataControlNo(IDataRecord myDataRecord)
        {
            SalesReports control_nos = new SalesReports();
            control_nos.mId = myDataRecord.GetInt32(myDataRecord.GetOrdinal("id"));
            control_nos.mNumber = myDataRecord.GetString(myDataRecord.GetOrdinal("number"));
            return control_nos;
        }

        public static SalesReportsCollection GetListControlNoFrom(SalesReportsCriteria criteria)
        {
            SalesReportsCollection list = new SalesReportsCollection();
            string tableName = criteria.control_no_from_table;
            // Table names cannot be bound as parameters, so the name is formatted into the SQL and
            // must first match this pattern: one identifier, optionally preceded by a schema and a
            // dot, made of letters, digits and underscores and not starting with a digit. For
            // example, dbo.sales_invoice passes, while a null name or one with a space or
            // semicolon returns the empty list without querying.
            if (tableName == null || !Regex.IsMatch(tableName, @"^[A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)?$"))
                return list;
            using (DbCommand cmd = AppConfiguration.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = string.Format("SELECT id, number FROM {0} ORDER BY id ASC", tableName);
                cmd.Connection.Open();
                using (DbDataReader dataReader = cmd.ExecuteReader())
                {
                    if (dataReader.HasRows)
                    {
                        list = new SalesReportsCollection();
                        while (dataReader.Read())
                        {
                            list.Add(FillDataControlNo(dataReader));
                        }
                        dataReader.Close();
                    }
                }
                cmd.Connection.Close();

            }

            return list;
        }
    }
}

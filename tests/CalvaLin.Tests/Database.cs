using System;
using System.Data;
using System.Data.Common;
using CalvaLin.Dal;

namespace CalvaLin.Tests
{
    /// <summary>
    /// Test helper: unique codes, and plain SQL against the test database through the DAL's own
    /// connection.
    /// </summary>
    internal static class Database
    {
        public static string NewCode()
        {
            return "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        public static object Scalar(string mySql, params object[] myValues)
        {
            using (DbCommand myCommand = AppConfiguration.CreateCommand())
            {
                myCommand.CommandText = mySql;
                for (int i = 0; i < myValues.Length; i++)
                {
                    Helpers.CreateParameter(myCommand, myValues[i] is int ? DbType.Int32 : DbType.String, "@p" + i, myValues[i]);
                }
                myCommand.Connection.Open();
                object myResult = myCommand.ExecuteScalar();
                myCommand.Connection.Close();
                return myResult;
            }
        }
    }
}

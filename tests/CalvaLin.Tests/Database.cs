using System;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using CalvaLin.Dal;

namespace CalvaLin.Tests
{
    /// <summary>
    /// Test helper: unique codes, plain SQL against the test database through the DAL's own
    /// connection, and closing the message boxes a manager shows.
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
    
        /// <summary>
        /// Runs myCall and closes, as the user would, each message box it shows; returns how many
        /// there were.
        /// </summary>
        public static int ClosingMessages(Action myCall)
        {
            int myShown = 0;
            Timer myCloser = new Timer { Interval = 100 };
            myCloser.Tick += (sender, e) =>
            {
                foreach (Form myForm in Application.OpenForms)
                {
                    myShown++;
                    myForm.Close();
                    break;
                }
            };
            myCloser.Start();
            myCall();
            myCloser.Stop();
            return myShown;
        }
    }
}

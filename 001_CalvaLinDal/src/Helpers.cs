using System;
using System.Data;
using System.Data.Common;
using CalvaLin.BusinessEntities;

namespace CalvaLin.Dal
{
    /// <summary>
    /// Parameter helpers shared by the XxxDB classes
    /// </summary>
    public static class Helpers
    {
        #region Methods

        /// <summary>
        /// Adds an input parameter; a null value goes in as DBNull.
        /// </summary>
        public static DbParameter CreateParameter(DbCommand myCommand, DbType myType, string myName, object myValue)
        {
            DbParameter myParameter = myCommand.CreateParameter();
            myParameter.DbType = myType;
            myParameter.ParameterName = myName;
            myParameter.Value = myValue ?? DBNull.Value;
            myCommand.Parameters.Add(myParameter);
            return myParameter;
        }

        /// <summary>
        /// Adds the save parameters every procedure expects: the entity's id as InputOutput, which
        /// the procedure sets to the saved id, and its user.
        /// </summary>
        public static void SetSaveParameters(DbCommand myCommand, BusinessBase myBusinessBase)
        {
            DbParameter idParameter = CreateParameter(myCommand, DbType.Int32, "@id", myBusinessBase.mId);
            idParameter.Direction = ParameterDirection.InputOutput;
            CreateParameter(myCommand, DbType.Int32, "@user_id", myBusinessBase.mUserId);
        }

        /// <summary>
        /// Reads the id back after the save.
        /// </summary>
        public static int GetBusinessBaseId(DbCommand myCommand)
        {
            return Convert.ToInt32(myCommand.Parameters["@id"].Value);
        }

        #endregion
    }
}

using System;


namespace CalvaLin.BusinessEntities
{
    #region BusinessEntity
    /// <summary>
    /// Business Entity Audit: one row of the audit trail, for an insert, a delete or one changed
    /// field of an update
    /// </summary>
    [Serializable()]
    public class Audit : BusinessBase
    {
        #region Properties

        public override int mId { get; set; }
        public short mTableId { get; set; }
        public int mRowId { get; set; }
        public byte mActionId { get; set; }
        public string mFieldName { get; set; }
        public string mOldValue { get; set; }
        public string mNewValue { get; set; }
        public string mUserFullName { get; set; }
        public DateTime mDate { get; set; }

        #endregion //Properties
    }
    #endregion //BusinessEntity
}

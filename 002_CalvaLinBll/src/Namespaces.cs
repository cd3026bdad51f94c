using CalvaLin.Audit;

// Namespaces the managers import. CriteriaBase and ExceptionHandling hold nothing the managers use.
namespace CalvaLin.CriteriaBase
{
}

namespace CalvaLin.ExceptionHandling
{
}

namespace CalvaLin.Constant
{
    #region EnumTable
    /// <summary>
    /// Audited tables, as the issuance managers name them; the values are enumAuditableTable's
    /// </summary>
    public enum EnumTable : short
    {
        Issuance = (short)enumAuditableTable.Issuance,
        IssuanceDetail = (short)enumAuditableTable.IssuanceDetail,
        IssuanceReservation = (short)enumAuditableTable.IssuanceReservation
    }
    #endregion

    #region EnumAction
    /// <summary>
    /// Audited actions, as the issuance managers name them; the values are enumAuditAction's
    /// </summary>
    public enum EnumAction : byte
    {
        Insert = (byte)enumAuditAction.Insert,
        Delete = (byte)enumAuditAction.Delete
    }
    #endregion
}

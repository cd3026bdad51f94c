// Stand-in for the QASA framework's security assembly (Vellaza.Academy.Web.Security): only what
// CalvaLin uses.

namespace Vellaza.Academy.Web.Security
{
    #region Config
    /// <summary>
    /// The audit numbers of the security configuration.
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// Audited tables; the numbers are those of CalvaLin.Audit.enumAuditableTable.
        /// </summary>
        public enum Tables : short
        {
            Incoterm = 23,
            Inventory = 24,
            InventoryCategory = 25
        }

        /// <summary>
        /// Audited actions; the numbers are those of CalvaLin.Audit.enumAuditAction.
        /// </summary>
        public enum Actions : byte
        {
            Insert = 1,
            Delete = 3
        }
    }
    #endregion
}

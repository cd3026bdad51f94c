using CalvaLin.Audit;

namespace CalvaLin.Bll
{
    #region TableManager
    /// <summary>
    /// Audited tables, as the memo managers name them; the values are enumAuditableTable's
    /// </summary>
    public enum TableManager : short
    {
        PurchaseCreditMemo = (short)enumAuditableTable.PurchaseCreditMemo,
        PurchaseCreditMemoDetail = (short)enumAuditableTable.PurchaseCreditMemoDetail,
        PurchaseDebitMemoDetail = (short)enumAuditableTable.PurchaseDebitMemoDetail
    }
    #endregion

    #region ActionManager
    /// <summary>
    /// Audited actions, as the memo managers name them; the values are enumAuditAction's
    /// </summary>
    public enum ActionManager : byte
    {
        INSERT = (byte)enumAuditAction.Insert,
        DELETE = (byte)enumAuditAction.Delete
    }
    #endregion

    #region ReferenceManager
    /// <summary>
    /// Page ids the notification logs point to (module_id)
    /// </summary>
    public enum ReferenceManager
    {
        /// <summary>
        /// Purchase credit memo view; next to purchase debit memo (10038) and sales credit memo
        /// (10039)
        /// </summary>
        PAGE_ID_PURCHASECREDITMEMO_VIEW = 10037
    }
    #endregion
}

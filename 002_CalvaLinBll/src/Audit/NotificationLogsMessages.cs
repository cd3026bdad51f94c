namespace CalvaLin.Audit
{
    #region NotificationLogsMessages
    /// <summary>
    /// The texts the managers put in a notification: the message that follows the transaction
    /// number ("PO-0001 has been posted") and the grouping the notification is listed under
    /// </summary>
    public static class NotificationLogsMessages
    {
        #region Fields

        /// <summary>
        /// Follows the number of a transaction that was cancelled
        /// </summary>
        public const string transaction_cancelled = "has been cancelled";

        /// <summary>
        /// Follows the number of a transaction that was posted
        /// </summary>
        public const string transaction_posted = "has been posted";

        /// <summary>
        /// The grouping of the notifications about transactions
        /// </summary>
        public const string transaction = "Transaction";

        #endregion
    }
    #endregion
}

// Stand-in for the QASA framework's utility assemblies (Vellaza.Qasa.Utilities,
// Vellaza.Qasa.Utilities.String, Qtech.Qasa.Utilities): only what CalvaLin uses.
using System.Windows.Forms;

namespace Vellaza.Qasa.Utilities
{
    #region MessageUtil
    /// <summary>
    /// Shows the framework's messages to the user.
    /// </summary>
    public static class MessageUtil
    {
        #region Methods

        /// <summary>
        /// Shows myMessage to the user.
        /// </summary>
        public static void Message(string myMessage)
        {
            MessageBox.Show(myMessage, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Tells the user that the changes to transaction myNumber are being saved.
        /// </summary>
        public static void TransactChanged(string myNumber)
        {
            Message(string.Format("Transaction {0} has been changed.", myNumber));
        }

        /// <summary>
        /// Tells the user that the new transaction was saved under the number myNumber.
        /// </summary>
        public static void TransactSaved(string myNumber)
        {
            Message(string.Format("Transaction {0} has been saved.", myNumber));
        }

        #endregion
    }
    #endregion

    #region Tables
    /// <summary>
    /// Audited tables; the numbers are those of CalvaLin.Audit.enumAuditableTable.
    /// </summary>
    public enum Tables : short
    {
        ProvisionForSuppliesAndMaterials = 49,
        PurchaseCharges = 55
    }
    #endregion

    #region Action
    /// <summary>
    /// Audited actions; the numbers are those of CalvaLin.Audit.enumAuditAction.
    /// </summary>
    public enum Action : byte
    {
        Insert = 1,
        Delete = 3
    }
    #endregion
}

namespace Vellaza.Qasa.Utilities.String
{
    // Imported by CalvaLin's managers; nothing of it is used.
    internal static class NamespaceHolder { }
}

namespace Qtech.Qasa.Utilities
{
    #region MessageUtil
    /// <summary>
    /// The same messages, as the Qtech side of the framework names them.
    /// </summary>
    public static class MessageUtil
    {
        #region Methods

        public static void TransactChanged(string myNumber)
        {
            Vellaza.Qasa.Utilities.MessageUtil.TransactChanged(myNumber);
        }

        public static void TransactSaved(string myNumber)
        {
            Vellaza.Qasa.Utilities.MessageUtil.TransactSaved(myNumber);
        }

        #endregion
    }
    #endregion
}

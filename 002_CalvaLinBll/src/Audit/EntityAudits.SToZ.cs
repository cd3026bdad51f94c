using CalvaLin.BusinessEntities;

namespace CalvaLin.Audit
{
    #region SalesBillingStatementAudit
    /// <summary>
    /// Audit rows of the changed values of a SalesBillingStatement; null when nothing changed
    /// </summary>
    public static class SalesBillingStatementAudit
    {
        public static AuditCollection Audit(SalesBillingStatement current, SalesBillingStatement original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.SalesBillingStatement);
        }
    }
    #endregion

    #region SalesBillingStatementDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a SalesBillingStatementDetail; null when nothing changed
    /// </summary>
    public static class SalesBillingStatementDetailAudit
    {
        public static AuditCollection Audit(SalesBillingStatementDetail current, SalesBillingStatementDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.SalesBillingStatementDetail);
        }
    }
    #endregion

    #region SalesCreditMemoAudit
    /// <summary>
    /// Audit rows of the changed values of a SalesCreditMemo; null when nothing changed
    /// </summary>
    public static class SalesCreditMemoAudit
    {
        public static AuditCollection Audit(SalesCreditMemo current, SalesCreditMemo original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.SalesCreditMemo);
        }
    }
    #endregion

    #region SalesCreditMemoDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a SalesCreditMemoDetail; null when nothing changed
    /// </summary>
    public static class SalesCreditMemoDetailAudit
    {
        public static AuditCollection Audit(SalesCreditMemoDetail current, SalesCreditMemoDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.SalesCreditMemoDetail);
        }
    }
    #endregion

    #region SalesDebitMemoAudit
    /// <summary>
    /// Audit rows of the changed values of a SalesDebitMemo; null when nothing changed
    /// </summary>
    public static class SalesDebitMemoAudit
    {
        public static AuditCollection Audit(SalesDebitMemo current, SalesDebitMemo original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.SalesDebitMemo);
        }
    }
    #endregion

    #region SalesDebitMemoDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a SalesDebitMemoDetail; null when nothing changed
    /// </summary>
    public static class SalesDebitMemoDetailAudit
    {
        public static AuditCollection Audit(SalesDebitMemoDetail current, SalesDebitMemoDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.SalesDebitMemoDetail);
        }
    }
    #endregion

    #region SalesInvoiceAudit
    /// <summary>
    /// Audit rows of the changed values of a SalesInvoice; null when nothing changed
    /// </summary>
    public static class SalesInvoiceAudit
    {
        public static AuditCollection Audit(SalesInvoice current, SalesInvoice original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.SalesInvoice);
        }
    }
    #endregion

    #region SalesInvoiceDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a SalesInvoiceDetail; null when nothing changed
    /// </summary>
    public static class SalesInvoiceDetailAudit
    {
        public static AuditCollection Audit(SalesInvoiceDetail current, SalesInvoiceDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.SalesInvoiceDetail);
        }
    }
    #endregion

    #region SalesQuotationAudit
    /// <summary>
    /// Audit rows of the changed values of a SalesQuotation; null when nothing changed
    /// </summary>
    public static class SalesQuotationAudit
    {
        public static AuditCollection Audit(SalesQuotation current, SalesQuotation original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.SalesQuotation);
        }
    }
    #endregion

    #region SalesQuotationDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a SalesQuotationDetail; null when nothing changed
    /// </summary>
    public static class SalesQuotationDetailAudit
    {
        public static AuditCollection Audit(SalesQuotationDetail current, SalesQuotationDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.SalesQuotationDetail);
        }
    }
    #endregion

    #region SectionAudit
    /// <summary>
    /// Audit rows of the changed values of a Section; null when nothing changed
    /// </summary>
    public static class SectionAudit
    {
        public static AuditCollection Audit(Section current, Section original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.Section);
        }
    }
    #endregion

    #region ServiceCompletionAudit
    /// <summary>
    /// Audit rows of the changed values of a ServiceCompletion; null when nothing changed
    /// </summary>
    public static class ServiceCompletionAudit
    {
        public static AuditCollection Audit(ServiceCompletion current, ServiceCompletion original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.ServiceCompletion);
        }
    }
    #endregion

    #region ShippingMethodAudit
    /// <summary>
    /// Audit rows of the changed values of a ShippingMethod; null when nothing changed
    /// </summary>
    public static class ShippingMethodAudit
    {
        public static AuditCollection Audit(ShippingMethod current, ShippingMethod original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.ShippingMethod);
        }
    }
    #endregion

    #region StatementOfAccountsAudit
    /// <summary>
    /// Audit rows of the changed values of a StatementOfAccounts; null when nothing changed
    /// </summary>
    public static class StatementOfAccountsAudit
    {
        public static AuditCollection Audit(StatementOfAccounts current, StatementOfAccounts original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.StatementOfAccounts);
        }
    }
    #endregion

    #region StatementOfAccountsDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a StatementOfAccountsDetail; null when nothing changed
    /// </summary>
    public static class StatementOfAccountsDetailAudit
    {
        public static AuditCollection Audit(StatementOfAccountsDetail current, StatementOfAccountsDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.StatementOfAccountsDetail);
        }
    }
    #endregion

    #region StatusAudit
    /// <summary>
    /// Audit rows of the changed values of a Status; null when nothing changed
    /// </summary>
    public static class StatusAudit
    {
        public static AuditCollection Audit(Status current, Status original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.Status);
        }
    }
    #endregion

    #region SupplierAudit
    /// <summary>
    /// Audit rows of the changed values of a Supplier; null when nothing changed
    /// </summary>
    public static class SupplierAudit
    {
        public static AuditCollection Audit(Supplier current, Supplier original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.Supplier);
        }
    }
    #endregion

    #region SupplierAccreditationAudit
    /// <summary>
    /// Audit rows of the changed values of a SupplierAccreditation; null when nothing changed
    /// </summary>
    public static class SupplierAccreditationAudit
    {
        public static AuditCollection Audit(SupplierAccreditation current, SupplierAccreditation original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.SupplierAccreditation);
        }
    }
    #endregion

    #region SupplierAccreditationDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a SupplierAccreditationDetail; null when nothing changed
    /// </summary>
    public static class SupplierAccreditationDetailAudit
    {
        public static AuditCollection Audit(SupplierAccreditationDetail current, SupplierAccreditationDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.SupplierAccreditationDetail);
        }
    }
    #endregion

    #region SupplierAddressesDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a SupplierAddressesDetail; null when nothing changed
    /// </summary>
    public static class SupplierAddressesDetailAudit
    {
        public static AuditCollection Audit(SupplierAddressesDetail current, SupplierAddressesDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.SupplierAddressesDetail);
        }
    }
    #endregion

    #region SupplierCategoryAudit
    /// <summary>
    /// Audit rows of the changed values of a SupplierCategory; null when nothing changed
    /// </summary>
    public static class SupplierCategoryAudit
    {
        public static AuditCollection Audit(SupplierCategory current, SupplierCategory original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.SupplierCategory);
        }
    }
    #endregion

    #region SupplierCategoryDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a SupplierCategoryDetail; null when nothing changed
    /// </summary>
    public static class SupplierCategoryDetailAudit
    {
        public static AuditCollection Audit(SupplierCategoryDetail current, SupplierCategoryDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.SupplierCategoryDetail);
        }
    }
    #endregion

    #region SystemConfigurationAudit
    /// <summary>
    /// Audit rows of the changed values of a SystemConfiguration; null when nothing changed
    /// </summary>
    public static class SystemConfigurationAudit
    {
        public static AuditCollection Audit(SystemConfiguration current, SystemConfiguration original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.SystemConfiguration);
        }
    }
    #endregion

    #region TypeOfIndustryAudit
    /// <summary>
    /// Audit rows of the changed values of a TypeOfIndustry; null when nothing changed
    /// </summary>
    public static class TypeOfIndustryAudit
    {
        public static AuditCollection Audit(TypeOfIndustry current, TypeOfIndustry original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.TypeOfIndustry);
        }
    }
    #endregion

    #region UnitAudit
    /// <summary>
    /// Audit rows of the changed values of a Unit; null when nothing changed
    /// </summary>
    public static class UnitAudit
    {
        public static AuditCollection Audit(Unit current, Unit original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.Unit);
        }
    }
    #endregion

    #region WarehouseAudit
    /// <summary>
    /// Audit rows of the changed values of a Warehouse; null when nothing changed
    /// </summary>
    public static class WarehouseAudit
    {
        public static AuditCollection Audit(Warehouse current, Warehouse original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.Warehouse);
        }
    }
    #endregion

    #region WorkCenterAudit
    /// <summary>
    /// Audit rows of the changed values of a WorkCenter; null when nothing changed
    /// </summary>
    public static class WorkCenterAudit
    {
        public static AuditCollection Audit(WorkCenter current, WorkCenter original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.WorkCenter);
        }
    }
    #endregion
}

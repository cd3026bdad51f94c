using CalvaLin.BusinessEntities;

namespace CalvaLin.Audit
{
    #region MachineAndPreventiveAudit
    /// <summary>
    /// Audit rows of the changed values of a MachineAndPreventive; null when nothing changed
    /// </summary>
    public static class MachineAndPreventiveAudit
    {
        public static AuditCollection Audit(MachineAndPreventive current, MachineAndPreventive original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.MachineAndPreventive);
        }
    }
    #endregion

    #region MaterialRequestAudit
    /// <summary>
    /// Audit rows of the changed values of a MaterialRequest; null when nothing changed
    /// </summary>
    public static class MaterialRequestAudit
    {
        public static AuditCollection Audit(MaterialRequest current, MaterialRequest original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.MaterialRequest);
        }
    }
    #endregion

    #region MaterialRequestDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a MaterialRequestDetail; null when nothing changed
    /// </summary>
    public static class MaterialRequestDetailAudit
    {
        public static AuditCollection Audit(MaterialRequestDetail current, MaterialRequestDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.MaterialRequestDetail);
        }
    }
    #endregion

    #region ModuleAudit
    /// <summary>
    /// Audit rows of the changed values of a Module; null when nothing changed
    /// </summary>
    public static class ModuleAudit
    {
        public static AuditCollection Audit(Module current, Module original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.Module);
        }
    }
    #endregion

    #region NonConfirmingMaterialsAudit
    /// <summary>
    /// Audit rows of the changed values of a NonConfirmingMaterials; null when nothing changed
    /// </summary>
    public static class NonConfirmingMaterialsAudit
    {
        public static AuditCollection Audit(NonConfirmingMaterials current, NonConfirmingMaterials original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.NonConfirmingMaterials);
        }
    }
    #endregion

    #region NonConfirmingMaterialsDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a NonConfirmingMaterialsDetail; null when nothing changed
    /// </summary>
    public static class NonConfirmingMaterialsDetailAudit
    {
        public static AuditCollection Audit(NonConfirmingMaterialsDetail current, NonConfirmingMaterialsDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.NonConfirmingMaterialsDetail);
        }
    }
    #endregion

    #region NotificationLogsAudit
    /// <summary>
    /// Audit rows of the changed values of a NotificationLogs; null when nothing changed
    /// </summary>
    public static class NotificationLogsAudit
    {
        public static AuditCollection Audit(NotificationLogs current, NotificationLogs original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.NotificationLogs);
        }
    }
    #endregion

    #region OperatorAudit
    /// <summary>
    /// Audit rows of the changed values of a Operator; null when nothing changed
    /// </summary>
    public static class OperatorAudit
    {
        public static AuditCollection Audit(Operator current, Operator original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.Operator);
        }
    }
    #endregion

    #region PersonnelAudit
    /// <summary>
    /// Audit rows of the changed values of a Personnel; null when nothing changed
    /// </summary>
    public static class PersonnelAudit
    {
        public static AuditCollection Audit(Personnel current, Personnel original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.Personnel);
        }
    }
    #endregion

    #region ProductCategoryAudit
    /// <summary>
    /// Audit rows of the changed values of a ProductCategory; null when nothing changed
    /// </summary>
    public static class ProductCategoryAudit
    {
        public static AuditCollection Audit(ProductCategory current, ProductCategory original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.ProductCategory);
        }
    }
    #endregion

    #region ProductGroupingAudit
    /// <summary>
    /// Audit rows of the changed values of a ProductGrouping; null when nothing changed
    /// </summary>
    public static class ProductGroupingAudit
    {
        public static AuditCollection Audit(ProductGrouping current, ProductGrouping original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.ProductGrouping);
        }
    }
    #endregion

    #region ProductLocationAudit
    /// <summary>
    /// Audit rows of the changed values of a ProductLocation; null when nothing changed
    /// </summary>
    public static class ProductLocationAudit
    {
        public static AuditCollection Audit(ProductLocation current, ProductLocation original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.ProductLocation);
        }
    }
    #endregion

    #region ProductTrackingAudit
    /// <summary>
    /// Audit rows of the changed values of a ProductTracking; null when nothing changed
    /// </summary>
    public static class ProductTrackingAudit
    {
        public static AuditCollection Audit(ProductTracking current, ProductTracking original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.ProductTracking);
        }
    }
    #endregion

    #region ProductTypeAudit
    /// <summary>
    /// Audit rows of the changed values of a ProductType; null when nothing changed
    /// </summary>
    public static class ProductTypeAudit
    {
        public static AuditCollection Audit(ProductType current, ProductType original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.ProductType);
        }
    }
    #endregion

    #region ProvisionForSuppliesAndMaterialsAudit
    /// <summary>
    /// Audit rows of the changed values of a ProvisionForSuppliesAndMaterials; null when nothing changed
    /// </summary>
    public static class ProvisionForSuppliesAndMaterialsAudit
    {
        public static AuditCollection Audit(ProvisionForSuppliesAndMaterials current, ProvisionForSuppliesAndMaterials original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.ProvisionForSuppliesAndMaterials);
        }
    }
    #endregion

    #region ProvisionForSuppliesAndMaterialsDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a ProvisionForSuppliesAndMaterialsDetail; null when nothing changed
    /// </summary>
    public static class ProvisionForSuppliesAndMaterialsDetailAudit
    {
        public static AuditCollection Audit(ProvisionForSuppliesAndMaterialsDetail current, ProvisionForSuppliesAndMaterialsDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.ProvisionForSuppliesAndMaterialsDetail);
        }
    }
    #endregion

    #region PurchaseChargesAudit
    /// <summary>
    /// Audit rows of the changed values of a PurchaseCharges; null when nothing changed
    /// </summary>
    public static class PurchaseChargesAudit
    {
        public static AuditCollection Audit(PurchaseCharges current, PurchaseCharges original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.PurchaseCharges);
        }
    }
    #endregion

    #region PurchaseCreditMemoAudit
    /// <summary>
    /// Audit rows of the changed values of a PurchaseCreditMemo; null when nothing changed
    /// </summary>
    public static class PurchaseCreditMemoAudit
    {
        public static AuditCollection Audit(PurchaseCreditMemo current, PurchaseCreditMemo original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.PurchaseCreditMemo);
        }
    }
    #endregion

    #region PurchaseCreditMemoDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a PurchaseCreditMemoDetail; null when nothing changed
    /// </summary>
    public static class PurchaseCreditMemoDetailAudit
    {
        public static AuditCollection Audit(PurchaseCreditMemoDetail current, PurchaseCreditMemoDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.PurchaseCreditMemoDetail);
        }
    }
    #endregion

    #region PurchaseDebitMemoAudit
    /// <summary>
    /// Audit rows of the changed values of a PurchaseDebitMemo; null when nothing changed
    /// </summary>
    public static class PurchaseDebitMemoAudit
    {
        public static AuditCollection Audit(PurchaseDebitMemo current, PurchaseDebitMemo original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.PurchaseDebitMemo);
        }
    }
    #endregion

    #region PurchaseDebitMemoDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a PurchaseDebitMemoDetail; null when nothing changed
    /// </summary>
    public static class PurchaseDebitMemoDetailAudit
    {
        public static AuditCollection Audit(PurchaseDebitMemoDetail current, PurchaseDebitMemoDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.PurchaseDebitMemoDetail);
        }
    }
    #endregion

    #region PurchaseOrderAudit
    /// <summary>
    /// Audit rows of the changed values of a PurchaseOrder; null when nothing changed
    /// </summary>
    public static class PurchaseOrderAudit
    {
        public static AuditCollection Audit(PurchaseOrder current, PurchaseOrder original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.PurchaseOrder);
        }
    }
    #endregion

    #region PurchaseOrderDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a PurchaseOrderDetail; null when nothing changed
    /// </summary>
    public static class PurchaseOrderDetailAudit
    {
        public static AuditCollection Audit(PurchaseOrderDetail current, PurchaseOrderDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.PurchaseOrderDetail);
        }
    }
    #endregion

    #region PurchaseOrderPrintDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a PurchaseOrderPrintDetail; null when nothing changed
    /// </summary>
    public static class PurchaseOrderPrintDetailAudit
    {
        public static AuditCollection Audit(PurchaseOrderPrintDetail current, PurchaseOrderPrintDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.PurchaseOrderPrintDetail);
        }
    }
    #endregion

    #region PurchaseRequestAudit
    /// <summary>
    /// Audit rows of the changed values of a PurchaseRequest; null when nothing changed
    /// </summary>
    public static class PurchaseRequestAudit
    {
        public static AuditCollection Audit(PurchaseRequest current, PurchaseRequest original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.PurchaseRequest);
        }
    }
    #endregion

    #region PurchaseRequestDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a PurchaseRequestDetail; null when nothing changed
    /// </summary>
    public static class PurchaseRequestDetailAudit
    {
        public static AuditCollection Audit(PurchaseRequestDetail current, PurchaseRequestDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.PurchaseRequestDetail);
        }
    }
    #endregion

    #region PurchasingAudit
    /// <summary>
    /// Audit rows of the changed values of a Purchasing; null when nothing changed
    /// </summary>
    public static class PurchasingAudit
    {
        public static AuditCollection Audit(Purchasing current, Purchasing original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.Purchasing);
        }
    }
    #endregion

    #region QuotationAudit
    /// <summary>
    /// Audit rows of the changed values of a Quotation; null when nothing changed
    /// </summary>
    public static class QuotationAudit
    {
        public static AuditCollection Audit(Quotation current, Quotation original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.Quotation);
        }
    }
    #endregion

    #region QuotationDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a QuotationDetail; null when nothing changed
    /// </summary>
    public static class QuotationDetailAudit
    {
        public static AuditCollection Audit(QuotationDetail current, QuotationDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.QuotationDetail);
        }
    }
    #endregion

    #region ReceiptsAudit
    /// <summary>
    /// Audit rows of the changed values of a Receipts; null when nothing changed
    /// </summary>
    public static class ReceiptsAudit
    {
        public static AuditCollection Audit(Receipts current, Receipts original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.Receipts);
        }
    }
    #endregion

    #region ReceiptsMaterialBarcodeAudit
    /// <summary>
    /// Audit rows of the changed values of a ReceiptsMaterialBarcode; null when nothing changed
    /// </summary>
    public static class ReceiptsMaterialBarcodeAudit
    {
        public static AuditCollection Audit(ReceiptsMaterialBarcode current, ReceiptsMaterialBarcode original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.ReceiptsMaterialBarcode);
        }
    }
    #endregion

    #region ReceivingAudit
    /// <summary>
    /// Audit rows of the changed values of a Receiving; null when nothing changed
    /// </summary>
    public static class ReceivingAudit
    {
        public static AuditCollection Audit(Receiving current, Receiving original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.Receiving);
        }
    }
    #endregion

    #region ReceivingDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a ReceivingDetail; null when nothing changed
    /// </summary>
    public static class ReceivingDetailAudit
    {
        public static AuditCollection Audit(ReceivingDetail current, ReceivingDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.ReceivingDetail);
        }
    }
    #endregion

    #region ReopenedServiceRequestAudit
    /// <summary>
    /// Audit rows of the changed values of a ReopenedServiceRequest; null when nothing changed
    /// </summary>
    public static class ReopenedServiceRequestAudit
    {
        public static AuditCollection Audit(ReopenedServiceRequest current, ReopenedServiceRequest original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.ReopenedServiceRequest);
        }
    }
    #endregion

    #region ReplacementFromSupplierAudit
    /// <summary>
    /// Audit rows of the changed values of a ReplacementFromSupplier; null when nothing changed
    /// </summary>
    public static class ReplacementFromSupplierAudit
    {
        public static AuditCollection Audit(ReplacementFromSupplier current, ReplacementFromSupplier original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.ReplacementFromSupplier);
        }
    }
    #endregion

    #region ReplacementFromSupplierDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a ReplacementFromSupplierDetail; null when nothing changed
    /// </summary>
    public static class ReplacementFromSupplierDetailAudit
    {
        public static AuditCollection Audit(ReplacementFromSupplierDetail current, ReplacementFromSupplierDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.ReplacementFromSupplierDetail);
        }
    }
    #endregion

    #region ReturnToSupplierAudit
    /// <summary>
    /// Audit rows of the changed values of a ReturnToSupplier; null when nothing changed
    /// </summary>
    public static class ReturnToSupplierAudit
    {
        public static AuditCollection Audit(ReturnToSupplier current, ReturnToSupplier original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.ReturnToSupplier);
        }
    }
    #endregion

    #region ReturnToSupplierDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a ReturnToSupplierDetail; null when nothing changed
    /// </summary>
    public static class ReturnToSupplierDetailAudit
    {
        public static AuditCollection Audit(ReturnToSupplierDetail current, ReturnToSupplierDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.ReturnToSupplierDetail);
        }
    }
    #endregion

    #region ReturnToSupplierShippingLabelAudit
    /// <summary>
    /// Audit rows of the changed values of a ReturnToSupplierShippingLabel; null when nothing changed
    /// </summary>
    public static class ReturnToSupplierShippingLabelAudit
    {
        public static AuditCollection Audit(ReturnToSupplierShippingLabel current, ReturnToSupplierShippingLabel original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.ReturnToSupplierShippingLabel);
        }
    }
    #endregion

    #region ReturnToWarehouseAudit
    /// <summary>
    /// Audit rows of the changed values of a ReturnToWarehouse; null when nothing changed
    /// </summary>
    public static class ReturnToWarehouseAudit
    {
        public static AuditCollection Audit(ReturnToWarehouse current, ReturnToWarehouse original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.ReturnToWarehouse);
        }
    }
    #endregion

    #region ReturnToWarehouseDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a ReturnToWarehouseDetail; null when nothing changed
    /// </summary>
    public static class ReturnToWarehouseDetailAudit
    {
        public static AuditCollection Audit(ReturnToWarehouseDetail current, ReturnToWarehouseDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.ReturnToWarehouseDetail);
        }
    }
    #endregion

    #region RoleAccessAudit
    /// <summary>
    /// Audit rows of the changed values of a RoleAccess; null when nothing changed
    /// </summary>
    public static class RoleAccessAudit
    {
        public static AuditCollection Audit(RoleAccess current, RoleAccess original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.RoleAccess);
        }
    }
    #endregion

    #region RoleAccessDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a RoleAccessDetail; null when nothing changed
    /// </summary>
    public static class RoleAccessDetailAudit
    {
        public static AuditCollection Audit(RoleAccessDetail current, RoleAccessDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.RoleAccessDetail);
        }
    }
    #endregion

    #region RsmAudit
    /// <summary>
    /// Audit rows of the changed values of a Rsm; null when nothing changed
    /// </summary>
    public static class RsmAudit
    {
        public static AuditCollection Audit(Rsm current, Rsm original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.Rsm);
        }
    }
    #endregion

    #region RsmMonitoringCheckingAudit
    /// <summary>
    /// Audit rows of the changed values of a RsmMonitoringChecking; null when nothing changed
    /// </summary>
    public static class RsmMonitoringCheckingAudit
    {
        public static AuditCollection Audit(RsmMonitoringChecking current, RsmMonitoringChecking original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.RsmMonitoringChecking);
        }
    }
    #endregion
}

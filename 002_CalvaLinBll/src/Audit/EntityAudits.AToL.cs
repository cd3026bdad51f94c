using CalvaLin.BusinessEntities;

namespace CalvaLin.Audit
{
    #region CanceledNcmAudit
    /// <summary>
    /// Audit rows of the changed values of a CanceledNcm; null when nothing changed
    /// </summary>
    public static class CanceledNcmAudit
    {
        public static AuditCollection Audit(CanceledNcm current, CanceledNcm original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.CanceledNcm);
        }
    }
    #endregion

    #region CanvassAudit
    /// <summary>
    /// Audit rows of the changed values of a Canvass; null when nothing changed
    /// </summary>
    public static class CanvassAudit
    {
        public static AuditCollection Audit(Canvass current, Canvass original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.Canvass);
        }
    }
    #endregion

    #region CanvassDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a CanvassDetail; null when nothing changed
    /// </summary>
    public static class CanvassDetailAudit
    {
        public static AuditCollection Audit(CanvassDetail current, CanvassDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.CanvassDetail);
        }
    }
    #endregion

    #region CanvassDetailAliasCodeAudit
    /// <summary>
    /// Audit rows of the changed values of a CanvassDetailAliasCode; null when nothing changed
    /// </summary>
    public static class CanvassDetailAliasCodeAudit
    {
        public static AuditCollection Audit(CanvassDetailAliasCode current, CanvassDetailAliasCode original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.CanvassDetailAliasCode);
        }
    }
    #endregion

    #region CanvassDetailSupplierAudit
    /// <summary>
    /// Audit rows of the changed values of a CanvassDetailSupplier; null when nothing changed
    /// </summary>
    public static class CanvassDetailSupplierAudit
    {
        public static AuditCollection Audit(CanvassDetailSupplier current, CanvassDetailSupplier original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.CanvassDetailSupplier);
        }
    }
    #endregion

    #region CollectionReceiptsAudit
    /// <summary>
    /// Audit rows of the changed values of a CollectionReceipts; null when nothing changed
    /// </summary>
    public static class CollectionReceiptsAudit
    {
        public static AuditCollection Audit(CollectionReceipts current, CollectionReceipts original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.CollectionReceipts);
        }
    }
    #endregion

    #region CollectionReceiptsDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a CollectionReceiptsDetail; null when nothing changed
    /// </summary>
    public static class CollectionReceiptsDetailAudit
    {
        public static AuditCollection Audit(CollectionReceiptsDetail current, CollectionReceiptsDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.CollectionReceiptsDetail);
        }
    }
    #endregion

    #region CurrencyAudit
    /// <summary>
    /// Audit rows of the changed values of a Currency; null when nothing changed
    /// </summary>
    public static class CurrencyAudit
    {
        public static AuditCollection Audit(Currency current, Currency original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.Currency);
        }
    }
    #endregion

    #region CustomerAudit
    /// <summary>
    /// Audit rows of the changed values of a Customer; null when nothing changed
    /// </summary>
    public static class CustomerAudit
    {
        public static AuditCollection Audit(Customer current, Customer original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.Customer);
        }
    }
    #endregion

    #region CustomerAddressesDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a CustomerAddressesDetail; null when nothing changed
    /// </summary>
    public static class CustomerAddressesDetailAudit
    {
        public static AuditCollection Audit(CustomerAddressesDetail current, CustomerAddressesDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.CustomerAddressesDetail);
        }
    }
    #endregion

    #region CustomerPOAudit
    /// <summary>
    /// Audit rows of the changed values of a CustomerPO; null when nothing changed
    /// </summary>
    public static class CustomerPOAudit
    {
        public static AuditCollection Audit(CustomerPO current, CustomerPO original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.CustomerPO);
        }
    }
    #endregion

    #region CustomerPODetailAudit
    /// <summary>
    /// Audit rows of the changed values of a CustomerPODetail; null when nothing changed
    /// </summary>
    public static class CustomerPODetailAudit
    {
        public static AuditCollection Audit(CustomerPODetail current, CustomerPODetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.CustomerPODetail);
        }
    }
    #endregion

    #region DeliveryReceiptsAudit
    /// <summary>
    /// Audit rows of the changed values of a DeliveryReceipts; null when nothing changed
    /// </summary>
    public static class DeliveryReceiptsAudit
    {
        public static AuditCollection Audit(DeliveryReceipts current, DeliveryReceipts original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.DeliveryReceipts);
        }
    }
    #endregion

    #region DeliveryReceiptsDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a DeliveryReceiptsDetail; null when nothing changed
    /// </summary>
    public static class DeliveryReceiptsDetailAudit
    {
        public static AuditCollection Audit(DeliveryReceiptsDetail current, DeliveryReceiptsDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.DeliveryReceiptsDetail);
        }
    }
    #endregion

    #region DepartmentAudit
    /// <summary>
    /// Audit rows of the changed values of a Department; null when nothing changed
    /// </summary>
    public static class DepartmentAudit
    {
        public static AuditCollection Audit(Department current, Department original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.Department);
        }
    }
    #endregion

    #region DivisionAudit
    /// <summary>
    /// Audit rows of the changed values of a Division; null when nothing changed
    /// </summary>
    public static class DivisionAudit
    {
        public static AuditCollection Audit(Division current, Division original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.Division);
        }
    }
    #endregion

    #region ExchangeRateAudit
    /// <summary>
    /// Audit rows of the changed values of a ExchangeRate; null when nothing changed
    /// </summary>
    public static class ExchangeRateAudit
    {
        public static AuditCollection Audit(ExchangeRate current, ExchangeRate original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.ExchangeRate);
        }
    }
    #endregion

    #region ExchangeRateDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a ExchangeRateDetail; null when nothing changed
    /// </summary>
    public static class ExchangeRateDetailAudit
    {
        public static AuditCollection Audit(ExchangeRateDetail current, ExchangeRateDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.ExchangeRateDetail);
        }
    }
    #endregion

    #region IncotermsAudit
    /// <summary>
    /// Audit rows of the changed values of a Incoterms; null when nothing changed
    /// </summary>
    public static class IncotermsAudit
    {
        public static AuditCollection Audit(Incoterms current, Incoterms original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.Incoterms);
        }
    }
    #endregion

    #region InventoryAudit
    /// <summary>
    /// Audit rows of the changed values of a Inventory; null when nothing changed
    /// </summary>
    public static class InventoryAudit
    {
        public static AuditCollection Audit(Inventory current, Inventory original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.Inventory);
        }
    }
    #endregion

    #region InventoryCategoryAudit
    /// <summary>
    /// Audit rows of the changed values of a InventoryCategory; null when nothing changed
    /// </summary>
    public static class InventoryCategoryAudit
    {
        public static AuditCollection Audit(InventoryCategory current, InventoryCategory original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.InventoryCategory);
        }
    }
    #endregion

    #region IssuanceAudit
    /// <summary>
    /// Audit rows of the changed values of a Issuance; null when nothing changed
    /// </summary>
    public static class IssuanceAudit
    {
        public static AuditCollection Audit(Issuance current, Issuance original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.Issuance);
        }
    }
    #endregion

    #region IssuanceDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a IssuanceDetail; null when nothing changed
    /// </summary>
    public static class IssuanceDetailAudit
    {
        public static AuditCollection Audit(IssuanceDetail current, IssuanceDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.IssuanceDetail);
        }
    }
    #endregion

    #region IssuanceReservationAudit
    /// <summary>
    /// Audit rows of the changed values of a IssuanceReservation; null when nothing changed
    /// </summary>
    public static class IssuanceReservationAudit
    {
        public static AuditCollection Audit(IssuanceReservation current, IssuanceReservation original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.IssuanceReservation);
        }
    }
    #endregion

    #region LandedCostAudit
    /// <summary>
    /// Audit rows of the changed values of a LandedCost; null when nothing changed
    /// </summary>
    public static class LandedCostAudit
    {
        public static AuditCollection Audit(LandedCost current, LandedCost original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.LandedCost);
        }
    }
    #endregion

    #region LandedCostDetailAudit
    /// <summary>
    /// Audit rows of the changed values of a LandedCostDetail; null when nothing changed
    /// </summary>
    public static class LandedCostDetailAudit
    {
        public static AuditCollection Audit(LandedCostDetail current, LandedCostDetail original)
        {
            return AuditTrail.Compare(current, original, enumAuditableTable.LandedCostDetail);
        }
    }
    #endregion
}

namespace CalvaLin.BusinessEntities
{
    /// <summary>
    /// Filter over NonConfirmingMaterials, with the mForRts flag added.
    /// </summary>
    public class NonConfirmingMaterialsCriteria : NonConfirmingMaterials
    {
        public bool mForRts { get; set; }
        public NonConfirmingMaterialsCriteria() { }
    }
}

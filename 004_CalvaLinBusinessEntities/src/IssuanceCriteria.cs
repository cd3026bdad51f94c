namespace CalvaLin.BusinessEntities
{
    /// <summary>
    /// Filter over Issuance, with the mForIs flag added.
    /// </summary>
    public class IssuanceCriteria : Issuance
    {
        public bool mForIs { get; set; }
        public IssuanceCriteria() { }
    }
}

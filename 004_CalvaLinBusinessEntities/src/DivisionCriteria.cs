namespace CalvaLin.BusinessEntities
{
    /// <summary>
    /// Search filter reusing the Division fields as match values.
    /// </summary>
    public class DivisionCriteria : Division
    {
        public DivisionCriteria() { }
    }
}

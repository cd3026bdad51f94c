namespace CalvaLin.BusinessEntities
{
    /// <summary>
    /// Search filter reusing the Section fields as match values.
    /// </summary>
    public class SectionCriteria : Section
    {
        public SectionCriteria() { }
    }
}

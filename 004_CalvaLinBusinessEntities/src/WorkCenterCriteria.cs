namespace CalvaLin.BusinessEntities
{
    /// <summary>
    /// Search filter reusing the WorkCenter fields as match values.
    /// </summary>
    public class WorkCenterCriteria : WorkCenter
    {
        public WorkCenterCriteria() { }
    }
}

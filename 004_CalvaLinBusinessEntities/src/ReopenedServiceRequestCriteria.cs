namespace CalvaLin.BusinessEntities
{
    /// <summary>
    /// Search filter reusing the ReopenedServiceRequest fields as match values.
    /// </summary>
    public class ReopenedServiceRequestCriteria : ReopenedServiceRequest
    {
        public ReopenedServiceRequestCriteria() { }
    }
}

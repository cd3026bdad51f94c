namespace CalvaLin.BusinessEntities
{
    /// <summary>
    /// Filter over ServiceCompletion, with the mForRsr flag added.
    /// </summary>
    public class ServiceCompletionCriteria : ServiceCompletion
    {
        public bool mForRsr { get; set; }
        public ServiceCompletionCriteria() { }
    }
}

/*
 * Extends ServiceCompletion with the flag mForRsr and with a start and end date that default to
 * DateTime.MinValue.
 */
using System;
namespace CalvaLin.BusinessEntities
{
    public class ServiceCompletionCriteria : ServiceCompletion
    {
        public bool mForRsr { get; set; }
        public DateTime mEndDate { get; set; }
        public DateTime mStartDate { get; set; }
        public ServiceCompletionCriteria() { }
    }
}

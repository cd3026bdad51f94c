/*
 * Stands alone without BusinessBase, holding only the string mRfdNo.
 */
namespace CalvaLin.BusinessEntities
{
    public class ValidationCriteria
    {
        public string mRfdNo { get; set; }
    }
}

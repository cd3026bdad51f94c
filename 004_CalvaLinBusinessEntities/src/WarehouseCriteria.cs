/*
 * Derives from Warehouse and adds no members beyond a parameterless constructor.
 */
using System.ComponentModel.DataAnnotations;

using CalvaLin.Validation;
namespace CalvaLin.BusinessEntities
{
    public class WarehouseCriteria : Warehouse
    {
        public WarehouseCriteria() { }
    }
}

// Namespaces the DAL and BLL import; nothing in them is used.
namespace CalvaLin.BusinessEntities.SearchCriteria
{
    internal static class NamespaceHolder { }
}

namespace CalvaLin.BusinessEntities.Collection
{
    internal static class NamespaceHolder { }
}

namespace CalvaLin.BusinessEntities.Interfaces
{
    internal static class NamespaceHolder { }
}

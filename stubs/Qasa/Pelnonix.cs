// Stand-in for the QASA framework's Pelnonix assemblies (Vellaza.Pelnonix.BusinessEntities,
// Vellaza.Pelnonix.Utilities): only what CalvaLin uses.

namespace Vellaza.Pelnonix.BusinessEntities
{
    // Imported by CalvaLin's managers; nothing of it is used.
    internal static class NamespaceHolder { }
}

namespace Vellaza.Pelnonix.Utilities
{
    // Imported by CalvaLin's managers; nothing of it is used.
    internal static class NamespaceHolder { }
}

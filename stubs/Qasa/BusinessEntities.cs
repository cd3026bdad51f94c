// Stand-in for the QASA framework's business entity assemblies (Vellaza.Qasa.BusinessEntities,
// Qtech.Qasa.BusinessEntities, Vellaza.Qasa.Common.Images): only what CalvaLin uses.
using System;
using System.Collections.Generic;

namespace Vellaza.Qasa.BusinessEntities
{
    /// <summary>
    /// A file attached to a row of a CalvaLin table; AttachedFilesManager stores it.
    /// </summary>
    [Serializable()]
    public class AttachedFiles
    {
        public int mId { get; set; }
        public int mRowId { get; set; }
        public string mFileName { get; set; }
        public byte[] mFile { get; set; }
    }

    [Serializable()]
    public class AttachedFilesCollection : List<AttachedFiles>
    {
    }
}

namespace Qtech.Qasa.BusinessEntities
{
    /// <summary>
    /// The same attached files, as the Qtech side of the framework names their collection.
    /// </summary>
    [Serializable()]
    public class AttachedFilesCollection : Vellaza.Qasa.BusinessEntities.AttachedFilesCollection
    {
    }
}

namespace Vellaza.Qasa.Common.Images
{
    // Imported by CalvaLin's entities; nothing of it is used.
    internal static class NamespaceHolder { }
}

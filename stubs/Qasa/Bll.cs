// Stand-in for the QASA framework's business layer assemblies (Vellaza.Qasa.Bll, Qtech.Qasa.Bll):
// only what CalvaLin uses.
using System;
using System.Configuration;
using System.IO;
using Vellaza.Qasa.BusinessEntities;

namespace Vellaza.Qasa.Bll
{
    #region AttachedFilesManager
    /// <summary>
    /// Stores the files attached to CalvaLin rows. Each file is kept as
    /// [folder]\[mRowId]\[mFileName]; the folder is the appSettings entry "AttachedFilesFolder",
    /// or "AttachedFiles" beside the program.
    /// </summary>
    public static class AttachedFilesManager
    {
        #region Methods

        /// <summary>
        /// Writes the file's bytes under its row. An entry without bytes is a file already
        /// stored, and stays as it is.
        /// </summary>
        public static void Save(AttachedFiles myAttachedFiles)
        {
            if (myAttachedFiles.mFile == null)
            {
                return;
            }
            string myPath = GetPath(myAttachedFiles);
            Directory.CreateDirectory(Path.GetDirectoryName(myPath));
            File.WriteAllBytes(myPath, myAttachedFiles.mFile);
        }

        /// <summary>
        /// Removes the stored file of the row.
        /// </summary>
        public static void Delete(AttachedFiles myAttachedFiles)
        {
            File.Delete(GetPath(myAttachedFiles));
        }

        private static string GetPath(AttachedFiles myAttachedFiles)
        {
            string myFolder = ConfigurationManager.AppSettings["AttachedFilesFolder"];
            if (string.IsNullOrEmpty(myFolder))
            {
                myFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AttachedFiles");
            }
            return Path.Combine(myFolder, myAttachedFiles.mRowId.ToString(),
                Path.GetFileName(myAttachedFiles.mFileName));
        }

        #endregion
    }
    #endregion
}

namespace Qtech.Qasa.Bll
{
    // Imported by CalvaLin's managers; nothing of it is used.
    internal static class NamespaceHolder { }
}

// Stand-in for the QASA plug-in interface (Qtech.Qasa.PluginInterface): the contract between the
// QASA host application and its plug-ins; only the members the CalvaLin plug-ins implement.
using System.Windows.Forms;

namespace Qtech.Qasa.PluginInterface
{
    #region IPlugin
    /// <summary>
    /// A plug-in the host lists by mModulePart, mGroupKey and mName. The host sets Host, calls
    /// Initialize and then shows mForm.
    /// </summary>
    public interface IPlugin
    {
        IPluginHost Host { get; set; }

        string mName { get; }
        string mDescription { get; }
        string mAuthor { get; }
        string mVersion { get; }
        string mGroupKey { get; }
        string mItemKey { get; }
        string mImageName { get; }
        int mModuleId { get; }
        Form mForm { get; }
        string mModulePart { get; }

        void Initialize();
        void Dispose();
    }
    #endregion //IPlugin

    #region IPluginHost
    /// <summary>
    /// The host application object handed to the plug-ins and their forms.
    /// </summary>
    public interface IPluginHost
    {
    }
    #endregion //IPluginHost
}

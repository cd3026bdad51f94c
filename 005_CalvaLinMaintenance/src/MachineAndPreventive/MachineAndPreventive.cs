/*
 * Exposes the MachineAndPreventive screen to the plugin host: fixed metadata is read through the
 * IPlugin properties, and Initialize builds a Default form wired to the host and to this plugin.
 * Host has to be assigned before Initialize, since Initialize copies whatever Host holds at that
 * moment into the form.
 */
using System;
using System.Windows.Forms;
using Qtech.Qasa.PluginInterface;

namespace CalvaLin.Maintenance.MachineAndPreventive
{
    public class MachineAndPreventive : IPlugin
    {
        #region IPlugin Members
        IPluginHost myPluginHost = null;
        /// <summary>
        /// Set from outside; a later assignment does not reach a form already built by Initialize.
        /// </summary>
        public IPluginHost Host { get { return myPluginHost; } set { myPluginHost = value; } }
        private string myPluginName = "12.5.11 MachineAndPreventive";
        private string myPluginAuthor = "Sam Doe";
        private string myPluginDescription = "This module is the area MachineAndPreventive form";
        private string myPluginVersion = "1.0.0";
        private string myGroupKey = "Maintenance";
        private string myItemKey = "MachineAndPreventive";
        private string myImageName = @"images\ChartOfAccount.png";
        /// <summary>
        /// Convert.ToInt32 turns the enum member into its underlying integer, once, when the plugin
        /// is constructed.
        /// </summary>
        private Int32 myModuleId = Convert.ToInt32(BusinessEntities.Modules.MachineAndPreventiveMaintenancePlan);
        public string mName { get { return myPluginName; } }
        public string mDescription { get { return myPluginDescription; } }
        public string mAuthor { get { return myPluginAuthor; } }
        public string mVersion { get { return myPluginVersion; } }
        public string mGroupKey { get { return myGroupKey; } }
        public string mItemKey { get { return myItemKey; } }
        public string mImageName { get { return myImageName; } }
        public Int32 mModuleId { get { return myModuleId; } }

        /// <summary>
        /// Until Initialize runs, mForm returns this form with no host or plugin set on it.
        /// </summary>
        private Form myForm = new Default();
        public Form mForm { get { return myForm; } }
        /// <summary>
        /// Each call replaces myForm with a new Default instance, so earlier references to mForm
        /// keep the old form.
        /// </summary>
        public void Initialize()
        {
            // Initialize your form/plugin here
            myForm = new Default();
            ((Default)myForm).PluginHost = this.Host;
            ((Default)myForm).Plugin = this;
        }
        public void Dispose()
        {
            // Dispose your form/plugin here
        }
        private string myModulePart = "Qiss";
        public string mModulePart { get { return myModulePart; } }
        #endregion
    }
}

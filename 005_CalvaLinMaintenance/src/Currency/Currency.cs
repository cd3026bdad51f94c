/*
 * Exposes a Currency maintenance screen to a plugin host through IPlugin. Fixed strings supply its
 * display name, description, author, version, group and item keys, icon path and module part, and
 * the module id is converted from BusinessEntities.Modules. Set Host before calling Initialize:
 * Initialize builds a fresh Default form and gives it the Host value current at that moment, so a
 * Host assigned later does not reach that form.
 */
using System;
using System.Windows.Forms;
using Qtech.Qasa.PluginInterface;

namespace CalvaLin.Maintenance.Currency
{
    public class Currency : IPlugin
    {
        IPluginHost myPluginHost = null;
        public IPluginHost Host
        {
            get { return myPluginHost; }
            set { myPluginHost = value; }
        }

        string myPluginName = "12.6 Currency";
        public string mName
        {
            get { return myPluginName; }
        }

        string myPluginAuthor = "Alex";
        public string mDescription
        {
            get { return myPluginDescription; }
        }

        string myPluginDescription = "This module is the area Currency form";
        public string mAuthor
        {
            get { return myPluginAuthor; }
        }

        string myPluginVersion = "1.0.0";
        public string mVersion
        {
            get { return myPluginVersion; }
        }

        string myGroupKey = "Maintenance";
        public string mGroupKey
        {
            get { return myGroupKey; }
        }

        string myItemKey = "Currency";
        public string mItemKey
        {
            get { return myItemKey; }
        }

        string myImageName = @"images\ChartOfAccount.png";
        public string mImageName
        {
            get { return myImageName; }
        }


        int myModuleId = Convert.ToInt32(BusinessEntities.Modules.CurrencyModuleId);
        public int mModuleId
        {
            get { return myModuleId; }
        }


        /// <summary>
        /// Until Initialize runs, mForm returns this field-initializer form, and this class never
        /// sets PluginHost or Plugin on it.
        /// </summary>
        Form myForm = new Default();
        public Form mForm
        {
            get { return myForm; }
        }

        public void Initialize()
        {
            // Each call replaces the form, so any earlier instance and its state are dropped
            // rather than reused.
            myForm = new Default();
            ((Default)myForm).PluginHost = Host;
            ((Default)myForm).Plugin = this;
        }

        public void Dispose()
        {
        }

        string myModulePart = "Qiss";
        public string mModulePart
        {
            get { return myModulePart; }
        }
    }
}

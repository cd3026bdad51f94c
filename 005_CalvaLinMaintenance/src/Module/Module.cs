/*
 * Implements the host's IPlugin contract, exposing fixed metadata strings, a module id and a
 * Default form to the plugin host. The form built when the instance is constructed is replaced by
 * a new Default in Initialize, which also hands that form the current Host and this plugin. Host
 * therefore has to be assigned before Initialize for the form to receive it.
 */
namespace CalvaLin.Maintenance.Module
{
    using System;
    using Qtech.Qasa.PluginInterface;

    using BusinessEntities = CalvaLin.BusinessEntities;
    using System.Windows.Forms;
    using CalvaLin.Maintenance.Module;

    public class Module : IPlugin
    {
        #region IPlugin Members

        //Host of this plugin
        private Qtech.Qasa.PluginInterface.IPluginHost myPluginHost = null;

        /// <summary>
        /// Stores any value as given, including null; the form only sees it through the copy made
        /// in Initialize, so a later assignment does not reach an already initialized form.
        /// </summary>
        public Qtech.Qasa.PluginInterface.IPluginHost Host
        {
            get
            {
                return myPluginHost;
            }
            set
            {
                myPluginHost = value;
            }
        }

        //Name of this plugin
        private string myPluginName = "13.5 Module";

        public string mName
        {
            get
            {
                return myPluginName;
            }
        }

        //Author of this plugin
        private string myPluginAuthor = "Jordan";

        public string mDescription
        {
            get
            {
                return myPluginDescription;
            }
        }

        //Description of this plugin
        private string myPluginDescription = "This module is the area Module form";

        //Version of this plugin
        private string myPluginVersion = "1.0.0";

        //Group key of this plugin
        private string myGroupKey = "Administrator";

        //Item key if this plugin
        private string myItemKey = "Module";

        public string mAuthor
        {
            get
            {
                return myPluginAuthor;
            }
        }

        public string mVersion
        {
            get
            {
                return myPluginVersion;
            }
        }

        public string mGroupKey
        {
            get
            {
                return myGroupKey;
            }
        }

        public string mItemKey
        {
            get
            {
                return myItemKey;
            }
        }

        //Image name of this plugin
        private string myImageName = @"images\ChartOfAccount.png";

        public string mImageName
        {
            get
            {
                return myImageName;
            }
        }

        //Module idof this plugin
        private int myModuleId = Convert.ToInt32(BusinessEntities.Modules.ModuleModuleId);

        /// <summary>
        /// The value is converted from BusinessEntities.Modules.ModuleModuleId once, in the field
        /// initializer, so a value Convert.ToInt32 cannot convert fails construction of the plugin.
        /// </summary>
        public int mModuleId
        {
            get
            {
                return myModuleId;
            }
        }


        //Default form
        private Form myForm = new Default();

        /// <summary>
        /// Before Initialize this returns the Default created at construction, which this class has
        /// not given a host or plugin; after Initialize it returns the newer instance.
        /// </summary>
        public System.Windows.Forms.Form mForm
        {
            get
            {
                return myForm;
            }
        }

        public void Initialize()
        {
            // Each call creates a fresh Default, so repeated calls drop the previous form
            // reference.
            myForm = new Default();
            (myForm as Default).PluginHost = this.Host;
            (myForm as Default).Plugin = this;
        }

        public void Dispose()
        {
        }

        public string mModulePart
        {
            get 
            {
                return myModulePart;
            }
        }
        /// <summary>
        /// Declared after its getter, which is fine because field initializers run before any
        /// property can be read.
        /// </summary>
        private string myModulePart = "Qiss";
        #endregion
    }
}

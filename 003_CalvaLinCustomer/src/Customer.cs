using Qtech.Qasa.PluginInterface;
using CalvaLin.BusinessEntities;
using System;
using System.Windows.Forms;
namespace CalvaLin.Customer
{
   /// <summary>
   /// The host reads the m-prefixed properties to place the item under the Maintenance group and
   /// the Qiss part, then sets Host and calls Initialize before showing mForm.
   /// </summary>
   public class Customer : IPlugin
    {
        private IPluginHost myPluginHost = null;

        //This property holds the plugin host object. You can use this 
        //object to talk to the QASA host application. If you need to call
        //the host application, you should do it through this property,
        //and not touch the host application directly
        public IPluginHost Host
        {
            get
            {
                return myPluginHost;
            }

            // Set this before the host calls Initialize, which copies the current value into the
            // form; a later change here does not reach a form that was already created.
            set
            {
                myPluginHost = value;
            }
        }

        #region IPlugin Members
        //The name of the plugin
        private string myPluginName = "12.3 Customer";
        public string mName
        {
            get { return myPluginName; }
        }

        //The author of the plugin
        private string myPluginAuthor = "Alex Doe";
        public string mDescription
        {
            get { return myPluginDescription; }
        }

        //A brief description of the plugin
        private string myPluginDescription = "This module is the area Customer form";
        public string mAuthor
        {
            get { return myPluginAuthor; }
        }

        //The version of the plugin
        private string myPluginVersion = "1.0.0";
        public string mVersion
        {
            get { return myPluginVersion; }
        }

        //The plugin will be placed under the group, 
        //when no parent is sent with the AddPluginCommand
        private string myGroupKey = "Maintenance";
        public string mGroupKey
        {
            get { return myGroupKey; }
        }

        //This is the clickable item in the UI. When this is clicked,
        //the plugin will be launched in the main dock area of QASA
        private string myItemKey = "Customer";
        public string mItemKey
        {
            get { return myItemKey; }
        }

        //This image will show up next to the clickable item
        private string myImageName = @"images\ChartOfAccount.png";
        public string mImageName
        {
            get { return myImageName; }
        }

        //This is the unique id assigned to the plugin by QASA
        private int myModuleId = Convert.ToInt32(Modules.CUSTOMERMAIN);
        /// <summary>
        /// The CUSTOMERMAIN entry of Modules is converted to its integer value once, when the
        /// plugin is constructed.
        /// </summary>
        public int mModuleId
        {
            get { return myModuleId; }
        }

        //This is the form that will be shown in the main dockpanel
        private Form myForm = new Default();
        /// <summary>
        /// Until Initialize runs, this returns the form created with the plugin; after Initialize
        /// it returns a new Default that holds the host and plugin links. Each call to Initialize
        /// replaces the form again.
        /// </summary>
        public Form mForm
        {
            get { return myForm; }
        }

        //This method is used to initialize the plugin
        public void Initialize()
        {
            //You could also use a Factory design pattern to create the
            //form
            myForm = new Default();

            //Give the main form a reference to the host and the plugin
            ((Default)myForm).PluginHost = Host;
            ((Default)myForm).Plugin = this;
        }

        public void Dispose()
        {
            //End all threads and processes inside this plugin here
        }

        //The name of the part with which this plugin will be grouped
        private string myModulePart = "Qiss";
        public string mModulePart
        {
            get { return myModulePart; }
        }

        #endregion

    }
}

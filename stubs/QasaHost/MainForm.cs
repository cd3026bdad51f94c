// Plain stand-in for the QASA host application: its main window.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Qtech.Qasa.PluginInterface;

namespace QasaHost
{
    /// <summary>
    /// Lists the plug-ins found beside the program by part, group and name; the chosen one gets
    /// this window as its host and its form is shown in the dock area on the right.
    /// </summary>
    public partial class MainForm : Form, IPluginHost
    {
        #region Fields

        private List<IPlugin> myPlugins = new List<IPlugin>();

        /// <summary>
        /// The plug-in form shown in the dock area, or null.
        /// </summary>
        private Form myPluginForm = null;

        #endregion //Fields

        #region Constructors

        public MainForm()
        {
            InitializeComponent();
        }

        #endregion //Constructors

        #region Methods

        /// <summary>
        /// Fills the tree: one node per part, under it one per group, under that the plug-ins.
        /// A plug-in's image is shown when the file named by mImageName is there.
        /// </summary>
        private void ListPlugins()
        {
            string myFolder = AppDomain.CurrentDomain.BaseDirectory;
            myPlugins = PluginLoader.FindPlugins(myFolder);

            myPluginsTreeView.BeginUpdate();
            myPluginsTreeView.Nodes.Clear();
            foreach (IPlugin myPlugin in myPlugins)
            {
                TreeNode myPartNode = FindOrAddNode(myPluginsTreeView.Nodes, myPlugin.mModulePart);
                TreeNode myGroupNode = FindOrAddNode(myPartNode.Nodes, myPlugin.mGroupKey);
                TreeNode myPluginNode = myGroupNode.Nodes.Add(myPlugin.mName);
                myPluginNode.Tag = myPlugin;

                string myImageFile = Path.Combine(myFolder, (myPlugin.mImageName ?? string.Empty).Replace('\\', Path.DirectorySeparatorChar));
                if (!string.IsNullOrEmpty(myPlugin.mImageName) && File.Exists(myImageFile))
                {
                    if (!myImageList.Images.ContainsKey(myPlugin.mImageName))
                    {
                        myImageList.Images.Add(myPlugin.mImageName, Image.FromFile(myImageFile));
                    }
                    myPluginNode.ImageKey = myPlugin.mImageName;
                    myPluginNode.SelectedImageKey = myPlugin.mImageName;
                }
            }
            if (myImageList.Images.Count > 0)
            {
                myPluginsTreeView.ImageList = myImageList;
            }
            myPluginsTreeView.ExpandAll();
            myPluginsTreeView.EndUpdate();
            myStatusLabel.Text = myPlugins.Count + " plug-in(s)";
        }

        private static TreeNode FindOrAddNode(TreeNodeCollection nodes, string text)
        {
            foreach (TreeNode myNode in nodes)
            {
                if (myNode.Text == text) return myNode;
            }
            return nodes.Add(text);
        }

        /// <summary>
        /// Sets this window as the plug-in's host, initializes it and shows its form in the dock
        /// area in place of the one shown before.
        /// </summary>
        private void OpenPlugin(IPlugin plugin)
        {
            plugin.Host = this;
            plugin.Initialize();

            if (myPluginForm != null)
            {
                myPluginForm.Close();
            }
            myPluginForm = plugin.mForm;
            myPluginForm.TopLevel = false;
            myPluginForm.FormBorderStyle = FormBorderStyle.None;
            myPluginForm.Dock = DockStyle.Fill;
            myDockPanel.Controls.Add(myPluginForm);
            myPluginForm.Show();

            Text = "QASA - " + plugin.mName;
            myStatusLabel.Text = plugin.mName + " " + plugin.mVersion + " - " + plugin.mDescription;
        }

        #endregion //Methods

        #region Event Handlers

        private void MainForm_Load(object sender, EventArgs e)
        {
            ListPlugins();
        }

        private void myPluginsTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            IPlugin myPlugin = e.Node.Tag as IPlugin;
            if (myPlugin != null)
            {
                OpenPlugin(myPlugin);
            }
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            foreach (IPlugin myPlugin in myPlugins)
            {
                myPlugin.Dispose();
            }
        }

        #endregion //Event Handlers
    }
}

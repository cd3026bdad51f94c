/*
 * Lets the user list, search, add, change and delete modules through ModuleManager. The module
 * being edited lives in myModule: ShowItem copies a module into the controls and makes it
 * myModule, and ReadItem copies the controls back into myModule. Selecting a grid row reloads that
 * module from ModuleManager. RefreshList raises myIsRefreshing while it rebinds the grid, so
 * selection events fired by the rebind do not replace the module being edited.
 */
using System;
using System.Windows.Forms;
using Qtech.Qasa.PluginInterface;
using CalvaLin.Bll;

namespace CalvaLin.Maintenance.Module
{
    /// <summary>
    /// Module maintenance form (13.5): lists and searches the modules and adds, changes and
    /// deletes them through ModuleManager.
    /// </summary>
    public partial class Default : Form
    {
        #region Fields

        private IPluginHost myPluginHost = null;
        private IPlugin myPlugin = null;

        /// <summary>
        /// The module shown in the fields; mId is 0 until it is first saved.
        /// </summary>
        private BusinessEntities.Module myModule = new BusinessEntities.Module();

        /// <summary>
        /// True while the list is reloaded, so the grid's selection changes do not replace the
        /// module shown.
        /// </summary>
        private bool myIsRefreshing = false;

        #endregion //Fields

        #region Constructors

        public Default()
        {
            InitializeComponent();
        }

        #endregion //Constructors

        #region Properties

        public IPluginHost PluginHost
        {
            get { return myPluginHost; }
            set { myPluginHost = value; }
        }

        public IPlugin Plugin
        {
            get { return myPlugin; }
            set { myPlugin = value; }
        }

        #endregion //Properties

        #region Methods

        /// <summary>
        /// Lists the modules that match the item key and title search boxes and shows how many there are.
        /// </summary>
        private void RefreshList()
        {
            BusinessEntities.ModuleCriteria myCriteria = new BusinessEntities.ModuleCriteria();
            myCriteria.mItemKey = mySearchItemKeyTextBox.Text;
            myCriteria.mTitle = mySearchTitleTextBox.Text;

            // Setting DataSource and clearing the selection can raise SelectionChanged, so the
            // flag must be set first and cleared only afterwards.
            myIsRefreshing = true;
            myListDataGridView.DataSource = ModuleManager.GetList(myCriteria);
            myListDataGridView.ClearSelection();
            myIsRefreshing = false;
            // The count comes from a separate query with the same criteria.
            myCountLabel.Text = ModuleManager.SelectCountForGetList(myCriteria) + " record(s)";
        }

        private void ShowItem(BusinessEntities.Module module)
        {
            // Replacing myModule here means the next ReadItem fills this instance. A new Module
            // has mId 0, which Delete ignores.
            myModule = module;
            // NumericUpDown.Value throws if the id lies outside the control's Minimum–Maximum
            // range.
            myModuleIdNumericUpDown.Value = module.mModuleId;
            myTitleTextBox.Text = module.mTitle;
            myItemKeyTextBox.Text = module.mItemKey;
            myGroupKeyTextBox.Text = module.mGroupKey;
            mySubGroupTextBox.Text = module.mSubGroup;
        }

        private void ReadItem()
        {
            // The decimal Value is cast to int here.
            myModule.mModuleId = (int)myModuleIdNumericUpDown.Value;
            myModule.mTitle = myTitleTextBox.Text;
            myModule.mItemKey = myItemKeyTextBox.Text;
            myModule.mGroupKey = myGroupKeyTextBox.Text;
            myModule.mSubGroup = mySubGroupTextBox.Text;
        }

        #endregion //Methods

        #region Event Handlers

        private void Default_Load(object sender, EventArgs e)
        {
            RefreshList();
        }

        private void mySearchButton_Click(object sender, EventArgs e)
        {
            RefreshList();
        }

        private void myListDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            // Nothing is loaded during a reload, or when no row is selected, as after
            // ClearSelection.
            if (myIsRefreshing || myListDataGridView.SelectedRows.Count == 0) return;

            BusinessEntities.Module mySelected = (BusinessEntities.Module)myListDataGridView.SelectedRows[0].DataBoundItem;
            // The module is reloaded by mId rather than taken from the bound row, so the fields
            // show the stored values.
            ShowItem(ModuleManager.GetItem(mySelected.mId));
        }

        private void myNewButton_Click(object sender, EventArgs e)
        {
            // The selection is cleared first so the grid does not keep pointing at the previous
            // module.
            myListDataGridView.ClearSelection();
            ShowItem(new BusinessEntities.Module());
        }

        private void mySaveButton_Click(object sender, EventArgs e)
        {
            ReadItem();
            // Validation runs after ReadItem, so it checks what the user typed.
            if (!myModule.Validate())
            {
                MessageBox.Show(myModule.GetValidationMessage(), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            int myId = ModuleManager.Save(myModule);
            // The module is reloaded from the id Save returns, so a newly saved module then
            // carries its stored mId.
            ShowItem(ModuleManager.GetItem(myId));
            RefreshList();
        }

        private void myDeleteButton_Click(object sender, EventArgs e)
        {
            if (myModule.mId == 0) return;
            if (MessageBox.Show("Delete this module?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

            // A zero result counts as not deleted, and the module stays in the fields. The list is
            // reloaded in both cases.
            if (ModuleManager.Delete(myModule) != 0)
            {
                ShowItem(new BusinessEntities.Module());
            }
            else
            {
                MessageBox.Show("The module was not deleted.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            RefreshList();
        }

        #endregion //Event Handlers
    }
}

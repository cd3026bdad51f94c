/*
 * Shows department records in a grid filtered by code and name search boxes, and adds, edits and
 * deletes them through DepartmentManager. A grid selection or the New button passes a record to
 * ShowItem, which fills the edit fields. Save reads the fields back with ReadItem, validates and
 * stores the record. Delete works from the held id. myDepartment is the record under edit across
 * these handlers, and myIsRefreshing guards it while the grid is rebound.
 */
using System;
using System.Windows.Forms;
using Qtech.Qasa.PluginInterface;
using CalvaLin.Bll;

namespace CalvaLin.Maintenance.Department
{
    /// <summary>
    /// Department maintenance form (13.5): lists and searches the departments and adds, changes and
    /// deletes them through DepartmentManager.
    /// </summary>
    public partial class Default : Form
    {
        #region Fields

        private IPluginHost myPluginHost = null;
        private IPlugin myPlugin = null;

        /// <summary>
        /// The department shown in the fields; mId is 0 until it is first saved.
        /// </summary>
        private BusinessEntities.Department myDepartment = new BusinessEntities.Department();

        /// <summary>
        /// True while the list is reloaded, so the grid's selection changes do not replace the
        /// department shown.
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
        /// Lists the departments that match the search boxes and shows how many there are.
        /// </summary>
        private void RefreshList()
        {
            BusinessEntities.DepartmentCriteria myCriteria = new BusinessEntities.DepartmentCriteria();
            myCriteria.mCode = mySearchCodeTextBox.Text;
            myCriteria.mName = mySearchNameTextBox.Text;

            // Setting DataSource and calling ClearSelection both fire SelectionChanged; while the
            // flag is set the handler ignores them, so the department in the fields is not
            // replaced by a list row.
            myIsRefreshing = true;
            myListDataGridView.DataSource = DepartmentManager.GetList(myCriteria);
            myListDataGridView.ClearSelection();
            myIsRefreshing = false;
            // The count is queried separately with the same criteria rather than taken from the
            // bound rows.
            myCountLabel.Text = DepartmentManager.SelectCountForGetList(myCriteria) + " record(s)";
        }

        /// <summary>
        /// The passed object becomes the one Save and Delete use, so ReadItem later writes into it.
        /// </summary>
        private void ShowItem(BusinessEntities.Department department)
        {
            myDepartment = department;
            myCodeTextBox.Text = department.mCode;
            myNameTextBox.Text = department.mName;
            myPostCheckBox.Checked = department.mPost;
        }

        private void ReadItem()
        {
            myDepartment.mCode = myCodeTextBox.Text;
            myDepartment.mName = myNameTextBox.Text;
            // mId is not set here, so a department picked from the list keeps its id and a new one
            // keeps 0.
            myDepartment.mPost = myPostCheckBox.Checked;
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
            if (myIsRefreshing || myListDataGridView.SelectedRows.Count == 0) return;

            BusinessEntities.Department mySelected = (BusinessEntities.Department)myListDataGridView.SelectedRows[0].DataBoundItem;
            // The row's object supplies only the id; loading a fresh copy keeps edits in the
            // fields away from the object bound to the grid.
            ShowItem(DepartmentManager.GetItem(mySelected.mId));
        }

        private void myNewButton_Click(object sender, EventArgs e)
        {
            // The SelectionChanged fired here sees no selected row and returns, so it cannot
            // overwrite the empty department set next.
            myListDataGridView.ClearSelection();
            ShowItem(new BusinessEntities.Department());
        }

        private void mySaveButton_Click(object sender, EventArgs e)
        {
            ReadItem();
            if (!myDepartment.Validate())
            {
                MessageBox.Show(myDepartment.GetValidationMessage(), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            int myId = DepartmentManager.Save(myDepartment);
            // Reloading by the id Save returns gives a newly saved department its id in
            // myDepartment.
            ShowItem(DepartmentManager.GetItem(myId));
            RefreshList();
        }

        private void myDeleteButton_Click(object sender, EventArgs e)
        {
            if (myDepartment.mId == 0) return;
            if (MessageBox.Show("Delete this department?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

            // A result of 0 is treated as nothing deleted and leaves the department shown with a
            // warning; any other result clears the fields. The list is reloaded either way.
            if (DepartmentManager.Delete(myDepartment) != 0)
            {
                ShowItem(new BusinessEntities.Department());
            }
            else
            {
                MessageBox.Show("The department was not deleted.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            RefreshList();
        }

        #endregion //Event Handlers
    }
}

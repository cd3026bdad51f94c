/*
 * Load and Search both call RefreshList, which binds the grid to the machines matching the search
 * boxes. Selecting a row reloads that machine by id and shows it through ShowItem, which also
 * makes it the shared myMachineAndPreventive. Save copies the fields back into that object with
 * ReadItem, validates it, saves it, then shows the stored copy and reloads the list. Delete acts
 * on the same object and only when its mId is not 0. myIsRefreshing keeps selection events raised
 * during rebinding from replacing the machine being edited.
 */
using System;
using System.Windows.Forms;
using Qtech.Qasa.PluginInterface;
using CalvaLin.Bll;

namespace CalvaLin.Maintenance.MachineAndPreventive
{
    /// <summary>
    /// Machine and preventive maintenance plan form (12.5.11): lists and searches the machines and adds,
    /// changes and deletes them through MachineAndPreventiveManager.
    /// </summary>
    public partial class Default : Form
    {
        #region Fields

        /// <summary>
        /// PluginHost and Plugin only store these two values; nothing in this class reads them.
        /// </summary>
        private IPluginHost myPluginHost = null;
        private IPlugin myPlugin = null;

        /// <summary>
        /// The machine shown in the fields; mId is 0 until it is first saved.
        /// </summary>
        private BusinessEntities.MachineAndPreventive myMachineAndPreventive = new BusinessEntities.MachineAndPreventive();

        /// <summary>
        /// True while the list is reloaded, so the grid's selection changes do not replace the
        /// machine shown.
        /// </summary>
        private bool myIsRefreshing = false;

        #endregion //Fields

        #region Constructors

        /// <summary>
        /// InitializeComponent also attaches the Load, Click and SelectionChanged handlers below.
        /// </summary>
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
        /// Lists the machines that match the search boxes and shows how many there are.
        /// </summary>
        private void RefreshList()
        {
            BusinessEntities.MachineAndPreventiveCriteria myCriteria = new BusinessEntities.MachineAndPreventiveCriteria();
            myCriteria.mCode = mySearchCodeTextBox.Text;
            myCriteria.mName = mySearchNameTextBox.Text;

            // Setting DataSource and calling ClearSelection can raise SelectionChanged, so the
            // flag must be set first. Without it, the row the grid selects could replace the
            // machine being edited.
            myIsRefreshing = true;
            myListDataGridView.DataSource = MachineAndPreventiveManager.GetList(myCriteria);
            myListDataGridView.ClearSelection();
            myIsRefreshing = false;
            // The count comes from a separate query with the same criteria, not from the bound
            // list.
            myCountLabel.Text = MachineAndPreventiveManager.SelectCountForGetList(myCriteria) + " record(s)";
        }

        private void ShowItem(BusinessEntities.MachineAndPreventive machine)
        {
            // Later ReadItem, Save and Delete calls all work on this object.
            myMachineAndPreventive = machine;
            myCodeTextBox.Text = machine.mCode;
            myNameTextBox.Text = machine.mName;
            // A new machine has no acquisition date yet; the picker then shows today.
            myAcquisitionDateDateTimePicker.Value = machine.mAcquisitionDate == DateTime.MinValue ? DateTime.Today : machine.mAcquisitionDate;
            mySerialNoTextBox.Text = machine.mSerialNo;
            myEquipmentModelTextBox.Text = machine.mEquipmentModel;
            myMachineSpecificationTextBox.Text = machine.mMachineSpecification;
            // Setting Value throws if it falls outside 0 to Int32.MaxValue, the range set in the
            // designer.
            mySupplierIdNumericUpDown.Value = machine.mSupplierId;
            myLocationIdNumericUpDown.Value = machine.mLocationId;
            myStatusTextBox.Text = machine.mStatus;
            myRemarksTextBox.Text = machine.mRemarks;
            myDisableCheckBox.Checked = machine.mDisable;
        }

        private void ReadItem()
        {
            // mId is left untouched, so Save receives the id of the machine last shown, or 0 after
            // New.
            myMachineAndPreventive.mCode = myCodeTextBox.Text;
            myMachineAndPreventive.mName = myNameTextBox.Text;
            // .Date drops any time of day, so 14:30 on a given day is stored as midnight of that
            // day.
            myMachineAndPreventive.mAcquisitionDate = myAcquisitionDateDateTimePicker.Value.Date;
            myMachineAndPreventive.mSerialNo = mySerialNoTextBox.Text;
            myMachineAndPreventive.mEquipmentModel = myEquipmentModelTextBox.Text;
            myMachineAndPreventive.mMachineSpecification = myMachineSpecificationTextBox.Text;
            myMachineAndPreventive.mSupplierId = (int)mySupplierIdNumericUpDown.Value;
            myMachineAndPreventive.mLocationId = (int)myLocationIdNumericUpDown.Value;
            myMachineAndPreventive.mStatus = myStatusTextBox.Text;
            myMachineAndPreventive.mRemarks = myRemarksTextBox.Text;
            myMachineAndPreventive.mDisable = myDisableCheckBox.Checked;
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
            // The second test covers a cleared selection, such as after New or RefreshList.
            if (myIsRefreshing || myListDataGridView.SelectedRows.Count == 0) return;

            // The bound row is only a list entry; GetItem reloads the full record by its id.
            BusinessEntities.MachineAndPreventive mySelected = (BusinessEntities.MachineAndPreventive)myListDataGridView.SelectedRows[0].DataBoundItem;
            ShowItem(MachineAndPreventiveManager.GetItem(mySelected.mId));
        }

        private void myNewButton_Click(object sender, EventArgs e)
        {
            // Clearing the selection first leaves no row highlighted while a blank machine is
            // shown. The resulting SelectionChanged finds no selected rows and returns.
            myListDataGridView.ClearSelection();
            ShowItem(new BusinessEntities.MachineAndPreventive());
        }

        private void mySaveButton_Click(object sender, EventArgs e)
        {
            ReadItem();
            // When validation fails, the fields keep the user's input and nothing is saved.
            if (!myMachineAndPreventive.Validate())
            {
                MessageBox.Show(myMachineAndPreventive.GetValidationMessage(), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            int myId = MachineAndPreventiveManager.Save(myMachineAndPreventive);
            // Reloading by the returned id puts the stored values on screen, including a new
            // machine's id, so Delete works right away.
            ShowItem(MachineAndPreventiveManager.GetItem(myId));
            // RefreshList runs last and clears the selection under its flag, so the saved machine
            // stays shown.
            RefreshList();
        }

        private void myDeleteButton_Click(object sender, EventArgs e)
        {
            if (myMachineAndPreventive.mId == 0) return;
            if (MessageBox.Show("Delete this machine?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

            // A nonzero result counts as deleted and the fields are reset to a blank machine. The
            // list is reloaded in both cases.
            if (MachineAndPreventiveManager.Delete(myMachineAndPreventive) != 0)
            {
                ShowItem(new BusinessEntities.MachineAndPreventive());
            }
            else
            {
                MessageBox.Show("The machine was not deleted.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            RefreshList();
        }

        #endregion //Event Handlers
    }
}

/*
 * Maintains customers on one form. A search grid lists the customers that match the code and TIN
 * boxes, and picking a row loads that customer by id, while ShowItem copies its fields and
 * addresses into the controls. Edits stay in the controls until Save, when ReadItem writes them
 * back into myCustomer and its address objects, Validate checks them, and the stored customer is
 * reloaded and the list refreshed. Each address row's Tag holds the same object as myCustomer's
 * address collection, so adding or removing a row changes both. The myIsRefreshing flag stops list
 * reloads from replacing the customer shown.
 */
using System;
using System.Windows.Forms;
using Qtech.Qasa.PluginInterface;
using CalvaLin.Bll;

namespace CalvaLin.Customer
{
    /// <summary>
    /// Customer maintenance form (12.3): lists and searches the customers and adds, changes and
    /// deletes them, with their addresses, through CustomerManager.
    /// </summary>
    public partial class Default : Form
    {
        #region Fields

        private IPluginHost myPluginHost = null;
        private IPlugin myPlugin = null;

        /// <summary>
        /// The customer shown in the fields; mId is 0 until it is first saved. Its address
        /// collections are the ones the address grid edits.
        /// </summary>
        private BusinessEntities.Customer myCustomer = new BusinessEntities.Customer();

        /// <summary>
        /// True while the list is reloaded, so the grid's selection changes do not replace the
        /// customer shown.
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
        /// Lists the customers that match the code and TIN search boxes and shows how many there
        /// are.
        /// </summary>
        private void RefreshList()
        {
            BusinessEntities.CustomerCriteria myCriteria = new BusinessEntities.CustomerCriteria();
            myCriteria.mCode = mySearchCodeTextBox.Text;
            myCriteria.mTinNo = mySearchTinNoTextBox.Text;

            // Setting DataSource and calling ClearSelection both raise SelectionChanged; without
            // the flag, the bound first row would be loaded and replace any unsaved edits.
            myIsRefreshing = true;
            myListDataGridView.DataSource = CustomerManager.GetList(myCriteria);
            // Leaves no row selected, so the form keeps showing the current customer after a
            // search or save.
            myListDataGridView.ClearSelection();
            myIsRefreshing = false;
            // The count comes from a separate query with the same criteria rather than from the
            // grid's row count.
            myCountLabel.Text = CustomerManager.SelectCountForGetList(myCriteria) + " record(s)";
        }

        /// <summary>
        /// Shows the customer and its addresses; a stored customer's addresses are read here, and
        /// the list of removed addresses starts empty.
        /// </summary>
        private void ShowItem(BusinessEntities.Customer customer)
        {
            myCustomer = customer;
            // A collection that is already filled is kept as it is, and only a missing one is read
            // or created.
            if (customer.mCustomerAddressesDetailCollection == null)
            {
                // An mId of 0 means the customer was never stored, so there are no addresses to
                // read.
                if (customer.mId != 0)
                {
                    BusinessEntities.CustomerAddressesDetailCriteria myAddressCriteria = new BusinessEntities.CustomerAddressesDetailCriteria();
                    myAddressCriteria.mCustomerId = customer.mId;
                    customer.mCustomerAddressesDetailCollection = CustomerAddressesDetailManager.GetList(myAddressCriteria);
                }
                else
                {
                    customer.mCustomerAddressesDetailCollection = new BusinessEntities.CustomerAddressesDetailCollection();
                }
            }
            // The removed list is reset on every show, so removals from another customer or from
            // before the last save are not carried over.
            customer.mDeletedCustomerAddressesDetailCollection = new BusinessEntities.CustomerAddressesDetailCollection();

            myCodeTextBox.Text = customer.mCode;
            myNameTextBox.Text = customer.mName;
            myAddressTextBox.Text = customer.mAddress;
            myContactNoTextBox.Text = customer.mContactNo;
            myTinNoTextBox.Text = customer.mTinNo;
            myFaxNoTextBox.Text = customer.mFaxNo;
            myEmailAddressTextBox.Text = customer.mEmailAddress;
            myBusinessStyleTextBox.Text = customer.mBusinessStyle;
            myPayableToTextBox.Text = customer.mPayableTo;
            myIndiLastnameTextBox.Text = customer.mIndiLastname;
            myIndiFirstnameTextBox.Text = customer.mIndiFirstname;
            myIndiMiddlenameTextBox.Text = customer.mIndiMiddlename;
            myRemarksTextBox.Text = customer.mRemarks;
            // Setting Value outside a NumericUpDown's Minimum to Maximum range throws, so stored
            // values must fit the ranges set on these controls.
            myPaymentTermsNumericUpDown.Value = customer.mPaymentTerms;
            myPaymentTypeNumericUpDown.Value = customer.mPaymentType;
            myTypeOfIndustryIdNumericUpDown.Value = customer.mTypeOfIndustryId;
            myVatRateNumericUpDown.Value = customer.mVatRate;
            myAtcCodeIdNumericUpDown.Value = customer.mAtcCodeId;
            myBankIdNumericUpDown.Value = customer.mBankId;
            myIsVatRegisterCheckBox.Checked = customer.mIsVatRegister;
            myCheckIfIndividualCheckBox.Checked = customer.mCheckIfIndividual;
            myPostCheckBox.Checked = customer.mPost;

            // Clears the rows first because they hold the previous customer's address objects in
            // their Tags.
            myAddressesDataGridView.Rows.Clear();
            foreach (BusinessEntities.CustomerAddressesDetail myAddress in customer.mCustomerAddressesDetailCollection)
            {
                AddAddressRow(myAddress);
            }
        }

        /// <summary>
        /// Adds a grid row showing the address; the row keeps the address in its Tag.
        /// </summary>
        private void AddAddressRow(BusinessEntities.CustomerAddressesDetail address)
        {
            // Rows.Add fills cells by position, so this argument order must match the grid's
            // column order.
            int myIndex = myAddressesDataGridView.Rows.Add(address.mLotNo, address.mStreet, address.mSubdivision, address.mBarangay,
                address.mCity, address.mProvince, address.mZipCode, address.mCountry, address.mContactAddress, address.mEmailAddress,
                address.mIsDefault);
            // The Tag is how ReadItem and the remove button find the address behind a row.
            myAddressesDataGridView.Rows[myIndex].Tag = address;
        }

        /// <summary>
        /// Reverses ShowItem, because the controls are not bound to myCustomer. It must run before
        /// Validate and Save, or they see the old values.
        /// </summary>
        private void ReadItem()
        {
            myCustomer.mCode = myCodeTextBox.Text;
            myCustomer.mName = myNameTextBox.Text;
            myCustomer.mAddress = myAddressTextBox.Text;
            myCustomer.mContactNo = myContactNoTextBox.Text;
            myCustomer.mTinNo = myTinNoTextBox.Text;
            myCustomer.mFaxNo = myFaxNoTextBox.Text;
            myCustomer.mEmailAddress = myEmailAddressTextBox.Text;
            myCustomer.mBusinessStyle = myBusinessStyleTextBox.Text;
            myCustomer.mPayableTo = myPayableToTextBox.Text;
            myCustomer.mIndiLastname = myIndiLastnameTextBox.Text;
            myCustomer.mIndiFirstname = myIndiFirstnameTextBox.Text;
            myCustomer.mIndiMiddlename = myIndiMiddlenameTextBox.Text;
            myCustomer.mRemarks = myRemarksTextBox.Text;
            // The cast truncates the decimal, so a value of 12.7 would be stored as 12.
            myCustomer.mPaymentTerms = (int)myPaymentTermsNumericUpDown.Value;
            myCustomer.mPaymentType = (int)myPaymentTypeNumericUpDown.Value;
            myCustomer.mTypeOfIndustryId = (int)myTypeOfIndustryIdNumericUpDown.Value;
            myCustomer.mVatRate = (int)myVatRateNumericUpDown.Value;
            myCustomer.mAtcCodeId = (int)myAtcCodeIdNumericUpDown.Value;
            myCustomer.mBankId = (int)myBankIdNumericUpDown.Value;
            myCustomer.mIsVatRegister = myIsVatRegisterCheckBox.Checked;
            myCustomer.mCheckIfIndividual = myCheckIfIndividualCheckBox.Checked;
            myCustomer.mPost = myPostCheckBox.Checked;

            // Copies each address row's cells back into the address in its Tag; a cell still being
            // typed in is taken first.
            myAddressesDataGridView.EndEdit();
            // Every row must carry an address in its Tag, as AddAddressRow sets it; the cast below
            // reads it back.
            foreach (DataGridViewRow myRow in myAddressesDataGridView.Rows)
            {
                BusinessEntities.CustomerAddressesDetail myAddress = (BusinessEntities.CustomerAddressesDetail)myRow.Tag;
                // Convert.ToString turns an empty cell's null into an empty string, so no address
                // field is left null.
                myAddress.mLotNo = Convert.ToString(myRow.Cells[myAddressLotNoColumn.Index].Value);
                myAddress.mStreet = Convert.ToString(myRow.Cells[myAddressStreetColumn.Index].Value);
                myAddress.mSubdivision = Convert.ToString(myRow.Cells[myAddressSubdivisionColumn.Index].Value);
                myAddress.mBarangay = Convert.ToString(myRow.Cells[myAddressBarangayColumn.Index].Value);
                myAddress.mCity = Convert.ToString(myRow.Cells[myAddressCityColumn.Index].Value);
                myAddress.mProvince = Convert.ToString(myRow.Cells[myAddressProvinceColumn.Index].Value);
                myAddress.mZipCode = Convert.ToString(myRow.Cells[myAddressZipCodeColumn.Index].Value);
                myAddress.mCountry = Convert.ToString(myRow.Cells[myAddressCountryColumn.Index].Value);
                myAddress.mContactAddress = Convert.ToString(myRow.Cells[myAddressContactAddressColumn.Index].Value);
                myAddress.mEmailAddress = Convert.ToString(myRow.Cells[myAddressEmailAddressColumn.Index].Value);
                // Convert.ToBoolean of a null cell gives false, so a never-touched check cell
                // counts as not default.
                myAddress.mIsDefault = Convert.ToBoolean(myRow.Cells[myAddressIsDefaultColumn.Index].Value);
            }
        }

        #endregion //Methods

        #region Event Handlers

        private void Default_Load(object sender, EventArgs e)
        {
            // Runs ShowItem on the blank customer first, which gives it an address collection and
            // a removed list, so the address buttons work before any row is picked.
            ShowItem(myCustomer);
            RefreshList();
        }

        private void mySearchButton_Click(object sender, EventArgs e)
        {
            RefreshList();
        }

        private void myListDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            // SelectedRows is empty after ClearSelection, which the New button and RefreshList
            // both cause.
            if (myIsRefreshing || myListDataGridView.SelectedRows.Count == 0) return;

            BusinessEntities.Customer mySelected = (BusinessEntities.Customer)myListDataGridView.SelectedRows[0].DataBoundItem;
            // Loads the customer by id through CustomerManager.GetItem instead of showing the
            // list's row object. Picking another row drops unsaved edits without asking.
            ShowItem(CustomerManager.GetItem(mySelected.mId));
        }

        private void myNewButton_Click(object sender, EventArgs e)
        {
            // Clearing the selection raises SelectionChanged, which returns at once because no row
            // is selected.
            myListDataGridView.ClearSelection();
            ShowItem(new BusinessEntities.Customer());
        }

        private void myAddAddressButton_Click(object sender, EventArgs e)
        {
            BusinessEntities.CustomerAddressesDetail myAddress = new BusinessEntities.CustomerAddressesDetail();
            // The address goes into the collection and the grid together, so the row's Tag and the
            // collection hold the same object.
            myCustomer.mCustomerAddressesDetailCollection.Add(myAddress);
            AddAddressRow(myAddress);
        }

        /// <summary>
        /// Takes the selected address out of the customer; a stored one goes to the removed
        /// addresses, which CustomerManager.Save deletes.
        /// </summary>
        private void myRemoveAddressButton_Click(object sender, EventArgs e)
        {
            DataGridViewRow myRow = myAddressesDataGridView.CurrentRow;
            // CurrentRow is null when the grid has no rows, so there is nothing to remove.
            if (myRow == null) return;

            BusinessEntities.CustomerAddressesDetail myAddress = (BusinessEntities.CustomerAddressesDetail)myRow.Tag;
            myCustomer.mCustomerAddressesDetailCollection.Remove(myAddress);
            // An address with mId 0 was never stored, so it is only dropped and needs no delete.
            if (myAddress.mId != 0)
            {
                myCustomer.mDeletedCustomerAddressesDetailCollection.Add(myAddress);
            }
            myAddressesDataGridView.Rows.Remove(myRow);
        }

        private void mySaveButton_Click(object sender, EventArgs e)
        {
            // Reads the controls first so that Validate and Save see the edits.
            ReadItem();
            if (!myCustomer.Validate())
            {
                MessageBox.Show(myCustomer.GetValidationMessage(), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The returned value is used as the id to reload, which also covers a new customer
            // whose mId was 0.
            int myId = CustomerManager.Save(myCustomer);
            // Reloading through ShowItem rebuilds the address grid and empties the removed list,
            // so removed addresses are not sent to Save again.
            ShowItem(CustomerManager.GetItem(myId));
            RefreshList();
        }

        /// <summary>
        /// A customer with transactions is not deleted: CustomerManager.Delete then shows its own
        /// message and returns 0, and the customer stays on screen.
        /// </summary>
        private void myDeleteButton_Click(object sender, EventArgs e)
        {
            // A customer with mId 0 was never stored, so there is nothing to delete.
            if (myCustomer.mId == 0) return;
            if (MessageBox.Show("Delete this customer?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

            // Only a non-zero result clears the fields to a new blank customer.
            if (CustomerManager.Delete(myCustomer) != 0)
            {
                ShowItem(new BusinessEntities.Customer());
            }
            // The list is reloaded whether or not the delete went through.
            RefreshList();
        }

        #endregion //Event Handlers
    }
}

/*
 * Shows currency records in a grid filtered by two search boxes and lets the user add, edit and
 * delete them one at a time through CurrencyManager. Selecting a row or pressing New hands a
 * record to ShowItem, which fills the edit fields. Save copies the fields back with ReadItem, and
 * Delete checks the held id. The myCurrency field holds the record being edited between these
 * steps, and myIsRefreshing keeps grid reloads from replacing it.
 */
using System;
using System.Windows.Forms;
using Qtech.Qasa.PluginInterface;
using CalvaLin.Bll;
using CurrencyManager = CalvaLin.Bll.CurrencyManager;

namespace CalvaLin.Maintenance.Currency
{
    /// <summary>
    /// Currency maintenance form (12.6): lists and searches the currencies and adds, changes and
    /// deletes them through CurrencyManager.
    /// </summary>
    public partial class Default : Form
    {
        #region Fields

        private IPluginHost myPluginHost = null;
        private IPlugin myPlugin = null;

        /// <summary>
        /// The currency shown in the fields; mId is 0 until it is first saved.
        /// </summary>
        private BusinessEntities.Currency myCurrency = new BusinessEntities.Currency();

        /// <summary>
        /// True while the list is reloaded, so the grid's selection changes do not replace the
        /// currency shown.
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
        /// Lists the currencies that match the search boxes and shows how many there are.
        /// </summary>
        private void RefreshList()
        {
            BusinessEntities.CurrencyCriteria myCriteria = new BusinessEntities.CurrencyCriteria();
            myCriteria.mCode = mySearchCodeTextBox.Text;
            myCriteria.mName = mySearchNameTextBox.Text;

            // Binding new data and clearing the selection both raise SelectionChanged; the flag
            // stops the handler from loading a row and overwriting the currency being edited.
            myIsRefreshing = true;
            myListDataGridView.DataSource = CurrencyManager.GetList(myCriteria);
            myListDataGridView.ClearSelection();
            myIsRefreshing = false;
            // The count comes from a separate query with the same criteria, not from the number of
            // rows bound to the grid.
            myCountLabel.Text = CurrencyManager.SelectCountForGetList(myCriteria) + " record(s)";
        }

        /// <summary>
        /// This replaces the edited object, not just the controls, so a later Save or Delete acts
        /// on this currency.
        /// </summary>
        private void ShowItem(BusinessEntities.Currency currency)
        {
            myCurrency = currency;
            myCodeTextBox.Text = currency.mCode;
            myNameTextBox.Text = currency.mName;
            myRemarksTextBox.Text = currency.mRemarks;
            myPostCheckBox.Checked = currency.mPost;
        }

        /// <summary>
        /// mId is left untouched, so a currency loaded from the list keeps its id and one started
        /// with New stays at 0.
        /// </summary>
        private void ReadItem()
        {
            myCurrency.mCode = myCodeTextBox.Text;
            myCurrency.mName = myNameTextBox.Text;
            myCurrency.mRemarks = myRemarksTextBox.Text;
            myCurrency.mPost = myPostCheckBox.Checked;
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

            BusinessEntities.Currency mySelected = (BusinessEntities.Currency)myListDataGridView.SelectedRows[0].DataBoundItem;
            // Only the id is taken from the grid row; fetching the record again keeps ReadItem
            // from writing into the object bound to the grid.
            ShowItem(CurrencyManager.GetItem(mySelected.mId));
        }

        private void myNewButton_Click(object sender, EventArgs e)
        {
            // The SelectionChanged this raises finds no selected row and returns at once, so the
            // blank currency shown next stays in place.
            myListDataGridView.ClearSelection();
            ShowItem(new BusinessEntities.Currency());
        }

        private void mySaveButton_Click(object sender, EventArgs e)
        {
            ReadItem();
            if (!myCurrency.Validate())
            {
                MessageBox.Show(myCurrency.GetValidationMessage(), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Reloading by the returned id puts the stored id into myCurrency, so a currency that
            // was new no longer has mId 0 once saved.
            int myId = CurrencyManager.Save(myCurrency);
            ShowItem(CurrencyManager.GetItem(myId));
            RefreshList();
        }

        private void myDeleteButton_Click(object sender, EventArgs e)
        {
            if (myCurrency.mId == 0) return;
            if (MessageBox.Show("Delete this currency?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

            // A result of 0 counts as a failed delete, so the currency stays in the fields and a
            // warning is shown; any other result clears the fields. The list is reloaded in both
            // cases.
            if (CurrencyManager.Delete(myCurrency) != 0)
            {
                ShowItem(new BusinessEntities.Currency());
            }
            else
            {
                MessageBox.Show("The currency was not deleted.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            RefreshList();
        }

        #endregion //Event Handlers
    }
}

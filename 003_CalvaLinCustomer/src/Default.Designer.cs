namespace CalvaLin.Customer
{
    partial class Default
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mySearchCodeLabel = new System.Windows.Forms.Label();
            this.mySearchCodeTextBox = new System.Windows.Forms.TextBox();
            this.mySearchTinNoLabel = new System.Windows.Forms.Label();
            this.mySearchTinNoTextBox = new System.Windows.Forms.TextBox();
            this.mySearchButton = new System.Windows.Forms.Button();
            this.myCountLabel = new System.Windows.Forms.Label();
            this.myListCodeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.myListNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.myListTinNoColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.myListDataGridView = new System.Windows.Forms.DataGridView();
            this.myCodeLabel = new System.Windows.Forms.Label();
            this.myCodeTextBox = new System.Windows.Forms.TextBox();
            this.myNameLabel = new System.Windows.Forms.Label();
            this.myNameTextBox = new System.Windows.Forms.TextBox();
            this.myAddressLabel = new System.Windows.Forms.Label();
            this.myAddressTextBox = new System.Windows.Forms.TextBox();
            this.myContactNoLabel = new System.Windows.Forms.Label();
            this.myContactNoTextBox = new System.Windows.Forms.TextBox();
            this.myTinNoLabel = new System.Windows.Forms.Label();
            this.myTinNoTextBox = new System.Windows.Forms.TextBox();
            this.myFaxNoLabel = new System.Windows.Forms.Label();
            this.myFaxNoTextBox = new System.Windows.Forms.TextBox();
            this.myEmailAddressLabel = new System.Windows.Forms.Label();
            this.myEmailAddressTextBox = new System.Windows.Forms.TextBox();
            this.myBusinessStyleLabel = new System.Windows.Forms.Label();
            this.myBusinessStyleTextBox = new System.Windows.Forms.TextBox();
            this.myPayableToLabel = new System.Windows.Forms.Label();
            this.myPayableToTextBox = new System.Windows.Forms.TextBox();
            this.myIndiLastnameLabel = new System.Windows.Forms.Label();
            this.myIndiLastnameTextBox = new System.Windows.Forms.TextBox();
            this.myIndiFirstnameLabel = new System.Windows.Forms.Label();
            this.myIndiFirstnameTextBox = new System.Windows.Forms.TextBox();
            this.myIndiMiddlenameLabel = new System.Windows.Forms.Label();
            this.myIndiMiddlenameTextBox = new System.Windows.Forms.TextBox();
            this.myRemarksLabel = new System.Windows.Forms.Label();
            this.myRemarksTextBox = new System.Windows.Forms.TextBox();
            this.myPaymentTermsLabel = new System.Windows.Forms.Label();
            this.myPaymentTermsNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.myPaymentTypeLabel = new System.Windows.Forms.Label();
            this.myPaymentTypeNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.myTypeOfIndustryIdLabel = new System.Windows.Forms.Label();
            this.myTypeOfIndustryIdNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.myVatRateLabel = new System.Windows.Forms.Label();
            this.myVatRateNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.myAtcCodeIdLabel = new System.Windows.Forms.Label();
            this.myAtcCodeIdNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.myBankIdLabel = new System.Windows.Forms.Label();
            this.myBankIdNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.myIsVatRegisterCheckBox = new System.Windows.Forms.CheckBox();
            this.myCheckIfIndividualCheckBox = new System.Windows.Forms.CheckBox();
            this.myPostCheckBox = new System.Windows.Forms.CheckBox();
            this.myAddressesLabel = new System.Windows.Forms.Label();
            this.myAddressLotNoColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.myAddressStreetColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.myAddressSubdivisionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.myAddressBarangayColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.myAddressCityColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.myAddressProvinceColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.myAddressZipCodeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.myAddressCountryColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.myAddressContactAddressColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.myAddressEmailAddressColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.myAddressIsDefaultColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.myAddressesDataGridView = new System.Windows.Forms.DataGridView();
            this.myAddAddressButton = new System.Windows.Forms.Button();
            this.myRemoveAddressButton = new System.Windows.Forms.Button();
            this.myNewButton = new System.Windows.Forms.Button();
            this.mySaveButton = new System.Windows.Forms.Button();
            this.myDeleteButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.myListDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.myPaymentTermsNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.myPaymentTypeNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.myTypeOfIndustryIdNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.myVatRateNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.myAtcCodeIdNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.myBankIdNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.myAddressesDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // mySearchCodeLabel
            // 
            this.mySearchCodeLabel.AutoSize = true;
            this.mySearchCodeLabel.Location = new System.Drawing.Point(12, 15);
            this.mySearchCodeLabel.Name = "mySearchCodeLabel";
            this.mySearchCodeLabel.TabIndex = 0;
            this.mySearchCodeLabel.Text = "Code";
            // 
            // mySearchCodeTextBox
            // 
            this.mySearchCodeTextBox.Location = new System.Drawing.Point(74, 12);
            this.mySearchCodeTextBox.Name = "mySearchCodeTextBox";
            this.mySearchCodeTextBox.Size = new System.Drawing.Size(100, 20);
            this.mySearchCodeTextBox.TabIndex = 1;
            // 
            // mySearchTinNoLabel
            // 
            this.mySearchTinNoLabel.AutoSize = true;
            this.mySearchTinNoLabel.Location = new System.Drawing.Point(182, 15);
            this.mySearchTinNoLabel.Name = "mySearchTinNoLabel";
            this.mySearchTinNoLabel.TabIndex = 2;
            this.mySearchTinNoLabel.Text = "TIN";
            // 
            // mySearchTinNoTextBox
            // 
            this.mySearchTinNoTextBox.Location = new System.Drawing.Point(244, 12);
            this.mySearchTinNoTextBox.Name = "mySearchTinNoTextBox";
            this.mySearchTinNoTextBox.Size = new System.Drawing.Size(100, 20);
            this.mySearchTinNoTextBox.TabIndex = 3;
            // 
            // mySearchButton
            // 
            this.mySearchButton.Location = new System.Drawing.Point(352, 10);
            this.mySearchButton.Name = "mySearchButton";
            this.mySearchButton.Size = new System.Drawing.Size(75, 23);
            this.mySearchButton.TabIndex = 4;
            this.mySearchButton.Text = "Search";
            this.mySearchButton.UseVisualStyleBackColor = true;
            this.mySearchButton.Click += new System.EventHandler(this.mySearchButton_Click);
            // 
            // myCountLabel
            // 
            this.myCountLabel.AutoSize = true;
            this.myCountLabel.Location = new System.Drawing.Point(437, 15);
            this.myCountLabel.Name = "myCountLabel";
            this.myCountLabel.TabIndex = 5;
            this.myCountLabel.Text = "0 record(s)";
            // 
            // myListCodeColumn
            // 
            this.myListCodeColumn.DataPropertyName = "mCode";
            this.myListCodeColumn.HeaderText = "Code";
            this.myListCodeColumn.Name = "myListCodeColumn";
            this.myListCodeColumn.ReadOnly = true;
            this.myListCodeColumn.Width = 90;
            // 
            // myListNameColumn
            // 
            this.myListNameColumn.DataPropertyName = "mName";
            this.myListNameColumn.HeaderText = "Name";
            this.myListNameColumn.Name = "myListNameColumn";
            this.myListNameColumn.ReadOnly = true;
            this.myListNameColumn.Width = 170;
            // 
            // myListTinNoColumn
            // 
            this.myListTinNoColumn.DataPropertyName = "mTinNo";
            this.myListTinNoColumn.HeaderText = "TIN";
            this.myListTinNoColumn.Name = "myListTinNoColumn";
            this.myListTinNoColumn.ReadOnly = true;
            this.myListTinNoColumn.Width = 100;
            // 
            // myListDataGridView
            // 
            this.myListDataGridView.AllowUserToAddRows = false;
            this.myListDataGridView.AllowUserToDeleteRows = false;
            this.myListDataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.myListDataGridView.AutoGenerateColumns = false;
            this.myListDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.myListDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.myListCodeColumn,
            this.myListNameColumn,
            this.myListTinNoColumn});
            this.myListDataGridView.Location = new System.Drawing.Point(12, 41);
            this.myListDataGridView.MultiSelect = false;
            this.myListDataGridView.Name = "myListDataGridView";
            this.myListDataGridView.ReadOnly = true;
            this.myListDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.myListDataGridView.Size = new System.Drawing.Size(380, 612);
            this.myListDataGridView.TabIndex = 6;
            this.myListDataGridView.SelectionChanged += new System.EventHandler(this.myListDataGridView_SelectionChanged);
            // 
            // myCodeLabel
            // 
            this.myCodeLabel.AutoSize = true;
            this.myCodeLabel.Location = new System.Drawing.Point(410, 44);
            this.myCodeLabel.Name = "myCodeLabel";
            this.myCodeLabel.TabIndex = 7;
            this.myCodeLabel.Text = "Code";
            // 
            // myCodeTextBox
            // 
            this.myCodeTextBox.Location = new System.Drawing.Point(525, 41);
            this.myCodeTextBox.Name = "myCodeTextBox";
            this.myCodeTextBox.Size = new System.Drawing.Size(200, 20);
            this.myCodeTextBox.TabIndex = 8;
            // 
            // myNameLabel
            // 
            this.myNameLabel.AutoSize = true;
            this.myNameLabel.Location = new System.Drawing.Point(410, 71);
            this.myNameLabel.Name = "myNameLabel";
            this.myNameLabel.TabIndex = 9;
            this.myNameLabel.Text = "Name";
            // 
            // myNameTextBox
            // 
            this.myNameTextBox.Location = new System.Drawing.Point(525, 68);
            this.myNameTextBox.Name = "myNameTextBox";
            this.myNameTextBox.Size = new System.Drawing.Size(200, 20);
            this.myNameTextBox.TabIndex = 10;
            // 
            // myAddressLabel
            // 
            this.myAddressLabel.AutoSize = true;
            this.myAddressLabel.Location = new System.Drawing.Point(410, 98);
            this.myAddressLabel.Name = "myAddressLabel";
            this.myAddressLabel.TabIndex = 11;
            this.myAddressLabel.Text = "Address";
            // 
            // myAddressTextBox
            // 
            this.myAddressTextBox.Location = new System.Drawing.Point(525, 95);
            this.myAddressTextBox.Name = "myAddressTextBox";
            this.myAddressTextBox.Size = new System.Drawing.Size(200, 20);
            this.myAddressTextBox.TabIndex = 12;
            // 
            // myContactNoLabel
            // 
            this.myContactNoLabel.AutoSize = true;
            this.myContactNoLabel.Location = new System.Drawing.Point(410, 125);
            this.myContactNoLabel.Name = "myContactNoLabel";
            this.myContactNoLabel.TabIndex = 13;
            this.myContactNoLabel.Text = "Contact no.";
            // 
            // myContactNoTextBox
            // 
            this.myContactNoTextBox.Location = new System.Drawing.Point(525, 122);
            this.myContactNoTextBox.Name = "myContactNoTextBox";
            this.myContactNoTextBox.Size = new System.Drawing.Size(200, 20);
            this.myContactNoTextBox.TabIndex = 14;
            // 
            // myTinNoLabel
            // 
            this.myTinNoLabel.AutoSize = true;
            this.myTinNoLabel.Location = new System.Drawing.Point(410, 152);
            this.myTinNoLabel.Name = "myTinNoLabel";
            this.myTinNoLabel.TabIndex = 15;
            this.myTinNoLabel.Text = "TIN";
            // 
            // myTinNoTextBox
            // 
            this.myTinNoTextBox.Location = new System.Drawing.Point(525, 149);
            this.myTinNoTextBox.Name = "myTinNoTextBox";
            this.myTinNoTextBox.Size = new System.Drawing.Size(200, 20);
            this.myTinNoTextBox.TabIndex = 16;
            // 
            // myFaxNoLabel
            // 
            this.myFaxNoLabel.AutoSize = true;
            this.myFaxNoLabel.Location = new System.Drawing.Point(410, 179);
            this.myFaxNoLabel.Name = "myFaxNoLabel";
            this.myFaxNoLabel.TabIndex = 17;
            this.myFaxNoLabel.Text = "Fax no.";
            // 
            // myFaxNoTextBox
            // 
            this.myFaxNoTextBox.Location = new System.Drawing.Point(525, 176);
            this.myFaxNoTextBox.Name = "myFaxNoTextBox";
            this.myFaxNoTextBox.Size = new System.Drawing.Size(200, 20);
            this.myFaxNoTextBox.TabIndex = 18;
            // 
            // myEmailAddressLabel
            // 
            this.myEmailAddressLabel.AutoSize = true;
            this.myEmailAddressLabel.Location = new System.Drawing.Point(410, 206);
            this.myEmailAddressLabel.Name = "myEmailAddressLabel";
            this.myEmailAddressLabel.TabIndex = 19;
            this.myEmailAddressLabel.Text = "E-mail address";
            // 
            // myEmailAddressTextBox
            // 
            this.myEmailAddressTextBox.Location = new System.Drawing.Point(525, 203);
            this.myEmailAddressTextBox.Name = "myEmailAddressTextBox";
            this.myEmailAddressTextBox.Size = new System.Drawing.Size(200, 20);
            this.myEmailAddressTextBox.TabIndex = 20;
            // 
            // myBusinessStyleLabel
            // 
            this.myBusinessStyleLabel.AutoSize = true;
            this.myBusinessStyleLabel.Location = new System.Drawing.Point(410, 233);
            this.myBusinessStyleLabel.Name = "myBusinessStyleLabel";
            this.myBusinessStyleLabel.TabIndex = 21;
            this.myBusinessStyleLabel.Text = "Business style";
            // 
            // myBusinessStyleTextBox
            // 
            this.myBusinessStyleTextBox.Location = new System.Drawing.Point(525, 230);
            this.myBusinessStyleTextBox.Name = "myBusinessStyleTextBox";
            this.myBusinessStyleTextBox.Size = new System.Drawing.Size(200, 20);
            this.myBusinessStyleTextBox.TabIndex = 22;
            // 
            // myPayableToLabel
            // 
            this.myPayableToLabel.AutoSize = true;
            this.myPayableToLabel.Location = new System.Drawing.Point(410, 260);
            this.myPayableToLabel.Name = "myPayableToLabel";
            this.myPayableToLabel.TabIndex = 23;
            this.myPayableToLabel.Text = "Payable to";
            // 
            // myPayableToTextBox
            // 
            this.myPayableToTextBox.Location = new System.Drawing.Point(525, 257);
            this.myPayableToTextBox.Name = "myPayableToTextBox";
            this.myPayableToTextBox.Size = new System.Drawing.Size(200, 20);
            this.myPayableToTextBox.TabIndex = 24;
            // 
            // myIndiLastnameLabel
            // 
            this.myIndiLastnameLabel.AutoSize = true;
            this.myIndiLastnameLabel.Location = new System.Drawing.Point(410, 287);
            this.myIndiLastnameLabel.Name = "myIndiLastnameLabel";
            this.myIndiLastnameLabel.TabIndex = 25;
            this.myIndiLastnameLabel.Text = "Last name";
            // 
            // myIndiLastnameTextBox
            // 
            this.myIndiLastnameTextBox.Location = new System.Drawing.Point(525, 284);
            this.myIndiLastnameTextBox.Name = "myIndiLastnameTextBox";
            this.myIndiLastnameTextBox.Size = new System.Drawing.Size(200, 20);
            this.myIndiLastnameTextBox.TabIndex = 26;
            // 
            // myIndiFirstnameLabel
            // 
            this.myIndiFirstnameLabel.AutoSize = true;
            this.myIndiFirstnameLabel.Location = new System.Drawing.Point(410, 314);
            this.myIndiFirstnameLabel.Name = "myIndiFirstnameLabel";
            this.myIndiFirstnameLabel.TabIndex = 27;
            this.myIndiFirstnameLabel.Text = "First name";
            // 
            // myIndiFirstnameTextBox
            // 
            this.myIndiFirstnameTextBox.Location = new System.Drawing.Point(525, 311);
            this.myIndiFirstnameTextBox.Name = "myIndiFirstnameTextBox";
            this.myIndiFirstnameTextBox.Size = new System.Drawing.Size(200, 20);
            this.myIndiFirstnameTextBox.TabIndex = 28;
            // 
            // myIndiMiddlenameLabel
            // 
            this.myIndiMiddlenameLabel.AutoSize = true;
            this.myIndiMiddlenameLabel.Location = new System.Drawing.Point(410, 341);
            this.myIndiMiddlenameLabel.Name = "myIndiMiddlenameLabel";
            this.myIndiMiddlenameLabel.TabIndex = 29;
            this.myIndiMiddlenameLabel.Text = "Middle name";
            // 
            // myIndiMiddlenameTextBox
            // 
            this.myIndiMiddlenameTextBox.Location = new System.Drawing.Point(525, 338);
            this.myIndiMiddlenameTextBox.Name = "myIndiMiddlenameTextBox";
            this.myIndiMiddlenameTextBox.Size = new System.Drawing.Size(200, 20);
            this.myIndiMiddlenameTextBox.TabIndex = 30;
            // 
            // myRemarksLabel
            // 
            this.myRemarksLabel.AutoSize = true;
            this.myRemarksLabel.Location = new System.Drawing.Point(750, 44);
            this.myRemarksLabel.Name = "myRemarksLabel";
            this.myRemarksLabel.TabIndex = 31;
            this.myRemarksLabel.Text = "Remarks";
            // 
            // myRemarksTextBox
            // 
            this.myRemarksTextBox.Location = new System.Drawing.Point(865, 41);
            this.myRemarksTextBox.Name = "myRemarksTextBox";
            this.myRemarksTextBox.Size = new System.Drawing.Size(200, 20);
            this.myRemarksTextBox.TabIndex = 32;
            // 
            // myPaymentTermsLabel
            // 
            this.myPaymentTermsLabel.AutoSize = true;
            this.myPaymentTermsLabel.Location = new System.Drawing.Point(750, 98);
            this.myPaymentTermsLabel.Name = "myPaymentTermsLabel";
            this.myPaymentTermsLabel.TabIndex = 35;
            this.myPaymentTermsLabel.Text = "Payment terms";
            // 
            // myPaymentTermsNumericUpDown
            // 
            this.myPaymentTermsNumericUpDown.Location = new System.Drawing.Point(865, 95);
            this.myPaymentTermsNumericUpDown.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.myPaymentTermsNumericUpDown.Name = "myPaymentTermsNumericUpDown";
            this.myPaymentTermsNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.myPaymentTermsNumericUpDown.TabIndex = 36;
            // 
            // myPaymentTypeLabel
            // 
            this.myPaymentTypeLabel.AutoSize = true;
            this.myPaymentTypeLabel.Location = new System.Drawing.Point(750, 125);
            this.myPaymentTypeLabel.Name = "myPaymentTypeLabel";
            this.myPaymentTypeLabel.TabIndex = 37;
            this.myPaymentTypeLabel.Text = "Payment type";
            // 
            // myPaymentTypeNumericUpDown
            // 
            this.myPaymentTypeNumericUpDown.Location = new System.Drawing.Point(865, 122);
            this.myPaymentTypeNumericUpDown.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.myPaymentTypeNumericUpDown.Name = "myPaymentTypeNumericUpDown";
            this.myPaymentTypeNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.myPaymentTypeNumericUpDown.TabIndex = 38;
            // 
            // myTypeOfIndustryIdLabel
            // 
            this.myTypeOfIndustryIdLabel.AutoSize = true;
            this.myTypeOfIndustryIdLabel.Location = new System.Drawing.Point(750, 152);
            this.myTypeOfIndustryIdLabel.Name = "myTypeOfIndustryIdLabel";
            this.myTypeOfIndustryIdLabel.TabIndex = 39;
            this.myTypeOfIndustryIdLabel.Text = "Type of industry id";
            // 
            // myTypeOfIndustryIdNumericUpDown
            // 
            this.myTypeOfIndustryIdNumericUpDown.Location = new System.Drawing.Point(865, 149);
            this.myTypeOfIndustryIdNumericUpDown.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.myTypeOfIndustryIdNumericUpDown.Name = "myTypeOfIndustryIdNumericUpDown";
            this.myTypeOfIndustryIdNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.myTypeOfIndustryIdNumericUpDown.TabIndex = 40;
            // 
            // myVatRateLabel
            // 
            this.myVatRateLabel.AutoSize = true;
            this.myVatRateLabel.Location = new System.Drawing.Point(750, 179);
            this.myVatRateLabel.Name = "myVatRateLabel";
            this.myVatRateLabel.TabIndex = 41;
            this.myVatRateLabel.Text = "VAT rate";
            // 
            // myVatRateNumericUpDown
            // 
            this.myVatRateNumericUpDown.Location = new System.Drawing.Point(865, 176);
            this.myVatRateNumericUpDown.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.myVatRateNumericUpDown.Name = "myVatRateNumericUpDown";
            this.myVatRateNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.myVatRateNumericUpDown.TabIndex = 42;
            // 
            // myAtcCodeIdLabel
            // 
            this.myAtcCodeIdLabel.AutoSize = true;
            this.myAtcCodeIdLabel.Location = new System.Drawing.Point(750, 206);
            this.myAtcCodeIdLabel.Name = "myAtcCodeIdLabel";
            this.myAtcCodeIdLabel.TabIndex = 43;
            this.myAtcCodeIdLabel.Text = "ATC code id";
            // 
            // myAtcCodeIdNumericUpDown
            // 
            this.myAtcCodeIdNumericUpDown.Location = new System.Drawing.Point(865, 203);
            this.myAtcCodeIdNumericUpDown.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.myAtcCodeIdNumericUpDown.Name = "myAtcCodeIdNumericUpDown";
            this.myAtcCodeIdNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.myAtcCodeIdNumericUpDown.TabIndex = 44;
            // 
            // myBankIdLabel
            // 
            this.myBankIdLabel.AutoSize = true;
            this.myBankIdLabel.Location = new System.Drawing.Point(750, 233);
            this.myBankIdLabel.Name = "myBankIdLabel";
            this.myBankIdLabel.TabIndex = 45;
            this.myBankIdLabel.Text = "Bank id";
            // 
            // myBankIdNumericUpDown
            // 
            this.myBankIdNumericUpDown.Location = new System.Drawing.Point(865, 230);
            this.myBankIdNumericUpDown.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.myBankIdNumericUpDown.Name = "myBankIdNumericUpDown";
            this.myBankIdNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.myBankIdNumericUpDown.TabIndex = 46;
            // 
            // myIsVatRegisterCheckBox
            // 
            this.myIsVatRegisterCheckBox.AutoSize = true;
            this.myIsVatRegisterCheckBox.Location = new System.Drawing.Point(865, 259);
            this.myIsVatRegisterCheckBox.Name = "myIsVatRegisterCheckBox";
            this.myIsVatRegisterCheckBox.TabIndex = 47;
            this.myIsVatRegisterCheckBox.Text = "VAT registered";
            this.myIsVatRegisterCheckBox.UseVisualStyleBackColor = true;
            // 
            // myCheckIfIndividualCheckBox
            // 
            this.myCheckIfIndividualCheckBox.AutoSize = true;
            this.myCheckIfIndividualCheckBox.Location = new System.Drawing.Point(865, 286);
            this.myCheckIfIndividualCheckBox.Name = "myCheckIfIndividualCheckBox";
            this.myCheckIfIndividualCheckBox.TabIndex = 48;
            this.myCheckIfIndividualCheckBox.Text = "Individual";
            this.myCheckIfIndividualCheckBox.UseVisualStyleBackColor = true;
            // 
            // myPostCheckBox
            // 
            this.myPostCheckBox.AutoSize = true;
            this.myPostCheckBox.Location = new System.Drawing.Point(865, 313);
            this.myPostCheckBox.Name = "myPostCheckBox";
            this.myPostCheckBox.TabIndex = 49;
            this.myPostCheckBox.Text = "Post";
            this.myPostCheckBox.UseVisualStyleBackColor = true;
            // 
            // myAddressesLabel
            // 
            this.myAddressesLabel.AutoSize = true;
            this.myAddressesLabel.Location = new System.Drawing.Point(410, 371);
            this.myAddressesLabel.Name = "myAddressesLabel";
            this.myAddressesLabel.TabIndex = 50;
            this.myAddressesLabel.Text = "Addresses";
            // 
            // myAddressLotNoColumn
            // 
            this.myAddressLotNoColumn.HeaderText = "Lot no.";
            this.myAddressLotNoColumn.Name = "myAddressLotNoColumn";
            this.myAddressLotNoColumn.Width = 50;
            // 
            // myAddressStreetColumn
            // 
            this.myAddressStreetColumn.HeaderText = "Street";
            this.myAddressStreetColumn.Name = "myAddressStreetColumn";
            this.myAddressStreetColumn.Width = 80;
            // 
            // myAddressSubdivisionColumn
            // 
            this.myAddressSubdivisionColumn.HeaderText = "Subdivision";
            this.myAddressSubdivisionColumn.Name = "myAddressSubdivisionColumn";
            this.myAddressSubdivisionColumn.Width = 80;
            // 
            // myAddressBarangayColumn
            // 
            this.myAddressBarangayColumn.HeaderText = "Barangay";
            this.myAddressBarangayColumn.Name = "myAddressBarangayColumn";
            this.myAddressBarangayColumn.Width = 70;
            // 
            // myAddressCityColumn
            // 
            this.myAddressCityColumn.HeaderText = "City";
            this.myAddressCityColumn.Name = "myAddressCityColumn";
            this.myAddressCityColumn.Width = 70;
            // 
            // myAddressProvinceColumn
            // 
            this.myAddressProvinceColumn.HeaderText = "Province";
            this.myAddressProvinceColumn.Name = "myAddressProvinceColumn";
            this.myAddressProvinceColumn.Width = 70;
            // 
            // myAddressZipCodeColumn
            // 
            this.myAddressZipCodeColumn.HeaderText = "Zip";
            this.myAddressZipCodeColumn.Name = "myAddressZipCodeColumn";
            this.myAddressZipCodeColumn.Width = 45;
            // 
            // myAddressCountryColumn
            // 
            this.myAddressCountryColumn.HeaderText = "Country";
            this.myAddressCountryColumn.Name = "myAddressCountryColumn";
            this.myAddressCountryColumn.Width = 60;
            // 
            // myAddressContactAddressColumn
            // 
            this.myAddressContactAddressColumn.HeaderText = "Contact";
            this.myAddressContactAddressColumn.Name = "myAddressContactAddressColumn";
            this.myAddressContactAddressColumn.Width = 70;
            // 
            // myAddressEmailAddressColumn
            // 
            this.myAddressEmailAddressColumn.HeaderText = "E-mail";
            this.myAddressEmailAddressColumn.Name = "myAddressEmailAddressColumn";
            this.myAddressEmailAddressColumn.Width = 80;
            // 
            // myAddressIsDefaultColumn
            // 
            this.myAddressIsDefaultColumn.HeaderText = "Default";
            this.myAddressIsDefaultColumn.Name = "myAddressIsDefaultColumn";
            this.myAddressIsDefaultColumn.Width = 50;
            // 
            // myAddressesDataGridView
            // 
            this.myAddressesDataGridView.AllowUserToAddRows = false;
            this.myAddressesDataGridView.AllowUserToDeleteRows = false;
            this.myAddressesDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.myAddressesDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.myAddressLotNoColumn,
            this.myAddressStreetColumn,
            this.myAddressSubdivisionColumn,
            this.myAddressBarangayColumn,
            this.myAddressCityColumn,
            this.myAddressProvinceColumn,
            this.myAddressZipCodeColumn,
            this.myAddressCountryColumn,
            this.myAddressContactAddressColumn,
            this.myAddressEmailAddressColumn,
            this.myAddressIsDefaultColumn});
            this.myAddressesDataGridView.Location = new System.Drawing.Point(410, 389);
            this.myAddressesDataGridView.MultiSelect = false;
            this.myAddressesDataGridView.Name = "myAddressesDataGridView";
            this.myAddressesDataGridView.Size = new System.Drawing.Size(655, 200);
            this.myAddressesDataGridView.TabIndex = 51;
            // 
            // myAddAddressButton
            // 
            this.myAddAddressButton.Location = new System.Drawing.Point(410, 595);
            this.myAddAddressButton.Name = "myAddAddressButton";
            this.myAddAddressButton.Size = new System.Drawing.Size(100, 23);
            this.myAddAddressButton.TabIndex = 52;
            this.myAddAddressButton.Text = "Add address";
            this.myAddAddressButton.UseVisualStyleBackColor = true;
            this.myAddAddressButton.Click += new System.EventHandler(this.myAddAddressButton_Click);
            // 
            // myRemoveAddressButton
            // 
            this.myRemoveAddressButton.Location = new System.Drawing.Point(516, 595);
            this.myRemoveAddressButton.Name = "myRemoveAddressButton";
            this.myRemoveAddressButton.Size = new System.Drawing.Size(110, 23);
            this.myRemoveAddressButton.TabIndex = 53;
            this.myRemoveAddressButton.Text = "Remove address";
            this.myRemoveAddressButton.UseVisualStyleBackColor = true;
            this.myRemoveAddressButton.Click += new System.EventHandler(this.myRemoveAddressButton_Click);
            // 
            // myNewButton
            // 
            this.myNewButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.myNewButton.Location = new System.Drawing.Point(828, 630);
            this.myNewButton.Name = "myNewButton";
            this.myNewButton.Size = new System.Drawing.Size(75, 23);
            this.myNewButton.TabIndex = 54;
            this.myNewButton.Text = "New";
            this.myNewButton.UseVisualStyleBackColor = true;
            this.myNewButton.Click += new System.EventHandler(this.myNewButton_Click);
            // 
            // mySaveButton
            // 
            this.mySaveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mySaveButton.Location = new System.Drawing.Point(909, 630);
            this.mySaveButton.Name = "mySaveButton";
            this.mySaveButton.Size = new System.Drawing.Size(75, 23);
            this.mySaveButton.TabIndex = 55;
            this.mySaveButton.Text = "Save";
            this.mySaveButton.UseVisualStyleBackColor = true;
            this.mySaveButton.Click += new System.EventHandler(this.mySaveButton_Click);
            // 
            // myDeleteButton
            // 
            this.myDeleteButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.myDeleteButton.Location = new System.Drawing.Point(990, 630);
            this.myDeleteButton.Name = "myDeleteButton";
            this.myDeleteButton.Size = new System.Drawing.Size(75, 23);
            this.myDeleteButton.TabIndex = 56;
            this.myDeleteButton.Text = "Delete";
            this.myDeleteButton.UseVisualStyleBackColor = true;
            this.myDeleteButton.Click += new System.EventHandler(this.myDeleteButton_Click);
            // 
            // Default
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1077, 665);
            this.Controls.Add(this.myDeleteButton);
            this.Controls.Add(this.mySaveButton);
            this.Controls.Add(this.myNewButton);
            this.Controls.Add(this.myRemoveAddressButton);
            this.Controls.Add(this.myAddAddressButton);
            this.Controls.Add(this.myAddressesDataGridView);
            this.Controls.Add(this.myAddressesLabel);
            this.Controls.Add(this.myPostCheckBox);
            this.Controls.Add(this.myCheckIfIndividualCheckBox);
            this.Controls.Add(this.myIsVatRegisterCheckBox);
            this.Controls.Add(this.myBankIdNumericUpDown);
            this.Controls.Add(this.myBankIdLabel);
            this.Controls.Add(this.myAtcCodeIdNumericUpDown);
            this.Controls.Add(this.myAtcCodeIdLabel);
            this.Controls.Add(this.myVatRateNumericUpDown);
            this.Controls.Add(this.myVatRateLabel);
            this.Controls.Add(this.myTypeOfIndustryIdNumericUpDown);
            this.Controls.Add(this.myTypeOfIndustryIdLabel);
            this.Controls.Add(this.myPaymentTypeNumericUpDown);
            this.Controls.Add(this.myPaymentTypeLabel);
            this.Controls.Add(this.myPaymentTermsNumericUpDown);
            this.Controls.Add(this.myPaymentTermsLabel);
            this.Controls.Add(this.myRemarksTextBox);
            this.Controls.Add(this.myRemarksLabel);
            this.Controls.Add(this.myIndiMiddlenameTextBox);
            this.Controls.Add(this.myIndiMiddlenameLabel);
            this.Controls.Add(this.myIndiFirstnameTextBox);
            this.Controls.Add(this.myIndiFirstnameLabel);
            this.Controls.Add(this.myIndiLastnameTextBox);
            this.Controls.Add(this.myIndiLastnameLabel);
            this.Controls.Add(this.myPayableToTextBox);
            this.Controls.Add(this.myPayableToLabel);
            this.Controls.Add(this.myBusinessStyleTextBox);
            this.Controls.Add(this.myBusinessStyleLabel);
            this.Controls.Add(this.myEmailAddressTextBox);
            this.Controls.Add(this.myEmailAddressLabel);
            this.Controls.Add(this.myFaxNoTextBox);
            this.Controls.Add(this.myFaxNoLabel);
            this.Controls.Add(this.myTinNoTextBox);
            this.Controls.Add(this.myTinNoLabel);
            this.Controls.Add(this.myContactNoTextBox);
            this.Controls.Add(this.myContactNoLabel);
            this.Controls.Add(this.myAddressTextBox);
            this.Controls.Add(this.myAddressLabel);
            this.Controls.Add(this.myNameTextBox);
            this.Controls.Add(this.myNameLabel);
            this.Controls.Add(this.myCodeTextBox);
            this.Controls.Add(this.myCodeLabel);
            this.Controls.Add(this.myListDataGridView);
            this.Controls.Add(this.myCountLabel);
            this.Controls.Add(this.mySearchButton);
            this.Controls.Add(this.mySearchTinNoTextBox);
            this.Controls.Add(this.mySearchTinNoLabel);
            this.Controls.Add(this.mySearchCodeTextBox);
            this.Controls.Add(this.mySearchCodeLabel);
            this.Name = "Default";
            this.Text = "12.3 Customer";
            this.Load += new System.EventHandler(this.Default_Load);
            ((System.ComponentModel.ISupportInitialize)(this.myAddressesDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.myBankIdNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.myAtcCodeIdNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.myVatRateNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.myTypeOfIndustryIdNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.myPaymentTypeNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.myPaymentTermsNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.myListDataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label mySearchCodeLabel;
        private System.Windows.Forms.TextBox mySearchCodeTextBox;
        private System.Windows.Forms.Label mySearchTinNoLabel;
        private System.Windows.Forms.TextBox mySearchTinNoTextBox;
        private System.Windows.Forms.Button mySearchButton;
        private System.Windows.Forms.Label myCountLabel;
        private System.Windows.Forms.DataGridViewTextBoxColumn myListCodeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn myListNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn myListTinNoColumn;
        private System.Windows.Forms.DataGridView myListDataGridView;
        private System.Windows.Forms.Label myCodeLabel;
        private System.Windows.Forms.TextBox myCodeTextBox;
        private System.Windows.Forms.Label myNameLabel;
        private System.Windows.Forms.TextBox myNameTextBox;
        private System.Windows.Forms.Label myAddressLabel;
        private System.Windows.Forms.TextBox myAddressTextBox;
        private System.Windows.Forms.Label myContactNoLabel;
        private System.Windows.Forms.TextBox myContactNoTextBox;
        private System.Windows.Forms.Label myTinNoLabel;
        private System.Windows.Forms.TextBox myTinNoTextBox;
        private System.Windows.Forms.Label myFaxNoLabel;
        private System.Windows.Forms.TextBox myFaxNoTextBox;
        private System.Windows.Forms.Label myEmailAddressLabel;
        private System.Windows.Forms.TextBox myEmailAddressTextBox;
        private System.Windows.Forms.Label myBusinessStyleLabel;
        private System.Windows.Forms.TextBox myBusinessStyleTextBox;
        private System.Windows.Forms.Label myPayableToLabel;
        private System.Windows.Forms.TextBox myPayableToTextBox;
        private System.Windows.Forms.Label myIndiLastnameLabel;
        private System.Windows.Forms.TextBox myIndiLastnameTextBox;
        private System.Windows.Forms.Label myIndiFirstnameLabel;
        private System.Windows.Forms.TextBox myIndiFirstnameTextBox;
        private System.Windows.Forms.Label myIndiMiddlenameLabel;
        private System.Windows.Forms.TextBox myIndiMiddlenameTextBox;
        private System.Windows.Forms.Label myRemarksLabel;
        private System.Windows.Forms.TextBox myRemarksTextBox;
        private System.Windows.Forms.Label myPaymentTermsLabel;
        private System.Windows.Forms.NumericUpDown myPaymentTermsNumericUpDown;
        private System.Windows.Forms.Label myPaymentTypeLabel;
        private System.Windows.Forms.NumericUpDown myPaymentTypeNumericUpDown;
        private System.Windows.Forms.Label myTypeOfIndustryIdLabel;
        private System.Windows.Forms.NumericUpDown myTypeOfIndustryIdNumericUpDown;
        private System.Windows.Forms.Label myVatRateLabel;
        private System.Windows.Forms.NumericUpDown myVatRateNumericUpDown;
        private System.Windows.Forms.Label myAtcCodeIdLabel;
        private System.Windows.Forms.NumericUpDown myAtcCodeIdNumericUpDown;
        private System.Windows.Forms.Label myBankIdLabel;
        private System.Windows.Forms.NumericUpDown myBankIdNumericUpDown;
        private System.Windows.Forms.CheckBox myIsVatRegisterCheckBox;
        private System.Windows.Forms.CheckBox myCheckIfIndividualCheckBox;
        private System.Windows.Forms.CheckBox myPostCheckBox;
        private System.Windows.Forms.Label myAddressesLabel;
        private System.Windows.Forms.DataGridViewTextBoxColumn myAddressLotNoColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn myAddressStreetColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn myAddressSubdivisionColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn myAddressBarangayColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn myAddressCityColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn myAddressProvinceColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn myAddressZipCodeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn myAddressCountryColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn myAddressContactAddressColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn myAddressEmailAddressColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn myAddressIsDefaultColumn;
        private System.Windows.Forms.DataGridView myAddressesDataGridView;
        private System.Windows.Forms.Button myAddAddressButton;
        private System.Windows.Forms.Button myRemoveAddressButton;
        private System.Windows.Forms.Button myNewButton;
        private System.Windows.Forms.Button mySaveButton;
        private System.Windows.Forms.Button myDeleteButton;
    }
}

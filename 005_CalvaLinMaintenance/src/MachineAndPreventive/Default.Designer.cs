namespace CalvaLin.Maintenance.MachineAndPreventive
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
            this.mySearchNameLabel = new System.Windows.Forms.Label();
            this.mySearchNameTextBox = new System.Windows.Forms.TextBox();
            this.mySearchButton = new System.Windows.Forms.Button();
            this.myCountLabel = new System.Windows.Forms.Label();
            this.myListCodeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.myListNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.myListStatusColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.myListDataGridView = new System.Windows.Forms.DataGridView();
            this.myCodeLabel = new System.Windows.Forms.Label();
            this.myCodeTextBox = new System.Windows.Forms.TextBox();
            this.myNameLabel = new System.Windows.Forms.Label();
            this.myNameTextBox = new System.Windows.Forms.TextBox();
            this.myAcquisitionDateLabel = new System.Windows.Forms.Label();
            this.myAcquisitionDateDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.mySerialNoLabel = new System.Windows.Forms.Label();
            this.mySerialNoTextBox = new System.Windows.Forms.TextBox();
            this.myEquipmentModelLabel = new System.Windows.Forms.Label();
            this.myEquipmentModelTextBox = new System.Windows.Forms.TextBox();
            this.myMachineSpecificationLabel = new System.Windows.Forms.Label();
            this.myMachineSpecificationTextBox = new System.Windows.Forms.TextBox();
            this.mySupplierIdLabel = new System.Windows.Forms.Label();
            this.mySupplierIdNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.myLocationIdLabel = new System.Windows.Forms.Label();
            this.myLocationIdNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.myStatusLabel = new System.Windows.Forms.Label();
            this.myStatusTextBox = new System.Windows.Forms.TextBox();
            this.myRemarksLabel = new System.Windows.Forms.Label();
            this.myRemarksTextBox = new System.Windows.Forms.TextBox();
            this.myDisableCheckBox = new System.Windows.Forms.CheckBox();
            this.myNewButton = new System.Windows.Forms.Button();
            this.mySaveButton = new System.Windows.Forms.Button();
            this.myDeleteButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.myListDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mySupplierIdNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.myLocationIdNumericUpDown)).BeginInit();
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
            // mySearchNameLabel
            // 
            this.mySearchNameLabel.AutoSize = true;
            this.mySearchNameLabel.Location = new System.Drawing.Point(182, 15);
            this.mySearchNameLabel.Name = "mySearchNameLabel";
            this.mySearchNameLabel.TabIndex = 2;
            this.mySearchNameLabel.Text = "Name";
            // 
            // mySearchNameTextBox
            // 
            this.mySearchNameTextBox.Location = new System.Drawing.Point(244, 12);
            this.mySearchNameTextBox.Name = "mySearchNameTextBox";
            this.mySearchNameTextBox.Size = new System.Drawing.Size(100, 20);
            this.mySearchNameTextBox.TabIndex = 3;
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
            this.myListCodeColumn.Width = 100;
            // 
            // myListNameColumn
            // 
            this.myListNameColumn.DataPropertyName = "mName";
            this.myListNameColumn.HeaderText = "Name";
            this.myListNameColumn.Name = "myListNameColumn";
            this.myListNameColumn.ReadOnly = true;
            this.myListNameColumn.Width = 150;
            // 
            // myListStatusColumn
            // 
            this.myListStatusColumn.DataPropertyName = "mStatus";
            this.myListStatusColumn.HeaderText = "Status";
            this.myListStatusColumn.Name = "myListStatusColumn";
            this.myListStatusColumn.ReadOnly = true;
            this.myListStatusColumn.Width = 80;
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
            this.myListStatusColumn});
            this.myListDataGridView.Location = new System.Drawing.Point(12, 41);
            this.myListDataGridView.MultiSelect = false;
            this.myListDataGridView.Name = "myListDataGridView";
            this.myListDataGridView.ReadOnly = true;
            this.myListDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.myListDataGridView.Size = new System.Drawing.Size(360, 362);
            this.myListDataGridView.TabIndex = 6;
            this.myListDataGridView.SelectionChanged += new System.EventHandler(this.myListDataGridView_SelectionChanged);
            // 
            // myCodeLabel
            // 
            this.myCodeLabel.AutoSize = true;
            this.myCodeLabel.Location = new System.Drawing.Point(390, 44);
            this.myCodeLabel.Name = "myCodeLabel";
            this.myCodeLabel.TabIndex = 7;
            this.myCodeLabel.Text = "Code";
            // 
            // myCodeTextBox
            // 
            this.myCodeTextBox.Location = new System.Drawing.Point(505, 41);
            this.myCodeTextBox.Name = "myCodeTextBox";
            this.myCodeTextBox.Size = new System.Drawing.Size(200, 20);
            this.myCodeTextBox.TabIndex = 8;
            // 
            // myNameLabel
            // 
            this.myNameLabel.AutoSize = true;
            this.myNameLabel.Location = new System.Drawing.Point(390, 71);
            this.myNameLabel.Name = "myNameLabel";
            this.myNameLabel.TabIndex = 9;
            this.myNameLabel.Text = "Name";
            // 
            // myNameTextBox
            // 
            this.myNameTextBox.Location = new System.Drawing.Point(505, 68);
            this.myNameTextBox.Name = "myNameTextBox";
            this.myNameTextBox.Size = new System.Drawing.Size(200, 20);
            this.myNameTextBox.TabIndex = 10;
            // 
            // myAcquisitionDateLabel
            // 
            this.myAcquisitionDateLabel.AutoSize = true;
            this.myAcquisitionDateLabel.Location = new System.Drawing.Point(390, 98);
            this.myAcquisitionDateLabel.Name = "myAcquisitionDateLabel";
            this.myAcquisitionDateLabel.TabIndex = 11;
            this.myAcquisitionDateLabel.Text = "Acquisition date";
            // 
            // myAcquisitionDateDateTimePicker
            // 
            this.myAcquisitionDateDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.myAcquisitionDateDateTimePicker.Location = new System.Drawing.Point(505, 95);
            this.myAcquisitionDateDateTimePicker.Name = "myAcquisitionDateDateTimePicker";
            this.myAcquisitionDateDateTimePicker.Size = new System.Drawing.Size(120, 20);
            this.myAcquisitionDateDateTimePicker.TabIndex = 12;
            // 
            // mySerialNoLabel
            // 
            this.mySerialNoLabel.AutoSize = true;
            this.mySerialNoLabel.Location = new System.Drawing.Point(390, 125);
            this.mySerialNoLabel.Name = "mySerialNoLabel";
            this.mySerialNoLabel.TabIndex = 13;
            this.mySerialNoLabel.Text = "Serial no.";
            // 
            // mySerialNoTextBox
            // 
            this.mySerialNoTextBox.Location = new System.Drawing.Point(505, 122);
            this.mySerialNoTextBox.Name = "mySerialNoTextBox";
            this.mySerialNoTextBox.Size = new System.Drawing.Size(200, 20);
            this.mySerialNoTextBox.TabIndex = 14;
            // 
            // myEquipmentModelLabel
            // 
            this.myEquipmentModelLabel.AutoSize = true;
            this.myEquipmentModelLabel.Location = new System.Drawing.Point(390, 152);
            this.myEquipmentModelLabel.Name = "myEquipmentModelLabel";
            this.myEquipmentModelLabel.TabIndex = 15;
            this.myEquipmentModelLabel.Text = "Equipment model";
            // 
            // myEquipmentModelTextBox
            // 
            this.myEquipmentModelTextBox.Location = new System.Drawing.Point(505, 149);
            this.myEquipmentModelTextBox.Name = "myEquipmentModelTextBox";
            this.myEquipmentModelTextBox.Size = new System.Drawing.Size(200, 20);
            this.myEquipmentModelTextBox.TabIndex = 16;
            // 
            // myMachineSpecificationLabel
            // 
            this.myMachineSpecificationLabel.AutoSize = true;
            this.myMachineSpecificationLabel.Location = new System.Drawing.Point(390, 179);
            this.myMachineSpecificationLabel.Name = "myMachineSpecificationLabel";
            this.myMachineSpecificationLabel.TabIndex = 17;
            this.myMachineSpecificationLabel.Text = "Specification";
            // 
            // myMachineSpecificationTextBox
            // 
            this.myMachineSpecificationTextBox.Location = new System.Drawing.Point(505, 176);
            this.myMachineSpecificationTextBox.Name = "myMachineSpecificationTextBox";
            this.myMachineSpecificationTextBox.Size = new System.Drawing.Size(200, 20);
            this.myMachineSpecificationTextBox.TabIndex = 18;
            // 
            // mySupplierIdLabel
            // 
            this.mySupplierIdLabel.AutoSize = true;
            this.mySupplierIdLabel.Location = new System.Drawing.Point(390, 206);
            this.mySupplierIdLabel.Name = "mySupplierIdLabel";
            this.mySupplierIdLabel.TabIndex = 19;
            this.mySupplierIdLabel.Text = "Supplier id";
            // 
            // mySupplierIdNumericUpDown
            // 
            this.mySupplierIdNumericUpDown.Location = new System.Drawing.Point(505, 203);
            this.mySupplierIdNumericUpDown.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.mySupplierIdNumericUpDown.Name = "mySupplierIdNumericUpDown";
            this.mySupplierIdNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.mySupplierIdNumericUpDown.TabIndex = 20;
            // 
            // myLocationIdLabel
            // 
            this.myLocationIdLabel.AutoSize = true;
            this.myLocationIdLabel.Location = new System.Drawing.Point(390, 233);
            this.myLocationIdLabel.Name = "myLocationIdLabel";
            this.myLocationIdLabel.TabIndex = 21;
            this.myLocationIdLabel.Text = "Location id";
            // 
            // myLocationIdNumericUpDown
            // 
            this.myLocationIdNumericUpDown.Location = new System.Drawing.Point(505, 230);
            this.myLocationIdNumericUpDown.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.myLocationIdNumericUpDown.Name = "myLocationIdNumericUpDown";
            this.myLocationIdNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.myLocationIdNumericUpDown.TabIndex = 22;
            // 
            // myStatusLabel
            // 
            this.myStatusLabel.AutoSize = true;
            this.myStatusLabel.Location = new System.Drawing.Point(390, 260);
            this.myStatusLabel.Name = "myStatusLabel";
            this.myStatusLabel.TabIndex = 23;
            this.myStatusLabel.Text = "Status";
            // 
            // myStatusTextBox
            // 
            this.myStatusTextBox.Location = new System.Drawing.Point(505, 257);
            this.myStatusTextBox.Name = "myStatusTextBox";
            this.myStatusTextBox.Size = new System.Drawing.Size(200, 20);
            this.myStatusTextBox.TabIndex = 24;
            // 
            // myRemarksLabel
            // 
            this.myRemarksLabel.AutoSize = true;
            this.myRemarksLabel.Location = new System.Drawing.Point(390, 287);
            this.myRemarksLabel.Name = "myRemarksLabel";
            this.myRemarksLabel.TabIndex = 25;
            this.myRemarksLabel.Text = "Remarks";
            // 
            // myRemarksTextBox
            // 
            this.myRemarksTextBox.Location = new System.Drawing.Point(505, 284);
            this.myRemarksTextBox.Name = "myRemarksTextBox";
            this.myRemarksTextBox.Size = new System.Drawing.Size(200, 20);
            this.myRemarksTextBox.TabIndex = 26;
            // 
            // myDisableCheckBox
            // 
            this.myDisableCheckBox.AutoSize = true;
            this.myDisableCheckBox.Location = new System.Drawing.Point(505, 313);
            this.myDisableCheckBox.Name = "myDisableCheckBox";
            this.myDisableCheckBox.TabIndex = 27;
            this.myDisableCheckBox.Text = "Disabled";
            this.myDisableCheckBox.UseVisualStyleBackColor = true;
            // 
            // myNewButton
            // 
            this.myNewButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.myNewButton.Location = new System.Drawing.Point(468, 380);
            this.myNewButton.Name = "myNewButton";
            this.myNewButton.Size = new System.Drawing.Size(75, 23);
            this.myNewButton.TabIndex = 28;
            this.myNewButton.Text = "New";
            this.myNewButton.UseVisualStyleBackColor = true;
            this.myNewButton.Click += new System.EventHandler(this.myNewButton_Click);
            // 
            // mySaveButton
            // 
            this.mySaveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mySaveButton.Location = new System.Drawing.Point(549, 380);
            this.mySaveButton.Name = "mySaveButton";
            this.mySaveButton.Size = new System.Drawing.Size(75, 23);
            this.mySaveButton.TabIndex = 29;
            this.mySaveButton.Text = "Save";
            this.mySaveButton.UseVisualStyleBackColor = true;
            this.mySaveButton.Click += new System.EventHandler(this.mySaveButton_Click);
            // 
            // myDeleteButton
            // 
            this.myDeleteButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.myDeleteButton.Location = new System.Drawing.Point(630, 380);
            this.myDeleteButton.Name = "myDeleteButton";
            this.myDeleteButton.Size = new System.Drawing.Size(75, 23);
            this.myDeleteButton.TabIndex = 30;
            this.myDeleteButton.Text = "Delete";
            this.myDeleteButton.UseVisualStyleBackColor = true;
            this.myDeleteButton.Click += new System.EventHandler(this.myDeleteButton_Click);
            // 
            // Default
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(717, 415);
            this.Controls.Add(this.myDeleteButton);
            this.Controls.Add(this.mySaveButton);
            this.Controls.Add(this.myNewButton);
            this.Controls.Add(this.myDisableCheckBox);
            this.Controls.Add(this.myRemarksTextBox);
            this.Controls.Add(this.myRemarksLabel);
            this.Controls.Add(this.myStatusTextBox);
            this.Controls.Add(this.myStatusLabel);
            this.Controls.Add(this.myLocationIdNumericUpDown);
            this.Controls.Add(this.myLocationIdLabel);
            this.Controls.Add(this.mySupplierIdNumericUpDown);
            this.Controls.Add(this.mySupplierIdLabel);
            this.Controls.Add(this.myMachineSpecificationTextBox);
            this.Controls.Add(this.myMachineSpecificationLabel);
            this.Controls.Add(this.myEquipmentModelTextBox);
            this.Controls.Add(this.myEquipmentModelLabel);
            this.Controls.Add(this.mySerialNoTextBox);
            this.Controls.Add(this.mySerialNoLabel);
            this.Controls.Add(this.myAcquisitionDateDateTimePicker);
            this.Controls.Add(this.myAcquisitionDateLabel);
            this.Controls.Add(this.myNameTextBox);
            this.Controls.Add(this.myNameLabel);
            this.Controls.Add(this.myCodeTextBox);
            this.Controls.Add(this.myCodeLabel);
            this.Controls.Add(this.myListDataGridView);
            this.Controls.Add(this.myCountLabel);
            this.Controls.Add(this.mySearchButton);
            this.Controls.Add(this.mySearchNameTextBox);
            this.Controls.Add(this.mySearchNameLabel);
            this.Controls.Add(this.mySearchCodeTextBox);
            this.Controls.Add(this.mySearchCodeLabel);
            this.Name = "Default";
            this.Text = "12.5.11 Machine and Preventive Maintenance Plan";
            this.Load += new System.EventHandler(this.Default_Load);
            ((System.ComponentModel.ISupportInitialize)(this.myLocationIdNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mySupplierIdNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.myListDataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label mySearchCodeLabel;
        private System.Windows.Forms.TextBox mySearchCodeTextBox;
        private System.Windows.Forms.Label mySearchNameLabel;
        private System.Windows.Forms.TextBox mySearchNameTextBox;
        private System.Windows.Forms.Button mySearchButton;
        private System.Windows.Forms.Label myCountLabel;
        private System.Windows.Forms.DataGridViewTextBoxColumn myListCodeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn myListNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn myListStatusColumn;
        private System.Windows.Forms.DataGridView myListDataGridView;
        private System.Windows.Forms.Label myCodeLabel;
        private System.Windows.Forms.TextBox myCodeTextBox;
        private System.Windows.Forms.Label myNameLabel;
        private System.Windows.Forms.TextBox myNameTextBox;
        private System.Windows.Forms.Label myAcquisitionDateLabel;
        private System.Windows.Forms.DateTimePicker myAcquisitionDateDateTimePicker;
        private System.Windows.Forms.Label mySerialNoLabel;
        private System.Windows.Forms.TextBox mySerialNoTextBox;
        private System.Windows.Forms.Label myEquipmentModelLabel;
        private System.Windows.Forms.TextBox myEquipmentModelTextBox;
        private System.Windows.Forms.Label myMachineSpecificationLabel;
        private System.Windows.Forms.TextBox myMachineSpecificationTextBox;
        private System.Windows.Forms.Label mySupplierIdLabel;
        private System.Windows.Forms.NumericUpDown mySupplierIdNumericUpDown;
        private System.Windows.Forms.Label myLocationIdLabel;
        private System.Windows.Forms.NumericUpDown myLocationIdNumericUpDown;
        private System.Windows.Forms.Label myStatusLabel;
        private System.Windows.Forms.TextBox myStatusTextBox;
        private System.Windows.Forms.Label myRemarksLabel;
        private System.Windows.Forms.TextBox myRemarksTextBox;
        private System.Windows.Forms.CheckBox myDisableCheckBox;
        private System.Windows.Forms.Button myNewButton;
        private System.Windows.Forms.Button mySaveButton;
        private System.Windows.Forms.Button myDeleteButton;
    }
}

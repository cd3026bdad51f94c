namespace CalvaLin.Maintenance.Currency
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
            this.myListDataGridView = new System.Windows.Forms.DataGridView();
            this.myCodeLabel = new System.Windows.Forms.Label();
            this.myCodeTextBox = new System.Windows.Forms.TextBox();
            this.myNameLabel = new System.Windows.Forms.Label();
            this.myNameTextBox = new System.Windows.Forms.TextBox();
            this.myRemarksLabel = new System.Windows.Forms.Label();
            this.myRemarksTextBox = new System.Windows.Forms.TextBox();
            this.myPostCheckBox = new System.Windows.Forms.CheckBox();
            this.myNewButton = new System.Windows.Forms.Button();
            this.mySaveButton = new System.Windows.Forms.Button();
            this.myDeleteButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.myListDataGridView)).BeginInit();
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
            this.myListNameColumn.Width = 200;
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
            this.myListNameColumn});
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
            // myRemarksLabel
            // 
            this.myRemarksLabel.AutoSize = true;
            this.myRemarksLabel.Location = new System.Drawing.Point(390, 98);
            this.myRemarksLabel.Name = "myRemarksLabel";
            this.myRemarksLabel.TabIndex = 11;
            this.myRemarksLabel.Text = "Remarks";
            // 
            // myRemarksTextBox
            // 
            this.myRemarksTextBox.Location = new System.Drawing.Point(505, 95);
            this.myRemarksTextBox.Name = "myRemarksTextBox";
            this.myRemarksTextBox.Size = new System.Drawing.Size(200, 20);
            this.myRemarksTextBox.TabIndex = 12;
            // 
            // myPostCheckBox
            // 
            this.myPostCheckBox.AutoSize = true;
            this.myPostCheckBox.Location = new System.Drawing.Point(505, 124);
            this.myPostCheckBox.Name = "myPostCheckBox";
            this.myPostCheckBox.TabIndex = 13;
            this.myPostCheckBox.Text = "Post";
            this.myPostCheckBox.UseVisualStyleBackColor = true;
            // 
            // myNewButton
            // 
            this.myNewButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.myNewButton.Location = new System.Drawing.Point(468, 380);
            this.myNewButton.Name = "myNewButton";
            this.myNewButton.Size = new System.Drawing.Size(75, 23);
            this.myNewButton.TabIndex = 14;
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
            this.mySaveButton.TabIndex = 15;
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
            this.myDeleteButton.TabIndex = 16;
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
            this.Controls.Add(this.myPostCheckBox);
            this.Controls.Add(this.myRemarksTextBox);
            this.Controls.Add(this.myRemarksLabel);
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
            this.Text = "12.6 Currency";
            this.Load += new System.EventHandler(this.Default_Load);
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
        private System.Windows.Forms.DataGridView myListDataGridView;
        private System.Windows.Forms.Label myCodeLabel;
        private System.Windows.Forms.TextBox myCodeTextBox;
        private System.Windows.Forms.Label myNameLabel;
        private System.Windows.Forms.TextBox myNameTextBox;
        private System.Windows.Forms.Label myRemarksLabel;
        private System.Windows.Forms.TextBox myRemarksTextBox;
        private System.Windows.Forms.CheckBox myPostCheckBox;
        private System.Windows.Forms.Button myNewButton;
        private System.Windows.Forms.Button mySaveButton;
        private System.Windows.Forms.Button myDeleteButton;
    }
}

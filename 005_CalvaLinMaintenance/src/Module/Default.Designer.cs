namespace CalvaLin.Maintenance.Module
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
            this.mySearchItemKeyLabel = new System.Windows.Forms.Label();
            this.mySearchItemKeyTextBox = new System.Windows.Forms.TextBox();
            this.mySearchTitleLabel = new System.Windows.Forms.Label();
            this.mySearchTitleTextBox = new System.Windows.Forms.TextBox();
            this.mySearchButton = new System.Windows.Forms.Button();
            this.myCountLabel = new System.Windows.Forms.Label();
            this.myListModuleIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.myListTitleColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.myListItemKeyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.myListGroupKeyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.myListDataGridView = new System.Windows.Forms.DataGridView();
            this.myModuleIdLabel = new System.Windows.Forms.Label();
            this.myModuleIdNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.myTitleLabel = new System.Windows.Forms.Label();
            this.myTitleTextBox = new System.Windows.Forms.TextBox();
            this.myItemKeyLabel = new System.Windows.Forms.Label();
            this.myItemKeyTextBox = new System.Windows.Forms.TextBox();
            this.myGroupKeyLabel = new System.Windows.Forms.Label();
            this.myGroupKeyTextBox = new System.Windows.Forms.TextBox();
            this.mySubGroupLabel = new System.Windows.Forms.Label();
            this.mySubGroupTextBox = new System.Windows.Forms.TextBox();
            this.myNewButton = new System.Windows.Forms.Button();
            this.mySaveButton = new System.Windows.Forms.Button();
            this.myDeleteButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.myListDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.myModuleIdNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // mySearchItemKeyLabel
            // 
            this.mySearchItemKeyLabel.AutoSize = true;
            this.mySearchItemKeyLabel.Location = new System.Drawing.Point(12, 15);
            this.mySearchItemKeyLabel.Name = "mySearchItemKeyLabel";
            this.mySearchItemKeyLabel.TabIndex = 0;
            this.mySearchItemKeyLabel.Text = "Item key";
            // 
            // mySearchItemKeyTextBox
            // 
            this.mySearchItemKeyTextBox.Location = new System.Drawing.Point(74, 12);
            this.mySearchItemKeyTextBox.Name = "mySearchItemKeyTextBox";
            this.mySearchItemKeyTextBox.Size = new System.Drawing.Size(100, 20);
            this.mySearchItemKeyTextBox.TabIndex = 1;
            // 
            // mySearchTitleLabel
            // 
            this.mySearchTitleLabel.AutoSize = true;
            this.mySearchTitleLabel.Location = new System.Drawing.Point(182, 15);
            this.mySearchTitleLabel.Name = "mySearchTitleLabel";
            this.mySearchTitleLabel.TabIndex = 2;
            this.mySearchTitleLabel.Text = "Title";
            // 
            // mySearchTitleTextBox
            // 
            this.mySearchTitleTextBox.Location = new System.Drawing.Point(244, 12);
            this.mySearchTitleTextBox.Name = "mySearchTitleTextBox";
            this.mySearchTitleTextBox.Size = new System.Drawing.Size(100, 20);
            this.mySearchTitleTextBox.TabIndex = 3;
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
            // myListModuleIdColumn
            // 
            this.myListModuleIdColumn.DataPropertyName = "mModuleId";
            this.myListModuleIdColumn.HeaderText = "Module id";
            this.myListModuleIdColumn.Name = "myListModuleIdColumn";
            this.myListModuleIdColumn.ReadOnly = true;
            this.myListModuleIdColumn.Width = 70;
            // 
            // myListTitleColumn
            // 
            this.myListTitleColumn.DataPropertyName = "mTitle";
            this.myListTitleColumn.HeaderText = "Title";
            this.myListTitleColumn.Name = "myListTitleColumn";
            this.myListTitleColumn.ReadOnly = true;
            this.myListTitleColumn.Width = 130;
            // 
            // myListItemKeyColumn
            // 
            this.myListItemKeyColumn.DataPropertyName = "mItemKey";
            this.myListItemKeyColumn.HeaderText = "Item key";
            this.myListItemKeyColumn.Name = "myListItemKeyColumn";
            this.myListItemKeyColumn.ReadOnly = true;
            this.myListItemKeyColumn.Width = 70;
            // 
            // myListGroupKeyColumn
            // 
            this.myListGroupKeyColumn.DataPropertyName = "mGroupKey";
            this.myListGroupKeyColumn.HeaderText = "Group key";
            this.myListGroupKeyColumn.Name = "myListGroupKeyColumn";
            this.myListGroupKeyColumn.ReadOnly = true;
            this.myListGroupKeyColumn.Width = 70;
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
            this.myListModuleIdColumn,
            this.myListTitleColumn,
            this.myListItemKeyColumn,
            this.myListGroupKeyColumn});
            this.myListDataGridView.Location = new System.Drawing.Point(12, 41);
            this.myListDataGridView.MultiSelect = false;
            this.myListDataGridView.Name = "myListDataGridView";
            this.myListDataGridView.ReadOnly = true;
            this.myListDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.myListDataGridView.Size = new System.Drawing.Size(360, 362);
            this.myListDataGridView.TabIndex = 6;
            this.myListDataGridView.SelectionChanged += new System.EventHandler(this.myListDataGridView_SelectionChanged);
            // 
            // myModuleIdLabel
            // 
            this.myModuleIdLabel.AutoSize = true;
            this.myModuleIdLabel.Location = new System.Drawing.Point(390, 44);
            this.myModuleIdLabel.Name = "myModuleIdLabel";
            this.myModuleIdLabel.TabIndex = 7;
            this.myModuleIdLabel.Text = "Module id";
            // 
            // myModuleIdNumericUpDown
            // 
            this.myModuleIdNumericUpDown.Location = new System.Drawing.Point(505, 41);
            this.myModuleIdNumericUpDown.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.myModuleIdNumericUpDown.Name = "myModuleIdNumericUpDown";
            this.myModuleIdNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.myModuleIdNumericUpDown.TabIndex = 8;
            // 
            // myTitleLabel
            // 
            this.myTitleLabel.AutoSize = true;
            this.myTitleLabel.Location = new System.Drawing.Point(390, 71);
            this.myTitleLabel.Name = "myTitleLabel";
            this.myTitleLabel.TabIndex = 9;
            this.myTitleLabel.Text = "Title";
            // 
            // myTitleTextBox
            // 
            this.myTitleTextBox.Location = new System.Drawing.Point(505, 68);
            this.myTitleTextBox.Name = "myTitleTextBox";
            this.myTitleTextBox.Size = new System.Drawing.Size(200, 20);
            this.myTitleTextBox.TabIndex = 10;
            // 
            // myItemKeyLabel
            // 
            this.myItemKeyLabel.AutoSize = true;
            this.myItemKeyLabel.Location = new System.Drawing.Point(390, 98);
            this.myItemKeyLabel.Name = "myItemKeyLabel";
            this.myItemKeyLabel.TabIndex = 11;
            this.myItemKeyLabel.Text = "Item key";
            // 
            // myItemKeyTextBox
            // 
            this.myItemKeyTextBox.Location = new System.Drawing.Point(505, 95);
            this.myItemKeyTextBox.Name = "myItemKeyTextBox";
            this.myItemKeyTextBox.Size = new System.Drawing.Size(200, 20);
            this.myItemKeyTextBox.TabIndex = 12;
            // 
            // myGroupKeyLabel
            // 
            this.myGroupKeyLabel.AutoSize = true;
            this.myGroupKeyLabel.Location = new System.Drawing.Point(390, 125);
            this.myGroupKeyLabel.Name = "myGroupKeyLabel";
            this.myGroupKeyLabel.TabIndex = 13;
            this.myGroupKeyLabel.Text = "Group key";
            // 
            // myGroupKeyTextBox
            // 
            this.myGroupKeyTextBox.Location = new System.Drawing.Point(505, 122);
            this.myGroupKeyTextBox.Name = "myGroupKeyTextBox";
            this.myGroupKeyTextBox.Size = new System.Drawing.Size(200, 20);
            this.myGroupKeyTextBox.TabIndex = 14;
            // 
            // mySubGroupLabel
            // 
            this.mySubGroupLabel.AutoSize = true;
            this.mySubGroupLabel.Location = new System.Drawing.Point(390, 152);
            this.mySubGroupLabel.Name = "mySubGroupLabel";
            this.mySubGroupLabel.TabIndex = 15;
            this.mySubGroupLabel.Text = "Sub group";
            // 
            // mySubGroupTextBox
            // 
            this.mySubGroupTextBox.Location = new System.Drawing.Point(505, 149);
            this.mySubGroupTextBox.Name = "mySubGroupTextBox";
            this.mySubGroupTextBox.Size = new System.Drawing.Size(200, 20);
            this.mySubGroupTextBox.TabIndex = 16;
            // 
            // myNewButton
            // 
            this.myNewButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.myNewButton.Location = new System.Drawing.Point(468, 380);
            this.myNewButton.Name = "myNewButton";
            this.myNewButton.Size = new System.Drawing.Size(75, 23);
            this.myNewButton.TabIndex = 17;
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
            this.mySaveButton.TabIndex = 18;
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
            this.myDeleteButton.TabIndex = 19;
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
            this.Controls.Add(this.mySubGroupTextBox);
            this.Controls.Add(this.mySubGroupLabel);
            this.Controls.Add(this.myGroupKeyTextBox);
            this.Controls.Add(this.myGroupKeyLabel);
            this.Controls.Add(this.myItemKeyTextBox);
            this.Controls.Add(this.myItemKeyLabel);
            this.Controls.Add(this.myTitleTextBox);
            this.Controls.Add(this.myTitleLabel);
            this.Controls.Add(this.myModuleIdNumericUpDown);
            this.Controls.Add(this.myModuleIdLabel);
            this.Controls.Add(this.myListDataGridView);
            this.Controls.Add(this.myCountLabel);
            this.Controls.Add(this.mySearchButton);
            this.Controls.Add(this.mySearchTitleTextBox);
            this.Controls.Add(this.mySearchTitleLabel);
            this.Controls.Add(this.mySearchItemKeyTextBox);
            this.Controls.Add(this.mySearchItemKeyLabel);
            this.Name = "Default";
            this.Text = "13.5 Module";
            this.Load += new System.EventHandler(this.Default_Load);
            ((System.ComponentModel.ISupportInitialize)(this.myModuleIdNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.myListDataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label mySearchItemKeyLabel;
        private System.Windows.Forms.TextBox mySearchItemKeyTextBox;
        private System.Windows.Forms.Label mySearchTitleLabel;
        private System.Windows.Forms.TextBox mySearchTitleTextBox;
        private System.Windows.Forms.Button mySearchButton;
        private System.Windows.Forms.Label myCountLabel;
        private System.Windows.Forms.DataGridViewTextBoxColumn myListModuleIdColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn myListTitleColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn myListItemKeyColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn myListGroupKeyColumn;
        private System.Windows.Forms.DataGridView myListDataGridView;
        private System.Windows.Forms.Label myModuleIdLabel;
        private System.Windows.Forms.NumericUpDown myModuleIdNumericUpDown;
        private System.Windows.Forms.Label myTitleLabel;
        private System.Windows.Forms.TextBox myTitleTextBox;
        private System.Windows.Forms.Label myItemKeyLabel;
        private System.Windows.Forms.TextBox myItemKeyTextBox;
        private System.Windows.Forms.Label myGroupKeyLabel;
        private System.Windows.Forms.TextBox myGroupKeyTextBox;
        private System.Windows.Forms.Label mySubGroupLabel;
        private System.Windows.Forms.TextBox mySubGroupTextBox;
        private System.Windows.Forms.Button myNewButton;
        private System.Windows.Forms.Button mySaveButton;
        private System.Windows.Forms.Button myDeleteButton;
    }
}

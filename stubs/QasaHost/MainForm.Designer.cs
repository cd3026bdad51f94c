namespace QasaHost
{
    partial class MainForm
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
            this.components = new System.ComponentModel.Container();
            this.myPluginsTreeView = new System.Windows.Forms.TreeView();
            this.mySplitter = new System.Windows.Forms.Splitter();
            this.myDockPanel = new System.Windows.Forms.Panel();
            this.myStatusStrip = new System.Windows.Forms.StatusStrip();
            this.myStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.myImageList = new System.Windows.Forms.ImageList(this.components);
            this.myStatusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // myPluginsTreeView
            // 
            this.myPluginsTreeView.Dock = System.Windows.Forms.DockStyle.Left;
            this.myPluginsTreeView.HideSelection = false;
            this.myPluginsTreeView.Location = new System.Drawing.Point(0, 0);
            this.myPluginsTreeView.Name = "myPluginsTreeView";
            this.myPluginsTreeView.Size = new System.Drawing.Size(220, 698);
            this.myPluginsTreeView.TabIndex = 0;
            this.myPluginsTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.myPluginsTreeView_AfterSelect);
            // 
            // mySplitter
            // 
            this.mySplitter.Location = new System.Drawing.Point(220, 0);
            this.mySplitter.Name = "mySplitter";
            this.mySplitter.Size = new System.Drawing.Size(3, 698);
            this.mySplitter.TabIndex = 1;
            this.mySplitter.TabStop = false;
            // 
            // myDockPanel
            // 
            this.myDockPanel.AutoScroll = true;
            this.myDockPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.myDockPanel.Location = new System.Drawing.Point(223, 0);
            this.myDockPanel.Name = "myDockPanel";
            this.myDockPanel.Size = new System.Drawing.Size(1097, 698);
            this.myDockPanel.TabIndex = 2;
            // 
            // myStatusStrip
            // 
            this.myStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.myStatusLabel});
            this.myStatusStrip.Location = new System.Drawing.Point(0, 698);
            this.myStatusStrip.Name = "myStatusStrip";
            this.myStatusStrip.Size = new System.Drawing.Size(1320, 22);
            this.myStatusStrip.TabIndex = 3;
            // 
            // myStatusLabel
            // 
            this.myStatusLabel.Name = "myStatusLabel";
            this.myStatusLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // myImageList
            // 
            this.myImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.myImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.myImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1320, 720);
            this.Controls.Add(this.myDockPanel);
            this.Controls.Add(this.mySplitter);
            this.Controls.Add(this.myPluginsTreeView);
            this.Controls.Add(this.myStatusStrip);
            this.Name = "MainForm";
            this.Text = "QASA";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.myStatusStrip.ResumeLayout(false);
            this.myStatusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TreeView myPluginsTreeView;
        private System.Windows.Forms.Splitter mySplitter;
        private System.Windows.Forms.Panel myDockPanel;
        private System.Windows.Forms.StatusStrip myStatusStrip;
        private System.Windows.Forms.ToolStripStatusLabel myStatusLabel;
        private System.Windows.Forms.ImageList myImageList;
    }
}

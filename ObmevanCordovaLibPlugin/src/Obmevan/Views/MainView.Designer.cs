namespace Obmevan.Views {
    partial class MainView {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Obmevan.Views.MainView));
            this.Menu = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFilePrint = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNavigation = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNavigationBack = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNavigationForward = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuNavigationHome = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeveloper = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeveloperClearHistory = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeveloperRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuDeveloperShowDeveloperTools = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuDeveloperClearOutput = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNavigationHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNavigationAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.ContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.splitMini = new System.Windows.Forms.SplitContainer();
            this.pnlBrowser = new System.Windows.Forms.Panel();
            this.CloseDebugPanelBtn = new System.Windows.Forms.Button();
            this.Tabs = new System.Windows.Forms.TabControl();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.lblPort = new System.Windows.Forms.ToolStripStatusLabel();
            this.progress = new System.Windows.Forms.ToolStripProgressBar();
            this.imlOutput = new System.Windows.Forms.ImageList(this.components);
            this.idleTimer = new System.Windows.Forms.Timer(this.components);
            this.memUsageTimer = new System.Windows.Forms.Timer(this.components);
            this.Menu.SuspendLayout();
            this.ContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).BeginInit();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitMini)).BeginInit();
            this.splitMini.Panel1.SuspendLayout();
            this.splitMini.Panel2.SuspendLayout();
            this.splitMini.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // Menu
            // 
            this.Menu.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuNavigation,
            this.mnuDeveloper,
            this.mnuNavigationHelp});
            this.Menu.Location = new System.Drawing.Point(0, 0);
            this.Menu.Name = "Menu";
            this.Menu.Size = new System.Drawing.Size(1204, 27);
            this.Menu.TabIndex = 1;
            this.Menu.Text = "menuStrip1";
            this.Menu.Visible = false;
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFilePrint,
            this.toolStripMenuItem1,
            this.mnuFileExit});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Size = new System.Drawing.Size(43, 23);
            this.mnuFile.Text = "&File";
            // 
            // mnuFilePrint
            // 
            this.mnuFilePrint.Image = global::Obmevan.Properties.Resources.Print_11009;
            this.mnuFilePrint.Name = "mnuFilePrint";
            this.mnuFilePrint.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.mnuFilePrint.Size = new System.Drawing.Size(168, 24);
            this.mnuFilePrint.Text = "&Print...";
            this.mnuFilePrint.Click += new System.EventHandler(this.mnuFilePrint_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(165, 6);
            // 
            // mnuFileExit
            // 
            this.mnuFileExit.Name = "mnuFileExit";
            this.mnuFileExit.Size = new System.Drawing.Size(168, 24);
            this.mnuFileExit.Text = "&Exit";
            this.mnuFileExit.Click += new System.EventHandler(this.mnuFileExit_Click);
            // 
            // mnuNavigation
            // 
            this.mnuNavigation.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNavigationBack,
            this.mnuNavigationForward,
            this.toolStripMenuItem4,
            this.mnuNavigationHome});
            this.mnuNavigation.Name = "mnuNavigation";
            this.mnuNavigation.Size = new System.Drawing.Size(86, 23);
            this.mnuNavigation.Text = "&Navigation";
            // 
            // mnuNavigationBack
            // 
            this.mnuNavigationBack.Image = global::Obmevan.Properties.Resources.NavigateBackwards_6270;
            this.mnuNavigationBack.Name = "mnuNavigationBack";
            this.mnuNavigationBack.Size = new System.Drawing.Size(131, 24);
            this.mnuNavigationBack.Text = "&Back";
            this.mnuNavigationBack.Click += new System.EventHandler(this.mnuNavigationBack_Click);
            // 
            // mnuNavigationForward
            // 
            this.mnuNavigationForward.Image = global::Obmevan.Properties.Resources.NavigateForward_6271;
            this.mnuNavigationForward.Name = "mnuNavigationForward";
            this.mnuNavigationForward.Size = new System.Drawing.Size(131, 24);
            this.mnuNavigationForward.Text = "&Forward";
            this.mnuNavigationForward.Click += new System.EventHandler(this.mnuNavigationForward_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(128, 6);
            // 
            // mnuNavigationHome
            // 
            this.mnuNavigationHome.Image = global::Obmevan.Properties.Resources.Home_5699;
            this.mnuNavigationHome.Name = "mnuNavigationHome";
            this.mnuNavigationHome.Size = new System.Drawing.Size(131, 24);
            this.mnuNavigationHome.Text = "&Home";
            this.mnuNavigationHome.Click += new System.EventHandler(this.mnuNavigationHome_Click);
            // 
            // mnuDeveloper
            // 
            this.mnuDeveloper.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDeveloperClearHistory,
            this.mnuDeveloperRefresh,
            this.toolStripSeparator2,
            this.mnuDeveloperShowDeveloperTools,
            this.toolStripMenuItem6,
            this.mnuDeveloperClearOutput});
            this.mnuDeveloper.Name = "mnuDeveloper";
            this.mnuDeveloper.Size = new System.Drawing.Size(84, 23);
            this.mnuDeveloper.Text = "&Developer";
            // 
            // mnuDeveloperClearHistory
            // 
            this.mnuDeveloperClearHistory.Name = "mnuDeveloperClearHistory";
            this.mnuDeveloperClearHistory.Size = new System.Drawing.Size(217, 24);
            this.mnuDeveloperClearHistory.Text = "Clear History";
            // 
            // mnuDeveloperRefresh
            // 
            this.mnuDeveloperRefresh.Name = "mnuDeveloperRefresh";
            this.mnuDeveloperRefresh.Size = new System.Drawing.Size(217, 24);
            this.mnuDeveloperRefresh.Text = "Refresh Page";
            this.mnuDeveloperRefresh.Click += new System.EventHandler(this.mnuDeveloperRefresh_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(214, 6);
            // 
            // mnuDeveloperShowDeveloperTools
            // 
            this.mnuDeveloperShowDeveloperTools.Name = "mnuDeveloperShowDeveloperTools";
            this.mnuDeveloperShowDeveloperTools.Size = new System.Drawing.Size(217, 24);
            this.mnuDeveloperShowDeveloperTools.Text = "Show Developer Tools";
            this.mnuDeveloperShowDeveloperTools.Click += new System.EventHandler(this.mnuDeveloperShowDeveloperTools_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(214, 6);
            // 
            // mnuDeveloperClearOutput
            // 
            this.mnuDeveloperClearOutput.Name = "mnuDeveloperClearOutput";
            this.mnuDeveloperClearOutput.Size = new System.Drawing.Size(217, 24);
            this.mnuDeveloperClearOutput.Text = "Clear Output";
            this.mnuDeveloperClearOutput.Click += new System.EventHandler(this.mnuDeveloperClearOutput_Click);
            // 
            // mnuNavigationHelp
            // 
            this.mnuNavigationHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNavigationAbout});
            this.mnuNavigationHelp.Name = "mnuNavigationHelp";
            this.mnuNavigationHelp.Size = new System.Drawing.Size(50, 23);
            this.mnuNavigationHelp.Text = "&Help";
            // 
            // mnuNavigationAbout
            // 
            this.mnuNavigationAbout.Name = "mnuNavigationAbout";
            this.mnuNavigationAbout.Size = new System.Drawing.Size(128, 24);
            this.mnuNavigationAbout.Text = "&About...";
            this.mnuNavigationAbout.Click += new System.EventHandler(this.mnuNavigationAbout_Click);
            // 
            // ContextMenu
            // 
            this.ContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.toolStripSeparator1,
            this.toolStripMenuItem5});
            this.ContextMenu.Name = "ContextMenu";
            this.ContextMenu.Size = new System.Drawing.Size(118, 76);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Image = global::Obmevan.Properties.Resources.NavigateBackwards_6270;
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(117, 22);
            this.toolStripMenuItem2.Text = "&Back";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Image = global::Obmevan.Properties.Resources.NavigateForward_6271;
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(117, 22);
            this.toolStripMenuItem3.Text = "&Forward";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(114, 6);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Image = global::Obmevan.Properties.Resources.Home_5699;
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(117, 22);
            this.toolStripMenuItem5.Text = "&Home";
            // 
            // splitMain
            // 
            this.splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMain.Location = new System.Drawing.Point(0, 0);
            this.splitMain.Name = "splitMain";
            this.splitMain.Panel1Collapsed = true;
            // 
            // splitMain.Panel2
            // 
            this.splitMain.Panel2.Controls.Add(this.splitMini);
            this.splitMain.Size = new System.Drawing.Size(1204, 590);
            this.splitMain.SplitterDistance = 200;
            this.splitMain.TabIndex = 2;
            // 
            // splitMini
            // 
            this.splitMini.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMini.Location = new System.Drawing.Point(0, 0);
            this.splitMini.Name = "splitMini";
            this.splitMini.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitMini.Panel1
            // 
            this.splitMini.Panel1.Controls.Add(this.pnlBrowser);
            // 
            // splitMini.Panel2
            // 
            this.splitMini.Panel2.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.splitMini.Panel2.Controls.Add(this.CloseDebugPanelBtn);
            this.splitMini.Panel2.Controls.Add(this.Tabs);
            this.splitMini.Panel2.Controls.Add(this.statusStrip);
            this.splitMini.Size = new System.Drawing.Size(1204, 590);
            this.splitMini.SplitterDistance = 469;
            this.splitMini.TabIndex = 0;
            // 
            // pnlBrowser
            // 
            this.pnlBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBrowser.Location = new System.Drawing.Point(0, 0);
            this.pnlBrowser.Name = "pnlBrowser";
            this.pnlBrowser.Size = new System.Drawing.Size(1204, 469);
            this.pnlBrowser.TabIndex = 1;
            // 
            // CloseDebugPanelBtn
            // 
            this.CloseDebugPanelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CloseDebugPanelBtn.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.CloseDebugPanelBtn.FlatAppearance.BorderSize = 0;
            this.CloseDebugPanelBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CloseDebugPanelBtn.Location = new System.Drawing.Point(1180, 21);
            this.CloseDebugPanelBtn.Name = "CloseDebugPanelBtn";
            this.CloseDebugPanelBtn.Size = new System.Drawing.Size(21, 23);
            this.CloseDebugPanelBtn.TabIndex = 4;
            this.CloseDebugPanelBtn.Text = "x";
            this.CloseDebugPanelBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.CloseDebugPanelBtn.UseVisualStyleBackColor = false;
            this.CloseDebugPanelBtn.Click += new System.EventHandler(this.CloseDebugPanelBtnClick);
            // 
            // Tabs
            // 
            this.Tabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Tabs.Location = new System.Drawing.Point(0, 0);
            this.Tabs.Name = "Tabs";
            this.Tabs.SelectedIndex = 0;
            this.Tabs.Size = new System.Drawing.Size(1204, 117);
            this.Tabs.TabIndex = 3;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblPort,
            this.progress});
            this.statusStrip.Location = new System.Drawing.Point(0, 183);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(1204, 22);
            this.statusStrip.TabIndex = 2;
            this.statusStrip.Text = "statusStrip1";
            this.statusStrip.Visible = false;
            // 
            // lblPort
            // 
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(0, 17);
            // 
            // progress
            // 
            this.progress.Name = "progress";
            this.progress.Size = new System.Drawing.Size(200, 16);
            this.progress.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progress.Visible = false;
            // 
            // imlOutput
            // 
            this.imlOutput.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlOutput.ImageStream")));
            this.imlOutput.TransparentColor = System.Drawing.Color.Transparent;
            this.imlOutput.Images.SetKeyName(0, "AddExistingItem_6269.png");
            this.imlOutput.Images.SetKeyName(1, "Nextrequest_10302.png");
            this.imlOutput.Images.SetKeyName(2, "BookmarkPrevious_2391.png");
            // 
            // idleTimer
            // 
            this.idleTimer.Interval = 1000;
            this.idleTimer.Tick += new System.EventHandler(this.idleTimer_Tick);
            // 
            // memUsageTimer
            // 
            this.memUsageTimer.Interval = 10000;
            this.memUsageTimer.Tick += new System.EventHandler(this.memUsageTimer_Tick);
            // 
            // MainView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1204, 590);
            this.Controls.Add(this.splitMain);
            this.Controls.Add(this.Menu);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainView";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Mobile Control";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.ResizeEnd += new System.EventHandler(this.frmMain_ResizeEnd);
            this.Menu.ResumeLayout(false);
            this.Menu.PerformLayout();
            this.ContextMenu.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).EndInit();
            this.splitMain.ResumeLayout(false);
            this.splitMini.Panel1.ResumeLayout(false);
            this.splitMini.Panel2.ResumeLayout(false);
            this.splitMini.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitMini)).EndInit();
            this.splitMini.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip Menu;
        private System.Windows.Forms.ToolStripMenuItem mnuFile;
        private System.Windows.Forms.ToolStripMenuItem mnuFilePrint;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem mnuFileExit;
        private System.Windows.Forms.ToolStripMenuItem mnuNavigation;
        private System.Windows.Forms.ToolStripMenuItem mnuNavigationBack;
        private System.Windows.Forms.ToolStripMenuItem mnuNavigationForward;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem mnuNavigationHome;
        private System.Windows.Forms.ToolStripMenuItem mnuNavigationHelp;
        private System.Windows.Forms.ToolStripMenuItem mnuNavigationAbout;
        private System.Windows.Forms.ContextMenuStrip ContextMenu;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem mnuDeveloper;
        private System.Windows.Forms.ToolStripMenuItem mnuDeveloperShowDeveloperTools;
        private System.Windows.Forms.ToolStripMenuItem mnuDeveloperRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem mnuDeveloperClearHistory;
        private System.Windows.Forms.SplitContainer splitMain;
        private System.Windows.Forms.SplitContainer splitMini;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem mnuDeveloperClearOutput;
        private System.Windows.Forms.ImageList imlOutput;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel lblPort;
        private System.Windows.Forms.ToolStripProgressBar progress;
        private System.Windows.Forms.Panel pnlBrowser;
        internal System.Windows.Forms.TabControl Tabs;
        private System.Windows.Forms.Button CloseDebugPanelBtn;
        private System.Windows.Forms.Timer idleTimer;
        private System.Windows.Forms.Timer memUsageTimer;
    }
}

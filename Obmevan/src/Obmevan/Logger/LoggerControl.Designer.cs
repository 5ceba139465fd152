using System.ComponentModel;
using System.Windows.Forms;

namespace Obmevan.Logger
{
    partial class LoggerControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private ListView LogView;
        private Button LoggingStateBtn;
        private CheckBox AutoScroll;
        private Button ClearBtn;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.LogView = new System.Windows.Forms.ListView();
            this.LoggingStateBtn = new System.Windows.Forms.Button();
            this.AutoScroll = new System.Windows.Forms.CheckBox();
            this.ClearBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // LogView
            // 
            this.LogView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.LogView.FullRowSelect = true;
            this.LogView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.LogView.LabelWrap = false;
            this.LogView.Location = new System.Drawing.Point(0, 32);
            this.LogView.Name = "LogView";
            this.LogView.Size = new System.Drawing.Size(382, 195);
            this.LogView.TabIndex = 0;
            this.LogView.UseCompatibleStateImageBehavior = false;
            this.LogView.View = System.Windows.Forms.View.Details;
            // 
            // LoggingStateBtn
            // 
            this.LoggingStateBtn.Location = new System.Drawing.Point(84, 4);
            this.LoggingStateBtn.Name = "LoggingStateBtn";
            this.LoggingStateBtn.Size = new System.Drawing.Size(83, 23);
            this.LoggingStateBtn.TabIndex = 1;
            this.LoggingStateBtn.Text = "Stop logging";
            this.LoggingStateBtn.UseVisualStyleBackColor = true;
            this.LoggingStateBtn.Click += new System.EventHandler(this.LoggingStateBtnClick);
            // 
            // AutoScroll
            // 
            this.AutoScroll.AutoSize = true;
            this.AutoScroll.Checked = true;
            this.AutoScroll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.AutoScroll.Location = new System.Drawing.Point(4, 7);
            this.AutoScroll.Name = "AutoScroll";
            this.AutoScroll.Size = new System.Drawing.Size(74, 17);
            this.AutoScroll.TabIndex = 2;
            this.AutoScroll.Text = "AutoScroll";
            this.AutoScroll.UseVisualStyleBackColor = true;
            // 
            // ClearBtn
            // 
            this.ClearBtn.Location = new System.Drawing.Point(174, 4);
            this.ClearBtn.Name = "ClearBtn";
            this.ClearBtn.Size = new System.Drawing.Size(75, 23);
            this.ClearBtn.TabIndex = 3;
            this.ClearBtn.Text = "Clear";
            this.ClearBtn.UseVisualStyleBackColor = true;
            this.ClearBtn.Click += new System.EventHandler(this.ClearBtn_Click);
            // 
            // LoggerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ClearBtn);
            this.Controls.Add(this.LogView);
            this.Controls.Add(this.AutoScroll);
            this.Controls.Add(this.LoggingStateBtn);
            this.Name = "LoggerControl";
            this.Size = new System.Drawing.Size(382, 227);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

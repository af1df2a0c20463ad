namespace PriviNo
{
    partial class Form1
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.connectButton = new System.Windows.Forms.Button();
            this.disconnectButton = new System.Windows.Forms.Button();
            this.cathexisServerLabel = new System.Windows.Forms.Label();
            this.ipTextBox = new System.Windows.Forms.TextBox();
            this.portLabel = new System.Windows.Forms.Label();
            this.portTextBox = new System.Windows.Forms.TextBox();
            this.logButton = new System.Windows.Forms.Button();
            this.zalmelinServerLabel = new System.Windows.Forms.Label();
            this.zalmelinTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // connectButton
            // 
            this.connectButton.Location = new System.Drawing.Point(259, 4);
            this.connectButton.Name = "connectButton";
            this.connectButton.Size = new System.Drawing.Size(75, 23);
            this.connectButton.TabIndex = 0;
            this.connectButton.Text = "Connect";
            this.connectButton.UseVisualStyleBackColor = true;
            this.connectButton.Click += new System.EventHandler(this.connectButton_Click);
            // 
            // disconnectButton
            // 
            this.disconnectButton.Enabled = false;
            this.disconnectButton.Location = new System.Drawing.Point(259, 30);
            this.disconnectButton.Name = "disconnectButton";
            this.disconnectButton.Size = new System.Drawing.Size(75, 23);
            this.disconnectButton.TabIndex = 1;
            this.disconnectButton.Text = "Disconnect";
            this.disconnectButton.UseVisualStyleBackColor = true;
            this.disconnectButton.Click += new System.EventHandler(this.disconnectButton_Click);
            // 
            // cathexisServerLabel
            // 
            this.cathexisServerLabel.AutoSize = true;
            this.cathexisServerLabel.Location = new System.Drawing.Point(12, 9);
            this.cathexisServerLabel.Name = "cathexisServerLabel";
            this.cathexisServerLabel.Size = new System.Drawing.Size(84, 13);
            this.cathexisServerLabel.TabIndex = 2;
            this.cathexisServerLabel.Text = "Cathexis Server:";
            // 
            // ipTextBox
            // 
            this.ipTextBox.Location = new System.Drawing.Point(102, 6);
            this.ipTextBox.Name = "ipTextBox";
            this.ipTextBox.Size = new System.Drawing.Size(151, 20);
            this.ipTextBox.TabIndex = 3;
            // 
            // portLabel
            // 
            this.portLabel.AutoSize = true;
            this.portLabel.Location = new System.Drawing.Point(12, 35);
            this.portLabel.Name = "portLabel";
            this.portLabel.Size = new System.Drawing.Size(29, 13);
            this.portLabel.TabIndex = 4;
            this.portLabel.Text = "Port:";
            // 
            // portTextBox
            // 
            this.portTextBox.Location = new System.Drawing.Point(102, 32);
            this.portTextBox.Name = "portTextBox";
            this.portTextBox.Size = new System.Drawing.Size(151, 20);
            this.portTextBox.TabIndex = 5;
            // 
            // logButton
            // 
            this.logButton.Location = new System.Drawing.Point(259, 56);
            this.logButton.Name = "logButton";
            this.logButton.Size = new System.Drawing.Size(75, 23);
            this.logButton.TabIndex = 6;
            this.logButton.Text = "Logs";
            this.logButton.UseVisualStyleBackColor = true;
            this.logButton.Click += new System.EventHandler(this.logButton_Click);
            // 
            // zalmelinServerLabel
            // 
            this.zalmelinServerLabel.AutoSize = true;
            this.zalmelinServerLabel.Location = new System.Drawing.Point(12, 61);
            this.zalmelinServerLabel.Name = "zalmelinServerLabel";
            this.zalmelinServerLabel.Size = new System.Drawing.Size(89, 13);
            this.zalmelinServerLabel.TabIndex = 7;
            this.zalmelinServerLabel.Text = "Zalmelin Server:";
            // 
            // zalmelinTextBox
            // 
            this.zalmelinTextBox.Location = new System.Drawing.Point(102, 58);
            this.zalmelinTextBox.Name = "zalmelinTextBox";
            this.zalmelinTextBox.Size = new System.Drawing.Size(151, 20);
            this.zalmelinTextBox.TabIndex = 8;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(348, 90);
            this.Controls.Add(this.zalmelinTextBox);
            this.Controls.Add(this.zalmelinServerLabel);
            this.Controls.Add(this.logButton);
            this.Controls.Add(this.portTextBox);
            this.Controls.Add(this.portLabel);
            this.Controls.Add(this.ipTextBox);
            this.Controls.Add(this.cathexisServerLabel);
            this.Controls.Add(this.disconnectButton);
            this.Controls.Add(this.connectButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.Text = "PriviNo Control";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button connectButton;
        private System.Windows.Forms.Button disconnectButton;
        private System.Windows.Forms.Label cathexisServerLabel;
        private System.Windows.Forms.TextBox ipTextBox;
        private System.Windows.Forms.Label portLabel;
        private System.Windows.Forms.TextBox portTextBox;
        private System.Windows.Forms.Button logButton;
        private System.Windows.Forms.Label zalmelinServerLabel;
        private System.Windows.Forms.TextBox zalmelinTextBox;
    }
}

namespace SOLROTIX.Client.App
{
    partial class SettingsForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
            this.assettoPathLabel = new System.Windows.Forms.Label();
            this.assettoPathEdit = new System.Windows.Forms.TextBox();
            this.myAssettoPathEdit = new System.Windows.Forms.TextBox();
            this.myAssettoPathLabel = new System.Windows.Forms.Label();
            this.steamPathEdit = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.browseAssettoPathButton = new System.Windows.Forms.Button();
            this.browseMyAssettoPathButton = new System.Windows.Forms.Button();
            this.browseSteamPathButton = new System.Windows.Forms.Button();
            this.autodetectButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.assettoPathWarning = new System.Windows.Forms.PictureBox();
            this.myAssettoPathWarning = new System.Windows.Forms.PictureBox();
            this.steamPathWarning = new System.Windows.Forms.PictureBox();
            this.tooltips = new System.Windows.Forms.ToolTip(this.components);
            this.saveWarning = new System.Windows.Forms.PictureBox();
            this.autostartCheckbox = new System.Windows.Forms.CheckBox();
            this.dboxCheckbox = new System.Windows.Forms.CheckBox();
            this.dboxPathText = new System.Windows.Forms.TextBox();
            this.dboxPathBrowseBtn = new System.Windows.Forms.Button();
            this.dboxWarning = new System.Windows.Forms.PictureBox();
            this.confirmGameLaunchCheckbox = new System.Windows.Forms.CheckBox();
            this.acLaunchMethodLabel = new System.Windows.Forms.Label();
            this.acLaunchMethodCombo = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.myAccPathLabel = new System.Windows.Forms.Label();
            this.myAccPathEdit = new System.Windows.Forms.TextBox();
            this.myAccPathBrowseBtn = new System.Windows.Forms.Button();
            this.myAccPathWarning = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.assettoPathWarning)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.myAssettoPathWarning)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.steamPathWarning)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.saveWarning)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dboxWarning)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.myAccPathWarning)).BeginInit();
            this.SuspendLayout();
            // 
            // assettoPathLabel
            // 
            this.assettoPathLabel.AutoSize = true;
            this.assettoPathLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.assettoPathLabel.Location = new System.Drawing.Point(49, 22);
            this.assettoPathLabel.Name = "assettoPathLabel";
            this.assettoPathLabel.Size = new System.Drawing.Size(89, 13);
            this.assettoPathLabel.TabIndex = 0;
            this.assettoPathLabel.Text = "Installation folder:";
            // 
            // assettoPathEdit
            // 
            this.assettoPathEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.assettoPathEdit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(42)))), ((int)(((byte)(42)))));
            this.assettoPathEdit.ForeColor = System.Drawing.Color.White;
            this.assettoPathEdit.Location = new System.Drawing.Point(144, 19);
            this.assettoPathEdit.Name = "assettoPathEdit";
            this.assettoPathEdit.Size = new System.Drawing.Size(245, 20);
            this.assettoPathEdit.TabIndex = 1;
            // 
            // myAssettoPathEdit
            // 
            this.myAssettoPathEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.myAssettoPathEdit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(42)))), ((int)(((byte)(42)))));
            this.myAssettoPathEdit.ForeColor = System.Drawing.Color.White;
            this.myAssettoPathEdit.Location = new System.Drawing.Point(144, 45);
            this.myAssettoPathEdit.Name = "myAssettoPathEdit";
            this.myAssettoPathEdit.Size = new System.Drawing.Size(245, 20);
            this.myAssettoPathEdit.TabIndex = 3;
            // 
            // myAssettoPathLabel
            // 
            this.myAssettoPathLabel.AutoSize = true;
            this.myAssettoPathLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.myAssettoPathLabel.Location = new System.Drawing.Point(33, 48);
            this.myAssettoPathLabel.Name = "myAssettoPathLabel";
            this.myAssettoPathLabel.Size = new System.Drawing.Size(105, 13);
            this.myAssettoPathLabel.TabIndex = 2;
            this.myAssettoPathLabel.Text = "My Documents path:";
            // 
            // steamPathEdit
            // 
            this.steamPathEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.steamPathEdit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(42)))), ((int)(((byte)(42)))));
            this.steamPathEdit.ForeColor = System.Drawing.Color.White;
            this.steamPathEdit.Location = new System.Drawing.Point(145, 5);
            this.steamPathEdit.Name = "steamPathEdit";
            this.steamPathEdit.Size = new System.Drawing.Size(245, 20);
            this.steamPathEdit.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label3.Location = new System.Drawing.Point(75, 8);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(64, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Steam path:";
            // 
            // browseAssettoPathButton
            // 
            this.browseAssettoPathButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.browseAssettoPathButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(42)))), ((int)(((byte)(42)))));
            this.browseAssettoPathButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.browseAssettoPathButton.ForeColor = System.Drawing.Color.White;
            this.browseAssettoPathButton.Location = new System.Drawing.Point(395, 17);
            this.browseAssettoPathButton.Name = "browseAssettoPathButton";
            this.browseAssettoPathButton.Size = new System.Drawing.Size(75, 23);
            this.browseAssettoPathButton.TabIndex = 6;
            this.browseAssettoPathButton.Text = "Browse...";
            this.browseAssettoPathButton.UseVisualStyleBackColor = false;
            this.browseAssettoPathButton.Click += new System.EventHandler(this.BrowseAssettoPathButton_Click);
            // 
            // browseMyAssettoPathButton
            // 
            this.browseMyAssettoPathButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.browseMyAssettoPathButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(42)))), ((int)(((byte)(42)))));
            this.browseMyAssettoPathButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.browseMyAssettoPathButton.ForeColor = System.Drawing.Color.White;
            this.browseMyAssettoPathButton.Location = new System.Drawing.Point(395, 43);
            this.browseMyAssettoPathButton.Name = "browseMyAssettoPathButton";
            this.browseMyAssettoPathButton.Size = new System.Drawing.Size(75, 23);
            this.browseMyAssettoPathButton.TabIndex = 7;
            this.browseMyAssettoPathButton.Text = "Browse...";
            this.browseMyAssettoPathButton.UseVisualStyleBackColor = false;
            this.browseMyAssettoPathButton.Click += new System.EventHandler(this.BrowseMyAssettoPathButton_Click);
            // 
            // browseSteamPathButton
            // 
            this.browseSteamPathButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.browseSteamPathButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(42)))), ((int)(((byte)(42)))));
            this.browseSteamPathButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.browseSteamPathButton.ForeColor = System.Drawing.Color.White;
            this.browseSteamPathButton.Location = new System.Drawing.Point(396, 3);
            this.browseSteamPathButton.Name = "browseSteamPathButton";
            this.browseSteamPathButton.Size = new System.Drawing.Size(75, 23);
            this.browseSteamPathButton.TabIndex = 8;
            this.browseSteamPathButton.Text = "Browse...";
            this.browseSteamPathButton.UseVisualStyleBackColor = false;
            this.browseSteamPathButton.Click += new System.EventHandler(this.BrowseSteamPathButton_Click);
            // 
            // autodetectButton
            // 
            this.autodetectButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.autodetectButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(42)))), ((int)(((byte)(42)))));
            this.autodetectButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.autodetectButton.ForeColor = System.Drawing.Color.White;
            this.autodetectButton.Location = new System.Drawing.Point(286, 260);
            this.autodetectButton.Name = "autodetectButton";
            this.autodetectButton.Size = new System.Drawing.Size(75, 23);
            this.autodetectButton.TabIndex = 9;
            this.autodetectButton.Text = "Auto-detect";
            this.autodetectButton.UseVisualStyleBackColor = false;
            this.autodetectButton.Click += new System.EventHandler(this.AutodetectButton_Click);
            // 
            // saveButton
            // 
            this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.saveButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(42)))), ((int)(((byte)(42)))));
            this.saveButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.saveButton.ForeColor = System.Drawing.Color.White;
            this.saveButton.Location = new System.Drawing.Point(396, 260);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(75, 23);
            this.saveButton.TabIndex = 10;
            this.saveButton.Text = "Save";
            this.saveButton.UseVisualStyleBackColor = false;
            this.saveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // assettoPathWarning
            // 
            this.assettoPathWarning.Image = global::SOLROTIX.Client.App.Properties.Resources.warning;
            this.assettoPathWarning.Location = new System.Drawing.Point(0, 16);
            this.assettoPathWarning.Name = "assettoPathWarning";
            this.assettoPathWarning.Size = new System.Drawing.Size(23, 23);
            this.assettoPathWarning.TabIndex = 11;
            this.assettoPathWarning.TabStop = false;
            this.assettoPathWarning.Visible = false;
            // 
            // myAssettoPathWarning
            // 
            this.myAssettoPathWarning.Image = global::SOLROTIX.Client.App.Properties.Resources.warning;
            this.myAssettoPathWarning.Location = new System.Drawing.Point(0, 42);
            this.myAssettoPathWarning.Name = "myAssettoPathWarning";
            this.myAssettoPathWarning.Size = new System.Drawing.Size(23, 23);
            this.myAssettoPathWarning.TabIndex = 12;
            this.myAssettoPathWarning.TabStop = false;
            this.myAssettoPathWarning.Visible = false;
            // 
            // steamPathWarning
            // 
            this.steamPathWarning.Image = global::SOLROTIX.Client.App.Properties.Resources.warning;
            this.steamPathWarning.Location = new System.Drawing.Point(1, 2);
            this.steamPathWarning.Name = "steamPathWarning";
            this.steamPathWarning.Size = new System.Drawing.Size(23, 23);
            this.steamPathWarning.TabIndex = 13;
            this.steamPathWarning.TabStop = false;
            this.steamPathWarning.Visible = false;
            // 
            // saveWarning
            // 
            this.saveWarning.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.saveWarning.Image = global::SOLROTIX.Client.App.Properties.Resources.warning;
            this.saveWarning.Location = new System.Drawing.Point(367, 260);
            this.saveWarning.Name = "saveWarning";
            this.saveWarning.Size = new System.Drawing.Size(23, 23);
            this.saveWarning.TabIndex = 14;
            this.saveWarning.TabStop = false;
            this.saveWarning.Visible = false;
            // 
            // autostartCheckbox
            // 
            this.autostartCheckbox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.autostartCheckbox.AutoSize = true;
            this.autostartCheckbox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.autostartCheckbox.Location = new System.Drawing.Point(12, 264);
            this.autostartCheckbox.Name = "autostartCheckbox";
            this.autostartCheckbox.Size = new System.Drawing.Size(145, 17);
            this.autostartCheckbox.TabIndex = 15;
            this.autostartCheckbox.Text = "Start on Windows startup";
            this.autostartCheckbox.UseVisualStyleBackColor = true;
            // 
            // dboxCheckbox
            // 
            this.dboxCheckbox.AutoSize = true;
            this.dboxCheckbox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.dboxCheckbox.Location = new System.Drawing.Point(44, 73);
            this.dboxCheckbox.Name = "dboxCheckbox";
            this.dboxCheckbox.Size = new System.Drawing.Size(97, 17);
            this.dboxCheckbox.TabIndex = 16;
            this.dboxCheckbox.Text = "DBOX support:";
            this.dboxCheckbox.UseVisualStyleBackColor = true;
            this.dboxCheckbox.CheckedChanged += new System.EventHandler(this.DboxCheckbox_CheckedChanged);
            // 
            // dboxPathText
            // 
            this.dboxPathText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dboxPathText.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(42)))), ((int)(((byte)(42)))));
            this.dboxPathText.Enabled = false;
            this.dboxPathText.ForeColor = System.Drawing.Color.White;
            this.dboxPathText.Location = new System.Drawing.Point(144, 71);
            this.dboxPathText.Name = "dboxPathText";
            this.dboxPathText.Size = new System.Drawing.Size(245, 20);
            this.dboxPathText.TabIndex = 17;
            // 
            // dboxPathBrowseBtn
            // 
            this.dboxPathBrowseBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dboxPathBrowseBtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(42)))), ((int)(((byte)(42)))));
            this.dboxPathBrowseBtn.Enabled = false;
            this.dboxPathBrowseBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.dboxPathBrowseBtn.ForeColor = System.Drawing.Color.White;
            this.dboxPathBrowseBtn.Location = new System.Drawing.Point(395, 69);
            this.dboxPathBrowseBtn.Name = "dboxPathBrowseBtn";
            this.dboxPathBrowseBtn.Size = new System.Drawing.Size(75, 23);
            this.dboxPathBrowseBtn.TabIndex = 18;
            this.dboxPathBrowseBtn.Text = "Browse...";
            this.dboxPathBrowseBtn.UseVisualStyleBackColor = false;
            this.dboxPathBrowseBtn.Click += new System.EventHandler(this.DboxPathBrowseBtn_Click);
            // 
            // dboxWarning
            // 
            this.dboxWarning.Image = global::SOLROTIX.Client.App.Properties.Resources.warning;
            this.dboxWarning.Location = new System.Drawing.Point(0, 68);
            this.dboxWarning.Name = "dboxWarning";
            this.dboxWarning.Size = new System.Drawing.Size(23, 23);
            this.dboxWarning.TabIndex = 19;
            this.dboxWarning.TabStop = false;
            this.dboxWarning.Visible = false;
            // 
            // confirmGameLaunchCheckbox
            // 
            this.confirmGameLaunchCheckbox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.confirmGameLaunchCheckbox.AutoSize = true;
            this.confirmGameLaunchCheckbox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.confirmGameLaunchCheckbox.Location = new System.Drawing.Point(12, 240);
            this.confirmGameLaunchCheckbox.Name = "confirmGameLaunchCheckbox";
            this.confirmGameLaunchCheckbox.Size = new System.Drawing.Size(125, 17);
            this.confirmGameLaunchCheckbox.TabIndex = 20;
            this.confirmGameLaunchCheckbox.Text = "Confirm game launch";
            this.confirmGameLaunchCheckbox.UseVisualStyleBackColor = true;
            // 
            // acLaunchMethodLabel
            // 
            this.acLaunchMethodLabel.AutoSize = true;
            this.acLaunchMethodLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.acLaunchMethodLabel.Location = new System.Drawing.Point(63, 100);
            this.acLaunchMethodLabel.Name = "acLaunchMethodLabel";
            this.acLaunchMethodLabel.Size = new System.Drawing.Size(75, 13);
            this.acLaunchMethodLabel.TabIndex = 23;
            this.acLaunchMethodLabel.Text = "Launch mode:";
            // 
            // acLaunchMethodCombo
            // 
            this.acLaunchMethodCombo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(42)))), ((int)(((byte)(42)))));
            this.acLaunchMethodCombo.ForeColor = System.Drawing.Color.White;
            this.acLaunchMethodCombo.FormattingEnabled = true;
            this.acLaunchMethodCombo.Location = new System.Drawing.Point(144, 97);
            this.acLaunchMethodCombo.Name = "acLaunchMethodCombo";
            this.acLaunchMethodCombo.Size = new System.Drawing.Size(172, 21);
            this.acLaunchMethodCombo.TabIndex = 24;
            this.acLaunchMethodCombo.SelectedIndexChanged += new System.EventHandler(this.AcLaunchMethodCombo_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.assettoPathEdit);
            this.groupBox1.Controls.Add(this.acLaunchMethodCombo);
            this.groupBox1.Controls.Add(this.assettoPathLabel);
            this.groupBox1.Controls.Add(this.acLaunchMethodLabel);
            this.groupBox1.Controls.Add(this.myAssettoPathLabel);
            this.groupBox1.Controls.Add(this.myAssettoPathEdit);
            this.groupBox1.Controls.Add(this.dboxWarning);
            this.groupBox1.Controls.Add(this.browseAssettoPathButton);
            this.groupBox1.Controls.Add(this.dboxPathBrowseBtn);
            this.groupBox1.Controls.Add(this.browseMyAssettoPathButton);
            this.groupBox1.Controls.Add(this.dboxPathText);
            this.groupBox1.Controls.Add(this.assettoPathWarning);
            this.groupBox1.Controls.Add(this.dboxCheckbox);
            this.groupBox1.Controls.Add(this.myAssettoPathWarning);
            this.groupBox1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.groupBox1.Location = new System.Drawing.Point(1, 32);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(476, 129);
            this.groupBox1.TabIndex = 25;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Assetto Corsa";
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.myAccPathLabel);
            this.groupBox2.Controls.Add(this.myAccPathEdit);
            this.groupBox2.Controls.Add(this.myAccPathBrowseBtn);
            this.groupBox2.Controls.Add(this.myAccPathWarning);
            this.groupBox2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.groupBox2.Location = new System.Drawing.Point(1, 167);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(476, 57);
            this.groupBox2.TabIndex = 26;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Assetto Corsa Competizione";
            // 
            // myAccPathLabel
            // 
            this.myAccPathLabel.AutoSize = true;
            this.myAccPathLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.myAccPathLabel.Location = new System.Drawing.Point(33, 22);
            this.myAccPathLabel.Name = "myAccPathLabel";
            this.myAccPathLabel.Size = new System.Drawing.Size(105, 13);
            this.myAccPathLabel.TabIndex = 2;
            this.myAccPathLabel.Text = "My Documents path:";
            // 
            // myAccPathEdit
            // 
            this.myAccPathEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.myAccPathEdit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(42)))), ((int)(((byte)(42)))));
            this.myAccPathEdit.ForeColor = System.Drawing.Color.White;
            this.myAccPathEdit.Location = new System.Drawing.Point(144, 19);
            this.myAccPathEdit.Name = "myAccPathEdit";
            this.myAccPathEdit.Size = new System.Drawing.Size(245, 20);
            this.myAccPathEdit.TabIndex = 3;
            // 
            // myAccPathBrowseBtn
            // 
            this.myAccPathBrowseBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.myAccPathBrowseBtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(42)))), ((int)(((byte)(42)))));
            this.myAccPathBrowseBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.myAccPathBrowseBtn.ForeColor = System.Drawing.Color.White;
            this.myAccPathBrowseBtn.Location = new System.Drawing.Point(395, 17);
            this.myAccPathBrowseBtn.Name = "myAccPathBrowseBtn";
            this.myAccPathBrowseBtn.Size = new System.Drawing.Size(75, 23);
            this.myAccPathBrowseBtn.TabIndex = 7;
            this.myAccPathBrowseBtn.Text = "Browse...";
            this.myAccPathBrowseBtn.UseVisualStyleBackColor = false;
            this.myAccPathBrowseBtn.Click += new System.EventHandler(this.MyAccPathBrowseBtn_Click);
            // 
            // myAccPathWarning
            // 
            this.myAccPathWarning.Image = global::SOLROTIX.Client.App.Properties.Resources.warning;
            this.myAccPathWarning.Location = new System.Drawing.Point(0, 16);
            this.myAccPathWarning.Name = "myAccPathWarning";
            this.myAccPathWarning.Size = new System.Drawing.Size(23, 23);
            this.myAccPathWarning.TabIndex = 12;
            this.myAccPathWarning.TabStop = false;
            this.myAccPathWarning.Visible = false;
            // 
            // SettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.ClientSize = new System.Drawing.Size(478, 295);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.confirmGameLaunchCheckbox);
            this.Controls.Add(this.autostartCheckbox);
            this.Controls.Add(this.saveWarning);
            this.Controls.Add(this.steamPathWarning);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.autodetectButton);
            this.Controls.Add(this.browseSteamPathButton);
            this.Controls.Add(this.steamPathEdit);
            this.Controls.Add(this.label3);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(1024, 334);
            this.MinimumSize = new System.Drawing.Size(421, 334);
            this.Name = "SettingsForm";
            this.Text = "Settings";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SettingsForm_FormClosed);
            this.Load += new System.EventHandler(this.SettingsForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.assettoPathWarning)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.myAssettoPathWarning)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.steamPathWarning)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.saveWarning)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dboxWarning)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.myAccPathWarning)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label assettoPathLabel;
        private System.Windows.Forms.TextBox assettoPathEdit;
        private System.Windows.Forms.TextBox myAssettoPathEdit;
        private System.Windows.Forms.Label myAssettoPathLabel;
        private System.Windows.Forms.TextBox steamPathEdit;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button browseAssettoPathButton;
        private System.Windows.Forms.Button browseMyAssettoPathButton;
        private System.Windows.Forms.Button browseSteamPathButton;
        private System.Windows.Forms.Button autodetectButton;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.PictureBox assettoPathWarning;
        private System.Windows.Forms.PictureBox myAssettoPathWarning;
        private System.Windows.Forms.PictureBox steamPathWarning;
        private System.Windows.Forms.ToolTip tooltips;
        private System.Windows.Forms.PictureBox saveWarning;
        private System.Windows.Forms.CheckBox autostartCheckbox;
        private System.Windows.Forms.CheckBox dboxCheckbox;
        private System.Windows.Forms.TextBox dboxPathText;
        private System.Windows.Forms.Button dboxPathBrowseBtn;
        private System.Windows.Forms.PictureBox dboxWarning;
        private System.Windows.Forms.CheckBox confirmGameLaunchCheckbox;
        private System.Windows.Forms.Label acLaunchMethodLabel;
        private System.Windows.Forms.ComboBox acLaunchMethodCombo;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label myAccPathLabel;
        private System.Windows.Forms.TextBox myAccPathEdit;
        private System.Windows.Forms.Button myAccPathBrowseBtn;
        private System.Windows.Forms.PictureBox myAccPathWarning;
    }
}

/*
 * Declares the Main form's controls and lays them out. The Jobs tab holds one check box plus a
 * group box of schedule controls for each maintenance job. The Email tab has three sub-tabs:
 * shared SMTP settings, success addresses and error addresses. A bottom tool strip carries the
 * Update, Restore defaults and Clear jobs history buttons. InitializeComponent also wires each
 * control's events to the handlers in Main.cs; this is how edits reach updateNeedSave and how
 * Every lists refill their On lists.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace secSqlMng
{
    public partial class Main
    {
        /// <summary>
        /// InitializeComponent never assigns it, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox checkBoxDbBackup;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker dateTimePickerDbBackupTime;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Every list for the short-term backup; its SelectedIndexChanged handler refills
        /// comboBoxDBBackupOn.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxDBEvery;
        private System.Windows.Forms.ComboBox comboBoxDBKeepLast;
        private System.Windows.Forms.ComboBox comboBoxDBBackupOn;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBoxBackupDir;
        private System.Windows.Forms.ComboBox comboBoxRebuildInxOn;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox comboBoxRebuildInx;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.DateTimePicker dateTimePickerRebuildInxTime;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox checkBoxRebuildInx;
        private System.Windows.Forms.ComboBox comboBoxUpdateStatOn;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox comboBoxUpdateStat;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.DateTimePicker dateTimePickerUpdateStatTime;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.CheckBox checkBoxUpdateStat;
        private System.Windows.Forms.ComboBox comboBoxCheckIntegrityOn;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox comboBoxCheckIntegrity;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.DateTimePicker dateTimePickerCheckIntegrityTime;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.CheckBox checkBoxCheckIntegrity;
        private System.Windows.Forms.ComboBox comboBoxShrinkDbOn;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.ComboBox comboBoxShrinkDb;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.DateTimePicker dateTimePickerShrinkDbTime;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.CheckBox checkBoxShrinkDB;
        /// <summary>
        /// Each job's group box holds its schedule controls and Test button. Its Enabled state
        /// follows the job's check box, so an unticked job can be neither edited nor tested.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBoxShrinkDB;
        private System.Windows.Forms.GroupBox groupBoxCheckIntegrity;
        private System.Windows.Forms.GroupBox groupBoxUpdateStat;
        private System.Windows.Forms.GroupBox groupBoxRebuildInx;
        private System.Windows.Forms.GroupBox groupBoxDBbackup;
        private System.Windows.Forms.ToolStrip toolStripMain;
        /// <summary>
        /// The right-aligned Update SQL maintenance settings button; its Click runs the full
        /// validate-and-save path.
        /// </summary>
        private System.Windows.Forms.ToolStripButton toolStripButtonExecute;
        private System.Windows.Forms.GroupBox groupBoxDBbackupConstant;
        private System.Windows.Forms.ComboBox comboBoxDBKeepLastConstant;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.DateTimePicker dateTimePickerDbBackupTimeConstant;
        private System.Windows.Forms.Label label19;
        /// <summary>
        /// Named so that checkBoxNoDelete_CheckedChanged can disable it together with the long-term
        /// keep-last list.
        /// </summary>
        private System.Windows.Forms.Label labelKeepLastBackup;
        private System.Windows.Forms.ComboBox comboBoxDBEveryConstant;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.ComboBox comboBoxDBBackupOnConstant;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox textBoxBackupDirConstant;
        private System.Windows.Forms.CheckBox checkBoxDbBackupConstant;
        /// <summary>
        /// Keep all: the inverse of this box is saved as the long-term job's delBackup.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxNoDelete;
        private System.Windows.Forms.ToolStripButton toolStripButtonResroreSettings;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Button buttonTestBackup;
        private System.Windows.Forms.Button buttonTestBackupConstant;
        private System.Windows.Forms.Button buttonTestShrinkDB;
        private System.Windows.Forms.Button buttonTestCheckIntegrity;
        private System.Windows.Forms.Button buttonTestUpdateStat;
        private System.Windows.Forms.Button buttonTestRebuildIndex;
        private System.Windows.Forms.ToolStripButton toolStripButtonClearJobsHistory;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.TabControl tabControlMain;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.TabControl tabControlEmail;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox groupBoxEmailOnError;
        private System.Windows.Forms.Button buttonLoadEmailInfo;
        private System.Windows.Forms.Label label22;
        /// <summary>
        /// Shared SMTP server box: the success and error mails both read it, as do both email
        /// validations and both test buttons.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxSMTPsrvrOnErr;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox textBoxSMTPpassOnErr;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox textBoxSMTPuserOnErr;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button buttonTestEmailOnSuccess;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox textBoxFromEmailOnSuccess;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TextBox textBoxToEmailOnSuccess;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button buttonTestEmailOnErr;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.TextBox textBoxFromEmailOnErr;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.TextBox textBoxToEmailOnErr;
        private System.Windows.Forms.CheckBox checkBoxLogHistory;
        private System.Windows.Forms.GroupBox groupBoxLogHistory;
        private System.Windows.Forms.Button buttonTestLogHistory;
        private System.Windows.Forms.ComboBox comboBoxLogHistoryKeepLast;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.DateTimePicker dateTimePickerLogHistoryTime;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.ComboBox comboBoxLogHistory;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.ComboBox comboBoxLogHistoryOn;
        /// <summary>
        /// Chooses the history row cap in millions; label35 shows the multiplier, and the item
        /// value is multiplied by 1,000,000 when saved.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxLogHistoryMaxRowsInHistory;
        private System.Windows.Forms.Label label33;
        /// <summary>
        /// Batch size in thousands; label36 shows the multiplier, and the item value is multiplied
        /// by 1,000 when saved.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxLogHistoryMaxRowsToMove;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;

        /// <summary>
        /// Standard designer disposal: owned components first, then the base form with its child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region MAIN COMPONENT
        /// <summary>
        /// Creates every control, suspends layout while properties are set, nests controls into
        /// group boxes, tab pages and the form, then resumes layout. The pickers use Format Time
        /// with an up-down spinner, so only the time of day can be edited. The lists use
        /// DropDownList style, so only items added in Main.cs can be chosen. The images and the
        /// icon come from the form's resource file.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            this.checkBoxDbBackup = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.dateTimePickerDbBackupTime = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();

            this.comboBoxDBEvery = new System.Windows.Forms.ComboBox();
            this.comboBoxDBKeepLast = new System.Windows.Forms.ComboBox();
            this.comboBoxDBBackupOn = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxBackupDir = new System.Windows.Forms.TextBox();

            this.comboBoxRebuildInxOn = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.comboBoxRebuildInx = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.dateTimePickerRebuildInxTime = new System.Windows.Forms.DateTimePicker();
            this.label8 = new System.Windows.Forms.Label();
            this.checkBoxRebuildInx = new System.Windows.Forms.CheckBox();
            this.comboBoxUpdateStatOn = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.comboBoxUpdateStat = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.dateTimePickerUpdateStatTime = new System.Windows.Forms.DateTimePicker();
            this.label11 = new System.Windows.Forms.Label();
            this.checkBoxUpdateStat = new System.Windows.Forms.CheckBox();
            this.comboBoxCheckIntegrityOn = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.comboBoxCheckIntegrity = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.dateTimePickerCheckIntegrityTime = new System.Windows.Forms.DateTimePicker();
            this.label14 = new System.Windows.Forms.Label();
            this.checkBoxCheckIntegrity = new System.Windows.Forms.CheckBox();
            this.comboBoxShrinkDbOn = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.comboBoxShrinkDb = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this.dateTimePickerShrinkDbTime = new System.Windows.Forms.DateTimePicker();
            this.label17 = new System.Windows.Forms.Label();
            this.checkBoxShrinkDB = new System.Windows.Forms.CheckBox();
            this.groupBoxShrinkDB = new System.Windows.Forms.GroupBox();
            this.buttonTestShrinkDB = new System.Windows.Forms.Button();
            this.groupBoxCheckIntegrity = new System.Windows.Forms.GroupBox();
            this.buttonTestCheckIntegrity = new System.Windows.Forms.Button();
            this.groupBoxUpdateStat = new System.Windows.Forms.GroupBox();
            this.buttonTestUpdateStat = new System.Windows.Forms.Button();
            this.groupBoxRebuildInx = new System.Windows.Forms.GroupBox();
            this.buttonTestRebuildIndex = new System.Windows.Forms.Button();
            this.groupBoxDBbackup = new System.Windows.Forms.GroupBox();
            this.buttonTestBackup = new System.Windows.Forms.Button();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonExecute = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonResroreSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonClearJobsHistory = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.groupBoxDBbackupConstant = new System.Windows.Forms.GroupBox();
            this.buttonTestBackupConstant = new System.Windows.Forms.Button();
            this.checkBoxNoDelete = new System.Windows.Forms.CheckBox();
            this.comboBoxDBKeepLastConstant = new System.Windows.Forms.ComboBox();
            this.label18 = new System.Windows.Forms.Label();
            this.dateTimePickerDbBackupTimeConstant = new System.Windows.Forms.DateTimePicker();
            this.label19 = new System.Windows.Forms.Label();
            this.labelKeepLastBackup = new System.Windows.Forms.Label();
            this.comboBoxDBEveryConstant = new System.Windows.Forms.ComboBox();
            this.label24 = new System.Windows.Forms.Label();
            this.comboBoxDBBackupOnConstant = new System.Windows.Forms.ComboBox();
            this.label25 = new System.Windows.Forms.Label();
            this.textBoxBackupDirConstant = new System.Windows.Forms.TextBox();
            this.checkBoxDbBackupConstant = new System.Windows.Forms.CheckBox();
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.groupBoxLogHistory = new System.Windows.Forms.GroupBox();
            this.comboBoxLogHistoryOn = new System.Windows.Forms.ComboBox();
            this.label30 = new System.Windows.Forms.Label();
            this.comboBoxLogHistory = new System.Windows.Forms.ComboBox();
            this.label29 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.dateTimePickerLogHistoryTime = new System.Windows.Forms.DateTimePicker();
            this.label23 = new System.Windows.Forms.Label();
            this.comboBoxLogHistoryKeepLast = new System.Windows.Forms.ComboBox();
            this.buttonTestLogHistory = new System.Windows.Forms.Button();
            this.comboBoxLogHistoryMaxRowsInHistory = new System.Windows.Forms.ComboBox();
            this.label33 = new System.Windows.Forms.Label();
            this.comboBoxLogHistoryMaxRowsToMove = new System.Windows.Forms.ComboBox();
            this.label34 = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.label36 = new System.Windows.Forms.Label();
            this.label37 = new System.Windows.Forms.Label();
            this.checkBoxLogHistory = new System.Windows.Forms.CheckBox();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.tabControlEmail = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.groupBoxEmailOnError = new System.Windows.Forms.GroupBox();
            this.buttonLoadEmailInfo = new System.Windows.Forms.Button();
            this.label22 = new System.Windows.Forms.Label();
            this.textBoxSMTPsrvrOnErr = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.textBoxSMTPpassOnErr = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.textBoxSMTPuserOnErr = new System.Windows.Forms.TextBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonTestEmailOnSuccess = new System.Windows.Forms.Button();
            this.label26 = new System.Windows.Forms.Label();
            this.textBoxFromEmailOnSuccess = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.textBoxToEmailOnSuccess = new System.Windows.Forms.TextBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.buttonTestEmailOnErr = new System.Windows.Forms.Button();
            this.label31 = new System.Windows.Forms.Label();
            this.textBoxFromEmailOnErr = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.textBoxToEmailOnErr = new System.Windows.Forms.TextBox();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.groupBoxShrinkDB.SuspendLayout();
            this.groupBoxCheckIntegrity.SuspendLayout();
            this.groupBoxUpdateStat.SuspendLayout();
            this.groupBoxRebuildInx.SuspendLayout();
            this.groupBoxDBbackup.SuspendLayout();
            this.toolStripMain.SuspendLayout();
            this.groupBoxDBbackupConstant.SuspendLayout();
            this.tabControlMain.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.groupBoxLogHistory.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.tabControlEmail.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBoxEmailOnError.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxDbBackup
            // 
            this.checkBoxDbBackup.AutoSize = true;
            this.checkBoxDbBackup.ForeColor = System.Drawing.Color.Blue;
            this.checkBoxDbBackup.Location = new System.Drawing.Point(7, 7);
            this.checkBoxDbBackup.Name = "checkBoxDbBackup";
            this.checkBoxDbBackup.Size = new System.Drawing.Size(130, 17);
            this.checkBoxDbBackup.TabIndex = 1;
            this.checkBoxDbBackup.Text = "DB Backup short term";
            this.checkBoxDbBackup.UseVisualStyleBackColor = true;
            this.checkBoxDbBackup.CheckedChanged += new System.EventHandler(this.checkBoxDbBackup_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(255, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(20, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "At:";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // dateTimePickerDbBackupTime
            // 
            this.dateTimePickerDbBackupTime.CustomFormat = "HH:mm";
            this.dateTimePickerDbBackupTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dateTimePickerDbBackupTime.Location = new System.Drawing.Point(278, 12);
            this.dateTimePickerDbBackupTime.Name = "dateTimePickerDbBackupTime";
            this.dateTimePickerDbBackupTime.ShowUpDown = true;
            this.dateTimePickerDbBackupTime.Size = new System.Drawing.Size(76, 20);
            this.dateTimePickerDbBackupTime.TabIndex = 3;
            this.dateTimePickerDbBackupTime.ValueChanged += new System.EventHandler(this.dateTimePickerDbBackup_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(37, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Every:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 41);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(98, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Keep last backups:";
            this.label3.Click += new System.EventHandler(this.label3_Click);
            // 
            // comboBoxDBEvery
            // 
            this.comboBoxDBEvery.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDBEvery.FormattingEnabled = true;
            this.comboBoxDBEvery.Location = new System.Drawing.Point(52, 12);
            this.comboBoxDBEvery.Name = "comboBoxDBEvery";
            this.comboBoxDBEvery.Size = new System.Drawing.Size(62, 21);
            this.comboBoxDBEvery.TabIndex = 6;
            this.comboBoxDBEvery.SelectedIndexChanged += new System.EventHandler(this.comboBoxDBEvery_SelectedIndexChanged);
            // 
            // comboBoxDBKeepLast
            // 
            this.comboBoxDBKeepLast.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDBKeepLast.FormattingEnabled = true;
            this.comboBoxDBKeepLast.Location = new System.Drawing.Point(153, 38);
            this.comboBoxDBKeepLast.Name = "comboBoxDBKeepLast";
            this.comboBoxDBKeepLast.Size = new System.Drawing.Size(96, 21);
            this.comboBoxDBKeepLast.TabIndex = 7;
            this.comboBoxDBKeepLast.SelectedIndexChanged += new System.EventHandler(this.comboBoxDBKeepLast_SelectedIndexChanged);
            // 
            // comboBoxDBBackupOn
            // 
            this.comboBoxDBBackupOn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDBBackupOn.FormattingEnabled = true;
            this.comboBoxDBBackupOn.Location = new System.Drawing.Point(153, 11);
            this.comboBoxDBBackupOn.Name = "comboBoxDBBackupOn";
            this.comboBoxDBBackupOn.Size = new System.Drawing.Size(96, 21);
            this.comboBoxDBBackupOn.TabIndex = 9;
            this.comboBoxDBBackupOn.SelectedIndexChanged += new System.EventHandler(this.comboBoxDBBackupOn_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(123, 14);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(24, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "On:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(9, 68);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(61, 13);
            this.label5.TabIndex = 10;
            this.label5.Text = "Backup dir:";
            // 
            // textBoxBackupDir
            // 
            this.textBoxBackupDir.Location = new System.Drawing.Point(71, 65);
            this.textBoxBackupDir.Name = "textBoxBackupDir";
            this.textBoxBackupDir.Size = new System.Drawing.Size(283, 20);
            this.textBoxBackupDir.TabIndex = 11;
            this.textBoxBackupDir.TextChanged += new System.EventHandler(this.textBoxBackupDir_TextChanged);
            // 
            // comboBoxRebuildInxOn
            // 
            this.comboBoxRebuildInxOn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRebuildInxOn.FormattingEnabled = true;
            this.comboBoxRebuildInxOn.Location = new System.Drawing.Point(153, 11);
            this.comboBoxRebuildInxOn.Name = "comboBoxRebuildInxOn";
            this.comboBoxRebuildInxOn.Size = new System.Drawing.Size(96, 21);
            this.comboBoxRebuildInxOn.TabIndex = 18;
            this.comboBoxRebuildInxOn.SelectedIndexChanged += new System.EventHandler(this.comboBoxRebuildInxOn_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(123, 12);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(24, 13);
            this.label6.TabIndex = 17;
            this.label6.Text = "On:";
            // 
            // comboBoxRebuildInx
            // 
            this.comboBoxRebuildInx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRebuildInx.FormattingEnabled = true;
            this.comboBoxRebuildInx.Location = new System.Drawing.Point(52, 12);
            this.comboBoxRebuildInx.Name = "comboBoxRebuildInx";
            this.comboBoxRebuildInx.Size = new System.Drawing.Size(62, 21);
            this.comboBoxRebuildInx.TabIndex = 16;
            this.comboBoxRebuildInx.SelectedIndexChanged += new System.EventHandler(this.comboBoxRebuildInx_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 12);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(37, 13);
            this.label7.TabIndex = 15;
            this.label7.Text = "Every:";
            // 
            // dateTimePickerRebuildInxTime
            // 
            this.dateTimePickerRebuildInxTime.CustomFormat = "HH:mm";
            this.dateTimePickerRebuildInxTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dateTimePickerRebuildInxTime.Location = new System.Drawing.Point(278, 9);
            this.dateTimePickerRebuildInxTime.Name = "dateTimePickerRebuildInxTime";
            this.dateTimePickerRebuildInxTime.ShowUpDown = true;
            this.dateTimePickerRebuildInxTime.Size = new System.Drawing.Size(76, 20);
            this.dateTimePickerRebuildInxTime.TabIndex = 14;
            this.dateTimePickerRebuildInxTime.ValueChanged += new System.EventHandler(this.dateTimePickerRebuildInxTime_ValueChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(255, 11);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(20, 13);
            this.label8.TabIndex = 13;
            this.label8.Text = "At:";
            // 
            // checkBoxRebuildInx
            // 
            this.checkBoxRebuildInx.AutoSize = true;
            this.checkBoxRebuildInx.ForeColor = System.Drawing.Color.Blue;
            this.checkBoxRebuildInx.Location = new System.Drawing.Point(7, 227);
            this.checkBoxRebuildInx.Name = "checkBoxRebuildInx";
            this.checkBoxRebuildInx.Size = new System.Drawing.Size(102, 17);
            this.checkBoxRebuildInx.TabIndex = 12;
            this.checkBoxRebuildInx.Text = "Rebuild Indexes";
            this.checkBoxRebuildInx.UseVisualStyleBackColor = true;
            this.checkBoxRebuildInx.CheckedChanged += new System.EventHandler(this.checkBoxRebuildInx_CheckedChanged);
            // 
            // comboBoxUpdateStatOn
            // 
            this.comboBoxUpdateStatOn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUpdateStatOn.FormattingEnabled = true;
            this.comboBoxUpdateStatOn.Location = new System.Drawing.Point(153, 10);
            this.comboBoxUpdateStatOn.Name = "comboBoxUpdateStatOn";
            this.comboBoxUpdateStatOn.Size = new System.Drawing.Size(96, 21);
            this.comboBoxUpdateStatOn.TabIndex = 25;
            this.comboBoxUpdateStatOn.SelectedIndexChanged += new System.EventHandler(this.comboBoxUpdateStatOn_SelectedIndexChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(123, 12);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(24, 13);
            this.label9.TabIndex = 24;
            this.label9.Text = "On:";
            // 
            // comboBoxUpdateStat
            // 
            this.comboBoxUpdateStat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUpdateStat.FormattingEnabled = true;
            this.comboBoxUpdateStat.Location = new System.Drawing.Point(52, 12);
            this.comboBoxUpdateStat.Name = "comboBoxUpdateStat";
            this.comboBoxUpdateStat.Size = new System.Drawing.Size(62, 21);
            this.comboBoxUpdateStat.TabIndex = 23;
            this.comboBoxUpdateStat.SelectedIndexChanged += new System.EventHandler(this.comboBoxUpdateStat_SelectedIndexChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(8, 13);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(37, 13);
            this.label10.TabIndex = 22;
            this.label10.Text = "Every:";
            // 
            // dateTimePickerUpdateStatTime
            // 
            this.dateTimePickerUpdateStatTime.CustomFormat = "HH:mm";
            this.dateTimePickerUpdateStatTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dateTimePickerUpdateStatTime.Location = new System.Drawing.Point(278, 10);
            this.dateTimePickerUpdateStatTime.Name = "dateTimePickerUpdateStatTime";
            this.dateTimePickerUpdateStatTime.ShowUpDown = true;
            this.dateTimePickerUpdateStatTime.Size = new System.Drawing.Size(76, 20);
            this.dateTimePickerUpdateStatTime.TabIndex = 21;
            this.dateTimePickerUpdateStatTime.ValueChanged += new System.EventHandler(this.dateTimePickerUpdateStatTime_ValueChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(255, 12);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(20, 13);
            this.label11.TabIndex = 20;
            this.label11.Text = "At:";
            // 
            // checkBoxUpdateStat
            // 
            this.checkBoxUpdateStat.AutoSize = true;
            this.checkBoxUpdateStat.ForeColor = System.Drawing.Color.Blue;
            this.checkBoxUpdateStat.Location = new System.Drawing.Point(7, 286);
            this.checkBoxUpdateStat.Name = "checkBoxUpdateStat";
            this.checkBoxUpdateStat.Size = new System.Drawing.Size(106, 17);
            this.checkBoxUpdateStat.TabIndex = 19;
            this.checkBoxUpdateStat.Text = "Update Statistics";
            this.checkBoxUpdateStat.UseVisualStyleBackColor = true;
            this.checkBoxUpdateStat.CheckedChanged += new System.EventHandler(this.checkBoxUpdateStat_CheckedChanged);
            // 
            // comboBoxCheckIntegrityOn
            // 
            this.comboBoxCheckIntegrityOn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCheckIntegrityOn.FormattingEnabled = true;
            this.comboBoxCheckIntegrityOn.Location = new System.Drawing.Point(153, 15);
            this.comboBoxCheckIntegrityOn.Name = "comboBoxCheckIntegrityOn";
            this.comboBoxCheckIntegrityOn.Size = new System.Drawing.Size(96, 21);
            this.comboBoxCheckIntegrityOn.TabIndex = 32;
            this.comboBoxCheckIntegrityOn.SelectedIndexChanged += new System.EventHandler(this.comboBoxCheckIntegrityOn_SelectedIndexChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(123, 16);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(24, 13);
            this.label12.TabIndex = 31;
            this.label12.Text = "On:";
            // 
            // comboBoxCheckIntegrity
            // 
            this.comboBoxCheckIntegrity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCheckIntegrity.FormattingEnabled = true;
            this.comboBoxCheckIntegrity.Location = new System.Drawing.Point(52, 15);
            this.comboBoxCheckIntegrity.Name = "comboBoxCheckIntegrity";
            this.comboBoxCheckIntegrity.Size = new System.Drawing.Size(62, 21);
            this.comboBoxCheckIntegrity.TabIndex = 30;
            this.comboBoxCheckIntegrity.SelectedIndexChanged += new System.EventHandler(this.comboBoxCheckIntegrity_SelectedIndexChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(8, 16);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(37, 13);
            this.label13.TabIndex = 29;
            this.label13.Text = "Every:";
            // 
            // dateTimePickerCheckIntegrityTime
            // 
            this.dateTimePickerCheckIntegrityTime.CustomFormat = "HH:mm";
            this.dateTimePickerCheckIntegrityTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dateTimePickerCheckIntegrityTime.Location = new System.Drawing.Point(278, 15);
            this.dateTimePickerCheckIntegrityTime.Name = "dateTimePickerCheckIntegrityTime";
            this.dateTimePickerCheckIntegrityTime.ShowUpDown = true;
            this.dateTimePickerCheckIntegrityTime.Size = new System.Drawing.Size(76, 20);
            this.dateTimePickerCheckIntegrityTime.TabIndex = 28;
            this.dateTimePickerCheckIntegrityTime.ValueChanged += new System.EventHandler(this.dateTimePickerCheckIntegrityTime_ValueChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(255, 18);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(20, 13);
            this.label14.TabIndex = 27;
            this.label14.Text = "At:";
            // 
            // checkBoxCheckIntegrity
            // 
            this.checkBoxCheckIntegrity.AutoSize = true;
            this.checkBoxCheckIntegrity.ForeColor = System.Drawing.Color.Blue;
            this.checkBoxCheckIntegrity.Location = new System.Drawing.Point(7, 344);
            this.checkBoxCheckIntegrity.Name = "checkBoxCheckIntegrity";
            this.checkBoxCheckIntegrity.Size = new System.Drawing.Size(114, 17);
            this.checkBoxCheckIntegrity.TabIndex = 26;
            this.checkBoxCheckIntegrity.Text = "DB check Integrity";
            this.checkBoxCheckIntegrity.UseVisualStyleBackColor = true;
            this.checkBoxCheckIntegrity.CheckedChanged += new System.EventHandler(this.checkBoxCheckIntegrity_CheckedChanged);
            // 
            // comboBoxShrinkDbOn
            // 
            this.comboBoxShrinkDbOn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxShrinkDbOn.FormattingEnabled = true;
            this.comboBoxShrinkDbOn.Location = new System.Drawing.Point(153, 13);
            this.comboBoxShrinkDbOn.Name = "comboBoxShrinkDbOn";
            this.comboBoxShrinkDbOn.Size = new System.Drawing.Size(96, 21);
            this.comboBoxShrinkDbOn.TabIndex = 39;
            this.comboBoxShrinkDbOn.SelectedIndexChanged += new System.EventHandler(this.comboBoxShrinkDbOn_SelectedIndexChanged);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(123, 14);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(24, 13);
            this.label15.TabIndex = 38;
            this.label15.Text = "On:";
            // 
            // comboBoxShrinkDb
            // 
            this.comboBoxShrinkDb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxShrinkDb.FormattingEnabled = true;
            this.comboBoxShrinkDb.Location = new System.Drawing.Point(52, 14);
            this.comboBoxShrinkDb.Name = "comboBoxShrinkDb";
            this.comboBoxShrinkDb.Size = new System.Drawing.Size(62, 21);
            this.comboBoxShrinkDb.TabIndex = 37;
            this.comboBoxShrinkDb.SelectedIndexChanged += new System.EventHandler(this.comboBoxShrinkDb_SelectedIndexChanged);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(8, 14);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(37, 13);
            this.label16.TabIndex = 36;
            this.label16.Text = "Every:";
            // 
            // dateTimePickerShrinkDbTime
            // 
            this.dateTimePickerShrinkDbTime.CustomFormat = "HH:mm";
            this.dateTimePickerShrinkDbTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dateTimePickerShrinkDbTime.Location = new System.Drawing.Point(278, 13);
            this.dateTimePickerShrinkDbTime.Name = "dateTimePickerShrinkDbTime";
            this.dateTimePickerShrinkDbTime.ShowUpDown = true;
            this.dateTimePickerShrinkDbTime.Size = new System.Drawing.Size(76, 20);
            this.dateTimePickerShrinkDbTime.TabIndex = 35;
            this.dateTimePickerShrinkDbTime.ValueChanged += new System.EventHandler(this.dateTimePickerShrinkDbTime_ValueChanged);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(255, 16);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(20, 13);
            this.label17.TabIndex = 34;
            this.label17.Text = "At:";
            // 
            // checkBoxShrinkDB
            // 
            this.checkBoxShrinkDB.AutoSize = true;
            this.checkBoxShrinkDB.ForeColor = System.Drawing.Color.Blue;
            this.checkBoxShrinkDB.Location = new System.Drawing.Point(7, 406);
            this.checkBoxShrinkDB.Name = "checkBoxShrinkDB";
            this.checkBoxShrinkDB.Size = new System.Drawing.Size(74, 17);
            this.checkBoxShrinkDB.TabIndex = 33;
            this.checkBoxShrinkDB.Text = "Shrink DB";
            this.checkBoxShrinkDB.UseVisualStyleBackColor = true;
            this.checkBoxShrinkDB.CheckedChanged += new System.EventHandler(this.checkBoxShrinkDB_CheckedChanged);
            // 
            // groupBoxShrinkDB
            // 
            this.groupBoxShrinkDB.Controls.Add(this.buttonTestShrinkDB);
            this.groupBoxShrinkDB.Controls.Add(this.comboBoxShrinkDbOn);
            this.groupBoxShrinkDB.Controls.Add(this.label15);
            this.groupBoxShrinkDB.Controls.Add(this.label17);
            this.groupBoxShrinkDB.Controls.Add(this.comboBoxShrinkDb);
            this.groupBoxShrinkDB.Controls.Add(this.dateTimePickerShrinkDbTime);
            this.groupBoxShrinkDB.Controls.Add(this.label16);
            this.groupBoxShrinkDB.Location = new System.Drawing.Point(22, 418);
            this.groupBoxShrinkDB.Name = "groupBoxShrinkDB";
            this.groupBoxShrinkDB.Size = new System.Drawing.Size(423, 37);
            this.groupBoxShrinkDB.TabIndex = 40;
            this.groupBoxShrinkDB.TabStop = false;
            // 
            // buttonTestShrinkDB
            // 
            this.buttonTestShrinkDB.Location = new System.Drawing.Point(373, 12);
            this.buttonTestShrinkDB.Name = "buttonTestShrinkDB";
            this.buttonTestShrinkDB.Size = new System.Drawing.Size(44, 22);
            this.buttonTestShrinkDB.TabIndex = 55;
            this.buttonTestShrinkDB.Text = "Test";
            this.buttonTestShrinkDB.UseVisualStyleBackColor = true;
            this.buttonTestShrinkDB.Click += new System.EventHandler(this.buttonTestShrinkDB_Click);
            // 
            // groupBoxCheckIntegrity
            // 
            this.groupBoxCheckIntegrity.Controls.Add(this.buttonTestCheckIntegrity);
            this.groupBoxCheckIntegrity.Controls.Add(this.dateTimePickerCheckIntegrityTime);
            this.groupBoxCheckIntegrity.Controls.Add(this.label14);
            this.groupBoxCheckIntegrity.Controls.Add(this.label13);
            this.groupBoxCheckIntegrity.Controls.Add(this.comboBoxCheckIntegrityOn);
            this.groupBoxCheckIntegrity.Controls.Add(this.comboBoxCheckIntegrity);
            this.groupBoxCheckIntegrity.Controls.Add(this.label12);
            this.groupBoxCheckIntegrity.Location = new System.Drawing.Point(22, 358);
            this.groupBoxCheckIntegrity.Name = "groupBoxCheckIntegrity";
            this.groupBoxCheckIntegrity.Size = new System.Drawing.Size(423, 39);
            this.groupBoxCheckIntegrity.TabIndex = 41;
            this.groupBoxCheckIntegrity.TabStop = false;
            // 
            // buttonTestCheckIntegrity
            // 
            this.buttonTestCheckIntegrity.Location = new System.Drawing.Point(373, 11);
            this.buttonTestCheckIntegrity.Name = "buttonTestCheckIntegrity";
            this.buttonTestCheckIntegrity.Size = new System.Drawing.Size(44, 22);
            this.buttonTestCheckIntegrity.TabIndex = 55;
            this.buttonTestCheckIntegrity.Text = "Test";
            this.buttonTestCheckIntegrity.UseVisualStyleBackColor = true;
            this.buttonTestCheckIntegrity.Click += new System.EventHandler(this.buttonTestCheckIntegrity_Click);
            // 
            // groupBoxUpdateStat
            // 
            this.groupBoxUpdateStat.Controls.Add(this.buttonTestUpdateStat);
            this.groupBoxUpdateStat.Controls.Add(this.dateTimePickerUpdateStatTime);
            this.groupBoxUpdateStat.Controls.Add(this.label11);
            this.groupBoxUpdateStat.Controls.Add(this.label10);
            this.groupBoxUpdateStat.Controls.Add(this.comboBoxUpdateStat);
            this.groupBoxUpdateStat.Controls.Add(this.label9);
            this.groupBoxUpdateStat.Controls.Add(this.comboBoxUpdateStatOn);
            this.groupBoxUpdateStat.Location = new System.Drawing.Point(22, 300);
            this.groupBoxUpdateStat.Name = "groupBoxUpdateStat";
            this.groupBoxUpdateStat.Size = new System.Drawing.Size(423, 36);
            this.groupBoxUpdateStat.TabIndex = 42;
            this.groupBoxUpdateStat.TabStop = false;
            // 
            // buttonTestUpdateStat
            // 
            this.buttonTestUpdateStat.Location = new System.Drawing.Point(373, 8);
            this.buttonTestUpdateStat.Name = "buttonTestUpdateStat";
            this.buttonTestUpdateStat.Size = new System.Drawing.Size(44, 22);
            this.buttonTestUpdateStat.TabIndex = 55;
            this.buttonTestUpdateStat.Text = "Test";
            this.buttonTestUpdateStat.UseVisualStyleBackColor = true;
            this.buttonTestUpdateStat.Click += new System.EventHandler(this.buttonTestUpdateStat_Click);
            // 
            // groupBoxRebuildInx
            // 
            this.groupBoxRebuildInx.Controls.Add(this.buttonTestRebuildIndex);
            this.groupBoxRebuildInx.Controls.Add(this.dateTimePickerRebuildInxTime);
            this.groupBoxRebuildInx.Controls.Add(this.label8);
            this.groupBoxRebuildInx.Controls.Add(this.label7);
            this.groupBoxRebuildInx.Controls.Add(this.comboBoxRebuildInx);
            this.groupBoxRebuildInx.Controls.Add(this.label6);
            this.groupBoxRebuildInx.Controls.Add(this.comboBoxRebuildInxOn);
            this.groupBoxRebuildInx.Location = new System.Drawing.Point(22, 241);
            this.groupBoxRebuildInx.Name = "groupBoxRebuildInx";
            this.groupBoxRebuildInx.Size = new System.Drawing.Size(423, 37);
            this.groupBoxRebuildInx.TabIndex = 43;
            this.groupBoxRebuildInx.TabStop = false;
            // 
            // buttonTestRebuildIndex
            // 
            this.buttonTestRebuildIndex.Location = new System.Drawing.Point(373, 12);
            this.buttonTestRebuildIndex.Name = "buttonTestRebuildIndex";
            this.buttonTestRebuildIndex.Size = new System.Drawing.Size(44, 22);
            this.buttonTestRebuildIndex.TabIndex = 55;
            this.buttonTestRebuildIndex.Text = "Test";
            this.buttonTestRebuildIndex.UseVisualStyleBackColor = true;
            this.buttonTestRebuildIndex.Click += new System.EventHandler(this.buttonTestRebuildIndex_Click);
            // 
            // groupBoxDBbackup
            // 
            this.groupBoxDBbackup.BackColor = System.Drawing.SystemColors.Control;
            this.groupBoxDBbackup.Controls.Add(this.buttonTestBackup);
            this.groupBoxDBbackup.Controls.Add(this.comboBoxDBKeepLast);
            this.groupBoxDBbackup.Controls.Add(this.label1);
            this.groupBoxDBbackup.Controls.Add(this.dateTimePickerDbBackupTime);
            this.groupBoxDBbackup.Controls.Add(this.label2);
            this.groupBoxDBbackup.Controls.Add(this.label3);
            this.groupBoxDBbackup.Controls.Add(this.comboBoxDBEvery);
            this.groupBoxDBbackup.Controls.Add(this.label4);
            this.groupBoxDBbackup.Controls.Add(this.comboBoxDBBackupOn);
            this.groupBoxDBbackup.Controls.Add(this.label5);
            this.groupBoxDBbackup.Controls.Add(this.textBoxBackupDir);
            this.groupBoxDBbackup.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBoxDBbackup.Location = new System.Drawing.Point(22, 20);
            this.groupBoxDBbackup.Name = "groupBoxDBbackup";
            this.groupBoxDBbackup.Size = new System.Drawing.Size(423, 90);
            this.groupBoxDBbackup.TabIndex = 44;
            this.groupBoxDBbackup.TabStop = false;
            this.groupBoxDBbackup.Enter += new System.EventHandler(this.groupBoxDBbackup_Enter);
            // 
            // buttonTestBackup
            // 
            this.buttonTestBackup.Location = new System.Drawing.Point(373, 12);
            this.buttonTestBackup.Name = "buttonTestBackup";
            this.buttonTestBackup.Size = new System.Drawing.Size(44, 22);
            this.buttonTestBackup.TabIndex = 53;
            this.buttonTestBackup.Text = "Test";
            this.buttonTestBackup.UseVisualStyleBackColor = true;
            this.buttonTestBackup.Click += new System.EventHandler(this.buttonTestBackup_Click);
            // 
            // toolStripMain
            // 
            this.toolStripMain.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonExecute,
            this.toolStripButtonResroreSettings,
            this.toolStripSeparator1,
            this.toolStripButtonClearJobsHistory,
            this.toolStripSeparator2,
            this.toolStripSeparator3});
            this.toolStripMain.Location = new System.Drawing.Point(0, 656);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Size = new System.Drawing.Size(491, 25);
            this.toolStripMain.TabIndex = 50;
            this.toolStripMain.Text = "toolStrip1";
            // 
            // toolStripButtonExecute
            // 
            this.toolStripButtonExecute.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonExecute.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonExecute.Image")));
            this.toolStripButtonExecute.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonExecute.Name = "toolStripButtonExecute";
            this.toolStripButtonExecute.Size = new System.Drawing.Size(205, 22);
            this.toolStripButtonExecute.Text = "Update SQL maintenance settings";
            this.toolStripButtonExecute.Click += new System.EventHandler(this.toolStripButtonExecute_Click);
            // 
            // toolStripButtonResroreSettings
            // 
            this.toolStripButtonResroreSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonResroreSettings.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonResroreSettings.Image")));
            this.toolStripButtonResroreSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonResroreSettings.Name = "toolStripButtonResroreSettings";
            this.toolStripButtonResroreSettings.Size = new System.Drawing.Size(95, 22);
            this.toolStripButtonResroreSettings.Text = "Restore defaults";
            this.toolStripButtonResroreSettings.Click += new System.EventHandler(this.toolStripButtonResroreSettings_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonClearJobsHistory
            // 
            this.toolStripButtonClearJobsHistory.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonClearJobsHistory.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonClearJobsHistory.Image")));
            this.toolStripButtonClearJobsHistory.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonClearJobsHistory.Name = "toolStripButtonClearJobsHistory";
            this.toolStripButtonClearJobsHistory.Size = new System.Drawing.Size(102, 22);
            this.toolStripButtonClearJobsHistory.Text = "Clear jobs history";
            this.toolStripButtonClearJobsHistory.Click += new System.EventHandler(this.toolStripButtonClearJobsHistory_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // groupBoxDBbackupConstant
            // 
            this.groupBoxDBbackupConstant.Controls.Add(this.buttonTestBackupConstant);
            this.groupBoxDBbackupConstant.Controls.Add(this.checkBoxNoDelete);
            this.groupBoxDBbackupConstant.Controls.Add(this.comboBoxDBKeepLastConstant);
            this.groupBoxDBbackupConstant.Controls.Add(this.label18);
            this.groupBoxDBbackupConstant.Controls.Add(this.dateTimePickerDbBackupTimeConstant);
            this.groupBoxDBbackupConstant.Controls.Add(this.label19);
            this.groupBoxDBbackupConstant.Controls.Add(this.labelKeepLastBackup);
            this.groupBoxDBbackupConstant.Controls.Add(this.comboBoxDBEveryConstant);
            this.groupBoxDBbackupConstant.Controls.Add(this.label24);
            this.groupBoxDBbackupConstant.Controls.Add(this.comboBoxDBBackupOnConstant);
            this.groupBoxDBbackupConstant.Controls.Add(this.label25);
            this.groupBoxDBbackupConstant.Controls.Add(this.textBoxBackupDirConstant);
            this.groupBoxDBbackupConstant.Location = new System.Drawing.Point(22, 133);
            this.groupBoxDBbackupConstant.Name = "groupBoxDBbackupConstant";
            this.groupBoxDBbackupConstant.Size = new System.Drawing.Size(423, 88);
            this.groupBoxDBbackupConstant.TabIndex = 52;
            this.groupBoxDBbackupConstant.TabStop = false;
            // 
            // buttonTestBackupConstant
            // 
            this.buttonTestBackupConstant.Location = new System.Drawing.Point(373, 11);
            this.buttonTestBackupConstant.Name = "buttonTestBackupConstant";
            this.buttonTestBackupConstant.Size = new System.Drawing.Size(44, 22);
            this.buttonTestBackupConstant.TabIndex = 54;
            this.buttonTestBackupConstant.Text = "Test";
            this.buttonTestBackupConstant.UseVisualStyleBackColor = true;
            this.buttonTestBackupConstant.Click += new System.EventHandler(this.buttonTestBackupConstant_Click);
            // 
            // checkBoxNoDelete
            // 
            this.checkBoxNoDelete.AutoSize = true;
            this.checkBoxNoDelete.Location = new System.Drawing.Point(278, 42);
            this.checkBoxNoDelete.Name = "checkBoxNoDelete";
            this.checkBoxNoDelete.Size = new System.Drawing.Size(64, 17);
            this.checkBoxNoDelete.TabIndex = 12;
            this.checkBoxNoDelete.Text = "Keep all";
            this.checkBoxNoDelete.UseVisualStyleBackColor = true;
            this.checkBoxNoDelete.CheckedChanged += new System.EventHandler(this.checkBoxNoDelete_CheckedChanged);
            // 
            // comboBoxDBKeepLastConstant
            // 
            this.comboBoxDBKeepLastConstant.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDBKeepLastConstant.FormattingEnabled = true;
            this.comboBoxDBKeepLastConstant.Location = new System.Drawing.Point(153, 38);
            this.comboBoxDBKeepLastConstant.Name = "comboBoxDBKeepLastConstant";
            this.comboBoxDBKeepLastConstant.Size = new System.Drawing.Size(96, 21);
            this.comboBoxDBKeepLastConstant.TabIndex = 7;
            this.comboBoxDBKeepLastConstant.SelectedIndexChanged += new System.EventHandler(this.comboBoxDBKeepLastConstant_SelectedIndexChanged);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(255, 14);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(20, 13);
            this.label18.TabIndex = 2;
            this.label18.Text = "At:";
            // 
            // dateTimePickerDbBackupTimeConstant
            // 
            this.dateTimePickerDbBackupTimeConstant.CustomFormat = "HH:mm";
            this.dateTimePickerDbBackupTimeConstant.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dateTimePickerDbBackupTimeConstant.Location = new System.Drawing.Point(278, 12);
            this.dateTimePickerDbBackupTimeConstant.Name = "dateTimePickerDbBackupTimeConstant";
            this.dateTimePickerDbBackupTimeConstant.ShowUpDown = true;
            this.dateTimePickerDbBackupTimeConstant.Size = new System.Drawing.Size(76, 20);
            this.dateTimePickerDbBackupTimeConstant.TabIndex = 3;
            this.dateTimePickerDbBackupTimeConstant.ValueChanged += new System.EventHandler(this.dateTimePickerDbBackupTimeConstant_ValueChanged);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(9, 15);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(37, 13);
            this.label19.TabIndex = 4;
            this.label19.Text = "Every:";
            // 
            // labelKeepLastBackup
            // 
            this.labelKeepLastBackup.AutoSize = true;
            this.labelKeepLastBackup.Location = new System.Drawing.Point(9, 41);
            this.labelKeepLastBackup.Name = "labelKeepLastBackup";
            this.labelKeepLastBackup.Size = new System.Drawing.Size(98, 13);
            this.labelKeepLastBackup.TabIndex = 5;
            this.labelKeepLastBackup.Text = "Keep last backups:";
            // 
            // comboBoxDBEveryConstant
            // 
            this.comboBoxDBEveryConstant.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDBEveryConstant.FormattingEnabled = true;
            this.comboBoxDBEveryConstant.Location = new System.Drawing.Point(52, 12);
            this.comboBoxDBEveryConstant.Name = "comboBoxDBEveryConstant";
            this.comboBoxDBEveryConstant.Size = new System.Drawing.Size(62, 21);
            this.comboBoxDBEveryConstant.TabIndex = 6;
            this.comboBoxDBEveryConstant.SelectedIndexChanged += new System.EventHandler(this.comboBoxDBEveryConstant_SelectedIndexChanged);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(123, 14);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(24, 13);
            this.label24.TabIndex = 8;
            this.label24.Text = "On:";
            // 
            // comboBoxDBBackupOnConstant
            // 
            this.comboBoxDBBackupOnConstant.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDBBackupOnConstant.FormattingEnabled = true;
            this.comboBoxDBBackupOnConstant.Location = new System.Drawing.Point(153, 11);
            this.comboBoxDBBackupOnConstant.Name = "comboBoxDBBackupOnConstant";
            this.comboBoxDBBackupOnConstant.Size = new System.Drawing.Size(96, 21);
            this.comboBoxDBBackupOnConstant.TabIndex = 9;
            this.comboBoxDBBackupOnConstant.SelectedIndexChanged += new System.EventHandler(this.comboBoxDBBackupOnConstant_SelectedIndexChanged);
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(9, 68);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(61, 13);
            this.label25.TabIndex = 10;
            this.label25.Text = "Backup dir:";
            // 
            // textBoxBackupDirConstant
            // 
            this.textBoxBackupDirConstant.Location = new System.Drawing.Point(71, 65);
            this.textBoxBackupDirConstant.Name = "textBoxBackupDirConstant";
            this.textBoxBackupDirConstant.Size = new System.Drawing.Size(283, 20);
            this.textBoxBackupDirConstant.TabIndex = 11;
            this.textBoxBackupDirConstant.TextChanged += new System.EventHandler(this.textBoxBackupDirConstant_TextChanged);
            // 
            // checkBoxDbBackupConstant
            // 
            this.checkBoxDbBackupConstant.AutoSize = true;
            this.checkBoxDbBackupConstant.ForeColor = System.Drawing.Color.Blue;
            this.checkBoxDbBackupConstant.Location = new System.Drawing.Point(7, 116);
            this.checkBoxDbBackupConstant.Name = "checkBoxDbBackupConstant";
            this.checkBoxDbBackupConstant.Size = new System.Drawing.Size(127, 17);
            this.checkBoxDbBackupConstant.TabIndex = 51;
            this.checkBoxDbBackupConstant.Text = "DB Backup long term";
            this.checkBoxDbBackupConstant.UseVisualStyleBackColor = true;
            this.checkBoxDbBackupConstant.CheckedChanged += new System.EventHandler(this.checkBoxDbBackupConstant_CheckedChanged);
            // 
            // tabControlMain
            // 
            this.tabControlMain.Controls.Add(this.tabPage4);
            this.tabControlMain.Controls.Add(this.tabPage5);
            this.tabControlMain.Location = new System.Drawing.Point(12, 12);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.Size = new System.Drawing.Size(469, 639);
            this.tabControlMain.TabIndex = 53;
            // 
            // tabPage4
            // 
            this.tabPage4.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage4.Controls.Add(this.groupBoxLogHistory);
            this.tabPage4.Controls.Add(this.checkBoxLogHistory);
            this.tabPage4.Controls.Add(this.checkBoxDbBackup);
            this.tabPage4.Controls.Add(this.groupBoxDBbackupConstant);
            this.tabPage4.Controls.Add(this.checkBoxRebuildInx);
            this.tabPage4.Controls.Add(this.checkBoxDbBackupConstant);
            this.tabPage4.Controls.Add(this.checkBoxUpdateStat);
            this.tabPage4.Controls.Add(this.checkBoxCheckIntegrity);
            this.tabPage4.Controls.Add(this.checkBoxShrinkDB);
            this.tabPage4.Controls.Add(this.groupBoxDBbackup);
            this.tabPage4.Controls.Add(this.groupBoxShrinkDB);
            this.tabPage4.Controls.Add(this.groupBoxRebuildInx);
            this.tabPage4.Controls.Add(this.groupBoxCheckIntegrity);
            this.tabPage4.Controls.Add(this.groupBoxUpdateStat);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(461, 613);
            this.tabPage4.TabIndex = 0;
            this.tabPage4.Text = "Jobs";
            // 
            // groupBoxLogHistory
            // 
            this.groupBoxLogHistory.BackColor = System.Drawing.SystemColors.Control;
            this.groupBoxLogHistory.Controls.Add(this.label37);
            this.groupBoxLogHistory.Controls.Add(this.label36);
            this.groupBoxLogHistory.Controls.Add(this.label35);
            this.groupBoxLogHistory.Controls.Add(this.comboBoxLogHistoryMaxRowsToMove);
            this.groupBoxLogHistory.Controls.Add(this.label34);
            this.groupBoxLogHistory.Controls.Add(this.comboBoxLogHistoryMaxRowsInHistory);
            this.groupBoxLogHistory.Controls.Add(this.label33);
            this.groupBoxLogHistory.Controls.Add(this.buttonTestLogHistory);
            this.groupBoxLogHistory.Controls.Add(this.comboBoxLogHistoryKeepLast);
            this.groupBoxLogHistory.Controls.Add(this.label23);
            this.groupBoxLogHistory.Controls.Add(this.dateTimePickerLogHistoryTime);
            this.groupBoxLogHistory.Controls.Add(this.label28);
            this.groupBoxLogHistory.Controls.Add(this.label29);
            this.groupBoxLogHistory.Controls.Add(this.comboBoxLogHistory);
            this.groupBoxLogHistory.Controls.Add(this.label30);
            this.groupBoxLogHistory.Controls.Add(this.comboBoxLogHistoryOn);
            this.groupBoxLogHistory.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBoxLogHistory.Location = new System.Drawing.Point(22, 479);
            this.groupBoxLogHistory.Name = "groupBoxLogHistory";
            this.groupBoxLogHistory.Size = new System.Drawing.Size(423, 130);
            this.groupBoxLogHistory.TabIndex = 54;
            this.groupBoxLogHistory.TabStop = false;
            // 
            // comboBoxLogHistoryOn
            // 
            this.comboBoxLogHistoryOn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLogHistoryOn.FormattingEnabled = true;
            this.comboBoxLogHistoryOn.Location = new System.Drawing.Point(153, 11);
            this.comboBoxLogHistoryOn.Name = "comboBoxLogHistoryOn";
            this.comboBoxLogHistoryOn.Size = new System.Drawing.Size(96, 21);
            this.comboBoxLogHistoryOn.TabIndex = 9;
            this.comboBoxLogHistoryOn.SelectedIndexChanged += new System.EventHandler(this.comboBoxLogHistoryOn_SelectedIndexChanged);
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(123, 14);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(24, 13);
            this.label30.TabIndex = 8;
            this.label30.Text = "On:";
            // 
            // comboBoxLogHistory
            // 
            this.comboBoxLogHistory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLogHistory.FormattingEnabled = true;
            this.comboBoxLogHistory.Location = new System.Drawing.Point(52, 12);
            this.comboBoxLogHistory.Name = "comboBoxLogHistory";
            this.comboBoxLogHistory.Size = new System.Drawing.Size(62, 21);
            this.comboBoxLogHistory.TabIndex = 6;
            this.comboBoxLogHistory.SelectedIndexChanged += new System.EventHandler(this.comboBoxLogHistory_SelectedIndexChanged);
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(9, 41);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(79, 13);
            this.label29.TabIndex = 5;
            this.label29.Text = "Keep last days:";
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(9, 15);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(37, 13);
            this.label28.TabIndex = 4;
            this.label28.Text = "Every:";
            // 
            // dateTimePickerLogHistoryTime
            // 
            this.dateTimePickerLogHistoryTime.CustomFormat = "HH:mm";
            this.dateTimePickerLogHistoryTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dateTimePickerLogHistoryTime.Location = new System.Drawing.Point(278, 12);
            this.dateTimePickerLogHistoryTime.Name = "dateTimePickerLogHistoryTime";
            this.dateTimePickerLogHistoryTime.ShowUpDown = true;
            this.dateTimePickerLogHistoryTime.Size = new System.Drawing.Size(76, 20);
            this.dateTimePickerLogHistoryTime.TabIndex = 3;
            this.dateTimePickerLogHistoryTime.ValueChanged += new System.EventHandler(this.dateTimePickerLogHistoryTime_ValueChanged);
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(255, 14);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(20, 13);
            this.label23.TabIndex = 2;
            this.label23.Text = "At:";
            // 
            // comboBoxLogHistoryKeepLast
            // 
            this.comboBoxLogHistoryKeepLast.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLogHistoryKeepLast.FormattingEnabled = true;
            this.comboBoxLogHistoryKeepLast.Location = new System.Drawing.Point(153, 38);
            this.comboBoxLogHistoryKeepLast.Name = "comboBoxLogHistoryKeepLast";
            this.comboBoxLogHistoryKeepLast.Size = new System.Drawing.Size(96, 21);
            this.comboBoxLogHistoryKeepLast.TabIndex = 7;
            this.comboBoxLogHistoryKeepLast.SelectedIndexChanged += new System.EventHandler(this.comboBoxLogHistoryKeepLast_SelectedIndexChanged);
            // 
            // buttonTestLogHistory
            // 
            this.buttonTestLogHistory.Location = new System.Drawing.Point(373, 12);
            this.buttonTestLogHistory.Name = "buttonTestLogHistory";
            this.buttonTestLogHistory.Size = new System.Drawing.Size(44, 22);
            this.buttonTestLogHistory.TabIndex = 53;
            this.buttonTestLogHistory.Text = "Test";
            this.buttonTestLogHistory.UseVisualStyleBackColor = true;
            this.buttonTestLogHistory.Click += new System.EventHandler(this.buttonTestLogHistory_Click);
            // 
            // comboBoxLogHistoryMaxRowsInHistory
            // 
            this.comboBoxLogHistoryMaxRowsInHistory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLogHistoryMaxRowsInHistory.FormattingEnabled = true;
            this.comboBoxLogHistoryMaxRowsInHistory.Location = new System.Drawing.Point(153, 65);
            this.comboBoxLogHistoryMaxRowsInHistory.Name = "comboBoxLogHistoryMaxRowsInHistory";
            this.comboBoxLogHistoryMaxRowsInHistory.Size = new System.Drawing.Size(96, 21);
            this.comboBoxLogHistoryMaxRowsInHistory.TabIndex = 55;
            this.comboBoxLogHistoryMaxRowsInHistory.SelectedIndexChanged += new System.EventHandler(this.comboBoxLogHistoryMaxRowsInHistory_SelectedIndexChanged);
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(9, 68);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(83, 13);
            this.label33.TabIndex = 54;
            this.label33.Text = "Max rows in log:";
            // 
            // comboBoxLogHistoryMaxRowsToMove
            // 
            this.comboBoxLogHistoryMaxRowsToMove.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLogHistoryMaxRowsToMove.FormattingEnabled = true;
            this.comboBoxLogHistoryMaxRowsToMove.Location = new System.Drawing.Point(153, 92);
            this.comboBoxLogHistoryMaxRowsToMove.Name = "comboBoxLogHistoryMaxRowsToMove";
            this.comboBoxLogHistoryMaxRowsToMove.Size = new System.Drawing.Size(96, 21);
            this.comboBoxLogHistoryMaxRowsToMove.TabIndex = 57;
            this.comboBoxLogHistoryMaxRowsToMove.SelectedIndexChanged += new System.EventHandler(this.comboBoxLogHistoryMaxRowsToMove_SelectedIndexChanged);
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(9, 95);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(140, 13);
            this.label34.TabIndex = 56;
            this.label34.Text = "Rows to move in one batch:";
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.Location = new System.Drawing.Point(255, 68);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(65, 13);
            this.label35.TabIndex = 58;
            this.label35.Text = "X 1,000,000";
            // 
            // label36
            // 
            this.label36.AutoSize = true;
            this.label36.Location = new System.Drawing.Point(255, 95);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(44, 13);
            this.label36.TabIndex = 59;
            this.label36.Text = "X 1,000";
            // 
            // label37
            // 
            this.label37.AutoSize = true;
            this.label37.Location = new System.Drawing.Point(255, 41);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(156, 13);
            this.label37.TabIndex = 60;
            this.label37.Text = "(and more than max rows in log)";
            // 
            // checkBoxLogHistory
            // 
            this.checkBoxLogHistory.AutoSize = true;
            this.checkBoxLogHistory.ForeColor = System.Drawing.Color.Blue;
            this.checkBoxLogHistory.Location = new System.Drawing.Point(7, 465);
            this.checkBoxLogHistory.Name = "checkBoxLogHistory";
            this.checkBoxLogHistory.Size = new System.Drawing.Size(103, 17);
            this.checkBoxLogHistory.TabIndex = 53;
            this.checkBoxLogHistory.Text = "DB Log - History";
            this.checkBoxLogHistory.UseVisualStyleBackColor = true;
            this.checkBoxLogHistory.CheckedChanged += new System.EventHandler(this.checkBoxLogHistory_CheckedChanged);
            // 
            // tabPage5
            // 
            this.tabPage5.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage5.Controls.Add(this.tabControlEmail);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(461, 613);
            this.tabPage5.TabIndex = 1;
            this.tabPage5.Text = "Email";
            // 
            // tabControlEmail
            // 
            this.tabControlEmail.Controls.Add(this.tabPage1);
            this.tabControlEmail.Controls.Add(this.tabPage2);
            this.tabControlEmail.Controls.Add(this.tabPage3);
            this.tabControlEmail.Location = new System.Drawing.Point(19, 18);
            this.tabControlEmail.Name = "tabControlEmail";
            this.tabControlEmail.SelectedIndex = 0;
            this.tabControlEmail.Size = new System.Drawing.Size(423, 124);
            this.tabControlEmail.TabIndex = 50;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.Transparent;
            this.tabPage1.Controls.Add(this.groupBoxEmailOnError);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(415, 98);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Email properties";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // groupBoxEmailOnError
            // 
            this.groupBoxEmailOnError.BackColor = System.Drawing.SystemColors.Control;
            this.groupBoxEmailOnError.Controls.Add(this.buttonLoadEmailInfo);
            this.groupBoxEmailOnError.Controls.Add(this.label22);
            this.groupBoxEmailOnError.Controls.Add(this.textBoxSMTPsrvrOnErr);
            this.groupBoxEmailOnError.Controls.Add(this.label21);
            this.groupBoxEmailOnError.Controls.Add(this.textBoxSMTPpassOnErr);
            this.groupBoxEmailOnError.Controls.Add(this.label20);
            this.groupBoxEmailOnError.Controls.Add(this.textBoxSMTPuserOnErr);
            this.groupBoxEmailOnError.Location = new System.Drawing.Point(0, 0);
            this.groupBoxEmailOnError.Name = "groupBoxEmailOnError";
            this.groupBoxEmailOnError.Size = new System.Drawing.Size(415, 100);
            this.groupBoxEmailOnError.TabIndex = 47;
            this.groupBoxEmailOnError.TabStop = false;
            // 
            // buttonLoadEmailInfo
            // 
            this.buttonLoadEmailInfo.Location = new System.Drawing.Point(7, 67);
            this.buttonLoadEmailInfo.Name = "buttonLoadEmailInfo";
            this.buttonLoadEmailInfo.Size = new System.Drawing.Size(148, 24);
            this.buttonLoadEmailInfo.TabIndex = 10;
            this.buttonLoadEmailInfo.Text = "Load known Email info";
            this.buttonLoadEmailInfo.UseVisualStyleBackColor = true;
            this.buttonLoadEmailInfo.Click += new System.EventHandler(this.buttonLoadEmailInfo_Click);
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(6, 16);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(72, 13);
            this.label22.TabIndex = 9;
            this.label22.Text = "SMTP server:";
            // 
            // textBoxSMTPsrvrOnErr
            // 
            this.textBoxSMTPsrvrOnErr.Location = new System.Drawing.Point(5, 32);
            this.textBoxSMTPsrvrOnErr.Name = "textBoxSMTPsrvrOnErr";
            this.textBoxSMTPsrvrOnErr.Size = new System.Drawing.Size(150, 20);
            this.textBoxSMTPsrvrOnErr.TabIndex = 8;
            this.textBoxSMTPsrvrOnErr.TextChanged += new System.EventHandler(this.textBoxSMTPsrvrOnErr_TextChanged);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(179, 55);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(88, 13);
            this.label21.TabIndex = 7;
            this.label21.Text = "SMTP password:";
            // 
            // textBoxSMTPpassOnErr
            // 
            this.textBoxSMTPpassOnErr.Location = new System.Drawing.Point(178, 71);
            this.textBoxSMTPpassOnErr.Name = "textBoxSMTPpassOnErr";
            this.textBoxSMTPpassOnErr.Size = new System.Drawing.Size(172, 20);
            this.textBoxSMTPpassOnErr.TabIndex = 6;
            this.textBoxSMTPpassOnErr.TextChanged += new System.EventHandler(this.textBoxSMTPpassOnErr_TextChanged);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(179, 16);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(92, 13);
            this.label20.TabIndex = 5;
            this.label20.Text = "SMTP user name:";
            // 
            // textBoxSMTPuserOnErr
            // 
            this.textBoxSMTPuserOnErr.Location = new System.Drawing.Point(178, 32);
            this.textBoxSMTPuserOnErr.Name = "textBoxSMTPuserOnErr";
            this.textBoxSMTPuserOnErr.Size = new System.Drawing.Size(172, 20);
            this.textBoxSMTPuserOnErr.TabIndex = 4;
            this.textBoxSMTPuserOnErr.TextChanged += new System.EventHandler(this.textBoxSMTPuserOnErr_TextChanged);
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.Color.Transparent;
            this.tabPage2.Controls.Add(this.groupBox1);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(415, 98);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Email on success";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox1.Controls.Add(this.buttonTestEmailOnSuccess);
            this.groupBox1.Controls.Add(this.label26);
            this.groupBox1.Controls.Add(this.textBoxFromEmailOnSuccess);
            this.groupBox1.Controls.Add(this.label27);
            this.groupBox1.Controls.Add(this.textBoxToEmailOnSuccess);
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(415, 100);
            this.groupBox1.TabIndex = 48;
            this.groupBox1.TabStop = false;
            // 
            // buttonTestEmailOnSuccess
            // 
            this.buttonTestEmailOnSuccess.Location = new System.Drawing.Point(274, 31);
            this.buttonTestEmailOnSuccess.Name = "buttonTestEmailOnSuccess";
            this.buttonTestEmailOnSuccess.Size = new System.Drawing.Size(72, 20);
            this.buttonTestEmailOnSuccess.TabIndex = 4;
            this.buttonTestEmailOnSuccess.Text = "Send test";
            this.buttonTestEmailOnSuccess.UseVisualStyleBackColor = true;
            this.buttonTestEmailOnSuccess.Click += new System.EventHandler(this.buttonTestEmailOnSuccess_Click);
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(6, 16);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(60, 13);
            this.label26.TabIndex = 3;
            this.label26.Text = "From email:";
            // 
            // textBoxFromEmailOnSuccess
            // 
            this.textBoxFromEmailOnSuccess.Location = new System.Drawing.Point(5, 32);
            this.textBoxFromEmailOnSuccess.Name = "textBoxFromEmailOnSuccess";
            this.textBoxFromEmailOnSuccess.Size = new System.Drawing.Size(240, 20);
            this.textBoxFromEmailOnSuccess.TabIndex = 2;
            this.textBoxFromEmailOnSuccess.TextChanged += new System.EventHandler(this.textBoxFromEmailOnSuccess_TextChanged);
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(6, 55);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(50, 13);
            this.label27.TabIndex = 1;
            this.label27.Text = "To email:";
            // 
            // textBoxToEmailOnSuccess
            // 
            this.textBoxToEmailOnSuccess.Location = new System.Drawing.Point(5, 71);
            this.textBoxToEmailOnSuccess.Name = "textBoxToEmailOnSuccess";
            this.textBoxToEmailOnSuccess.Size = new System.Drawing.Size(341, 20);
            this.textBoxToEmailOnSuccess.TabIndex = 0;
            this.textBoxToEmailOnSuccess.TextChanged += new System.EventHandler(this.textBoxToEmailOnSuccess_TextChanged);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.groupBox2);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(415, 98);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Email on error";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox2.Controls.Add(this.buttonTestEmailOnErr);
            this.groupBox2.Controls.Add(this.label31);
            this.groupBox2.Controls.Add(this.textBoxFromEmailOnErr);
            this.groupBox2.Controls.Add(this.label32);
            this.groupBox2.Controls.Add(this.textBoxToEmailOnErr);
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(415, 98);
            this.groupBox2.TabIndex = 48;
            this.groupBox2.TabStop = false;
            // 
            // buttonTestEmailOnErr
            // 
            this.buttonTestEmailOnErr.Location = new System.Drawing.Point(274, 31);
            this.buttonTestEmailOnErr.Name = "buttonTestEmailOnErr";
            this.buttonTestEmailOnErr.Size = new System.Drawing.Size(72, 20);
            this.buttonTestEmailOnErr.TabIndex = 5;
            this.buttonTestEmailOnErr.Text = "Send test";
            this.buttonTestEmailOnErr.UseVisualStyleBackColor = true;
            this.buttonTestEmailOnErr.Click += new System.EventHandler(this.buttonTestEmailOnErr_Click);
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(6, 16);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(60, 13);
            this.label31.TabIndex = 3;
            this.label31.Text = "From email:";
            // 
            // textBoxFromEmailOnErr
            // 
            this.textBoxFromEmailOnErr.Location = new System.Drawing.Point(5, 32);
            this.textBoxFromEmailOnErr.Name = "textBoxFromEmailOnErr";
            this.textBoxFromEmailOnErr.Size = new System.Drawing.Size(240, 20);
            this.textBoxFromEmailOnErr.TabIndex = 2;
            this.textBoxFromEmailOnErr.TextChanged += new System.EventHandler(this.textBoxFromEmailOnErr_TextChanged);
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(6, 55);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(50, 13);
            this.label32.TabIndex = 1;
            this.label32.Text = "To email:";
            // 
            // textBoxToEmailOnErr
            // 
            this.textBoxToEmailOnErr.Location = new System.Drawing.Point(5, 71);
            this.textBoxToEmailOnErr.Name = "textBoxToEmailOnErr";
            this.textBoxToEmailOnErr.Size = new System.Drawing.Size(341, 20);
            this.textBoxToEmailOnErr.TabIndex = 0;
            this.textBoxToEmailOnErr.TextChanged += new System.EventHandler(this.textBoxToEmailOnErr_TextChanged);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(491, 681);
            this.Controls.Add(this.tabControlMain);
            this.Controls.Add(this.toolStripMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "Main";
            this.Text = "SQL maintenance";
            this.Load += new System.EventHandler(this.Main_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_FormClosing);
            this.groupBoxShrinkDB.ResumeLayout(false);
            this.groupBoxShrinkDB.PerformLayout();
            this.groupBoxCheckIntegrity.ResumeLayout(false);
            this.groupBoxCheckIntegrity.PerformLayout();
            this.groupBoxUpdateStat.ResumeLayout(false);
            this.groupBoxUpdateStat.PerformLayout();
            this.groupBoxRebuildInx.ResumeLayout(false);
            this.groupBoxRebuildInx.PerformLayout();
            this.groupBoxDBbackup.ResumeLayout(false);
            this.groupBoxDBbackup.PerformLayout();
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.groupBoxDBbackupConstant.ResumeLayout(false);
            this.groupBoxDBbackupConstant.PerformLayout();
            this.tabControlMain.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.groupBoxLogHistory.ResumeLayout(false);
            this.groupBoxLogHistory.PerformLayout();
            this.tabPage5.ResumeLayout(false);
            this.tabControlEmail.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.groupBoxEmailOnError.ResumeLayout(false);
            this.groupBoxEmailOnError.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
		}        
        #endregion
    }
}

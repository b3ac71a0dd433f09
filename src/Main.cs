/*
 * Drives one form that edits seven SQL Server Agent maintenance jobs for the server and database
 * named in clsGlobal: two backups, index rebuild, statistics update, integrity check, shrink and
 * log-to-history. On load it connects through SMO and reads each job into its group of controls
 * with clsJob. A job's check box is ticked only when that job already exists. The Update button
 * validates the form, recreates the helper stored procedures through clsSp, then deletes every job
 * and recreates only the ticked ones. A shared flag, clsGlobal.needSaveBeforeTest, is raised by
 * every edit unless clsGlobal.isLoading is set; it blocks test runs and test emails until the form
 * is saved, and it guards closing.
 */
using System;
using System.Windows.Forms;//for message box

namespace secSqlMng
{
    public partial class Main : Form
    {
        /// <summary>
        /// Only builds the controls; no data is loaded until Main_Load runs.
        /// </summary>
        public Main()
        {
            InitializeComponent();
        }

        #region MAIN Methods
        
        /// <summary>
        /// Runs once when the form opens. The combo lists must be filled before
        /// loadCurrentJobsData, because loading selects items by index. isLoading stays true across
        /// both steps, so the change handlers fired by those selections do not mark the form as
        /// edited.
        /// </summary>
        private void Main_Load(object sender, EventArgs e)
        {
            // GetProcessesByName also counts this process, so a second running copy of the same
            // executable gives a count of two or more.
            string processName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
            System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName(processName);
            if (processes.Length > 1)
            {
                MessageBox.Show("Application already running!!! ", "secSqlMng", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
            }
            clsGlobal.isLoading = true;
            // Must run before the title line and connectSrvr read clsGlobal.strServerName,
            // strDBName and connectString.
            clsGlobal.reloadParams();

            //show current server and db by ini file
            this.Text = this.Text + "  SERVER:" + clsGlobal.strServerName + " DB:" + clsGlobal.strDBName;

            fillLists();

            // A false result means the server could not be reached or some step of reading the
            // jobs threw.
            bool ret = loadCurrentJobsData(false);//false - load last values
            if (ret == false)
            {
                this.Close();
            }
            clsGlobal.isLoading = false;
        }

        /// <summary>
        /// Fills every job group from the server with one fixed pattern per job: clsJob.init, then
        /// setFreqType, then setFreqInterval, then the time and any extra fields. setFreqType must
        /// come first. Selecting the Every item fires its SelectedIndexChanged handler, which
        /// refills the matching On list through fillComboOnByEvery, and setFreqInterval then
        /// selects within that new list. needSaveBeforeTest is cleared for a normal load and raised
        /// when defaults are requested, so defaults stay untestable until saved. Returns false when
        /// the connection fails or any step throws.
        /// </summary>
        private bool loadCurrentJobsData(bool oRestoreDefault)
        {
            try
            {
                clsGlobal.needSaveBeforeTest = oRestoreDefault;
                Microsoft.SqlServer.Management.Smo.Server SrvMgmtServer = connectSrvr();
                // connectSrvr has already shown the error to the user, so this only reports the
                // failure upward.
                if (SrvMgmtServer == null) { return false; }

                //load dynamic backup data
                clsJob cJob = new clsJob();
                cJob.init(clsGlobal.secDbBackupDynamic, SrvMgmtServer, oRestoreDefault);

                this.setFreqType(this.comboBoxDBEvery, cJob.frequencyType);
                setFreqInterval(this.comboBoxDBBackupOn, cJob.frequencyInterval, comboBoxDBEvery);
                // Only the time of day is taken from jobStartTime, and today's date is filled in.
                // For example, a start time of 02:30:00 becomes today at 02:30:00. Every picker
                // therefore carries the same date, and the comparisons in checkTimes come down to
                // time-of-day differences.
                this.dateTimePickerDbBackupTime.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, cJob.jobStartTime.Hours, 
                                                                     cJob.jobStartTime.Minutes, cJob.jobStartTime.Seconds);
                this.textBoxBackupDir.Text = cJob.backupDir;
                // keepLastBackups counts from 1, and the list built by fillComboWithNum(…, 1, 100,
                // 0) also starts at item 1, so value n is index n − 1; for example, 7 selects
                // index 6. A value of 0 gives −1, which only clears the selection. A value above
                // 99 throws and sends the whole load to the catch.
                this.comboBoxDBKeepLast.SelectedIndex = cJob.keepLastBackups - 1;
                // isNew from clsJob decides the check box. Setting Checked fires the
                // CheckedChanged handler, which enables or disables the job's group box.
                if (cJob.isNew == true)
                {
                    this.checkBoxDbBackup.Checked = false;
                }
                else 
                {
                    this.checkBoxDbBackup.Checked = true;
                    // Every existing job overwrites the shared email boxes. The last existing job
                    // in this sequence (log history comes last) therefore decides what the Email
                    // tab shows.
                    loadEmailsInfo(cJob);
                }

                //load constant backups job data
                cJob = new clsJob();
                cJob.init(clsGlobal.secDbBackupConstant, SrvMgmtServer, oRestoreDefault);
                
                this.setFreqType(this.comboBoxDBEveryConstant, cJob.frequencyType);
                setFreqInterval(this.comboBoxDBBackupOnConstant, cJob.frequencyInterval, comboBoxDBEveryConstant);
                this.dateTimePickerDbBackupTimeConstant.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, cJob.jobStartTime.Hours, 
                                                                             cJob.jobStartTime.Minutes, cJob.jobStartTime.Seconds);
                this.textBoxBackupDirConstant.Text = cJob.backupDir;
                this.comboBoxDBKeepLastConstant.SelectedIndex = cJob.keepLastBackups - 1;
                // Ticking this box also fires checkBoxNoDelete_CheckedChanged, which disables the
                // long-term keep-last list and its label.
                this.checkBoxNoDelete.Checked = !cJob.delBackup;
                if (cJob.isNew == true)
                {
                    this.checkBoxDbBackupConstant.Checked = false;
                }
                else 
                {
                    this.checkBoxDbBackupConstant.Checked = true;
                    loadEmailsInfo(cJob);
                }

                //load rebuild indexes job data
                cJob = new clsJob();
                cJob.init(clsGlobal.secRebuildIndexes, SrvMgmtServer, oRestoreDefault);
                
                this.setFreqType(this.comboBoxRebuildInx, cJob.frequencyType);
                setFreqInterval(this.comboBoxRebuildInxOn, cJob.frequencyInterval, comboBoxRebuildInx);
                this.dateTimePickerRebuildInxTime.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, cJob.jobStartTime.Hours, 
                                                                       cJob.jobStartTime.Minutes, cJob.jobStartTime.Seconds);
                if (cJob.isNew == true)
                {
                    this.checkBoxRebuildInx.Checked = false;
                }
                else 
                {
                    this.checkBoxRebuildInx.Checked = true;
                    loadEmailsInfo(cJob);
                }

                //load update statistics job data
                cJob = new clsJob();
                cJob.init(clsGlobal.secUpdateStat, SrvMgmtServer, oRestoreDefault);

                this.setFreqType(this.comboBoxUpdateStat, cJob.frequencyType);
                setFreqInterval(this.comboBoxUpdateStatOn, cJob.frequencyInterval, comboBoxUpdateStat);
                this.dateTimePickerUpdateStatTime.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, cJob.jobStartTime.Hours, 
                                                                       cJob.jobStartTime.Minutes, cJob.jobStartTime.Seconds);
                if (cJob.isNew == true)
                {
                    this.checkBoxUpdateStat.Checked = false;
                }
                else 
                {
                    this.checkBoxUpdateStat.Checked = true;
                    loadEmailsInfo(cJob);
                }

                //load check integrity job data
                cJob = new clsJob();
                cJob.init(clsGlobal.secCheckIntegrity, SrvMgmtServer, oRestoreDefault);

                this.setFreqType(this.comboBoxCheckIntegrity, cJob.frequencyType);
                setFreqInterval(this.comboBoxCheckIntegrityOn, cJob.frequencyInterval, comboBoxCheckIntegrity);
                this.dateTimePickerCheckIntegrityTime.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 
                                                                           cJob.jobStartTime.Hours, cJob.jobStartTime.Minutes, cJob.jobStartTime.Seconds);
                if (cJob.isNew == true)
                {
                    this.checkBoxCheckIntegrity.Checked = false;
                }
                else 
                {
                    this.checkBoxCheckIntegrity.Checked = true;
                    loadEmailsInfo(cJob);
                }

                //load shrink DB job data
                cJob = new clsJob();
                cJob.init(clsGlobal.secShrinkDB, SrvMgmtServer, oRestoreDefault);

                this.setFreqType(this.comboBoxShrinkDb, cJob.frequencyType);
                setFreqInterval(this.comboBoxShrinkDbOn, cJob.frequencyInterval, comboBoxShrinkDb);
                this.dateTimePickerShrinkDbTime.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 
                                                         DateTime.Now.Day, cJob.jobStartTime.Hours, cJob.jobStartTime.Minutes, cJob.jobStartTime.Seconds);
                if (cJob.isNew == true)
                {
                    this.checkBoxShrinkDB.Checked = false;
                }
                else 
                {
                    this.checkBoxShrinkDB.Checked = true;
                    loadEmailsInfo(cJob);
                }

                //load log to history job data
                cJob = new clsJob();
                cJob.init(clsGlobal.secLogHistory, SrvMgmtServer, oRestoreDefault);

                this.setFreqType(this.comboBoxLogHistory, cJob.frequencyType);
                setFreqInterval(this.comboBoxLogHistoryOn, cJob.frequencyInterval, comboBoxLogHistory);
                this.dateTimePickerLogHistoryTime.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, cJob.jobStartTime.Hours,
                                                            cJob.jobStartTime.Minutes, cJob.jobStartTime.Seconds);
                // keepLastDays n selects index n − 1 in the list of 1 to 1999 days.
                this.comboBoxLogHistoryKeepLast.SelectedIndex = cJob.keepLastDays - 1;
                // Stored row counts are shown as multiples of a million. For example,
                // maxRowsInHistoryLog 3,000,000 gives 3 − 1 = index 2, the item '3'. Integer
                // division drops any remainder, so 3,500,000 also shows as 3.
                this.comboBoxLogHistoryMaxRowsInHistory.SelectedIndex = (cJob.maxRowsInHistoryLog / 1000000) - 1;
                // Same scheme in thousands: MaxRowsToMove 50,000 gives 50 − 1 = index 49, the item
                // '50'.
                this.comboBoxLogHistoryMaxRowsToMove.SelectedIndex = (cJob.MaxRowsToMove / 1000) - 1;
                if (cJob.isNew == true)
                {
                    this.checkBoxLogHistory.Checked = false;
                }
                else
                {
                    this.checkBoxLogHistory.Checked = true;
                    loadEmailsInfo(cJob);
                }

                // In this form isNew is raised only here, when no job exists at all.
                // getJobsToCreateRemove then words the confirmation as 'Create jobs' instead of
                // 'Update jobs'.
                if (this.checkBoxDbBackup.Checked == false && this.checkBoxDbBackupConstant.Checked == false && 
                    this.checkBoxRebuildInx.Checked == false && this.checkBoxUpdateStat.Checked == false && 
                    this.checkBoxCheckIntegrity.Checked == false && this.checkBoxShrinkDB.Checked == false &&
                    this.checkBoxLogHistory.Checked == false)
                {
                    clsGlobal.isNew = true;
                }
                
                // Needed because CheckedChanged does not fire when a box is set to the value it
                // already has. Without this call a group could keep an Enabled state that no
                // longer matches its box.
                enableGroupsByCheckBox();

                return true;
            }
            catch (Exception csErr)
            {
                // Only the message is logged; the caller decides whether to close the form.
                clsGlobal.logErr("ERROR loadCurrentJobsData", csErr.Message);
                return false;
            }
        }

        /// <summary>
        /// Builds a new SMO Server for clsGlobal.strServerName, applies clsGlobal.connectString,
        /// and publishes the object in clsGlobal.SrvMgmtServer, where startJob later finds it. If
        /// anything throws, it logs the error, shows it and returns null.
        /// </summary>
        private Microsoft.SqlServer.Management.Smo.Server connectSrvr()
        {
            try
            {
                Microsoft.SqlServer.Management.Smo.Server SrvMgmtServer = new Microsoft.SqlServer.Management.Smo.Server(clsGlobal.strServerName);
                clsGlobal.SrvMgmtServer = SrvMgmtServer;
                SrvMgmtServer.ConnectionContext.ConnectionString = clsGlobal.connectString;

                // SMO connects lazily. Reading JobServer.Name forces a round trip to the server
                // and its Agent, so connection errors surface here rather than later. The value
                // itself is not used.
                string sqlAgentName = SrvMgmtServer.JobServer.Name;

                return SrvMgmtServer;
            }
            catch (Exception csErr)
            {
                clsGlobal.logErr("ERROR connectSrvr", csErr.Message);
                MessageBox.Show(csErr.Message, "secSqlMng", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }

        /// <summary>
        /// Mirrors every job check box onto its group box, the same pairing that the individual
        /// CheckedChanged handlers keep.
        /// </summary>
        private void enableGroupsByCheckBox()
        {
            this.groupBoxDBbackup.Enabled = checkBoxDbBackup.Checked;
            this.groupBoxDBbackupConstant.Enabled = checkBoxDbBackupConstant.Checked;
            this.groupBoxShrinkDB.Enabled = checkBoxShrinkDB.Checked;
            this.groupBoxRebuildInx.Enabled = checkBoxRebuildInx.Checked;
            this.groupBoxUpdateStat.Enabled = checkBoxUpdateStat.Checked;
            this.groupBoxCheckIntegrity.Enabled = checkBoxCheckIntegrity.Checked;
            this.groupBoxLogHistory.Enabled = checkBoxLogHistory.Checked;
        }

        /// <summary>
        /// Copies one job's email settings into the Email tab. The SMTP server, user and password
        /// boxes serve both the error and the success mails. When the job has no on-fail SMTP
        /// value, the on-success one is shown instead: an empty SMTPserverOnFail with
        /// SMTPserverOnSuccess set shows the success server. A null field throws on Length and is
        /// only logged, leaving the boxes partly filled.
        /// </summary>
        private void loadEmailsInfo(clsJob cJob)
        {
            try
            {
                this.textBoxFromEmailOnErr.Text = cJob.fromEmailOnFail;
                this.textBoxToEmailOnErr.Text = cJob.toEmailOnFail;
                this.textBoxSMTPsrvrOnErr.Text = (cJob.SMTPserverOnFail.Length > 0 ? cJob.SMTPserverOnFail : cJob.SMTPserverOnSuccess);
                this.textBoxSMTPuserOnErr.Text = (cJob.SMTPuserOnFail.Length > 0 ? cJob.SMTPuserOnFail : cJob.SMTPuserOnSuccess);
                this.textBoxSMTPpassOnErr.Text = (cJob.SMTPpassOnFail.Length > 0 ? cJob.SMTPpassOnFail : cJob.SMTPpassOnSuccess);

                this.textBoxFromEmailOnSuccess.Text = cJob.fromEmailOnSuccess;
                this.textBoxToEmailOnSuccess.Text = cJob.toEmailOnSuccess;
            }
            catch (Exception err)
            {
                clsGlobal.logErr("ERROR loadEmailsInfo", err.Message);
            }        
        }

        /// <summary>
        /// Fills the SMTP and sender boxes from clsGlobal's main-app email settings. It asks first
        /// only when one of the five target boxes already holds text. The To boxes are neither
        /// checked nor changed. The writes fire TextChanged, so outside loading the form becomes
        /// marked as needing a save.
        /// </summary>
        private void loadMainAppEmailProperties()
        {
            try
            {
                bool bDoLoad = false;
                if (this.textBoxSMTPsrvrOnErr.Text.Trim().Length == 0 && this.textBoxSMTPuserOnErr.Text.Trim().Length == 0 && 
                   this.textBoxSMTPpassOnErr.Text.Trim().Length == 0 && this.textBoxFromEmailOnErr.Text.Trim().Length == 0 &&
                   this.textBoxFromEmailOnSuccess.Text.Trim().Length == 0)
                {
                    bDoLoad = true;
                }
                else if (MessageBox.Show("Are you sure you want to overwrite all email info?", "secSqlMng", 
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    bDoLoad = true;
                }

                if (bDoLoad)
                {
                    this.textBoxSMTPsrvrOnErr.Text = clsGlobal.mainAppEMailServerAddress;
                    this.textBoxSMTPuserOnErr.Text = clsGlobal.mainAppEMailUser;
                    this.textBoxSMTPpassOnErr.Text = clsGlobal.mainAppEMailPassword;
                    this.textBoxFromEmailOnErr.Text = clsGlobal.mainAppEMailSenderAddress;
                    this.textBoxFromEmailOnSuccess.Text = clsGlobal.mainAppEMailSenderAddress;
                }
            }
            catch (Exception err)
            {
                clsGlobal.logErr("ERROR loadMainAppEmailProperties", err.Message);
            }
        }

        /// <summary>
        /// Selects the On item that matches a stored schedule interval, read according to the item
        /// chosen in comboBoxEvery. It must run after that selection so the On list already holds
        /// the right items. An empty On list returns at once. An interval of 0 or less keeps
        /// whatever fillComboOnByEvery selected, which is index 0.
        /// </summary>
        private void setFreqInterval(ComboBox comboBox, Int32 oFreqInterval, ComboBox comboBoxEvery)
        {
            if (comboBox.Items.Count < 1) { return; }
            if (oFreqInterval <= 0) { return; }
            try
            {
                // Reading itemValue throws when comboBoxEvery has no selection; the catch only
                // logs it.
                Int32 curEvery = ((clsListItem)comboBoxEvery.SelectedItem).itemValue;

                switch (curEvery)
                {
                    case 1:     //day
                        // Days between runs map directly: interval 3 selects index 2, the item '3
                        // every 3'rd'.
                        comboBox.SelectedIndex = oFreqInterval - 1;
                        break;
                    case 2:     //week
                        // Weekly intervals are day bits, from 1 for Sunday up to 64 for Saturday,
                        // as getFreqIntervalByType writes them. The base-2 log of 8 is 3, which
                        // selects Wednesday. A value with several bits set, such as 3, truncates
                        // to its highest bit and selects Monday.
                        int selIndex = (int)Math.Log(oFreqInterval, 2);
                        comboBox.SelectedIndex = selIndex;
                        break;
                    case 3:     //month
                        // Day of month maps directly: 15 selects index 14, the item '15'. The list
                        // stops at 28.
                        comboBox.SelectedIndex = oFreqInterval - 1;
                        break;
                }
            }
            catch (Exception err)
            {
                clsGlobal.logErr("ERROR setFreqInterval", err.Message);
            }
        }

        /// <summary>
        /// Reverses getFreqType: a type of 4, 8 or 16 gives log2 minus 2, that is index 0 (Day), 1
        /// (Week) or 2 (Month). These are the daily, weekly and monthly codes of SQL Server Agent
        /// schedules. A type of 0 or less keeps the current selection. Another power of two, such
        /// as 1 or 32, gives an index outside 0 to 2, which throws and is only logged.
        /// </summary>
        private void setFreqType(ComboBox comboBox, Int32 oFreqType)
        {
            try
            {
                if (comboBox.Items.Count < 1) { return; }
                if (oFreqType > 0)
                {
                    int selIndex = (int)Math.Log(oFreqType, 2) - 2;
                    comboBox.SelectedIndex = selIndex;
                }
            }
            catch (Exception err)
            {
                clsGlobal.logErr("ERROR setFreqType", err.Message);
            }
        }

        /// <summary>
        /// Builds every fixed list. Each Every list gets Day, Week and Month with item values 1, 2
        /// and 3, which the switches in this form test against. The upper bound passed to
        /// fillComboWithNum is excluded: 1..100 gives 99 items, 1..2000 gives 1 to 1999, and 1..5
        /// gives 1 to 4.
        /// </summary>
        private void fillLists()
        {
            try
            {
                fillComboWithText(this.comboBoxDBEvery, "Day", "Week", "Month");
                fillComboWithText(this.comboBoxDBEveryConstant, "Day", "Week", "Month");
                fillComboWithText(this.comboBoxRebuildInx, "Day", "Week", "Month");
                fillComboWithText(this.comboBoxUpdateStat, "Day", "Week", "Month");
                fillComboWithText(this.comboBoxCheckIntegrity, "Day", "Week", "Month");
                fillComboWithText(this.comboBoxShrinkDb, "Day", "Week", "Month");
                fillComboWithText(this.comboBoxLogHistory, "Day", "Week", "Month");

                // No Every item is selected yet, so each fillComboOnByEvery call returns at once.
                // The On lists stay empty until setFreqType selects a frequency during loading.
                fillOnByEvery();
                fillComboWithNum(this.comboBoxDBKeepLast, 1, 100, 0);
                fillComboWithNum(this.comboBoxDBKeepLastConstant, 1, 100, 0);
                fillComboWithNum(this.comboBoxLogHistoryKeepLast, 1, 2000, 0);
                fillComboWithNum(this.comboBoxLogHistoryMaxRowsInHistory, 1, 5, 0);
                fillComboWithNum(this.comboBoxLogHistoryMaxRowsToMove, 1, 100, 0);
            }
            catch (Exception err)
            {
                clsGlobal.logErr("ERROR fillLists", err.Message);
            }   
        }

        private void fillOnByEvery()
        {
            try
            {
                    fillComboOnByEvery(this.comboBoxDBEvery, this.comboBoxDBBackupOn);
                    fillComboOnByEvery(this.comboBoxDBEveryConstant, this.comboBoxDBBackupOnConstant);
                    fillComboOnByEvery(this.comboBoxRebuildInx, this.comboBoxRebuildInxOn);
                    fillComboOnByEvery(this.comboBoxUpdateStat, this.comboBoxUpdateStatOn);
                    fillComboOnByEvery(this.comboBoxCheckIntegrity, this.comboBoxCheckIntegrityOn);
                    fillComboOnByEvery(this.comboBoxShrinkDb, this.comboBoxShrinkDbOn);
                    fillComboOnByEvery(this.comboBoxLogHistory, this.comboBoxLogHistoryOn);
            }
            catch (Exception err)
            {
                clsGlobal.logErr("ERROR fillOnByEvery", err.Message);
            }
        }

        /// <summary>
        /// Adds one clsListItem for each integer from fromI up to toI − 1; its value is the integer
        /// and its text is the integer plus an optional suffix. oType 1 labels 1, 2 and 3 as 'every
        /// day', 'every 2'nd' and 'every 3'rd'. oType 3 labels them 'first day', 'second day' and
        /// 'third day'. Other types and other numbers get no suffix; for example, (1, 4, 1) yields
        /// '1  every day', '2  every 2'nd', '3  every 3'rd'. Clearing first drops the selection, so
        /// callers reselect afterwards.
        /// </summary>
        private void fillComboWithNum(ComboBox comboBox, int fromI, int toI, int oType)
        {
            try
            {
                comboBox.Items.Clear();
                string textAdd = string.Empty;
                for (int i = fromI; i < toI; i++)
                {
                    clsListItem cItem;
                    textAdd = string.Empty;
                    switch (oType)
                    {
                        case 1:     //day
                            switch (i)
                            {
                                case 1:
                                    textAdd = "every day";
                                    break;
                                case 2:
                                    textAdd = "every 2'nd";
                                    break;
                                case 3:
                                    textAdd = "every 3'rd";
                                    break;
                            }
                            break;
                        case 3:     //month
                            switch (i)
                            {
                                case 1:
                                    textAdd = "first day";
                                    break;
                                case 2:
                                    textAdd = "second day";
                                    break;
                                case 3:
                                    textAdd = "third day";
                                    break;
                            }
                            break;
                    }
                    cItem = new clsListItem();
                    cItem.itemName = i.ToString() + "  " + textAdd;
                    cItem.itemValue = i;
                    comboBox.Items.Add(cItem);
                }
            }
            catch (Exception err)
            {
                clsGlobal.logErr("ERROR fillComboWithNum", err.Message);
            }
        }

        /// <summary>
        /// Adds each string as a clsListItem whose value is its 1-based position. Day, Week and
        /// Month become 1, 2 and 3, and Sunday to Saturday become 1 to 7. getFreqType and
        /// getFreqIntervalByType compute from these values.
        /// </summary>
        private void fillComboWithText(ComboBox comboBox, params string[] listStr)
        {
            try
            {        
                comboBox.Items.Clear();
                for (int i = 0; i < listStr.Length; i++)
                {
                    clsListItem cItem = new clsListItem();
                    cItem.itemName = listStr[i];
                    cItem.itemValue = i + 1;
                    comboBox.Items.Add(cItem);
                }
            }
            catch (Exception err)
            {
                clsGlobal.logErr("ERROR fillComboWithText", err.Message);
            }
        }

        /// <summary>
        /// Applies the form to the server. It runs the environment checks, recreates the helper
        /// stored procedures, then handles the seven jobs in a fixed order. Each job is deleted
        /// first and recreated only if its check box is ticked, so an unticked job ends up removed.
        /// An exception stops the sequence where it happens: jobs handled earlier keep their new
        /// state, needSaveBeforeTest stays raised, and false is returned after the error is shown.
        /// </summary>
        private bool createAllJobs()
        {
            try
            {
                Microsoft.SqlServer.Management.Smo.Server SrvMgmtServer = connectSrvr();
                if (SrvMgmtServer == null) { return false; }
                
                // The server version is checked before anything on the server changes, so a SQL
                // Server 2000 instance is left untouched.
                string version = SrvMgmtServer.Information.Version.ToString();
                clsGlobal.isSql2000 = clsGlobal.getIsSql2000(version);
                if (clsGlobal.isSql2000 == true)
                {
                    System.Windows.Forms.MessageBox.Show("SQL 2000 is not supported!!! ", "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return false;
                }
                // The database type from the settings is also checked before any change, so a
                // non-SQL Server setting leaves the server as it was.
                if (clsGlobal.dbTypeID != (int)clsGlobal.DBType.SqlServer)
                {
                    System.Windows.Forms.MessageBox.Show("The ini file is set to MDB database!!! ", "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return false;
                }

                // One clsSp instance is reused: each init selects the procedure type, and the drop
                // before each create lets an existing copy be replaced.
                clsSp cSp = new clsSp();
                cSp.init(clsGlobal.spType.spBackup);
                cSp.dropSp();
                cSp.createSp();

                cSp.init(clsGlobal.spType.spRebuildIndexes);
                cSp.dropSp();
                cSp.createSp();

                cSp.init(clsGlobal.spType.spUpdateStat);
                cSp.dropSp();
                cSp.createSp();

                cSp.init(clsGlobal.spType.spCheckIntegrity);
                cSp.dropSp();
                cSp.createSp();

                cSp.init(clsGlobal.spType.spShrinkDB);
                cSp.dropSp();
                cSp.createSp();

                cSp.init(clsGlobal.spType.spSendEmail);
                cSp.dropSp();
                cSp.createSp();

                cSp.init(clsGlobal.spType.spLogHistory);
                cSp.dropSp();
                cSp.createSp();

                cSp.enableOleAutomation();

                //DYNAMIC - delete old and create new job before inserting new properties
                clsJob cJob = new clsJob();
                // The defaults flag is false here. The properties that matter are overwritten
                // below from the form before creatJob runs.
                cJob.init(clsGlobal.secDbBackupDynamic, SrvMgmtServer, false);
                cJob.deleteJob();

                if (this.checkBoxDbBackup.Checked == true)
                {
                    cJob.frequencyType = getFreqType(this.comboBoxDBEvery);
                    cJob.frequencyInterval = getFreqIntervalByType(this.comboBoxDBBackupOn, this.comboBoxDBEvery);
                    cJob.jobStartTime = getStartTime(this.dateTimePickerDbBackupTime);
                    cJob.keepLastBackups = getLastKeep(this.comboBoxDBKeepLast);
                    // An empty string results when the From, To or SMTP server box is blank, and
                    // that is how a job is saved without that notification. The subject gets 'DB:'
                    // in front, for example 'DB:Sales' for a database named Sales.
                    cJob.onErrEmail = getEmailOnErrorString(clsGlobal.strDBName, "job " + clsGlobal.secDbBackupDynamic + " *failed*");
                    cJob.onSuccessEmail = getEmailOnSuccessString(clsGlobal.strDBName, "job " + clsGlobal.secDbBackupDynamic + " succeeded");
                    cJob.backupDir = this.textBoxBackupDir.Text;
                    cJob.creatJob();
                }

                //CONSTANT BACKUPS - delete old and create new job before inserting new properties
                cJob = new clsJob();
                cJob.init(clsGlobal.secDbBackupConstant, SrvMgmtServer, false);
                cJob.deleteJob();
                if (this.checkBoxDbBackupConstant.Checked == true)
                {
                    cJob.frequencyType = getFreqType(this.comboBoxDBEveryConstant);
                    cJob.frequencyInterval = getFreqIntervalByType(this.comboBoxDBBackupOnConstant, this.comboBoxDBEveryConstant);
                    cJob.jobStartTime = getStartTime(this.dateTimePickerDbBackupTimeConstant);
                    cJob.keepLastBackups = getLastKeep(this.comboBoxDBKeepLastConstant);
                    cJob.onErrEmail = getEmailOnErrorString(clsGlobal.strDBName, "job " + clsGlobal.secDbBackupConstant + " *failed*");
                    cJob.onSuccessEmail = getEmailOnSuccessString(clsGlobal.strDBName, "job " + clsGlobal.secDbBackupConstant + " succeeded");
                    cJob.backupDir = this.textBoxBackupDirConstant.Text;
                    // Only the long-term backup carries the keep-all choice; the short-term job
                    // keeps delBackup as init set it.
                    cJob.delBackup = !this.checkBoxNoDelete.Checked;
                    cJob.creatJob();
                }

                //rebuild indexes
                cJob = new clsJob();
                cJob.init(clsGlobal.secRebuildIndexes, SrvMgmtServer, false);
                cJob.deleteJob();
                if (this.checkBoxRebuildInx.Checked == true)
                {
                    cJob.frequencyType = getFreqType(this.comboBoxRebuildInx);
                    cJob.frequencyInterval = getFreqIntervalByType(this.comboBoxRebuildInxOn, this.comboBoxRebuildInx);
                    cJob.jobStartTime = getStartTime(this.dateTimePickerRebuildInxTime);
                    cJob.onErrEmail = getEmailOnErrorString(clsGlobal.strDBName, "job " + clsGlobal.secRebuildIndexes + " *failed*");
                    cJob.onSuccessEmail = getEmailOnSuccessString(clsGlobal.strDBName, "job " + clsGlobal.secRebuildIndexes + " succeeded");
                    cJob.creatJob();
                }

                //update statistics
                cJob = new clsJob();
                cJob.init(clsGlobal.secUpdateStat, SrvMgmtServer, false);
                cJob.deleteJob();
                if (this.checkBoxUpdateStat.Checked == true)
                {
                    cJob.frequencyType = getFreqType(this.comboBoxUpdateStat);
                    cJob.frequencyInterval = getFreqIntervalByType(this.comboBoxUpdateStatOn, this.comboBoxUpdateStat);
                    cJob.jobStartTime = getStartTime(this.dateTimePickerUpdateStatTime);
                    cJob.onErrEmail = getEmailOnErrorString(clsGlobal.strDBName, "job " + clsGlobal.secUpdateStat + " *failed*");
                    cJob.onSuccessEmail = getEmailOnSuccessString(clsGlobal.strDBName, "job " + clsGlobal.secUpdateStat + " succeeded");
                    cJob.creatJob();
                }

                //check integrity
                cJob = new clsJob();
                cJob.init(clsGlobal.secCheckIntegrity, SrvMgmtServer, false);
                cJob.deleteJob();
                if (this.checkBoxCheckIntegrity.Checked == true)
                {
                    cJob.frequencyType = getFreqType(this.comboBoxCheckIntegrity);
                    cJob.frequencyInterval = getFreqIntervalByType(this.comboBoxCheckIntegrityOn, this.comboBoxCheckIntegrity);
                    cJob.jobStartTime = getStartTime(this.dateTimePickerCheckIntegrityTime);
                    cJob.onErrEmail = getEmailOnErrorString(clsGlobal.strDBName, "job " + clsGlobal.secCheckIntegrity + " *failed*");
                    cJob.onSuccessEmail = getEmailOnSuccessString(clsGlobal.strDBName, "job " + clsGlobal.secCheckIntegrity + " succeeded");
                    cJob.creatJob();
                }

                //shrink db
                cJob = new clsJob();
                cJob.init(clsGlobal.secShrinkDB, SrvMgmtServer, false);
                cJob.deleteJob();
                if (this.checkBoxShrinkDB.Checked == true)
                {
                    cJob.frequencyType = getFreqType(this.comboBoxShrinkDb);
                    cJob.frequencyInterval = getFreqIntervalByType(this.comboBoxShrinkDbOn, this.comboBoxShrinkDb);
                    cJob.jobStartTime = getStartTime(this.dateTimePickerShrinkDbTime);
                    cJob.onErrEmail = getEmailOnErrorString(clsGlobal.strDBName, "job " + clsGlobal.secShrinkDB + " *failed*");
                    cJob.onSuccessEmail = getEmailOnSuccessString(clsGlobal.strDBName, "job " + clsGlobal.secShrinkDB + " succeeded");
                    cJob.creatJob();
                }

                //log to history
                cJob = new clsJob();
                cJob.init(clsGlobal.secLogHistory, SrvMgmtServer, false);
                cJob.deleteJob();
                if (this.checkBoxLogHistory.Checked == true)
                {
                    cJob.frequencyType = getFreqType(this.comboBoxLogHistory);
                    cJob.frequencyInterval = getFreqIntervalByType(this.comboBoxLogHistoryOn, this.comboBoxLogHistory);
                    cJob.jobStartTime = getStartTime(this.dateTimePickerLogHistoryTime);
                    cJob.onErrEmail = getEmailOnErrorString(clsGlobal.strDBName, "job " + clsGlobal.secLogHistory + " *failed*");
                    cJob.onSuccessEmail = getEmailOnSuccessString(clsGlobal.strDBName, "job " + clsGlobal.secLogHistory + " succeeded");
                    // getLastKeep returns the picked item value, so the shown multipliers (such as
                    // 3 or 50) are turned back into the row counts that the job stores.
                    cJob.keepLastDays = getLastKeep(this.comboBoxLogHistoryKeepLast);
                    // fillComboWithNum(…, 1, 5, 0) limits the pick to 1 to 4, so the stored cap
                    // lies between 1,000,000 and 4,000,000. No selection gives 0.
                    cJob.maxRowsInHistoryLog = getLastKeep(this.comboBoxLogHistoryMaxRowsInHistory) * 1000000;
                    // Picks from 1 to 99 become 1,000 to 99,000 rows per batch.
                    cJob.MaxRowsToMove = getLastKeep(this.comboBoxLogHistoryMaxRowsToMove) * 1000;
                    cJob.creatJob();
                }

                // Clearing the flag re-enables the Test buttons and test emails, and lets the form
                // close without a prompt.
                clsGlobal.needSaveBeforeTest = false;
                return true;
            }
            catch (Exception err)
            {
                clsGlobal.logErr("ERROR createAllJobs", err.Message);
                MessageBox.Show("ERROR creating jobs:" + Environment.NewLine + err.Message, "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a T-SQL string literal: O'Neil becomes
        /// O''Neil, and null becomes an empty string.
        /// </summary>
        private static string escapeSqlText(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the on-error notification parameters as seven comma-separated T-SQL literals:
        /// from, to, SMTP server, user, password, 'DB:' plus subject, and body. An example is
        /// 'a@x','b@x','smtp','','','DB:Sales','job X *failed*'. It returns an empty string unless
        /// From, To and SMTP server are all filled; user and password may be blank. The test button
        /// appends the text after a procedure name, and createAllJobs stores it in
        /// clsJob.onErrEmail.
        /// </summary>
        private string getEmailOnErrorString(string oSubject, string oBody)
        {
            string str = string.Empty;
            try
            {
                if (this.textBoxFromEmailOnErr.Text.Trim().Length > 0 && 
                    this.textBoxToEmailOnErr.Text.Trim().Length > 0 &&
                    this.textBoxSMTPsrvrOnErr.Text.Trim().Length > 0)
                {
                    str = str + "'" + escapeSqlText(this.textBoxFromEmailOnErr.Text.Trim());
                    str = str + "','" + escapeSqlText(this.textBoxToEmailOnErr.Text.Trim());
                    str = str + "','" + escapeSqlText(this.textBoxSMTPsrvrOnErr.Text.Trim());
                    str = str + "','" + escapeSqlText(this.textBoxSMTPuserOnErr.Text.Trim());
                    str = str + "','" + escapeSqlText(this.textBoxSMTPpassOnErr.Text.Trim());
                    str = str + "','" + "DB:" + escapeSqlText(oSubject);
                    str = str + "','" + escapeSqlText(oBody);
                    str = str + "'";
                }
            }
            catch (Exception err)
            {
                clsGlobal.logErr("ERROR getEmailOnErrorString", err.Message);
            }
            return str;
        }

        /// <summary>
        /// Same layout as getEmailOnErrorString but with the success From and To boxes. The SMTP
        /// server, user and password still come from the shared boxes on the Email properties tab.
        /// </summary>
        private string getEmailOnSuccessString(string oSubject, string oBody)
        {
            string str = string.Empty;
            try
            {
                if (this.textBoxFromEmailOnSuccess.Text.Trim().Length > 0 && 
                    this.textBoxToEmailOnSuccess.Text.Trim().Length > 0 &&
                    this.textBoxSMTPsrvrOnErr.Text.Trim().Length > 0)
                {
                    str = str + "'" + escapeSqlText(this.textBoxFromEmailOnSuccess.Text.Trim());
                    str = str + "','" + escapeSqlText(this.textBoxToEmailOnSuccess.Text.Trim());
                    str = str + "','" + escapeSqlText(this.textBoxSMTPsrvrOnErr.Text.Trim());
                    str = str + "','" + escapeSqlText(this.textBoxSMTPuserOnErr.Text.Trim());
                    str = str + "','" + escapeSqlText(this.textBoxSMTPpassOnErr.Text.Trim());
                    str = str + "','" + "DB:" + escapeSqlText(oSubject);
                    str = str + "','" + escapeSqlText(oBody);
                    str = str + "'";
                }
            }
            catch (Exception err)
            {
                clsGlobal.logErr("ERROR getEmailOnSuccessString", err.Message);
            }
            return str;
        }

        /// <summary>
        /// Keeps only the hours, minutes and seconds of the picker value; any date at 23:15:00
        /// gives 23:15:00. Midnight is the fallback when reading fails.
        /// </summary>
        private TimeSpan getStartTime(DateTimePicker dateTimePicker)
        {
            TimeSpan ts;
            try
            {
                ts = new TimeSpan(dateTimePicker.Value.Hour, dateTimePicker.Value.Minute, dateTimePicker.Value.Second);
            }
            catch (Exception err)
            {
                clsGlobal.logErr("ERROR getStartTime", err.Message);
                ts = new TimeSpan(0, 0, 0);
            }
            return ts;
        }

        /// <summary>
        /// Turns the Every item value into 2^(value + 1): Day 1 gives 4, Week 2 gives 8 and Month 3
        /// gives 16, the inverse of setFreqType. No selection or an error gives 0.
        /// </summary>
        private Int32 getFreqType(ComboBox comboBoxFreq)
        {
            try
            {
                if (comboBoxFreq.SelectedIndex > -1)
                {
                    return (Int32)Math.Pow(2, ((clsListItem)comboBoxFreq.SelectedItem).itemValue + 1);
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception err)
            {
                clsGlobal.logErr("ERROR getFreqType", err.Message);
                return 0;
            }
        }

        /// <summary>
        /// Converts the On item into the interval stored with the job. Day and Month return the
        /// item value as is: every n days, or day n of the month. Week returns the
        /// Sunday-to-Saturday item as one bit, 2^(value − 1): Sunday 1 gives 1, Wednesday 4 gives
        /// 8, Saturday 7 gives 64. An empty Every list or no On selection gives 1; an exception
        /// gives 0.
        /// </summary>
        private Int32 getFreqIntervalByType(ComboBox comboBoxInterval, ComboBox comboBoxType)
        {
            try
            {
                if (comboBoxType.Items.Count < 1) { return 1; }
                if (comboBoxInterval.SelectedIndex < 0) { return 1; }

                Int32 everyType = ((clsListItem)comboBoxType.SelectedItem).itemValue;

                switch (everyType)
                {
                    case 1:         //day
                        return ((clsListItem)comboBoxInterval.SelectedItem).itemValue;
                    case 2:         //week
                        return (Int32)Math.Pow(2, ((clsListItem)comboBoxInterval.SelectedItem).itemValue - 1);
                    case 3:         //month
                        return ((clsListItem)comboBoxInterval.SelectedItem).itemValue;
                }
                return 1;
            }
            catch (Exception err)
            {
                clsGlobal.logErr("ERROR getFreqInterval", err.Message);
                return 0;
            }
        }

        /// <summary>
        /// Returns the selected item's value, not its index; the item '30' gives 30. No selection
        /// or an error gives 0.
        /// </summary>
        private int getLastKeep(ComboBox comboBoxKeep)
        {
            try
            {
                if (comboBoxKeep.SelectedIndex > -1)
                {
                    return ((clsListItem)comboBoxKeep.SelectedItem).itemValue;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception err)
            {
                clsGlobal.logErr("ERROR getLastKeep", err.Message);
                return 0;
            }
        }
        #endregion

        #region EVENTS
        private void buttonCreate_Click(object sender, EventArgs e)
        {
        }      

        private void label3_Click(object sender, EventArgs e)
        {
        }

        private void label1_Click(object sender, EventArgs e)
        {
        }

        private void dateTimePickerDbBackup_ValueChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        private void comboBoxDBBackupOn_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        /// <summary>
        /// Switching the frequency rebuilds the On list and selects its first entry, so the
        /// previous On choice is lost.
        /// </summary>
        private void comboBoxDBEvery_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                fillComboOnByEvery(this.comboBoxDBEvery, this.comboBoxDBBackupOn);
            }
            catch (Exception err)
            {
                clsGlobal.logErr("ERROR comboBoxDBEvery_SelectedIndexChanged", err.Message);
            }
        }

        /// <summary>
        /// Refills comboOn to match the selected frequency and selects the first item: Day gives 1
        /// to 99 with suffixes, Week gives Sunday to Saturday, Month gives 1 to 28. The refill and
        /// selection also fire comboOn's SelectedIndexChanged. Both that handler and the direct
        /// updateNeedSave call mark the form only outside loading. Nothing happens while comboEvery
        /// has no selection.
        /// </summary>
        private void fillComboOnByEvery(ComboBox comboEvery, ComboBox comboOn)
        {
            try
            {
                if (comboEvery.SelectedIndex < 0) { return; }
                updateNeedSave();
                Int32 curEvery = ((clsListItem)comboEvery.SelectedItem).itemValue;

                switch (curEvery)
                {
                    case 1:         //day
                        fillComboWithNum(comboOn, 1, 100, 1);
                        comboOn.SelectedIndex = 0;
                        break;
                    case 2:         //week
                        fillComboWithText(comboOn, "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday");
                        comboOn.SelectedIndex = 0;
                        break;
                    case 3:         //month
                        fillComboWithNum(comboOn, 1, 29, 3);
                        comboOn.SelectedIndex = 0;
                        break;
                }
            }
            catch (Exception err)
            {
                clsGlobal.logErr("ERROR fillComboOnByEvery", err.Message);
            }
        }

        /// <summary>
        /// These wrappers have no try/catch of their own; fillComboOnByEvery already catches and
        /// logs its errors.
        /// </summary>
        private void comboBoxRebuildInx_SelectedIndexChanged(object sender, EventArgs e)
        {
            fillComboOnByEvery(this.comboBoxRebuildInx, this.comboBoxRebuildInxOn);
        }

        private void comboBoxUpdateStat_SelectedIndexChanged(object sender, EventArgs e)
        {
            fillComboOnByEvery(this.comboBoxUpdateStat, this.comboBoxUpdateStatOn);
        }

        private void comboBoxCheckIntegrity_SelectedIndexChanged(object sender, EventArgs e)
        {
            fillComboOnByEvery(this.comboBoxCheckIntegrity, this.comboBoxCheckIntegrityOn);
        }

        private void comboBoxShrinkDb_SelectedIndexChanged(object sender, EventArgs e)
        {
            fillComboOnByEvery(this.comboBoxShrinkDb, this.comboBoxShrinkDbOn);
        }
        
        private void checkBoxEmailOnError_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Handles the Update button. The checks run in order: clsGlobal settings after
        /// reloadParams, the on-error and then the on-success email fields, the job times, a query
        /// for the Agent, and finally a confirmation listing what will be created, updated and
        /// removed. Any failing check returns before the server is touched.
        /// </summary>
        private void toolStripButtonExecute_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                clsGlobal.reloadParams();

                if (clsGlobal.connectString.Length < 1)
                {
                    MessageBox.Show("ERROR - connection string is empty!!!", "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }
                if (clsGlobal.strServerName.Length < 1)
                {
                    MessageBox.Show("ERROR - SQL server name is empty!!!", "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }
                if (clsGlobal.strDBName.Length < 1)
                {
                    MessageBox.Show("ERROR - DB name is empty!!!", "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }

                //validate email info, 
                bool retVal;
                // A Yes/No warning inside the email checks can end the save; answering No returns
                // here with nothing changed on the server.
                retVal = validEmailInfoOnErr();
                if (retVal == false) { return; }
                retVal = validEmailInfoOnSuccess();
                if (retVal == false) { return; }

                //validate times
                retVal = validTimes();
                if (retVal == false) { return; }

                //validate sql server agent service is running
                retVal = checkIfSqlSeviceRunning();
                if (retVal == false)
                {
                    MessageBox.Show("ERROR - SQL server agent service is NOT running!!!" + Environment.NewLine + "Please start it, set it automatic and try again after restarting secSqlMng.", "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }

                //ask for confirmation
                if (MessageBox.Show("You are about to:" + Environment.NewLine + 
                                    getJobsToCreateRemove() + Environment.NewLine + Environment.NewLine +
                                    "Are you sure?",
                                    "secSqlMng", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    retVal = createAllJobs();
                    if (retVal == false) { return; }

                    // Reconnecting replaces clsGlobal.SrvMgmtServer with a new Server object.
                    // Later startJob lookups therefore read a freshly loaded Jobs collection.
                    Microsoft.SqlServer.Management.Smo.Server SrvMgmtServer = connectSrvr();
                    if (SrvMgmtServer == null) { return; }
                    // Cleared only after a complete save, so the next confirmation says 'Update
                    // jobs'.
                    clsGlobal.isNew = false;
                    MessageBox.Show("Meintenance jobs were updated successfully", "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
            }
            catch (Microsoft.SqlServer.Management.Smo.SmoException sqlSmoError)
            {
                // This catch must stay above the general one, because C# rejects a derived
                // exception type after its base. Both catches log the stack trace while the user
                // sees the message.
                clsGlobal.logErr("ERROR buttonCreate_Click smo", sqlSmoError.StackTrace);
                MessageBox.Show("ERROR creating jobs:" + Environment.NewLine + sqlSmoError.Message, "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            catch (Exception err)
            {
                clsGlobal.logErr("ERROR buttonCreate_Click", err.StackTrace);
                MessageBox.Show("ERROR creating jobs:" + Environment.NewLine + err.Message, "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Runs checkTimes for each of the seven pickers, stopping at the first failure, and shows
        /// one message for any clash. The pickers of unticked jobs are checked as well. An
        /// exception is only logged and counts as a failure.
        /// </summary>
        private bool validTimes()
        {
            try
            {
                bool retVal = checkTimes(this.dateTimePickerDbBackupTime);
                if (retVal == true) { retVal = checkTimes(this.dateTimePickerDbBackupTimeConstant); }
                if (retVal == true) { retVal = checkTimes(this.dateTimePickerCheckIntegrityTime); }
                if (retVal == true) { retVal = checkTimes(this.dateTimePickerRebuildInxTime); }
                if (retVal == true) { retVal = checkTimes(this.dateTimePickerShrinkDbTime); }
                if (retVal == true) { retVal = checkTimes(this.dateTimePickerUpdateStatTime); }
                if (retVal == true) { retVal = checkTimes(this.dateTimePickerLogHistoryTime); }

                if (retVal == false) 
                {
                    MessageBox.Show("ERROR jobs times:" + Environment.NewLine + "There should be 30 minutes difference between jobs.", "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
                return retVal;
            }
            catch (Exception err)
            {
                clsGlobal.logErr("ERROR validTimes", err.Message);
            }
            return false;
        }

        /// <summary>
        /// Compares one picker with each of the other six through clsGlobal.DateDiff. It fails when
        /// the absolute difference is under 1800 or over 84600. The self-skip depends on these Name
        /// strings matching the designer names exactly: a renamed picker would be compared with
        /// itself, get a difference of 0 and always fail.
        /// </summary>
        private bool checkTimes(DateTimePicker oDateTimePickerTime)
        {
            try
            {
                bool retVal = true;
                if (oDateTimePickerTime.Name != "dateTimePickerDbBackupTime")
                {
                    if (Math.Abs(clsGlobal.DateDiff(oDateTimePickerTime.Value, dateTimePickerDbBackupTime.Value)) < 1800 ||
                        Math.Abs(clsGlobal.DateDiff(oDateTimePickerTime.Value, dateTimePickerDbBackupTime.Value)) > 84600)
                    {
                        retVal = false;
                    }
                }
                if (oDateTimePickerTime.Name != "dateTimePickerDbBackupTimeConstant")
                {
                    if (Math.Abs(clsGlobal.DateDiff(oDateTimePickerTime.Value, dateTimePickerDbBackupTimeConstant.Value)) < 1800 ||
                        Math.Abs(clsGlobal.DateDiff(oDateTimePickerTime.Value, dateTimePickerDbBackupTimeConstant.Value)) > 84600)
                    {
                        retVal = false;
                    }
                }
                if (oDateTimePickerTime.Name != "dateTimePickerCheckIntegrityTime")
                {
                    if (Math.Abs(clsGlobal.DateDiff(oDateTimePickerTime.Value, dateTimePickerCheckIntegrityTime.Value)) < 1800 ||
                        Math.Abs(clsGlobal.DateDiff(oDateTimePickerTime.Value, dateTimePickerCheckIntegrityTime.Value)) > 84600)
                    {
                        retVal = false;
                    }
                }
                if (oDateTimePickerTime.Name != "dateTimePickerRebuildInxTime")
                {
                    if (Math.Abs(clsGlobal.DateDiff(oDateTimePickerTime.Value, dateTimePickerRebuildInxTime.Value)) < 1800 ||
                        Math.Abs(clsGlobal.DateDiff(oDateTimePickerTime.Value, dateTimePickerRebuildInxTime.Value)) > 84600)
                    {
                        retVal = false;
                    }
                }
                if (oDateTimePickerTime.Name != "dateTimePickerShrinkDbTime")
                {
                    if (Math.Abs(clsGlobal.DateDiff(oDateTimePickerTime.Value, dateTimePickerShrinkDbTime.Value)) < 1800 ||
                        Math.Abs(clsGlobal.DateDiff(oDateTimePickerTime.Value, dateTimePickerShrinkDbTime.Value)) > 84600)
                    {
                        retVal = false;
                    }
                }
                if (oDateTimePickerTime.Name != "dateTimePickerUpdateStatTime")
                {
                    if (Math.Abs(clsGlobal.DateDiff(oDateTimePickerTime.Value, dateTimePickerUpdateStatTime.Value)) < 1800 ||
                        Math.Abs(clsGlobal.DateDiff(oDateTimePickerTime.Value, dateTimePickerUpdateStatTime.Value)) > 84600)
                    {
                        retVal = false;
                    }
                }
                if (oDateTimePickerTime.Name != "dateTimePickerLogHistoryTime")
                {
                    if (Math.Abs(clsGlobal.DateDiff(oDateTimePickerTime.Value, dateTimePickerLogHistoryTime.Value)) < 1800 ||
                        Math.Abs(clsGlobal.DateDiff(oDateTimePickerTime.Value, dateTimePickerLogHistoryTime.Value)) > 84600)
                    {
                        retVal = false;
                    }
                }
                return retVal;
            }
            catch (Exception err)
            {
                clsGlobal.logErr("ERROR checkIfSqlSeviceRunning", err.Message);
            }
            return false;
        }

        /// <summary>
        /// Reports whether an Agent session is connected. It looks in master.dbo.sysprocesses for a
        /// process with the program name the Agent uses for its refresher connection, and returns
        /// true when any row comes back. Query errors are logged and give false.
        /// </summary>
        private bool checkIfSqlSeviceRunning()
        {
            try
            {
                string sql = @"SELECT 'EXISTS'
                           FROM master.dbo.sysprocesses
                           WHERE program_name = 'SQLAgent - Generic Refresher'";
                clsDB db = new clsDB();
                System.Data.DataSet dataSet = db.getDataSetBySql(sql);
                if (dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
            }
            catch (Exception err)
            {
                clsGlobal.logErr("ERROR checkIfSqlSeviceRunning", err.Message);
            }
            return false;
        }

        /// <summary>
        /// Builds the confirmation text. Every job appears in exactly one list: ticked jobs under
        /// 'Create jobs:', or 'Update jobs:' when clsGlobal.isNew is false, and unticked jobs under
        /// 'Remove jobs:'. For example, with only Shrink DB ticked on an existing setup, the text
        /// shows 'Update jobs:' with Shrink DB, then 'Remove jobs:' with the other six. A list with
        /// no entries drops its heading.
        /// </summary>
        private string getJobsToCreateRemove()
        {
            string create = string.Empty;
            string remove = string.Empty;
            try
            {
                if (this.checkBoxDbBackup.Checked)
                {
                    create = create + Environment.NewLine + "DB Backup short term";
                }
                if (this.checkBoxDbBackupConstant.Checked)
                {
                    create = create + Environment.NewLine + "DB Backup long term";
                }
                if (this.checkBoxRebuildInx.Checked)
                {
                    create = create + Environment.NewLine + "Rebuild Indexes";
                }
                if (this.checkBoxUpdateStat.Checked)
                {
                    create = create + Environment.NewLine + "Update Statistics";
                }
                if (this.checkBoxCheckIntegrity.Checked)
                {
                    create = create + Environment.NewLine + "DB check Integrity";
                }
                if (this.checkBoxShrinkDB.Checked)
                {
                    create = create + Environment.NewLine + "Shrink DB";
                }
                if (this.checkBoxLogHistory.Checked)
                {
                    create = create + Environment.NewLine + "Log to history";
                }
                if (create.Length > 0)
                {
                    if (clsGlobal.isNew)
                    {
                        create = Environment.NewLine + "Create jobs:" + Environment.NewLine + create;
                    }
                    else
                    {
                        create = Environment.NewLine + "Update jobs:" + Environment.NewLine + create;
                    }
                }

                if (this.checkBoxDbBackup.Checked == false)
                {
                    remove = remove + Environment.NewLine + "DB Backup short term";
                }
                if (this.checkBoxDbBackupConstant.Checked == false)
                {
                    remove = remove + Environment.NewLine + "DB Backup long term";
                }
                if (this.checkBoxRebuildInx.Checked == false)
                {
                    remove = remove + Environment.NewLine + "Rebuild Indexes";
                }
                if (this.checkBoxUpdateStat.Checked == false)
                {
                    remove = remove + Environment.NewLine + "Update Statistics";
                }
                if (this.checkBoxCheckIntegrity.Checked == false)
                {
                    remove = remove + Environment.NewLine + "DB check Integrity";
                }
                if (this.checkBoxShrinkDB.Checked == false)
                {
                    remove = remove + Environment.NewLine + "Shrink DB";
                }
                if (this.checkBoxLogHistory.Checked == false)
                {
                    remove = remove + Environment.NewLine + "Log to history";
                }
                if (remove.Length > 0)
                {
                    remove = Environment.NewLine + "Remove jobs:" + Environment.NewLine + remove;
                }
                return create + Environment.NewLine + remove;
            }
            catch (Exception err)
            {
                clsGlobal.logErr("ERROR getJobsToCreateRemove", err.StackTrace);
            }
            return create + Environment.NewLine + remove;
        }

        /// <summary>
        /// Checks the on-error fields before saving. To without From, or To without an SMTP server,
        /// is an error. If From or To is filled but the server or To is still missing, the user may
        /// choose to continue. getEmailOnErrorString then returns an empty string and no on-error
        /// mail is stored. With all three filled, both addresses must contain '@'. All-empty fields
        /// pass.
        /// </summary>
        private bool validEmailInfoOnErr()
        {
            if (this.textBoxToEmailOnErr.Text.Trim().Length > 0 && this.textBoxFromEmailOnErr.Text.Trim().Length == 0)
            {
                MessageBox.Show("ERROR - 'On error' If you have email TO, you must have email FROM !!!", "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            if (this.textBoxToEmailOnErr.Text.Trim().Length > 0 && this.textBoxSMTPsrvrOnErr.Text.Trim().Length == 0)
            {
                MessageBox.Show("ERROR - 'On error' If You have email TO, you must have SMTP server name or IP!!!",
                    "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            if (this.textBoxFromEmailOnErr.Text.Trim().Length > 0 || this.textBoxToEmailOnErr.Text.Trim().Length > 0)
            {
                if (this.textBoxSMTPsrvrOnErr.Text.Trim().Length == 0 || this.textBoxToEmailOnErr.Text.Trim().Length == 0)
                {
                    if (MessageBox.Show("WARNING - 'On error' Missing values (From email or To email or SMTP server)!!!" + Environment.NewLine +
                        "If you don't set all info, 'On error' info will NOT be saved!" + Environment.NewLine +"Do you want to continue?",
                        "secSqlMng", MessageBoxButtons.YesNo, 
                        MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                    {
                        return false;
                    }
                }
                else if (this.textBoxFromEmailOnErr.Text.Trim().IndexOf("@") < 0 || this.textBoxToEmailOnErr.Text.Trim().IndexOf("@") < 0)
                {
                    MessageBox.Show("ERROR - 'On error' invalid email values for test (From email or To email)!!!",
                        "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same rules for the success mail; its SMTP server is the shared box on the Email
        /// properties tab.
        /// </summary>
        private bool validEmailInfoOnSuccess()
        {
            if (this.textBoxToEmailOnSuccess.Text.Trim().Length > 0 && this.textBoxFromEmailOnSuccess.Text.Trim().Length == 0)
            {
                MessageBox.Show("ERROR - 'On success' If you have email TO, you must have email FROM !!!",
                    "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            if (this.textBoxToEmailOnSuccess.Text.Trim().Length > 0 && this.textBoxSMTPsrvrOnErr.Text.Trim().Length == 0)
            {
                MessageBox.Show("ERROR - 'On success' If you have email TO, you must have SMTP server name or IP!!!",
                    "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            if (this.textBoxFromEmailOnSuccess.Text.Trim().Length > 0 || this.textBoxToEmailOnSuccess.Text.Trim().Length > 0)
            {
                if (this.textBoxSMTPsrvrOnErr.Text.Trim().Length == 0 || this.textBoxToEmailOnSuccess.Text.Trim().Length == 0)
                {
                    if (MessageBox.Show("WARNING - 'On success' Missing values (From email or To email or SMTP server)!!!" + Environment.NewLine +
                                        "If you don't set all info, 'On success' info will NOT be saved!" + Environment.NewLine +
                                        "Do you want to continue?", 
                                        "secSqlMng", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != 
                                        System.Windows.Forms.DialogResult.Yes)
                    {
                        return false;
                    }
                }
                else if (this.textBoxFromEmailOnSuccess.Text.Trim().IndexOf("@") < 0 || this.textBoxToEmailOnSuccess.Text.Trim().IndexOf("@") < 0)
                {
                    MessageBox.Show("ERROR - 'On success' invalid email values for test (From email or To email)!!!",
                        "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Each job check box marks the form as edited and enables or disables its group, the same
        /// pairing that enableGroupsByCheckBox applies after loading.
        /// </summary>
        private void checkBoxDbBackup_CheckedChanged(object sender, EventArgs e)
        {
            updateNeedSave();
            this.groupBoxDBbackup.Enabled = checkBoxDbBackup.Checked;
        }

        private void checkBoxShrinkDB_CheckedChanged(object sender, EventArgs e)
        {
            updateNeedSave();
            this.groupBoxShrinkDB.Enabled = checkBoxShrinkDB.Checked;
        }

        private void checkBoxRebuildInx_CheckedChanged(object sender, EventArgs e)
        {
            updateNeedSave();
            this.groupBoxRebuildInx.Enabled = checkBoxRebuildInx.Checked;
        }

        private void checkBoxUpdateStat_CheckedChanged(object sender, EventArgs e)
        {
            updateNeedSave();
            this.groupBoxUpdateStat.Enabled = checkBoxUpdateStat.Checked;
        }

        private void checkBoxCheckIntegrity_CheckedChanged(object sender, EventArgs e)
        {
            updateNeedSave();
            this.groupBoxCheckIntegrity.Enabled = checkBoxCheckIntegrity.Checked;
        }

        private void textBoxFromEmailOnErr_TextChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        private void label31_Click(object sender, EventArgs e)
        {

        }

        private void label32_Click(object sender, EventArgs e)
        {

        }

        private void textBoxToEmailOnErr_TextChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        /// <summary>
        /// Sends a test success mail by running spSecSqlNotify with the literals from
        /// getEmailOnSuccessString, for example spSecSqlNotify 'a@x','b@x',…,'DB:Sales','Email
        /// test'. It is refused while needSaveBeforeTest is raised, so the stored settings and the
        /// typed ones agree. It repeats the field checks from the save path and reports a failed
        /// call.
        /// </summary>
        private void buttonTestEmailOnSuccess_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (clsGlobal.needSaveBeforeTest == true)
                {
                    MessageBox.Show("ERROR - Before you test, you should prees 'Update SQL maintenance settings' to create at least one job", "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }
                if (this.textBoxFromEmailOnSuccess.Text.Trim().Length == 0 || this.textBoxToEmailOnSuccess.Text.Trim().Length == 0 ||
                    this.textBoxSMTPsrvrOnErr.Text.Trim().Length == 0)
                {
                    MessageBox.Show("ERROR - 'On success' Missing values for test (From email or To email or SMTP server)!!!",
                        "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }
                else if (this.textBoxFromEmailOnSuccess.Text.Trim().IndexOf("@") < 0 || this.textBoxToEmailOnSuccess.Text.Trim().IndexOf("@") < 0)
                {
                    MessageBox.Show("ERROR - 'On success' invalid email values for test (From email or To email)!!!",
                        "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }
                // The checks above ensure From, To and server are filled, so the argument list is
                // never empty here.
                string sql = "spSecSqlNotify " + getEmailOnSuccessString(clsGlobal.strDBName, "Email test");
                if (clsGlobal.executeNonQuery(sql) == false)
                {
                    MessageBox.Show("ERROR - 'On success' test failed, see the log file!!!", "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }

                MessageBox.Show("Test completed, check your email!", "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }
            catch (Exception err)
            {
                clsGlobal.logErr("ERROR buttonTestEmailOnSuccess_Click", err.StackTrace);
            }
            Cursor.Current = Cursors.Default;
        }

        private void groupBoxDBbackup_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Mirror of the success test, using the on-error From and To boxes.
        /// </summary>
        private void buttonTestEmailOnErr_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (clsGlobal.needSaveBeforeTest == true)
                {
                    MessageBox.Show("ERROR - Before you test, you should prees 'Update SQL maintenance settings' to create at least one job", "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }
                if (this.textBoxFromEmailOnErr.Text.Trim().Length == 0 || this.textBoxToEmailOnErr.Text.Trim().Length == 0 ||
                    this.textBoxSMTPsrvrOnErr.Text.Trim().Length == 0)
                {
                    MessageBox.Show("ERROR - 'On error' Missing values for test (From email or To email or SMTP server)!!!",
                        "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }
                else if (this.textBoxFromEmailOnErr.Text.Trim().IndexOf("@") < 0 || this.textBoxToEmailOnErr.Text.Trim().IndexOf("@") < 0)
                {
                    MessageBox.Show("ERROR - 'On error' invalid email values for test (From email or To email)!!!",
                        "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }
                string sql = "spSecSqlNotify " + getEmailOnErrorString(clsGlobal.strDBName, "Email test");
                if (clsGlobal.executeNonQuery(sql) == false)
                {
                    MessageBox.Show("ERROR - 'On error' test failed, see the log file!!!", "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }

                MessageBox.Show("Test completed!", "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }
            catch (Exception err)
            {
                clsGlobal.logErr("ERROR buttonTestEmailOnErr_Click", err.StackTrace);
            }
            Cursor.Current = Cursors.Default;
        }

        private void comboBoxDBEveryConstant_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                fillComboOnByEvery(this.comboBoxDBEveryConstant, this.comboBoxDBBackupOnConstant);
            }
            catch (Exception err)
            {
                clsGlobal.logErr("ERROR comboBoxDBEveryConstant_SelectedIndexChanged", err.Message);
            }
        }

        private void checkBoxDbBackupConstant_CheckedChanged(object sender, EventArgs e)
        {
            updateNeedSave();
            this.groupBoxDBbackupConstant.Enabled = checkBoxDbBackupConstant.Checked;
        }

        /// <summary>
        /// Keep all disables the keep-last list and its label; createAllJobs stores the inverse of
        /// this box as delBackup.
        /// </summary>
        private void checkBoxNoDelete_CheckedChanged(object sender, EventArgs e)
        {
            updateNeedSave();
            this.comboBoxDBKeepLastConstant.Enabled = !checkBoxNoDelete.Checked;
            this.labelKeepLastBackup.Enabled = !checkBoxNoDelete.Checked;
        }

        /// <summary>
        /// Reloads every group with clsJob defaults instead of the stored values.
        /// loadCurrentJobsData(true) raises needSaveBeforeTest and isLoading is false here, so the
        /// defaults stay unsaved until Update is pressed, and closing prompts. A load failure
        /// closes the form.
        /// </summary>
        private void toolStripButtonResroreSettings_Click(object sender, EventArgs e)
        {
            bool boolRet = loadCurrentJobsData(true);//false - load last values, true - load default
            if (boolRet == false)
            {
                this.Close();
                return;
            }
            MessageBox.Show("Default setting restored to the screen. They will be applied after you update the SQL maintenance settings!!!",
                "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
        }

        private void buttonTestBackup_Click(object sender, EventArgs e)
        {
            startJob(clsGlobal.secDbBackupDynamic);
        }

        /// <summary>
        /// Starts an existing Agent job at once for testing. It is refused while needSaveBeforeTest
        /// is raised, because the job on the server would not match the form. The job is looked up
        /// by name in clsGlobal.SrvMgmtServer, which connectSrvr set; a name with no job does
        /// nothing and shows nothing. Refresh reloads the run status, so a job still running is
        /// reported instead of started. Starting begins at the step named 'Step 1'.
        /// </summary>
        private static void startJob(string oJobName)
        {
            Microsoft.SqlServer.Management.Smo.Agent.Job cJob = null;
            try
            {
                if (clsGlobal.needSaveBeforeTest == true)
                {
                    MessageBox.Show("You must 'Update SQL maintenance settings' before test!!!" + Environment.NewLine + 
                                    "Job name:" + oJobName,
                                    "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }
                Microsoft.SqlServer.Management.Smo.Agent.JobCollection jobs = clsGlobal.SrvMgmtServer.JobServer.Jobs;
                cJob = jobs[oJobName];
                if (cJob != null)
                {
                    cJob.Refresh();
                    if (cJob.CurrentRunStatus != Microsoft.SqlServer.Management.Smo.Agent.JobExecutionStatus.Idle)
                    {
                        MessageBox.Show("Job is running or not ready to run yet!!!" + Environment.NewLine +
	                    "Job: " + oJobName + Environment.NewLine + 
                        "Job execution status = " + cJob.CurrentRunStatus,
	                    "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                    else
                    {
                        cJob.Start("Step 1");

                        MessageBox.Show("Job started: " + oJobName,
                            "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception err)
            {
                // cJob can still be null when the failure came before the lookup, hence the
                // conditional status text.
                clsGlobal.logErr("ERROR startJob failed  " + (cJob != null ? "JobExecutionStatus=" + cJob.CurrentRunStatus : ""), err.Message);
                MessageBox.Show("ERROR - failed to start job: " + oJobName + Environment.NewLine + 
                                "When a job fails to start, email will NOT be sent", 
                    "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        private void buttonTestBackupConstant_Click(object sender, EventArgs e)
        {
            startJob(clsGlobal.secDbBackupConstant);
        }

        private void buttonTestRebuildIndex_Click(object sender, EventArgs e)
        {
            startJob(clsGlobal.secRebuildIndexes);
        }

        private void buttonTestUpdateStat_Click(object sender, EventArgs e)
        {
            startJob(clsGlobal.secUpdateStat);
        }

        private void buttonTestCheckIntegrity_Click(object sender, EventArgs e)
        {
            startJob(clsGlobal.secCheckIntegrity);
        }

        private void buttonTestShrinkDB_Click(object sender, EventArgs e)
        {
            startJob(clsGlobal.secShrinkDB);
        }

        private void textBoxBackupDir_TextChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        /// <summary>
        /// Central edit flag. Every change handler calls it, but while clsGlobal.isLoading is true,
        /// programmatic changes made during Main_Load leave the flag alone. It only ever raises the
        /// flag; createAllJobs and loadCurrentJobsData clear it.
        /// </summary>
        private static void updateNeedSave()
        {
            if (!clsGlobal.isLoading)
            {
                clsGlobal.needSaveBeforeTest = true;
            }
        }

        private void textBoxBackupDirConstant_TextChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        /// <summary>
        /// Runs msdb.dbo.sp_purge_jobhistory with no arguments, which clears the history of every
        /// Agent job on the server, not only this form's jobs. No confirmation is asked.
        /// </summary>
        private void toolStripButtonClearJobsHistory_Click(object sender, EventArgs e)
        {
            string sql = string.Empty;
            try
	        {
                sql = @"msdb.dbo.sp_purge_jobhistory";
                if (clsGlobal.executeNonQuery(sql) == false)
                {
                    MessageBox.Show("ERROR - Jobs history was not deleted, see the log file!!!", "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }
                MessageBox.Show("Jobs history deleted!!!", "secSqlMng", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
	        }
	        catch (Exception err)
	        {
                clsGlobal.logErr("ERROR toolStripButtonClearJobsHistory_Click sql: " + sql, err.Message);
	        }
        }

        private void comboBoxDBKeepLast_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        private void comboBoxDBKeepLastConstant_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        private void checkBoxLogHistory_CheckedChanged(object sender, EventArgs e)
        {
            updateNeedSave();
            this.groupBoxLogHistory.Enabled = checkBoxLogHistory.Checked;
        }

        private void buttonTestLogHistory_Click(object sender, EventArgs e)
        {
            startJob(clsGlobal.secLogHistory);
        }

        private void comboBoxLogHistory_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                fillComboOnByEvery(this.comboBoxLogHistory, this.comboBoxLogHistoryOn);
            }
            catch (Exception err)
            {
                clsGlobal.logErr("ERROR comboBoxLogHistory_SelectedIndexChanged", err.Message);
            }
        }

        private void buttonLoadEmailInfo_Click(object sender, EventArgs e)
        {
            loadMainAppEmailProperties();
        }

        private void comboBoxDBBackupOnConstant_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        private void comboBoxRebuildInxOn_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        private void comboBoxUpdateStatOn_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        private void comboBoxCheckIntegrityOn_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        private void comboBoxShrinkDbOn_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        private void comboBoxLogHistoryOn_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        private void comboBoxLogHistoryKeepLast_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        private void comboBoxLogHistoryMaxRowsInHistory_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        private void comboBoxLogHistoryMaxRowsToMove_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        private void dateTimePickerDbBackupTimeConstant_ValueChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        private void dateTimePickerRebuildInxTime_ValueChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        private void dateTimePickerUpdateStatTime_ValueChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        private void dateTimePickerCheckIntegrityTime_ValueChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        private void dateTimePickerShrinkDbTime_ValueChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        private void dateTimePickerLogHistoryTime_ValueChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        private void textBoxSMTPsrvrOnErr_TextChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        private void textBoxSMTPuserOnErr_TextChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        private void textBoxSMTPpassOnErr_TextChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        private void textBoxFromEmailOnSuccess_TextChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        private void textBoxToEmailOnSuccess_TextChanged(object sender, EventArgs e)
        {
            updateNeedSave();
        }

        /// <summary>
        /// Closing with unsaved edits asks first, and any answer but Yes cancels the close. Saved
        /// or freshly loaded forms close without asking.
        /// </summary>
        private void Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (clsGlobal.needSaveBeforeTest == true)
            {
                if (MessageBox.Show("You are about to lose changes, are you sure you want to exit?" + Environment.NewLine + 
                                    "(To save changes press 'Update SQL maintenance settings')", "secSqlMng",
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                {
                    e.Cancel = true;
                }
            }
        }

        #endregion
    }
}

/*
 * Each test starts a StandIn, points the program at it with App.Configure, drives Main through
 * App.InWindow or App.Ui, and then checks the recorded message-box texts, the control values, the
 * StandIn log and outbox, and jobs read back with App.Read. Some tests save jobs with clsJob
 * before the window opens, so that Main_Load shows them. Box indexes follow the order in which the
 * boxes opened; each SaveRebuildIndexes call adds two, the update confirmation and the success
 * message.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace secSqlMng.Tests
{
    /// <summary>One short test for each job of the program, through the main window.</summary>
    public class JobTests
    {
        [Fact]
        public void Start_ShowsServerAndDbFromTheIni()
        {
            using (StandIn server = new StandIn())
            {
                App.Configure(server.Port);
                string title = null;
                // The title is captured on the UI thread and checked after that thread ends.
                var boxes = App.InWindow(main => title = main.Text);
                Assert.Empty(boxes);
                Assert.Equal($"SQL maintenance  SERVER:127.0.0.1,{server.Port} DB:TestDB", title);
            }
        }

        [Fact]
        public void Start_UnreachableServer_ShowsErrorAndCloses()
        {
            int port;
            // Starting and disposing a StandIn yields a port on which nothing listens any longer,
            // so the connection fails after the 3-second timeout.
            using (StandIn server = new StandIn()) port = server.Port;
            App.Configure(port);
            bool closed = false;
            // The test never closes Main; it expects Main to have closed or hidden itself after
            // the one error box.
            var boxes = App.Ui(() => { Main main = App.Open(); closed = main.IsDisposed || !main.Visible; });
            Assert.Single(boxes);
            Assert.True(closed);
        }

        [Fact]
        public void Start_SecondCopy_SaysAlreadyRunning()
        {
            // Under Mono a process is named after its runtime binary, so a runtime copy that
            // carries this process's name stands for a second copy of the program.
            string runtime = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), Process.GetCurrentProcess().ProcessName);
            // The copy goes into a fresh directory, and chmod makes it executable before StandIn
            // starts it.
            Directory.CreateDirectory(Path.GetDirectoryName(runtime));
            File.Copy("/usr/bin/mono", runtime);
            Process.Start("chmod", "+x \"" + runtime + "\"").WaitForExit();
            try
            {
                // Starting StandIn through the copy gives a process with this process's name that
                // runs while Main loads.
                using (StandIn server = new StandIn(runtime, new string[0]))
                {
                    App.Configure(server.Port);
                    var boxes = App.InWindow(main => { });
                    Assert.Equal("Application already running!!! ", boxes.First());
                }
            }
            finally
            {
                // The StandIn is already disposed by then, so the whole directory, including the
                // copied runtime, can be deleted even when an assertion fails.
                Directory.Delete(Path.GetDirectoryName(runtime), true);
            }
        }

        [Fact]
        public void Load_ShowsSavedJobsAndDefaultsForMissingOnes()
        {
            using (StandIn server = new StandIn())
            {
                App.Configure(server.Port);
                clsJob saved = new clsJob();
                saved.init(clsGlobal.secDbBackupConstant, App.Connect(), true);
                // frequencyType 8 and frequencyInterval 4 must show in the window as "Week" and
                // "Tuesday".
                saved.frequencyType = 8;
                saved.frequencyInterval = 4;
                saved.jobStartTime = new TimeSpan(5, 15, 0);
                saved.keepLastBackups = 7;
                // delBackup false must show as checkBoxNoDelete checked.
                saved.delBackup = false;
                saved.backupDir = "/srv/bak";
                saved.creatJob();
                saved = new clsJob();
                saved.init(clsGlobal.secLogHistory, App.Connect(), true);
                // The e-mail fields show the last existing job loaded, log history.
                saved.onErrEmail = "'f@x.org','t@x.org','smtp.x','u1','p1','DB:TestDB','failed'";
                saved.keepLastDays = 30;
                // The combos show row counts in millions and thousands: 3000000 shows as "3" and
                // 50000 as "50".
                saved.maxRowsInHistoryLog = 3000000;
                saved.MaxRowsToMove = 50000;
                saved.creatJob();

                App.InWindow(main =>
                {
                    Assert.True(App.Get<CheckBox>(main, "checkBoxDbBackupConstant").Checked);
                    Assert.Equal("Week", App.Selected(main, "comboBoxDBEveryConstant"));
                    Assert.Equal("Tuesday", App.Selected(main, "comboBoxDBBackupOnConstant"));
                    Assert.Equal(new TimeSpan(5, 15, 0), App.Get<DateTimePicker>(main, "dateTimePickerDbBackupTimeConstant").Value.TimeOfDay);
                    Assert.Equal("/srv/bak", App.Get<TextBox>(main, "textBoxBackupDirConstant").Text);
                    Assert.Equal("7", App.Selected(main, "comboBoxDBKeepLastConstant"));
                    Assert.True(App.Get<CheckBox>(main, "checkBoxNoDelete").Checked);
                    Assert.Equal("30", App.Selected(main, "comboBoxLogHistoryKeepLast"));
                    Assert.Equal("3", App.Selected(main, "comboBoxLogHistoryMaxRowsInHistory"));
                    Assert.Equal("50", App.Selected(main, "comboBoxLogHistoryMaxRowsToMove"));
                    Assert.Equal("f@x.org", App.Get<TextBox>(main, "textBoxFromEmailOnErr").Text);
                    Assert.Equal("t@x.org", App.Get<TextBox>(main, "textBoxToEmailOnErr").Text);
                    Assert.Equal("smtp.x", App.Get<TextBox>(main, "textBoxSMTPsrvrOnErr").Text);
                    // The dynamic backup job was never saved, so its controls keep their defaults:
                    // unchecked, group disabled, "Day", keep 5 and the default backup directory.
                    Assert.False(App.Get<CheckBox>(main, "checkBoxDbBackup").Checked);
                    Assert.False(App.Get<GroupBox>(main, "groupBoxDBbackup").Enabled);
                    Assert.Equal("Day", App.Selected(main, "comboBoxDBEvery"));
                    Assert.Equal("5", App.Selected(main, "comboBoxDBKeepLast"));
                    Assert.Equal("/var/opt/mssql/backup", App.Get<TextBox>(main, "textBoxBackupDir").Text);
                    // Loading saved jobs must not mark the screen as unsaved.
                    Assert.False(clsGlobal.needSaveBeforeTest);
                });
            }
        }

        [Fact]
        public void Edit_RefillsOnAndMarksUnsaved()
        {
            using (StandIn server = new StandIn())
            {
                App.Configure(server.Port);
                App.InWindow(main =>
                {
                    Assert.False(clsGlobal.needSaveBeforeTest);
                    App.Set(main, "checkBoxDbBackup", true);
                    Assert.True(App.Get<GroupBox>(main, "groupBoxDBbackup").Enabled);
                    // Index 1 refills the day list with 7 entries starting at Sunday, index 2 with
                    // 28 entries and index 0 with 99; the same ComboBox object is refilled each
                    // time.
                    App.Set(main, "comboBoxDBEvery", 1);
                    ComboBox on = App.Get<ComboBox>(main, "comboBoxDBBackupOn");
                    Assert.Equal(7, on.Items.Count);
                    Assert.Equal("Sunday", App.Selected(main, "comboBoxDBBackupOn"));
                    App.Set(main, "comboBoxDBEvery", 2);
                    Assert.Equal(28, on.Items.Count);
                    App.Set(main, "comboBoxDBEvery", 0);
                    Assert.Equal(99, on.Items.Count);
                    App.Set(main, "checkBoxNoDelete", true);
                    Assert.False(App.Get<ComboBox>(main, "comboBoxDBKeepLastConstant").Enabled);
                    Assert.True(clsGlobal.needSaveBeforeTest);
                    foreach (string box in new[] { "textBoxFromEmailOnErr", "textBoxToEmailOnErr" })
                    {
                        // The flag is reset before each text box, so each box must set it on its
                        // own.
                        clsGlobal.needSaveBeforeTest = false;
                        App.Set(main, box, "err@test.org");
                        Assert.True(clsGlobal.needSaveBeforeTest);
                    }
                });
            }
        }

        [Fact]
        public void RestoreDefaults_ShowsDefaultsAndLeavesServer()
        {
            using (StandIn server = new StandIn())
            {
                App.Configure(server.Port);
                clsJob saved = new clsJob();
                // The dynamic backup is saved as weekly at 05:00, so the restored defaults differ
                // visibly.
                saved.init(clsGlobal.secDbBackupDynamic, App.Connect(), true);
                saved.frequencyType = 8;
                saved.jobStartTime = new TimeSpan(5, 0, 0);
                saved.creatJob();
                var boxes = App.InWindow(main =>
                {
                    Assert.Equal("Week", App.Selected(main, "comboBoxDBEvery"));
                    App.Click(main, "toolStripButtonResroreSettings");
                    Assert.Equal("Day", App.Selected(main, "comboBoxDBEvery"));
                    Assert.Equal(TimeSpan.Zero, App.Get<DateTimePicker>(main, "dateTimePickerDbBackupTime").Value.TimeOfDay);
                    Assert.True(clsGlobal.needSaveBeforeTest);
                });
                Assert.StartsWith("Default setting restored to the screen.", boxes.Single());
                // Restoring defaults changes only the screen; the server still holds frequencyType
                // 8.
                Assert.Equal(8, App.Read(clsGlobal.secDbBackupDynamic).frequencyType);
            }
        }

        [Fact]
        public void Save_CreatesProceduresAndCheckedJobsAndRemovesUnchecked()
        {
            using (StandIn server = new StandIn())
            {
                App.Configure(server.Port);
                clsJob old = new clsJob();
                old.init(clsGlobal.secShrinkDB, App.Connect(), true);
                // The shrink job exists on the server before the window opens, so unchecking it
                // must remove it on save.
                old.creatJob();
                var boxes = App.InWindow(main =>
                {
                    App.Set(main, "checkBoxShrinkDB", false);
                    App.Set(main, "checkBoxDbBackup", true);
                    App.Set(main, "checkBoxRebuildInx", true);
                    App.Set(main, "checkBoxLogHistory", true);
                    App.Set(main, "textBoxFromEmailOnSuccess", "from@test.org");
                    App.Set(main, "textBoxToEmailOnSuccess", "to@test.org");
                    App.Set(main, "textBoxSMTPsrvrOnErr", "smtp.test");
                    App.Click(main, "toolStripButtonExecute");
                    Assert.False(clsGlobal.needSaveBeforeTest);
                });
                // boxes[0] is the confirmation, answered Yes, which lists the jobs to update and
                // then those to remove; boxes[1] reports success.
                Assert.Contains("Update jobs:", boxes[0]);
                Assert.Contains("Remove jobs:" + Environment.NewLine + Environment.NewLine + "DB Backup long term", boxes[0]);
                Assert.Equal("Meintenance jobs were updated successfully", boxes[1]);
                // Counts the procedures created during the save from the StandIn log.
                Assert.Equal(10, server.Log.Split('\n').Count(l => l.Contains("created procedure")));
                Assert.Contains("option 'Ole Automation Procedures' = 1", server.Log);
                Assert.False(App.Read(clsGlobal.secDbBackupDynamic).isNew);
                clsJob rebuild = App.Read(clsGlobal.secRebuildIndexes);
                Assert.False(rebuild.isNew);
                Assert.Equal("from@test.org", rebuild.fromEmailOnSuccess);
                // Both the removed shrink job and the never-checked constant backup read back with
                // isNew set.
                Assert.True(App.Read(clsGlobal.secShrinkDB).isNew);
                Assert.True(App.Read(clsGlobal.secDbBackupConstant).isNew);
                clsJob history = App.Read(clsGlobal.secLogHistory);
                // The log-history combos were left untouched, so the defaults 2000000 and 5000 are
                // saved.
                Assert.Equal(new[] { 2000000, 5000 }, new[] { history.maxRowsInHistoryLog, history.MaxRowsToMove });
            }
        }

        /// <summary>
        /// Saving needs success e-mail addresses and an SMTP server when index rebuild is checked;
        /// this helper supplies them and then clicks Execute.
        /// </summary>
        static void SaveRebuildIndexes(Main main)
        {
            App.Set(main, "checkBoxRebuildInx", true);
            App.Set(main, "textBoxFromEmailOnSuccess", "from@test.org");
            App.Set(main, "textBoxToEmailOnSuccess", "to@test.org");
            App.Set(main, "textBoxSMTPsrvrOnErr", "smtp.test");
            App.Click(main, "toolStripButtonExecute");
        }

        [Fact]
        public void TestJob_RunsSavedJobOnTheAgent_RefusedWhenUnsaved()
        {
            using (StandIn server = new StandIn())
            {
                App.Configure(server.Port);
                var boxes = App.InWindow(main =>
                {
                    SaveRebuildIndexes(main);
                    App.Click(main, "buttonTestRebuildIndex");
                    // Dropping the rebuild procedure makes the next Agent run of the already saved
                    // job fail, which the log's "failed" line records.
                    clsSp sp = new clsSp();
                    sp.init(clsGlobal.spType.spRebuildIndexes);
                    sp.dropSp();
                    App.Click(main, "buttonTestRebuildIndex");
                    // Changing the combo marks the screen as unsaved, so the third click is
                    // refused with boxes[4].
                    App.Set(main, "comboBoxRebuildInx", 0);
                    App.Click(main, "buttonTestRebuildIndex");
                });
                // boxes[0] and boxes[1] come from the save, and boxes[2] from the first test
                // click.
                Assert.Equal("Job started: " + clsGlobal.secRebuildIndexes, boxes[2]);
                Assert.StartsWith("You must 'Update SQL maintenance settings' before test!!!", boxes[4]);
                Assert.Contains("Agent: job secRebuildIndexes_TestDB succeeded", server.Log);
                Assert.Contains("Agent: job secRebuildIndexes_TestDB failed", server.Log);
                // The successful run sends its mail into the StandIn outbox.
                Assert.Contains("Subject: DB:TestDB\n\njob secRebuildIndexes_TestDB succeeded", server.Mail);
            }
        }

        [Fact]
        public void TestEmail_ChecksFieldsThenSendsTheJobsArguments()
        {
            using (StandIn server = new StandIn())
            {
                App.Configure(server.Port);
                var boxes = App.InWindow(main =>
                {
                    SaveRebuildIndexes(main);
                    App.Click(main, "buttonTestEmailOnErr");
                    App.Set(main, "textBoxFromEmailOnErr", "err@test.org");
                    App.Set(main, "textBoxToEmailOnErr", "admin@test.org");
                    SaveRebuildIndexes(main);
                    App.Click(main, "buttonTestEmailOnErr");
                    App.Click(main, "buttonTestEmailOnSuccess");
                });
                // The first e-mail test click finds the on-error From and To fields empty.
                Assert.Equal("ERROR - 'On error' Missing values for test (From email or To email or SMTP server)!!!", boxes[2]);
                // boxes[3] and boxes[4] come from the second save, which is needed because editing
                // the fields marked the screen as unsaved.
                Assert.Equal("Test completed!", boxes[5]);
                Assert.Equal("Test completed, check your email!", boxes[6]);
                // The SMTP user is empty because only the server field was filled.
                Assert.Contains("From: err@test.org\nTo: admin@test.org\nSMTP server: smtp.test\nSMTP user: \nSubject: DB:TestDB\n\nEmail test", server.Mail);
                Assert.Contains("From: from@test.org\nTo: to@test.org\nSMTP server: smtp.test", server.Mail);
            }
        }

        [Fact]
        public void LoadEmailInfo_FillsFromIniAndAsksBeforeOverwriting()
        {
            using (StandIn server = new StandIn())
            {
                App.Configure(server.Port);
                string afterFirst = null, afterNo = null;
                var boxes = App.InWindow(main =>
                {
                    // The fields are still empty, so the first load fills them from the ini
                    // without a question; the From address fills both the on-error and the
                    // on-success box.
                    App.Click(main, "buttonLoadEmailInfo");
                    TextBox smtp = App.Get<TextBox>(main, "textBoxSMTPsrvrOnErr");
                    afterFirst = smtp.Text + "|" + App.Get<TextBox>(main, "textBoxSMTPuserOnErr").Text + "|" + App.Get<TextBox>(main, "textBoxSMTPpassOnErr").Text +
                                 "|" + App.Get<TextBox>(main, "textBoxFromEmailOnErr").Text + "|" + App.Get<TextBox>(main, "textBoxFromEmailOnSuccess").Text;
                    smtp.Text = "mine";
                    // With a field now filled, loading asks before overwriting; the answer No
                    // keeps the edited text.
                    App.Click(main, "buttonLoadEmailInfo");
                    afterNo = smtp.Text;
                }, DialogResult.No);
                Assert.Equal("smtp.test|mailUser|mailPass|from@test.org|from@test.org", afterFirst);
                Assert.Equal("Are you sure you want to overwrite all email info?", boxes.Single());
                Assert.Equal("mine", afterNo);
            }
        }

        [Fact]
        public void ClearJobsHistory_PurgesTheHistory()
        {
            using (StandIn server = new StandIn())
            {
                App.Configure(server.Port);
                var boxes = App.InWindow(main =>
                {
                    SaveRebuildIndexes(main);
                    // One test run leaves one history row, which the purge then reports as
                    // deleted.
                    App.Click(main, "buttonTestRebuildIndex");
                    App.Click(main, "toolStripButtonClearJobsHistory");
                });
                Assert.Equal("Jobs history deleted!!!", boxes.Last());
                Assert.Contains("job history purged: 1 rows deleted", server.Log);
            }
        }

        [Fact]
        public void Close_AsksWhenChangesAreUnsaved()
        {
            using (StandIn server = new StandIn())
            {
                App.Configure(server.Port);
                bool stillOpen = false;
                var boxes = App.InWindow(main =>
                {
                    App.Set(main, "checkBoxDbBackup", true);
                    // The check-box change marks the screen as unsaved, so Close asks first; the
                    // answer No keeps the window open until InWindow clears the flag and closes
                    // it.
                    main.Close();
                    stillOpen = !main.IsDisposed && main.Visible;
                }, DialogResult.No);
                Assert.StartsWith("You are about to lose changes, are you sure you want to exit?", boxes.Single());
                Assert.True(stillOpen);
            }
        }

        [Fact]
        public void ErrorLog_WritesFailuresBesideTheExe()
        {
            using (StandIn server = new StandIn())
            {
                App.Configure(server.Port);
                // executeNonQuery returns false when the StandIn rejects the SQL and writes the
                // failure to the daily log.
                Assert.False(clsGlobal.executeNonQuery("SELECT nothing"));
                DateTime now = DateTime.Now;
                // Month and day are not zero-padded, so the 7th of March gives a name ending in
                // "_3_7.txt".
                string log = Path.Combine(clsGlobal.appPath, "Log", $"secSqlMngLog_{now.Year}_{now.Month}_{now.Day}.txt");
                Assert.Contains("ERROR executeNonQuery sql: SELECT nothing -- Incorrect syntax near 'SELECT nothing'.", File.ReadAllText(log));
            }
        }
    }
}

/*
 * Checks the rules behind the agent jobs: connection-string tokens, the SQL 2000 check, schedule
 * codes, time spacing, email arguments, job save and load, and the cases where saving is refused.
 * Most tests start a StandIn server, point the shared clsGlobal settings at its port with
 * App.Configure, and then use the main form or clsJob directly. App.Configure must run before
 * App.InWindow or App.Read, because both rely on the static settings it fills. App.InWindow
 * returns a list of strings, and the assertions read these as the messages the form showed.
 * App.Read reloads a job by name, so save-then-read round trips are possible.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.SqlServer.Management.Smo.Agent;
using Xunit;

namespace secSqlMng.Tests
{
    /// <summary>The rules, branches and error paths that the jobs rest on.</summary>
    public class RuleTests
    {
        /// <summary>
        /// Needs no server, because only the settings are built from port 1433. The server name
        /// includes the port, and the log-history job name ends with the database name.
        /// </summary>
        [Fact]
        public void Settings_TokensAndConnectionStringCleanUp()
        {
            App.Configure(1433);
            Assert.Equal("Data Source=127.0.0.1,1433;Initial Catalog=TestDB;User ID=sa;Password=pw;Connect Timeout=3;pooling=false;", clsGlobal.connectString);
            Assert.Equal("127.0.0.1,1433", clsGlobal.strServerName);
            Assert.Equal("TestDB", clsGlobal.strDBName);
            Assert.Equal(2, clsGlobal.dbTypeID);
            Assert.Equal("secLogHistory_TestDB", clsGlobal.secLogHistory);
            // The key is passed as PASSWORD and still matches Password, and the doubled quotes
            // around x are removed from the value.
            Assert.Equal("x", clsGlobal.getToken("Password=\"\"x\"\";", "PASSWORD"));
            // A token with no closing semicolon is not found, just like a key that is missing, and
            // both return "NE".
            Assert.Equal("NE", clsGlobal.getToken("Data Source=srv", "DATA SOURCE"));
            Assert.Equal("NE", clsGlobal.getToken("a=1;", "B"));
            // Removing a token takes its trailing semicolon with it. Without that semicolon, the
            // string comes back unchanged.
            Assert.Equal("b=2;", clsGlobal.removeToken("A=1;b=2;", "A"));
            Assert.Equal("A=1", clsGlobal.removeToken("A=1", "A"));
        }

        /// <summary>
        /// Only a dotted version whose major part is a number other than 8 counts as newer. A bare
        /// "15" or a non-numeric major part is still treated as SQL 2000.
        /// </summary>
        [Fact]
        public void IsSql2000_ByMajorVersion()
        {
            Assert.True(clsGlobal.getIsSql2000("8.00.2039"));
            Assert.False(clsGlobal.getIsSql2000("15.0.2000.5"));
            Assert.True(clsGlobal.getIsSql2000("15"));
            Assert.True(clsGlobal.getIsSql2000("x.1"));
        }

        /// <summary>
        /// The frequency combos stay at their first selections, so each job keeps its default
        /// period and only the "on" index changes.
        /// </summary>
        [Fact]
        public void EveryAndOn_MapToAgentCodesThroughSaveAndLoad()
        {
            using (StandIn server = new StandIn())
            {
                App.Configure(server.Port);
                App.InWindow(main =>
                {
                    App.Set(main, "checkBoxDbBackup", true);
                    App.Set(main, "comboBoxDBBackupOn", 2);
                    App.Set(main, "checkBoxRebuildInx", true);
                    App.Set(main, "comboBoxRebuildInxOn", 3);
                    App.Set(main, "checkBoxShrinkDB", true);
                    App.Set(main, "comboBoxShrinkDbOn", 14);
                    App.Click(main, "toolStripButtonExecute");
                });
                clsJob daily = App.Read(clsGlobal.secDbBackupDynamic), weekly = App.Read(clsGlobal.secRebuildIndexes), monthly = App.Read(clsGlobal.secShrinkDB);
                // Agent codes are 4 daily, 8 weekly and 16 monthly. Daily index 2 saves interval
                // 3. Weekly index 3 is Wednesday, whose weekday bit is 8. Monthly index 14 saves
                // day 15, so the day is the index plus one.
                Assert.Equal(new[] { 4, 3, 8, 8, 16, 15 }, new[] { daily.frequencyType, daily.frequencyInterval, weekly.frequencyType, weekly.frequencyInterval, monthly.frequencyType, monthly.frequencyInterval });
                App.InWindow(main =>
                {
                    // After the save, a new window reloads the jobs and maps the codes back to the
                    // same combo entries.
                    Assert.Equal("3  every 3'rd", App.Selected(main, "comboBoxDBBackupOn"));
                    Assert.Equal("Wednesday", App.Selected(main, "comboBoxRebuildInxOn"));
                    Assert.Equal("Month", App.Selected(main, "comboBoxShrinkDb"));
                    Assert.Equal("15", App.Selected(main, "comboBoxShrinkDbOn"));
                });
            }
        }

        [Fact]
        public void CheckTimes_ThirtyMinutesApartAcrossMidnight()
        {
            using (StandIn server = new StandIn())
            {
                App.Configure(server.Port);
                bool defaults = false, tooClose = true, acrossMidnight = true, valid = true;
                var boxes = App.InWindow(main =>
                {
                    DateTimePicker backup = App.Get<DateTimePicker>(main, "dateTimePickerDbBackupTime");
                    DateTimePicker history = App.Get<DateTimePicker>(main, "dateTimePickerLogHistoryTime");
                    // The default times pass the check.
                    defaults = (bool)App.Call(main, "checkTimes", backup);
                    App.Set(main, "dateTimePickerLogHistoryTime", new TimeSpan(0, 29, 0));
                    tooClose = (bool)App.Call(main, "checkTimes", history);
                    // 23:50 and 00:10 are only 20 minutes apart once the clock wraps, so the check
                    // fails even though 00:10 is numerically far from 23:50.
                    App.Set(main, "dateTimePickerDbBackupTime", new TimeSpan(23, 50, 0));
                    App.Set(main, "dateTimePickerLogHistoryTime", new TimeSpan(0, 10, 0));
                    acrossMidnight = (bool)App.Call(main, "checkTimes", history);
                    // validTimes fails for the same pair. The first text collected is the times
                    // error.
                    valid = (bool)App.Call(main, "validTimes");
                });
                Assert.True(defaults);
                Assert.False(tooClose);
                Assert.False(acrossMidnight);
                Assert.False(valid);
                Assert.StartsWith("ERROR jobs times:", boxes[0]);
            }
        }

        /// <summary>
        /// Each argument is single-quoted, and any apostrophe inside it is doubled.
        /// </summary>
        [Fact]
        public void EmailArguments_QuotesDoubled_EmptyWhenAFieldIsMissing()
        {
            using (StandIn server = new StandIn())
            {
                App.Configure(server.Port);
                string onError = null, missing = null, onSuccess = null;
                App.InWindow(main =>
                {
                    App.Set(main, "textBoxFromEmailOnErr", "o'neil@test.org");
                    App.Set(main, "textBoxToEmailOnErr", "to@test.org");
                    App.Set(main, "textBoxSMTPsrvrOnErr", "smtp.test");
                    App.Set(main, "textBoxFromEmailOnSuccess", "ok@test.org");
                    App.Set(main, "textBoxToEmailOnSuccess", "ops@test.org");
                    onError = (string)App.Call(main, "getEmailOnErrorString", "TestDB", "it's down");
                    onSuccess = (string)App.Call(main, "getEmailOnSuccessString", "TestDB", "fine");
                    App.Set(main, "textBoxToEmailOnErr", "");
                    missing = (string)App.Call(main, "getEmailOnErrorString", "TestDB", "body");
                });
                // The two empty fields sit where the SMTP user and password go, following the
                // order used in the next test. The success string reuses the on-error SMTP server
                // because no separate one was filled in.
                Assert.Equal("'o''neil@test.org','to@test.org','smtp.test','','','DB:TestDB','it''s down'", onError);
                Assert.Equal("'ok@test.org','ops@test.org','smtp.test','','','DB:TestDB','fine'", onSuccess);
                // When a required field such as To is blank, the whole argument string is empty.
                Assert.Equal("", missing);
            }
        }

        /// <summary>
        /// Three jobs are created from fresh clsJob objects, and then each is read back from its
        /// step command.
        /// </summary>
        [Fact]
        public void JobInit_ReadsBackupHistoryAndEmailParametersFromTheSteps()
        {
            using (StandIn server = new StandIn())
            {
                App.Configure(server.Port);
                clsJob job = new clsJob();
                job.init(clsGlobal.secDbBackupDynamic, App.Connect(), true);
                // A comma inside the path, and the one inside the password below, must not split
                // the value when the step is read back. The trailing backslash is dropped when the
                // path is read back.
                job.backupDir = @"C:\Bak,1\";
                job.keepLastBackups = 7;
                job.onErrEmail = "'a@x.org','b@x.org','smtp1','u1','p,1','DB:TestDB','failed'";
                job.creatJob();
                job = new clsJob();
                job.init(clsGlobal.secDbBackupConstant, App.Connect(), true);
                job.delBackup = false;
                job.creatJob();
                job = new clsJob();
                job.init(clsGlobal.secLogHistory, App.Connect(), true);
                job.keepLastDays = 30;
                job.maxRowsInHistoryLog = 3000000;
                job.MaxRowsToMove = 50000;
                job.creatJob();
                // A job that exists already is not created twice, and the caller learns it.
                Assert.ThrowsAny<Exception>(() => job.creatJob());

                clsJob shortTerm = App.Read(clsGlobal.secDbBackupDynamic);
                Assert.Equal(@"C:\Bak,1", shortTerm.backupDir);
                Assert.Equal(7, shortTerm.keepLastBackups);
                Assert.True(shortTerm.delBackup);
                Assert.Equal(new[] { "a@x.org", "b@x.org", "smtp1", "u1", "p,1" },
                    new[] { shortTerm.fromEmailOnFail, shortTerm.toEmailOnFail, shortTerm.SMTPserverOnFail, shortTerm.SMTPuserOnFail, shortTerm.SMTPpassOnFail });
                // With no success email set, the on-success fields load as empty strings.
                Assert.Equal("", shortTerm.fromEmailOnSuccess);
                Assert.False(App.Read(clsGlobal.secDbBackupConstant).delBackup);
                clsJob history = App.Read(clsGlobal.secLogHistory);
                Assert.Equal(new[] { 3000000, 30, 50000 }, new[] { history.maxRowsInHistoryLog, history.keepLastDays, history.MaxRowsToMove });
                // Saving a loaded job again keeps its limits.
                history.deleteJob();
                history.creatJob();
                history = App.Read(clsGlobal.secLogHistory);
                Assert.Equal(new[] { 3000000, 30, 50000 }, new[] { history.maxRowsInHistoryLog, history.keepLastDays, history.MaxRowsToMove });
            }
        }

        [Fact]
        public void JobInit_MissingJobOrSchedule_IsNewWithDefaults()
        {
            // The backup directory that a missing job gets comes from the server's default.
            using (StandIn server = new StandIn("--backup-dir", "/data/bak"))
            {
                App.Configure(server.Port);
                clsJob missing = App.Read(clsGlobal.secDbBackupConstant);
                Assert.True(missing.isNew);
                // A job that is not on the server becomes new with defaults: monthly on day 1,
                // keeping 24 backups, starting at 01:00.
                Assert.Equal(new[] { 16, 1, 24 }, new[] { missing.frequencyType, missing.frequencyInterval, missing.keepLastBackups });
                Assert.Equal(new TimeSpan(1, 0, 0), missing.jobStartTime);
                Assert.Equal("/data/bak", missing.backupDir);

                // The job is built directly through SMO with one step but no schedule.
                Job noSchedule = new Job(App.Connect().JobServer, clsGlobal.secDbBackupDynamic) { Description = "d", Category = "c", OwnerLoginName = "sa" };
                noSchedule.Create();
                new JobStep(noSchedule, "Step 1") { DatabaseName = "TestDB", Command = "EXEC spBackup '/x', 9,1,1", OnSuccessAction = StepCompletionAction.QuitWithSuccess }.Create();
                clsJob unscheduled = App.Read(clsGlobal.secDbBackupDynamic);
                Assert.True(unscheduled.isNew);
                // The step's parameters are ignored. The keep count of 5 and the server default
                // directory show that a job without a schedule is treated as new.
                Assert.Equal(5, unscheduled.keepLastBackups);
                Assert.Equal("/data/bak", unscheduled.backupDir);
            }
        }

        /// <summary>
        /// Configures the ini database type, ticks the backup job, applies the extra edit, clicks
        /// Execute, and returns the texts collected from the window.
        /// </summary>
        static System.Collections.Generic.List<string> TrySave(StandIn server, string dbType, Action<Main> edit)
        {
            App.Configure(server.Port, dbType);
            return App.InWindow(main =>
            {
                App.Set(main, "checkBoxDbBackup", true);
                edit(main);
                App.Click(main, "toolStripButtonExecute");
            });
        }

        [Fact]
        public void Save_Refused_AgentStopped_Sql2000_MdbIni_EmailRule()
        {
            using (StandIn server = new StandIn("--agent-stopped"))
            {
                // With the agent stopped, only that error is shown. The log check that follows
                // shows that no procedure was installed.
                Assert.StartsWith("ERROR - SQL server agent service is NOT running!!!", TrySave(server, "2", m => { }).Single());
                Assert.DoesNotContain("created procedure", server.Log);
            }
            using (StandIn server = new StandIn("--version", "8.00.2039"))
            {
                // The refusal is the second text, after the first message of the attempt.
                Assert.Equal("SQL 2000 is not supported!!! ", TrySave(server, "2", m => { })[1]);
                Assert.DoesNotContain("created procedure", server.Log);
            }
            using (StandIn server = new StandIn())
            {
                // Type "1" selects the MDB setting, and saving stops before any procedure is
                // created.
                Assert.Equal("The ini file is set to MDB database!!! ", TrySave(server, "1", m => { })[1]);
                Assert.Equal("ERROR - 'On error' If you have email TO, you must have email FROM !!!",
                    TrySave(server, "2", m => App.Set(m, "textBoxToEmailOnErr", "to@test.org")).Single());
                Assert.DoesNotContain("created procedure", server.Log);
            }
        }
    }
}

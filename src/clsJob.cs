/*
 * Reads, defaults, builds and drops one SQL Server Agent maintenance job through SMO. init must
 * come first: it binds a job name, which is compared against the per-database names set by
 * clsGlobal.reloadParams, and a connected server. It then either parses the existing schedule and
 * step commands back into the public fields or fills them with fixed defaults for that job. After
 * the caller edits the fields, creatJob turns them into a stored procedure call and createSqlJob
 * builds a three-step job with its schedule. createSqlJob always creates a new job, so one of the
 * same name has to be removed with deleteJob first, and the argument formats written in creatJob
 * and createSqlJob are the ones init parses, so both sides must change together.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo.Agent;


namespace secSqlMng
{
    class clsJob
    {
        //instance data:
        //----------------------------
        private Microsoft.SqlServer.Management.Smo.Server srvMgmtServer = null;
        /// <summary>
        /// init sets this. The schedule name is "Sched_" plus it, the same name createSqlJob gives
        /// the schedule.
        /// </summary>
        private string jobName = String.Empty;
        private string schedName = String.Empty;
        
        /// <summary>
        /// SMO FrequencyTypes value held as an int. It is 0 until init reads a schedule or sets a
        /// default, and creatJob casts it back.
        /// </summary>
        public int frequencyType = 0;
        public int frequencyInterval = 1;
        public TimeSpan jobStartTime = new TimeSpan(0, 0, 0);
        /// <summary>
        /// Second spBackup argument, written by creatJob and read back by init.
        /// </summary>
        public int keepLastBackups = 5;
        /// <summary>
        /// Raw argument text placed after "EXEC spSecSqlNotify " in the failure step, or a no-op
        /// step when empty. init does not fill this field or onSuccessEmail; it only fills the
        /// split fields below.
        /// </summary>
        public string onErrEmail = String.Empty;
        public string onSuccessEmail = String.Empty;

        /// <summary>
        /// First spBackup argument. creatJob drops one trailing backslash and doubles single quotes
        /// before writing it.
        /// </summary>
        public String backupDir = String.Empty;
        /// <summary>
        /// Written only by the long-term backup, as 1 or 0. Any read-back value other than 1 is
        /// false.
        /// </summary>
        public Boolean delBackup = true;

        /// <summary>
        /// Filled by init from the failure step's arguments in the order from, to, server, user,
        /// password; creatJob does not read them. The OnSuccess group below works the same way for
        /// the success step.
        /// </summary>
        public string SMTPserverOnFail = String.Empty;
        public string SMTPuserOnFail = String.Empty;
        public string SMTPpassOnFail = String.Empty;
        public string toEmailOnFail = String.Empty;
        public string fromEmailOnFail = String.Empty;

        public string SMTPserverOnSuccess = String.Empty;
        public string SMTPuserOnSuccess = String.Empty;
        public string SMTPpassOnSuccess = String.Empty;
        public string toEmailOnSuccess = String.Empty;
        public string fromEmailOnSuccess = String.Empty;

        /// <summary>
        /// Written as the second, third and fourth spMoveLogToHistory arguments, in field order.
        /// </summary>
        public int keepLastDays = 365;
        public int maxRowsInHistoryLog = 2000000;
        public int MaxRowsToMove = 5000; 
        /// <summary>
        /// True when defaults were asked for or no schedule was found. It selects the defaults at
        /// the end of init.
        /// </summary>
        public bool isNew = false;

        // A comma followed by an even number of quotes lies outside the quoted literals ('' inside
        // a literal counts twice), so the argument lists of the steps split there.
        private const string sqlArgSeparator = ",(?=(?:[^']*'[^']*')*[^']*$)";

        /// <summary>
        /// With oRestoreDefault false, the schedule and steps are read back; with true, nothing is
        /// read and the per-job defaults at the end apply. Fields that no found step or default
        /// covers keep their initializers.
        /// </summary>
        public void init(String oJobName, Microsoft.SqlServer.Management.Smo.Server oSrvMgmtServer, bool oRestoreDefault)
        {
            jobName = oJobName;
            schedName = "Sched_" + jobName;
            srvMgmtServer = oSrvMgmtServer;
            isNew = oRestoreDefault;

            if (!oRestoreDefault)
            {
                Microsoft.SqlServer.Management.Smo.Agent.JobScheduleCollection schedules = srvMgmtServer.JobServer.SharedSchedules;
                Microsoft.SqlServer.Management.Smo.Agent.JobSchedule schedule = schedules[schedName];
                if (schedule != null)
                {
                    frequencyType = (int)(schedule.FrequencyTypes);
                    frequencyInterval = schedule.FrequencyInterval;
                    jobStartTime = schedule.ActiveStartTimeOfDay;
                }
                else
                {
                    // A job whose schedule is missing still has its steps parsed below. The
                    // defaults at the end then overwrite frequency, start time and, for backups,
                    // folder and count.
                    isNew = true;
                }

                Microsoft.SqlServer.Management.Smo.Agent.JobCollection jobColl = srvMgmtServer.JobServer.Jobs;
                Microsoft.SqlServer.Management.Smo.Agent.Job job1 = jobColl[jobName];
                if (job1 != null)
                {
                    #region extDB backup

                    Microsoft.SqlServer.Management.Smo.Agent.JobStepCollection coll = job1.JobSteps;
                    if ((jobName == clsGlobal.secDbBackupDynamic) || (jobName == clsGlobal.secDbBackupConstant))
                    {
                        Microsoft.SqlServer.Management.Smo.Agent.JobStep step1 = coll["Step 1"];
                        if (step1 != null)
                        {
                            // The step command has the form "EXEC spBackup 'dir', keep, delete,
                            // flag", so stripping the prefix and splitting on the commas outside
                            // quotes yields the folder, the count to keep and the delete flag in
                            // that order; a comma inside the folder path stays in the folder.
                            string strBackupDbParams = step1.Command.Replace("EXEC ", "").Replace("spBackup", "").Trim();
                            // Example: "EXEC spBackup 'C:\Backups', 5,1,1" leaves "'C:\Backups',
                            // 5,1,1", which splits into "'C:\Backups'", " 5", "1" and "1".
                            // Convert.ToInt32 accepts the leading space, and the fourth value is
                            // not read back.
                            string[] Params = System.Text.RegularExpressions.Regex.Split(strBackupDbParams, sqlArgSeparator);
                            if (Params.Length > 0)
                            {
                                backupDir = Params[0].Replace("'", "");
                            }
                            if (Params.Length > 1)
                            {
                                keepLastBackups = Convert.ToInt32(Params[1]);
                            }
                            if (Params.Length > 2)
                            {
                                delBackup = Convert.ToInt32(Params[2]) == 1 ? true : false;
                            }
                        }
                    }
                    #endregion
                    #region spMoveLogToHistory
                    if (jobName == clsGlobal.secLogHistory)
                    {
                        Microsoft.SqlServer.Management.Smo.Agent.JobStep step1 = coll["Step 1"];
                        if (step1 != null)
                        {
                            // Parameter 0 is the database name, so reading starts at index 1. The
                            // numbers read back are row counts, as creatJob writes them.
                            string strSpMoveLogToHistoryParams = step1.Command.Replace("EXEC ", "").Replace("spMoveLogToHistory", "").Trim();
                            // Example: "'Sales', 2000000,365,5000,'path'" gives five parts. The
                            // fifth, the master database path, is not read back because creatJob
                            // takes it from the server.
                            string[] Params = System.Text.RegularExpressions.Regex.Split(strSpMoveLogToHistoryParams, sqlArgSeparator);
                            if (Params.Length > 1)
                            {
                                maxRowsInHistoryLog = Convert.ToInt32(Params[1]);
                            }
                            if (Params.Length > 2)
                            {
                                keepLastDays = Convert.ToInt32(Params[2]);
                            }
                            if (Params.Length > 3)
                            {
                                MaxRowsToMove = Convert.ToInt32(Params[3]);
                            }

                        }
                    }
                    #endregion

                    #region sendEmail
                    // A step holding "select 1" splits into one part, so the Length > 1 test skips
                    // it and the email fields keep their values.
                    Microsoft.SqlServer.Management.Smo.Agent.JobStep stepOnFail = coll["Step 2 on fail"];
                    if (stepOnFail != null)
                    {
                        string strSendEmailParams = stepOnFail.Command.Replace("EXEC ", "").Replace("spSecSqlNotify", "").Trim();
                        string[] Params = System.Text.RegularExpressions.Regex.Split(strSendEmailParams, sqlArgSeparator);
                        if (Params.Length > 1)
                        {
                            if (Params.Length > 0)
                            {
                                fromEmailOnFail = Params[0].Replace("'", "");
                            }
                            if (Params.Length > 1)
                            {
                                toEmailOnFail = Params[1].Replace("'", "");
                            }
                            if (Params.Length > 2)
                            {
                                SMTPserverOnFail = Params[2].Replace("'", "");
                            }
                            if (Params.Length > 3)
                            {
                                SMTPuserOnFail = Params[3].Replace("'", "");
                            }
                            if (Params.Length > 4)
                            {
                                SMTPpassOnFail = Params[4].Replace("'", "");
                            }
                        }
                    }

                    // Same parsing for the success step, into the OnSuccess fields.
                    Microsoft.SqlServer.Management.Smo.Agent.JobStep stepOnSuccess = coll["Step 3 on success"];
                    if (stepOnSuccess != null)
                    {
                        string strSendEmailParams = stepOnSuccess.Command.Replace("EXEC ", "").Replace("spSecSqlNotify", "").Trim();
                        string[] Params = System.Text.RegularExpressions.Regex.Split(strSendEmailParams, sqlArgSeparator);
                        if (Params.Length > 1)
                        {
                            if (Params.Length > 0)
                            {
                                fromEmailOnSuccess = Params[0].Replace("'", "");
                            }
                            if (Params.Length > 1)
                            {
                                toEmailOnSuccess = Params[1].Replace("'", "");
                            }
                            if (Params.Length > 2)
                            {
                                SMTPserverOnSuccess = Params[2].Replace("'", "");
                            }
                            if (Params.Length > 3)
                            {
                                SMTPuserOnSuccess = Params[3].Replace("'", "");
                            }
                            if (Params.Length > 4)
                            {
                                SMTPpassOnSuccess = Params[4].Replace("'", "");
                            }
                        }
                    }
                    #endregion
                }
            }

            // Defaults for a new job use start times from 00:00 for the short-term backup to 04:00
            // for the history move, with interval 1 for every type. Both backups start in the
            // server's default backup folder, with keepLastBackups 5 for short term and 24 for
            // long term.
            if (isNew)
            {
                if (jobName == clsGlobal.secDbBackupDynamic)
                {
                    frequencyType = (int)FrequencyTypes.Daily;
                    frequencyInterval = 1; //daily
                    jobStartTime = new TimeSpan(0, 0, 0);
                    keepLastBackups = 5;
                    backupDir = oSrvMgmtServer.BackupDirectory;
                }
                if (jobName == clsGlobal.secDbBackupConstant)
                {
                    frequencyType = (int)FrequencyTypes.Monthly;
                    frequencyInterval = 1; //Monthly
                    jobStartTime = new TimeSpan(1, 0, 0);
                    keepLastBackups = 24;
                    delBackup = true;
                    backupDir = oSrvMgmtServer.BackupDirectory;
                }
                if (jobName == clsGlobal.secRebuildIndexes)
                {
                    frequencyType = (int)FrequencyTypes.Weekly;
                    frequencyInterval = 1; //Weekly
                    jobStartTime = new TimeSpan(2, 0, 0);
                }
                if (jobName == clsGlobal.secUpdateStat)
                {
                    frequencyType = (int)FrequencyTypes.Daily;
                    frequencyInterval = 1; //Daily
                    jobStartTime = new TimeSpan(2, 30, 0);
                }
                if (jobName == clsGlobal.secShrinkDB)
                {
                    frequencyType = (int)FrequencyTypes.Monthly;
                    frequencyInterval = 1; // Monthly
                    jobStartTime = new TimeSpan(3, 30, 0);
                }
                if (jobName == clsGlobal.secCheckIntegrity)
                {
                    frequencyType = (int)FrequencyTypes.Weekly;
                    frequencyInterval = 1; //Weekly
                    jobStartTime = new TimeSpan(3, 0, 0);
                }
                if (jobName == clsGlobal.secLogHistory)
                {
                    frequencyType = (int)FrequencyTypes.Weekly;
                    frequencyInterval = 1; //Weekly
                    jobStartTime = new TimeSpan(4, 0, 0);
                }
            }
        }

        /// <summary>
        /// Builds the procedure call for this job name and passes it, with the schedule fields and
        /// notification text, to createSqlJob. The backup and history tests are separate if
        /// statements outside the else-if chain, but the names have distinct prefixes, so at most
        /// one branch runs; an unknown name creates nothing.
        /// </summary>
        public void creatJob()
        {

            if (jobName == clsGlobal.secDbBackupDynamic)
            {
                if (backupDir.Length > 0)
                {
                    // One trailing backslash is dropped, so "C:\Backups\" is written as
                    // 'C:\Backups'.
                    if (backupDir.Substring(backupDir.Length - 1, 1) == "\\")
                    {
                        backupDir = backupDir.Substring(0, backupDir.Length - 1);
                    }
                }
                // The short-term backup always passes 1 as the delete flag and 1 as the last
                // argument, so delBackup has no effect here. With keepLastBackups 5 the step runs
                // "EXEC spBackup 'C:\Backups', 5,1,1".
                createSqlJob(srvMgmtServer, jobName, "db backup short term", "spBackup '" + backupDir.Trim().Replace("'", "''") + "', " + keepLastBackups.ToString() + ",1,1", onErrEmail, onSuccessEmail, (FrequencyTypes)frequencyType, jobStartTime, frequencyInterval);
            }
            if (jobName == clsGlobal.secDbBackupConstant)
            {
                if (backupDir.Length > 0)
                {
                    if (backupDir.Substring(backupDir.Length - 1, 1) == "\\")
                    {
                        backupDir = backupDir.Substring(0, backupDir.Length - 1);
                    }
                }
                int deleteBackupFile = delBackup == true ? 1 : 0;
                // The long-term backup passes delBackup as 1 or 0, and 0 as its last argument.
                createSqlJob(srvMgmtServer, jobName, "db backup long term", "spBackup '" + backupDir.Trim().Replace("'", "''") + "', " + keepLastBackups.ToString() + "," + deleteBackupFile.ToString() + ",0", onErrEmail, onSuccessEmail, (FrequencyTypes)frequencyType, jobStartTime, frequencyInterval);
            }
            else if (jobName == clsGlobal.secRebuildIndexes)
            {
                createSqlJob(srvMgmtServer, jobName, "rebuild Indexes", "spRebuildIndexes", onErrEmail, onSuccessEmail, (FrequencyTypes)frequencyType, jobStartTime, frequencyInterval);
            }
            else if (jobName == clsGlobal.secUpdateStat)
            {
                createSqlJob(srvMgmtServer, jobName, "update Statistics", "spUpdateStatistics", onErrEmail, onSuccessEmail, (FrequencyTypes)frequencyType, jobStartTime, frequencyInterval);
            }
            else if (jobName == clsGlobal.secShrinkDB)
            {
                createSqlJob(srvMgmtServer, jobName, "shrink DB", "spShrinkDB", onErrEmail, onSuccessEmail, (FrequencyTypes)frequencyType, jobStartTime, frequencyInterval);
            }
            else if (jobName == clsGlobal.secCheckIntegrity)
            {
                createSqlJob(srvMgmtServer, jobName, "check Integrity", "spCheckIntegrity", onErrEmail, onSuccessEmail, (FrequencyTypes)frequencyType, jobStartTime, frequencyInterval);
            }
            if (jobName == clsGlobal.secLogHistory)
            {
                // The history row limit and the move batch are row counts, as init reads them
                // back, so the defaults 2000000 and 5000 are written as they are.
                createSqlJob(srvMgmtServer, jobName, "Move to history log", "spMoveLogToHistory '" + clsGlobal.strDBName + "', " + maxRowsInHistoryLog.ToString() + "," + keepLastDays.ToString() + "," + MaxRowsToMove.ToString() + ",'" + srvMgmtServer.MasterDBPath + "'", onErrEmail, onSuccessEmail, (FrequencyTypes)frequencyType, jobStartTime, frequencyInterval);
            }
        }

        /// <summary>
        /// Drops every Agent job whose name matches jobName regardless of case. A failure is logged
        /// and thrown on to the caller.
        /// </summary>
        public void deleteJob()
        {
            try
            {
                DataTable dt = srvMgmtServer.JobServer.EnumJobs();
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr["Name"].ToString().ToUpper() == jobName.ToUpper())
                    {
                        // The job is fetched by the name as stored on the server, so a name
                        // differing from jobName only in case is still found.
                        Microsoft.SqlServer.Management.Smo.Agent.Job job1 = srvMgmtServer.JobServer.Jobs[dr["Name"].ToString()];
                        job1.Drop();
                    }
                }
            }
            catch (Exception ex)
            {
                clsGlobal.logErr("ERROR deleteJob", ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Creates the job, a work step, a failure step, a success step and a schedule, in that
        /// order. If any call throws, the error is logged and thrown on to the caller; what was
        /// created before it stays on the server until the next save deletes the job.
        /// </summary>
        private void createSqlJob(Microsoft.SqlServer.Management.Smo.Server srvMgmtServer, string oJobName, string oJobDesc, string oSp, string oEmailOnErr, string oEmailOnSuccess, Microsoft.SqlServer.Management.Smo.Agent.FrequencyTypes oFrequencyType, TimeSpan oJobStartTime, int oFreqInterval)
        {
            try
            {
                //1. create job.
                Microsoft.SqlServer.Management.Smo.Agent.Job job1 = new Microsoft.SqlServer.Management.Smo.Agent.Job(srvMgmtServer.JobServer, oJobName);
                job1.Description = oJobDesc;
                job1.Category = "[Uncategorized (Local)]";
                job1.OwnerLoginName = "sa";
                // Create saves the job first, so the steps and schedule below are created under a
                // job that already exists.
                job1.Create();

                //2. job step 1
                Microsoft.SqlServer.Management.Smo.Agent.JobStep step1 = new Microsoft.SqlServer.Management.Smo.Agent.JobStep(job1, "Step 1");
                step1.DatabaseName = clsGlobal.strDBName;
                step1.Command = "EXEC " + oSp;
                step1.OnSuccessAction = Microsoft.SqlServer.Management.Smo.Agent.StepCompletionAction.GoToStep;
                // Success jumps over the failure step to the success step. 3 is the ID that step
                // gets as the third created below, so the creation order must stay; failure falls
                // through to step 2.
                step1.OnSuccessStep = 3; // only in case of step1.OnSuccessAction.GoToStep;
                step1.OnFailAction = Microsoft.SqlServer.Management.Smo.Agent.StepCompletionAction.GoToNextStep;
                step1.Create();
                // Assigns the job to this server so Agent runs it there and sets step 1 as the
                // start step; Alter saves both.
                job1.ApplyToTargetServer(srvMgmtServer.Name);
                job1.StartStepID = step1.ID;
                job1.Alter();

                //3. job step 2 on fail
                Microsoft.SqlServer.Management.Smo.Agent.JobStep stepOnFail = new Microsoft.SqlServer.Management.Smo.Agent.JobStep(job1, "Step 2 on fail");
                stepOnFail.DatabaseName = clsGlobal.strDBName;
                if (oEmailOnErr.Length > 0)
                {
                    // The arguments are inserted as written, so onErrEmail must already be valid
                    // T-SQL argument text. init splits it back as from, to, server, user,
                    // password.
                    stepOnFail.Command = "EXEC spSecSqlNotify " + oEmailOnErr;
                }
                else
                {
                    // With no address the step still exists as a no-op, so step IDs and the jump
                    // to step 3 stay the same.
                    stepOnFail.Command = "select 1";
                }
                // The failure step quits with failure whatever its own result, so the job history
                // records the failure of step 1.
                stepOnFail.OnSuccessAction = Microsoft.SqlServer.Management.Smo.Agent.StepCompletionAction.QuitWithFailure;
                stepOnFail.OnFailAction = Microsoft.SqlServer.Management.Smo.Agent.StepCompletionAction.QuitWithFailure;
                stepOnFail.Create();

                //4. job step 3 on success
                Microsoft.SqlServer.Management.Smo.Agent.JobStep stepOnSuccess = new Microsoft.SqlServer.Management.Smo.Agent.JobStep(job1, "Step 3 on success");
                stepOnSuccess.DatabaseName = clsGlobal.strDBName;
                if (oEmailOnSuccess.Length > 0)
                {
                    stepOnSuccess.Command = "EXEC spSecSqlNotify " + oEmailOnSuccess;
                }
                else
                {
                    stepOnSuccess.Command = "select 1";
                }
                // The success step quits with success even if the notification fails, so a mail
                // error does not mark the job run as failed.
                stepOnSuccess.OnSuccessAction = Microsoft.SqlServer.Management.Smo.Agent.StepCompletionAction.QuitWithSuccess;
                stepOnSuccess.OnFailAction = Microsoft.SqlServer.Management.Smo.Agent.StepCompletionAction.QuitWithSuccess;
                stepOnSuccess.Create();

                //5. create schedule.
                Microsoft.SqlServer.Management.Smo.Agent.JobSchedule schedule = new Microsoft.SqlServer.Management.Smo.Agent.JobSchedule(job1, "Sched_" + oJobName);
                schedule.FrequencyTypes = oFrequencyType;
                // Recurrence factor 1 means every week or month. With sub-day type Once, the job
                // runs a single time on each scheduled day, at the start time.
                schedule.FrequencyRecurrenceFactor = 1;
                schedule.FrequencySubDayTypes = Microsoft.SqlServer.Management.Smo.Agent.FrequencySubDayTypes.Once;
                schedule.ActiveStartTimeOfDay = oJobStartTime;
                schedule.ActiveEndTimeOfDay = new TimeSpan(23, 59, 59);
                // Agent reads this by type: every N days for Daily, a day-of-week bit mask with 1
                // for Sunday for Weekly, and the day of the month for Monthly. The defaults of 1
                // thus run weekly jobs on Sundays and monthly jobs on the 1st.
                schedule.FrequencyInterval = oFreqInterval;
                // The schedule is active from the day it is saved.
                schedule.ActiveStartDate = DateTime.Today;
                schedule.Create();
            }
            catch (Exception ex)
            {
                clsGlobal.logErr("ERROR createSqlJob", ex.Message);
                throw;
            }
        }

    }
}

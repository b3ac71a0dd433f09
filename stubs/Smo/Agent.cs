// Stand-in for SMO's SQL Server Agent classes (Microsoft.SqlServer.Management.Smo.Agent), with
// only the members that secSqlMng calls. Jobs, steps and schedules live on the server: each
// member reads or writes them through the msdb procedures, with values as parameters.
using System;
using System.Data;

namespace Microsoft.SqlServer.Management.Smo.Agent
{
    /// <summary>
    /// SMO's FrequencyTypes also has Unknown, OneTime, MonthlyRelative, AutoStart and OnIdle; this
    /// stub defines only these three, with SMO's values.
    /// </summary>
    public enum FrequencyTypes { Daily = 4, Weekly = 8, Monthly = 16 }
    public enum FrequencySubDayTypes { Once = 1 }
    public enum StepCompletionAction { QuitWithSuccess = 1, QuitWithFailure = 2, GoToNextStep = 3, GoToStep = 4 }
    /// <summary>
    /// SMO's JobExecutionStatus also has other states, such as waiting for a worker thread, between
    /// retries and suspended; here a job reads back only as Executing or Idle.
    /// </summary>
    public enum JobExecutionStatus { Executing = 1, Idle = 4 }

    public class JobServer
    {
        internal readonly Server Server;
        internal JobServer(Server server) { Server = server; }

        public string Name { get { return Server.Property("ServerName"); } }
        /// <summary>
        /// Each read builds a new collection whose indexer queries the server again, whereas SMO
        /// fills its collections once and keeps them until they are refreshed.
        /// </summary>
        public JobCollection Jobs { get { return new JobCollection(this); } }
        public JobScheduleCollection SharedSchedules { get { return new JobScheduleCollection(Server); } }

        /// <summary>The row whose name column matches, compared case-insensitively as the server does; else null.</summary>
        internal static DataRow Find(DataTable table, string column, string name)
        {
            foreach (DataRow row in table.Rows)
            {
                if (string.Equals((string)row[column], name, StringComparison.OrdinalIgnoreCase)) return row;
            }
            return null;
        }

        public DataTable EnumJobs()
        {
            DataTable jobs = new DataTable();
            jobs.Columns.Add("Name", typeof(string));
            foreach (DataRow row in Server.Msdb("sp_help_job").Rows)
            {
                jobs.Rows.Add(row["name"]);
            }
            return jobs;
        }
    }

    public class JobCollection
    {
        private readonly JobServer parent;
        internal JobCollection(JobServer parent) { this.parent = parent; }

        public Job this[string name]
        {
            get
            {
                DataRow row = JobServer.Find(parent.Server.Msdb("sp_help_job"), "name", name);
                if (row == null) return null;
                Job job = new Job(parent, (string)row["name"]);
                job.Read(row);
                return job;
            }
        }
    }

    public class Job
    {
        private readonly JobServer parent;

        public Job(JobServer jobServer, string name)
        {
            parent = jobServer;
            Name = name;
        }

        public string Name { get; private set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public string OwnerLoginName { get; set; }
        public int StartStepID { get; set; }
        public JobExecutionStatus CurrentRunStatus { get; private set; }
        public JobStepCollection JobSteps { get { return new JobStepCollection(this); } }

        internal DataTable Msdb(string procedure, params object[] nameValuePairs)
        {
            object[] args = new object[nameValuePairs.Length + 2];
            args[0] = "@job_name";
            args[1] = Name;
            nameValuePairs.CopyTo(args, 2);
            return parent.Server.Msdb(procedure, args);
        }

        internal void Read(DataRow row)
        {
            Description = (string)row["description"];
            Category = (string)row["category"];
            OwnerLoginName = (string)row["owner"];
            StartStepID = Convert.ToInt32(row["start_step_id"]);
            CurrentRunStatus = (JobExecutionStatus)Convert.ToInt32(row["current_execution_status"]);
        }

        public void Create()
        {
            Msdb("sp_add_job", "@description", Description, "@category_name", Category, "@owner_login_name", OwnerLoginName);
        }

        public void ApplyToTargetServer(string serverName) { Msdb("sp_add_jobserver", "@server_name", serverName); }
        /// <summary>
        /// Alter sends only StartStepID in this stub, so a changed Description, Category or owner
        /// is not saved; SMO's Alter sends every property changed since the job was read.
        /// </summary>
        public void Alter() { Msdb("sp_update_job", "@start_step_id", StartStepID); }
        public void Drop() { Msdb("sp_delete_job"); }
        public void Refresh() { Read(Msdb("sp_help_job").Rows[0]); }
        public void Start(string jobStepName) { Msdb("sp_start_job", "@step_name", jobStepName); }
    }

    public class JobStepCollection
    {
        private readonly Job parent;
        internal JobStepCollection(Job parent) { this.parent = parent; }

        public JobStep this[string name]
        {
            get
            {
                DataRow row = JobServer.Find(parent.Msdb("sp_help_jobstep"), "step_name", name);
                if (row == null) return null;
                return new JobStep(parent, (string)row["step_name"])
                {
                    ID = Convert.ToInt32(row["step_id"]),
                    DatabaseName = (string)row["database_name"],
                    Command = (string)row["command"],
                    OnSuccessAction = (StepCompletionAction)Convert.ToInt32(row["on_success_action"]),
                    OnSuccessStep = Convert.ToInt32(row["on_success_step_id"]),
                    OnFailAction = (StepCompletionAction)Convert.ToInt32(row["on_fail_action"])
                };
            }
        }
    }

    public class JobStep
    {
        private readonly Job parent;

        public JobStep(Job job, string name)
        {
            parent = job;
            Name = name;
        }

        public string Name { get; private set; }
        public int ID { get; internal set; }
        public string DatabaseName { get; set; }
        public string Command { get; set; }
        public StepCompletionAction OnSuccessAction { get; set; }
        public int OnSuccessStep { get; set; }
        public StepCompletionAction OnFailAction { get; set; }

        public void Create()
        {
            DataTable t = parent.Msdb("sp_add_jobstep", "@step_name", Name, "@database_name", DatabaseName, "@command", Command,
                "@on_success_action", (int)OnSuccessAction, "@on_success_step_id", OnSuccessStep, "@on_fail_action", (int)OnFailAction);
            ID = Convert.ToInt32(t.Rows[0]["step_id"]);
        }
    }

    public class JobScheduleCollection
    {
        private readonly Server server;
        internal JobScheduleCollection(Server server) { this.server = server; }

        public JobSchedule this[string name]
        {
            get
            {
                DataRow row = JobServer.Find(server.Msdb("sp_help_schedule"), "schedule_name", name);
                if (row == null) return null;
                return new JobSchedule(null, (string)row["schedule_name"])
                {
                    FrequencyTypes = (FrequencyTypes)Convert.ToInt32(row["freq_type"]),
                    FrequencyInterval = Convert.ToInt32(row["freq_interval"]),
                    FrequencySubDayTypes = (FrequencySubDayTypes)Convert.ToInt32(row["freq_subday_type"]),
                    FrequencyRecurrenceFactor = Convert.ToInt32(row["freq_recurrence_factor"]),
                    ActiveStartDate = DateTime.ParseExact((string)row["active_start_date"], "yyyyMMdd", null),
                    ActiveStartTimeOfDay = ToTime((string)row["active_start_time"]),
                    ActiveEndTimeOfDay = ToTime((string)row["active_end_time"])
                };
            }
        }

        private static TimeSpan ToTime(string hhmmss)
        {
            int t = Convert.ToInt32(hhmmss);
            return new TimeSpan(t / 10000, t / 100 % 100, t % 100);
        }
    }

    public class JobSchedule
    {
        private readonly Job parent;

        public JobSchedule(Job job, string name)
        {
            parent = job;
            Name = name;
        }

        public string Name { get; private set; }
        public FrequencyTypes FrequencyTypes { get; set; }
        public int FrequencyInterval { get; set; }
        public int FrequencyRecurrenceFactor { get; set; }
        public FrequencySubDayTypes FrequencySubDayTypes { get; set; }
        public TimeSpan ActiveStartTimeOfDay { get; set; }
        public TimeSpan ActiveEndTimeOfDay { get; set; }
        public DateTime ActiveStartDate { get; set; }

        public void Create()
        {
            parent.Msdb("sp_add_jobschedule", "@name", Name, "@freq_type", (int)FrequencyTypes, "@freq_interval", FrequencyInterval,
                "@freq_subday_type", (int)FrequencySubDayTypes, "@freq_recurrence_factor", FrequencyRecurrenceFactor,
                "@active_start_date", int.Parse(ActiveStartDate.ToString("yyyyMMdd")),
                "@active_start_time", ActiveStartTimeOfDay.Hours * 10000 + ActiveStartTimeOfDay.Minutes * 100 + ActiveStartTimeOfDay.Seconds,
                "@active_end_time", ActiveEndTimeOfDay.Hours * 10000 + ActiveEndTimeOfDay.Minutes * 100 + ActiveEndTimeOfDay.Seconds);
        }
    }
}

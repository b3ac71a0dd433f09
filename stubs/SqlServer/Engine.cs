// Stand-in for SQL Server and its Agent: the state kept in memory (procedures per database,
// server options, msdb's jobs, steps, schedules and history), the T-SQL batches that secSqlMng
// sends, the msdb procedures that the SMO stand-in calls, and the Agent that runs a job.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    class Job
    {
        public Guid Id = Guid.NewGuid();
        public string Name, Description, Category, Owner;
        public int StartStepId = 1;
        public bool Executing;
        public readonly List<Step> Steps = new List<Step>();
        public readonly List<string> Servers = new List<string>();
    }

    class Step
    {
        public int Id, OnSuccessAction, OnSuccessStepId, OnFailAction;
        public string Name, Database, Command;
    }

    class Schedule
    {
        public string Name;
        public Job Job;
        public int FreqType, FreqInterval, FreqSubdayType, FreqRecurrenceFactor, StartDate, StartTime, EndTime;
    }

    class History
    {
        public string JobName, Outcome;
    }

    class Engine
    {
        const RegexOptions Rx = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        static readonly StringComparer NoCase = StringComparer.OrdinalIgnoreCase;

        public string ServerName = Environment.MachineName;
        public string Version = "15.0.2000.5";
        public string BackupDir = "/var/opt/mssql/backup";
        public string DataDir = "/var/opt/mssql/data";
        public string Outbox = "outbox.txt";
        public bool AgentRunning = true;

        readonly object sync = new object();
        readonly Dictionary<string, Dictionary<string, string>> procedures = new Dictionary<string, Dictionary<string, string>>(NoCase);
        readonly Dictionary<string, int> options = new Dictionary<string, int>(NoCase) { { "show advanced options", 0 }, { "Ole Automation Procedures", 0 } };
        readonly List<Job> jobs = new List<Job>();
        readonly List<Schedule> schedules = new List<Schedule>();
        readonly List<History> history = new List<History>();

        static void Log(string format, params object[] args)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss ") + string.Format(format, args));
        }

        Dictionary<string, string> Procedures(string database)
        {
            Dictionary<string, string> procs;
            if (!procedures.TryGetValue(database, out procs))
            {
                procs = new Dictionary<string, string>(NoCase);
                procedures[database] = procs;
            }
            return procs;
        }

        #region SQL batches

        public ResultSet ExecuteBatch(string database, string sql)
        {
            // One lock serializes every batch, procedure call and Agent run across all
            // connections, whereas SQL Server runs sessions concurrently.
            lock (sync)
            {
                string firstLine = sql.Trim().Split('\n')[0].Trim();
                Log("batch [{0}]: {1}", database, firstLine.Length > 100 ? firstLine.Substring(0, 100) + "..." : firstLine);
                Match m;
                // Only the batch shapes matched below are understood and any other batch fails
                // with error 102, where SQL Server would parse and run any valid T-SQL.
                if ((m = Regex.Match(sql, @"^\s*IF\s+EXISTS\s*\(.*OBJECT_ID\s*\(\s*N'\[dbo\]\.\[([^\]]+)\]'\s*\).*\)\s*DROP\s+PROCEDURE\s+\[dbo\]\.\[([^\]]+)\]\s*$", Rx)).Success)
                {
                    string name = m.Groups[2].Value;
                    if (NoCase.Equals(name, m.Groups[1].Value) && Procedures(database).Remove(name)) Log("  dropped procedure {0}", name);
                    return null;
                }
                if ((m = Regex.Match(sql, @"^\s*CREATE\s+PROCEDURE\s+\[dbo\]\.\[([^\]]+)\]", Rx)).Success)
                {
                    string name = m.Groups[1].Value;
                    if (Procedures(database).ContainsKey(name)) throw new SqlError(2714, "There is already an object named '" + name + "' in the database.");
                    // The procedure body is stored as text and never parsed, so a body with syntax
                    // errors is accepted here, unlike SQL Server, which rejects it at CREATE.
                    Procedures(database)[name] = sql;
                    Log("  created procedure {0}", name);
                    return null;
                }
                if (Regex.IsMatch(sql, @"^\s*(EXEC\s+sp_configure\s+'[^']+'\s*,\s*\d+\s+RECONFIGURE(\s+WITH\s+OVERRIDE)?\s*)+$", Rx))
                {
                    foreach (Match option in Regex.Matches(sql, @"sp_configure\s+'([^']+)'\s*,\s*(\d+)", Rx))
                    {
                        string name = option.Groups[1].Value;
                        // Only the two options seeded in the options field exist here, so any
                        // other name gives error 15123, though SQL Server knows many more.
                        if (!options.ContainsKey(name) || (NoCase.Equals(name, "Ole Automation Procedures") && options["show advanced options"] != 1))
                            throw new SqlError(15123, "The configuration option '" + name + "' does not exist, or it may be an advanced option.");
                        options[name] = int.Parse(option.Groups[2].Value);
                        Log("  option '{0}' = {1}", name, options[name]);
                    }
                    return null;
                }
                if ((m = Regex.Match(sql, @"^\s*(EXEC\s+)?spSecSqlNotify\b(.*)$", Rx)).Success)
                {
                    Notify(database, m.Groups[2].Value);
                    return null;
                }
                if (Regex.IsMatch(sql, @"^\s*(EXEC\s+)?msdb\.dbo\.sp_purge_jobhistory\s*$", Rx))
                {
                    Log("  job history purged: {0} rows deleted", history.Count);
                    history.Clear();
                    return null;
                }
                if (Regex.IsMatch(sql, @"^\s*SELECT\s+'EXISTS'\s+FROM\s+master\.dbo\.sysprocesses\s+WHERE\s+program_name\s*=\s*'SQLAgent - Generic Refresher'\s*$", Rx))
                {
                    ResultSet agent = new ResultSet("");
                    if (AgentRunning) agent.Rows.Add(new[] { "EXISTS" });
                    return agent;
                }
                if ((m = Regex.Match(sql, @"^\s*SELECT\s+SERVERPROPERTY\s*\(\s*'(\w+)'\s*\)\s*$", Rx)).Success)
                {
                    ResultSet property = new ResultSet("");
                    string name = m.Groups[1].Value;
                    property.Rows.Add(new[] { NoCase.Equals(name, "ServerName") ? ServerName : NoCase.Equals(name, "ProductVersion") ? Version :
                        NoCase.Equals(name, "InstanceDefaultBackupPath") ? BackupDir : NoCase.Equals(name, "InstanceDefaultDataPath") ? DataDir : null });
                    return property;
                }
                throw new SqlError(102, "Incorrect syntax near '" + (firstLine.Length > 40 ? firstLine.Substring(0, 40) : firstLine) + "'.");
            }
        }

        /// <summary>
        /// Runs spSecSqlNotify with its T-SQL argument list: from, to, SMTP server, user, password,
        /// subject and body. The mail is appended to the outbox in place of being sent.
        /// </summary>
        void Notify(string database, string argumentList)
        {
            if (!Procedures(database).ContainsKey("spSecSqlNotify")) throw new SqlError(2812, "Could not find stored procedure 'spSecSqlNotify'.");
            List<string> args = new List<string>();
            Match m = Regex.Match(argumentList, @"^\s*(?:N?'((?:[^']|'')*)'\s*(?:,\s*|$))*$", Rx);
            if (!m.Success) throw new SqlError(102, "Incorrect syntax near '" + argumentList.Trim() + "'.");
            foreach (Capture c in m.Groups[1].Captures) args.Add(c.Value.Replace("''", "'"));
            string[] names = { "@From", "@To", "@SmtpServer", "@SmtpUserName", "@SmtpPassword", "@Subject", "@Body" };
            if (args.Count < names.Length) throw new SqlError(201, "Procedure or function 'spSecSqlNotify' expects parameter '" + names[args.Count] + "', which was not supplied.");
            if (args.Count > names.Length) throw new SqlError(8144, "Procedure or function spSecSqlNotify has too many arguments specified.");
            if (options["Ole Automation Procedures"] != 1)
                throw new SqlError(15281, "SQL Server blocked access to procedure 'sys.sp_OACreate' of component 'Ole Automation Procedures' because this component is turned off.");
            string mail = string.Format("From: {0}\nTo: {1}\nSMTP server: {2}\nSMTP user: {3}\nSubject: {4}\n\n{5}\n.\n", args[0], args[1], args[2], args[3], args[5], args[6]);
            File.AppendAllText(Outbox, mail);
            Log("  mail written to {0}:\n{1}", Outbox, mail);
        }

        #endregion

        #region msdb procedures

        public ResultSet ExecuteProcedure(string database, string procedure, Dictionary<string, object> p)
        {
            lock (sync)
            {
                Log("rpc {0} {1}", procedure, string.Join(", ", p.Select(kv => kv.Key + "=" + (kv.Key == "@command" ? "'" + kv.Value + "'" : Convert.ToString(kv.Value)))));
                string name = Regex.Replace(procedure, @"^msdb\.dbo\.", "", RegexOptions.IgnoreCase).ToLowerInvariant();
                switch (name)
                {
                    case "sp_help_job":
                        ResultSet jobRows = new ResultSet("job_id", "name", "description", "category", "owner", "start_step_id", "current_execution_status");
                        // Given @job_name, SQL Server's sp_help_job also returns result sets for
                        // the job's steps, schedules and target servers; this stub returns only
                        // the single job row, with far fewer columns.
                        foreach (Job j in p.ContainsKey("@job_name") ? new List<Job> { FindJob(p) } : jobs)
                            jobRows.Rows.Add(new[] { j.Id.ToString(), j.Name, j.Description, j.Category, j.Owner, Text(j.StartStepId), Text(j.Executing ? 1 : 4) });
                        return jobRows;
                    case "sp_help_jobstep":
                        ResultSet stepRows = new ResultSet("step_id", "step_name", "database_name", "command", "on_success_action", "on_success_step_id", "on_fail_action");
                        foreach (Step s in FindJob(p).Steps)
                            stepRows.Rows.Add(new[] { Text(s.Id), s.Name, s.Database, s.Command, Text(s.OnSuccessAction), Text(s.OnSuccessStepId), Text(s.OnFailAction) });
                        return stepRows;
                    case "sp_help_schedule":
                        ResultSet scheduleRows = new ResultSet("schedule_name", "job_name", "freq_type", "freq_interval", "freq_subday_type", "freq_recurrence_factor", "active_start_date", "active_start_time", "active_end_time");
                        foreach (Schedule s in schedules)
                            scheduleRows.Rows.Add(new[] { s.Name, s.Job.Name, Text(s.FreqType), Text(s.FreqInterval), Text(s.FreqSubdayType), Text(s.FreqRecurrenceFactor), Text(s.StartDate), Text(s.StartTime), Text(s.EndTime) });
                        return scheduleRows;
                    case "sp_add_job":
                        string jobName = Str(p, "@job_name");
                        if (jobs.Any(j => NoCase.Equals(j.Name, jobName))) throw new SqlError(14261, "The specified @job_name ('" + jobName + "') already exists.");
                        Job job = new Job { Name = jobName, Description = Str(p, "@description"), Category = Str(p, "@category_name"), Owner = Str(p, "@owner_login_name") };
                        jobs.Add(job);
                        ResultSet id = new ResultSet("job_id");
                        id.Rows.Add(new[] { job.Id.ToString() });
                        return id;
                    case "sp_add_jobstep":
                        Job owner = FindJob(p);
                        Step step = new Step
                        {
                            Id = owner.Steps.Count + 1, Name = Str(p, "@step_name"), Database = Str(p, "@database_name"), Command = Str(p, "@command"),
                            OnSuccessAction = Int(p, "@on_success_action"), OnSuccessStepId = Int(p, "@on_success_step_id"), OnFailAction = Int(p, "@on_fail_action")
                        };
                        owner.Steps.Add(step);
                        ResultSet stepId = new ResultSet("step_id");
                        stepId.Rows.Add(new[] { Text(step.Id) });
                        return stepId;
                    case "sp_add_jobserver":
                        FindJob(p).Servers.Add(Str(p, "@server_name"));
                        return null;
                    case "sp_update_job":
                        FindJob(p).StartStepId = Int(p, "@start_step_id");
                        return null;
                    case "sp_add_jobschedule":
                        schedules.Add(new Schedule
                        {
                            Job = FindJob(p), Name = Str(p, "@name"), FreqType = Int(p, "@freq_type"), FreqInterval = Int(p, "@freq_interval"),
                            FreqSubdayType = Int(p, "@freq_subday_type"), FreqRecurrenceFactor = Int(p, "@freq_recurrence_factor"),
                            StartDate = Int(p, "@active_start_date"), StartTime = Int(p, "@active_start_time"), EndTime = Int(p, "@active_end_time")
                        });
                        return null;
                    case "sp_delete_job":
                        Job deleted = FindJob(p);
                        jobs.Remove(deleted);
                        schedules.RemoveAll(s => s.Job == deleted);
                        history.RemoveAll(h => NoCase.Equals(h.JobName, deleted.Name));
                        Log("  job {0} deleted", deleted.Name);
                        return null;
                    case "sp_start_job":
                        Job started = FindJob(p);
                        if (!AgentRunning) throw new SqlError(22022, "SQLServerAgent is not currently running so it cannot be notified of this action.");
                        if (started.Executing) throw new SqlError(22022, "SQLServerAgent Error: Request to run job " + started.Name + " refused because the job is already running.");
                        // The job runs to its end inside this call while the lock is held; SQL
                        // Server's sp_start_job only signals the Agent and returns at once, before
                        // the job runs.
                        RunJob(started, Str(p, "@step_name"));
                        return null;
                    default:
                        throw new SqlError(2812, "Could not find stored procedure '" + procedure + "'.");
                }
            }
        }

        Job FindJob(Dictionary<string, object> p)
        {
            string name = Str(p, "@job_name");
            Job job = jobs.FirstOrDefault(j => NoCase.Equals(j.Name, name));
            if (job == null) throw new SqlError(14262, "The specified @job_name ('" + name + "') does not exist.");
            return job;
        }

        static string Str(Dictionary<string, object> p, string name)
        {
            object value;
            return p.TryGetValue(name, out value) ? (string)value : null;
        }

        static int Int(Dictionary<string, object> p, string name)
        {
            object value;
            return p.TryGetValue(name, out value) && value != null ? Convert.ToInt32(value) : 0;
        }

        static string Text(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        #endregion

        #region Agent

        /// <summary>
        /// Runs the job from the named step (else its start step), following each step's success
        /// or failure action, and records one history row with the outcome.
        /// </summary>
        void RunJob(Job job, string stepName)
        {
            job.Executing = true;
            Step step = stepName == null ? job.Steps.FirstOrDefault(s => s.Id == job.StartStepId) : job.Steps.FirstOrDefault(s => NoCase.Equals(s.Name, stepName));
            if (step == null)
            {
                job.Executing = false;
                throw new SqlError(14262, "The specified @step_name ('" + stepName + "') does not exist.");
            }
            Log("Agent: job {0} started at {1}", job.Name, step.Name);
            bool succeeded = false;
            for (int guard = 0; step != null && guard < 100; guard++)
            {
                string error = RunStep(step);
                bool ok = error == null;
                Log("Agent:   {0} '{1}' {2}", step.Name, step.Command, ok ? "succeeded" : "failed: " + error);
                int action = ok ? step.OnSuccessAction : step.OnFailAction;
                if (action == 1 || action == 2)
                {
                    succeeded = action == 1;
                    break;
                }
                // A failed step whose action is 4 also goes to OnSuccessStepId, because steps here
                // keep no separate failure target; SQL Server Agent goes to the step's
                // on_fail_step_id. The loop also stops after 100 steps, a limit the Agent does not
                // have.
                int next = action == 4 ? step.OnSuccessStepId : step.Id + 1;
                succeeded = ok;
                step = job.Steps.FirstOrDefault(s => s.Id == next);
            }
            // One outcome row is recorded per run; SQL Server Agent also writes a history row for
            // each step it runs.
            history.Add(new History { JobName = job.Name, Outcome = succeeded ? "Succeeded" : "Failed" });
            Log("Agent: job {0} {1}; history rows: {2}", job.Name, succeeded ? "succeeded" : "failed", history.Count);
            job.Executing = false;
        }

        /// <summary>Returns null when the step's command succeeds, else the error message.</summary>
        string RunStep(Step step)
        {
            string command = step.Command.Trim();
            // Only 'select 1' and 'EXEC name ...' commands are recognized. Of the procedures, only
            // spSecSqlNotify is actually run, and any other procedure that exists counts as
            // succeeding without its body being run.
            if (Regex.IsMatch(command, @"^select\s+1$", Rx)) return null;
            Match m = Regex.Match(command, @"^EXEC\s+(\w+)(.*)$", Rx);
            if (!m.Success) return "Incorrect syntax near '" + command + "'.";
            if (!Procedures(step.Database).ContainsKey(m.Groups[1].Value)) return "Could not find stored procedure '" + m.Groups[1].Value + "'.";
            if (!NoCase.Equals(m.Groups[1].Value, "spSecSqlNotify")) return null;
            try
            {
                Notify(step.Database, m.Groups[2].Value);
                return null;
            }
            catch (SqlError err)
            {
                return err.Message;
            }
        }

        #endregion
    }
}

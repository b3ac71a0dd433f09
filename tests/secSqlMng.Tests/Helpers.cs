/*
 * Starts SqlServerStandIn.exe under a Mono runtime on a free loopback port and drives the
 * program's Main window against it. StandIn waits until the process prints "listening", collects
 * its standard output into Log and exposes the mail it writes to a per-instance outbox file. App
 * writes the two settings files beside the exe so that the connection string targets that port,
 * then reloads them into clsGlobal. Ui runs a body on its own STA thread, where a timer answers
 * each message box and records its text. The reflection helpers reach Main's private controls, and
 * Connect and Read query the server with clsGlobal's settings. The call order is: construct
 * StandIn, call App.Configure with its Port, then run InWindow or Ui.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace secSqlMng.Tests
{
    /// <summary>The SQL Server stand-in, started on a free port of this machine for one test.</summary>
    sealed class StandIn : IDisposable
    {
        public readonly int Port;
        /// <summary>
        /// A Guid in the name keeps each instance's outbox apart; the path goes to the process as
        /// --outbox and is read back by Mail.
        /// </summary>
        public readonly string Outbox = Path.Combine(Path.GetTempPath(), "secSqlMngOutbox_" + Guid.NewGuid().ToString("N") + ".txt");
        readonly Process process;
        readonly StringBuilder log = new StringBuilder();

        public StandIn(params string[] options) : this("mono", options) { }

        /// <summary>Starts the stand-in through the given Mono runtime binary.</summary>
        public StandIn(string runtime, string[] options)
        {
            // Binding to port 0 lets the OS choose a free loopback port; the probe is stopped so
            // the child process can bind the same number.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SqlServerStandIn.exe");
            process = Process.Start(new ProcessStartInfo(runtime, $"\"{exe}\" --port {Port} --outbox \"{Outbox}\" " + string.Join(" ", options))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // Output lines arrive on another thread, so appends and the Log getter share a lock on
            // the builder.
            process.OutputDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
            process.BeginOutputReadLine();
            // Polls for at most 200 × 50 ms = 10 s; the Assert then fails the constructor if
            // "listening" never appeared.
            for (int i = 0; i < 200 && !Log.Contains("listening"); i++) Thread.Sleep(50);
            Assert.Contains("listening", Log);
        }

        public string Log { get { lock (log) return log.ToString(); } }
        /// <summary>
        /// Returns an empty string while nothing has been mailed.
        /// </summary>
        public string Mail => File.Exists(Outbox) ? File.ReadAllText(Outbox) : "";

        public void Dispose()
        {
            if (!process.HasExited) process.Kill();
            // Waiting for the exit ensures the process no longer holds the outbox when the file is
            // deleted.
            process.WaitForExit();
            File.Delete(Outbox);
        }
    }

    static class App
    {
        /// <summary>Writes secApp.nam and secApp.ini beside the exe, as the main app has them, and reads them.</summary>
        public static void Configure(int port, string dbType = "2")
        {
            File.WriteAllText(Path.Combine(clsGlobal.appPath, "secApp.nam"), "");
            File.WriteAllText(Path.Combine(clsGlobal.appPath, "secApp.ini"),
                $"SQL_Connect=Provider=SQLOLEDB.1;Data Source=127.0.0.1,{port};Initial Catalog=TestDB;User ID=sa;Password=pw;Connect Timeout=3;\n" +
                $"DBType={dbType}\nEMailServerAddress=smtp.test\nEMailSenderAddress=from@test.org\nEMailUser=mailUser\nEMailPassword=mailPass\n");
            // Resetting isNew and needSaveBeforeTest after the reload clears state that an earlier
            // test may have left behind.
            Assert.True(clsGlobal.reloadParams());
            clsGlobal.isNew = false;
            clsGlobal.needSaveBeforeTest = false;
        }

        /// <summary>
        /// Runs the body on a UI thread of its own. Every message box that opens meanwhile is
        /// recorded and answered; the texts are returned in order.
        /// </summary>
        public static List<string> Ui(Action body, DialogResult answer = DialogResult.Yes)
        {
            List<string> boxes = new List<string>();
            Exception failure = null;
            Thread thread = new Thread(() =>
            {
                // A WinForms timer ticks through this thread's message loop, so it still fires
                // while a modal message box is pumping messages.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    // ToList copies the matches before their DialogResult is changed during the
                    // loop.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        // A box that is already answered but not yet closed is skipped, so each
                        // box is recorded only once.
                        if (box.DialogResult != DialogResult.None) continue;
                        boxes.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                        // Setting DialogResult ends the modal box with the chosen answer.
                        box.DialogResult = answer;
                    }
                };
                timer.Start();
                // The exception is kept and rethrown on the test thread after Join, because an
                // exception escaping this thread would not reach xUnit.
                try { body(); }
                catch (Exception ex) { failure = ex; }
                timer.Stop();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Fails the test if the body or a message box is still running after two minutes.
            Assert.True(thread.Join(TimeSpan.FromMinutes(2)), "UI thread hung");
            if (failure != null) throw new Exception("UI body failed", failure);
            return boxes;
        }

        /// <summary>Opens the window, runs the body on it and closes it; returns the message boxes.</summary>
        public static List<string> InWindow(Action<Main> body, DialogResult answer = DialogResult.Yes) =>
            Ui(() => { Main main = Open(); body(main); Close(main); }, answer);

        /// <summary>Opens the main window as the program does, so that Main_Load runs.</summary>
        public static Main Open()
        {
            Main main = new Main();
            main.Show();
            // DoEvents processes the messages queued by Show, so Main_Load and any message boxes
            // it opens run before the window is returned.
            Application.DoEvents();
            return main;
        }

        /// <summary>Closes the window without the unsaved-changes question.</summary>
        public static void Close(Main main)
        {
            // Clears the unsaved flag first, so closing skips the exit question.
            clsGlobal.needSaveBeforeTest = false;
            main.Close();
            main.Dispose();
        }

        public static T Get<T>(object owner, string field) =>
            (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        public static object Call(object owner, string method, params object[] args) =>
            owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).Invoke(owner, args);

        /// <summary>Clicks a button as a user does: its tab pages are brought to the front first.</summary>
        public static void Click(Main main, string control)
        {
            object c = main.GetType().GetField(control, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
            // Walks up through the parents and brings each enclosing tab page to the front, from
            // the innermost page outward.
            for (Control page = (c as Control)?.Parent; page != null; page = page.Parent)
            {
                if (page is TabPage tab) ((TabControl)tab.Parent).SelectedTab = tab;
            }
            Application.DoEvents();
            // Any field that is neither a ToolStripButton nor a Button fails the cast.
            if (c is ToolStripButton t) t.PerformClick(); else ((Button)c).PerformClick();
        }

        public static string Selected(Main main, string combo) => Get<ComboBox>(main, combo).SelectedItem?.ToString().Trim();

        /// <summary>
        /// The value must match the control type: bool for a check box, an int index for a combo
        /// box, a TimeSpan added to today's date for a picker, and a string for a text box.
        /// </summary>
        public static void Set(Main main, string control, object value)
        {
            object c = main.GetType().GetField(control, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
            if (c is CheckBox box) box.Checked = (bool)value;
            else if (c is ComboBox combo) combo.SelectedIndex = (int)value;
            else if (c is DateTimePicker picker) picker.Value = DateTime.Today + (TimeSpan)value;
            else ((TextBox)c).Text = (string)value;
        }

        public static Microsoft.SqlServer.Management.Smo.Server Connect()
        {
            Microsoft.SqlServer.Management.Smo.Server server = new Microsoft.SqlServer.Management.Smo.Server(clsGlobal.strServerName);
            server.ConnectionContext.ConnectionString = clsGlobal.connectString;
            return server;
        }

        /// <summary>Reads one job back from the server as the program does.</summary>
        public static clsJob Read(string jobName)
        {
            clsJob job = new clsJob();
            job.init(jobName, Connect(), false);
            return job;
        }
    }
}

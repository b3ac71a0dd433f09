// Stand-in for SQL Server and its Agent: a small TDS server on 127.0.0.1 that keeps procedures,
// server options and msdb's jobs in memory, runs jobs step by step, and writes the mail of
// spSecSqlNotify to an outbox file in place of sending it. It logs every batch, RPC call and
// Agent run to stdout.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port = 1433;
            Engine engine = new Engine();
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--port": port = int.Parse(value); i++; break;
                    case "--name": engine.ServerName = value; i++; break;
                    case "--version": engine.Version = value; i++; break;
                    case "--backup-dir": engine.BackupDir = value; i++; break;
                    case "--data-dir": engine.DataDir = value; i++; break;
                    case "--outbox": engine.Outbox = value; i++; break;
                    case "--agent-stopped": engine.AgentRunning = false; break;
                    default:
                        Console.Error.WriteLine("usage: SqlServerStandIn [--port 1433] [--name NAME] [--version 15.0.2000.5] [--backup-dir DIR] [--data-dir DIR] [--agent-stopped] [--outbox FILE]");
                        return 2;
                }
            }

            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in {0} listening on 127.0.0.1:{1}, Agent {2}", engine.ServerName, port, engine.AgentRunning ? "running" : "stopped");
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Thread t = new Thread(() => new TdsSession(client, engine).Run()) { IsBackground = true };
                t.Start();
            }
        }
    }
}

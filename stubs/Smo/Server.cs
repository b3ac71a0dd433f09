// Stand-in for SQL Server Management Objects (SMO): the Server, its connection and its
// properties, with only the members that secSqlMng calls. Every value is read from the server
// through System.Data.SqlClient on ConnectionContext.ConnectionString; nothing is kept here.
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo.Agent;

namespace Microsoft.SqlServer.Management.Common
{
    public class ServerConnection
    {
        public string ConnectionString { get; set; }

        /// <summary>
        /// Runs one statement or stored procedure and returns its first result set. A server
        /// error comes back as a SmoException that carries the server's message.
        /// </summary>
        internal DataTable Run(string text, CommandType type, params object[] nameValuePairs)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(ConnectionString))
                using (SqlCommand cmd = new SqlCommand(text, conn) { CommandType = type })
                {
                    for (int i = 0; i + 1 < nameValuePairs.Length; i += 2)
                    {
                        object value = nameValuePairs[i + 1];
                        SqlParameter p = cmd.Parameters.Add((string)nameValuePairs[i], value is int ? SqlDbType.Int : SqlDbType.NVarChar);
                        p.Value = value ?? DBNull.Value;
                    }
                    conn.Open();
                    DataTable table = new DataTable();
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        table.Load(reader);
                    }
                    return table;
                }
            }
            catch (SqlException ex)
            {
                // In this stub the outer message is the server's own text; real SMO usually throws
                // an exception whose message names the failed operation, with the server's text in
                // an inner exception.
                throw new Smo.SmoException(ex.Message, ex);
            }
        }
    }
}

namespace Microsoft.SqlServer.Management.Smo
{
    public class SmoException : Exception
    {
        public SmoException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class Server
    {
        private readonly ServerConnection connection = new ServerConnection();

        public Server(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
        public ServerConnection ConnectionContext { get { return connection; } }
        public JobServer JobServer { get { return new JobServer(this); } }
        public Information Information { get { return new Information(this); } }
        public string BackupDirectory { get { return Property("InstanceDefaultBackupPath"); } }
        /// <summary>
        /// This stub gives the instance's default data path, while SMO's MasterDBPath is the folder
        /// of the master database files, which can differ.
        /// </summary>
        public string MasterDBPath { get { return Property("InstanceDefaultDataPath"); } }

        internal string Property(string name)
        {
            DataTable t = connection.Run("SELECT SERVERPROPERTY('" + name + "')", CommandType.Text);
            return Convert.ToString(t.Rows[0][0]);
        }

        internal DataTable Msdb(string procedure, params object[] nameValuePairs)
        {
            return connection.Run("msdb.dbo." + procedure, CommandType.StoredProcedure, nameValuePairs);
        }
    }

    public class Information
    {
        private readonly Server server;
        internal Information(Server server) { this.server = server; }
        public Version Version { get { return new Version(server.Property("ProductVersion")); } }
    }
}

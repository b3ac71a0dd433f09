// Stand-in for SQL Server: one client connection speaking TDS 7.4 (pre-login without TLS, login,
// SQL batches and RPC calls), answered from the Engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>An error that goes back to the client with SQL Server's number.</summary>
    class SqlError : Exception
    {
        public readonly int Number;
        public SqlError(int number, string message) : base(message) { Number = number; }
    }

    /// <summary>A result set: column names and rows of text values (null for NULL).</summary>
    class ResultSet
    {
        public readonly string[] Columns;
        public readonly List<string[]> Rows = new List<string[]>();
        public ResultSet(params string[] columns) { Columns = columns; }
    }

    class TdsSession
    {
        const int PacketSize = 4096;
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        readonly TcpClient client;
        readonly NetworkStream stream;
        readonly Engine engine;
        string database = "master";

        public TdsSession(TcpClient client, Engine engine)
        {
            this.client = client;
            this.engine = engine;
            stream = client.GetStream();
        }

        public void Run()
        {
            try
            {
                byte type;
                byte[] message;
                while (ReadMessage(out type, out message))
                {
                    switch (type)
                    {
                        case 0x12: Send(PreLoginResponse()); break;
                        case 0x10: Send(Login(message)); break;
                        case 0x01: Send(Batch(message)); break;
                        case 0x03: Send(Rpc(message)); break;
                        // Attention cancels nothing here, because each request has finished before
                        // the next message is read; the done token with its attention flag only
                        // acknowledges it.
                        case 0x06: Send(Done(0xFD, 0x20, 0, 0)); break;
                        default: throw new IOException("unsupported TDS message type " + type);
                    }
                }
            }
            catch (Exception ex)
            {
                if (!(ex is IOException)) Console.WriteLine("connection error: " + ex.Message);
            }
            finally
            {
                client.Close();
            }
        }

        bool ReadMessage(out byte type, out byte[] message)
        {
            MemoryStream body = new MemoryStream();
            type = 0;
            message = null;
            byte[] header = new byte[8];
            while (true)
            {
                if (!ReadExactly(header, 8)) return false;
                type = header[0];
                int length = (header[2] << 8) | header[3];
                byte[] data = new byte[length - 8];
                if (!ReadExactly(data, data.Length)) return false;
                body.Write(data, 0, data.Length);
                if ((header[1] & 0x01) != 0) break;
            }
            message = body.ToArray();
            return true;
        }

        bool ReadExactly(byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }

        void Send(byte[] payload)
        {
            int offset = 0;
            byte packetId = 1;
            do
            {
                int chunk = Math.Min(PacketSize - 8, payload.Length - offset);
                bool last = offset + chunk >= payload.Length;
                int length = chunk + 8;
                byte[] packet = new byte[length];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)(length >> 8);
                packet[3] = (byte)length;
                packet[6] = packetId++;
                Array.Copy(payload, offset, packet, 8, chunk);
                stream.Write(packet, 0, length);
                offset += chunk;
            } while (offset < payload.Length);
            stream.Flush();
        }

        static byte[] PreLoginResponse()
        {
            // VERSION, ENCRYPTION (2: not supported), INSTOPT, THREADID, MARS, terminator.
            byte[][] values = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
            MemoryStream ms = new MemoryStream();
            int offset = values.Length * 5 + 1;
            for (int i = 0; i < values.Length; i++)
            {
                ms.WriteByte((byte)i);
                ms.WriteByte((byte)(offset >> 8)); ms.WriteByte((byte)offset);
                ms.WriteByte(0); ms.WriteByte((byte)values[i].Length);
                offset += values[i].Length;
            }
            ms.WriteByte(0xFF);
            foreach (byte[] v in values) ms.Write(v, 0, v.Length);
            return ms.ToArray();
        }

        byte[] Login(byte[] message)
        {
            // Login accepts any user name and password without checking them, unlike SQL Server;
            // only the database name is taken from the login record.
            int ibDatabase = BitConverter.ToUInt16(message, 68);
            int cchDatabase = BitConverter.ToUInt16(message, 70);
            if (cchDatabase > 0) database = Encoding.Unicode.GetString(message, ibDatabase, cchDatabase * 2);
            Console.WriteLine("login to database {0}", database);

            BinaryWriter w = NewWriter();
            byte[] progName = Encoding.Unicode.GetBytes("SQL Server stand-in");
            w.Write((byte)0xAD);
            w.Write((ushort)(1 + 4 + 1 + progName.Length + 4));
            w.Write((byte)1);
            w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            w.Write((byte)(progName.Length / 2)); w.Write(progName);
            w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            // The packet size is always reported as 4096 whatever the client requested in its
            // login, whereas SQL Server takes the client's requested size.
            EnvChange(w, 4, "4096", "4096");
            w.Write((byte)0xE3); w.Write((ushort)(1 + 1 + Collation.Length + 1));
            w.Write((byte)7); w.Write((byte)Collation.Length); w.Write(Collation); w.Write((byte)0);
            EnvChange(w, 1, database, "master");
            WriteDone(w, 0xFD, 0, 0, 0);
            return ((MemoryStream)w.BaseStream).ToArray();
        }

        byte[] Batch(byte[] message)
        {
            int headers = BitConverter.ToInt32(message, 0);
            string sql = Encoding.Unicode.GetString(message, headers, message.Length - headers);
            BinaryWriter w = NewWriter();
            try
            {
                ResultSet result = engine.ExecuteBatch(database, sql);
                if (result != null) WriteResult(w, result, 0xFD, 0x10);
                else WriteDone(w, 0xFD, 0x10, 0xC1, 0);
            }
            catch (SqlError err)
            {
                WriteError(w, err, "");
                WriteDone(w, 0xFD, 0x02, 0, 0);
            }
            return ((MemoryStream)w.BaseStream).ToArray();
        }

        byte[] Rpc(byte[] message)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(message));
            r.ReadBytes(r.ReadInt32() - 4);
            int nameLength = r.ReadUInt16();
            if (nameLength == 0xFFFF) throw new IOException("RPC by procedure id is not supported");
            string procedure = Encoding.Unicode.GetString(r.ReadBytes(nameLength * 2));
            r.ReadUInt16();
            Dictionary<string, object> parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            while (r.BaseStream.Position < r.BaseStream.Length)
            {
                string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
                r.ReadByte();
                parameters[name] = ReadValue(r);
            }

            BinaryWriter w = NewWriter();
            try
            {
                ResultSet result = engine.ExecuteProcedure(database, procedure, parameters);
                if (result != null) WriteResult(w, result, 0xFF, 0x11);
                w.Write((byte)0x79); w.Write(0);
                WriteDone(w, 0xFE, 0, 0xE0, 0);
            }
            catch (SqlError err)
            {
                WriteError(w, err, procedure);
                w.Write((byte)0x79); w.Write(1);
                WriteDone(w, 0xFE, 0x02, 0xE0, 0);
            }
            return ((MemoryStream)w.BaseStream).ToArray();
        }

        static object ReadValue(BinaryReader r)
        {
            byte type = r.ReadByte();
            // Only INTN and NVARCHAR parameters are read; any other type ends the connection,
            // whereas SQL Server accepts every TDS parameter type.
            switch (type)
            {
                case 0x26: // INTN
                    r.ReadByte();
                    int length = r.ReadByte();
                    if (length == 0) return null;
                    byte[] bytes = r.ReadBytes(length);
                    return length == 8 ? BitConverter.ToInt64(bytes, 0) : length == 4 ? BitConverter.ToInt32(bytes, 0) : length == 2 ? BitConverter.ToInt16(bytes, 0) : (long)bytes[0];
                case 0xE7: // NVARCHAR
                    int maxLength = r.ReadUInt16();
                    r.ReadBytes(5);
                    if (maxLength != 0xFFFF)
                    {
                        int size = r.ReadUInt16();
                        return size == 0xFFFF ? null : Encoding.Unicode.GetString(r.ReadBytes(size));
                    }
                    ulong total = r.ReadUInt64();
                    if (total == ulong.MaxValue) return null;
                    MemoryStream text = new MemoryStream();
                    for (int chunk = r.ReadInt32(); chunk != 0; chunk = r.ReadInt32()) text.Write(r.ReadBytes(chunk), 0, chunk);
                    return Encoding.Unicode.GetString(text.ToArray());
                default:
                    throw new IOException("unsupported RPC parameter type 0x" + type.ToString("X2"));
            }
        }

        static BinaryWriter NewWriter()
        {
            return new BinaryWriter(new MemoryStream(), Encoding.Unicode);
        }

        static void EnvChange(BinaryWriter w, byte type, string newValue, string oldValue)
        {
            w.Write((byte)0xE3);
            w.Write((ushort)(1 + 1 + newValue.Length * 2 + 1 + oldValue.Length * 2));
            w.Write(type);
            w.Write((byte)newValue.Length); w.Write(Encoding.Unicode.GetBytes(newValue));
            w.Write((byte)oldValue.Length); w.Write(Encoding.Unicode.GetBytes(oldValue));
        }

        static void WriteDone(BinaryWriter w, byte token, ushort status, ushort command, long rows)
        {
            w.Write(token); w.Write(status); w.Write(command); w.Write(rows);
        }

        static byte[] Done(byte token, ushort status, ushort command, long rows)
        {
            BinaryWriter w = NewWriter();
            WriteDone(w, token, status, command, rows);
            return ((MemoryStream)w.BaseStream).ToArray();
        }

        static void WriteResult(BinaryWriter w, ResultSet result, byte doneToken, ushort doneStatus)
        {
            w.Write((byte)0x81);
            w.Write((ushort)result.Columns.Length);
            foreach (string column in result.Columns)
            {
                w.Write(0); w.Write((ushort)0x0001);
                // Every column is described as nvarchar(4000) and every value is sent as text,
                // whatever its SQL Server type, so numbers and dates reach the client as strings.
                w.Write((byte)0xE7); w.Write((ushort)8000); w.Write(Collation);
                w.Write((byte)column.Length); w.Write(Encoding.Unicode.GetBytes(column));
            }
            foreach (string[] row in result.Rows)
            {
                w.Write((byte)0xD1);
                foreach (string value in row)
                {
                    if (value == null) { w.Write((ushort)0xFFFF); continue; }
                    byte[] bytes = Encoding.Unicode.GetBytes(value);
                    w.Write((ushort)bytes.Length); w.Write(bytes);
                }
            }
            WriteDone(w, doneToken, doneStatus, 0xC1, result.Rows.Count);
        }

        void WriteError(BinaryWriter w, SqlError err, string procedure)
        {
            byte[] text = Encoding.Unicode.GetBytes(err.Message);
            byte[] server = Encoding.Unicode.GetBytes(engine.ServerName);
            byte[] proc = Encoding.Unicode.GetBytes(procedure);
            w.Write((byte)0xAA);
            w.Write((ushort)(4 + 1 + 1 + 2 + text.Length + 1 + server.Length + 1 + proc.Length + 4));
            // Every error goes out with state 1 and severity 16, while SQL Server sends each
            // error's own state and severity.
            w.Write(err.Number); w.Write((byte)1); w.Write((byte)16);
            w.Write((ushort)(text.Length / 2)); w.Write(text);
            w.Write((byte)(server.Length / 2)); w.Write(server);
            w.Write((byte)(proc.Length / 2)); w.Write(proc);
            w.Write(1);
            Console.WriteLine("  error {0}: {1}", err.Number, err.Message);
        }
    }
}

// Stands in for SQL Server on the wire: a TDS 7.4 server on 127.0.0.1 that answers PRELOGIN (no
// encryption) and LOGIN7, and runs RPC requests for stored procedures against PeltabexFB. Nothing
// else of SQL Server: a SQL batch or an unknown procedure gets an error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace LeadCaptureStubs
{
    public static class TdsServer
    {
        public const int Port = 14330;
        private const int PacketSize = 4096;
        // Latin1_General_CI_AS
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        public static PeltabexFB Database;

        public static void Start(PeltabexFB database)
        {
            Database = database;
            TcpListener listener = new TcpListener(IPAddress.Loopback, Port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        private static void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                byte type;
                byte[] message;
                while ((message = ReadMessage(stream, out type)) != null)
                {
                    MemoryStream reply = new MemoryStream();
                    BinaryWriter w = new BinaryWriter(reply, Encoding.Unicode);
                    switch (type)
                    {
                        case 0x12: // PRELOGIN: VERSION 15.0.2000, ENCRYPTION 2 (not supported)
                            w.Write(new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 15, 0, 0x07, 0xD0, 0, 0, 0x02 });
                            break;
                        case 0x10: // LOGIN7
                            // Any LOGIN7 is accepted without reading its user, password or
                            // database, unlike SQL Server, which checks the login and can refuse
                            // it.
                            Login(w);
                            break;
                        case 0x03: // RPC
                            Rpc(w, message);
                            break;
                        case 0x06: // ATTENTION
                            Done(w, 0xFD, 0x0020, 0, 0);
                            break;
                        default:
                            Error(w, 0, "Only stored procedure calls are served here");
                            Done(w, 0xFD, 0x0002, 0, 0);
                            break;
                    }
                    Send(stream, reply.ToArray());
                }
            }
        }

        private static void Login(BinaryWriter w)
        {
            // The database is always reported as PeltabexFB, whatever the login asked for, whereas
            // SQL Server switches to the database named in the login or to the login's default.
            EnvChange(w, 1, "PeltabexFB", "master");
            w.Write((byte)0xE3); // ENVCHANGE 7: SQL collation
            w.Write((ushort)8);
            w.Write((byte)7);
            w.Write((byte)5);
            w.Write(Collation);
            w.Write((byte)0);
            // The packet size is fixed at 4096 bytes whatever size the login requests, whereas SQL
            // Server takes the size the client asks for, within its limits.
            EnvChange(w, 4, PacketSize.ToString(), PacketSize.ToString());
            string program = "PeltabexFB stand-in";
            w.Write((byte)0xAD); // LOGINACK
            w.Write((ushort)(1 + 4 + 1 + 2 * program.Length + 4));
            w.Write((byte)1);
            w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            BVarChar(w, program);
            w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            Done(w, 0xFD, 0, 0, 0);
        }

        private static void Rpc(BinaryWriter w, byte[] m)
        {
            int pos = BitConverter.ToInt32(m, 0); // skip ALL_HEADERS
            // Only a procedure sent by name is read here, whereas SQL Server also accepts one sent
            // by number, signalled by a name length of 0xFFFF, as SqlClient does for
            // sp_executesql.
            int nameLength = BitConverter.ToUInt16(m, pos);
            string procedure = Encoding.Unicode.GetString(m, pos + 2, nameLength * 2);
            pos += 2 + nameLength * 2 + 2;

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            // An output parameter's name and its ordinal in the request, for RETURNVALUE.
            Dictionary<string, int> outputs = new Dictionary<string, int>();
            try
            {
                while (pos < m.Length)
                {
                    string name = Encoding.Unicode.GetString(m, pos + 1, m[pos] * 2);
                    pos += 1 + m[pos] * 2;
                    if ((m[pos++] & 0x01) != 0) outputs[name] = parameters.Count;
                    parameters[name] = ReadValue(m, ref pos);
                }

                PeltabexFB.Result result = Database.Run(procedure, parameters);
                if (result.Columns != null)
                {
                    // Column types are taken from the first row, as INT or NVARCHAR, so with no
                    // rows every column goes out as NVARCHAR, whereas SQL Server sends the
                    // declared types whatever the rows.
                    bool[] isInt = result.Columns.Select((c, i) => result.Rows.Count > 0 && result.Rows[0][i] != null && result.Rows[0][i].Type == JTokenType.Integer).ToArray();
                    ColumnMetadata(w, result.Columns, isInt);
                    foreach (JToken[] row in result.Rows)
                    {
                        w.Write((byte)0xD1);
                        for (int i = 0; i < row.Length; i++)
                        {
                            WriteValue(w, isInt[i], row[i] == null || row[i].Type == JTokenType.Null ? null : isInt[i] ? (object)(int)row[i] : (string)row[i]);
                        }
                    }
                }
                Done(w, 0xFF, 0x0011, result.Columns != null ? 0xC1 : 0xC5, result.RowsAffected);
                w.Write((byte)0x79); // RETURNSTATUS
                // The return status is always 0, whereas SQL Server sends the value the procedure
                // returns.
                w.Write(0);
                foreach (KeyValuePair<string, int> output in outputs)
                {
                    object value = parameters[output.Key];
                    w.Write((byte)0xAC); // RETURNVALUE
                    w.Write((ushort)output.Value);
                    BVarChar(w, output.Key);
                    w.Write((byte)0x01);
                    w.Write(0u);
                    w.Write((ushort)0x0001);
                    TypeInfo(w, value is int);
                    WriteValue(w, value is int, value);
                }
                Done(w, 0xFE, 0, 0, 0);
            }
            catch (Exception ex)
            {
                Console.WriteLine("SQL Server: " + procedure + " failed: " + ex.Message);
                // Every failure is reported as error 2812 with class 16, the number SQL Server
                // uses for a procedure it cannot find, whatever the actual cause.
                Error(w, 2812, ex.Message);
                Done(w, 0xFE, 0x0002, 0, 0);
            }
        }

        /// <summary>Reads a parameter's TYPE_INFO and value: INTN and NVARCHAR, as AddWithValue sends ints and strings.</summary>
        private static object ReadValue(byte[] m, ref int pos)
        {
            byte type = m[pos++];
            if (type == 0x26)
            {
                pos++; // max length
                int length = m[pos++];
                object value = length == 0 ? null : length == 8 ? (object)BitConverter.ToInt64(m, pos) : length == 4 ? BitConverter.ToInt32(m, pos) : length == 2 ? BitConverter.ToInt16(m, pos) : (int)m[pos];
                pos += length;
                return value;
            }
            if (type == 0xE7 && BitConverter.ToUInt16(m, pos) != 0xFFFF)
            {
                pos += 2 + 5; // max length, collation
                int length = BitConverter.ToUInt16(m, pos);
                pos += 2;
                if (length == 0xFFFF) return null;
                pos += length;
                return Encoding.Unicode.GetString(m, pos - length, length);
            }
            throw new NotSupportedException("Parameter type 0x" + type.ToString("X2") + " is not served here");
        }

        private static void ColumnMetadata(BinaryWriter w, string[] columns, bool[] isInt)
        {
            w.Write((byte)0x81);
            w.Write((ushort)columns.Length);
            for (int i = 0; i < columns.Length; i++)
            {
                w.Write(0u); // user type
                w.Write((ushort)0x0001); // nullable
                TypeInfo(w, isInt[i]);
                BVarChar(w, columns[i]);
            }
        }

        private static void TypeInfo(BinaryWriter w, bool isInt)
        {
            if (isInt)
            {
                w.Write(new byte[] { 0x26, 4 });
            }
            else
            {
                w.Write((byte)0xE7);
                w.Write((ushort)8000);
                w.Write(Collation);
            }
        }

        private static void WriteValue(BinaryWriter w, bool isInt, object value)
        {
            if (isInt)
            {
                w.Write((byte)(value == null ? 0 : 4));
                if (value != null) w.Write(Convert.ToInt32(value));
            }
            else if (value == null)
            {
                w.Write((ushort)0xFFFF);
            }
            else
            {
                byte[] text = Encoding.Unicode.GetBytes(value.ToString());
                w.Write((ushort)text.Length);
                w.Write(text);
            }
        }

        private static void EnvChange(BinaryWriter w, byte type, string value, string old)
        {
            w.Write((byte)0xE3);
            w.Write((ushort)(1 + 1 + 2 * value.Length + 1 + 2 * old.Length));
            w.Write(type);
            BVarChar(w, value);
            BVarChar(w, old);
        }

        private static void Error(BinaryWriter w, int number, string message)
        {
            string server = "PeltabexFB stand-in";
            w.Write((byte)0xAA);
            w.Write((ushort)(4 + 1 + 1 + 2 + 2 * message.Length + 1 + 2 * server.Length + 1 + 4));
            w.Write(number);
            w.Write((byte)1); // state
            w.Write((byte)16); // class
            w.Write((ushort)message.Length);
            w.Write(Encoding.Unicode.GetBytes(message));
            BVarChar(w, server);
            BVarChar(w, "");
            w.Write(0);
        }

        private static void Done(BinaryWriter w, byte token, int status, int command, long rows)
        {
            w.Write(token);
            w.Write((ushort)status);
            w.Write((ushort)command);
            w.Write(rows);
        }

        private static void BVarChar(BinaryWriter w, string value)
        {
            w.Write((byte)value.Length);
            w.Write(Encoding.Unicode.GetBytes(value));
        }

        /// <summary>Reads the packets of one message, up to the one marked end of message.</summary>
        private static byte[] ReadMessage(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            type = 0;
            while (true)
            {
                byte[] header = ReadExactly(stream, 8);
                if (header == null) return null;
                type = header[0];
                byte[] body = ReadExactly(stream, (header[2] << 8 | header[3]) - 8);
                if (body == null) return null;
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) return message.ToArray();
            }
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0, n; read < count; read += n)
            {
                if ((n = stream.Read(buffer, read, count - read)) == 0) return null;
            }
            return buffer;
        }

        /// <summary>Sends a reply as tabular-result packets of at most PacketSize bytes.</summary>
        private static void Send(Stream stream, byte[] reply)
        {
            byte packetId = 1;
            int offset = 0;
            do
            {
                int length = Math.Min(PacketSize - 8, reply.Length - offset);
                bool last = offset + length == reply.Length;
                stream.Write(new byte[] { 0x04, (byte)(last ? 0x01 : 0x00), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, packetId++, 0 }, 0, 8);
                stream.Write(reply, offset, length);
                offset += length;
            }
            while (offset < reply.Length);
        }
    }
}

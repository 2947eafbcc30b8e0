// SQL Server stand-in (SQL Server can't be had on these machines): speaks as much of SQL Server's
// protocol, TDS, as System.Data.SqlClient needs to log in and run SQL batches, and runs each batch
// on MariaDB in sql_mode MSSQL. Usage: SqlServer <port> <MariaDB connection string>
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using MySqlConnector;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Task.Run(() => Serve(client, args[1]));
            }
        }

        private static void Serve(TcpClient client, string mariaDb)
        {
            using (client)
            using (MySqlConnection connection = new MySqlConnection(mariaDb))
            {
                connection.Open();
                new MySqlCommand("SET sql_mode='MSSQL'", connection).ExecuteNonQuery();
                NetworkStream stream = client.GetStream();
                MemoryStream message = new MemoryStream();
                byte[] header = new byte[8];
                while (ReadFully(stream, header))
                {
                    byte[] data = new byte[((header[2] << 8) | header[3]) - 8];
                    if (!ReadFully(stream, data))
                    {
                        return;
                    }
                    message.Write(data, 0, data.Length);
                    if ((header[1] & 0x01) == 0)
                    {
                        continue;
                    }
                    MemoryStream reply = new MemoryStream();
                    BinaryWriter writer = new BinaryWriter(reply, Encoding.Unicode);
                    // Packet types other than prelogin, login and SQL batch, such as RPC requests
                    // and attention signals, get no reply here, because Send writes nothing for an
                    // empty reply; SQL Server answers both.
                    if (header[0] == 0x12)
                    {
                        // PRELOGIN: VERSION at 11, ENCRYPTION at 17 (0x02: not supported).
                        writer.Write(new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 10, 0, 0, 0, 0, 0, 0x02 });
                    }
                    else if (header[0] == 0x10)
                    {
                        // LOGIN7: any login is taken. LOGINACK, TDS 7.4, server version 10.0.
                        string name = "SqlServer";
                        writer.Write((byte)0xAD);
                        writer.Write((short)(10 + name.Length * 2));
                        writer.Write(new byte[] { 1, 0x74, 0, 0, 0x04, (byte)name.Length });
                        writer.Write(name.ToCharArray());
                        writer.Write(new byte[] { 10, 0, 0, 0 });
                        WriteDone(writer, 0, 0);
                    }
                    else if (header[0] == 0x01)
                    {
                        byte[] batch = message.ToArray();
                        int skip = BitConverter.ToInt32(batch, 0);
                        Run(writer, connection, Encoding.Unicode.GetString(batch, skip, batch.Length - skip));
                    }
                    message.SetLength(0);
                    Send(stream, reply.ToArray());
                }
            }
        }

        private static void Run(BinaryWriter writer, MySqlConnection connection, string sql)
        {
            try
            {
                using (MySqlDataReader reader = new MySqlCommand(sql, connection).ExecuteReader())
                {
                    // Only the first result of a batch is returned here, since NextResult is never
                    // called, while SQL Server sends a result and done token for each statement.
                    if (reader.FieldCount == 0)
                    {
                        WriteDone(writer, 0x10, reader.RecordsAffected);
                        return;
                    }
                    writer.Write((byte)0x81);
                    writer.Write((short)reader.FieldCount);
                    bool[] isInt = new bool[reader.FieldCount];
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        writer.Write(0);
                        writer.Write((short)1);
                        isInt[i] = reader.GetFieldType(i) == typeof(int);
                        // Only int columns keep their type here. Every other column, numbers and
                        // dates included, goes out as text from Convert.ToString, where SQL Server
                        // sends each column in its own type.
                        if (isInt[i])
                        {
                            writer.Write(new byte[] { 0x26, 4 });
                        }
                        else
                        {
                            writer.Write(new byte[] { 0xE7, 0x40, 0x1F, 0x09, 0x04, 0xD0, 0x00, 0x34 });
                        }
                        writer.Write((byte)reader.GetName(i).Length);
                        writer.Write(reader.GetName(i).ToCharArray());
                    }
                    long rows = 0;
                    while (reader.Read())
                    {
                        rows++;
                        writer.Write((byte)0xD1);
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            if (reader.IsDBNull(i))
                            {
                                writer.Write(isInt[i] ? new byte[] { 0 } : new byte[] { 0xFF, 0xFF });
                            }
                            else if (isInt[i])
                            {
                                writer.Write((byte)4);
                                writer.Write(reader.GetInt32(i));
                            }
                            else
                            {
                                string value = Convert.ToString(reader.GetValue(i));
                                writer.Write((short)(value.Length * 2));
                                writer.Write(value.ToCharArray());
                            }
                        }
                    }
                    WriteDone(writer, 0x10, rows);
                }
            }
            catch (MySqlException e)
            {
                // ERROR: number, state 1, class 16, message, no server or procedure name, line 1.
                writer.Write((byte)0xAA);
                writer.Write((short)(14 + e.Message.Length * 2));
                // The MariaDB error number is sent as is, and every error gets class 16, unlike
                // SQL Server's own numbers and severities.
                writer.Write(e.Number);
                writer.Write(new byte[] { 1, 16 });
                writer.Write((short)e.Message.Length);
                writer.Write(e.Message.ToCharArray());
                writer.Write(new byte[] { 0, 0 });
                writer.Write(1);
                WriteDone(writer, 0x02, 0);
            }
        }

        private static void WriteDone(BinaryWriter writer, short status, long rows)
        {
            writer.Write((byte)0xFD);
            writer.Write(status);
            writer.Write((short)0);
            writer.Write(rows);
        }

        private static void Send(NetworkStream stream, byte[] reply)
        {
            for (int offset = 0, id = 1; offset < reply.Length; offset += 4088, id++)
            {
                int size = Math.Min(4088, reply.Length - offset);
                byte last = (byte)(offset + size == reply.Length ? 1 : 0);
                stream.Write(new byte[] { 0x04, last, (byte)((size + 8) >> 8), (byte)(size + 8), 0, 0, (byte)id, 0 }, 0, 8);
                stream.Write(reply, offset, size);
            }
        }

        private static bool ReadFully(NetworkStream stream, byte[] buffer)
        {
            for (int read = 0, count; read < buffer.Length; read += count)
            {
                count = stream.Read(buffer, read, buffer.Length - read);
                if (count == 0)
                {
                    return false;
                }
            }
            return true;
        }
    }
}

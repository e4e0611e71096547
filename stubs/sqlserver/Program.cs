// SQL Server stand-in. SQL Server can't run here, so this small program stands in for it: it listens
// on 127.0.0.1, speaks the part of the TDS protocol that System.Data.SqlClient uses (login without TLS,
// SQL batches, procedure calls with output parameters, sp_executesql, transactions) and hands every
// statement to PostgreSQL. The convention with db/:
// - A procedure call `name` (brackets and `dbo.` dropped) runs `SELECT * FROM name($1::jsonb)`; $1 holds
//   every parameter sent, keyed by its name lower-cased without '@', its value as text (JSON null for
//   NULL). A parameter whose C# value is null is not sent, so its key is missing; a name sent twice is
//   refused.
// - The function's refcursor columns are the result sets, in order; a column named like an output
//   parameter fills it (`OUT errorcode bigint` fills @ErrorCode).
// - SQL text runs as given, its @names as parameters. A client transaction is BEGIN ... COMMIT or
//   ROLLBACK on that client's PostgreSQL connection; outside one each request is its own. A
//   PostgreSQL error reaches the caller as a SqlException with its message.
// Settings: SQLSERVER_PORT (default 14330) and PG_CONNECTION (an Npgsql connection string).
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

int port = int.Parse(Environment.GetEnvironmentVariable("SQLSERVER_PORT") ?? "14330");
string pg = Environment.GetEnvironmentVariable("PG_CONNECTION") ?? "Host=127.0.0.1;Port=54330;Username=postgres;Database=rx";
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}");
while (true)
{
    var client = await listener.AcceptTcpClientAsync();
    new Thread(new Session(client, pg).Run) { IsBackground = true }.Start();
}

/// <summary>One client connection, with its own PostgreSQL connection.</summary>
class Session
{
    const int PacketSize = 4096;
    static readonly Regex Identifier = new("^[A-Za-z_][A-Za-z0-9_]*$");

    readonly TcpClient client;
    readonly NetworkStream stream;
    readonly string pgConnection;
    NpgsqlConnection db;
    bool inTransaction;

    public Session(TcpClient client, string pgConnection)
    {
        this.client = client;
        client.NoDelay = true;
        stream = client.GetStream();
        this.pgConnection = pgConnection;
    }

    public void Run()
    {
        try
        {
            while (true)
            {
                var (type, status, body) = ReadMessage();
                if (body == null)
                    break;
                // Either reset bit rolls back an open transaction here. SQL Server keeps the
                // transaction under the skip-transaction reset bit, and on a reset it also clears
                // session state, which this stub does not.
                if ((status & 0x18) != 0 && inTransaction)
                    Rollback();
                switch (type)
                {
                    case 0x12: Send(PreLogin()); break;
                    case 0x10: Send(Login()); break;
                    case 0x06: var w = new TdsWriter(); w.Done(0xFD, 0x20, 0, 0); Send(w); break;
                    default: Send(Request(type, body)); break;
                }
            }
        }
        catch (IOException) { }
        catch (Exception e) { Console.Error.WriteLine(e); }
        finally
        {
            db?.Dispose();
            client.Dispose();
        }
    }

    (byte, byte, byte[]) ReadMessage()
    {
        var body = new MemoryStream();
        byte[] head = new byte[8];
        while (true)
        {
            if (!ReadExactly(head))
                return (0, 0, null);
            int length = head[2] << 8 | head[3];
            byte[] part = new byte[length - 8];
            if (!ReadExactly(part))
                return (0, 0, null);
            body.Write(part);
            if ((head[1] & 1) != 0)
                return (head[0], head[1], body.ToArray());
        }
    }

    bool ReadExactly(byte[] buffer)
    {
        try { stream.ReadExactly(buffer); return true; }
        catch (EndOfStreamException) { return false; }
    }

    void Send(TdsWriter w)
    {
        byte[] data = w.ToArray();
        int offset = 0;
        do
        {
            int n = Math.Min(PacketSize - 8, data.Length - offset);
            bool last = offset + n == data.Length;
            stream.Write(new byte[] { 4, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, 1, 0 });
            stream.Write(data, offset, n);
            offset += n;
        } while (offset < data.Length);
    }

    static TdsWriter PreLogin()
    {
        var options = new (byte, byte[])[] { (0, new byte[] { 0x0F, 0, 0x07, 0xD0, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (3, new byte[0]), (4, new byte[] { 0 }) };
        var w = new TdsWriter();
        int offset = options.Length * 5 + 1;
        foreach (var (option, value) in options)
        {
            w.U8(option);
            w.U8((byte)(offset >> 8)); w.U8((byte)offset);
            w.U8(0); w.U8((byte)value.Length);
            offset += value.Length;
        }
        w.U8(0xFF);
        foreach (var (_, value) in options)
            w.Raw(value);
        return w;
    }

    /// <summary>
    /// The login packet is never read, so any user name and password are accepted and the database
    /// is always reported as rx. SQL Server checks the credentials and opens the database that was
    /// asked for.
    /// </summary>
    TdsWriter Login()
    {
        db = new NpgsqlConnection(pgConnection);
        db.Open();
        var w = new TdsWriter();
        w.EnvChange(1, TdsWriter.BVarcharBytes("rx"), TdsWriter.BVarcharBytes("master"));
        w.EnvChange(7, new byte[] { 5 }.Concat(TdsType.DefaultCollation).ToArray(), new byte[] { 0 });
        var ack = new TdsWriter();
        ack.U8(1); ack.Raw(new byte[] { 0x74, 0, 0, 4 }); ack.BVarchar("stand-in"); ack.Raw(new byte[] { 15, 0, 7, 0xD0 });
        byte[] ackBytes = ack.ToArray();
        w.U8(0xAD); w.U16((ushort)ackBytes.Length); w.Raw(ackBytes);
        w.EnvChange(4, TdsWriter.BVarcharBytes(PacketSize.ToString()), TdsWriter.BVarcharBytes(PacketSize.ToString()));
        w.Done(0xFD, 0, 0, 0);
        return w;
    }

    /// <summary>Runs a batch, an RPC or a transaction request and gives the whole answer.</summary>
    TdsWriter Request(byte type, byte[] body)
    {
        var r = new TdsReader(body);
        r.SkipAllHeaders();
        if (type == 14)
            return Transaction(r.U16());
        string procedure = null;
        bool implicitTransaction = !inTransaction;
        try
        {
            Execute(implicitTransaction ? "BEGIN" : "SAVEPOINT standin");
            var w = new TdsWriter();
            if (type == 1)
                Batch(w, r.Ucs2((body.Length - r.Pos) / 2), null);
            else
                procedure = Rpc(w, r);
            Execute(implicitTransaction ? "COMMIT" : "RELEASE SAVEPOINT standin");
            return w;
        }
        catch (Exception e) when (e is NpgsqlException or NotSupportedException or InvalidOperationException or FormatException or InvalidCastException or OverflowException)
        {
            Execute(implicitTransaction ? "ROLLBACK" : "ROLLBACK TO SAVEPOINT standin");
            var w = new TdsWriter();
            w.Error(e is PostgresException pe ? pe.MessageText : e.Message, procedure);
            w.Done(0xFD, 0x02, 0, 0);
            return w;
        }
    }

    void Execute(string sql)
    {
        using var cmd = new NpgsqlCommand(sql, db);
        cmd.ExecuteNonQuery();
    }

    TdsWriter Transaction(ushort request)
    {
        var w = new TdsWriter();
        // Every transaction gets this same descriptor, and any request kind other than begin,
        // commit and rollback only gets a DONE. SQL Server gives each transaction its own
        // descriptor and carries out the other kinds.
        byte[] descriptor = new byte[] { 8, 1, 0, 0, 0, 0, 0, 0, 0 };
        if (request == 5)
        {
            if (!inTransaction)
                Execute("BEGIN");
            inTransaction = true;
            w.EnvChange(8, descriptor, new byte[] { 0 });
        }
        else if (request == 7 || request == 8)
        {
            if (inTransaction)
            {
                if (request == 7) Execute("COMMIT"); else Rollback();
            }
            inTransaction = false;
            w.EnvChange(request == 7 ? (byte)9 : (byte)10, new byte[] { 0 }, descriptor);
        }
        w.Done(0xFD, 0, 0, 0);
        return w;
    }

    void Rollback()
    {
        Execute("ROLLBACK");
        inTransaction = false;
    }

    /// <summary>SQL text as given; @names become parameters, every value sent as text.</summary>
    void Batch(TdsWriter w, string sql, List<(string Name, TdsType Type, object Value, bool Output)> parameters)
    {
        using var cmd = new NpgsqlCommand(sql, db);
        foreach (var p in parameters ?? new())
            cmd.Parameters.Add(new NpgsqlParameter(p.Name.TrimStart('@'), NpgsqlDbType.Unknown) { Value = (object)TdsType.Text(p.Value) ?? DBNull.Value });
        using var reader = cmd.ExecuteReader();
        do
        {
            if (reader.FieldCount > 0)
            {
                WriteResult(w, reader);
                w.Done(0xFD, 0x11, 0xC1, 0);
            }
        } while (reader.NextResult());
        reader.Close();
        w.Done(0xFD, 0x10, 0xC1, Math.Max(reader.RecordsAffected, 0));
    }

    static void WriteResult(TdsWriter w, NpgsqlDataReader reader)
    {
        var names = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToArray();
        var rows = new List<object[]>();
        while (reader.Read())
        {
            var row = new object[reader.FieldCount];
            for (int i = 0; i < row.Length; i++)
                row[i] = reader.IsDBNull(i) ? null : Plain(reader.GetValue(i));
            rows.Add(row);
        }
        var types = new TdsType[names.Length];
        for (int i = 0; i < types.Length; i++)
        {
            Type clr = reader.GetFieldType(i);
            if (clr == typeof(DateOnly))
                clr = typeof(DateTime);
            // Columns are narrowed to a few wire types: smallint arrives as int, real as float,
            // and anything else, such as uuid, as nvarchar text. SqlClient therefore sees other
            // types than SQL Server would send.
            types[i] = TdsType.Answer(clr == typeof(DateTime) || IsPlainType(clr) ? clr : typeof(string), rows.Select(row => row[i]));
            if (types[i].Code == 0xE7)
                foreach (var row in rows)
                    row[i] = TdsType.Text(row[i]);
        }
        w.ResultSet(names, types, rows);
    }

    static bool IsPlainType(Type t) => t == typeof(short) || t == typeof(int) || t == typeof(long) || t == typeof(bool) || t == typeof(float)
        || t == typeof(double) || t == typeof(decimal) || t == typeof(byte[]) || t == typeof(string);

    static object Plain(object value) => value switch
    {
        DateTime dt when dt.Kind == DateTimeKind.Utc => dt.ToLocalTime(),
        DateOnly day => day.ToDateTime(TimeOnly.MinValue),
        _ => value
    };

    /// <summary>A procedure call; sp_executesql runs its statement as a batch.</summary>
    string Rpc(TdsWriter w, TdsReader r)
    {
        ushort nameLength = r.U16();
        string name = nameLength == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "?") : r.Ucs2(nameLength);
        r.U16();
        var parameters = new List<(string Name, TdsType Type, object Value, bool Output)>();
        while (!r.AtEnd)
        {
            string paramName = r.BVarchar();
            byte status = r.U8();
            var type = TdsType.Read(r);
            object value = type.ReadValue(r);
            // A C# null goes out flagged "default value": the procedure never sees the parameter.
            if ((status & 2) == 0)
                parameters.Add((paramName, type, value, (status & 1) != 0));
        }
        if (name == "sp_executesql")
        {
            Batch(w, (string)parameters[0].Value, parameters.Skip(2).ToList());
            return null;
        }
        name = name.Replace("[", "").Replace("]", "");
        if (name.StartsWith("dbo.", StringComparison.OrdinalIgnoreCase))
            name = name[4..];
        if (!Identifier.IsMatch(name))
            throw new NotSupportedException($"'{name}' is not a procedure name");

        var json = new Dictionary<string, string>();
        foreach (var p in parameters)
            if (!json.TryAdd(p.Name.TrimStart('@').ToLowerInvariant(), TdsType.Text(p.Value)))
                throw new InvalidOperationException($"Parameter '{p.Name}' was supplied multiple times.");
        var outputs = new Dictionary<string, object>();
        var cursors = new List<string>();
        using (var cmd = new NpgsqlCommand($"SELECT * FROM {name}($1::jsonb)", db))
        {
            cmd.Parameters.Add(new NpgsqlParameter { Value = JsonSerializer.Serialize(json) });
            using var reader = cmd.ExecuteReader();
            if (reader.Read())
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    if (reader.GetDataTypeName(i) == "refcursor")
                    {
                        if (!reader.IsDBNull(i))
                            cursors.Add(reader.GetString(i));
                    }
                    else
                        outputs[reader.GetName(i)] = reader.IsDBNull(i) ? null : Plain(reader.GetValue(i));
                }
        }
        foreach (string cursor in cursors)
        {
            using var fetch = new NpgsqlCommand($"FETCH ALL FROM \"{cursor.Replace("\"", "\"\"")}\"", db);
            using var reader = fetch.ExecuteReader();
            WriteResult(w, reader);
            w.Done(0xFF, 0x11, 0xC1, 0);
        }
        // The return status is always 0 here, whereas SQL Server sends the procedure's RETURN
        // value.
        w.U8(0x79);
        w.I32(0);
        for (ushort ordinal = 0; ordinal < parameters.Count; ordinal++)
        {
            var p = parameters[ordinal];
            if (!p.Output)
                continue;
            // An output parameter that the function returns no column for comes back as NULL, even
            // when its input value was set. In SQL Server an unassigned OUTPUT parameter keeps its
            // input value.
            outputs.TryGetValue(p.Name.TrimStart('@').ToLowerInvariant(), out object value);
            var type = p.Type.AnswerFor(value);
            w.U8(0xAC);
            w.U16(ordinal);
            w.BVarchar(p.Name.StartsWith('@') ? p.Name : "@" + p.Name);
            w.U8(1);
            w.I32(0);
            w.U16(1);
            type.WriteInfo(w);
            type.WriteValue(w, type.Code == 0xE7 ? TdsType.Text(value) : value);
        }
        w.Done(0xFE, 0, 0xE0, 0);
        return name;
    }
}

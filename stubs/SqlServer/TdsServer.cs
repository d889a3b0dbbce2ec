// Stand-in for SQL Server, for this project's tests and example only (it is not the real server).
// This file is the TDS listener: it accepts connections on 127.0.0.1, reassembles request packets, answers PRELOGIN
// and LOGIN7 (any login), runs SQL batches and RPCs (sp_executesql and the procedures of Procedures.cs) against the
// one SQLite database, one request at a time, and answers Attention.
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn;

/// <summary>
/// Each accepted connection gets its own background thread and Session, but all of them share one
/// SqlEngine, whose lock lets only one request run at a time across every connection, whereas SQL
/// Server runs sessions concurrently. Dispose stops the listener, closes the tracked clients, then
/// disposes the engine under that lock.
/// </summary>
public sealed class TdsServer : IDisposable
{
    readonly TcpListener listener;
    readonly SqlEngine engine;
    readonly List<TcpClient> clients = new();
    volatile bool disposed;

    static TdsServer() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

    /// <summary>Builds a fresh database from the schema file and listens on 127.0.0.1 (port 0 = any free port).</summary>
    public TdsServer(string schemaPath, int port = 0)
    {
        engine = new SqlEngine(schemaPath);
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        new Thread(Accept) { IsBackground = true, Name = "tds-accept" }.Start();
    }

    public int Port { get; }

    public string ConnectionString => $"Data Source=127.0.0.1,{Port};Initial Catalog=docs;User ID=sa;Password=x;Encrypt=false";

    void Accept()
    {
        while (!disposed)
        {
            TcpClient client;
            try { client = listener.AcceptTcpClient(); }
            catch (Exception) { return; }
            lock (clients)
            {
                if (disposed) { client.Dispose(); return; }
                clients.Add(client);
            }
            new Thread(() => Serve(client)) { IsBackground = true, Name = "tds-session" }.Start();
        }
    }

    void Serve(TcpClient client)
    {
        try { client.NoDelay = true; new Session(engine, client.GetStream()).Run(); }
        catch (Exception) { /* client gone or server stopped */ }
        finally
        {
            lock (clients) clients.Remove(client);
            client.Dispose();
        }
    }

    /// <summary>Stops listening and closes the client connections and the database.</summary>
    public void Dispose()
    {
        if (disposed) return;
        disposed = true;
        listener.Stop();
        lock (clients)
        {
            foreach (var c in clients) c.Dispose();
            clients.Clear();
        }
        lock (engine.Lock) engine.Dispose();
    }
}

/// <summary>A parameter of an RPC request as received: name with '@', output flag, wire type and decoded value
/// (null, long, bool, double, DateTime, string or byte[]).</summary>
public sealed class TdsParam
{
    public string Name { get; internal set; }
    public bool IsOutput { get; internal set; }
    public byte Type { get; internal set; }
    public int MaxLen { get; internal set; }
    public object Value { get; internal set; }
}

/// <summary>One client connection: its requests in order, and its SET state.</summary>
internal sealed class Session
{
    readonly SqlEngine engine;
    readonly Stream stream;
    bool fmtOnly, browse;

    public Session(SqlEngine engine, Stream stream) { this.engine = engine; this.stream = stream; }

    public void Run()
    {
        while (true)
        {
            var header = new byte[8];
            var body = new MemoryStream();
            byte type = 0, status = 0;
            for (bool first = true; ; first = false)   // reassemble the message up to the packet with EOM
            {
                stream.ReadExactly(header);
                var payload = new byte[((header[2] << 8) | header[3]) - 8];
                stream.ReadExactly(payload);
                if (first) { type = header[0]; status = header[1]; }
                body.Write(payload);
                if ((header[1] & 0x01) != 0) break;
            }
            // Only these two SET flags are cleared, whereas SQL Server's connection reset also
            // restores the rest of the session's state.
            if ((status & 0x18) != 0) fmtOnly = browse = false;   // RESETCONNECTION: a pooled connection starts clean
            var w = new TdsWriter();
            Handle(type, body.ToArray(), w);
            w.Send(stream);
        }
    }

    void Handle(byte type, byte[] msg, TdsWriter w)
    {
        switch (type)
        {
            // Unlike SQL Server, which can negotiate TLS, this reply always declares encryption
            // unsupported, so a client that requires encryption cannot connect.
            case 0x12:   // PRELOGIN: VERSION, ENCRYPTION = not supported, INSTOPT, THREADID (empty), MARS off
                w.Raw([0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 0, 4, 0, 34, 0, 1, 0xFF,
                       15, 0, 0x07, 0xD0, 0, 0, 2, 0, 0]);
                return;
            // The login body is never read, so credentials are not checked, and the reply always
            // names the docs database, whatever catalog the client asked for.
            case 0x10:   // LOGIN7: any login
                w.LoginAck();
                w.EnvCollation();
                w.EnvChange(1, "docs", "master");
                w.EnvChange(4, TdsWriter.PacketSize.ToString(), TdsWriter.PacketSize.ToString());
                w.Done(TdsWriter.DoneToken, 0, 0, 0);
                return;
            case 0x06:   // Attention
                w.Done(TdsWriter.DoneToken, TdsWriter.Attn, 0, 0);
                return;
        }
        lock (engine.Lock)
        {
            if (type == 0x01)
            {
                int headers = BitConverter.ToInt32(msg, 0);
                RunSql(Encoding.Unicode.GetString(msg, headers, msg.Length - headers), null, w, TdsWriter.DoneToken);
                w.FinishBatch();
            }
            else if (type == 0x03) Rpc(msg, w);
            else
            {
                // Only PRELOGIN, LOGIN7, Attention, SQL batch and RPC messages are handled here.
                // Other request types that SQL Server accepts, such as bulk load or transaction
                // manager requests, get this error.
                w.ErrorToken(50000, $"The SQL Server stand-in does not support TDS message type 0x{type:X2}.");
                w.Done(TdsWriter.DoneToken, TdsWriter.Error, 0, 0);
            }
        }
    }

    /// <summary>Runs the statements of a T-SQL text, one DONE each; stops at the first error.</summary>
    bool RunSql(string sql, List<TdsParam> args, TdsWriter w, byte doneToken)
    {
        var bind = args?.Select(a => (a.Name, a.Value)).ToList();
        try
        {
            foreach (string stmt in SqlTranslator.Translate(sql))
            {
                string word = Regex.Match(stmt, @"^\w+").Value.ToLowerInvariant();
                if (word == "set")
                {
                    var m = Regex.Match(stmt, @"^SET\s+(FMTONLY|NO_BROWSETABLE)\s+(ON|OFF)$", RegexOptions.IgnoreCase);
                    bool on = m.Success && m.Groups[2].Value.Equals("ON", StringComparison.OrdinalIgnoreCase);
                    if (m.Success && m.Groups[1].Value.Equals("FMTONLY", StringComparison.OrdinalIgnoreCase)) fmtOnly = on;
                    else if (m.Success) browse = on;
                    w.Done(doneToken, TdsWriter.More, 0, 0);
                    continue;
                }
                if (fmtOnly && word != "select" && word != "with") { w.Done(doneToken, TdsWriter.More, 0, 0); continue; }
                using var cmd = engine.Command(stmt, bind);
                using var r = cmd.ExecuteReader();
                if (r.FieldCount > 0)
                {
                    var rs = engine.Read(r, fmtOnly);
                    w.Result(rs, browse);
                    w.Done(doneToken, TdsWriter.More | TdsWriter.Count, 0xC1, rs.Rows.Count);
                }
                else
                {
                    int cur = CurCmd(word);
                    w.Done(doneToken, (ushort)(TdsWriter.More | (cur != 0 ? TdsWriter.Count : 0)), cur, cur != 0 ? r.RecordsAffected : 0);
                }
            }
            return true;
        }
        catch (Exception e)
        {
            w.ErrorToken(50000, e.Message);
            w.Done(doneToken, TdsWriter.Error | TdsWriter.More, 0, 0);
            return false;
        }
    }

    internal static int CurCmd(string firstWord) => firstWord switch { "insert" => 0xC3, "delete" => 0xC4, "update" => 0xC5, _ => 0 };

    void Rpc(byte[] msg, TdsWriter w)
    {
        string proc = "";
        List<TdsParam> ps;
        try
        {
            var r = new TdsReader(msg) { Pos = BitConverter.ToInt32(msg, 0) };
            int nameLen = r.U16();
            // Of the well-known procedure IDs, only 10 (sp_executesql) is recognised here. Any
            // other ID, such as those of the cursor procedures SQL Server provides, becomes a
            // "#id" name.
            if (nameLen == 0xFFFF) { int id = r.U16(); proc = id == 10 ? "sp_executesql" : "#" + id; }
            else proc = r.Chars(nameLen);
            proc = proc.Replace("[", "").Replace("]", "");
            proc = proc.Substring(proc.LastIndexOf('.') + 1);
            r.U16();   // option flags
            ps = new List<TdsParam>();
            while (r.Pos < msg.Length && msg[r.Pos] < 0x80) ps.Add(r.Param());
        }
        catch (Exception e)
        {
            w.ErrorToken(50000, e.Message, proc);
            w.Done(TdsWriter.DoneProc, TdsWriter.Error, 0, 0);
            return;
        }

        if (proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
        {
            var saved = (fmtOnly, browse);   // SET inside sp_executesql lasts until its end, as in SQL Server
            bool ok = ps.Count > 0 && RunSql(Values.Text(ps[0].Value), ps.Skip(2).ToList(), w, TdsWriter.DoneInProc);
            (fmtOnly, browse) = saved;
            if (ok) w.ReturnStatus(0);
            w.Done(TdsWriter.DoneProc, ok ? (ushort)0 : TdsWriter.Error, 0, 0);
            return;
        }

        var call = new ProcCall(proc, engine, w, ps);
        try
        {
            if (!Procedures.Invoke(call))
            {
                w.ErrorToken(2812, $"Could not find stored procedure '{proc}'.", proc);
                w.Done(TdsWriter.DoneProc, TdsWriter.Error, 0, 0);
                return;
            }
            w.ReturnStatus(0);
            for (int i = 0; i < ps.Count; i++)
                if (ps[i].IsOutput)
                {
                    object v = call.OutputValue(ps[i]);
                    w.ReturnValue(i, ps[i].Name, ReturnType(ps[i], v), v);
                }
            w.Done(TdsWriter.DoneProc, 0, 0, 0);
        }
        catch (Exception e)
        {
            while (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
            w.ErrorToken(50000, e.Message, proc);
            w.Done(TdsWriter.DoneProc, TdsWriter.Error, 0, 0);
        }
    }

    // An output parameter goes back in its own type family (an int as INTN 4, so `(int)p.Value` works).
    static ColumnInfo ReturnType(TdsParam p, object v) => new()
    {
        Kind = p.Type switch
        {
            0x26 => p.MaxLen == 8 ? ColKind.Int8 : ColKind.Int4,
            0x68 => ColKind.Bit,
            0x6F or 0x2A => ColKind.DateTime,
            0x6D or 0x6A or 0x6C => ColKind.Float,
            0xA5 or 0xAD => ColKind.VarBinMax,
            _ => (Values.Text(v)?.Length ?? 0) > 4000 ? ColKind.NVarCharMax : ColKind.NVarChar,
        },
    };
}

/// <summary>Reads an RPC request body: little-endian numbers, UTF-16 names, parameters with TYPE_INFO and value.</summary>
internal sealed class TdsReader
{
    readonly byte[] b;
    public int Pos;
    public TdsReader(byte[] bytes) => b = bytes;

    public int U8() => b[Pos++];
    public int U16() { int v = BitConverter.ToUInt16(b, Pos); Pos += 2; return v; }
    public int I32() { int v = BitConverter.ToInt32(b, Pos); Pos += 4; return v; }
    public byte[] Take(int n) { var v = b.AsSpan(Pos, n).ToArray(); Pos += n; return v; }
    public string Chars(int n) => Encoding.Unicode.GetString(Take(n * 2));
    ulong U64() { ulong v = BitConverter.ToUInt64(b, Pos); Pos += 8; return v; }

    // PLP value: total length (all ones = NULL), then chunks up to a zero-length one.
    byte[] Plp()
    {
        if (U64() == ulong.MaxValue) return null;
        var ms = new MemoryStream();
        for (int n = I32(); n != 0; n = I32()) ms.Write(Take(n));
        return ms.ToArray();
    }

    public TdsParam Param()
    {
        var p = new TdsParam { Name = Chars(U8()) };
        p.IsOutput = (U8() & 0x01) != 0;
        p.Type = (byte)U8();
        int scale = 0;
        switch (p.Type)
        {
            case 0x26: case 0x68: case 0x6F: case 0x6D: p.MaxLen = U8(); break;
            case 0x6A: case 0x6C: p.MaxLen = U8(); U8(); scale = U8(); break;
            case 0x2A: scale = U8(); break;
            // The five skipped bytes are the collation. At 762, char and varchar data are always
            // decoded as code page 1252, while SQL Server decodes them by that collation.
            case 0xA7: case 0xAF: case 0xE7: case 0xEF: p.MaxLen = U16(); Take(5); break;
            case 0xA5: case 0xAD: p.MaxLen = U16(); break;
            // SQL Server accepts more parameter types than the integer, bit, float, decimal,
            // numeric, datetime, char and binary ones handled here. Any other type fails the whole
            // RPC.
            default: throw new NotSupportedException($"The SQL Server stand-in does not support parameter type 0x{p.Type:X2} ({p.Name}).");
        }
        if (p.Type is 0xA7 or 0xAF or 0xE7 or 0xEF or 0xA5 or 0xAD)
        {
            byte[] data = p.MaxLen == 0xFFFF ? Plp() : U16Bytes();
            p.Value = data == null ? null
                : p.Type is 0xE7 or 0xEF ? Encoding.Unicode.GetString(data)
                : p.Type is 0xA7 or 0xAF ? Encoding.GetEncoding(1252).GetString(data)
                : data;
            return p;
        }
        int len = U8();
        if (len == 0) return p;
        p.Value = p.Type switch
        {
            0x26 => len switch { 1 => (long)U8(), 2 => (long)(short)U16(), 4 => (long)I32(), _ => (long)U64() },
            0x68 => U8() != 0,
            0x6D => len == 4 ? (double)BitConverter.ToSingle(Take(4)) : BitConverter.ToDouble(Take(8)),
            0x6F => len == 4 ? new DateTime(1900, 1, 1).AddDays(U16()).AddMinutes(U16()) : Values.FromSql(I32(), I32()),
            0x2A => DateTime2(len, scale),
            _ => Decimal(len, scale),
        };
        return p;
    }

    byte[] U16Bytes() { int n = U16(); return n == 0xFFFF ? null : Take(n); }

    object DateTime2(int len, int scale)
    {
        var time = new BigInteger(Take(len - 3), isUnsigned: true);
        var days = new BigInteger(Take(3), isUnsigned: true);
        return new DateTime(1, 1, 1).AddDays((double)days).AddTicks((long)time * (long)Math.Pow(10, 7 - scale));
    }

    object Decimal(int len, int scale)
    {
        bool positive = U8() == 1;
        // Decimal and numeric parameters become a double here, so digits beyond double precision
        // are lost, unlike SQL Server, which keeps the exact value.
        double magnitude = (double)new BigInteger(Take(len - 1), isUnsigned: true) / Math.Pow(10, scale);
        return positive ? magnitude : -magnitude;
    }
}

// Stand-in for SQL Server, for this project's tests and example only (it is not the real server).
// This file writes the server's side of TDS 7.4: the tokens of a response (LOGINACK, ENVCHANGE, COLMETADATA,
// TABNAME, COLINFO, ROW, DONE*, RETURNSTATUS, RETURNVALUE, ERROR) and their split into packets of at most 4096 bytes.
using System.Text;

namespace SqlServerStandIn;

/// <summary>
/// Collects the tokens of one TDS response in a memory stream, with FinishBatch marking the last
/// DONE as the end, and Send cuts it into packets. Unlike SQL Server, which splits at the packet
/// size agreed at login and reports its own build, this stub always splits at 4096 bytes and always
/// announces the same version.
/// </summary>
internal sealed class TdsWriter
{
    public const byte DoneToken = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;
    public const ushort More = 0x01, Error = 0x02, Count = 0x10, Attn = 0x20;
    public const int PacketSize = 4096;
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };   // Latin1_General_CI_AS, code page 1252

    readonly MemoryStream ms = new();
    long lastDone = -1;

    public void U8(int v) => ms.WriteByte((byte)v);
    public void U16(int v) { U8(v); U8(v >> 8); }
    public void U32(long v) { U16((int)v); U16((int)(v >> 16)); }
    public void U64(ulong v) { U32((long)(v & 0xFFFFFFFF)); U32((long)(v >> 32)); }
    public void Bytes(byte[] b) => ms.Write(b);
    public void BVarChar(string s) { s ??= ""; U8(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void UsVarChar(string s) { s ??= ""; U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

    // A token with a USHORT length before its body.
    void Token(byte token, Action<TdsWriter> body)
    {
        var inner = new TdsWriter();
        body(inner);
        U8(token);
        U16((int)inner.ms.Length);
        Bytes(inner.ms.ToArray());
    }

    public void Raw(byte[] bytes) => Bytes(bytes);

    public void LoginAck() => Token(0xAD, t =>
    {
        t.U8(1);
        t.Bytes([0x74, 0x00, 0x00, 0x04]);           // TDS 7.4
        t.BVarChar("Microsoft SQL Server");
        t.Bytes([15, 0, 0x07, 0xD0]);                // 15.0.2000
    });

    public void EnvChange(int type, string newValue, string oldValue) => Token(0xE3, t => { t.U8(type); t.BVarChar(newValue); t.BVarChar(oldValue); });

    public void EnvCollation() => Token(0xE3, t => { t.U8(7); t.U8(Collation.Length); t.Bytes(Collation); t.U8(0); });

    public void Done(byte token, ushort status, int curCmd, long count)
    {
        U8(token);
        lastDone = ms.Position;
        U16(status); U16(curCmd); U64((ulong)Math.Max(0, count));
    }

    /// <summary>Clears DONE_MORE on the last DONE written: the end of the answer.</summary>
    public void FinishBatch()
    {
        if (lastDone < 0) { Done(DoneToken, 0, 0, 0); return; }
        var buf = ms.GetBuffer();
        buf[lastDone] &= unchecked((byte)~More);
    }

    public void ErrorToken(int number, string message, string proc = "") => Token(0xAA, t =>
    {
        // State 1 and class 16 are fixed here, and the server name and line number (1) are
        // constants. SQL Server sends the real state, severity, server name and line of each
        // error.
        t.U32(number); t.U8(1); t.U8(16);
        t.UsVarChar(message); t.BVarChar("standin"); t.BVarChar(proc); t.U32(1);
    });

    public void ReturnStatus(int value) { U8(0x79); U32(value); }

    public void ReturnValue(int ordinal, string name, ColumnInfo type, object value)
    {
        object v = Values.Coerce(value, type.Kind.Value);   // before writing, so a bad value leaves no half token
        U8(0xAC); U16(ordinal); BVarChar(name); U8(0x01); U32(0); U16(0x01);
        TypeInfo(type);
        Value(type, v);
    }

    public void Result(ResultSet rs, bool browse)
    {
        U8(0x81); U16(rs.Columns.Count);
        foreach (var c in rs.Columns)
        {
            U32(0);
            // Always flagged nullable: INTN, BITN, ... are the nullable types, and SqlClient misreads them otherwise.
            U16(0x01 | (c.Updatable ? 0x04 : 0) | (c.Identity ? 0x10 : 0));
            TypeInfo(c);
            BVarChar(c.Name.Length > 128 ? c.Name.Substring(0, 128) : c.Name);
        }
        if (browse) BrowseInfo(rs);
        foreach (var row in rs.Rows)
        {
            U8(0xD1);
            for (int i = 0; i < row.Length; i++) Value(rs.Columns[i], row[i]);
        }
    }

    // TABNAME and COLINFO: the base table and key flag of each column, which SqlCommandBuilder needs.
    void BrowseInfo(ResultSet rs)
    {
        var tables = rs.Columns.Where(c => c.BaseTable != null).Select(c => c.BaseTable).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        Token(0xA4, t => { foreach (var name in tables) { t.U8(1); t.UsVarChar(name); } });
        Token(0xA5, t =>
        {
            for (int i = 0; i < rs.Columns.Count; i++)
            {
                var c = rs.Columns[i];
                bool expr = c.BaseTable == null, renamed = !expr && c.Name != c.BaseColumn;
                t.U8(i + 1);
                t.U8(expr ? 0 : tables.FindIndex(x => x.Equals(c.BaseTable, StringComparison.OrdinalIgnoreCase)) + 1);
                t.U8((expr ? 0x04 : 0) | (c.Key ? 0x08 : 0) | (renamed ? 0x20 : 0));
                if (renamed) t.BVarChar(c.BaseColumn);
            }
        });
    }

    void TypeInfo(ColumnInfo c)
    {
        switch (c.Kind)
        {
            case ColKind.Int4: U8(0x26); U8(4); break;
            case ColKind.Int8: U8(0x26); U8(8); break;
            case ColKind.Bit: U8(0x68); U8(1); break;
            case ColKind.DateTime: U8(0x6F); U8(8); break;
            case ColKind.Float: U8(0x6D); U8(8); break;
            case ColKind.NVarChar: U8(0xE7); U16(c.Size * 2); Bytes(Collation); break;
            case ColKind.NVarCharMax: U8(0xE7); U16(0xFFFF); Bytes(Collation); break;
            default: U8(0xA5); U16(0xFFFF); break;
        }
    }

    void Value(ColumnInfo c, object v)
    {
        switch (c.Kind)
        {
            case ColKind.Int4: if (v == null) U8(0); else { U8(4); U32((int)v); } break;
            case ColKind.Int8: if (v == null) U8(0); else { U8(8); U64((ulong)(long)v); } break;
            case ColKind.Bit: if (v == null) U8(0); else { U8(1); U8((bool)v ? 1 : 0); } break;
            case ColKind.Float: if (v == null) U8(0); else { U8(8); U64((ulong)BitConverter.DoubleToInt64Bits((double)v)); } break;
            case ColKind.DateTime:
                if (v == null) { U8(0); break; }
                var (days, ticks) = Values.ToSql((DateTime)v);
                U8(8); U32(days); U32(ticks);
                break;
            case ColKind.NVarChar:
                if (v == null) { U16(0xFFFF); break; }
                byte[] text = Encoding.Unicode.GetBytes((string)v);
                U16(text.Length); Bytes(text);
                break;
            default:   // PLP: total length, one chunk, terminator
                if (v == null) { U64(ulong.MaxValue); break; }
                byte[] data = v as byte[] ?? Encoding.Unicode.GetBytes((string)v);
                U64((ulong)data.Length);
                if (data.Length > 0) { U32(data.Length); Bytes(data); }
                U32(0);
                break;
        }
    }

    /// <summary>Sends everything written as one message of packets of at most 4096 bytes, EOM on the last.</summary>
    public void Send(Stream stream, byte type = 0x04)
    {
        byte[] data = ms.ToArray();
        int offset = 0, id = 1;
        var packet = new byte[PacketSize];
        do
        {
            int n = Math.Min(PacketSize - 8, data.Length - offset);
            bool last = offset + n == data.Length;
            packet[0] = type; packet[1] = (byte)(last ? 1 : 0);
            packet[2] = (byte)((n + 8) >> 8); packet[3] = (byte)(n + 8);
            // The SPID in bytes 4 and 5 is one fixed value for every connection here. SQL Server
            // puts the session's own SPID there.
            packet[4] = 0; packet[5] = 0x33; packet[6] = (byte)id++; packet[7] = 0;
            Buffer.BlockCopy(data, offset, packet, 8, n);
            stream.Write(packet, 0, n + 8);
            offset += n;
        } while (offset < data.Length);
        stream.Flush();
    }
}

// Stand-in for SQL Server, for this project's tests and example only (it is not the real server).
// This file holds the SQLite database behind the stand-in: it loads the schema, registers the T-SQL functions the
// client code uses, runs statements, and types result columns the way SQL Server would send them. It also has the
// value conversions (DATETIME's 1/300 s ticks, the one canonical text a datetime is stored as).
using System.Data;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

internal enum ColKind { Int4, Int8, Bit, DateTime, Float, NVarChar, NVarCharMax, VarBinMax }

internal sealed class ColumnInfo
{
    public string Name, BaseTable, BaseColumn;
    public ColKind? Kind;
    public int Size = 4000;                     // characters, for NVarChar
    public bool Identity, Key, Updatable;
}

internal sealed class ResultSet
{
    public readonly List<ColumnInfo> Columns = new();
    public readonly List<object[]> Rows = new();
}

internal sealed class SqlEngine : IDisposable
{
    public readonly object Lock = new();
    public SqliteConnection Connection { get; }

    public SqlEngine(string schemaPath)
    {
        Connection = new SqliteConnection("Data Source=:memory:");
        Connection.Open();
        RegisterFunctions();
        foreach (string stmt in SqlTranslator.Translate(File.ReadAllText(schemaPath)))
        {
            try { using var cmd = Command(stmt, null); cmd.ExecuteNonQuery(); }
            catch (SqliteException e) { throw new InvalidOperationException($"Schema statement failed: {e.Message}\n{stmt}", e); }
        }
        // Datetimes written as literals in the schema get the canonical text, so later equality checks match.
        foreach (string table in Column0("select name from sqlite_master where type = 'table' and name not like 'sqlite%'"))
            foreach (var c in TableColumns(table).Where(c => KindOf(c.Type).Kind == ColKind.DateTime))
                using (var cmd = Command($"update {Quote(table)} set {Quote(c.Name)} = tsql_datetime({Quote(c.Name)}) where {Quote(c.Name)} is not null", null))
                    cmd.ExecuteNonQuery();
    }

    public void Dispose() => Connection.Dispose();

    public static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

    void RegisterFunctions()
    {
        var c = Connection;
        c.CreateFunction("getdate", () => Values.Canon(DateTime.Now), false);
        c.CreateFunction("scope_identity", () => SQLitePCL.raw.sqlite3_last_insert_rowid(c.Handle), false);
        c.CreateFunction("BinaryToBase64", (object v) => Values.IsNull(v) ? null : Convert.ToBase64String(Values.Bytes(v)), true);
        c.CreateFunction("REVERSE", (object v) => Values.IsNull(v) ? null : new string(Values.Text(v).Reverse().ToArray()), true);
        c.CreateFunction("CHARINDEX", (object n, object h) => CharIndex(n, h, 1L), true);
        c.CreateFunction("CHARINDEX", (object n, object h, object start) => CharIndex(n, h, start), true);
        c.CreateFunction("tsql_right", (object v, object n) =>
        {
            if (Values.IsNull(v) || Values.IsNull(n)) return null;
            string s = Values.Text(v);
            long len = Convert.ToInt64(n, CultureInfo.InvariantCulture);
            if (len < 0) throw new ArgumentException("Invalid length parameter passed to the right function.");
            return len >= s.Length ? s : s.Substring(s.Length - (int)len);
        }, true);
        c.CreateFunction("tsql_datetime", (object v) => Values.IsNull(v) ? null : Values.Canon((DateTime)Values.Coerce(v, ColKind.DateTime)), true);
    }

    static object CharIndex(object needle, object haystack, object start)
    {
        if (Values.IsNull(needle) || Values.IsNull(haystack)) return null;
        int from = Math.Max(1, Convert.ToInt32(start, CultureInfo.InvariantCulture)) - 1;
        string h = Values.Text(haystack);
        return from > h.Length ? 0L : h.IndexOf(Values.Text(needle), from, StringComparison.OrdinalIgnoreCase) + 1L;
    }

    public SqliteCommand Command(string sql, IEnumerable<(string Name, object Value)> args)
    {
        var cmd = Connection.CreateCommand();
        cmd.CommandText = sql;
        foreach (var (name, value) in args ?? [])
            cmd.Parameters.AddWithValue(name, Values.ToDb(value));
        return cmd;
    }

    List<string> Column0(string sql)
    {
        using var cmd = Command(sql, null);
        using var r = cmd.ExecuteReader();
        var list = new List<string>();
        while (r.Read()) list.Add(r.GetString(0));
        return list;
    }

    /// <summary>The table's columns as declared (name, declared type with its length, position in the primary key or 0).</summary>
    public List<(string Name, string Type, int Pk)> TableColumns(string table)
    {
        using var cmd = Command("select name, type, pk from pragma_table_info($t)", [("t", table)]);
        using var r = cmd.ExecuteReader();
        var list = new List<(string, string, int)>();
        while (r.Read()) list.Add((r.GetString(0), r.GetString(1), r.GetInt32(2)));
        return list;
    }

    /// <summary>SQL Server's type for a declared column type; null Kind = typed by the values.</summary>
    public static (ColKind? Kind, int Size) KindOf(string decl)
    {
        string t = (decl ?? "").ToLowerInvariant();
        var m = Regex.Match(t, @"\(\s*(\d+)");
        long n = m.Success ? long.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) : 0;
        if (t == "") return (null, 4000);
        if (t.StartsWith("bigint")) return (ColKind.Int8, 0);
        if (t.Contains("int")) return (ColKind.Int4, 0);
        if (t.StartsWith("bit")) return (ColKind.Bit, 0);
        if (t.Contains("date") || t.Contains("time")) return (ColKind.DateTime, 0);
        if (t.Contains("binary") || t.Contains("image") || t.Contains("blob")) return (ColKind.VarBinMax, 0);
        if (Regex.IsMatch(t, "float|real|double|dec|numeric|money")) return (ColKind.Float, 0);
        if (t.Contains("text") || n > 4000) return (ColKind.NVarCharMax, 0);
        if (t.Contains("char")) return (ColKind.NVarChar, n > 0 ? (int)n : 4000);
        return (null, 4000);
    }

    /// <summary>Reads a result: column metadata from the base tables (or from the values), rows unless metadataOnly.</summary>
    public ResultSet Read(SqliteDataReader r, bool metadataOnly)
    {
        var rs = new ResultSet();
        var schema = r.GetSchemaTable();
        var declared = new Dictionary<string, List<(string Name, string Type, int Pk)>>(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < r.FieldCount; i++)
        {
            DataRow row = schema.Rows[i];
            var c = new ColumnInfo { Name = r.GetName(i) };
            if (row["BaseTableName"] is string table && table != "" && row["BaseColumnName"] is string column)
            {
                if (!declared.TryGetValue(table, out var cols)) declared[table] = cols = TableColumns(table);
                (c.Kind, c.Size) = KindOf(cols.FirstOrDefault(x => x.Name.Equals(column, StringComparison.OrdinalIgnoreCase)).Type);
                c.BaseTable = table; c.BaseColumn = column;
                c.Key = row["IsKey"] is true;
                c.Identity = row["IsAutoIncrement"] is true;
                c.Updatable = !c.Identity;
            }
            else if (!Regex.IsMatch(c.Name, "^[A-Za-z_][A-Za-z0-9_]*$")) c.Name = "";   // unnamed expression, as SQL Server
            rs.Columns.Add(c);
        }
        if (!metadataOnly)
            while (r.Read())
            {
                var values = new object[r.FieldCount];
                for (int i = 0; i < values.Length; i++) values[i] = r.IsDBNull(i) ? null : r.GetValue(i);
                rs.Rows.Add(values);
            }
        for (int i = 0; i < rs.Columns.Count; i++)
        {
            var c = rs.Columns[i];
            c.Kind ??= Infer(rs.Rows.Select(v => v[i]));
            foreach (var values in rs.Rows) values[i] = Values.Coerce(values[i], c.Kind.Value);
            if (c.Kind == ColKind.NVarChar)
            {
                int longest = rs.Rows.Select(v => ((string)v[i])?.Length ?? 0).DefaultIfEmpty(0).Max();
                if (longest > c.Size) { c.Size = 4000; if (longest > 4000) c.Kind = ColKind.NVarCharMax; }
            }
        }
        return rs;
    }

    // The type of an expression column, the same for all its rows.
    static ColKind Infer(IEnumerable<object> values)
    {
        var v = values.Where(x => x != null).ToList();
        if (v.Any(x => x is byte[])) return ColKind.VarBinMax;
        if (v.Any(x => x is string)) return ColKind.NVarChar;
        if (v.Any(x => x is double)) return ColKind.Float;
        if (v.Count == 0) return ColKind.NVarChar;
        return v.All(x => x is long l && l >= int.MinValue && l <= int.MaxValue) ? ColKind.Int4 : ColKind.Int8;
    }
}

/// <summary>Value conversions between TDS, .NET and SQLite.</summary>
internal static class Values
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly DateTime Base = new(1900, 1, 1);
    const int TicksPerDay = 300 * 86400;

    public static bool IsNull(object v) => v is null or DBNull;

    /// <summary>A DateTime as SQL Server DATETIME: days since 1900-01-01 and 1/300 s ticks since midnight.</summary>
    public static (int Days, int Ticks) ToSql(DateTime d)
    {
        long t = d.Ticks - Base.Ticks;
        int days = (int)Math.Floor(t / (double)TimeSpan.TicksPerDay);
        long rest = t - days * TimeSpan.TicksPerDay;
        int ticks = (int)(rest / (double)TimeSpan.TicksPerMillisecond * 0.3 + 0.5);
        return ticks >= TicksPerDay ? (days + 1, 0) : (days, ticks);
    }

    public static DateTime FromSql(int days, int ticks) =>
        Base.AddDays(days).AddTicks((long)(ticks / 0.3 + 0.5) * TimeSpan.TicksPerMillisecond);

    /// <summary>The one text a datetime is stored as; it survives a round trip through DATETIME unchanged.</summary>
    public static string Canon(DateTime d)
    {
        var (days, ticks) = ToSql(d);
        return FromSql(days, ticks).ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);
    }

    /// <summary>A value as bound to SQLite.</summary>
    public static object ToDb(object v) => v switch
    {
        null or DBNull => DBNull.Value,
        DateTime d => Canon(d),
        bool b => b ? 1L : 0L,
        decimal m => (double)m,
        _ => v,
    };

    public static string Text(object v) => v switch
    {
        null or DBNull => null,
        string s => s,
        DateTime d => Canon(d),
        double f => f.ToString("R", Inv),
        bool b => b ? "1" : "0",
        byte[] bytes => Encoding.UTF8.GetString(bytes),
        _ => Convert.ToString(v, Inv),
    };

    public static byte[] Bytes(object v) => v as byte[] ?? Encoding.UTF8.GetBytes(Text(v));

    /// <summary>A SQLite value as the .NET value of the SQL Server type it is sent as.</summary>
    public static object Coerce(object v, ColKind kind)
    {
        if (IsNull(v)) return null;
        return kind switch
        {
            ColKind.Int4 => Convert.ToInt32(v, Inv),
            ColKind.Int8 => Convert.ToInt64(v, Inv),
            ColKind.Bit => v is string s ? s.Trim() == "1" || s.Trim().Equals("true", StringComparison.OrdinalIgnoreCase) : Convert.ToDouble(v, Inv) != 0,
            ColKind.DateTime => v is DateTime d ? d : DateTime.Parse(Text(v), Inv),
            ColKind.Float => Convert.ToDouble(v, Inv),
            ColKind.VarBinMax => Bytes(v),
            _ => Text(v),
        };
    }
}

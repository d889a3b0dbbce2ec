// Stand-in for SQL Server, for this project's tests and example only (it is not the real server).
// This file holds the stored procedures: ProcCall (what a procedure gets: inputs, outputs, parameterised SQLite SQL,
// result sets), the one generic handler of the generated pr_<table>_Insert/_Update/_Delete/_SelectOne/_SelectAll
// procedures, and sp_get_dbkey. Business procedures are added in other files as more methods of the partial class
// Procedures: every `public static void <procname>(ProcCall call)` is the procedure of that name (any case).
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

/// <summary>One call of a stored procedure. SQL given to it is SQLite SQL, run as it is (no T-SQL translation);
/// values are bound as parameters: `$name` in the SQL, `("name", value)` in the arguments.</summary>
public sealed class ProcCall
{
    readonly Dictionary<string, object> outputs = new(StringComparer.OrdinalIgnoreCase);
    readonly TdsWriter writer;

    internal ProcCall(string name, SqlEngine engine, TdsWriter writer, List<TdsParam> parameters)
    {
        Name = name; Engine = engine; this.writer = writer; Params = parameters;
    }

    internal SqlEngine Engine { get; }

    /// <summary>The procedure's name without schema and brackets, e.g. "sp_get_dbkey".</summary>
    public string Name { get; }
    /// <summary>The parameters in the order sent.</summary>
    public IReadOnlyList<TdsParam> Params { get; }
    /// <summary>The database (all requests are serialised, so it is this call's alone while it runs).</summary>
    public SqliteConnection Db => Engine.Connection;

    static string Bare(string name) => name.TrimStart('@');

    /// <summary>The parameter of that name (with or without '@', any case), or null.</summary>
    public TdsParam Param(string name) => Params.FirstOrDefault(p => Bare(p.Name).Equals(Bare(name), StringComparison.OrdinalIgnoreCase));
    public bool Has(string name) => Param(name) != null;
    /// <summary>The value sent (null when NULL or not sent): long, bool, double, DateTime, string or byte[].</summary>
    public object Value(string name) => Param(name)?.Value;
    public string Str(string name) => Values.Text(Value(name));
    /// <summary>The value as int; NULL, missing or "" give 0 (parameters sent as VarChar are parsed).</summary>
    public int Int(string name)
    {
        object v = Value(name);
        return v is null || (v is string s && s.Trim() == "") ? 0 : Convert.ToInt32(v is string t ? t.Trim() : v, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>Sets an output parameter's value (an int goes back as INTN 4).</summary>
    public void Out(string name, object value) => outputs[Bare(name)] = value;

    // Unset outputs go back as sent, except @iErrorCode, which is 0 unless set.
    internal object OutputValue(TdsParam p) =>
        outputs.TryGetValue(Bare(p.Name), out var v) ? v : Bare(p.Name).Equals("iErrorCode", StringComparison.OrdinalIgnoreCase) ? 0 : p.Value;

    /// <summary>A command with the arguments bound, for anything the helpers below do not cover.</summary>
    public SqliteCommand Command(string sql, params (string Name, object Value)[] args) => Engine.Command(sql, args);

    /// <summary>Runs a statement and returns the rows changed (reported to the client like SQL Server's row counts).</summary>
    public int Exec(string sql, params (string Name, object Value)[] args)
    {
        using var cmd = Command(sql, args);
        int n = cmd.ExecuteNonQuery();
        int cur = Session.CurCmd(Regex.Match(sql, @"^\s*(\w+)").Groups[1].Value.ToLowerInvariant());
        if (cur != 0) writer.Done(TdsWriter.DoneInProc, TdsWriter.More | TdsWriter.Count, cur, n);
        return n;
    }

    /// <summary>The first column of the first row, or null.</summary>
    public object Scalar(string sql, params (string Name, object Value)[] args)
    {
        using var cmd = Command(sql, args);
        object v = cmd.ExecuteScalar();
        return v is DBNull ? null : v;
    }

    /// <summary>All rows of a query (SQLite values: long, double, string, byte[], null).</summary>
    public List<object[]> Rows(string sql, params (string Name, object Value)[] args)
    {
        using var cmd = Command(sql, args);
        using var r = cmd.ExecuteReader();
        var rows = new List<object[]>();
        while (r.Read())
        {
            var row = new object[r.FieldCount];
            for (int i = 0; i < row.Length; i++) row[i] = r.IsDBNull(i) ? null : r.GetValue(i);
            rows.Add(row);
        }
        return rows;
    }

    /// <summary>Sends the query's rows to the client as a result set (columns typed as for any SELECT).</summary>
    public void Result(string sql, params (string Name, object Value)[] args)
    {
        using var cmd = Command(sql, args);
        using var r = cmd.ExecuteReader();
        var rs = Engine.Read(r, false);
        writer.Result(rs, false);
        writer.Done(TdsWriter.DoneInProc, TdsWriter.More | TdsWriter.Count, 0xC1, rs.Rows.Count);
    }
}

public static partial class Procedures
{
    static readonly Dictionary<string, MethodInfo> procedures = typeof(Procedures)
        .GetMethods(BindingFlags.Public | BindingFlags.Static)
        .Where(m => m.ReturnType == typeof(void) && m.GetParameters() is [var p] && p.ParameterType == typeof(ProcCall))
        .ToDictionary(m => m.Name, StringComparer.OrdinalIgnoreCase);

    /// <summary>Runs the procedure named in the call; false when there is none of that name.</summary>
    internal static bool Invoke(ProcCall call)
    {
        if (procedures.TryGetValue(call.Name, out var method)) { method.Invoke(null, [call]); return true; }
        return Generated(call);
    }

    static readonly string[] TypePrefixes = { "dec", "da", "s", "i", "b", "f" };

    /// <summary>The column a parameter stands for: its name after a type prefix (@ikeynr -> keynr), else its full name.</summary>
    static string ColumnOf(string parameter, List<string> columns)
    {
        string n = parameter.TrimStart('@');
        foreach (string prefix in TypePrefixes)
            if (n.Length > prefix.Length && n.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                string c = columns.Find(x => x.Equals(n.Substring(prefix.Length), StringComparison.OrdinalIgnoreCase));
                if (c != null) return c;
            }
        return columns.Find(x => x.Equals(n, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>pr_&lt;table&gt;_Insert/_Update/_Delete/_SelectOne/_SelectAll for any table, keyed by its primary key.</summary>
    static bool Generated(ProcCall call)
    {
        var m = Regex.Match(call.Name, "^pr_(.+)_(insert|update|delete|selectone|selectall)$", RegexOptions.IgnoreCase);
        if (!m.Success) return false;
        var declared = call.Engine.TableColumns(m.Groups[1].Value);
        if (declared.Count == 0) return false;
        string table = SqlEngine.Quote(m.Groups[1].Value);
        var columns = declared.Select(c => c.Name).ToList();
        var keys = declared.Where(c => c.Pk > 0).OrderBy(c => c.Pk).Select(c => c.Name).DefaultIfEmpty(columns[0]).ToList();
        var inputs = call.Params.Where(p => !p.IsOutput).Select(p => (Col: ColumnOf(p.Name, columns), p.Value)).Where(x => x.Col != null).ToList();
        var args = inputs.Select((x, i) => ("v" + i, x.Value)).ToArray();
        string Where() => string.Join(" and ", keys.Select(k =>
        {
            int i = inputs.FindIndex(x => x.Col == k);
            return i >= 0 ? $"{SqlEngine.Quote(k)} = $v{i}" : throw new InvalidOperationException($"{call.Name}: no parameter for the key column '{k}'.");
        }));

        switch (m.Groups[2].Value.ToLowerInvariant())
        {
            case "insert":
                call.Exec(inputs.Count == 0 ? $"insert into {table} default values"
                    : $"insert into {table} ({string.Join(", ", inputs.Select(x => SqlEngine.Quote(x.Col)))}) values ({string.Join(", ", inputs.Select((_, i) => "$v" + i))})", args);
                long id = (long)call.Scalar("select last_insert_rowid()");
                foreach (var p in call.Params.Where(p => p.IsOutput && keys.Contains(ColumnOf(p.Name, columns))))
                    call.Out(p.Name, (int)id);
                break;
            case "update":
                var sets = inputs.Select((x, i) => (x.Col, i)).Where(x => !keys.Contains(x.Col)).Select(x => $"{SqlEngine.Quote(x.Col)} = $v{x.i}").ToList();
                string where = Where();
                if (sets.Count > 0) call.Exec($"update {table} set {string.Join(", ", sets)} where {where}", args);
                break;
            case "delete":
                call.Exec($"delete from {table} where {Where()}", args);
                break;
            case "selectone":
                call.Result($"select * from {table} where {Where()}", args);
                break;
            default:
                call.Result($"select * from {table}");
                break;
        }
        return true;
    }

    /// <summary>sp_get_dbkey(@Tablename, @dbkey out, @iErrorCode out): the next key of key_tabelle's row @Tablename.</summary>
    public static void sp_get_dbkey(ProcCall call)
    {
        string table = call.Str("Tablename");
        call.Exec("update key_tabelle set key_wert = key_wert + 1 where beschreibung = $t", ("t", table));
        object key = call.Scalar("select key_wert from key_tabelle where beschreibung = $t", ("t", table));
        call.Out("dbkey", key == null ? null : Convert.ToInt32(key));
    }
}

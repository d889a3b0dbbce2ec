// Stand-in for SQL Server, for this project's tests and example only (it is not the real server).
// This file rewrites the T-SQL that the project's client code and schema file send into SQLite SQL and splits a
// batch into its statements. String literals and comments are set aside first, so no rewrite touches them.
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn;

public static class SqlTranslator
{
    const RegexOptions I = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;

    /// <summary>Translates a T-SQL batch (or the schema file) and returns its statements in SQLite syntax.</summary>
    public static List<string> Translate(string sql)
    {
        var literals = new List<string>();
        string code = Protect(sql, literals);
        var result = new List<string>();
        foreach (string stmt in Split(code))
        {
            string s = Rewrite(stmt).Trim();
            if (s.Length > 0)
                result.Add(Regex.Replace(s, "\u0001(\\d+)\u0002", m => literals[int.Parse(m.Groups[1].Value)]));
        }
        return result;
    }

    // Replaces '...' literals by \u0001n\u0002 markers, drops -- and /* */ comments, copies [names] unchanged.
    static string Protect(string sql, List<string> literals)
    {
        var sb = new StringBuilder(sql.Length);
        for (int i = 0; i < sql.Length; i++)
        {
            char c = sql[i];
            if (c == '\'')
            {
                int j = i + 1;
                while (j < sql.Length && !(sql[j] == '\'' && (j + 1 >= sql.Length || sql[j + 1] != '\''))) j += sql[j] == '\'' ? 2 : 1;
                literals.Add(sql.Substring(i, Math.Min(j + 1, sql.Length) - i));
                sb.Append('\u0001').Append(literals.Count - 1).Append('\u0002');
                i = j;
            }
            else if (c == '[')
            {
                // [name] SQLite takes as it is; a name with ]] (an escaped ']') becomes a "quoted" name.
                int j = i + 1;
                while (j < sql.Length && !(sql[j] == ']' && (j + 1 >= sql.Length || sql[j + 1] != ']'))) j += sql[j] == ']' ? 2 : 1;
                string name = sql.Substring(i, Math.Min(j + 1, sql.Length) - i);
                sb.Append(name.Contains("]]") ? "\"" + name[1..^1].Replace("]]", "]").Replace("\"", "\"\"") + "\"" : name);
                i = j;
            }
            else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
            {
                while (i < sql.Length && sql[i] != '\n') i++;
                sb.Append('\n');
            }
            else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
            {
                int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                i = end < 0 ? sql.Length : end + 1;
                sb.Append(' ');
            }
            else sb.Append(c);
        }
        return sb.ToString();
    }

    // Statements end at ';'; a `SET <option> ON|OFF` is a statement of its own even without ';' around it.
    static IEnumerable<string> Split(string code)
    {
        foreach (string part in code.Split(';'))
        {
            int last = 0;
            foreach (Match m in Regex.Matches(part, @"\bSET\s+\w+\s+(ON|OFF)\b", I))
            {
                yield return part.Substring(last, m.Index - last);
                yield return m.Value;
                last = m.Index + m.Length;
            }
            yield return part.Substring(last);
        }
    }

    static string Rewrite(string s)
    {
        s = Regex.Replace(s, @"(\[dbo\]|\bdbo)\s*\.\s*", "", I);
        s = Regex.Replace(s, @"\bisnull\s*\(", "ifnull(", I);
        s = Regex.Replace(s, @"\bright\s*\(", "tsql_right(", I);           // RIGHT is a keyword in SQLite
        s = Regex.Replace(s, @"\(\s*max\s*\)", "(2147483647)", I);         // varchar(max) keeps "longer than 4000"
        s = Regex.Replace(s, @"\b(NON)?CLUSTERED\b", "", I);
        s = Regex.Replace(s, @"\bwith\s*\(\s*ignore_dup_key\s*=\s*on\s*\)", "on conflict ignore", I);   // a duplicate key row is left out
        s = Regex.Replace(s, @"\)\s*ON\s*\[?\s*(DEFAULT|PRIMARY)\s*\]?\s*$", ")", I);
        s = Identity(s);
        s = Regex.Replace(s, @"^\s*insert\s+(?!into\b)", "insert into ", I);
        var top = Regex.Match(s, @"^(\s*select\s+(?:distinct\s+)?)top\s*\(?\s*(\d+)\s*\)?", I);
        if (top.Success) s = top.Groups[1].Value + s.Substring(top.Length).TrimEnd() + " LIMIT " + top.Groups[2].Value;
        return NestedJoins(s);
    }

    // `x int identity(1,1) not null primary key` -> `x INTEGER not null PRIMARY KEY AUTOINCREMENT` (SQLite's identity).
    static string Identity(string s)
    {
        const string ident = @"\b(?:big|small|tiny)?int(?:eger)?\s+identity\s*(?:\(\s*\d+\s*,\s*\d+\s*\))?";
        s = Regex.Replace(s, ident + @"([^,]*?)\bprimary\s+key\b", "INTEGER$1 PRIMARY KEY AUTOINCREMENT", I);
        bool hasKey = Regex.IsMatch(s, @"\bprimary\s+key\b", I);
        return Regex.Replace(s, ident, hasKey ? "INTEGER" : "INTEGER PRIMARY KEY AUTOINCREMENT", I);
    }

    // SQL Server reads `A JOIN B JOIN C ON x ON y` as `A JOIN (B JOIN C ON x) ON y`; SQLite needs the parentheses.
    static string NestedJoins(string s)
    {
        var depth = new int[s.Length + 1];
        for (int i = 0, d = 0; i < s.Length; i++) { d += s[i] == '(' ? 1 : s[i] == ')' ? -1 : 0; depth[i + 1] = d; }
        var from = Regex.Matches(s, @"\bFROM\b", I).FirstOrDefault(m => depth[m.Index] == 0);
        if (from == null) return s;
        int start = from.Index + from.Length;
        var endMatch = Regex.Matches(s, @"\b(WHERE|GROUP|ORDER|HAVING|LIMIT|UNION|EXCEPT|INTERSECT)\b", I)
            .FirstOrDefault(m => m.Index > start && depth[m.Index] == 0);
        int end = endMatch?.Index ?? s.Length;

        // The FROM clause as items: T (text), J (join keywords), O (ON).
        var items = new List<(char Kind, string Text)>();
        int pos = start;
        foreach (Match m in Regex.Matches(s.Substring(start, end - start), @"\b(INNER|LEFT|RIGHT|FULL|CROSS|OUTER|JOIN|ON)\b", I))
        {
            int at = start + m.Index;
            if (depth[at] != 0) continue;
            items.Add(('T', s.Substring(pos, at - pos)));
            bool on = m.Value.Equals("ON", StringComparison.OrdinalIgnoreCase);
            if (!on && items.Count > 1 && items[^2].Kind == 'J' && items[^1].Text.Trim() == "")
            {
                items.RemoveAt(items.Count - 1);
                items[^1] = ('J', items[^1].Text + " " + m.Value);
            }
            else items.Add((on ? 'O' : 'J', m.Value));
            pos = at + m.Length;
        }
        items.Add(('T', s.Substring(pos, end - pos)));
        // Nested only where a JOIN's table is followed by another JOIN instead of its ON.
        bool nested = false;
        for (int i = 0; i + 2 < items.Count; i++)
            if (items[i].Kind == 'J' && items[i + 1].Kind == 'T' && items[i + 2].Kind == 'J' && !items[i].Text.ToUpperInvariant().Contains("CROSS")) nested = true;
        if (!nested) return s;

        int k = 0;
        string Text() => k < items.Count && items[k].Kind == 'T' ? items[k++].Text.Trim() : throw new FormatException("join");
        bool Peek(char kind) => k < items.Count && items[k].Kind == kind;
        string Joins(string left)
        {
            while (Peek('J'))
            {
                string join = items[k++].Text, right = Right();
                if (!Peek('O')) throw new FormatException("join");
                k++;
                left = $"{left} {join} {right} ON {Text()}";
            }
            return left;
        }
        string Right()
        {
            string table = Text();
            return Peek('J') ? "(" + Joins(table) + ")" : table;
        }
        try
        {
            string clause = Joins(Text());
            return k == items.Count ? s.Substring(0, start) + " " + clause + " " + s.Substring(end) : s;
        }
        catch (FormatException) { return s; }
    }
}

// Stand-in for SQL Server: turns the T-SQL that the app, EF6 and SqlClient send into PostgreSQL SQL.
using System.Text;

/// <summary>
/// Splits a batch into statements at semicolons outside parentheses and rewrites each token list
/// from T-SQL into PostgreSQL SQL. Names lose their dbo prefix, quoted identifiers are lowercased,
/// and parameters become $1, $2 and so on in order of first use. A fixed set of keywords, functions
/// and cast types is translated. Everything outside that set passes through unchanged for
/// PostgreSQL to accept or reject, so far less T-SQL works than on SQL Server.
/// </summary>
enum K { Sp, Word, Id, Str, Par, Num, Sym }
record Tok(K K, string T);
// Sql null: a statement answered with an empty DONE (SET ...). Params: T-SQL names (lowercase) for $1, $2, ...
record Stmt(string Sql, List<string> Params, Dictionary<string, string> Names, string Verb);

static class TSql
{
    public static List<List<Tok>> Split(string sql)
    {
        var res = new List<List<Tok>>();
        var cur = new List<Tok>();
        int depth = 0;
        foreach (var t in Lex(sql))
        {
            if (t.K == K.Sym) depth += t.T == "(" ? 1 : t.T == ")" ? -1 : 0;
            if (t.K == K.Sym && t.T == ";" && depth == 0) { Add(); continue; }
            if (t.K != K.Sp) cur.Add(t);
        }
        Add();
        return res;
        void Add() { if (cur.Count > 0) res.Add(cur); cur = new List<Tok>(); }
    }

    static List<Tok> Lex(string s)
    {
        var r = new List<Tok>();
        int i = 0;
        char At(int j) => j < s.Length ? s[j] : '\0';
        bool WordChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '#' || c == '$';
        string Word() { int st = i; while (i < s.Length && WordChar(s[i])) i++; return s[st..i]; }
        while (i < s.Length)
        {
            char c = s[i];
            if (char.IsWhiteSpace(c)) { i++; r.Add(new Tok(K.Sp, " ")); }
            else if (c == '-' && At(i + 1) == '-') { while (i < s.Length && s[i] != '\n') i++; }
            else if (c == '/' && At(i + 1) == '*') { int e = s.IndexOf("*/", i + 2); i = e < 0 ? s.Length : e + 2; }
            else if (c == '\'' || (c is 'N' or 'n' && At(i + 1) == '\'')) { if (c != '\'') i++; r.Add(new Tok(K.Str, Quoted('\''))); }
            else if (c == '[') r.Add(new Tok(K.Id, Quoted(']')));
            else if (c == '"') r.Add(new Tok(K.Id, Quoted('"')));
            else if (c == '@' && At(i + 1) == '@') { i += 2; r.Add(new Tok(K.Word, "@@" + Word())); }
            else if (c == '@') { i++; r.Add(new Tok(K.Par, "@" + Word())); }
            else if (char.IsDigit(c)) { int st = i; while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '.')) i++; r.Add(new Tok(K.Num, s[st..i])); }
            else if (WordChar(c)) r.Add(new Tok(K.Word, Word()));
            else
            {
                string two = s.Substring(i, Math.Min(2, s.Length - i));
                string op = two is "<>" or ">=" or "<=" or "!=" or "||" or "::" ? two : c.ToString();
                i += op.Length;
                r.Add(new Tok(K.Sym, op));
            }
        }
        return r;

        string Quoted(char close)
        {
            var sb = new StringBuilder();
            for (i++; i < s.Length; i++)
            {
                if (s[i] != close) sb.Append(s[i]);
                else if (At(i + 1) == close) sb.Append(s[i++]);
                else { i++; break; }
            }
            return sb.ToString();
        }
    }

    static bool Is(List<Tok> l, int i, string w) =>
        i >= 0 && i < l.Count && l[i].K is K.Word or K.Sym && l[i].T.Equals(w, StringComparison.OrdinalIgnoreCase);

    static int Close(List<Tok> l, int open)
    {
        for (int j = open, d = 0; j < l.Count; j++)
        {
            if (Is(l, j, "(")) d++;
            else if (Is(l, j, ")") && --d == 0) return j;
        }
        return l.Count - 1;
    }

    // Where a SELECT block that starts at i ends: the parenthesis closing its level, a set operator, or the end.
    static int BlockEnd(List<Tok> l, int i)
    {
        for (int d = 0; i < l.Count; i++)
        {
            if (Is(l, i, "(")) d++;
            else if (Is(l, i, ")") && d-- == 0) return i;
            else if (d == 0 && (Is(l, i, "UNION") || Is(l, i, "EXCEPT") || Is(l, i, "INTERSECT"))) return i;
        }
        return l.Count;
    }

    static int Find(List<Tok> l, int from, string w)
    {
        for (int j = from, d = 0; j < l.Count; j++)
        {
            if (Is(l, j, "(")) d++;
            else if (Is(l, j, ")")) d--;
            else if (d == 0 && Is(l, j, w)) return j;
        }
        return -1;
    }

    static Tok W(string w) => new Tok(K.Word, w);

    // isText: whether a parameter holds a string (string '+' becomes '||').
    public static Stmt Rewrite(List<Tok> src, Func<string, bool> isText)
    {
        var l = new List<Tok>(src);
        string verb = l[0].K == K.Word ? l[0].T.ToUpperInvariant() : "";
        var names = new Dictionary<string, string>();
        foreach (var t in l.Where(t => t.K == K.Id).Concat(l.Where(t => t.K == K.Word)))
            names.TryAdd(t.T.ToLowerInvariant(), t.T);
        // SET statements are answered without being applied, unlike SQL Server, where they change
        // session options.
        if (verb == "SET") return new Stmt(null, null, names, verb);

        for (int i = 0; i + 1 < l.Count; i++)
            if (l[i].K is K.Word or K.Id && l[i].T.Equals("dbo", StringComparison.OrdinalIgnoreCase) && Is(l, i + 1, "."))
                l.RemoveRange(i--, 2);

        // EF6 server-generated values: INSERT ... VALUES (...) SELECT [id] FROM [t] WHERE @@ROWCOUNT > 0 AND [id] = scope_identity()
        int sel = verb is "INSERT" or "UPDATE" && l.Any(t => t.K == K.Word && t.T.Equals("@@ROWCOUNT", StringComparison.OrdinalIgnoreCase)) ? Find(l, 1, "SELECT") : -1;
        if (sel > 0)
        {
            var cols = l.GetRange(sel + 1, Find(l, sel, "FROM") - sel - 1);
            for (int j = 0; j + 1 < cols.Count; j++) if (Is(cols, j + 1, ".")) cols.RemoveRange(j--, 2);
            l.RemoveRange(sel, l.Count - sel);
            l.Add(W("RETURNING"));
            l.AddRange(cols);
        }

        for (int i = 0; i < l.Count; i++)
        {
            if (Is(l, i, "+") && (Text(i - 1, true) || Text(i + 1, false))) l[i] = new Tok(K.Sym, "||");
            if (l[i].K != K.Word) continue;
            string u = l[i].T.ToUpperInvariant();
            bool call = Is(l, i + 1, "(");
            if (u == "INSERT" && !Is(l, i + 1, "INTO")) l.Insert(i + 1, W("INTO"));
            else if (u == "DELETE" && !Is(l, i + 1, "FROM")) l.Insert(i + 1, W("FROM"));
            else if (u == "TRAN") l[i] = W("TRANSACTION");
            else if (u == "LIKE") l[i] = W("ILIKE");  // SQL Server's default collation ignores case
            else if (u == "TOP")
            {
                int e = call ? Close(l, i + 1) : i + 1;
                var expr = call ? l.GetRange(i + 2, e - i - 2) : l.GetRange(i + 1, 1);
                l.RemoveRange(i, e - i + 1);
                int end = BlockEnd(l, i);
                l.InsertRange(end, expr.Prepend(W("LIMIT")));
                i--;
            }
            else if (u is "CROSS" or "OUTER" && Is(l, i + 1, "APPLY"))
            {
                l[i] = W(u == "CROSS" ? "CROSS JOIN LATERAL" : "LEFT JOIN LATERAL");
                l.RemoveAt(i + 1);
                int c = Close(l, i + 1);
                if (u == "OUTER") l.Insert(Math.Min(l.Count, c + (Is(l, c + 1, "AS") ? 3 : 2)), W("ON TRUE"));
            }
            else if (u == "AS" && i + 1 < l.Count && l[i + 1].K == K.Word) CastType(l, i + 1);
            else if (u == "@@VERSION") l[i] = new Tok(K.Str, "Microsoft SQL Server 2008 R2 (10.50.1600.1) - stand-in over PostgreSQL");
            else if (u == "@@SPID") l[i] = W("pg_backend_pid()");
            else if (!call) continue;
            else if (u == "LEN") l[i] = W("length");
            else if (u == "ISNULL") l[i] = W("coalesce");
            else if (u == "DATALENGTH") l[i] = W("octet_length");
            else if (u == "NEWID") l[i] = W("gen_random_uuid");
            else if (u is "GETDATE" or "SYSDATETIME" or "GETUTCDATE" or "SYSUTCDATETIME")
            {
                l.RemoveRange(i + 1, Close(l, i + 1) - i);
                l[i] = W(u.Contains("UTC") ? "(now() at time zone 'utc')" : "localtimestamp");
            }
            else if (u == "SERVERPROPERTY")
            {
                string p = l[i + 2].T.ToLowerInvariant();
                l.RemoveRange(i + 1, Close(l, i + 1) - i);
                l[i] = p == "engineedition" ? new Tok(K.Num, "3") : p == "productversion" ? new Tok(K.Str, "10.50.1600.1") : W("NULL");
            }
            else if (u == "CHARINDEX")
            {
                int c = Close(l, i + 1), comma = Find(l, i + 2, ",");
                var a = l.GetRange(i + 2, comma - i - 2);
                var b = l.GetRange(comma + 1, c - comma - 1);
                l.RemoveRange(i + 2, c - i - 2);
                l.InsertRange(i + 2, b.Append(new Tok(K.Sym, ",")).Concat(a));
                l[i] = W("strpos");
            }
        }

        var prm = new List<string>();
        var sb = new StringBuilder();
        Tok prev = null;
        for (int i = 0; i < l.Count; i++)
        {
            var t = l[i];
            string s = t.K switch
            {
                K.Id => "\"" + t.T.ToLowerInvariant().Replace("\"", "\"\"") + "\"",
                K.Str => "'" + t.T.Replace("'", "''") + "'",
                // a string parameter where PostgreSQL cannot infer its type gets ::text
                K.Par => "$" + Index(t.T.ToLowerInvariant()) + (isText(t.T.ToLowerInvariant()) && (Is(l, i + 1, "IS") || Is(l, i + 1, "||") || Is(l, i - 1, "||")) ? "::text" : ""),
                _ => t.T,
            };
            bool tight = prev == null || (prev.K == K.Sym && prev.T is "(" or ".")
                || (t.K == K.Sym && (t.T is "," or ")" or "." || (t.T == "(" && prev.K == K.Word)));
            if (!tight) sb.Append(' ');
            sb.Append(s);
            prev = t;
        }
        return new Stmt(sb.ToString(), prm, names, verb);

        bool Text(int j, bool before)
        {
            if (j < 0 || j >= l.Count) return false;
            if (l[j].K == K.Str || (l[j].K == K.Par && isText(l[j].T.ToLowerInvariant()))) return true;
            if (Is(l, j, before ? "END" : "CASE"))  // EF6 wraps nullable strings: CASE WHEN (x IS NULL) THEN N'' ELSE x END
                for (int m = j; m >= 1 && m < l.Count && Math.Abs(m - j) < 16; m += before ? -1 : 1)
                    if (l[m].K == K.Str && l[m].T == "" && Is(l, m - 1, "THEN")) return true;
            if (!before && Is(l, j, "CAST") && Is(l, j + 1, "(")) j = Close(l, j + 1);
            else if (!before || !Is(l, j, ")")) return false;
            int k = Is(l, j - 1, ")") ? j - 4 : j - 1;
            return k >= 0 && l[k].T.ToLowerInvariant() is "text" or "varchar" or "nvarchar" or "ntext" or "char" or "nchar";
        }

        int Index(string p) { int k = prm.IndexOf(p); if (k < 0) { prm.Add(p); k = prm.Count - 1; } return k + 1; }
    }

    static void CastType(List<Tok> l, int i)
    {
        string t = l[i].T.ToLowerInvariant();
        bool len = Is(l, i + 1, "(");
        bool max = len && Is(l, i + 2, "max");
        string pg = t switch
        {
            "bit" or "tinyint" => "smallint",
            "nvarchar" or "varchar" or "ntext" or "text" => max || !len ? "text" : "varchar",
            "nchar" => "char",
            "datetime" or "datetime2" or "smalldatetime" => "timestamp",
            "datetimeoffset" => "timestamptz",
            "float" => "float8",
            "uniqueidentifier" => "uuid",
            "money" => "numeric(19,4)",
            "varbinary" or "image" => "bytea",
            _ => null,
        };
        if (pg == null) return;
        l[i] = W(pg);
        if (len && (max || pg is "timestamp" or "timestamptz" or "bytea" or "text")) l.RemoveRange(i + 1, Close(l, i + 1) - i);
    }
}

// Stand-in for SQL Server used by the project's tests and start script: T-SQL rewriting and SQLite execution.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using SQLitePCL;

class Res
{
    public string[] Names, Decl, Tab, Org;
    public int[] Key;
    public List<object[]> Rows;
    public long Count = -1;
    public byte Cmd;
}

class Db : IDisposable
{
    public SqliteConnection C;
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public Db(string dir, string catalog)
    {
        Directory.CreateDirectory(dir);
        C = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = Path.Combine(dir, catalog + ".db"), Pooling = false }.ToString());
        C.Open();
        raw.sqlite3_busy_timeout(C.Handle, 15000);
        using (var c = C.CreateCommand()) { c.CommandText = "PRAGMA journal_mode=WAL"; c.ExecuteNonQuery(); }
        C.CreateFunction("YEAR", (object v) => Dt(v)?.Year);
        C.CreateFunction("MONTH", (object v) => Dt(v)?.Month);
        C.CreateFunction("DAY", (object v) => Dt(v)?.Day);
        C.CreateFunction("LEN", (object v) => v is null or DBNull ? null : (int?)Convert.ToString(v, Inv).TrimEnd().Length);
        C.CreateFunction("CHARINDEX", (object a, object b) => a is null or DBNull || b is null or DBNull ? null : (int?)Convert.ToString(b, Inv).IndexOf(Convert.ToString(a, Inv), StringComparison.OrdinalIgnoreCase) + 1);
        C.CreateFunction("NEWID", () => Guid.NewGuid().ToString().ToUpperInvariant());
    }

    /// <summary>
    /// A value that is not a string, or a string that does not parse as a date, gives null here, so
    /// YEAR, MONTH and DAY return null, while SQL Server converts a number to a datetime and raises
    /// an error for an unparsable string.
    /// </summary>
    public static DateTime? Dt(object v) =>
        v is string s && DateTime.TryParse(s, Inv, DateTimeStyles.None, out var d) ? d : null;

    public void Dispose() => C.Dispose();

    public bool InTran => raw.sqlite3_get_autocommit(C.Handle) == 0;

    public List<Res> Exec(string tsql, IDictionary<string, object> ps, out string err)
    {
        err = null;
        var res = new List<Res>();
        var db = C.Handle;
        string sql = Rewrite(tsql);
        while (sql.Length > 0)
        {
            if (raw.sqlite3_prepare_v2(db, sql, out var st, out string tail) != 0) { err = raw.sqlite3_errmsg(db).utf8_to_string(); st?.Dispose(); break; }
            sql = tail ?? "";
            if (st == null || st.IsInvalid) { if (sql.Trim().Length == 0) break; continue; }
            using (st)
            {
                for (int i = 1; i <= raw.sqlite3_bind_parameter_count(st); i++)
                {
                    string n = raw.sqlite3_bind_parameter_name(st, i).utf8_to_string();
                    if (n == null || ps == null || !ps.TryGetValue(n, out var v)) { err = $"Must declare the scalar variable \"{n}\"."; return res; }
                    _ = v switch
                    {
                        null => raw.sqlite3_bind_null(st, i),
                        long l => raw.sqlite3_bind_int64(st, i, l),
                        double d => raw.sqlite3_bind_double(st, i, d),
                        byte[] b => raw.sqlite3_bind_blob(st, i, b),
                        _ => raw.sqlite3_bind_text(st, i, v.ToString()),
                    };
                }
                int nc = raw.sqlite3_column_count(st);
                var r = new Res();
                if (nc > 0)
                {
                    r.Names = new string[nc]; r.Decl = new string[nc]; r.Tab = new string[nc]; r.Org = new string[nc]; r.Key = new int[nc]; r.Rows = new List<object[]>(); r.Cmd = 0xC1;
                    for (int i = 0; i < nc; i++)
                    {
                        r.Names[i] = raw.sqlite3_column_name(st, i).utf8_to_string() ?? "";
                        r.Decl[i] = raw.sqlite3_column_decltype(st, i).utf8_to_string();
                        r.Tab[i] = raw.sqlite3_column_table_name(st, i).utf8_to_string();
                        r.Org[i] = raw.sqlite3_column_origin_name(st, i).utf8_to_string();
                        if (r.Tab[i] != null && raw.sqlite3_table_column_metadata(db, "main", r.Tab[i], r.Org[i], out _, out _, out _, out int pk, out int ai) == 0) r.Key[i] = pk | ai << 1;
                    }
                }
                int s;
                while ((s = raw.sqlite3_step(st)) == raw.SQLITE_ROW)
                {
                    var row = new object[nc];
                    for (int i = 0; i < nc; i++)
                        row[i] = raw.sqlite3_column_type(st, i) switch
                        {
                            raw.SQLITE_INTEGER => raw.sqlite3_column_int64(st, i),
                            raw.SQLITE_FLOAT => raw.sqlite3_column_double(st, i),
                            raw.SQLITE_NULL => null,
                            raw.SQLITE_BLOB => Encoding.UTF8.GetString(raw.sqlite3_column_blob(st, i)),
                            _ => raw.sqlite3_column_text(st, i).utf8_to_string(),
                        };
                    r.Rows.Add(row);
                }
                // The first failing statement ends the whole batch here, whereas SQL Server goes
                // on to the next statement after many statement-level errors, such as a constraint
                // violation.
                if (s != raw.SQLITE_DONE) { err = raw.sqlite3_errmsg(db).utf8_to_string(); break; }
                if (nc > 0) r.Count = r.Rows.Count;
                else
                {
                    string kw = Regex.Match(raw.sqlite3_sql(st).utf8_to_string() ?? "", @"^[\s;]*(\w+)").Groups[1].Value.ToUpperInvariant();
                    r.Cmd = kw switch { "INSERT" or "REPLACE" => 0xC3, "DELETE" => 0xC4, "UPDATE" => 0xC5, _ => 0 };
                    if (r.Cmd != 0) r.Count = raw.sqlite3_changes(db);
                }
                res.Add(r);
            }
        }
        return res;
    }

    static string Rx(string s, string p, string r) => Regex.Replace(s, p, r, RegexOptions.IgnoreCase | RegexOptions.Multiline);
    static string Rx(string s, string p, MatchEvaluator r) => Regex.Replace(s, p, r, RegexOptions.IgnoreCase | RegexOptions.Multiline);
    static bool W(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#';

    public static string Rewrite(string s)
    {
        var lits = new List<string>();
        var b = new StringBuilder();
        for (int i = 0; i < s.Length;)
        {
            char c = s[i], n = i + 1 < s.Length ? s[i + 1] : '\0';
            if (c == '\'' || ((c == 'N' || c == 'n') && n == '\'' && (i == 0 || !W(s[i - 1]))))
            {
                int st = c == '\'' ? i : i + 1, j = st + 1;
                while (j < s.Length && (s[j] != '\'' || (j + 1 < s.Length && s[j + 1] == '\'' && j++ >= 0))) j++;
                j = Math.Min(j + 1, s.Length);
                lits.Add(s.Substring(st, j - st));
                b.Append('\u0001').Append(lits.Count - 1).Append('\u0002');
                i = j;
            }
            else if (c == '[' || c == '"')
            {
                // A ]] inside brackets, which SQL Server reads as one ], ends the identifier here.
                int j = s.IndexOf(c == '[' ? ']' : '"', i + 1);
                if (j < 0) j = s.Length;
                b.Append('"').Append(s, i + 1, j - i - 1).Append('"');
                i = j + 1;
            }
            else if (c == '-' && n == '-') { while (i < s.Length && s[i] != '\n') i++; }
            else if (c == '/' && n == '*') { int j = s.IndexOf("*/", i + 2); i = j < 0 ? s.Length : j + 2; b.Append(' '); }
            else { b.Append(c); i++; }
        }
        string t = b.ToString();
        // GO becomes a statement separator here, while SQL Server itself rejects it, since only
        // client tools split batches on it.
        t = Rx(t, @"^[ \t]*GO[ \t]*\r?$", ";");
        t = Rx(t, @"(?<![\w.""@#])(""?)(CDN|dbo)\1\s*\.\s*(?:""([^""]+)""|(\w+))", m =>
        {
            string name = (m.Groups[2].Value.ToUpperInvariant() == "CDN" ? "CDN_" : "") + m.Groups[3].Value + m.Groups[4].Value;
            return Regex.IsMatch(name, @"^[A-Za-z_]\w*$") ? name : "\"" + name + "\"";
        });
        t = Rx(t, @"""((?:big|small|tiny)?int|bit|decimal|numeric|(?:small)?money|float|real|(?:small)?datetime2?|date|time|n?(?:var)?char|n?text|uniqueidentifier|(?:var)?binary|image)""", "$1");
        t = Rx(t, @"\b(?:BIG)?INT(?:EGER)?\s+IDENTITY(?:\s*\(\s*\d+\s*,\s*\d+\s*\))?(?:\s+NOT\s+NULL)?(?:\s+PRIMARY\s+KEY(?:\s+(?:NON)?CLUSTERED)?)?", "INTEGER PRIMARY KEY AUTOINCREMENT");
        // These options are dropped rather than applied, so SET NOCOUNT ON, for example, still
        // leaves row counts in the results, unlike SQL Server.
        t = Rx(t, @"\bSET\s+(?:(?:NOCOUNT|ANSI_\w+|QUOTED_IDENTIFIER|ARITHABORT|XACT_ABORT|FMTONLY|NO_BROWSETABLE|IMPLICIT_TRANSACTIONS|CONCAT_NULL_YIELDS_NULL|NUMERIC_ROUNDABORT)\s+(?:ON|OFF)\b|(?:TEXTSIZE|LOCK_TIMEOUT|DATEFIRST|DEADLOCK_PRIORITY)\s+-?\w+|(?:DATEFORMAT|LANGUAGE)\s+\w+|TRANSACTION\s+ISOLATION\s+LEVEL\s+(?:READ\s+\w+|REPEATABLE\s+READ|SNAPSHOT|SERIALIZABLE))", ";");
        t = Rx(t, @"\bSELECT\s+(SCOPE_IDENTITY\s*\(\s*\)|@@IDENTITY)", ";SELECT $1");
        t = Rx(t, @"\bSCOPE_IDENTITY\s*\(\s*\)|@@IDENTITY\b", "last_insert_rowid()");
        t = Rx(t, @"@@ROWCOUNT\b", "changes()");
        t = Rx(t, @"\bGETDATE\s*\(\s*\)", "(strftime('%Y-%m-%d %H:%M:%f','now','localtime'))");
        t = Rx(t, @"\bISNULL\s*\(", "IFNULL(");
        t = Rx(t, @"\b(BEGIN|COMMIT|ROLLBACK)\s+TRAN(?:SACTION)?\b", ";$1;");
        t = Rx(t, @"(?<![;,(]\s*|\b(?:AS|BEGIN|THEN|ELSE|DO|OR)\s*)^(?=\s*(?:INSERT|UPDATE|DELETE|CREATE\s+(?:TABLE|VIEW|INDEX|UNIQUE|TRIGGER|OR)|DROP\s+(?:TABLE|VIEW|INDEX|TRIGGER)|ALTER\s+TABLE|COMMIT|ROLLBACK)\b)", ";");
        t = Rx(t, @"\(\s*MAX\s*\)|WITH\s*\(\s*NOLOCK\s*\)|\b(?:NON)?CLUSTERED\b|\bON\s+""PRIMARY""|\bCREATE\s+SCHEMA\s+\S+(?:\s+AUTHORIZATION\s+\S+)?", "");
        t = Rx(t, @"\bCREATE\s+OR\s+ALTER\s+VIEW\s+(\S+)", "DROP VIEW IF EXISTS $1; CREATE VIEW $1");
        t = Rx(t, @"\bCAST\s*\((?<e>(?:[^()]|\((?<d>)|\)(?<-d>))*?)(?(d)(?!))\s+AS\s+(?<t>DATE|DATETIME2?|SMALLDATETIME)\s*\)",
            m => (m.Groups["t"].Value.ToUpperInvariant() == "DATE" ? "date(" : "(") + m.Groups["e"].Value + ")");
        var top = new Regex(@"\bSELECT(\s+DISTINCT)?\s+TOP\s*\(?\s*(\d+)\s*\)?", RegexOptions.IgnoreCase);
        for (Match m; (m = top.Match(t)).Success;)
        {
            int d = 0, j = m.Index + m.Length;
            for (; j < t.Length; j++)
            {
                char c = t[j];
                if (c == '(') d++;
                else if (c == ')' && d-- == 0) break;
                else if (c == ';' && d == 0) break;
            }
            t = t[..m.Index] + "SELECT" + m.Groups[1].Value + " " + t[(m.Index + m.Length)..j] + " LIMIT " + m.Groups[2].Value + t[j..];
        }
        return Regex.Replace(t, "\u0001(\\d+)\u0002", m => lits[int.Parse(m.Groups[1].Value)]);
    }
}

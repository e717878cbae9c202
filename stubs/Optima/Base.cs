// Stand-in for the ERP's COM API (not the real program): login, session, collections and the
// ADO connection properties. All data lives in the company database (schema CDN) via SqlClient.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

namespace CDNBase
{
    public class Application
    {
        // The SQL server comes from OPTIMA_SQL (e.g. "127.0.0.1,14330"); company = Initial Catalog.
        public ILogin Login(string operatorName, string password, string company, params object[] more)
        {
            // This stub ignores operatorName, password and the extra arguments and only checks
            // that the company database opens. Optima's own login verifies the operator and
            // password.
            var server = Environment.GetEnvironmentVariable("OPTIMA_SQL");
            var l = new ILogin(string.IsNullOrEmpty(server) ? "127.0.0.1,14330" : server, company);
            try { using (var c = new SqlConnection(l.Cs)) c.Open(); }
            catch (Exception e) { throw new COMException("Optima: logowanie do firmy " + company + " nieudane: " + e.Message, e); }
            return l;
        }
    }

    public class ILogin
    {
        internal readonly string Server, Company, Cs;
        internal ILogin(string server, string company)
        {
            Server = server; Company = company;
            Cs = "Data Source=" + server + ";Initial Catalog=" + company + ";User Id=sa;Password=x";
        }
        public AdoSession CreateSession() => new AdoSession(this);
    }

    // One row of a CDN table: column values, changed columns, hooks run around its save.
    internal sealed class Row
    {
        internal readonly string T, K;
        internal bool New, Busy;
        internal object O;
        internal Action Before, After;
        internal readonly Dictionary<string, object> V = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        internal readonly HashSet<string> Ch = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        internal Row(string t, string k, bool isNew) { T = t; K = k; New = isNew; }
        internal static Row Of(string t, string k, bool isNew, Dictionary<string, object> d)
        {
            var r = new Row(t, k, isNew);
            foreach (var kv in d) r.V[kv.Key] = kv.Value;
            return r;
        }
        internal object this[string c]
        {
            get => V.TryGetValue(c, out var v) ? v : null;
            set { if (V.TryGetValue(c, out var o) && Equals(o, value)) return; V[c] = value; Ch.Add(c); }
        }
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        internal int I(string c) => this[c] == null ? 0 : Convert.ToInt32(this[c], Inv);
        internal decimal D(string c) => this[c] == null ? 0m : Convert.ToDecimal(this[c], Inv);
        internal double F(string c) => this[c] == null ? 0d : Convert.ToDouble(this[c], Inv);
        internal string S(string c) => Convert.ToString(this[c], Inv) ?? "";
        internal DateTime Dt(string c) => this[c] == null ? DateTime.MinValue : Convert.ToDateTime(this[c], Inv);
        internal int Id => I(K);
        // "23.00 %" -> 23.00
        internal static decimal? Num(string v) =>
            decimal.TryParse((v ?? "").Replace("%", "").Trim(), NumberStyles.Number, Inv, out var d) ? d : (decimal?)null;
    }

    internal interface IR { Row R { get; } }

    public class AdoSession
    {
        readonly string cs;
        readonly List<Row> rows = new List<Row>();
        readonly Dictionary<string, object> loaded = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        public ADODB.Connection Connection { get; }

        internal AdoSession(ILogin l) { cs = l.Cs; Connection = new ADODB.Connection(l.Server, l.Company); }

        public object CreateObject(string progId, object unused)
        {
            // Only the progIds listed here can be created in this stub, and any other one throws
            // COMException. Optima's API provides many more objects.
            switch (progId)
            {
                case "CDN.Towary": return new CDNTwrb1.Towary(this);
                case "CDN.TwrGrupy": return new CDNTwrb1.TwrGrupy(this);
                case "CDN.Kontrahenci": return new CDNHeal.Kontrahenci(this);
                case "CDN.CfgGrupy": return new CDNHeal.CfgGrupy(this);
                case "CDN.DokumentyHaMag": return new CDNHlmn.DokumentyHaMag(this);
                case "CDN.Magazyny": return new CDNHlmn.Magazyny(this);
                case "CDN.DefinicjeDokumentow": return new CDNKonfig.DefinicjeDokumentow(this);
                case "CDN.FormyPlatnosci": return new OP_KASBOLib.FormyPlatnosci(this);
                case "CDN.Dekrety": return new CDNKH.Dekrety(this);
                case "CDN.RejestryVAT": return new CDNKH.RejestryVat(this);
                case "CDN.ZleceniaSerwisowe": return new CDNSrs.ZleceniaSerwisowe(this);
                case "CDN.UrzadzeniaSerwisowe": return new CDNSrs.UrzadzeniaSerwisowe(this);
            }
            throw new COMException("Optima: nieznany obiekt " + progId);
        }

        // Inserts new and updates changed objects, in the order they were created or loaded.
        public void Save() { foreach (var r in rows.ToArray()) SaveRow(r); }

        internal void SaveRow(Row r)
        {
            if (r.Busy) return;
            r.Busy = true;
            try
            {
                r.Before?.Invoke();
                if (r.New)
                {
                    var cols = r.V.Keys.Where(c => !c.Equals(r.K, StringComparison.OrdinalIgnoreCase)).ToList();
                    var sql = "INSERT INTO " + r.T + " (" + string.Join(", ", cols) + ") VALUES ("
                        + string.Join(", ", cols.Select((c, i) => "@p" + i)) + "); SELECT CAST(SCOPE_IDENTITY() AS INT)";
                    r.V[r.K] = Convert.ToInt32(Scalar(sql, cols.Select(c => r.V[c]).ToArray()));
                    r.New = false;
                    if (r.O != null) loaded[r.T + "#" + r.Id] = r.O;
                }
                else if (r.Ch.Count > 0)
                {
                    var cols = r.Ch.ToList();
                    Exec("UPDATE " + r.T + " SET " + string.Join(", ", cols.Select((c, i) => c + " = @p" + i))
                        + " WHERE " + r.K + " = @p" + cols.Count, cols.Select(c => r.V[c]).Concat(new object[] { r.Id }).ToArray());
                }
                r.Ch.Clear();
                r.After?.Invoke();
            }
            finally { r.Busy = false; }
        }

        internal void Track(Row r, object o) { r.O = o; rows.Add(r); }

        // Wraps a loaded row once per session (the same object comes back on the next lookup).
        internal object Load(string t, string k, Func<Row, object> wrap, Dictionary<string, object> d)
        {
            var key = t + "#" + d[k];
            if (loaded.TryGetValue(key, out var o)) return o;
            var r = Row.Of(t, k, false, d);
            o = wrap(r);
            Track(r, o);
            return loaded[key] = o;
        }

        SqlCommand Cmd(SqlConnection c, string sql, object[] p)
        {
            var cmd = new SqlCommand(sql, c);
            for (int i = 0; i < p.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, p[i] == null || p[i] is DateTime dt && dt.Year < 1753 ? DBNull.Value : p[i]);
            return cmd;
        }

        internal List<Dictionary<string, object>> Query(string sql, params object[] p)
        {
            var l = new List<Dictionary<string, object>>();
            using (var c = new SqlConnection(cs))
            {
                c.Open();
                using (var rd = Cmd(c, sql, p).ExecuteReader())
                    while (rd.Read())
                    {
                        var d = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                        for (int i = 0; i < rd.FieldCount; i++) d[rd.GetName(i)] = rd.IsDBNull(i) ? null : rd.GetValue(i);
                        l.Add(d);
                    }
            }
            return l;
        }

        internal object Scalar(string sql, params object[] p)
        {
            using (var c = new SqlConnection(cs)) { c.Open(); var o = Cmd(c, sql, p).ExecuteScalar(); return o is DBNull ? null : o; }
        }

        internal int Exec(string sql, params object[] p)
        {
            using (var c = new SqlConnection(cs)) { c.Open(); return Cmd(c, sql, p).ExecuteNonQuery(); }
        }
    }

    // A collection over one CDN table, or (Elementy, Ceny, Grupy) over an in-memory list.
    public class ICollection : IEnumerable
    {
        readonly AdoSession s;
        readonly string t, k;
        readonly Func<Row, object> w;
        readonly List<object> l;
        readonly Func<object> n;

        internal ICollection(AdoSession s, string table, string key, Func<Row, object> wrap) { this.s = s; t = table; k = key; w = wrap; }
        internal ICollection(List<object> items, Func<object> addNew) { l = items; n = addNew; }

        internal List<object> Where(string cond, params object[] p) => l ?? s.Query("SELECT * FROM " + t
            + (cond == null ? "" : " WHERE " + cond) + " ORDER BY " + k, p).Select(d => s.Load(t, k, w, d)).ToList();

        internal object ById(int id) => id == 0 ? null : Where(k + " = @p0", id).FirstOrDefault();

        public int Count => l?.Count ?? Convert.ToInt32(s.Scalar("SELECT COUNT(*) FROM " + t));

        // int = 0-based position; string = SQL WHERE condition (first matching row); no row throws.
        public object this[object index]
        {
            get
            {
                var f = index as string;
                var all = f == null ? Where(null) : l == null ? Where(f) : l.Where(o => Match(o, f)).ToList();
                int i = f == null ? Convert.ToInt32(index) : 0;
                if (i < 0 || i >= all.Count) throw new COMException("Optima: brak obiektu dla " + index);
                return all[i];
            }
        }

        public object AddNew()
        {
            if (l != null)
            {
                var o = n?.Invoke() ?? throw new NotSupportedException("Optima: AddNew");
                l.Add(o);
                return o;
            }
            var r = new Row(t, k, true);
            var x = w(r);
            s.Track(r, x);
            return x;
        }

        public virtual void Delete(object filter)
        {
            if (l != null) l.RemoveAll(o => Match(o, filter.ToString()));
            else s.Exec("DELETE FROM " + t + " WHERE " + filter);
        }

        public IEnumerator GetEnumerator() => Where(null).ToList().GetEnumerator();

        // In-memory filter of the form "Column=Value".
        static bool Match(object o, string f)
        {
            var p = f.Split('=');
            return p.Length == 2 && o is IR x && x.R.S(p[0].Trim()) == p[1].Trim().Trim('\'');
        }
    }
}

namespace ADODB
{
    public class Connection
    {
        public Properties Properties { get; }
        internal Connection(string server, string company) { Properties = new Properties(server, company); }
    }

    public class Properties
    {
        /// <summary>
        /// This stub always holds 70 properties: five filled at fixed positions and the rest named
        /// "Property n" with empty values. A real ADO connection's Properties are supplied by its
        /// provider.
        /// </summary>
        readonly Property[] p = new Property[70];
        internal Properties(string server, string company)
        {
            for (int i = 0; i < p.Length; i++) p[i] = new Property("Property " + i, "");
            p[0] = new Property("Initial Catalog", company);
            p[15] = new Property("Data Source", server);
            p[65] = new Property("Integrated Security", "");
            p[66] = new Property("Password", "x");
            p[68] = new Property("User ID", "sa");
        }
        public int Count => p.Length;
        public Property this[int index] => p[index];
    }

    public class Property
    {
        internal Property(string name, object value) { Name = name; Value = value; }
        public string Name { get; }
        public object Value { get; }
    }
}

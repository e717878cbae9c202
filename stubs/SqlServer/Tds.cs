// Stand-in for SQL Server used by the project's tests and start script: one TDS client connection.
using System.Globalization;
using System.Net.Sockets;
using System.Numerics;
using System.Text;

class Tds
{
    const int Pkt = 4096;
    static readonly byte[] Coll = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly DateTime Base = new DateTime(1900, 1, 1);
    readonly NetworkStream ns;
    readonly string dir;
    Db db;
    long tran;
    byte status;

    public Tds(TcpClient c, string dir) { c.NoDelay = true; ns = c.GetStream(); this.dir = dir; }

    public void Run()
    {
        try
        {
            for (byte[] d; (d = Read(out byte type)) != null;)
            {
                if (type == 18) Send(Prelogin());
                else if (type == 16) { var r = Login(d); Send(r.ToArray()); if (db == null) return; }
                else
                {
                    // When the reset-connection flag is set, only an open transaction is rolled
                    // back. SQL Server's reset also clears other session state, such as temporary
                    // tables and SET options.
                    if ((status & 0x08) != 0 && db.InTran) db.Exec("ROLLBACK", null, out _);
                    var w = new BinaryWriter(new MemoryStream());
                    try
                    {
                        if (type == 1) Batch(w, Encoding.Unicode.GetString(d, Hdr(d), d.Length - Hdr(d)), null, false);
                        else if (type == 3) Rpc(w, d);
                        else if (type == 14) Tm(w, d);
                        else if (type == 6) Done(w, 0xFD, 0x20, 0, -1);
                        else throw new NotSupportedException("TDS packet type " + type);
                    }
                    catch (Exception e) { w = new BinaryWriter(new MemoryStream()); Error(w, e.Message); Done(w, 0xFD, 2, 0, -1); }
                    Send(((MemoryStream)w.BaseStream).ToArray());
                }
            }
        }
        catch (IOException) { }
        catch (Exception e) { Console.Error.WriteLine(e); }
        finally { db?.Dispose(); ns.Dispose(); }
    }

    byte[] Read(out byte type)
    {
        var ms = new MemoryStream();
        type = 0;
        byte st;
        bool first = true;
        do
        {
            var h = new byte[8];
            if (!Fill(h)) return null;
            type = h[0]; st = h[1];
            if (first) status = st;
            first = false;
            var b = new byte[((h[2] << 8) | h[3]) - 8];
            if (!Fill(b)) return null;
            ms.Write(b);
        } while ((st & 1) == 0);
        return ms.ToArray();
    }

    bool Fill(byte[] b)
    {
        for (int o = 0, n; o < b.Length; o += n) if ((n = ns.Read(b, o, b.Length - o)) <= 0) return false;
        return true;
    }

    void Send(byte[] d)
    {
        byte id = 1;
        for (int o = 0; o < d.Length || o == 0; o += Pkt - 8)
        {
            int n = Math.Min(Pkt - 8, d.Length - o);
            var h = new byte[] { 4, (byte)(o + n >= d.Length ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0x33, id++, 0 };
            ns.Write(h);
            ns.Write(d, o, n);
            if (d.Length == 0) break;
        }
        ns.Flush();
    }

    static byte[] Prelogin() => new byte[] {
        0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 0, 4, 0, 34, 0, 1, 0xFF,
        16, 0, 0x07, 0xD0, 0, 0, 2, 0, 0 };

    /// <summary>
    /// Only the database name is read from the login record. The user name and password are never
    /// checked, whereas SQL Server rejects a login that fails authentication.
    /// </summary>
    MemoryStream Login(byte[] d)
    {
        int U(int o) => d[o] | (d[o + 1] << 8);
        string cat = Encoding.Unicode.GetString(d, U(68), U(70) * 2);
        if (cat == "") cat = "master";
        var w = new BinaryWriter(new MemoryStream());
        try { db = new Db(dir, cat); }
        catch (Exception e) { Error(w, $"Cannot open database \"{cat}\" requested by the login. {e.Message}", 4060); Done(w, 0xFD, 2, 0, -1); return (MemoryStream)w.BaseStream; }
        Env(w, 1, BV(cat), BV("master"));
        Env(w, 7, new byte[] { 5 }.Concat(Coll).ToArray(), new byte[] { 0 });
        // The packet size is always reported as 4096, whatever the client requested. SQL Server
        // can agree on another size.
        Env(w, 4, BV(Pkt.ToString()), BV(Pkt.ToString()));
        var name = Encoding.Unicode.GetBytes("Microsoft SQL Server");
        w.Write((byte)0xAD); w.Write((ushort)(10 + name.Length)); w.Write((byte)1);
        w.Write(new byte[] { 0x74, 0, 0, 4, (byte)(name.Length / 2) }); w.Write(name);
        w.Write(new byte[] { 16, 0, 0x07, 0xD0 });
        Done(w, 0xFD, 0, 0, -1);
        return (MemoryStream)w.BaseStream;
    }

    static byte[] BV(string s) => new[] { (byte)s.Length }.Concat(Encoding.Unicode.GetBytes(s)).ToArray();

    static void Env(BinaryWriter w, byte type, byte[] nv, byte[] ov)
    {
        w.Write((byte)0xE3); w.Write((ushort)(1 + nv.Length + ov.Length)); w.Write(type); w.Write(nv); w.Write(ov);
    }

    static int Hdr(byte[] d) { int n = d.Length >= 4 ? BitConverter.ToInt32(d, 0) : 0; return n >= 4 && n <= d.Length ? n : 0; }

    static void Done(BinaryWriter w, byte tok, ushort st, ushort cmd, long count)
    {
        w.Write(tok); w.Write((ushort)(st | (count >= 0 ? 0x10 : 0))); w.Write(cmd); w.Write(Math.Max(count, 0));
    }

    static void Error(BinaryWriter w, string msg, int num = 50000)
    {
        if (msg.Length > 4000) msg = msg[..4000];
        var srv = Encoding.Unicode.GetBytes("sqlstub");
        w.Write((byte)0xAA); w.Write((ushort)(4 + 1 + 1 + 2 + msg.Length * 2 + 1 + srv.Length + 1 + 4));
        // Every error is sent with state 1 and severity 16, and with number 50000 unless a number
        // is given. SQL Server sends each error's own number, state and severity.
        w.Write(num); w.Write((byte)1); w.Write((byte)16);
        w.Write((ushort)msg.Length); w.Write(Encoding.Unicode.GetBytes(msg));
        w.Write((byte)(srv.Length / 2)); w.Write(srv); w.Write((byte)0); w.Write(1);
    }

    void Batch(BinaryWriter w, string sql, Dictionary<string, object> ps, bool proc)
    {
        var res = db.Exec(sql, ps, out string err);
        bool key = System.Text.RegularExpressions.Regex.IsMatch(sql, @"NO_BROWSETABLE\s+ON", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        byte tok = proc ? (byte)0xFF : (byte)0xFD;
        for (int i = 0; i < res.Count; i++)
        {
            var r = res[i];
            if (r.Names != null) Rows(w, r, key);
            Done(w, tok, (ushort)(i < res.Count - 1 || err != null || proc ? 1 : 0), r.Cmd, r.Count);
        }
        if (err != null) Error(w, err);
        if (proc) Done(w, 0xFE, (ushort)(err != null ? 2 : 0), 0, -1);
        else if (err != null || res.Count == 0) Done(w, 0xFD, (ushort)(err != null ? 2 : 0), 0, -1);
    }

    void Tm(BinaryWriter w, byte[] d)
    {
        int p = Hdr(d), rt = d[p] | (d[p + 1] << 8);
        var id = new byte[] { 8 }.Concat(BitConverter.GetBytes(tran)).ToArray();
        string cmd = rt == 5 ? "BEGIN" : rt == 7 ? "COMMIT" : rt == 8 ? "ROLLBACK" : null;
        if (cmd == null) { Error(w, "Unsupported transaction request " + rt); Done(w, 0xFD, 2, 0, -1); return; }
        if (rt == 5 && db.InTran) db.Exec("COMMIT", null, out _);
        db.Exec(cmd, null, out string err);
        if (err != null && rt == 5) { Error(w, err); Done(w, 0xFD, 2, 0, -1); return; }
        if (rt == 5) { id = new byte[] { 8 }.Concat(BitConverter.GetBytes(++tran)).ToArray(); Env(w, 8, id, new byte[] { 0 }); }
        else Env(w, (byte)(rt == 7 ? 9 : 10), new byte[] { 0 }, id);
        Done(w, 0xFD, 0, 0, -1);
    }

    void Rpc(BinaryWriter w, byte[] d)
    {
        int p = Hdr(d), nl = d[p] | (d[p + 1] << 8);
        p += 2;
        string name = "";
        if (nl == 0xFFFF) { name = (d[p] | (d[p + 1] << 8)) == 10 ? "sp_executesql" : "proc " + d[p]; p += 2; }
        else { name = Encoding.Unicode.GetString(d, p, nl * 2); p += nl * 2; }
        p += 2;
        var vals = new List<object>();
        var ps = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        try
        {
            while (p < d.Length && d[p] != 0x80 && d[p] != 0xFF)
            {
                int n = d[p++];
                string pn = Encoding.Unicode.GetString(d, p, n * 2);
                p += n * 2 + 1;
                var v = Value(d, ref p);
                vals.Add(v);
                if (pn != "") ps[pn] = v;
            }
        }
        catch (Exception e) { Error(w, "Bad RPC parameter: " + e.Message); Done(w, 0xFE, 2, 0, -1); return; }
        // Only sp_executesql is run. Any other procedure name, or a call with no arguments, gives
        // error 2812, whereas SQL Server runs any stored procedure that exists.
        if (!name.TrimStart('[').StartsWith("sp_executesql", StringComparison.OrdinalIgnoreCase) && !name.EndsWith(".sp_executesql", StringComparison.OrdinalIgnoreCase) || vals.Count == 0)
        { Error(w, $"Could not find stored procedure '{name}'.", 2812); Done(w, 0xFE, 2, 0, -1); return; }
        Batch(w, vals[0]?.ToString() ?? "", ps, true);
    }

    static object Value(byte[] d, ref int p)
    {
        byte t = d[p++];
        int len;
        switch (t)
        {
            case 0x30: case 0x32: len = 1; t = 0x26; break;
            case 0x34: len = 2; t = 0x26; break;
            case 0x38: len = 4; t = 0x26; break;
            case 0x7F: len = 8; t = 0x26; break;
            case 0x3B: len = 4; t = 0x6D; break;
            case 0x3E: len = 8; t = 0x6D; break;
            case 0x3C: len = 8; t = 0x6E; break;
            case 0x7A: len = 4; t = 0x6E; break;
            case 0x3D: len = 8; t = 0x6F; break;
            case 0x3A: len = 4; t = 0x6F; break;
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24: p++; len = d[p++]; break;
            case 0x6A: case 0x6C:
                {
                    p += 2; int scale = d[p++]; len = d[p++];
                    if (len == 0) return null;
                    var m = new BigInteger(d.AsSpan(p + 1, len - 1), true);
                    double v = (double)m / Math.Pow(10, scale) * (d[p] == 0 ? -1 : 1);
                    p += len;
                    return v;
                }
            case 0x28: len = d[p++]; if (len == 0) return null; p += 3; return new DateTime(1, 1, 1).AddDays(D3(d, p - 3)).ToString("yyyy-MM-dd", Inv);
            case 0x29: case 0x2A: case 0x2B:
                {
                    int scale = d[p++]; len = d[p++];
                    if (len == 0) return null;
                    int tl = t == 0x29 ? len : len - (t == 0x2B ? 5 : 3);
                    long ticks = 0;
                    for (int i = tl - 1; i >= 0; i--) ticks = (ticks << 8) | d[p + i];
                    var ts = TimeSpan.FromTicks(ticks * (long)Math.Pow(10, 7 - scale));
                    string r = t == 0x29 ? new DateTime(1, 1, 1).Add(ts).ToString("HH:mm:ss.fff", Inv)
                        : new DateTime(1, 1, 1).AddDays(D3(d, p + tl)).Add(ts).ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);
                    p += len;
                    return r;
                }
            case 0xE7: case 0xA7: case 0xEF: case 0xAF: case 0xA5: case 0xAD:
                {
                    int max = d[p] | (d[p + 1] << 8);
                    p += 2;
                    bool ch = t != 0xA5 && t != 0xAD, uni = t == 0xE7 || t == 0xEF;
                    if (ch) p += 5;
                    byte[] b;
                    if (max == 0xFFFF)
                    {
                        if (BitConverter.ToUInt64(d, p) == ulong.MaxValue) { p += 8; return null; }
                        p += 8;
                        var ms = new MemoryStream();
                        for (int n; (n = BitConverter.ToInt32(d, p)) != 0; p += n) { p += 4; ms.Write(d, p, n); }
                        p += 4;
                        b = ms.ToArray();
                    }
                    else
                    {
                        int n = d[p] | (d[p + 1] << 8);
                        p += 2;
                        if (n == 0xFFFF) return null;
                        b = d[p..(p + n)];
                        p += n;
                    }
                    return !ch ? b : uni ? Encoding.Unicode.GetString(b) : Encoding.Latin1.GetString(b);
                }
            case 0x63: case 0x23: case 0x22:
                {
                    p += 4;
                    if (t != 0x22) p += 5;
                    int n = BitConverter.ToInt32(d, p);
                    p += 4;
                    if (n == -1) return null;
                    var b = d[p..(p + n)];
                    p += n;
                    return t == 0x22 ? b : t == 0x63 ? Encoding.Unicode.GetString(b) : Encoding.Latin1.GetString(b);
                }
            default: throw new NotSupportedException("type 0x" + t.ToString("X2"));
        }
        if (len == 0) return null;
        var s = d.AsSpan(p, len);
        p += len;
        switch (t)
        {
            case 0x26: return len == 1 ? s[0] : len == 2 ? BitConverter.ToInt16(s) : len == 4 ? BitConverter.ToInt32(s) : BitConverter.ToInt64(s);
            case 0x68: return (long)s[0];
            case 0x6D: return len == 4 ? BitConverter.ToSingle(s) : BitConverter.ToDouble(s);
            case 0x6E: return (len == 4 ? BitConverter.ToInt32(s) : ((long)BitConverter.ToInt32(s) << 32) | BitConverter.ToUInt32(s[4..])) / 10000.0;
            case 0x24: return new Guid(s).ToString().ToUpperInvariant();
            default:
                var dt = len == 4 ? Base.AddDays(BitConverter.ToUInt16(s)).AddMinutes(BitConverter.ToUInt16(s[2..]))
                    : Base.AddDays(BitConverter.ToInt32(s)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(s[4..]) / 0.3));
                return dt.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);
        }
    }

    static int D3(byte[] d, int p) => d[p] | (d[p + 1] << 8) | (d[p + 2] << 16);

    enum K { I4, I8, Bit, Flt, Dec, Dt, Str, Max }

    /// <summary>
    /// Column types are guessed from the declared type name and the values, so columns are sent
    /// only as int, bigint, bit, float, decimal(38), datetime or nvarchar. SQL Server reports each
    /// column's real type.
    /// </summary>
    static void Rows(BinaryWriter w, Res r, bool key)
    {
        int nc = r.Names.Length;
        var k = new K[nc];
        var sc = new byte[nc];
        for (int i = 0; i < nc; i++)
        {
            string t = r.Decl[i]?.ToUpperInvariant();
            var vals = r.Rows.Select(x => x[i]).Where(x => x != null).ToList();
            k[i] = t == null ? (vals.Any(x => x is string) ? K.Str : vals.Any(x => x is double) ? K.Flt : vals.Any() ? K.I4 : K.Str)
                : t.Contains("BIGINT") ? K.I8 : t.StartsWith("BIT") ? K.Bit : t.Contains("INT") ? K.I4
                : t.Contains("DEC") || t.Contains("NUMERIC") || t.Contains("MONEY") ? K.Dec
                : t.Contains("FLOAT") || t.Contains("REAL") || t.Contains("DOUBLE") ? K.Flt
                : t.Contains("DATE") ? K.Dt : K.Str;
            if (k[i] == K.I4 && vals.Any(x => x is long l && (l < int.MinValue || l > int.MaxValue))) k[i] = K.I8;
            if (k[i] == K.Str && vals.Any(x => Text(x).Length > 4000)) k[i] = K.Max;
            if (k[i] == K.Dec)
            {
                var m = System.Text.RegularExpressions.Regex.Match(t, @",\s*(\d+)");
                sc[i] = (byte)(m.Success ? Math.Min(int.Parse(m.Groups[1].Value), 20) : t.Contains("MONEY") ? 4 : 0);
            }
        }
        w.Write((byte)0x81); w.Write((ushort)nc);
        for (int i = 0; i < nc; i++)
        {
            w.Write(0); w.Write((ushort)(r.Key[i] > 1 ? 0x11 : 0x09));
            switch (k[i])
            {
                case K.I4: w.Write(new byte[] { 0x26, 4 }); break;
                case K.I8: w.Write(new byte[] { 0x26, 8 }); break;
                case K.Bit: w.Write(new byte[] { 0x68, 1 }); break;
                case K.Flt: w.Write(new byte[] { 0x6D, 8 }); break;
                case K.Dec: w.Write(new byte[] { 0x6A, 17, 38, sc[i] }); break;
                case K.Dt: w.Write(new byte[] { 0x6F, 8 }); break;
                default: w.Write((byte)0xE7); w.Write((ushort)(k[i] == K.Max ? 0xFFFF : 8000)); w.Write(Coll); break;
            }
            string n = r.Names[i].Length > 128 ? r.Names[i][..128] : r.Names[i];
            w.Write((byte)n.Length); w.Write(Encoding.Unicode.GetBytes(n));
        }
        if (key)
        {
            var tabs = r.Tab.Where(x => x != null).Distinct().ToList();
            var ms = new MemoryStream();
            foreach (var t in tabs) { ms.WriteByte(1); ms.Write(BitConverter.GetBytes((ushort)t.Length)); ms.Write(Encoding.Unicode.GetBytes(t)); }
            w.Write((byte)0xA4); w.Write((ushort)ms.Length); w.Write(ms.ToArray());
            ms = new MemoryStream();
            for (int i = 0; i < nc; i++)
            {
                bool diff = r.Org[i] != null && r.Org[i] != r.Names[i];
                ms.Write(new byte[] { (byte)(i + 1), (byte)(tabs.IndexOf(r.Tab[i]) + 1), (byte)((r.Tab[i] == null ? 4 : 0) | (r.Key[i] & 1) << 3 | (diff ? 0x20 : 0)) });
                if (diff) ms.Write(BV(r.Org[i]));
            }
            w.Write((byte)0xA5); w.Write((ushort)ms.Length); w.Write(ms.ToArray());
        }
        foreach (var row in r.Rows)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < nc; i++) Cell(w, k[i], sc[i], row[i]);
        }
    }

    static string Text(object v) => v is double d ? d.ToString("R", Inv) : Convert.ToString(v, Inv);

    static double? Num(object v) => v switch
    {
        long l => l,
        double d => d,
        string s when double.TryParse(s, NumberStyles.Float, Inv, out var x) => x,
        string s when bool.TryParse(s, out var b) => b ? 1 : 0,
        _ => null
    };

    static void Cell(BinaryWriter w, K k, byte sc, object v)
    {
        if (k == K.Str || k == K.Max)
        {
            var b = v == null ? null : Encoding.Unicode.GetBytes(Text(v));
            if (k == K.Str) { w.Write((ushort)(b == null ? 0xFFFF : b.Length)); if (b != null) w.Write(b); return; }
            if (b == null) { w.Write(ulong.MaxValue); return; }
            w.Write((ulong)b.Length);
            if (b.Length > 0) { w.Write(b.Length); w.Write(b); }
            w.Write(0);
            return;
        }
        try
        {
            if (k == K.Dt)
            {
                if ((v is string s ? Db.Dt(s) : null) is not DateTime dt || dt.Year < 1753) { w.Write((byte)0); return; }
                int days = (dt.Date - Base).Days;
                long ticks = (long)Math.Round(dt.TimeOfDay.TotalMilliseconds * 0.3);
                if (ticks >= 25920000) { days++; ticks = 0; }
                w.Write((byte)8); w.Write(days); w.Write((uint)ticks);
                return;
            }
            if (Num(v) is not double x || double.IsNaN(x) || double.IsInfinity(x)) { w.Write((byte)0); return; }
            switch (k)
            {
                case K.I4: if (x < int.MinValue || x > int.MaxValue) { w.Write((byte)0); return; } w.Write((byte)4); w.Write(v is long l4 ? (int)l4 : (int)x); break;
                case K.I8: w.Write((byte)8); w.Write(v is long l8 ? l8 : (long)x); break;
                case K.Bit: w.Write((byte)1); w.Write((byte)(x != 0 ? 1 : 0)); break;
                case K.Flt: w.Write((byte)8); w.Write(x); break;
                case K.Dec:
                    decimal m = decimal.Round(v is long ld ? ld : (decimal)x, sc);
                    for (int i = 0; i < sc; i++) m *= 10;
                    var bits = decimal.GetBits(decimal.Truncate(m));
                    w.Write((byte)17); w.Write((byte)(m < 0 ? 0 : 1));
                    w.Write(bits[0]); w.Write(bits[1]); w.Write(bits[2]); w.Write(0);
                    break;
            }
        }
        catch (OverflowException) { w.Write((byte)0); }
    }
}

// Stand-in for SQL Server: a TDS endpoint on 127.0.0.1 (PRELOGIN, LOGIN7, SQL batches, RPC sp_executesql,
// transaction requests, attention, MARS session multiplexing) that runs every statement on PostgreSQL.
// Usage: SqlServer [port, default 1433] [PostgreSQL connection string, default env PG_CONNECTION] [-v: log statements]
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Npgsql;
using NpgsqlTypes;

static class Program
{
    public static bool Verbose;

    static void Main(string[] args)
    {
        Verbose = args.Contains("-v");
        var pos = args.Where(a => a != "-v").ToArray();
        int port = pos.Length > 0 ? int.Parse(pos[0]) : 1433;
        string cs = pos.Length > 1 ? pos[1] : Environment.GetEnvironmentVariable("PG_CONNECTION")
            ?? "Host=/var/run/postgresql;Username=postgres;Database=dravalix";
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.Error.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}");
        for (int id = 1; ; id++)
        {
            var conn = new Conn(listener.AcceptTcpClient(), cs, id);
            new Thread(conn.Run) { IsBackground = true }.Start();
        }
    }
}

class Session
{
    public ushort Id;
    public uint SendSeq, PeerWindow = 4, RecvSeq;
    public byte Type, Status;
    public readonly MemoryStream Msg = new();
    public readonly Queue<byte[]> Out = new();
}

class Conn(TcpClient tcp, string cs, int id)
{
    Stream ns;
    NpgsqlConnection pg;
    int packetSize = 4096, nextPacketSize;
    bool inTx;
    long txCount;
    byte[] tx = Array.Empty<byte>();
    readonly Dictionary<ushort, Session> sessions = new();
    readonly Session plain = new();

    void Log(string s) => Console.Error.WriteLine($"[{id}] {s}");

    public void Run()
    {
        try
        {
            tcp.NoDelay = true;
            ns = tcp.GetStream();
            var first = new byte[1];
            while (ns.Read(first, 0, 1) == 1)
            {
                bool smp = first[0] == 0x53;
                var h = new byte[smp ? 16 : 8];
                h[0] = first[0];
                ns.ReadExactly(h, 1, h.Length - 1);
                int len = smp ? BinaryPrimitives.ReadInt32LittleEndian(h.AsSpan(4)) : h[2] << 8 | h[3];
                var pk = new byte[len];
                h.CopyTo(pk, 0);
                ns.ReadExactly(pk, h.Length, len - h.Length);
                if (smp) OnSmp(pk); else OnPacket(plain, pk);
            }
        }
        catch (Exception e) when (e is IOException or EndOfStreamException) { }
        catch (Exception e) { Log(e.ToString()); }
        finally { pg?.Dispose(); tcp.Dispose(); }
    }

    void OnSmp(byte[] pk)
    {
        byte flags = pk[1];
        ushort sid = BinaryPrimitives.ReadUInt16LittleEndian(pk.AsSpan(2));
        uint wnd = BinaryPrimitives.ReadUInt32LittleEndian(pk.AsSpan(12));
        if ((flags & 1) != 0) { sessions[sid] = new Session { Id = sid, PeerWindow = wnd }; return; }
        if (!sessions.TryGetValue(sid, out var s)) return;
        s.PeerWindow = wnd;
        if ((flags & 4) != 0) { ns.Write(SmpHeader(4, s, 16)); sessions.Remove(sid); return; }
        if ((flags & 8) != 0)
        {
            s.RecvSeq = BinaryPrimitives.ReadUInt32LittleEndian(pk.AsSpan(8));
            ns.Write(SmpHeader(2, s, 16));
            OnPacket(s, pk[16..]);
        }
        Flush(s);
    }

    byte[] SmpHeader(byte flags, Session s, int len)
    {
        var h = new byte[16];
        h[0] = 0x53; h[1] = flags;
        BinaryPrimitives.WriteUInt16LittleEndian(h.AsSpan(2), s.Id);
        BinaryPrimitives.WriteInt32LittleEndian(h.AsSpan(4), len);
        BinaryPrimitives.WriteUInt32LittleEndian(h.AsSpan(8), s.SendSeq);
        BinaryPrimitives.WriteUInt32LittleEndian(h.AsSpan(12), s.RecvSeq + 4);
        return h;
    }

    // Sends queued response packets of a MARS session while the client's window allows.
    void Flush(Session s)
    {
        while (s.Out.Count > 0 && (int)(s.PeerWindow - (s.SendSeq + 1)) >= 0)
        {
            var pk = s.Out.Dequeue();
            s.SendSeq++;
            ns.Write([.. SmpHeader(8, s, 16 + pk.Length), .. pk]);
        }
    }

    void OnPacket(Session s, byte[] pk)
    {
        if (s.Msg.Length == 0) { s.Type = pk[0]; s.Status = pk[1]; }
        s.Msg.Write(pk, 8, pk.Length - 8);
        if ((pk[1] & 1) == 0) return;
        var body = s.Msg.ToArray();
        s.Msg.SetLength(0);
        var w = new TdsWriter();
        try { Handle(s.Type, s.Status, body, w); }
        catch (Exception e)
        {
            Log(e.Message);
            w.Error(50000, e.Message);
            w.Done(0xFD, 2, 0, 0);
        }
        Send(s, w.ToArray());
        if (nextPacketSize > 0) { packetSize = nextPacketSize; nextPacketSize = 0; }
    }

    void Send(Session s, byte[] data)
    {
        int chunk = packetSize - 8;
        for (int off = 0, pid = 1; ; pid++)
        {
            int n = Math.Min(chunk, data.Length - off);
            bool last = off + n >= data.Length;
            var pk = new byte[n + 8];
            pk[0] = 4; pk[1] = (byte)(last ? 1 : 0); pk[2] = (byte)((n + 8) >> 8); pk[3] = (byte)(n + 8); pk[6] = (byte)pid;
            Buffer.BlockCopy(data, off, pk, 8, n);
            if (s == plain) ns.Write(pk); else s.Out.Enqueue(pk);
            off += n;
            if (last) break;
        }
        if (s != plain) Flush(s);
    }

    void Handle(byte type, byte status, byte[] b, TdsWriter w)
    {
        // The reset-connection status bit only rolls back an open transaction here, while SQL
        // Server's reset also clears session state such as SET options and temporary tables.
        if (type is 1 or 3 or 14 && (status & 0x08) != 0 && inTx) { Exec("ROLLBACK"); inTx = false; }
        int p = type is 1 or 3 or 14 ? BinaryPrimitives.ReadInt32LittleEndian(b) : 0;  // skips ALL_HEADERS
        switch (type)
        {
            case 18: Prelogin(b, w); break;
            case 16: Login(b, w); break;
            // Attention is only acknowledged, because each message is answered completely before
            // the next one is read, so nothing is still running to cancel.
            case 6: w.Done(0xFD, 0x20, 0, 0); break;
            case 1: Run(Encoding.Unicode.GetString(b, p, b.Length - p), null, w); break;
            case 3: Rpc(b, p, w); break;
            case 14: Transaction(b, p, w); break;
            default: throw new NotSupportedException($"SQL Server stand-in: TDS message type {type} is not supported");
        }
    }

    void Prelogin(byte[] b, TdsWriter w)
    {
        byte mars = 0;
        for (int i = 0; b[i] != 0xFF; i += 5)
            if (b[i] == 4) mars = b[b[i + 1] << 8 | b[i + 2]];
        // Options VERSION, ENCRYPTION (2: not supported), INSTOPT, MARS; data follows the 4 * 5 + 1 header bytes.
        w.Bytes([0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF,
                 10, 50, 0x06, 0x40, 0, 0, 2, 0, mars]);
    }

    void Login(byte[] b, TdsWriter w)
    {
        int size = BinaryPrimitives.ReadInt32LittleEndian(b.AsSpan(8));
        size = size == 0 ? 4096 : Math.Clamp(size, 512, 32767);
        string db = Encoding.Unicode.GetString(b, TdsRead.U16(b, 68), 2 * TdsRead.U16(b, 70));
        pg = new NpgsqlConnection(cs);
        pg.Open();
        w.EnvStr(1, db == "" ? "master" : db, "master");
        w.EnvBytes(7, TdsWriter.Collation, []);
        w.EnvStr(2, "us_english", "");
        w.LoginAck();
        w.EnvStr(4, size.ToString(), "4096");
        w.Done(0xFD, 0, 0, 0);
        nextPacketSize = size;
    }

    void Rpc(byte[] b, int p, TdsWriter w)
    {
        int nameLen = TdsRead.U16(b, p);
        p += 2;
        string proc;
        if (nameLen == 0xFFFF) { proc = TdsRead.U16(b, p) == 10 ? "sp_executesql" : "proc #" + TdsRead.U16(b, p); p += 2; }
        else { proc = Encoding.Unicode.GetString(b, p, 2 * nameLen); p += 2 * nameLen; }
        p += 2;
        var args = new List<(string Name, object Value, NpgsqlDbType Type)>();
        while (p < b.Length && b[p] != 0x80 && b[p] != 0xFF)
        {
            string name = TdsRead.BVar(b, ref p);
            p++;
            var (v, t) = TdsRead.Value(b, ref p);
            args.Add((name.ToLowerInvariant(), v, t));
        }
        if (proc.EndsWith("sp_reset_connection", StringComparison.OrdinalIgnoreCase))
        {
            if (inTx) { Exec("ROLLBACK"); inTx = false; }
            w.Done(0xFE, 0, 0xE0, 0);
        }
        else if (proc.EndsWith("sp_executesql", StringComparison.OrdinalIgnoreCase) && args.Count > 0 && args[0].Value is string sql)
            Run(sql, args.Skip(2).ToDictionary(a => a.Name, a => (a.Value, a.Type)), w);
        else throw new NotSupportedException($"SQL Server stand-in: procedure {proc} is not supported");
    }

    void Exec(string sql)
    {
        if (Program.Verbose) Log(sql);
        using var cmd = new NpgsqlCommand(sql, pg);
        cmd.ExecuteNonQuery();
    }

    void Transaction(byte[] b, int p, TdsWriter w)
    {
        int req = TdsRead.U16(b, p);
        p += 2;
        if (req == 5) Begin(w);
        else if (req is 7 or 8)
        {
            TdsRead.BVar(b, ref p);
            bool again = b[p] == 1;
            Exec(req == 7 ? "COMMIT" : "ROLLBACK");
            inTx = false;
            w.EnvBytes(req == 7 ? 9 : 10, [], tx);
            if (again) Begin(w);
        }
        else if (req != 9) throw new NotSupportedException($"SQL Server stand-in: transaction request {req} is not supported");
        w.Done(0xFD, 0, 0, 0);
    }

    void Begin(TdsWriter w)
    {
        Exec("BEGIN");
        inTx = true;
        tx = BitConverter.GetBytes(++txCount);
        w.EnvBytes(8, tx, []);
    }

    // Runs a T-SQL batch (or sp_executesql statement with its parameters) statement by statement.
    void Run(string sql, Dictionary<string, (object Value, NpgsqlDbType Type)> prms, TdsWriter w)
    {
        bool rpc = prms != null;
        int done = rpc ? 0xFF : 0xFD;
        var stmts = TSql.Split(sql);
        string flat = string.Join(' ', sql.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
        if (Program.Verbose) Log(flat);
        if (stmts.Count == 0) w.Done(done, 0, 0, 0);
        for (int i = 0; i < stmts.Count; i++)
        {
            int more = rpc || i < stmts.Count - 1 ? 1 : 0;
            Stmt st = null;
            try
            {
                st = TSql.Rewrite(stmts[i], n => prms != null && prms.TryGetValue(n, out var v) && v.Value is string);
                if (Program.Verbose) Log($"  -> {st.Sql ?? "(answered with DONE)"}");
                if (st.Sql == null) { w.Done(done, more, 0xC1, 0); continue; }
                using var cmd = new NpgsqlCommand(st.Sql, pg);
                foreach (var name in st.Params)
                {
                    if (prms == null || !prms.TryGetValue(name, out var v))
                        throw new InvalidOperationException($"Must declare the scalar variable \"{name}\".");
                    cmd.Parameters.Add(new NpgsqlParameter { Value = v.Value, NpgsqlDbType = v.Type });
                }
                using var rd = cmd.ExecuteReader();
                long rows = rd.FieldCount > 0 ? Result(rd, st.Names, w) : rd.RecordsAffected;
                if (st.Verb == "BEGIN") inTx = true;
                else if (st.Verb is "COMMIT" or "ROLLBACK") inTx = false;
                int curCmd = st.Verb switch { "INSERT" => 0xC3, "UPDATE" => 0xC5, "DELETE" => 0xC4, _ => 0xC1 };
                w.Done(done, more | (rows >= 0 ? 0x10 : 0), curCmd, Math.Max(rows, 0));
            }
            catch (Exception e)
            {
                var pe = e as PostgresException;
                Log($"error: {e.Message}\n  in: {flat}\n  as: {st?.Sql}");
                // Only unique, foreign-key and not-null violations get the error numbers SQL
                // Server would give, and every other failure reports 50000.
                int number = pe?.SqlState switch { "23505" => 2627, "23503" => 547, "23502" => 515, _ => 50000 };
                w.Error(number, pe?.MessageText ?? e.Message);
                w.Done(rpc ? 0xFE : 0xFD, 2, 0, 0);
                return;
            }
        }
        // The return status of the procedure is always 0, and no output parameter values are sent
        // back.
        if (rpc) { w.U8(0x79); w.I32(0); w.Done(0xFE, 0, 0xE0, 0); }
    }

    // Reads the whole result (so that other MARS sessions can use the PostgreSQL connection) and writes it as TDS.
    static long Result(NpgsqlDataReader rd, Dictionary<string, string> names, TdsWriter w)
    {
        int n = rd.FieldCount;
        var rows = new List<object[]>();
        while (rd.Read())
        {
            var v = new object[n];
            rd.GetValues(v);
            rows.Add(v);
        }
        var schema = rd.GetColumnSchema();
        var cols = new Col[n];
        var scales = new int[n];
        var labels = new string[n];
        for (int i = 0; i < n; i++)
        {
            string name = rd.GetName(i);
            labels[i] = name == "?column?" ? "" : names.GetValueOrDefault(name.ToLowerInvariant(), name);
            Type t = rd.GetFieldType(i);
            IEnumerable<object> vals = rows.Select(r => r[i]).Where(x => x is not DBNull);
            cols[i] = t == typeof(int) ? Col.Int4
                : t == typeof(long) ? (vals.All(x => (long)x is >= int.MinValue and <= int.MaxValue) ? Col.Int4 : Col.Int8)
                : t == typeof(short) || t == typeof(bool) ? Col.Bit
                : t == typeof(decimal) ? Col.Dec
                : t == typeof(float) ? Col.Flt4
                : t == typeof(double) ? Col.Flt8
                : t == typeof(DateTime) || t == typeof(DateOnly) ? Col.Date
                : t == typeof(Guid) ? Col.Guid
                : vals.All(x => TdsWriter.Text(x).Length <= 4000) ? Col.NStr : Col.NMax;
            if (cols[i] == Col.Dec)
                scales[i] = Math.Min(28, schema[i].NumericScale ?? vals.Select(x => (decimal.GetBits((decimal)x)[3] >> 16) & 0xFF).DefaultIfEmpty(0).Max());
        }
        w.ColMeta(labels, cols, scales);
        foreach (var r in rows) w.Row(r, cols, scales);
        return rows.Count;
    }
}

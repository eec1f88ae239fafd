// Stand-in for SQL Server: TDS token writing and typed value reading/writing between TDS and PostgreSQL.
using System.Buffers.Binary;
using System.Numerics;
using System.Text;
using NpgsqlTypes;

/// <summary>
/// Writes the response tokens into one buffer per message: environment changes, the login
/// acknowledgement, errors, column metadata, rows and DONE. It also reads RPC parameter values into
/// .NET objects, each paired with the Npgsql type it is bound as. Result columns go out as only a
/// few TDS types: integer, bit, decimal with precision 38, float, datetime, uniqueidentifier and
/// nvarchar. So a date column reaches the client as datetime and any other type as nvarchar text,
/// rather than as the type SQL Server would report.
/// </summary>
enum Col { Int4, Int8, Bit, Dec, Flt4, Flt8, Date, Guid, NStr, NMax }

class TdsWriter
{
    /// <summary>
    /// Every string column and the login carry this one fixed collation, whatever collation the
    /// PostgreSQL database uses.
    /// </summary>
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    static readonly DateTime Base = new DateTime(1900, 1, 1);
    readonly MemoryStream m = new();
    readonly BinaryWriter w;
    public TdsWriter() { w = new BinaryWriter(m, Encoding.Unicode); }
    public byte[] ToArray() => m.ToArray();
    public void U8(int v) => w.Write((byte)v);
    public void U16(int v) => w.Write((ushort)v);
    public void I32(int v) => w.Write(v);
    public void Bytes(byte[] b) => w.Write(b);
    public void BVar(string s) { s ??= ""; if (s.Length > 255) s = s[..255]; U8(s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }

    public void EnvStr(int type, string nv, string ov)
    {
        U8(0xE3); U16(3 + 2 * (nv.Length + ov.Length)); U8(type); BVar(nv); BVar(ov);
    }
    public void EnvBytes(int type, byte[] nv, byte[] ov)
    {
        U8(0xE3); U16(3 + nv.Length + ov.Length); U8(type); U8(nv.Length); Bytes(nv); U8(ov.Length); Bytes(ov);
    }
    public void LoginAck()
    {
        const string name = "Microsoft SQL Server";
        // The login acknowledgement always reports the same fixed server name and version,
        // whatever PostgreSQL server is behind it.
        U8(0xAD); U16(1 + 4 + 1 + 2 * name.Length + 4); U8(1);
        Bytes(new byte[] { 0x73, 0x0B, 0x00, 0x03 }); BVar(name); Bytes(new byte[] { 10, 50, 0x06, 0x40 });
    }
    // token: 0xFD DONE, 0xFE DONEPROC, 0xFF DONEINPROC. status: 1 more, 2 error, 0x10 count, 0x20 attention.
    public void Done(int token, int status, int curCmd, long count) { U8(token); U16(status); U16(curCmd); w.Write(count); }
    public void Error(int number, string msg)
    {
        if (msg.Length > 4000) msg = msg[..4000];
        U8(0xAA); U16(4 + 1 + 1 + 2 + 2 * msg.Length + 1 + 2 * 9 + 1 + 4);
        I32(number); U8(1); U8(16); U16(msg.Length); w.Write(Encoding.Unicode.GetBytes(msg)); BVar("SQLSERVER"); BVar(""); I32(1);
    }

    public void ColMeta(string[] names, Col[] cols, int[] scales)
    {
        U8(0x81); U16(cols.Length);
        for (int i = 0; i < cols.Length; i++)
        {
            I32(0); U16(1);
            switch (cols[i])
            {
                case Col.Int4: U8(0x26); U8(4); break;
                case Col.Int8: U8(0x26); U8(8); break;
                case Col.Bit: U8(0x68); U8(1); break;
                case Col.Dec: U8(0x6A); U8(17); U8(38); U8(scales[i]); break;
                case Col.Flt4: U8(0x6D); U8(4); break;
                case Col.Flt8: U8(0x6D); U8(8); break;
                case Col.Date: U8(0x6F); U8(8); break;
                case Col.Guid: U8(0x24); U8(16); break;
                default: U8(0xE7); U16(cols[i] == Col.NStr ? 8000 : 0xFFFF); Bytes(Collation); break;
            }
            BVar(names[i]);
        }
    }

    public void Row(object[] vals, Col[] cols, int[] scales)
    {
        U8(0xD1);
        for (int i = 0; i < cols.Length; i++)
        {
            object v = vals[i];
            bool nul = v == null || v is DBNull;
            switch (cols[i])
            {
                case Col.Int4: if (nul) U8(0); else { U8(4); I32(Convert.ToInt32(v)); } break;
                case Col.Int8: if (nul) U8(0); else { U8(8); w.Write(Convert.ToInt64(v)); } break;
                case Col.Bit: if (nul) U8(0); else { U8(1); U8(Convert.ToBoolean(v) ? 1 : 0); } break;
                case Col.Flt4: if (nul) U8(0); else { U8(4); w.Write(Convert.ToSingle(v)); } break;
                case Col.Flt8: if (nul) U8(0); else { U8(8); w.Write(Convert.ToDouble(v)); } break;
                case Col.Guid: if (nul) U8(0); else { U8(16); Bytes(((Guid)v).ToByteArray()); } break;
                case Col.Dec:
                    if (nul) { U8(0); break; }
                    decimal d = Math.Round((decimal)v, Math.Min(scales[i], 28));
                    int[] bits = decimal.GetBits(d);
                    var mag = new BigInteger((uint)bits[0]) | new BigInteger((uint)bits[1]) << 32 | new BigInteger((uint)bits[2]) << 64;
                    mag *= BigInteger.Pow(10, scales[i] - ((bits[3] >> 16) & 0xFF));
                    var buf = new byte[16];
                    mag.TryWriteBytes(buf, out _, isUnsigned: true);
                    U8(17); U8(d < 0 ? 0 : 1); Bytes(buf);
                    break;
                case Col.Date:
                    if (nul) { U8(0); break; }
                    var dt = v is DateOnly o ? o.ToDateTime(TimeOnly.MinValue) : (DateTime)v;
                    long t300 = (long)Math.Round(dt.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                    int days = (dt.Date - Base).Days;
                    if (t300 >= 300L * 86400) { days++; t300 = 0; }
                    U8(8); I32(days); w.Write((uint)t300);
                    break;
                case Col.NStr:
                    if (nul) U16(0xFFFF); else { var b = Encoding.Unicode.GetBytes(Text(v)); U16(b.Length); Bytes(b); }
                    break;
                default:
                    if (nul) { w.Write(ulong.MaxValue); break; }
                    var s = Encoding.Unicode.GetBytes(Text(v));
                    w.Write((ulong)s.Length);
                    if (s.Length > 0) { I32(s.Length); Bytes(s); }
                    I32(0);
                    break;
            }
        }
    }

    public static string Text(object v) => v is string s ? s : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
}

static class TdsRead
{
    static readonly DateTime Base = new DateTime(1900, 1, 1);
    public static int U16(byte[] b, int p) => BinaryPrimitives.ReadUInt16LittleEndian(b.AsSpan(p));
    public static string BVar(byte[] b, ref int p) { int n = b[p++]; var s = Encoding.Unicode.GetString(b, p, 2 * n); p += 2 * n; return s; }

    // One RPC parameter value after its name and status byte: TYPE_INFO then the value.
    public static (object, NpgsqlDbType) Value(byte[] b, ref int p)
    {
        byte t = b[p++];
        switch (t)
        {
            case 0x30: return (Fixed(b, ref p, 1, 0x26), NpgsqlDbType.Smallint);
            case 0x32: return (Fixed(b, ref p, 1, 0x68), NpgsqlDbType.Smallint);
            case 0x34: return (Fixed(b, ref p, 2, 0x26), NpgsqlDbType.Smallint);
            case 0x38: return (Fixed(b, ref p, 4, 0x26), NpgsqlDbType.Integer);
            case 0x7F: return (Fixed(b, ref p, 8, 0x26), NpgsqlDbType.Bigint);
            case 0x3B: return (Fixed(b, ref p, 4, 0x6D), NpgsqlDbType.Real);
            case 0x3E: return (Fixed(b, ref p, 8, 0x6D), NpgsqlDbType.Double);
            case 0x3D: return (Fixed(b, ref p, 8, 0x6F), NpgsqlDbType.Timestamp);
            case 0x3A: return (Fixed(b, ref p, 4, 0x6F), NpgsqlDbType.Timestamp);
            case 0x1F: return (DBNull.Value, NpgsqlDbType.Unknown);
            case 0x26 or 0x68 or 0x6D or 0x6F or 0x24 or 0x6E:
                {
                    int max = b[p++], n = b[p++];
                    object v = Fixed(b, ref p, n, t);
                    var type = t switch
                    {
                        0x26 => max == 8 ? NpgsqlDbType.Bigint : max == 4 ? NpgsqlDbType.Integer : NpgsqlDbType.Smallint,
                        0x68 => NpgsqlDbType.Smallint,
                        0x6D => max == 4 ? NpgsqlDbType.Real : NpgsqlDbType.Double,
                        0x6F => NpgsqlDbType.Timestamp,
                        0x24 => NpgsqlDbType.Uuid,
                        _ => NpgsqlDbType.Numeric,
                    };
                    return (v, type);
                }
            case 0x6A or 0x6C:
                {
                    p += 2;
                    int scale = b[p++], n = b[p++];
                    if (n == 0) return (DBNull.Value, NpgsqlDbType.Numeric);
                    var mag = new BigInteger(b.AsSpan(p + 1, n - 1), isUnsigned: true);
                    bool neg = b[p] == 0;
                    p += n;
                    decimal d = (decimal)mag;
                    for (int i = 0; i < scale; i++) d /= 10;
                    return (neg ? -d : d, NpgsqlDbType.Numeric);
                }
            case 0x28 or 0x2A:
                {
                    int scale = t == 0x2A ? b[p++] : 0, n = b[p++];
                    if (n == 0) return (DBNull.Value, NpgsqlDbType.Timestamp);
                    long time = 0;
                    for (int i = n - 4; i >= 0 && t == 0x2A; i--) time = time << 8 | b[p + i];
                    int tl = t == 0x2A ? n - 3 : 0;
                    int days = b[p + tl] | b[p + tl + 1] << 8 | b[p + tl + 2] << 16;
                    p += n;
                    return (new DateTime(1, 1, 1).AddDays(days).AddTicks(time * (long)Math.Pow(10, 7 - scale)), NpgsqlDbType.Timestamp);
                }
            case 0xE7 or 0xEF or 0xA7 or 0xAF or 0xA5 or 0xAD:
                {
                    int max = U16(b, p);
                    p += 2;
                    bool chars = t is not (0xA5 or 0xAD);
                    if (chars) p += 5;
                    byte[] raw;
                    if (max == 0xFFFF)
                    {
                        ulong total = BinaryPrimitives.ReadUInt64LittleEndian(b.AsSpan(p));
                        p += 8;
                        if (total == ulong.MaxValue) raw = null;
                        else
                        {
                            var ms = new MemoryStream();
                            for (int c; (c = BinaryPrimitives.ReadInt32LittleEndian(b.AsSpan(p))) != 0; p += c) { p += 4; ms.Write(b, p, c); }
                            p += 4;
                            raw = ms.ToArray();
                        }
                    }
                    else
                    {
                        int n = U16(b, p);
                        p += 2;
                        raw = n == 0xFFFF ? null : b[p..(p + n)];
                        if (raw != null) p += n;
                    }
                    if (!chars) return (raw ?? (object)DBNull.Value, NpgsqlDbType.Bytea);
                    if (raw == null) return (DBNull.Value, NpgsqlDbType.Unknown);
                    return (t is 0xE7 or 0xEF ? Encoding.Unicode.GetString(raw) : Encoding.Latin1.GetString(raw), NpgsqlDbType.Unknown);
                }
            case 0x63 or 0x23:
                {
                    p += 4 + 5;
                    int n = BinaryPrimitives.ReadInt32LittleEndian(b.AsSpan(p));
                    p += 4;
                    if (n < 0) return (DBNull.Value, NpgsqlDbType.Unknown);
                    var s = t == 0x63 ? Encoding.Unicode.GetString(b, p, n) : Encoding.Latin1.GetString(b, p, n);
                    p += n;
                    return (s, NpgsqlDbType.Unknown);
                }
            // Parameter types outside these cases, such as table-valued or XML parameters, are
            // rejected here, while SQL Server accepts them.
            default: throw new NotSupportedException($"SQL Server stand-in: parameter type 0x{t:X2} is not supported");
        }
    }

    // Value bytes of a fixed-size type (n = 0: NULL); kind is the nullable TDS type the bytes belong to.
    static object Fixed(byte[] b, ref int p, int n, byte kind)
    {
        var s = b.AsSpan(p, n);
        p += n;
        if (n == 0) return DBNull.Value;
        switch (kind)
        {
            case 0x68: return (short)(s[0] != 0 ? 1 : 0);
            case 0x26: return n == 1 ? (short)s[0] : n == 2 ? BinaryPrimitives.ReadInt16LittleEndian(s) : n == 4 ? BinaryPrimitives.ReadInt32LittleEndian(s) : BinaryPrimitives.ReadInt64LittleEndian(s);
            case 0x6D: return n == 4 ? BinaryPrimitives.ReadSingleLittleEndian(s) : BinaryPrimitives.ReadDoubleLittleEndian(s);
            case 0x24: return new Guid(s);
            case 0x6E:
                long money = n == 4 ? BinaryPrimitives.ReadInt32LittleEndian(s) : (long)BinaryPrimitives.ReadInt32LittleEndian(s) << 32 | BinaryPrimitives.ReadUInt32LittleEndian(s[4..]);
                return money / 10000m;
            default:
                if (n == 4) return Base.AddDays(BinaryPrimitives.ReadUInt16LittleEndian(s)).AddMinutes(BinaryPrimitives.ReadUInt16LittleEndian(s[2..]));
                long t300 = BinaryPrimitives.ReadUInt32LittleEndian(s[4..]);
                return Base.AddDays(BinaryPrimitives.ReadInt32LittleEndian(s)).AddTicks((long)Math.Round(t300 * TimeSpan.TicksPerSecond / 300.0));
        }
    }
}

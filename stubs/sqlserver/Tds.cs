// Stand-in for SQL Server (see Program.cs): reading and writing the TDS values and tokens that
// System.Data.SqlClient sends and expects.
using System.Numerics;
using System.Text;

/// <summary>A TDS data type as TYPE_INFO describes it.</summary>
class TdsType
{
    public byte Code;          // 0x26 INTN, 0x68 BITN, 0x6D FLTN, 0x6F DATETIMN, 0x6C NUMERICN, 0xE7 NVARCHAR, 0xA5 BIGVARBIN ...
    public int Size;           // fixed-size types: value length; variable types: maximum length (0xFFFF = max)
    public byte Precision, Scale;
    public byte[] Collation;

    public static readonly byte[] DefaultCollation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    static readonly DateTime Epoch = new DateTime(1900, 1, 1);

    public bool IsText => Code is 0xA7 or 0xAF or 0xE7 or 0xEF or 0x23 or 0x63;
    public bool IsBinary => Code is 0xA5 or 0xAD or 0x22;
    bool IsLong => Code is 0x22 or 0x23 or 0x63;
    bool IsPlp => (IsText || IsBinary) && !IsLong && Size == 0xFFFF;

    public static TdsType Read(TdsReader r)
    {
        var t = new TdsType { Code = r.U8() };
        switch (t.Code)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                t.Size = r.U8(); break;
            case 0x6A: case 0x6C:
                t.Size = r.U8(); t.Precision = r.U8(); t.Scale = r.U8(); break;
            case 0xA7: case 0xAF: case 0xE7: case 0xEF:
                t.Size = r.U16(); t.Collation = r.Bytes(5); break;
            case 0xA5: case 0xAD:
                t.Size = r.U16(); break;
            case 0x22:
                t.Size = r.I32(); break;
            case 0x23: case 0x63:
                t.Size = r.I32(); t.Collation = r.Bytes(5); break;
            case 0x28: break;
            case 0x29: case 0x2A: case 0x2B:
                t.Scale = r.U8(); break;
            case 0x30: t.Size = 1; break;   // fixed INT1 .. INT8, BIT, FLT8, DATETIME
            case 0x34: t.Size = 2; break;
            case 0x38: t.Size = 4; break;
            case 0x7F: t.Size = 8; break;
            case 0x32: t.Size = 1; break;
            case 0x3E: t.Size = 8; break;
            case 0x3D: t.Size = 8; break;
            // Parameter types not listed here, such as xml or sql_variant, throw
            // NotSupportedException, and time, datetime2 and datetimeoffset pass this switch but
            // fail in ReadValue. SQL Server accepts all of these types.
            default: throw new NotSupportedException($"TDS type 0x{t.Code:X2} is not supported");
        }
        return t;
    }

    /// <summary>Reads one value of this type; null for NULL.</summary>
    public object ReadValue(TdsReader r)
    {
        if (IsPlp)
            return Decode(r.Plp());
        if (IsText || IsBinary)
        {
            int length = IsLong ? r.I32() : r.U16();
            if (IsLong ? length == -1 : length == 0xFFFF)
                return null;
            return Decode(r.Bytes(length));
        }
        int size = Code is 0x30 or 0x34 or 0x38 or 0x7F or 0x32 or 0x3E or 0x3D ? Size : r.U8();
        if (size == 0)
            return null;
        byte[] b = r.Bytes(size);
        switch (Code)
        {
            case 0x26: case 0x30: case 0x34: case 0x38: case 0x7F:
                return size switch { 1 => (long)b[0], 2 => BitConverter.ToInt16(b), 4 => BitConverter.ToInt32(b), _ => BitConverter.ToInt64(b) };
            case 0x68: case 0x32:
                return b[0] != 0;
            case 0x6D: case 0x3E:
                return size == 4 ? BitConverter.ToSingle(b) : BitConverter.ToDouble(b);
            case 0x6E: case 0x3C:
                long money = size == 4 ? BitConverter.ToInt32(b) : ((long)BitConverter.ToInt32(b, 0) << 32) | BitConverter.ToUInt32(b, 4);
                return money / 10000m;
            case 0x6F: case 0x3D:
                if (size == 4)
                    return Epoch.AddDays(BitConverter.ToUInt16(b)).AddMinutes(BitConverter.ToUInt16(b, 2));
                return Epoch.AddDays(BitConverter.ToInt32(b)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(b, 4) * 10 / 3.0));
            case 0x6A: case 0x6C:
                var magnitude = new BigInteger(b.AsSpan(1), isUnsigned: true);
                decimal value = (decimal)magnitude / (decimal)BigInteger.Pow(10, Scale);
                return b[0] == 1 ? value : -value;
            case 0x24:
                return new Guid(b);
            case 0x28:
                return Epoch.AddDays((b[0] | b[1] << 8 | b[2] << 16) - 693595);
            default:
                throw new NotSupportedException($"TDS type 0x{Code:X2} is not supported");
        }
    }

    object Decode(byte[] bytes)
    {
        if (bytes == null || IsBinary)
            return bytes;
        // The collation read with varchar values is ignored and the bytes are always decoded as
        // Latin-1, while SQL Server decodes them by the collation's code page.
        return Code is 0xE7 or 0xEF or 0x63 ? Encoding.Unicode.GetString(bytes) : Encoding.Latin1.GetString(bytes);
    }

    public void WriteInfo(TdsWriter w)
    {
        w.U8(Code);
        switch (Code)
        {
            case 0x6C: w.U8((byte)Size); w.U8(Precision); w.U8(Scale); break;
            case 0xE7: w.U16((ushort)Size); w.Raw(Collation ?? DefaultCollation); break;
            case 0xA5: w.U16((ushort)Size); break;
            default: w.U8((byte)Size); break;
        }
    }

    /// <summary>Writes a value of this type; the type is one that Answer gives.</summary>
    public void WriteValue(TdsWriter w, object value)
    {
        if (Code is 0xE7 or 0xA5)
        {
            byte[] data = value == null ? null : Code == 0xE7 ? Encoding.Unicode.GetBytes(Text(value)) : (byte[])value;
            if (Size == 0xFFFF)
                w.Plp(data);
            else if (data == null)
                w.U16(0xFFFF);
            else
            {
                w.U16((ushort)data.Length);
                w.Raw(data);
            }
            return;
        }
        if (value == null)
        {
            w.U8(0);
            return;
        }
        w.U8((byte)Size);
        switch (Code)
        {
            case 0x26:
                long n = Convert.ToInt64(value);
                if (Size == 8) w.I64(n); else if (Size == 4) w.I32((int)n); else if (Size == 2) w.U16((ushort)(short)n); else w.U8((byte)n);
                break;
            case 0x68: w.U8(Convert.ToBoolean(value) ? (byte)1 : (byte)0); break;
            case 0x6D: w.Raw(BitConverter.GetBytes(Convert.ToDouble(value))); break;
            case 0x6F:
                DateTime dt = Convert.ToDateTime(value);
                int days = (dt.Date - Epoch).Days;
                long ticks = (long)Math.Round(dt.TimeOfDay.TotalMilliseconds * 0.3);
                if (ticks >= 300L * 86400) { days++; ticks = 0; }
                w.I32(days);
                w.I32((int)(uint)ticks);
                break;
            case 0x6C:
                decimal d = Math.Round(Convert.ToDecimal(value), Scale);
                w.U8(d < 0 ? (byte)0 : (byte)1);
                var scaled = BigInteger.Abs(new BigInteger(d * (decimal)Math.Pow(10, Scale)));
                byte[] mag = new byte[Size - 1];
                scaled.ToByteArray(isUnsigned: true).CopyTo(mag, 0);
                w.Raw(mag);
                break;
        }
    }

    /// <summary>The answer type for a column of these CLR values.</summary>
    public static TdsType Answer(Type clr, IEnumerable<object> values)
    {
        if (clr == typeof(short) || clr == typeof(int)) return new TdsType { Code = 0x26, Size = 4 };
        if (clr == typeof(long)) return new TdsType { Code = 0x26, Size = 8 };
        if (clr == typeof(bool)) return new TdsType { Code = 0x68, Size = 1 };
        if (clr == typeof(float) || clr == typeof(double)) return new TdsType { Code = 0x6D, Size = 8 };
        if (clr == typeof(DateTime)) return new TdsType { Code = 0x6F, Size = 8 };
        if (clr == typeof(decimal))
        {
            int scale = values.Where(v => v != null).Select(v => (decimal.GetBits((decimal)v)[3] >> 16) & 0xFF).DefaultIfEmpty(0).Max();
            // Decimal columns always go out as precision 38 with the largest scale found in the
            // column, capped at 18, and values with more places are rounded when written. SQL
            // Server sends each column's declared precision and scale.
            return new TdsType { Code = 0x6C, Size = 17, Precision = 38, Scale = (byte)Math.Min(scale, 18) };
        }
        if (clr == typeof(byte[]))
            return new TdsType { Code = 0xA5, Size = values.Any(v => v != null && ((byte[])v).Length > 8000) ? 0xFFFF : 8000 };
        bool large = values.Any(v => v != null && Text(v).Length > 4000);
        return new TdsType { Code = 0xE7, Size = large ? 0xFFFF : 8000 };
    }

    /// <summary>The answer type for an output parameter declared as this type.</summary>
    public TdsType AnswerFor(object value)
    {
        if (Code is 0x26 or 0x68 or 0x6D or 0x6F) return new TdsType { Code = Code, Size = Size };
        if (Code is 0x30 or 0x34 or 0x38 or 0x7F) return new TdsType { Code = 0x26, Size = Size };
        // Decimal output parameters come back as precision 38, and text and binary ones as
        // max-length nvarchar or varbinary. SQL Server keeps the declared type and size.
        if (Code is 0x6A or 0x6C) return new TdsType { Code = 0x6C, Size = 17, Precision = 38, Scale = Scale };
        if (IsText) return new TdsType { Code = 0xE7, Size = 0xFFFF };
        if (IsBinary) return new TdsType { Code = 0xA5, Size = 0xFFFF };
        return Answer(value?.GetType() ?? typeof(string), new[] { value });
    }

    /// <summary>A value as text, the way the database receives every parameter.</summary>
    public static string Text(object value) => value switch
    {
        null => null,
        DateTime dt => dt.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture),
        byte[] bytes => "\\x" + Convert.ToHexString(bytes),
        bool b => b ? "true" : "false",
        IFormattable f => f.ToString(null, System.Globalization.CultureInfo.InvariantCulture),
        _ => value.ToString()
    };
}

/// <summary>Reads a request body.</summary>
class TdsReader
{
    readonly byte[] data;
    public int Pos;
    public TdsReader(byte[] data, int pos = 0) { this.data = data; Pos = pos; }
    public bool AtEnd => Pos >= data.Length;
    public byte U8() => data[Pos++];
    public ushort U16() { var v = BitConverter.ToUInt16(data, Pos); Pos += 2; return v; }
    public int I32() { var v = BitConverter.ToInt32(data, Pos); Pos += 4; return v; }
    public ulong U64() { var v = BitConverter.ToUInt64(data, Pos); Pos += 8; return v; }
    public byte[] Bytes(int n) { var v = data.AsSpan(Pos, n).ToArray(); Pos += n; return v; }
    public string Ucs2(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));
    public string BVarchar() => Ucs2(U8());

    public void SkipAllHeaders() => Pos += BitConverter.ToInt32(data, Pos);

    public byte[] Plp()
    {
        if (U64() == ulong.MaxValue)
            return null;
        var all = new MemoryStream();
        for (int chunk = I32(); chunk != 0; chunk = I32())
            all.Write(Bytes(chunk));
        return all.ToArray();
    }
}

/// <summary>Builds a response from tokens.</summary>
class TdsWriter
{
    readonly MemoryStream buffer = new();
    public void U8(byte v) => buffer.WriteByte(v);
    public void U16(ushort v) => Raw(BitConverter.GetBytes(v));
    public void I32(int v) => Raw(BitConverter.GetBytes(v));
    public void I64(long v) => Raw(BitConverter.GetBytes(v));
    public void Raw(byte[] v) => buffer.Write(v);
    public void BVarchar(string s) { U8((byte)s.Length); Raw(Encoding.Unicode.GetBytes(s)); }
    public void UsVarchar(string s) { U16((ushort)s.Length); Raw(Encoding.Unicode.GetBytes(s)); }

    public void Plp(byte[] data)
    {
        if (data == null) { I64(-1); return; }
        I64(data.Length);
        if (data.Length > 0) { I32(data.Length); Raw(data); }
        I32(0);
    }

    public void EnvChange(byte kind, byte[] newValue, byte[] oldValue)
    {
        U8(0xE3);
        U16((ushort)(1 + newValue.Length + oldValue.Length));
        U8(kind);
        Raw(newValue);
        Raw(oldValue);
    }

    public static byte[] BVarcharBytes(string s) => new[] { (byte)s.Length }.Concat(Encoding.Unicode.GetBytes(s)).ToArray();

    public void Done(byte token, ushort status, ushort command, long rows)
    {
        U8(token); U16(status); U16(command); I64(rows);
    }

    public void Error(string message, string procedure)
    {
        var body = new TdsWriter();
        body.I32(50000); body.U8(1); body.U8(16);
        body.UsVarchar(message.Length > 4000 ? message[..4000] : message);
        body.BVarchar("stand-in"); body.BVarchar(procedure ?? ""); body.I32(1);
        byte[] bytes = body.ToArray();
        U8(0xAA); U16((ushort)bytes.Length); Raw(bytes);
    }

    /// <summary>COLMETADATA and ROW tokens for one result set.</summary>
    public void ResultSet(string[] names, TdsType[] types, List<object[]> rows)
    {
        U8(0x81);
        U16((ushort)names.Length);
        for (int i = 0; i < names.Length; i++)
        {
            I32(0);
            U16(1);
            types[i].WriteInfo(this);
            BVarchar(names[i]);
        }
        foreach (var row in rows)
        {
            U8(0xD1);
            for (int i = 0; i < row.Length; i++)
                types[i].WriteValue(this, row[i]);
        }
    }

    public byte[] ToArray() => buffer.ToArray();
}

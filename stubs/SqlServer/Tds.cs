// Stand-in for SQL Server (replaces the server side of the TDS 7.4 protocol, per the public MS-TDS spec).
// Byte writer/reader for TDS tokens and the packet framing of one client connection.
using System;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    // Little-endian token writer; Token() patches the 2-byte length of length-prefixed tokens.
    class W
    {
        public readonly MemoryStream S = new MemoryStream();
        public void B(int b) => S.WriteByte((byte)b);
        public void U16(int v) { B(v); B(v >> 8); }
        public void I32(int v) { U16(v); U16(v >> 16); }
        public void I64(long v) { I32((int)v); I32((int)(v >> 32)); }
        public void Bytes(byte[] b) => S.Write(b, 0, b.Length);
        public void Append(W w) => w.S.WriteTo(S);
        public void BStr(string s) { s = s.Length > 255 ? s.Substring(0, 255) : s; B(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
        public void UsStr(string s) { U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

        public void Token(int type, Action body)
        {
            B(type);
            long at = S.Position;
            U16(0);
            body();
            long end = S.Position;
            S.Position = at;
            U16((int)(end - at - 2));
            S.Position = end;
        }

        // DONE 0xFD, DONEPROC 0xFE, DONEINPROC 0xFF; status 1 more, 2 error, 0x10 count.
        public void Done(int token, int status, int curCmd, long rows) { B(token); U16(status); U16(curCmd); I64(rows); }

        public void Msg(bool error, int number, int cls, string text) => Token(error ? 0xAA : 0xAB, () =>
        {
            I32(number); B(1); B(cls);
            UsStr(text.Length > 4000 ? text.Substring(0, 4000) : text);
            // The server name is always STANDIN, the procedure name is empty and the line number
            // is 1. SQL Server reports its own name and the procedure and line of the failing
            // statement.
            BStr("STANDIN"); BStr(""); I32(1);
        });

        public void EnvChange(int type, string newValue, string oldValue) => Token(0xE3, () => { B(type); BStr(newValue); BStr(oldValue); });
        public void EnvChange(int type, byte[] newValue, byte[] oldValue) =>
            Token(0xE3, () => { B(type); B(newValue.Length); Bytes(newValue); B(oldValue.Length); Bytes(oldValue); });

        // PLP body (MAX types): total length, one chunk, terminator; null is all ones.
        public void Plp(byte[] b)
        {
            if (b == null) { I64(-1); return; }
            I64(b.Length);
            if (b.Length > 0) { I32(b.Length); Bytes(b); }
            I32(0);
        }
    }

    class R
    {
        public readonly byte[] D;
        public int P;
        public R(byte[] d, int p = 0) { D = d; P = p; }
        public bool End => P >= D.Length;
        public int U8() => D[P++];
        public int U16() { int v = D[P] | D[P + 1] << 8; P += 2; return v; }
        public int I32() { int v = BitConverter.ToInt32(D, P); P += 4; return v; }
        public long I64() { long v = BitConverter.ToInt64(D, P); P += 8; return v; }
        public byte[] Bytes(int n) { var b = new byte[n]; Array.Copy(D, P, b, 0, n); P += n; return b; }
        public string Chars(int n) { var s = Encoding.Unicode.GetString(D, P, n * 2); P += n * 2; return s; }
        public string BStr() => Chars(U8());

        public byte[] Plp()
        {
            long total = I64();
            if (total == -1) return null;
            var ms = new MemoryStream();
            for (int n; (n = I32()) != 0; P += n) ms.Write(D, P, n);
            return ms.ToArray();
        }
    }

    // Packet framing: 8-byte header (type, status, big-endian length, spid, packet id, window).
    class Framing
    {
        readonly Stream s;
        public int PacketSize = 4096;
        byte packetId;
        public Framing(Stream stream) { s = stream; }

        // One whole message (packets up to the end-of-message bit); type -1 when the client closed.
        public byte[] Read(out int type, out int status)
        {
            var ms = new MemoryStream();
            type = -1; status = 0;
            var h = new byte[8];
            while (true)
            {
                if (!Fill(h)) return null;
                if (type == -1) { type = h[0]; status = h[1]; }
                var body = new byte[(h[2] << 8 | h[3]) - 8];
                if (!Fill(body)) return null;
                ms.Write(body, 0, body.Length);
                if ((h[1] & 1) != 0) return ms.ToArray();
            }
        }

        bool Fill(byte[] b)
        {
            for (int got = 0, n; got < b.Length; got += n)
                if ((n = s.Read(b, got, b.Length - got)) <= 0) return false;
            return true;
        }

        public void Send(int type, W w)
        {
            var data = w.S.ToArray();
            int max = PacketSize - 8, off = 0;
            do
            {
                int n = Math.Min(max, data.Length - off);
                bool last = off + n >= data.Length;
                // The SPID bytes are the same fixed value on every connection, unlike SQL Server,
                // which writes the session's own SPID there.
                s.Write(new byte[] { (byte)type, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0x33, packetId++, 0 }, 0, 8);
                s.Write(data, off, n);
                off += n;
            } while (off < data.Length);
            s.Flush();
        }
    }
}

using System;
using System.IO;
using System.IO.Compression;

namespace InterMsg
{
    // The files are big-endian; the game names that order both ways.
    public enum Endian
    {
        BIG_ENDIAN,
        Big = BIG_ENDIAN,
    }

    // A byte buffer read field by field (map .vdm and .vdd files, big-endian), zlib-compressed blocks included.
    public class ByteArray
    {
        byte[] mData;
        public int position;
        public Endian endian = Endian.BIG_ENDIAN;

        public ByteArray() : this(new byte[0]) { }
        public ByteArray(byte[] data) { mData = data ?? new byte[0]; }

        public static explicit operator ByteArray(byte[] data) { return new ByteArray(data); }

        public int length { get { return mData.Length; } }

        byte[] Take(int n)
        {
            if (position + n > mData.Length)
                throw new EndOfStreamException("ByteArray: read past the end");
            byte[] b = new byte[n];
            Array.Copy(mData, position, b, 0, n);
            position += n;
            return b;
        }

        // the next n bytes as a number in this machine's order
        byte[] TakeNumber(int n)
        {
            byte[] b = Take(n);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(b);
            return b;
        }

        public int readByte() { return (sbyte)Take(1)[0]; }
        public short readShort() { return BitConverter.ToInt16(TakeNumber(2), 0); }
        public int readUnsignedShort() { return BitConverter.ToUInt16(TakeNumber(2), 0); }
        public int readInt() { return BitConverter.ToInt32(TakeNumber(4), 0); }

        public void readBytes(out ByteArray bytes, int count)
        {
            bytes = new ByteArray(Take(count));
        }

        // Inflates the whole buffer (zlib) in place and rewinds.
        public void uncompress()
        {
            mData = ZOutput(mData, false);
            position = 0;
        }

        // zlib: compress == true deflates, false inflates.
        public static byte[] ZOutput(byte[] data, bool compress)
        {
            using (MemoryStream output = new MemoryStream())
            {
                if (compress)
                {
                    using (ZLibStream z = new ZLibStream(output, CompressionLevel.Optimal, true))
                        z.Write(data, 0, data.Length);
                }
                else
                {
                    using (ZLibStream z = new ZLibStream(new MemoryStream(data), CompressionMode.Decompress))
                        z.CopyTo(output);
                }
                return output.ToArray();
            }
        }
    }
}

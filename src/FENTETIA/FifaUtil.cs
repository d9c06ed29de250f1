using System.IO;
using System.Text;

namespace FENTETIA
{
    public class FifaUtil
    {
        /// <summary>
        /// Reverses the byte order, so 0x11223344 gives 0x44332211.
        /// </summary>
        public static int
        SwapEndian(int value)
        {
            uint v = (uint)value;

            return (int)((v >> 24) | ((v >> 8) & 0xFF00) | ((v << 8) & 0xFF0000) | (v << 24));
        }

        /// <summary>
        /// Reads bytes up to the terminating zero, one character per byte, so any name reads back
        /// unchanged through WriteNullTerminatedString.
        /// </summary>
        public static string
        ReadNullTerminatedString(BinaryReader r)
        {
            StringBuilder s = new StringBuilder();

            for (byte b = r.ReadByte(); b != 0; b = r.ReadByte())
                s.Append((char)b);

            return s.ToString();
        }

        public static void
        WriteNullTerminatedString(BinaryWriter w, string s)
        {
            foreach (char c in s)
                w.Write((byte)c);

            w.Write((byte)0);
        }
    }
}

/*
 * Represents one entry of a big file: a start position, a size and a name, read from and written
 * to a binary stream. Load reads two 32-bit integers, each passed through SwapEndian, and then a
 * null-terminated name; Save writes the same fields in that same order. The owning big file can be
 * set only through the constructor.
 */
using System.IO;

namespace FENTETIA
{
    public class FifaFileHeader
    {
        public FifaFileHeader()
        {
            m_BigFile = null;
            m_StartPosition = 0;
            m_Name = null;
            m_Size = 0;
        }

        /// <summary>
        /// Only the owner is set here; the name stays null and the position and size stay zero
        /// until Load or the setters change them.
        /// </summary>
        public FifaFileHeader(FifaBigFile bigFile)
        {
            m_BigFile = bigFile;
        }

        public bool
        Load(BinaryReader r)
        {
            m_StartPosition = FifaUtil.SwapEndian(r.ReadInt32());
            m_Size = FifaUtil.SwapEndian(r.ReadInt32());

            // The name comes after the fixed eight bytes of position and size.
            m_Name = FifaUtil.ReadNullTerminatedString(r);

            return true;
        }

        public bool
        Save(BinaryWriter w)
        {
            // Save must keep Load's order of position, size, then name, or a saved header would
            // read back with its fields mixed up.
            w.Write(FifaUtil.SwapEndian(m_StartPosition));
            w.Write(FifaUtil.SwapEndian(m_Size));

            FifaUtil.WriteNullTerminatedString(w, m_Name);

            return true;
        }

        public FifaBigFile
        BigFile
        {
            get
            {
                return m_BigFile;
            }
        }

        public string
        Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        public int
        Size
        {
            get
            {
                return m_Size;
            }
            set
            {
                m_Size = value;
            }
        }

        public int
        StartPosition
        {
            get
            {
                return m_StartPosition;
            }
            set
            {
                m_StartPosition = value;
            }
        }

        FifaBigFile m_BigFile;
        string m_Name;
        int m_StartPosition;
        int m_Size;
    }
}

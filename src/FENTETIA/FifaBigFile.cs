using System.Collections.Generic;
using System.IO;

namespace FENTETIA
{
    /// <summary>
    /// The header and index of a BIG archive: a 4-byte signature, the total size (little-endian),
    /// then the entry count and the size of the header with its index (both big-endian), then the
    /// entries as FifaFileHeader reads them. The file data after the index is not read.
    /// </summary>
    public class FifaBigFile
    {
        public FifaBigFile()
        {
            m_Signature = null;
            m_TotalSize = 0;
            m_Headers = new List<FifaFileHeader>();
        }

        public bool
        Load(BinaryReader r)
        {
            m_Signature = r.ReadBytes(4);
            m_TotalSize = r.ReadInt32();
            int count = FifaUtil.SwapEndian(r.ReadInt32());
            // The stored header size is worked out again by Save.
            r.ReadInt32();

            m_Headers = new List<FifaFileHeader>(count);
            for (int i = 0; i < count; i++)
            {
                FifaFileHeader header = new FifaFileHeader(this);
                header.Load(r);
                m_Headers.Add(header);
            }

            return true;
        }

        /// <summary>
        /// Writes the count and the header size as the index now stands.
        /// </summary>
        public bool
        Save(BinaryWriter w)
        {
            MemoryStream index = new MemoryStream();
            BinaryWriter iw = new BinaryWriter(index);
            foreach (FifaFileHeader header in m_Headers)
                header.Save(iw);
            iw.Flush();

            w.Write(m_Signature);
            w.Write(m_TotalSize);
            w.Write(FifaUtil.SwapEndian(m_Headers.Count));
            w.Write(FifaUtil.SwapEndian(16 + (int)index.Length));
            w.Write(index.ToArray());

            return true;
        }

        public List<FifaFileHeader>
        Headers
        {
            get
            {
                return m_Headers;
            }
        }

        byte[] m_Signature;
        int m_TotalSize;
        List<FifaFileHeader> m_Headers;
    }
}

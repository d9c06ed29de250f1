using System;
using System.IO;
using FENTETIA;

namespace DRALAVEL
{
    /// <summary>
    /// The index file beside a .big archive, same folder and name with the extension .bh
    /// (data0.big gives data0.bh). It holds the archive's header and index in the same layout,
    /// without the file data. An entry taken out of it makes the game read the loose file in its
    /// folder instead of the archive's own.
    /// </summary>
    class BhFile
    {
        private String bhPath;
        private FifaBigFile index;

        public BhFile(String bhPathName)
        {
            bhPath = bhPathName;
            index = Read(bhPathName);
        }

        /// <summary>
        /// This writes the .bh beside the archive from the archive's own index. An existing .bh
        /// is kept unless overwrite is true.
        /// </summary>
        public static void Regenerate(String bigFileName, bool overwrite)
        {
            String bhPathName = Path.ChangeExtension(bigFileName, ".bh");

            if (File.Exists(bhPathName) && !overwrite)
                return;

            Write(Read(bigFileName), bhPathName);
        }

        /// <summary>
        /// Names are compared ignoring case, as rebuildBh passes them in lower case. This returns
        /// whether the index held such an entry.
        /// </summary>
        public Boolean Hide(String name)
        {
            return index.Headers.RemoveAll(h => String.Equals(h.Name, name, StringComparison.OrdinalIgnoreCase)) > 0;
        }

        public void Save()
        {
            Write(index, bhPath);
        }

        private static FifaBigFile Read(String path)
        {
            FifaBigFile big = new FifaBigFile();

            using (BinaryReader r = new BinaryReader(File.OpenRead(path)))
                big.Load(r);

            return big;
        }

        private static void Write(FifaBigFile big, String path)
        {
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
                big.Save(w);
        }
    }
}
